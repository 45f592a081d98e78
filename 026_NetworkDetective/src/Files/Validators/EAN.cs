namespace NetworkDetective.Files.Validators
{
    public static class EAN
    {
        /// <summary>
        ///     This method will take the first 12 numbers in a EAN-13 code and produce the official checksum
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>int</returns>
        public static int Ean13Checksum(string data)
        {
            data = data.Replace(".", "");

            if (data.Length != 12 && data.Length != 13)
                return -1;

            for (int i = 0; i < data.Length; i++)
                if (data[i] < '0' || data[i] > '9')
                    return -1;

            int oddsum = 0;
            for (int i = 11; i >= 0; i--)
            {
                int num = data[i] - '0';
                if ((i & 1) == 1) oddsum += num * 3;
                else oddsum += num;
            }
            int checksum = oddsum % 10;
            return checksum == 0 ? 0 : 10 - checksum;
        }

        /// <summary>
        ///     This method will take the first seven numbers in an EAN-8 code and produce the official checksum
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>int</returns>
        public static int Ean8Checksum(string data)
        {
            if (data.Length != 7 && data.Length != 8)
                return -1;

            for (int i = 0; i < data.Length; i++)
                if (data[i] < '0' || data[i] > '9')
                    return -1;

            int oddsum = 0;
            for (int i = 6; i >= 0; i--)
            {
                int num = data[i] - '0';
                if ((i & 1) == 1) oddsum += num;
                else oddsum += num * 3;
            }
            int checksum = oddsum % 10;
            return checksum == 0 ? 0 : 10 - checksum;
        }

        /// <summary>
        ///     This method will take a string input and determine if it is a valid EAN-8 Code
        /// </summary>
        /// <param name="pattern">string</param>
        /// <returns>bool</returns>
        public static bool IsValidEan8(string pattern)
        {
            try
            {
                int officialCheckSum = Ean8Checksum(pattern);
                if (officialCheckSum != -1)
                {
                    int tempIntPart = 0;
                    int.TryParse(pattern.Substring(pattern.Length - 1, 1), out tempIntPart);
                    if (tempIntPart == officialCheckSum)
                    {
                        return true;
                    }
                }
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        ///     This method will take a string input and determine if it is a valid EAN-13 Code
        /// </summary>
        /// <param name="pattern">string</param>
        /// <returns>bool</returns>
        public static bool IsValidEan13(string pattern)
        {
            try
            {
                int officialCheckSum = Ean13Checksum(pattern);
                if (officialCheckSum != -1)
                {
                    int tempIntPart = 0;
                    int.TryParse(pattern.Substring(pattern.Length - 1, 1), out tempIntPart);
                    if (tempIntPart == officialCheckSum)
                    {
                        return true;
                    }
                }
            }
            catch
            {

            }
            return false;
        }
    }
}
