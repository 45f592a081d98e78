namespace NetworkDetective.Files.Validators
{
    public static class NetherlandsWeighted11Test
    {
        /// <summary>
        ///     Determines whether the input passes the Dutch eleven test of citizen service numbers (BSN: 9 digits, or 8 with a leading zero left out)
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>bool</returns>
        public static bool IsValid(string data)
        {
            try
            {
                data = data.Replace(" ", "").Replace(".", "");
                if (data.Length == 8) data = "0" + data;
                if (data.Length != 9)
                {
                    return false;
                }
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] < '0' || data[i] > '9')
                        return false;
                }
                int sum = 0;
                for (int i = 0; i < 8; i++)
                {
                    sum += (9 - i) * (data[i] - '0');
                }
                sum -= data[8] - '0';
                return sum != 0 && sum % 11 == 0;
            }
            catch
            {

            }
            return false;
        }

    }
}
