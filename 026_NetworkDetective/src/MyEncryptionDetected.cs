using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    public class MyEncryptionDetected
    {
        public string encryptionType = "";
    }
}
