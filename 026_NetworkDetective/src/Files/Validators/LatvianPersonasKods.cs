namespace NetworkDetective.Files.Validators
{
    public static class LatvianPersonasKods
    {
        /// <summary>
        ///     Determines whether the input is a valid Latvian personal code (personas kods: 11 digits; the old form DDMMYY-CNNNN has a mod 11 check digit, the new form starts with 32)
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>bool</returns>
        public static bool IsValid(string data)
        {
            try
            {
                data = data.Replace(" ", "").Replace("-", "");
                if (data.Length != 11)
                {
                    return false;
                }
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] < '0' || data[i] > '9')
                        return false;
                }
                if (data.StartsWith("32"))
                {
                    return true;
                }
                int[] weights = new int[] { 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
                int sum = 0;
                for (int i = 0; i < weights.Length; i++)
                {
                    sum += weights[i] * (data[i] - '0');
                }
                return (1101 - sum) % 11 == data[10] - '0';
            }
            catch
            {

            }
            return false;
        }

    }
}
