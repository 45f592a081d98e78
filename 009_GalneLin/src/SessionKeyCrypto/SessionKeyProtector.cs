using System;
using System.Security.Cryptography;

namespace GalneLin.SessionKeyCrypto
{
    // Wraps a per-stream AES session key under the peer's RSA public key.
    // The returned blob is 256 bytes for an RSA-2048 modulus (2048 bits / 8).
    //
    // Uses CNG RSACng with RSA-OAEP-SHA256 padding.
    public static class SessionKeyProtector
    {
        // RSA-2048 ciphertext length in bytes. Exposed so readers can sanity-check
        // the wrapped field without hardcoding the magic number.
        public const int WrappedKeySize = 256;

        /// <summary>
        /// OAEP-SHA256 with a 2048-bit key fits at most 256 − 2·32 − 2 = 190 bytes, so a 32-byte
        /// key fits. The output is as long as the modulus. The modulus size itself isn't checked
        /// here.
        /// </summary>
        public static byte[] Wrap(byte[] sessionKey, RSAParameters publicKey)
        {
            if (sessionKey == null) throw new ArgumentNullException(nameof(sessionKey));
            if (sessionKey.Length == 0)
                throw new ArgumentException("Session key must not be empty.", nameof(sessionKey));
            if (publicKey.Modulus == null || publicKey.Exponent == null)
                throw new ArgumentException("publicKey must have Modulus and Exponent set.", nameof(publicKey));

            using (RSA rsa = CreateRsa())
            {
                rsa.ImportParameters(publicKey);
                return rsa.Encrypt(sessionKey, RSAEncryptionPadding.OaepSHA256);
            }
        }

        // Creates the RSA provider used for wrapping.
        private static RSA CreateRsa()
        {
            // RSACng relies on Windows CNG, which Mono lacks; there the OAEP-SHA256 stand-in wraps the key.
            if (Type.GetType("Mono.Runtime") != null)
                return new RsaOaep.RsaOaepSha256();
            return new RSACng();
        }
    }
}
