/*
 * Reads an assessment zip archive and fills an ExchangeAssessment2 and a user map from its "edf/"
 * entries. Parse2003Data makes three passes over the archive: user files first, so that the later
 * mailbox and distribution-group passes can find users by index and distinguished name. Every data
 * file is a set of "name: value" lines, turned into a sorted dictionary by
 * GetSortedDictionaryFromData. Users then get derived keys (primary SMTP address, enabled
 * protocols) and readable dates. Each archive entry is wrapped in its own try/catch, so a bad
 * entry is written to the console and skipped.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NetworkAssessment.Exchange2.Data
{
   internal static class ExchangeAssessment2003Parser
   {

      /// <summary>
      /// Keys are compared in lower case against this list, and the matching values are read as
      /// Windows FILETIME numbers by FixFileDateTimeStamps.
      /// </summary>
      public static List<string> fileTimeToDateProperties = new List<string>()
      {
         "badpasswordtime", "pwdlastset", "accountexpires", "lastlogontimestamp"
      };

      public static void Parse2003Data(ExchangeAssessment2 ea, Dictionary<string, ExchangeUser2> users, ZipFile zip)
      {
         // get users
         foreach (ZipEntry entry in zip)
         {
            try
            {
               string file = entry.FileName;
               if (!file.StartsWith("edf/users/"))
                  continue;

               // The user index is the text between the folder and the first dot, so
               // "edf/users/17.dat" gives "17". A repeated index makes Add throw, and that entry
               // is skipped.
               string userIndex = Utility.GetStringBetween(file, "edf/users/", ".");
               ExchangeUser2 user = new ExchangeUser2();
               user.userIndex = userIndex;
               users.Add(userIndex, user);

               string rawData = ExchangeAssessmentParser2.GetStringFromZipFile(zip, file);
               GetSortedDictionaryFromData(rawData, user.userDictionary);

               // Runs after the raw properties are loaded, because it reads proxyaddresses and
               // protocolsettings from the dictionary.
               SpecialUserDictionaryCases(user);
               FixFileDateTimeStamps(user);
            }
            catch(Exception ex)
            {
               Console.WriteLine(ex.ToString());
            }
         }

         // get mailbox sizes
         foreach (ZipEntry entry in zip)
         {
            try
            {
               string file = entry.FileName;
               if (!file.StartsWith("edf/mailboxes/"))
                  continue;

               // For a mailbox file, folder is "mailboxes" and id is its index, which must equal a
               // user index from the first pass or AddDataToUser drops the data.
               string folder = Utility.GetStringBetween(file, "edf/", "/");
               string id = Utility.GetStringBetween(file, "edf/" + folder + "/", ".");
               string rawData = ExchangeAssessmentParser2.GetStringFromZipFile(zip, file);
               AddDataToUser(users, rawData, id, folder);
            }
            catch (Exception ex)
            {
               Console.WriteLine(ex.ToString());
            }
         }

         // get distribution data
         foreach (ZipEntry entry in zip)
         {
            try
            {
               string file = entry.FileName;
               if (file.StartsWith("edf/distributiongroups/"))
               {
                  ExchangeDistributionGroup2 dg = new ExchangeDistributionGroup2();

                  string rawData = ExchangeAssessmentParser2.GetStringFromZipFile(zip, file);
                  GetSortedDictionaryFromData(rawData, dg.groupDictionary);
                  string name = ExchangeAssessment2.GetDictionaryValue(dg.groupDictionary, "name", "");
                  if(name == "")
                     continue;
                  // The first group with a given name wins. It is registered before its members
                  // are resolved, so a group with no members is still kept.
                  if (ea.distributionGroups.ContainsKey(name))
                     continue;
                  ea.distributionGroups.Add(name, dg);

                  // add members.
                  string memberList = ExchangeAssessment2.GetDictionaryValue(dg.groupDictionary, "member", "");
                  if (memberList == "")
                     continue;
                  // Members are split only at ", ", so a comma with no space after it stays inside
                  // one piece. Each piece must equal a user's distinguishedname exactly to be
                  // listed.
                  string[] members = memberList.Replace(", ", "|").Split('|');
                  foreach (string member in members)
                  {
                     // Every user is scanned for every member, so a distinguished name shared by
                     // two users adds two member entries.
                     foreach (KeyValuePair<string, ExchangeUser2> pair in users)
                     {
                        string dn = ExchangeAssessment2.GetDictionaryValue(pair.Value.userDictionary, "distinguishedname", "");
                        if (dn == member)
                        {
                           ExchangeDistributionGroupMember dgm = new ExchangeDistributionGroupMember();
                           dgm.displayName = ExchangeAssessment2.GetDictionaryValue(pair.Value.userDictionary, "displayname", "");
                           dgm.primarySmtpAddress = ExchangeAssessment2.GetDictionaryValue(pair.Value.userDictionary, "PrimarySmtpAddress", "");
                           dg.memberList.Add(dgm);
                        }
                     }
                  }
               }
               else if (file == "edf/ExchangeServer.dat")
               {
                  string rawData = ExchangeAssessmentParser2.GetStringFromZipFile(zip, file);
                  SortedDictionary<string, string> sd = new SortedDictionary<string, string>();
                  GetSortedDictionaryFromData(rawData, sd);
                  ea.exchangeServer.Add(sd);
               }
               else if (file.StartsWith("edf/policies/"))
               {
                  string rawData = ExchangeAssessmentParser2.GetStringFromZipFile(zip, file);
                  SortedDictionary<string, string> sd = new SortedDictionary<string, string>();
                  GetSortedDictionaryFromData(rawData, sd);
                  ea.retentionPolicies.Add(sd);
               }
            }
            catch (Exception ex)
            {
               Console.WriteLine(ex.ToString());
            }
         }
      }

      /// <summary>
      /// Lines are split at the first colon for the name, and the other pieces are joined back with
      /// ":". For example, "whenCreated: 12:30:00" gives key "whenCreated" and value "12:30:00".
      /// Lines whose cleaned name is empty or does not start with a letter are skipped, and an
      /// existing key is never overwritten.
      /// </summary>
      public static void GetSortedDictionaryFromData(string data, SortedDictionary<string, string> sd)
      {
         // put data in the dictionary
         string[] sProps = data.Replace("\r", string.Empty).Split('\n');
         foreach (var sProp in sProps)
         {
            try
            {
               string sTemp = sProp.Trim();
               string[] sPair = sTemp.Split(':');

               string sName = OfficeApiUtil.CleanUpString(sPair[0].Trim());
               if(sName == "")
                  continue;
               if (char.IsLetter(sName, 0) == false)
                  continue;

               // A line with no colon still records its name with an empty value.
               if (sPair.Length < 2)
               {
                  if(!sd.ContainsKey(sName)) sd.Add(sName, "");
                  continue;
               }

               string sValue = sPair[1].Trim();
               for (int i = 2; i < sPair.Length; ++i)
                  sValue += ":" + sPair[i];

               // new NDBYTES string
               if (sValue.StartsWith("NDBYTES:"))
               {
                  try
                  {
                     byte[] databytes = Encoding.GetEncoding(1252).GetBytes(sValue.Substring(8));
                     if (sName.ToLower() == "logonhours")
                        sValue = GetLogonHours(databytes);
                     else // ignore the Ascii
                        continue;
                  }
                  catch
                  {
                     continue;
                  }
               }

               sValue = OfficeApiUtil.CleanUpString(sValue);
               if(!sd.ContainsKey(sName)) sd.Add(sName, sValue);
            }
            catch { }
         }
      }

      /// <summary>
      /// Mailbox properties are stored as a separate dictionary in the user's mailbox list. Display
      /// name, primary SMTP address and mailbox-enabled flag are copied from the user's own
      /// properties when the mailbox data has none.
      /// </summary>
      public static void AddDataToUser(Dictionary<string, ExchangeUser2> users, string data, string id, string folder)
      {
         if (!users.ContainsKey(id))
            return;

         ExchangeUser2 user = users[id];

         SortedDictionary<string, string> sd = new SortedDictionary<string, string>();
         GetSortedDictionaryFromData(data, sd);

         string val = ExchangeAssessment2.GetDictionaryValue(sd, "displayname", "");
         if (val == "")
         {
            string newVal = ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "displayname", "");
            sd.Add("DisplayName", newVal);
         }
         val = ExchangeAssessment2.GetDictionaryValue(sd, "PrimarySmtpAddress", "");
         if (val == "")
         {
            string newVal = ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "PrimarySmtpAddress", "");
            sd.Add("PrimarySmtpAddress", newVal);
         }
         val = ExchangeAssessment2.GetDictionaryValue(sd, "IsMailboxEnabled", "");
         if (val == "")
         {
            string newVal = ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "IsMailboxEnabled", "");
            sd.Add("IsMailboxEnabled", newVal);
         }
         try
         {
            if (sd.ContainsKey("Size"))
            {
               long sizeMbs = -1;
               // A parsable Size is multiplied by 1024, so "2" becomes "2048". Text that does not
               // parse is kept unchanged.
               if (long.TryParse(sd["Size"], out sizeMbs))
               {
                  sizeMbs *= 1024;
                  sd["Size"] = sizeMbs.ToString();
               }
            }
         }
         catch { }

         user.mailboxes.Add(sd);
      }

      /// <summary>
      /// Adds derived keys with Add, so if PrimarySmtpAddress or "Protocols Enabled" already
      /// exists, the exception reaches Parse2003Data. That user's date fixing is then skipped, but
      /// the user stays in the map.
      /// </summary>
      private static void SpecialUserDictionaryCases(ExchangeUser2 user)
      {
         if (user.userDictionary.ContainsKey("userparameters"))
            user.userDictionary.Remove("userparameters");

         string val = ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "proxyaddresses", "");
         if (val.Contains("SMTP:"))
         {
            // The address is taken from the text after the first "SMTP:" up to a comma. If that is
            // empty, it is cut at a semicolon instead, and failing that, the rest of the value is
            // used.
            string addr = Utility.GetStringBetween(val, "SMTP:", ",").Trim();
            if (addr == "")
            {
               addr = Utility.GetStringBetween(val, "SMTP:", ";").Trim();
               if (addr == "")
                  addr = Utility.GetStringAfter(val, "SMTP:").Trim();
            }
            user.userDictionary.Add("PrimarySmtpAddress", addr);
         }

         string protocols = ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "protocolsettings", "");
         // With no protocolsettings value, all three protocols are reported as enabled.
         if (protocols == "")
         {
            user.userDictionary.Add("Protocols Enabled", "POP3, IMAP4, Outlook Web Access");
         }
         else
         {
            List<string> enabledProtocols = new List<string>();
            enabledProtocols.Add("POP3");
            enabledProtocols.Add("IMAP4");
            enabledProtocols.Add("Outlook Web Access");

            // Each listed setting disables one protocol: names starting with POP remove POP3,
            // names starting with IMAP remove IMAP4, and anything else removes Outlook Web Access.
            // For example, two entries starting "POP3" and "IMAP4" leave "Outlook Web Access".
            string[] allProtocols = protocols.Replace(", ", "|").Split('|');
            foreach (string protocol in allProtocols)
            {
               if (protocol.StartsWith("POP"))
                  enabledProtocols.Remove("POP3");
               else if (protocol.StartsWith("IMAP"))
                  enabledProtocols.Remove("IMAP4");
               else
                  enabledProtocols.Remove("Outlook Web Access");
            }
            if (enabledProtocols.Count == 0)
               user.userDictionary.Add("Protocols Enabled", "<none>");
            else
               user.userDictionary.Add("Protocols Enabled", string.Join(", ", enabledProtocols.ToArray()));

            user.userDictionary.Remove("protocolsettings");
         }
      }

      /// <summary>
      /// Reads three bytes (24 hourly bits) per day, starting at Sunday with byte 0, and joins the
      /// non-empty days with "; ". For example, "Sun 0-3; Mon 8-17", with a "UTC Times: " prefix.
      /// If no bit is set, it returns an empty string.
      /// </summary>
      private static string GetLogonHours(byte[] bytes)
      {
         string val = "";

         GetLogonHoursForDay(bytes, 0, "Sun", ref val);
         GetLogonHoursForDay(bytes, 3, "Mon", ref val);
         GetLogonHoursForDay(bytes, 6, "Tue", ref val);
         GetLogonHoursForDay(bytes, 9, "Wed", ref val);
         GetLogonHoursForDay(bytes, 12, "Thu", ref val);
         GetLogonHoursForDay(bytes, 15, "Fri", ref val);
         GetLogonHoursForDay(bytes, 18, "Sat", ref val);

         if (val != "")
            return "UTC Times: " + val;
         else
            return "";
      }

      /// <summary>
      /// Walks the 24 bits of one day, lowest bit of each byte first, and builds runs of set bits
      /// as "start-end", or just "start" for a single hour. For example, a first byte of 0x0F sets
      /// hours 0 to 3: start is 0, end becomes 3, and the clear bit at hour 4 writes "0-3". If the
      /// array is too short, the index error is caught and that day is left out.
      /// </summary>
      private static void GetLogonHoursForDay(byte[] bytes, int startByte, string day, ref string val)
      {
         try
         {
            string times = "";

            int startRange = -1;
            int endRange = -1;

            int byteNum = startByte;
            int bitNum = 0;

            for (int bitIndex = 0; bitIndex < 24; ++bitIndex)
            {
               if (IsBitSet(bytes[byteNum], bitNum))
               {
                  if (startRange == -1)
                     startRange = bitIndex;
                  else
                     endRange = bitIndex;
               }
               else
               {
                  if (startRange != -1)
                  {
                     if (times == "")
                        times = startRange.ToString();
                     else
                        times += "," + startRange.ToString();
                     if (endRange != startRange && endRange != -1)
                        times += "-" + endRange.ToString();
                  }
                  startRange = -1;
                  endRange = -1;
               }

               // After eight bits, moves to the next byte, so hour 8 is bit 0 of startByte+1.
               if (++bitNum == 8)
               {
                  bitNum = 0;
                  byteNum++;
               }
            }

            // Closes a run that is still open at hour 23, which the loop only writes out when it
            // meets a clear bit.
            if (startRange != -1)
            {
               if (times == "")
                  times = startRange.ToString();
               else
                  times += "," + startRange.ToString();
               if (endRange != startRange && endRange != -1)
                  times += "-" + endRange.ToString();
            }

            if (times != "")
            {
               if (val == "")
                  val = day + " " + times;
               else
                  val += "; " + day + " " + times;
            }
         }
         catch
         {
         }
      }

      private static bool IsBitSet(byte b, int pos)
      {
         return (b & (1 << pos)) != 0;
      }

      /// <summary>
      /// New values are collected first and written back in a second loop, because changing a
      /// dictionary while enumerating it throws InvalidOperationException. DateTime.FromFileTime
      /// reads the number as 100-nanosecond ticks since 1601 UTC and returns local time. Values
      /// that do not parse, or are out of range, are left as they are.
      /// </summary>
      private static void FixFileDateTimeStamps(ExchangeUser2 user)
      {
         Dictionary<string, string> adds = new Dictionary<string, string>();
         foreach (var pair in user.userDictionary)
         {
            try
            {
               if (fileTimeToDateProperties.Contains(pair.Key.ToLower()))
               {
                  long test = -1;
                  if (long.TryParse(pair.Value, out test))
                     adds.Add(pair.Key, DateTime.FromFileTime(test).ToString());
               }
            }
            catch { }
         }
         foreach (var pair in adds)
         {
            try
            {
               user.userDictionary[pair.Key] = pair.Value;
            }
            catch { }
         }
      }
   }
}
