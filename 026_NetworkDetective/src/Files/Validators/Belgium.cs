/*
 * Checks an 11-digit Belgian personal id after removing hyphens and spaces. The last two digits
 * must equal 97 minus the first nine digits modulo 97, written as two digits. If that fails, the
 * same test is repeated with a 2 placed before the nine digits. An exception gives false.
 */
namespace NetworkDetective.Files.Validators
{
    public static class Belgium
    {
        /// <summary>
        ///     This method will take a string input and determine if it is a valid personal id
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>bool</returns>
        public static bool IsValid(string data)
        {
            try
            {
                data = data.Replace("-", "").Replace(" ", "");
                if (data.Length != 11)
                {
                    return false;
                }
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] < '0' || data[i] > '9')
                        return false;
                }

                string checksum = data.Substring(9, 2);
                string toCheck = data.Substring(0, 9);

                long number = 0;
                long.TryParse(toCheck, out number);
                long restult1 = number % 97;
                // Example: first nine digits 000000001 give 1 mod 97 = 1, so the check must be 96.
                // A remainder of 0 gives 97.
                long Control1 = 97 - restult1;
                if ((Control1.ToString("00") ?? "") == checksum)
                { return true; }

                toCheck = "2" + toCheck;
                number = 0;
                long.TryParse(toCheck, out number);
                long restult2 = number % 97;
                long Control2 = 97 - restult2;
                if ((Control2.ToString("00") ?? "") == checksum)
                { return true; }
            }
            catch
            {

            }
            return false;
        }
    }
}
