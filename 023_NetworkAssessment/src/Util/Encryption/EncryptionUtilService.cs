
/*
 * Passes cipher text straight to the static EncryptionUtil.Decrypt and returns its result.
 */
namespace NetworkAssessment.Util.Encryption
{
    public class EncryptionUtilService : IEncryptionUtilService
    {
        public string Decrypt(string cipherText)
        {
            return EncryptionUtil.Decrypt(cipherText);
        }
    }
}
