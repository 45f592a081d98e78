namespace NetworkDetective.Files.Validators
{
    public static class IcelandKennitala
    {
        /// <summary>
        ///     Determines whether the input is a valid Icelandic kennitala (DDMMYY, two digits, a mod 11 check digit and the century digit 8, 9 or 0)
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>bool</returns>
        public static bool IsValid(string data)
        {
            try
            {
                data = data.Replace(" ", "").Replace("-", "");
                if (data.Length != 10)
                {
                    return false;
                }
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] < '0' || data[i] > '9')
                        return false;
                }
                if ("890".IndexOf(data[9]) < 0)
                {
                    return false;
                }
                int[] weights = new int[] { 3, 2, 7, 6, 5, 4, 3, 2 };
                int sum = 0;
                for (int i = 0; i < weights.Length; i++)
                {
                    sum += weights[i] * (data[i] - '0');
                }
                int check = 11 - sum % 11;
                if (check == 11) check = 0;
                return check != 10 && check == data[8] - '0';
            }
            catch
            {

            }
            return false;
        }

    }
}
