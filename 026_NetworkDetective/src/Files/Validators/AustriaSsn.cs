/*
 * Checks whether a string is a valid Austrian social security number. Spaces are removed, exactly
 * ten digits are required, and the fourth digit is the check digit. The other nine digits are
 * multiplied by the weights in order and summed, and the sum modulo 11 must equal the check digit.
 * Any exception, such as a null input, gives false.
 */
using System;
using System.Collections.Generic;

namespace NetworkDetective.Files.Validators
{
    public static class AustriaSsn
    {
        private static int[] weights = new int[] { 3, 7, 9, 5, 8, 4, 2, 1, 6 };

        /// <summary>
        ///     This method will take a string input and determine if it is a valid Austrian Social Security Number (ssn)
        /// </summary>
        /// <param name="data">string</param>
        /// <returns>bool</returns>
        public static bool IsValid(string data)
        {
            try
            {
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
            // assume Austria BOV SSN
            for (int j = 0; j < data.Length; j++)
            {
                int number = 0;
                int.TryParse(data.Substring(j, 1), out number);
                temp.Add(number);
            }

            int sum = 0;
            int counter = 0;
            for (int i = 0; i < temp.Count; i++)
            {
                if (i == 3)
                {
                    // skip
                }
                else
                {
                    // counter advances only for digits other than the fourth, so the nine weights
                    // line up with positions 0-2 and 4-9.
                    sum += weights[counter++] * temp[i];
                }
            }

            // A remainder of 10 can never equal a single digit, so such numbers are rejected.
            int checksum = sum % 11;
            if (checksum == temp[3])
            {
                return true;
            }
            }catch
            {

            }
            return false;
        }
    }
}
