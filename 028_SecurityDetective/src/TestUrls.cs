/*
 * Checks each Url in DataCollection.urlList on UrlCheckThread workers. GetData opens a dedicated
 * log, lists the URLs, loads the ignore patterns and then blocks in DoWorkWithThreads until every
 * worker signals DoneEvent. GetNextUrl hands out each list entry once, under a lock on urlList,
 * which UpdateStatus and AddXml also take. AddXml reports every Url's fields and closes the log,
 * so it belongs after GetData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

using Utility;

namespace SecurityDetective {
  static class TestUrls {
    private static Log log;

    public static void GetData() {
      try {
        log = new Log(DataCollection.workdir, "securityDetectiveUrls", "log");
        log.Open();

        log.Write("Start of Log", 0, true, true);

        log.Write("URLs to Check: ",0,true,true);
        foreach (Url url in DataCollection.urlList) log.Write("   " + url.location,0,true,true);

        LoadIgnorePatterns();

        DoWorkWithThreads();
        log.Write("End of Log",0,true,true);
      } catch (Exception e) {
        log.Write("EXCEPTION: " + e.ToString(),0,true,true);
      }
    }

    public static void WriteToLog(String msg) {
      log.Write(msg,0,true,true);
    }

    /// <summary>
    /// A failure on one URL is logged and skips only that URL's remaining elements. The page text
    /// is stored Base64-encoded via MyUtility.EncodeTo64, and category is uppercased.
    /// </summary>
    public static void AddXml(ref XmlDocument xmlDoc, XmlElement parentNode) {
      XmlElement node = xmlDoc.CreateElement("urls");
      parentNode.AppendChild(node);

      lock (DataCollection.urlList) {
        foreach (Url url in DataCollection.urlList) {
          try {
            XmlElement urlNode = xmlDoc.CreateElement("url");
            node.AppendChild(urlNode);

            XmlElement child = xmlDoc.CreateElement("location");
            urlNode.AppendChild(child);
            XmlText val = xmlDoc.CreateTextNode(url.location);
            child.AppendChild(val);

            child = xmlDoc.CreateElement("category");
            urlNode.AppendChild(child);
            val = xmlDoc.CreateTextNode(url.category.ToUpper());
            child.AppendChild(val);

            child = xmlDoc.CreateElement("connected");
            urlNode.AppendChild(child);
            val = xmlDoc.CreateTextNode(url.gotConnected.ToString());
            child.AppendChild(val);

            child = xmlDoc.CreateElement("requestDomain");
            urlNode.AppendChild(child);
            val = xmlDoc.CreateTextNode(url.requestDomain);
            child.AppendChild(val);

            child = xmlDoc.CreateElement("responseDomain");
            urlNode.AppendChild(child);
            val = xmlDoc.CreateTextNode(url.responseDomain);
            child.AppendChild(val);

            child = xmlDoc.CreateElement("page");
            urlNode.AppendChild(child);
            String encodedPage = MyUtility.EncodeTo64(url.page);
            val = xmlDoc.CreateTextNode(encodedPage);
            child.AppendChild(val);

            child = xmlDoc.CreateElement("matchingIgnoreRegex");
            urlNode.AppendChild(child);
            val = xmlDoc.CreateTextNode(url.matchingIgnoreRegex);
            child.AppendChild(val);
          } catch (Exception e) {
            log.Write(e.ToString(),0,true,true);
          }
        }
      }

      log.Close();
    }

    /// <summary>
    /// Sets url to null when collection is cancelled or every entry has already been handed out.
    /// </summary>
    public static void GetNextUrl(ref Url url) {
      url = null;
      if (DataCollection.cancelCollection) return;

      lock (DataCollection.urlList) {
        if (_nextIndex < DataCollection.urlList.Count) url = DataCollection.urlList[_nextIndex++];
      }
    }

    static int _nextIndex = 0;
    private static List<UrlCheckThread> _threadPool = new List<UrlCheckThread>();

    /// <summary>
    /// With no URLs it logs a note and starts no threads. Otherwise it starts urlThreads background
    /// workers and waits with no time limit for each one's DoneEvent.
    /// </summary>
    public static void DoWorkWithThreads() {
      log.Write("URL Threads: " + DataCollection.urlThreads,0,true,true);

      if (DataCollection.urlList.Count < 1) {
        log.Write("There are no URLs that have been requested to be checked.",0,true,true);
        return;
      }

      for (int i = 0; i < DataCollection.urlThreads; i++) {
          UrlCheckThread uct = new UrlCheckThread(i+1);
          Thread thread = new Thread(new ThreadStart(uct.StartThread));
          thread.IsBackground = true;
          thread.Start();
          _threadPool.Add(uct);
      }
      foreach (UrlCheckThread uct in _threadPool) uct.DoneEvent.WaitOne(Timeout.Infinite, false);
    }

    /// <summary>
    /// Takes the same lock as GetNextUrl and AddXml while calling DataCollection.UpdateUrls.
    /// </summary>
    public static void UpdateStatus(Url url) {
      lock (DataCollection.urlList) {
        DataCollection.UpdateUrls();
      }
    }

    public static void StopEverything() {
      foreach (UrlCheckThread uct in _threadPool) {
        try {
          uct.StopWork();
        } catch {
        }
      }
    }

    public static List<Regex> urlIgnorePatternList = new List<Regex>();

    /// <summary>
    /// Reads url-ignore-patterns.txt from the assembly's directory. A leading "file:\" left over
    /// from the CodeBase URI is stripped from the path. Each non-blank line is lowercased, trimmed
    /// and wrapped in \b word boundaries as a case-insensitive regex, so "ads" matches
    /// "x.com/ads/1" but not "loads". Lines are regex syntax, so an invalid one throws and ends
    /// loading, and a missing file leaves the list empty.
    /// </summary>
    private static void LoadIgnorePatterns() {
      try {
        String file = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase) + @"\url-ignore-patterns.txt";
        if (file.StartsWith(@"file:\")) {
          file = MyUtility.GetStringAfter(file, @"file:\");
        }

        if (!File.Exists(file)) {
          return;
        }

        String[] lines = File.ReadAllLines(file);
        foreach (String line in lines) {
          String s = line.ToLower().Trim();
          if (s == "") {
            continue;
          }

          Regex newEx = new Regex(@"\b"+s+@"\b", RegexOptions.IgnoreCase);
          urlIgnorePatternList.Add(newEx);

        }
      } catch {
      }
    }
  }

  /// <summary>
  /// Holds one URL's inputs and check results. category defaults to "EN", and the other strings
  /// default to "".
  /// </summary>
  public class Url {
    public String location = "";
    public String category = "EN";
    public bool gotConnected = false;
    public String requestDomain = "";
    public String responseDomain = "";
    public String page = "";
    public String matchingIgnoreRegex = "";
  }
}
