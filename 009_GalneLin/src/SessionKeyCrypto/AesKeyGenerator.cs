/*
 * Produces random AES keys of 128, 192 or 256 bits. Any other size is rejected before bytes are
 * drawn from RandomNumberGenerator.
 */
using System;
using System.Security.Cryptography;

namespace GalneLin.SessionKeyCrypto
{
    // AES session key generator backed by the platform's cryptographic
    // random number generator.
    public static class AesKeyGenerator
    {
        public const int DefaultKeySizeBits = 256;

        public static byte[] GenerateKey(int keySizeBits = DefaultKeySizeBits)
        {
            switch (keySizeBits)
            {
                case 128:
                case 192:
                // DefaultKeySizeBits is 256, so this case is the 256-bit option.
                case DefaultKeySizeBits:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(
                        nameof(keySizeBits),
                        keySizeBits,
                        "AES key size must be 128, 192, or 256 bits.");
            }

            // Bits to bytes: 256 / 8 = 32, the key length that EncryptedLogger wraps and later
            // uses for AES-256.
            return GenerateRandomBytes(keySizeBits / 8);
        }

        private static byte[] GenerateRandomBytes(int length)
        {
            byte[] bytes = new byte[length];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return bytes;
        }
    }
}
