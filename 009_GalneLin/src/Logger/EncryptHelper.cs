using GalneLin.SessionKeyCrypto;
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;

namespace GalneLin.Logger
{
    /// <summary>
    /// Low level helper class to hold encryption / decryption logic
    /// </summary>
    public static class EncryptHelper
    {
        /// <summary>
        /// Fixed sizes: the chained hash is 32 bytes and every IV is 16 bytes.
        /// </summary>
        public const int HashSizeInBytes = 32; // 256 bits
        public const int IVSizeInBytes = 16;   // 128 bits

        // Generate a random IVs for AES CBC mode
        public static byte[] CreateAesIV()
        {
            using (var aes = Aes.Create())
            {
                aes.GenerateIV();
                return aes.IV;
            }
        }

        /// <summary>
        /// Reverses ToSecureString. The 44 base64 chars of a 256-bit key decode to 32 bytes. Text
        /// that isn't base64 raises FormatException. The caller owns the returned array.
        /// </summary>
        public static byte[] ToBase64Bytes(this SecureString secureString)
        {
            if (secureString == null)
                throw new ArgumentNullException(nameof(secureString));

            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.SecureStringToGlobalAllocUnicode(secureString);
                int numberOfCharacters = secureString.Length;

                // Read the secure string into a char[] so we can Convert.FromBase64CharArray
                // without materializing the key as a CLR string. The char[] is zeroed in the
                // finally block before GC.
                char[] chars = new char[numberOfCharacters];
                for (int i = 0; i < numberOfCharacters; i++)
                    chars[i] = (char)Marshal.ReadInt16(ptr, i * 2);

                try
                {
                    return Convert.FromBase64CharArray(chars, 0, numberOfCharacters);
                }
                finally
                {
                    Array.Clear(chars, 0, numberOfCharacters);
                }
            }
            finally
            {
                // ZeroFreeGlobalAllocUnicode zeroes the buffer before freeing it.
                if (ptr != IntPtr.Zero)
                    Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }

        /// <summary>
        /// Stored as base64 so ToBase64Bytes can restore the exact bytes. The result is read-only
        /// and cannot be appended to.
        /// </summary>
        public static SecureString ToSecureString(this byte[] bytes)
        {
            if (bytes == null)
                throw new ArgumentNullException(nameof(bytes));

            string base64 = Convert.ToBase64String(bytes);
            SecureString secureString = new SecureString();
            foreach (char ch in base64)
            {
                secureString.AppendChar(ch);
            }
            secureString.MakeReadOnly();
            return secureString;
        }

        // Compute hash of the keys (version + key + iv)
        internal static byte[] ComputeKeysHash(System.Version version, SecureString key, byte[] iv)
        {
            // Combine version, key, and iv into a single byte array for hashing
            byte[] versionBytes = BitConverter.GetBytes(version.ToUInt64(useUndefinedSentinel: true));
            byte[] keyBytes = key.ToBase64Bytes();
            byte[] ivBytes = iv;
            // Hashes version(8) || key || IV(16), which is 56 bytes for a 256-bit key. A verifier
            // must use the same order and packing.
            byte[] combined = new byte[versionBytes.Length + keyBytes.Length + ivBytes.Length];
            System.Buffer.BlockCopy(versionBytes, 0, combined, 0, versionBytes.Length);
            System.Buffer.BlockCopy(keyBytes, 0, combined, versionBytes.Length, keyBytes.Length);
            System.Buffer.BlockCopy(ivBytes, 0, combined, versionBytes.Length + keyBytes.Length, ivBytes.Length);
            using (var sha256 = SHA256.Create())
            {
                return sha256.ComputeHash(combined);
            }
        }

        /// <summary>
        /// With no previous hash, the result is SHA256(current) alone. Otherwise it hashes 64
        /// bytes: previous || current.
        /// </summary>
        internal static byte[] AggregatedHash(byte[] prevMessageHash, byte[] currentMessageHash)
        {
            // If there is no previous message hash, the current message hash is the aggregated hash
            byte[] combinedHash;
            if (prevMessageHash != null)
            {
                // Combine the previous message hash and the current message hash
                combinedHash = new byte[prevMessageHash.Length + currentMessageHash.Length];
                System.Buffer.BlockCopy(prevMessageHash, 0, combinedHash, 0, prevMessageHash.Length);
                System.Buffer.BlockCopy(currentMessageHash, 0, combinedHash, prevMessageHash.Length, currentMessageHash.Length);
            }
            else
            {
                combinedHash = currentMessageHash; // No previous hash, use current hash for the first entry
            }

            using (var sha256 = SHA256.Create())
            {
                return sha256.ComputeHash(combinedHash);
            }
        }
    }
}
