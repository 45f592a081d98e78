using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    public class MyEncryptedFolder
    {
        public string path = "";
        public string encryptionType = "";
    }
}
