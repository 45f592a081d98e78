/*
 * Computes a perceptual hash of an image as a ulong and compares two hashes by Hamming distance.
 * Compute shrinks the image to 32x32 grayscale and runs DCT2D over it. It keeps the 63
 * low-frequency coefficients of the top-left 8x8 block, leaving out the DC term, and sets one bit
 * for each coefficient above their UpperMiddleMedian. The four Is* checks split the distance into
 * the disjoint bands 0–5, 6–10, 11–15 and above 15, so exactly one of them holds for any pair.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace NetworkAssessment.Util
{
    /// <summary>
    /// Provides functionality to produce hash values for images,
    /// and test the similarity of hash values for two images,
    /// against known thresholds, as defined by http://phash.org/
    /// </summary>
    public static class ImagePHash
    {
        const int Size = 32;
        const int SmallerSize = 8;

        public static ulong Compute(Bitmap bmp)
        {
            // 1) Resize to 32x32
            double[,] gray = new double[Size, Size];
            using (Bitmap resized = new Bitmap(Size, Size))
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(resized))
            {
                // The whole source is scaled into 32x32 whatever its aspect ratio, and the source
                // bitmap is only read.
                g.DrawImage(bmp, 0, 0, Size, Size);

                // Convert to grayscale using LockBits
                Rectangle rect = new Rectangle(0, 0, Size, Size);
                // Format24bppRgb stores each pixel as blue, green, red bytes, and rows are Stride
                // bytes apart, which may include padding, so indexing by stride keeps the rows
                // aligned.
                var data = resized.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                int stride = data.Stride;
                int bytes = stride * Size;
                byte[] buffer = new byte[bytes];
                Marshal.Copy(data.Scan0, buffer, 0, bytes);

                for (int y = 0; y < Size; y++)
                {
                    int rowStart = y * stride;
                    for (int x = 0; x < Size; x++)
                    {
                        int index = rowStart + x * 3;
                        byte b = buffer[index];
                        byte gg = buffer[index + 1];
                        byte r = buffer[index + 2];
                        // A plain average from 0 to 255. gray is indexed [x, y], so the DCT index
                        // u follows x.
                        gray[x, y] = (r + gg + b) / 3.0;
                    }
                }
                resized.UnlockBits(data);
            }

            // 2) DCT
            double[,] dct = DCT2D(gray);

            // 3) Reduce
            double[] flat = new double[63];
            int k = 0;
            // v is the outer loop and u the inner one, and bit i of the hash comes from flat[i];
            // changing this order changes every hash, so stored hashes would no longer match.
            for (int v = 0; v < 8; v++)
            {
                for (int u = 0; u < 8; u++)
                {
                    // Skipping [0,0], the DC term that reflects only mean brightness, leaves 63
                    // values, with k ending at 63.
                    if (u == 0 && v == 0) continue;
                    flat[k++] = dct[u, v];
                }
            }

            // 4) Median
            double median = UpperMiddleMedian(flat);

            // 5) Binary
            ulong hashValue = 0;
            // Bit 63 is never set. With 63 distinct values exactly 31 lie above the median, so 31
            // bits are set; ties lower that count.
            for (int i = 0; i < flat.Length; i++)
            {
                if (flat[i] > median)
                    hashValue |= (1UL << i);
            }

            return hashValue;
        }

        public static ulong Compute(Image image)
        {
            if (image == null) throw new ArgumentNullException(nameof(image));

            if (image is Bitmap bmp)
            {
                // Avoid disposing caller's bitmap
                return Compute(bmp);
            }
            else
            {
                // Any other Image type is copied into a temporary Bitmap, which the using block
                // disposes after hashing.
                using (Bitmap temp = new Bitmap(image))
                {
                    return Compute(temp);
                }
            }
        }

        public static int HammingDistance(ulong a, ulong b)
        {
            ulong x = a ^ b;
            int dist = 0;
            // Each x &= x - 1 clears the lowest set bit, so the loop runs once per differing bit:
            // a=1011 and b=0001 give x=1010, a distance of 2.
            while (x != 0)
            {
                x &= (x - 1);
                dist++;
            }
            return dist;
        }

        public static double[,] DCT2D(double[,] data)
        {
            // N is always Size, so data must be at least 32x32. The four nested loops make 32^4,
            // about a million, steps with two cosines each.
            int N = Size;
            double[,] result = new double[N, N];

            for (int u = 0; u < N; u++)
            {
                for (int v = 0; v < N; v++)
                {
                    double sum = 0.0;
                    for (int x = 0; x < N; x++)
                    {
                        for (int y = 0; y < N; y++)
                        {
                            sum += data[x, y] *
                                   Math.Cos(((2 * x + 1) * u * Math.PI) / (2 * N)) *
                                   Math.Cos(((2 * y + 1) * v * Math.PI) / (2 * N));
                        }
                    }
                    double cu = (u == 0) ? (1.0 / Math.Sqrt(2.0)) : 1.0;
                    double cv = (v == 0) ? (1.0 / Math.Sqrt(2.0)) : 1.0;
                    // cu and cv scale the zero-frequency row and column by 1/sqrt(2). The constant
                    // 0.25 scales every coefficient alike, so it cannot change which values exceed
                    // the median.
                    result[u, v] = 0.25 * cu * cv * sum;
                }
            }
            return result;
        }

        public static double UpperMiddleMedian(double[] values)
        {
            // Sorting a clone leaves the caller's array untouched; for Compute that array is flat,
            // whose order maps to bits.
            double[] sorted = (double[])values.Clone();
            Array.Sort(sorted);

            int middle = sorted.Length / 2; // integer division
            // For 63 values middle is 31, the true median. For an even length such as 4 it is
            // index 2, the upper of the two middle values. An empty array throws here.
            return sorted[middle];
        }

        /// <summary>
        /// Checks if two images are essentially the same:
        /// Hamming distance is 0 to 5.
        /// </summary>
        public static bool IsEssentiallyIdentical(ulong a, ulong b)
        {
            int dist = HammingDistance(a, b);
            return (dist <= 5);
        }

        /// <summary>
        /// Checks if two images are very similar:
        /// Hamming distance between 6 and 10.
        /// </summary>
        public static bool IsVerySimilar(ulong a, ulong b)
        {
            int dist = HammingDistance(a, b);
            return (dist >= 6 && dist <= 10);
        }

        /// <summary>
        /// Checks if two images are possibly related:
        /// Hamming distance between 11 and 15.
        /// </summary>
        public static bool IsPossiblyRelated(ulong a, ulong b)
        {
            int dist = HammingDistance(a, b);
            return (dist >= 11 && dist <= 15);
        }

        /// <summary>
        /// Checks if two images are visually different:
        /// Hamming distance > 15.
        /// </summary>
        public static bool IsVisuallyDifferent(ulong a, ulong b)
        {
            int dist = HammingDistance(a, b);
            return (dist > 15);
        }
    }
}
