/*
 * Collects three kinds of data for one site inside an open SQLite transaction. Each step posts a
 * status line through the session helper, awaits a Graph SDK call keyed by siteId, then passes the
 * result to slh.SaveObject with a text label and siteId. Every call gets the same transaction,
 * memdb and reused StringBuilder taken from the scan state in cs.
 */
using System;
using System.Data.SQLite;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Graph;
using Microsoft.Graph.Core;
using Microsoft.Graph.Models;
using Newtonsoft.Json;
using Microsoft.Graph.Reports;
using Microsoft.Kiota.Http.HttpClientLibrary;
using System.Runtime.CompilerServices;
using Utility;
using Microsoft.Kiota.Abstractions.Serialization;

namespace AzureGraphUtil
{
    public partial class AzureGraphHelper:IDisposable
    {
        public enum ReportPeriod
        {
            D7,
            D30,
            D90,
            D180
        }

        async Task CollectSiteSitesSdkAsync(CollectionState cs, SQLiteTransaction transaction, Microsoft.Graph.Models.Site site, string siteId)
        {
            // The status is written before the await, so while the request is pending, or if it
            // throws, the last status names this site and this step.
            cs.Scan.Session.Helper.UpdateCollectionStatus(transaction, cs.Scan.Session.progress, cs.Scan.Session.slh, cs.Scan.Session.memdb, $"Retrieving Site Sites for {site.DisplayName}", cs.Scan.sbReusedClearAtStart);

            var siteSites = await cs.Scan.Session.Helper.GetSiteSitesSdkAsync(siteId).ConfigureAwait(false);
            cs.Scan.Session.slh.SaveObject(transaction, cs.Scan.sbReusedClearAtStart, cs.Scan.Session.memdb, siteSites, $"Site Sites",siteId, null);
        }

        async Task CollectSiteDrivesSdkAsync(CollectionState cs, SQLiteTransaction transaction, Microsoft.Graph.Models.Site site, string siteId)
        {
            cs.Scan.Session.Helper.UpdateCollectionStatus(transaction, cs.Scan.Session.progress, cs.Scan.Session.slh, cs.Scan.Session.memdb, $"Retrieving Site Drives for {site.DisplayName}", cs.Scan.sbReusedClearAtStart);

            var siteDrives = await cs.Scan.Session.Helper.GetSiteDrivesSdkAsync(siteId).ConfigureAwait(false);
            cs.Scan.Session.slh.SaveObject(transaction, cs.Scan.sbReusedClearAtStart, cs.Scan.Session.memdb, siteDrives, $"Site Drives", siteId, null);
        }

        async Task CollectSiteDefaultDriveSdkAsync(CollectionState cs, SQLiteTransaction transaction, Microsoft.Graph.Models.Site site, string siteId)
        {
            cs.Scan.Session.Helper.UpdateCollectionStatus(transaction, cs.Scan.Session.progress, cs.Scan.Session.slh, cs.Scan.Session.memdb, $"Retrieving Site Default Drive for {site.DisplayName}", cs.Scan.sbReusedClearAtStart);

            var defaultSiteDrive = await cs.Scan.Session.Helper.GetSiteDefaultDriveSdkAsync(siteId).ConfigureAwait(false);
            // The null-conditional chain also covers a null drive or a missing Owner, so an absent
            // owner saves nothing instead of throwing, and only the user part of the owner
            // identity is stored.
            if (defaultSiteDrive?.Owner?.User!=null)
                cs.Scan.Session.slh.SaveObject(transaction, cs.Scan.sbReusedClearAtStart, cs.Scan.Session.memdb, defaultSiteDrive?.Owner?.User, $"Site Owner", siteId, null);
            // Checked separately from the owner, so a drive that has a creator but no owner still
            // records the creator.
            if (defaultSiteDrive?.CreatedBy?.User != null)
                cs.Scan.Session.slh.SaveObject(transaction, cs.Scan.sbReusedClearAtStart, cs.Scan.Session.memdb, defaultSiteDrive?.CreatedBy?.User, $"Site Creator", siteId, null);
        }
    }
}
