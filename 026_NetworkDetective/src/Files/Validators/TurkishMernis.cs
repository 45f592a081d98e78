namespace NetworkDetective.Files.Validators
{
    public static class TurkishMernis
    {
        /// <summary>
        ///     Determines whether the input is a valid Turkish identification number (TC Kimlik No: 11 digits, not starting with 0, two check digits)
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>bool</returns>
        public static bool IsValid(string data)
        {
            try
            {
                data = data.Replace(" ", "");
                if (data.Length != 11 || data[0] == '0')
                {
                    return false;
                }
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] < '0' || data[i] > '9')
                        return false;
                }
                int odd = 0, even = 0, first10 = 0;
                for (int i = 0; i < 9; i++)
                {
                    if (i % 2 == 0) odd += data[i] - '0'; else even += data[i] - '0';
                }
                for (int i = 0; i < 10; i++)
                {
                    first10 += data[i] - '0';
                }
                int d10 = ((odd * 7 - even) % 10 + 10) % 10;
                return d10 == data[9] - '0' && first10 % 10 == data[10] - '0';
            }
            catch
            {

            }
            return false;
        }

    }
}
