namespace NetworkDetective.Files.Validators
{
    public static class EstonianIk
    {
        /// <summary>
        ///     Determines whether the input is a valid Estonian personal identification code (isikukood: 11 digits, mod 11 check digit with a second weight set)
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
                return Baltic.CheckDigit(data) == data[10] - '0';
            }
            catch
            {

            }
            return false;
        }

    }
}
