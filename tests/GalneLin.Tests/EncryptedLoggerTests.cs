using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using GalneLin.Logger;
using Xunit;

public class EncryptedLoggerTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "galnelin-" + Guid.NewGuid().ToString("N"));
    private readonly RSAParameters publicKey;

    public EncryptedLoggerTests()
    {
        Directory.CreateDirectory(dir);
        using (var rsa = new RSACryptoServiceProvider(2048))
            publicKey = rsa.ExportParameters(false);
    }

    public void Dispose() { Directory.Delete(dir, true); }

    private static byte[] Sha256(byte[] data) { using (var sha = SHA256.Create()) return sha.ComputeHash(data); }

    [Fact]
    public void OpeningWritesTheHeaderRecordAndMovesAnOldLogAside()
    {
        string path = Path.Combine(dir, "agent.log");
        File.WriteAllText(path, "previous log");

        using (new EncryptedLogger(publicKey, "agent.log", dir)) { }

        Assert.Single(Directory.GetFiles(dir, "agent.log.*.bak"));
        byte[] file = File.ReadAllBytes(path);
        Assert.Equal(4 + 313 + 32, file.Length);
        Assert.Equal(313, BitConverter.ToInt32(file, 0));
        byte[] header = file.Skip(4).Take(313).ToArray();
        Assert.Equal(0x0004000000000000UL, BitConverter.ToUInt64(header, 0));
        Assert.Equal((byte)LogHeader.LogType.Hybrid, header[8]);
        Assert.Equal(Sha256(Sha256(header)), file.Skip(4 + 313).ToArray());
    }

    [Fact]
    public void OnlyRsa2048KeysAreAccepted()
    {
        RSAParameters small;
        using (var rsa = new RSACryptoServiceProvider(1024))
            small = rsa.ExportParameters(false);
        Assert.Throws<ArgumentException>(() => new EncryptedLogger(small, "x.log", dir));
        Assert.Throws<ArgumentException>(() => new EncryptedLogger(new RSAParameters(), "x.log", dir));
    }

    [Fact]
    public void EachEntryIsAppendedEncryptedAndChainedToThePreviousRecord()
    {
        string path = Path.Combine(dir, "chain.log");
        using (var logger = new EncryptedLogger(publicKey, path))
        {
            byte[] before = File.ReadAllBytes(path);
            Assert.Equal(68, logger.LogString(LogLevel.Warning, "hi"));
            byte[] after = File.ReadAllBytes(path);
            Assert.Equal(before.Length + 68, after.Length);
            Assert.Equal(32, BitConverter.ToInt32(after, before.Length));
            byte[] cipher = after.Skip(before.Length + 4).Take(32).ToArray();
            byte[] previousHead = before.Skip(before.Length - 32).ToArray();
            byte[] expected = Sha256(previousHead.Concat(Sha256(cipher)).ToArray());
            Assert.Equal(expected, after.Skip(before.Length + 36).ToArray());
            Assert.Throws<ArgumentNullException>(() => logger.LogString(LogLevel.Error, null));
        }
    }
}
