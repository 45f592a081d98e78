/*
 * Reads network shares and their two kinds of permission data, sharesFolderSecurity entries and
 * sharesTrustees entries, and assembles Share objects. Some methods list which computers have
 * shares, labelled by name or by IP text when the name is empty. The others build Share lists in
 * one of three ways. GetSharesFromDataTable runs one pair of queries per share. GetShares runs a
 * single joined query grouped by share id. GetDomainSharesByComputerId runs two domain-wide
 * queries grouped by computer and share.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData
    {
        /// <summary>
        /// Returns a map from computer id to display label for the computers in one domain that
        /// have at least one share. DISTINCT collapses a computer's many share rows into one, and
        /// rows arrive ordered by name ignoring case.
        /// </summary>
        public Dictionary<int, string> GetComputersWithShares(int domainId)
        {
            var rValue = new Dictionary<int, string>();
            var dt = new DataTable();
            db.GetDataTable("select DISTINCT a.computerId , b.name as cname from shares as a join computers as b on (a.computerId = b.id) where b.domainId = " + domainId.ToString() + " order by cname COLLATE NOCASE", ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                var id = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                var name = SQLiteDatabase.GetStringFromDataRow(dr, "cname");
                // Label fallback: the computer name, else its IPv4 addresses joined with ", ",
                // else the IP text from scan records. If all three are empty, the label stays
                // empty.
                if (string.IsNullOrEmpty(name))
                {
                    name = string.Join(", ", GetAllIpV4AddressesFromComputer(id + ""));
                }
                if (string.IsNullOrEmpty(name))
                {
                    name = GetComputerIpsFromScanRecords(id);
                }
                rValue.Add(id, name);
            }
            return rValue;
        }

        /// <summary>
        /// Same as GetComputersWithShares but with no domain filter, so computers from every domain
        /// are included.
        /// </summary>
        public Dictionary<int, string> GetAllComputersWithShares()
        {
            var rValue = new Dictionary<int, string>();
            var dt = new DataTable();
            db.GetDataTable("select DISTINCT a.computerId , b.name as cname from shares as a join computers as b on (a.computerId = b.id)  order by cname COLLATE NOCASE", ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                var id = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                var name = SQLiteDatabase.GetStringFromDataRow(dr, "cname");
                if (string.IsNullOrEmpty(name))
                {
                    name = string.Join(", ", GetAllIpV4AddressesFromComputer(id + ""));
                }
                if (string.IsNullOrEmpty(name))
                {
                    name = GetComputerIpsFromScanRecords(id);
                }
                rValue.Add(id, name);
            }
            return rValue;
        }

        /// <summary>
        /// Builds a Share for each row, which must carry an id column, then runs two queries per
        /// share: one for sharesFolderSecurity and one for sharesTrustees. The shareId indexes are
        /// created first so these lookups need not scan whole tables. With N rows this issues 2N
        /// queries.
        /// </summary>
        private List<Share> GetSharesFromDataTable(DataTable dt)
        {
            _databaseHelper.CreateIndexIfNotExists("sharesTrustees", new[] { "shareId" });
            _databaseHelper.CreateIndexIfNotExists("sharesFolderSecurity", new[] { "shareId" });

            var rValue = new List<Share>();
            foreach (DataRow dr in dt.Rows)
            {
                var id = SQLiteDatabase.GetIntFromDataRow(dr, "id");
                var s = new Share(dr);
                rValue.Add(s);
                var dtFolderSecurity = new DataTable();
                db.GetDataTable("select identity, type, rights from sharesFolderSecurity where shareId = " + id.ToString(), ref dtFolderSecurity);
                foreach (DataRow dr2 in dtFolderSecurity.Rows)
                {
                    var folder = new FolderSecurity();
                    folder.Identity = SQLiteDatabase.GetStringFromDataRow(dr2, "identity");
                    folder.Type = SQLiteDatabase.GetStringFromDataRow(dr2, "type");
                    folder.Rights = SQLiteDatabase.GetStringFromDataRow(dr2, "rights");
                    s.FolderSecurityList.Add(folder);
                }
                // The same DataTable is cleared and reused for the trustee query.
                dtFolderSecurity.Clear();
                db.GetDataTable("select name, accessMask, aceType from sharesTrustees where shareId = " + id.ToString(), ref dtFolderSecurity);
                foreach (DataRow dr2 in dtFolderSecurity.Rows)
                {
                    var folder = new Trustee();
                    folder.AccessMask = SQLiteDatabase.GetStringFromDataRow(dr2, "accessMask");
                    folder.AceType = SQLiteDatabase.GetStringFromDataRow(dr2, "aceType");
                    folder.Name = SQLiteDatabase.GetStringFromDataRow(dr2, "name");
                    s.TrusteeList.Add(folder);
                }
            }
            return rValue;
        }

        /// <summary>
        /// Loads all shares, or only those of filterByComputerId, in one query that left-joins both
        /// permission tables. Rows are grouped by share id: the first row for an id creates the
        /// Share. Each row then adds a FolderSecurity when identity is non-empty and a Trustee when
        /// accessMask is non-empty. Because of the left joins, a share with no permission rows
        /// still appears, with empty lists.
        /// </summary>
        public List<Share> GetShares(int? filterByComputerId = null)
        {
            var rValue = new Dictionary<int, Share>();
            var query = "select sh.id as id, sh.computerId as computerId, sh.name as name, sh.type as type, sh.path as path, sfs.identity, sfs.type, sfs.rights, st.name, st.accessMask, st.aceType from shares sh left join sharesFolderSecurity sfs on sh.id = sfs.shareId left join sharesTrustees st on sh.id = st.shareId ";
            if (filterByComputerId.HasValue)
            {
                // filterByComputerId holds an int, so it is appended as a number.
                query += "where sh.computerId = " + filterByComputerId;
            }

            var dtFolderSecurity = new DataTable();
            var errorMessage = this.db.GetDataTable(query, ref dtFolderSecurity);

            foreach (DataRow dr2 in dtFolderSecurity.Rows)
            {
                var id = SQLiteDatabase.GetIntFromDataRow(dr2, "id");
                if (!rValue.ContainsKey(id))
                {
                    var computerId = SQLiteDatabase.GetIntFromDataRow(dr2, "computerId");
                    var share = new Share(dr2);
                    // ComputerId is assigned from the row's computerId column after the Share is
                    // constructed.
                    share.ComputerId = computerId;
                    rValue.Add(id, share);
                }
                if (!string.IsNullOrEmpty(SQLiteDatabase.GetStringFromDataRow(dr2, "identity")))
                {
                    var folder = new FolderSecurity();
                    folder.Identity = SQLiteDatabase.GetStringFromDataRow(dr2, "identity");
                    folder.Type = SQLiteDatabase.GetStringFromDataRow(dr2, "type");
                    folder.Rights = SQLiteDatabase.GetStringFromDataRow(dr2, "rights");
                    rValue[id].FolderSecurityList.Add(folder);
                }
                if (!string.IsNullOrEmpty(SQLiteDatabase.GetStringFromDataRow(dr2, "accessMask")))
                { 
                    var tr = new Trustee();
                    tr.AccessMask = SQLiteDatabase.GetStringFromDataRow(dr2, "accessMask");
                    tr.AceType = SQLiteDatabase.GetStringFromDataRow(dr2, "aceType");
                    tr.Name = SQLiteDatabase.GetStringFromDataRow(dr2, "name");
                    rValue[id].TrusteeList.Add(tr);
                }
            }
            
            // The query has no ORDER BY, so the order follows the dictionary's values.
            return rValue.Values.ToList();
        }

        /// <summary>
        /// Creates the shares.computerId index if it is missing, selects that computer's shares and
        /// hands them to GetSharesFromDataTable, which fills the permission lists. Returns an empty
        /// list when the computer has no shares.
        /// </summary>
        public List<Share> GetSharesForComputer(int computerId)
        {
            _databaseHelper.CreateIndexIfNotExists("shares", new[] { "computerId" });
            var rValue = new List<Share>();
            var dt = new DataTable();
            db.GetDataTable("select id, name, type, path from shares where computerId = " + computerId.ToString(), ref dt);
            rValue = GetSharesFromDataTable(dt);
            return rValue;
        }

        /// <summary>
        /// Returns a map from computer id to that computer's shares in one domain, filled in two
        /// passes. The first query builds each Share with its folder-security entries, and the
        /// second attaches trustees. Separate queries keep folder-security rows and trustee rows
        /// from multiplying against each other, as they would in one query joining both tables.
        /// </summary>
        public Dictionary<int, List<Share>> GetDomainSharesByComputerId(int domainId)
        {
            var dt = new DataTable();
            // domainId is an int, interpolated into the SQL text as a number.
            db.GetDataTable($@"select s.id id, s.name name, s.type type, s.path path,s.computerId, 
                                sec.identity secidentity, sec.type sectype, sec.rights secrights
                                from shares s
                                left join sharesFolderSecurity sec on s.id=sec.shareid
                                inner join computers c on s.computerId = c.id
                                where c.domainId={domainId}", ref dt);

            var returnByComputer = new Dictionary<int, Dictionary<int, Share>>();

            foreach (DataRow dr in dt.Rows)
            {
                var computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                var id = SQLiteDatabase.GetIntFromDataRow(dr, "id");
                // Inner dictionaries are keyed by share id, so every row a share gets from the
                // left join lands on one Share object.
                if (!returnByComputer.ContainsKey(computerId))
                {
                    returnByComputer[computerId] = new Dictionary<int, Share>();
                }
                Share share;
                if (!returnByComputer[computerId].ContainsKey(id))
                {
                    share = new Share(dr);
                    returnByComputer[computerId][id] = share;
                }
                else
                {
                    share = returnByComputer[computerId][id];
                }

                var folder = new FolderSecurity();
                folder.Identity = SQLiteDatabase.GetStringFromDataRow(dr, "secidentity");
                folder.Type = SQLiteDatabase.GetStringFromDataRow(dr, "sectype");
                folder.Rights = SQLiteDatabase.GetStringFromDataRow(dr, "secrights");
                // A share with no folder-security rows still yields one row with null sec columns.
                // The whitespace check stops that row from adding an empty FolderSecurity.
                if (!string.IsNullOrWhiteSpace(folder.Identity))
                {
                    share.FolderSecurityList.Add(folder);
                }
            }

            dt.Clear();
            dt = new DataTable();

            db.GetDataTable($@"select s.id id,s.computerId, 
                                trs.name trsname, trs.accessMask trsmask, trs.aceType trsacetype 
                                from shares s
                                left join sharesTrustees trs on s.id=trs.shareId 
                                inner join computers c on s.computerId = c.id
                                where c.domainId={domainId}", ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                var computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                var id = SQLiteDatabase.GetIntFromDataRow(dr, "id");
                // Only shares created in the first pass receive trustees; a row for an unknown
                // computer or share is skipped instead of creating one.
                if (!returnByComputer.ContainsKey(computerId))
                {
                    continue;
                }
                if (!returnByComputer[computerId].ContainsKey(id))
                {
                    continue;
                }
                var share = returnByComputer[computerId][id];

                var tr = new Trustee();
                tr.AccessMask = SQLiteDatabase.GetStringFromDataRow(dr, "trsmask");
                tr.AceType = SQLiteDatabase.GetStringFromDataRow(dr, "trsacetype");
                tr.Name = SQLiteDatabase.GetStringFromDataRow(dr, "trsname");

                // Likewise, the null-column row that a share with no trustees produces is filtered
                // out by the name check.
                if (!string.IsNullOrWhiteSpace(tr.Name))
                {
                    share.TrusteeList.Add(tr);
                }
            }

            dt.Clear();

            // Each inner share dictionary is flattened to a list. Computers with no shares in the
            // domain are absent from the result.
            var returnByComputerList = returnByComputer.ToDictionary(pair => pair.Key, pair => pair.Value.Values.ToList());

            return returnByComputerList;
        }

        /// <summary>
        /// Looks up shares by exact name and returns the first one GetSharesFromDataTable builds,
        /// or null when none match. A null name is treated as empty text, and single quotes are
        /// doubled for the SQL literal. If several computers have a share of that name, which one
        /// comes first depends on the database's row order.
        /// </summary>
        public Share GetShareForSharename(string shareName)
        {
            Share rValue = null;
            var dt = new DataTable();
            db.GetDataTable("select id, name, type, path from shares where name = '" + (shareName ?? "").Replace("'", "''") + "'", ref dt);
            var shareList = GetSharesFromDataTable(dt);
            if (shareList.Count > 0)
            {
                rValue = shareList[0];
            }
            return rValue;
        }
    }
}
