/*
 * Holds one public folder's collected data as string dictionaries: the folder's own properties
 * plus lists of admin permissions, client permissions, item statistics and statistics. After the
 * lists are filled, DoCommonTasks passes each of these dictionaries through FixArrayValues, which
 * turns "EDC-" prefixed entries whose values are wrapped as @{Name=value} into plain Name entries.
 * The comparer orders folders by their identity string.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Exchange2.Data
{
    public class ExchangePublicFolder2
    {
        public string publicFolderIndex = "";
        public string identity = "";
        public SortedDictionary<string, string> publicFolderDictionary = new SortedDictionary<string, string>();
        public List<SortedDictionary<string, string>> adminPerms = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> clientPerms = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> itemStats = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> stats = new List<SortedDictionary<string, string>>();

        /// <summary>
        /// Does fix arrays, and perhaps others in the future. So you don't have to remember 
        /// to call both, etc.
        /// </summary>
        public void DoCommonTasks()
        {
            // The folder's own dictionary is cleaned first, then every dictionary in each of the
            // four lists.
            FixArrayValues(publicFolderDictionary);

            foreach (SortedDictionary<string,string> sd in adminPerms)
            {
                FixArrayValues(sd);
            }

            foreach (SortedDictionary<string, string> sd in clientPerms)
            {
                FixArrayValues(sd);
            }

            foreach (SortedDictionary<string, string> sd in itemStats)
            {
                FixArrayValues(sd);
            }

            foreach (SortedDictionary<string, string> sd in stats)
            {
                FixArrayValues(sd);
            }
        }

        /// <summary>
        /// Values set as...
        /// EDC-FolderType          @{FolderType=Root}
        /// EDC-QuotaBytes          @{QuotaBytes=0}
        /// 
        /// To look like...
        /// FolderType          Root
        /// QuotaBytes          0
        /// </summary>
        private void FixArrayValues(SortedDictionary<string, string> sd)
        {
            // Rewritten pairs are collected here and applied after the scan, because adding to or
            // removing from sd while its enumerator is running would make MoveNext throw.
            Dictionary<string, string> addDictionary = new Dictionary<string, string>();

            System.Collections.IDictionaryEnumerator er = (System.Collections.IDictionaryEnumerator)sd.GetEnumerator();
            while (er.MoveNext())
            {
                string strKey = (string)er.Key;

                if (!strKey.StartsWith("EDC-")) continue;

                strKey = strKey.Substring(4);

                string val = (string)er.Value;
                // Example: key "EDC-QuotaBytes" with value "@{QuotaBytes=0}" becomes key
                // "QuotaBytes" and, after this replace, value "0}".
                val = val.Replace("@{" + strKey + "=", "");

                // Drops the last character whatever it is, expected to be the closing brace; "0}"
                // becomes "0", while an empty value stays empty.
                if (val.Length > 0) val = val.Substring(0, val.Length - 1).Trim();

                addDictionary.Add(strKey, val);
            }

            er = (System.Collections.IDictionaryEnumerator)addDictionary.GetEnumerator();
            while (er.MoveNext())
            {
                string strKey = (string)er.Key;
                string val = (string)er.Value;

                ExchangeAssessment2.SortedDictionaryAddOrUpdate(sd, strKey, val);
                ExchangeAssessment2.UpdateSortedDictionaryRemove(sd, "EDC-"+strKey);
            }
        }
    }

    class ExchangePublicFolderComparer : IComparer<ExchangePublicFolder2>
    {
        #region IComparer<ExchangePublicFolder2> Members

        public int Compare(ExchangePublicFolder2 x, ExchangePublicFolder2 y)
        {
            try
            {
                // Folders with equal identities compare as 0; a null folder throws inside the try
                // and also yields 0.
                if (x.identity != y.identity) return String.Compare(x.identity, y.identity);
            }
            catch
            {
            }

            return 0;
        }

        #endregion
    }
}
