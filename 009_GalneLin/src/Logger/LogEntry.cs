/*
 * Serializes one log record into the plaintext that EncryptedLogger encrypts: one byte each for
 * level and access modifier, the timestamp as an 8-byte FILETIME, the 16-byte IV, then the UTF-8
 * message. The message has no length field; its length is the decrypted record size minus the
 * 26-byte header.
 */
using System;
using System.Text;

namespace GalneLin.Logger
{
    public class LogEntry
    {
        const int IvLength = 16;
        // level(1)+access(1)+ts(8) up front, IV(16) right after
        const int HeaderSize = 2 + IvLength + 8;

        public LogEntry(DateTime timestamp, LogLevel level, string message, byte[] iv, LogAccessModifier accessModifier = LogAccessModifier.Public)
        {
            if (iv == null) throw new ArgumentNullException(nameof(iv));
            // Any length other than 16 is rejected, keeping every header exactly 26 bytes.
            if (iv.Length != IvLength) throw new ArgumentException($"IV must be {IvLength} bytes.", nameof(iv));

            Timestamp = timestamp;
            Level = level;
            Message = message ?? throw new ArgumentNullException(nameof(message));
            IV = iv;
            AccessModifier = accessModifier;
        }

        public DateTime Timestamp { get; }
        public LogLevel Level { get; }
        public string Message { get; }
        public LogAccessModifier AccessModifier { get; }
        public byte[] IV { get; }

        public byte[] ToBytes()
        {
            byte[] messageBytes = Encoding.UTF8.GetBytes(Message);
            // Format: [Level][AccessModifier][Timestamp][IV][MessageBytes]
            byte[] result = new byte[HeaderSize + messageBytes.Length];
            result[0] = (byte)Level;
            result[1] = (byte)AccessModifier;

            // EncryptedLogger passes DateTime.UtcNow, so no zone conversion applies; the value
            // counts 100 ns ticks since 1601 UTC.
            long fileTime = Timestamp.ToFileTimeUtc();
            byte[] timestampBytes = BitConverter.GetBytes(fileTime);
            System.Buffer.BlockCopy(timestampBytes, 0, result, 2, timestampBytes.Length);
            // The IV lands at offset 10 (2 + 8), and the message starts at offset 26.
            System.Buffer.BlockCopy(IV, 0, result, 2 + timestampBytes.Length, IvLength);
            System.Buffer.BlockCopy(messageBytes, 0, result, HeaderSize, messageBytes.Length);

            return result;
        }
    }
}
