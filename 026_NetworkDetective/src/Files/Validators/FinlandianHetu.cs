namespace NetworkDetective.Files.Validators
{
    public static class FinlandianHetu
    {
        /// <summary>
        ///     Determines whether the input is a valid Finnish personal identity code (henkilötunnus: DDMMYY, century sign, 3-digit individual number, check character)
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>bool</returns>
        public static bool IsValid(string data)
        {
            try
            {
                data = data.Trim().ToUpper();
                if (data.Length != 11 || "+-ABCDEFUVWXY".IndexOf(data[6]) < 0)
                {
                    return false;
                }
                string digits = data.Substring(0, 6) + data.Substring(7, 3);
                for (int i = 0; i < digits.Length; i++)
                {
                    if (digits[i] < '0' || digits[i] > '9')
                        return false;
                }
                return "0123456789ABCDEFHJKLMNPRSTUVWXY"[(int)(long.Parse(digits) % 31)] == data[10];
            }
            catch
            {

            }
            return false;
        }

    }
}
