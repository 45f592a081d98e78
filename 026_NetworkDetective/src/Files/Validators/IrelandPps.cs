namespace NetworkDetective.Files.Validators
{
    public static class IrelandPps
    {
        /// <summary>
        ///     Determines whether the input is a valid Irish PPS number (7 digits, a check letter and an optional second letter)
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>bool</returns>
        public static bool IsValid(string data)
        {
            try
            {
                data = data.Replace(" ", "").ToUpper();
                if (data.Length != 8 && data.Length != 9)
                {
                    return false;
                }
                int sum = 0;
                for (int i = 0; i < 7; i++)
                {
                    if (data[i] < '0' || data[i] > '9')
                        return false;
                    sum += (8 - i) * (data[i] - '0');
                }
                if (data.Length == 9)
                {
                    char second = data[8];
                    if (second < 'A' || second > 'Z') return false;
                    if (second != 'W') sum += 9 * (second - 'A' + 1);
                }
                int r = sum % 23;
                char check = r == 0 ? 'W' : (char)('A' + r - 1);
                return check == data[7];
            }
            catch
            {

            }
            return false;
        }

    }
}
