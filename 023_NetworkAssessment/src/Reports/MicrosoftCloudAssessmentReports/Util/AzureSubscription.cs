/*
 * Reads Azure subscriptions from the assessment database's azuresubscription table and holds each
 * as an id and display name pair, returning them in a dictionary keyed by subscription id.
 */
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using MindFusion.Diagramming;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util {
	public class AzureSubscription {
		public string Id = "";
		public string DisplayName = "";
		public AzureSubscription( string id, string displayName ) {
			this.Id = id;
			this.DisplayName = displayName;
		}


		/// <summary>
		/// A null data argument yields an empty dictionary rather than an exception.
		/// </summary>
		public static Dictionary<string, AzureSubscription> GetAzureSubscriptionIdsAndAzureSubscriptionsDict( AzureData data ) {
			Dictionary<string, AzureSubscription> ret = new Dictionary<string, AzureSubscription>();
			if ( data != null ) {
				// Distinct applies to the id and name pair, so one id with two names still returns
				// two rows.
				string sql = "select distinct subscriptionid, displayname from azuresubscription ";
				System.Data.DataTable dt = new System.Data.DataTable();
				data.db.GetDataTable( sql, ref dt );

				foreach ( System.Data.DataRow dr in dt.Rows ) {
					string subscriptionId = SQLiteDatabase.GetStringFromDataRow( dr, "subscriptionid" );
					string displayName = SQLiteDatabase.GetStringFromDataRow( dr, "displayname" );
					// Only the first row seen per id is kept, so rows (a, "X") then (a, "Y") map a
					// to "X".
					if ( !ret.ContainsKey( subscriptionId ) ) {
						AzureSubscription azureSubscription = new AzureSubscription( subscriptionId, displayName );
						ret.Add( subscriptionId, azureSubscription );

					}
				}
			}
			return ret;
		}
	}
}
