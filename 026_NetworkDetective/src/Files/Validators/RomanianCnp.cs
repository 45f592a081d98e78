namespace NetworkDetective.Files.Validators
{
    public static class RomanianCnp
    {
        /// <summary>
        ///     Determines whether the input is a valid Romanian personal numeric code (CNP: 13 digits, mod 11 check digit with the key 279146358279)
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
                string key = "279146358279";
                int sum = 0;
                for (int i = 0; i < key.Length; i++)
                {
                    sum += (key[i] - '0') * (data[i] - '0');
                }
                int check = sum % 11;
                if (check == 10) check = 1;
                return check == data[12] - '0';
            }
            catch
            {

            }
            return false;
        }

    }
}
