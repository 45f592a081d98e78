namespace NetworkDetective.Files.Validators
{
    public static class NorwegianNin
    {
        /// <summary>
        ///     Determines whether the input is a valid Norwegian national identity number (fødselsnummer: 11 digits, two mod 11 check digits)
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
                int k1 = CheckDigit(data, new int[] { 3, 7, 6, 1, 8, 9, 4, 5, 2 });
                int k2 = CheckDigit(data, new int[] { 5, 4, 3, 2, 7, 6, 5, 4, 3, 2 });
                return k1 == data[9] - '0' && k2 == data[10] - '0';
            }
            catch
            {

            }
            return false;
        }

        private static int CheckDigit(string data, int[] weights)
        {
            int sum = 0;
            for (int i = 0; i < weights.Length; i++)
            {
                sum += weights[i] * (data[i] - '0');
            }
            int k = 11 - sum % 11;
            return k == 11 ? 0 : k;
        }
    }
}
