// Stand-in for Windows CNG's RSACng, which Mono does not implement: public-key RSA encryption with
// OAEP-SHA256 padding (RFC 8017, EME-OAEP with MGF1-SHA256), the one operation 009's session-key
// wrapping asks of it. Private-key operations are not needed by any caller and are not provided.
using System;
using System.Numerics;
using System.Security.Cryptography;

namespace RsaOaep
{
    public sealed class RsaOaepSha256 : RSA
    {
        private RSAParameters key;

        public override RSAParameters ExportParameters(bool includePrivateParameters)
        {
            return new RSAParameters { Modulus = key.Modulus, Exponent = key.Exponent };
        }

        public override void ImportParameters(RSAParameters parameters)
        {
            key = new RSAParameters { Modulus = parameters.Modulus, Exponent = parameters.Exponent };
            KeySizeValue = parameters.Modulus.Length * 8;
        }

        public override byte[] Encrypt(byte[] data, RSAEncryptionPadding padding)
        {
            if (padding != RSAEncryptionPadding.OaepSHA256)
                throw new CryptographicException("Only OAEP-SHA256 padding is available.");
            int k = key.Modulus.Length, hLen = 32;
            if (data.Length > k - 2 * hLen - 2)
                throw new CryptographicException("Data too long for the key.");

            byte[] db = new byte[k - hLen - 1];
            using (var sha = SHA256.Create())
                sha.ComputeHash(new byte[0]).CopyTo(db, 0);
            db[db.Length - data.Length - 1] = 1;
            data.CopyTo(db, db.Length - data.Length);
            byte[] seed = new byte[hLen];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(seed);
            Xor(db, Mgf1(seed, db.Length));
            Xor(seed, Mgf1(db, hLen));

            byte[] em = new byte[k];
            seed.CopyTo(em, 1);
            db.CopyTo(em, 1 + hLen);
            BigInteger c = BigInteger.ModPow(FromBigEndian(em), FromBigEndian(key.Exponent), FromBigEndian(key.Modulus));
            byte[] little = c.ToByteArray();
            byte[] result = new byte[k];
            for (int i = 0; i < little.Length && i < k; i++)
                result[k - 1 - i] = little[i];
            return result;
        }

        private static byte[] Mgf1(byte[] seed, int length)
        {
            byte[] mask = new byte[length];
            using (var sha = SHA256.Create())
            {
                for (int counter = 0, done = 0; done < length; counter++)
                {
                    byte[] input = new byte[seed.Length + 4];
                    seed.CopyTo(input, 0);
                    input[seed.Length] = (byte)(counter >> 24);
                    input[seed.Length + 1] = (byte)(counter >> 16);
                    input[seed.Length + 2] = (byte)(counter >> 8);
                    input[seed.Length + 3] = (byte)counter;
                    byte[] h = sha.ComputeHash(input);
                    int n = Math.Min(h.Length, length - done);
                    Array.Copy(h, 0, mask, done, n);
                    done += n;
                }
            }
            return mask;
        }

        private static void Xor(byte[] target, byte[] mask)
        {
            for (int i = 0; i < target.Length; i++)
                target[i] ^= mask[i];
        }

        private static BigInteger FromBigEndian(byte[] bigEndian)
        {
            byte[] little = new byte[bigEndian.Length + 1];
            for (int i = 0; i < bigEndian.Length; i++)
                little[i] = bigEndian[bigEndian.Length - 1 - i];
            return new BigInteger(little);
        }
    }
}
