namespace NetworkDetective.Files.Validators
{
    public static class PolandPesel
    {
        /// <summary>
        ///     Determines whether the input is a valid Polish PESEL number (11 digits, weighted mod 10 check digit)
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>bool</returns>
        public static bool IsValid(string data)
        {
            try
            {
                data = data.Replace(" ", "");
                if (data.Length != 11)
                {
                    return false;
                }
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] < '0' || data[i] > '9')
                        return false;
                }
                int[] weights = new int[] { 1, 3, 7, 9, 1, 3, 7, 9, 1, 3 };
                int sum = 0;
                for (int i = 0; i < weights.Length; i++)
                {
                    sum += weights[i] * (data[i] - '0');
                }
                return (10 - sum % 10) % 10 == data[10] - '0';
            }
            catch
            {

            }
            return false;
        }

    }
}
