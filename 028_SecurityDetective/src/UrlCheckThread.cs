/*
 * Checks URLs one at a time on a worker thread and records, on each Url object, whether the page
 * loaded from the requested domain and matched none of TestUrls' ignore patterns. StartThread
 * pulls URLs from TestUrls.GetNextUrl and hands each to DoWork until none remain, StopWork is
 * called, or DataCollection.cancelCollection is set. The _stopWork flag is shared between the
 * worker and whoever calls StopWork, and every access to it is under lock(this). Each finished
 * check is logged through TestUrls.WriteToLog and passed back with TestUrls.UpdateStatus.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

using System.Threading;
using System.Net;
using System.Text.RegularExpressions;

using Utility;

namespace SecurityDetective
{
    public class UrlCheckThread
    {
        private int _threadId;
        /// <summary>
        /// URL currently being checked: filled by TestUrls.GetNextUrl, updated in place by DoWork,
        /// then handed to TestUrls.UpdateStatus.
        /// </summary>
        private Url _urlToCheck;
        private ManualResetEvent _doneEvent;

        /// <summary>
        /// Created unsignaled and set only when StartThread's loop breaks, on running out of URLs
        /// or after StopWork; a return caused by cancelCollection leaves it unset.
        /// </summary>
        public ManualResetEvent DoneEvent
        {
            get { return _doneEvent; }
            set { _doneEvent = value; }
        }

        /// <summary>
        /// Stop request written by StopWork and read by StartThread and DoWork.
        /// </summary>
        private bool _stopWork = false;

        public UrlCheckThread(int threadId)
        {
            _threadId = threadId;
            _doneEvent = new ManualResetEvent(false);
        }

        public void StartThread()
        {
            bool working = true;
            while (true)
            {
                if (DataCollection.cancelCollection) return;
                // A null result means no URL is left, which ends the loop after this pass.
                TestUrls.GetNextUrl(ref _urlToCheck);
                if (DataCollection.cancelCollection) return;

                if (_urlToCheck != null)
                {
                    DoWork();
                }
                else
                    working = false;

                // Checked after each URL, so a stop request ends the loop only once the current
                // iteration is done.
                lock (this)
                {
                    if (_stopWork)
                    {
                        working = false;
                    }
                }

                if (!working)
                {
                    break;
                }

                if (DataCollection.cancelCollection) return;
                // Pauses 250 ms between URLs.
                Thread.Sleep(250);
            }
            _doneEvent.Set();
        }

        public void StopWork()
        {
            lock (this)
            {
                _stopWork = true;
            }
        }

        /// <summary>
        /// Requests the current URL and records the outcome on it; every path except the two
        /// stop-flag returns ends with the end-of-check log line and UpdateStatus.
        /// </summary>
        public void DoWork()
        {
            TestUrls.WriteToLog(_urlToCheck.location + ": Start of Check.");

            try
            {
                lock (this)
                {
                    if (_stopWork)
                        return;
                }

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_urlToCheck.location);
                // urlTimeout is in seconds; for example 10 becomes 10000 ms.
                request.Timeout = DataCollection.urlTimeout * 1000;

                // GetResponse throws for error status codes and timeouts, and those are logged
                // with the exception message by the outer catch.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    lock (this)
                    {
                        if (_stopWork)
                            return;
                    }

                    TestUrls.WriteToLog(_urlToCheck.location + ": Response - (" + response.StatusCode.ToString() + ", " + response.ResponseUri.Host + ").");

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // Both hosts are reduced by GetDomainFromUrl, so a response from another
                        // subdomain of the same domain still counts as a match.
                        _urlToCheck.requestDomain = GetDomainFromUrl(_urlToCheck.location);
                        _urlToCheck.responseDomain = GetDomainFromUrl(response.ResponseUri.Host);
                        if (_urlToCheck.requestDomain != _urlToCheck.responseDomain)
                        {
                            TestUrls.WriteToLog(_urlToCheck.location + ": Response not from same domain as requested (" + _urlToCheck.responseDomain + "). Must have a proxy.");
                        }

                        try
                        {
                            Stream dataStream = response.GetResponseStream();
                            StreamReader reader = null;
                            reader = new StreamReader(dataStream);
                            try
                            {
                                if (reader == null && !String.IsNullOrEmpty(response.CharacterSet))
                                {
                                    reader = new StreamReader(dataStream, Encoding.GetEncoding(response.CharacterSet));
                                }
                            }
                            catch
                            {
                            }

                            // The whole body is read into memory for the ignore-pattern search.
                            _urlToCheck.page = reader.ReadToEnd();

                            response.Close();
                            reader.Close();

                            lock (this)
                            {
                                // The first pattern that matches anywhere in the page is stored
                                // and the search stops; a pattern that throws while matching is
                                // skipped.
                                foreach (Regex regex in TestUrls.urlIgnorePatternList)
                                {
                                    try
                                    {
                                        Match match = regex.Match(_urlToCheck.page);
                                        if (match.Success)
                                        {
                                            _urlToCheck.matchingIgnoreRegex = regex.ToString();
                                            break;
                                        }
                                    }
                                    catch
                                    {
                                        ;
                                    }
                                }
                            }

                            // The connection counts as successful only when no ignore pattern was
                            // stored for this URL.
                            if (_urlToCheck.matchingIgnoreRegex == "")
                            {
                                _urlToCheck.gotConnected = true;
                            }
                            else
                            {
                                TestUrls.WriteToLog(_urlToCheck.location + ": Connected but most likely proxy. Matching Ignore Pattern: " + _urlToCheck.matchingIgnoreRegex);
                            }
                        }
                        catch { ;}
                    }
                    else
                    {
                        TestUrls.WriteToLog(_urlToCheck.location + ": Failed - Response Code: " + response.StatusCode.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                TestUrls.WriteToLog(_urlToCheck.location + ": " + ex.Message);
            }

            // The body is dropped before reporting, so the page text does not stay on the Url.
            _urlToCheck.page = "";

            TestUrls.WriteToLog(_urlToCheck.location + ": End of Check (" + _urlToCheck.gotConnected.ToString() + ").");
            TestUrls.UpdateStatus(_urlToCheck);
            GC.Collect();
        }

        public string GetDomainFromUrl(string url)
        {
            try
            {
                if (string.IsNullOrEmpty(url))
                    return "";

                url = url.ToLower();

                if (url.StartsWith("http://"))
                    url = url.Replace("http://", "");
                else if (url.StartsWith("https://"))
                    url = url.Replace("https://", "");

                if (url.IndexOf("/") != -1)
                    url = MyUtility.GetStringBefore(url, "/");

                string[] items = url.Split('.');
                if (items.Length < 3)
                    return url;

                string result = items[items.Length - 2] + "." + items[items.Length - 1];
                return result;
            }
            catch { ;}
            return "";

        }

    }
}
