namespace NetworkDetective.Files.Validators
{
    /// <summary>The check digit the Estonian and Lithuanian personal codes share.</summary>
    public static class Baltic
    {
        /// <summary>
        ///     The mod 11 check digit of the first 10 digits: weights 1-9,1; a remainder of 10 takes the
        ///     weights 3-9,1-3, and a remainder of 10 again gives 0.
        /// </summary>
        public static int CheckDigit(string data)
        {
            int[] weights1 = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 1 };
            int[] weights2 = new int[] { 3, 4, 5, 6, 7, 8, 9, 1, 2, 3 };
            int r = WeightedSum(data, weights1) % 11;
            if (r == 10)
            {
                r = WeightedSum(data, weights2) % 11;
                if (r == 10) r = 0;
            }
            return r;
        }

        private static int WeightedSum(string data, int[] weights)
        {
            int sum = 0;
            for (int i = 0; i < weights.Length; i++)
            {
                sum += weights[i] * (data[i] - '0');
            }
            return sum;
        }
    }
}
