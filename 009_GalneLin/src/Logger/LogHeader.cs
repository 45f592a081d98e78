/*
 * Builds the fixed-size plaintext header that starts each encrypted log file. CreateDefault packs
 * the System.Version into a ulong, and the private constructor checks the IV and wrapped-key
 * lengths. GetBytes then lays the fields out at fixed offsets, so a reader can slice them without
 * any length fields.
 */
using System;
using System.Text;
namespace GalneLin.Logger
{
    public class LogHeader
    {
        /// <summary>
        /// Hybrid is the only defined value; its byte, 2, is written at offset 8.
        /// </summary>
        public enum LogType : byte
        {
            //Layout: [Fixed IV][Encrypt(LogEntry)]...[Encrypt(LogEntry)]
            Hybrid = 2,
        }

        const int ivLength = 16;

        private LogHeader(
            LogType type,
            ulong version,
            byte[] iv,
            byte[] keysHashSignature,
            byte[] securedKey)
        {
            if (iv == null) throw new ArgumentNullException(nameof(iv));
            if (iv.Length != ivLength) throw new ArgumentException($"IV must be {ivLength} bytes long");
            // The hash length is not checked; GetBytes sizes the buffer from its actual length, so
            // the 313-byte total holds for the 32-byte SHA-256 that EncryptedLogger passes.
            if (keysHashSignature == null) throw new ArgumentNullException(nameof(keysHashSignature));
            if (securedKey == null) throw new ArgumentNullException(nameof(securedKey));
            // 256 is the ciphertext size for the RSA-2048 keys that EncryptedLogger accepts.
            if (securedKey.Length != 256)
                throw new ArgumentException(
                    $"securedKey must be {256} bytes, got {securedKey.Length}.",
                    nameof(securedKey));

            Type = type;
            Version = version;
            IV = iv;
            KeysHashSignature = keysHashSignature;
            SecuredKey = securedKey;
        }

        public ulong Version { get; }
        public LogType Type { get; }
        public byte[] IV { get; }

        public byte[] KeysHashSignature { get; }

        // Header layout (new):
        //   [0..7]                version
        //   [8]                   LogType (1)
        //   [9..24]               IV (16)
        //   [25..280]             SecuredKey (256)  — RSA-OAEP(AES-256 session key)
        //   [281..312]            KeysHashSignature (32)
        // Total: 9 + 16 + 256 + 32 = 313 bytes.
        public static byte[] GetBytes(LogHeader header)
        {
            byte[] versionBytes = BitConverter.GetBytes(header.Version);
            // For standard inputs: 8 + 16 + 32 + 1 + 256 = 313.
            byte[] combined = new byte[versionBytes.Length + header.IV.Length + header.KeysHashSignature.Length + 1 + 256];
            System.Buffer.BlockCopy(versionBytes, 0, combined, 0, versionBytes.Length);
            combined[versionBytes.Length] = (byte)header.Type;
            System.Buffer.BlockCopy(header.IV, 0, combined, versionBytes.Length + 1, header.IV.Length);
            // SecuredKey comes before KeysHashSignature in the bytes, even though the size
            // expression lists them the other way round.
            System.Buffer.BlockCopy(header.SecuredKey, 0, combined, versionBytes.Length + 1 + header.IV.Length, header.SecuredKey.Length);
            System.Buffer.BlockCopy(
                header.KeysHashSignature,
                0,
                combined,
                versionBytes.Length + 1 + header.IV.Length + header.SecuredKey.Length,
                header.KeysHashSignature.Length);

            return combined;
        }

        public byte[] SecuredKey { get; }

        internal static LogHeader CreateDefault(
            LogType type,
            System.Version version,
            byte[] iv,
            byte[] hashSignature,
            byte[] securedKey) =>
            new LogHeader(
                type,
                version.ToUInt64(useUndefinedSentinel: true),
                iv,
                hashSignature,
                securedKey);
        }
    }
