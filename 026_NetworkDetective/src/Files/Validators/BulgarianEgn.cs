/*
 * Checks a ten-digit Bulgarian EGN after removing spaces. The first nine digits are multiplied by
 * the weights and summed, the sum is taken modulo 11 and then modulo 10, and the result must equal
 * the last digit. Any exception gives false.
 */
using System;
using System.Collections.Generic;

namespace NetworkDetective.Files.Validators
{
    public static class BulgarianEgn
    {
        private static int[] weights = new int[] { 2, 4, 8, 5, 10, 9, 7, 3, 6 };

        /// <summary>
        ///     This method will take a string input and determine if it is a valid Bulgarian EGN
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>bool</returns>
        public static bool IsValid(string data)
        {
            try
            {
                data = data.Replace(" ", "");
                data = data.Replace(" ", "");
                if (data.Length != 10)
                {
                    return false;
                }
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] < '0' || data[i] > '9')
                        return false;
                }
            
                List<int> temp = new List<int>();
                // assume Bulgaria EGN
                for (int j = 0; j < data.Length; j++)
                {
                    int number = 0;
                    int.TryParse(data.Substring(j, 1), out number);
                    temp.Add(number);
                }

                int weightSum = 0;
                for (int i = 0; i < temp.Count - 1; i++)
                {
                    weightSum += weights[i] * temp[i];
                }

                int checksum = weightSum % 11;

                // The second modulo turns a remainder of 10 into 0. Example: 1000000002 gives 2*1
                // = 2, and 2 mod 11 = 2 matches the last digit, so it is valid.
                checksum %= 10;

                if (checksum == temp[9])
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
