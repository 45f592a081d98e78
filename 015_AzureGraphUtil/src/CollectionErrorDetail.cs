/*
 * Builds a report line for a collection step that failed for some or all of its items.
 */
using System;
using System.Linq;

namespace AzureGraphUtil
{
    public class CollectionErrorDetail
    {
        public string Message { get; set; }
        public int Failures { get; set; }
        public int Total { get; set; }

        public string FinalMessage { get
            {
                if (Message.Contains("{0}"))
                {
                    // With Message "Failed for {0} users", Total 10 and Failures 3 this gives
                    // "Failed for some users: 7 successes, 3 failures."; if Failures equals Total,
                    // "all" is used.
                    return string.Format(Message, Total > Failures ? "some" : "all") + string.Format(": {0} successes, {1} failures.", Total-Failures, Failures);
                }
                else
                {
                    return Message;
                }
            } }
    }
}
