/*
 * Decrypts a credential string with EncryptionUtil and reads its name and comment, each taken from
 * a key= entry up to the next newline. Clone returns a shallow copy.
 */
using System;
using NetworkAssessment.Properties;
using Utility;

namespace NetworkAssessment.Openvas.OpenVas7
{
    public class OpenVas7Cred
    {
        public string name = "";
        public string comment = "";
        public Boolean wasSuccessful = false;

        public void Parse(string data)
        {
            // Any decryption or parsing exception is swallowed, so the fields keep their earlier
            // values.
            try
            {
                data = EncryptionUtil.Decrypt(data);

                // The lowercase key is tried first, and the capitalized key only when that gives
                // an empty string.
                this.name = Utility.GetStringBetween(data, "name=", "\n").Trim();
                if (this.name == "")
                    this.name = Utility.GetStringBetween(data, "Name=", "\n").Trim();

                this.comment = Utility.GetStringBetween(data, "comment=", "\n").Trim();
                if (this.comment == "")
                    this.comment = Utility.GetStringBetween(data, "Comment=", "\n").Trim();
            }
            catch { }
        }

        public OpenVas7Cred Clone()
        {
            return (OpenVas7Cred)this.MemberwiseClone();
        }
    }
}
