/*
 * Holds a JSON object wrapped under a "data" key for bulk posting.
 */
using Newtonsoft.Json.Linq;

namespace ITGlueUtil
{
    public class BulkJob
    {
        internal JObject JobData { get; set; }

        public BulkJob(JObject jobData)
        {
            JobData = new JObject();
            JobData["data"] = jobData;
        }
    }
}
