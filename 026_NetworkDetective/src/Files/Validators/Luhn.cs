namespace NetworkDetective.Files.Validators
{
    public static class Luhn
    {
        /// <summary>
        ///     Determines whether the digits (spaces and dashes are ignored) pass the Luhn (mod 10) check of card and other account numbers
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>bool</returns>
        public static bool IsValid(string data)
        {
            try
            {
                data = data.Replace(" ", "").Replace("-", "");
                if (data.Length < 2)
                {
                    return false;
                }
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] < '0' || data[i] > '9')
                        return false;
                }
                int sum = 0;
                bool doubleIt = false;
                for (int i = data.Length - 1; i >= 0; i--)
                {
                    int d = data[i] - '0';
                    if (doubleIt)
                    {
                        d *= 2;
                        if (d > 9) d -= 9;
                    }
                    sum += d;
                    doubleIt = !doubleIt;
                }
                return sum % 10 == 0;
            }
            catch
            {

            }
            return false;
        }

    }
}
