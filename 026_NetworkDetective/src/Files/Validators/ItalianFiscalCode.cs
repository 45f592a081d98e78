namespace NetworkDetective.Files.Validators
{
    public static class ItalianFiscalCode
    {
        /// <summary>
        ///     Determines whether the input is a valid Italian fiscal code (codice fiscale: 16 characters, the last a check letter)
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>bool</returns>
        public static bool IsValid(string data)
        {
            try
            {
                data = data.Replace(" ", "").ToUpper();
                if (data.Length != 16)
                {
                    return false;
                }
                int sum = 0;
                for (int i = 0; i < 15; i++)
                {
                    char c = data[i];
                    int value;
                    if (c >= '0' && c <= '9') value = c - '0';
                    else if (c >= 'A' && c <= 'Z') value = c - 'A';
                    else return false;
                    sum += (i % 2 == 0) ? oddValues[value] : value;
                }
                return (char)('A' + sum % 26) == data[15];
            }
            catch
            {

            }
            return false;
        }

        // values of the characters in odd positions (1st, 3rd, ...), digit 0-9 and letter A-J alike, then K-Z
        private static int[] oddValues = new int[] { 1, 0, 5, 7, 9, 13, 15, 17, 19, 21, 2, 4, 18, 20, 11, 3, 6, 8, 12, 14, 16, 10, 22, 25, 24, 23 };
    }
}
