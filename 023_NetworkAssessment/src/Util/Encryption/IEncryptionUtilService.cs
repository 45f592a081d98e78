namespace NetworkAssessment.Util.Encryption
{
    public interface IEncryptionUtilService
    {
        string Decrypt(string cipherText);
    }
}
