using System.Text;
using Xunit;

namespace NetworkAssessment.Tests
{
    // The encrypted parts of a scan (.ddf data, stored credentials) are read back through EncryptionUtil.Decrypt:
    // what Encrypt writes under the program's key must come back unchanged, as bytes and as text.
    public class EncryptionUtilTests
    {
        [Fact]
        public void DecryptReturnsWhatEncryptWrote()
        {
            byte[] clear = Encoding.UTF8.GetBytes("<results><server name=\"SQL01\"/></results>");
            byte[] cipher = EncryptionUtil.Encrypt(clear);
            Assert.NotEqual(clear, cipher);
            Assert.Equal(clear, EncryptionUtil.Decrypt(cipher));

            string text = EncryptionUtil.Encrypt("sa:Pässword1");
            Assert.Equal("sa:Pässword1", EncryptionUtil.Decrypt(text));
            Assert.Equal("other", EncryptionUtil.Decrypt(EncryptionUtil.Encrypt("other", "k2"), "k2"));
        }
    }
}
