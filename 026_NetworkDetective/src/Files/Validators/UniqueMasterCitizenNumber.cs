namespace NetworkDetective.Files.Validators
{
    public static class UniqueMasterCitizenNumber
    {
        /// <summary>
        ///     Determines whether the input is a valid unique master citizen number (JMBG/EMŠO of the former Yugoslav states: 13 digits, mod 11 check digit)
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>bool</returns>
        public static bool IsValid(string data)
        {
            try
            {
                data = data.Replace(" ", "");
                if (data.Length != 13)
                {
                    return false;
                }
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] < '0' || data[i] > '9')
                        return false;
                }
                int sum = 0;
                for (int i = 0; i < 6; i++)
                {
                    sum += (7 - i) * ((data[i] - '0') + (data[i + 6] - '0'));
                }
                int check = 11 - sum % 11;
                if (check > 9) check = 0;
                return check == data[12] - '0';
            }
            catch
            {

            }
            return false;
        }

    }
}
