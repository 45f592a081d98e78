namespace NetworkDetective.Files.Validators
{
    public static class SpanishDni
    {
        /// <summary>
        ///     Determines whether the input is a valid Spanish DNI (8 digits and a check letter) or NIE (X, Y or Z, 7 digits and a check letter)
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>bool</returns>
        public static bool IsValid(string data)
        {
            try
            {
                data = data.Replace(" ", "").Replace("-", "").ToUpper();
                if (data.Length != 9)
                {
                    return false;
                }
                string digits = data.Substring(0, 8);
                int nie = "XYZ".IndexOf(digits[0]);
                if (nie >= 0)
                {
                    digits = nie.ToString() + digits.Substring(1);
                }
                int number;
                if (!int.TryParse(digits, out number) || digits.Contains("+"))
                {
                    return false;
                }
                return "TRWAGMYFPDXBNJZSQVHLCKE"[number % 23] == data[8];
            }
            catch
            {

            }
            return false;
        }

    }
}
