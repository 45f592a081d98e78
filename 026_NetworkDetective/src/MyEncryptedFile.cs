using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    public class MyEncryptedFile
    {
        public string path = "";
        public string encryptionType = "";
    }
}
