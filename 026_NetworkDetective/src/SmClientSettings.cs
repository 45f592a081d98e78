/*
 * Holds the command-line options that switch on and configure the SmClient scan, read by Parse
 * from the argument list.
 */
using System.Collections.Generic;
using Utility;
using NetworkDetectiveHelper;


namespace NetworkDetective
{
    public class SmClientSettings
    {
        public bool forSmcScan = false;

        //smart scan
        public string smcFeed = "";
        public string smcExe = "";
        public int smcTimeoutMins = 60;

        public void Parse(List<string> argList)
        {
            try
            {
                // The current value is used as the fallback, so a path that is already set is kept
                // when the argument is absent.
                smcExe = MyUtility.ArgGetString(argList, "-smclientexe", smcExe);
                smcFeed = MyUtility.ArgGetString(argList, "-smclientfeed", "");
                smcTimeoutMins = MyUtility.ArgGetInt(argList, "-smclienttimeout", 60);
                forSmcScan = MyUtility.ArgHave(argList, "-smclient");

                // Limits the timeout to at least one minute, so 0 or a negative value becomes 1.
                if (smcTimeoutMins < 1)
                {
                    smcTimeoutMins = 1;
                }

                if (smcFeed != "")
                {
                    try
                    {
                        // If decryption throws, smcFeed keeps the value exactly as it was given.
                        smcFeed = EncryptionUtil.Decrypt(smcFeed);
                    }
                    catch { }
                }
            }
            catch
            {
                
            }
        }
    }
}
