using System;
using System.Threading;

namespace NetworkDetective.Prescan
{
    public static class Internet
    {
        static private string finalStatus = "Completed.";

        public static void GetData()
        {
            finalStatus = "Completed.";

            string uriStr = "www.google.com";
            int retryCount = 5;
            string lastEx = "";

            for (int i = 1; i <= retryCount; i++)
            {
                if (i != 1)
                {
                    Thread.Sleep(2000);
                }

                DataCollection.WriteToMainLog("Internet: Attempting to access (ping) " + uriStr + " (try " + i + " of " + retryCount + ")...");

                // Now test Internet Connectivity
                try
                {
                    System.Net.NetworkInformation.Ping pingSender = new System.Net.NetworkInformation.Ping();
                    System.Net.NetworkInformation.PingReply reply = pingSender.Send(uriStr, 5000);

                    // Only a Success status counts; a timeout or unreachable status falls through
                    // to the next try.
                    if ((reply != null) && (reply.Status == System.Net.NetworkInformation.IPStatus.Success))
                    {
                        DataCollection.WriteToMainLog("Internet: Ping was successful.");
                        break;
                    }
                    else
                    {
                        if (reply == null)
                        {
                            DataCollection.WriteToMainLog("Internet: Ping FAILED. PingReply was NULL.");
                        }
                        else
                        {
                            DataCollection.WriteToMainLog("Internet: Ping FAILED. PingReply Status: " + reply.Status.ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    lastEx = ex.Message.Trim();
                    DataCollection.WriteToMainLog("Internet: Exception - " + ex.ToString());
                } // end catch
            } // end for

            // This holds even when a later ping succeeded, because lastEx is never cleared;
            // failures without an exception add no issue.
            if (lastEx != "")
            {
                Prescan.AddIssue("Internet", "Internet access failed to www.google.com.", lastEx);
                finalStatus = "FAILED. " + lastEx;
            }
        }

        public static void StopEverything()
        {
        }
    }
}
