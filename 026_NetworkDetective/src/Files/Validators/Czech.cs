namespace NetworkDetective.Files.Validators
{
    public static class Czech
    {
        /// <summary>
        ///     This method will take a string input and determine if it is a valid Czech rodne cislo
        ///     (optionally with a slash between the date and unique part) (including checksum)
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>bool</returns>
        public static bool IsValid(string data)
        {
            try
            {
                data = data.Replace("/", "");
                if (data.Length != 10)
                {
                    return false;
                }
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] < '0' || data[i] > '9')
                        return false;
                }

                string checksum = data.Substring(9, 1);
                string toCheck = data.Substring(0, 9);

                int number = 0;
                int.TryParse(toCheck, out number);
                int result = number % 11;

                if ((result.ToString() ?? "") == checksum)
                {
                    return true;
                }
            }
            catch
            {

            }
            return false;
        }
    }
}
