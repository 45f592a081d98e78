/*
 * Collects BulkJob entries and, on Flush, sends them to the helper's DoBulkPost in batches of up
 * to ten. Each batch is a JSON array of the jobs' unwrapped "data" objects, posted to the uri with
 * the method given at construction. Flush leaves the queued jobs in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ITGlueUtil
{
    public class BulkJobQueue
    {
        private System.Collections.Generic.List<BulkJob> JobQueue { get; set; }
        private ITGlueHelper GlueHelper { get; set; }
        private string Uri { get; set; }
        private string Method { get; set; }

        public void AddJob(BulkJob job)
        {
            this.JobQueue.Add(job);
        }

        public void Flush()
        {
            int MaxJobsPerCall = 10;
            if (this.JobQueue != null && this.JobQueue.Count() > 0)
            {
                for (int index = 0; index < this.JobQueue.Count(); index +=MaxJobsPerCall)
                {
                    System.Collections.Generic.List<BulkJob> JobsToPass = new System.Collections.Generic.List<BulkJob>();
                    int JobCount = MaxJobsPerCall;
                    // For 23 jobs, batches start at 0, 10 and 20, and the last takes 23 - 20 = 3
                    // so GetRange stays in bounds.
                    if (index + MaxJobsPerCall > this.JobQueue.Count())
                    {
                        JobCount = this.JobQueue.Count() - index;
                    }
                    JobsToPass.AddRange(this.JobQueue.GetRange(index, JobCount));
                    JArray jobArray = new JArray();
                    foreach (BulkJob job in JobsToPass)
                    {
                        // Only the inner object goes into the array, without the "data" wrapper
                        // BulkJob added.
                        jobArray.Add(job.JobData["data"]);
                    }
                    string result = this.GlueHelper.DoBulkPost(this.GlueHelper.Endpoint, this.Uri, jobArray, Method);
                }
            }
        }

        public BulkJobQueue(ITGlueUtil.ITGlueHelper glueHelper, string uri, string method)
        {
            JobQueue = new System.Collections.Generic.List<BulkJob>();
            this.GlueHelper = glueHelper;
            this.Uri = uri;
            this.Method = method;
        }
    }
}
