/*
 * Downloads a URL to a file within a time limit. The caller is blocked while WebClient downloads
 * in the background, and the result comes back through three public fields that the caller reads
 * after DownloadFile returns.
 */
using System;
using System.Net;
using System.Threading;

namespace TalraTo
{
    public class HttpHelper
    {
        // Instance vars to determine download result
        public string err      = "";
        public bool   timedOut = false;
        public bool   success  = false;

        public void DownloadFile(string url, string outfile, int timeout)
        {
            try
            {
                using (WebClient c = new WebClient())
                {
                    using(AutoResetEvent completedSignal = new AutoResetEvent(false))
                    {
                        // The handler records any error before it signals, so err is already set
                        // when WaitOne returns true.
                        c.DownloadFileCompleted += (s, e) =>
                        {
                            if (e.Error != null)
                                err = e.Error.Message;
                            completedSignal.Set();
                        };

                        c.DownloadFileAsync(new Uri(url), outfile);

                        // WaitOne returns false if timeout milliseconds pass without the signal,
                        // and success then stays false.
                        if (!completedSignal.WaitOne(timeout))
                        {
                            timedOut = true;
                        }
                        else if (err == "")
                        {
                            success = true;
                        }
                    }
                }
            }
            catch(Exception e)
            {
                // A malformed URL makes the Uri constructor throw, and that lands here with both
                // flags left false.
                err = e.Message;
                return;
            }
        }
    }
}
