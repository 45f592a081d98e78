/*
 * Holds class-wide lookup data for the NIST evidence report: two parallel tables keyed by topic
 * ID, and a few shared Word formatting objects. One table maps each topic ID to an issue-type name
 * as text, and the other maps the same IDs to the matching `Issue.NistIssueType` values. The
 * tables must be kept in step, with the same keys in the same order. Everything here is static, so
 * it is built once when the type is first used and is shared by all report instances.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Independentsoft.Office.Word;
using Newtonsoft.Json;
using NetworkDetectiveHelper;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using System.Windows.Forms;
using System.Runtime;

using Independentsoft.Office;
namespace NetworkAssessment.Reports.NIST {
	public partial class EvidenceOfNistComplianceReport {

		/// <summary>
		/// Maps a topic ID to the issue-type member spelled as text, written as "NistIssueType."
		/// plus the same member name that `nistTopicIdsAndIssueTypesDict` holds for that ID (for
		/// example "DE006" maps to "NistIssueType.NoTools_DE_CM_1"). The keys skip some numbers,
		/// such as ID001, ID002, PR004, PR006, PR035, RS007 and RS008, so an indexer lookup on
		/// those IDs throws `KeyNotFoundException`; use `TryGetValue` when the ID comes from
		/// outside this table. Keys use the default case-sensitive ordinal comparer, so "de001"
		/// does not match. Adding an ID here means adding the same ID to the enum table below.
		/// </summary>
		public static Dictionary<string, string> nistTopicIdsAndIssueTypeStringsDict =
				new Dictionary<string, string>() {
					{"DE001", "NistIssueType.MissingEvidence_DE_AE_1"},
					{"DE002", "NistIssueType.NotAnalyzed_DE_AE_2"},
					{"DE003", "NistIssueType.NotCollected_DE_AE_3"},
					{"DE004", "NistIssueType.NotDetermined_DE_AE_4"},
					{"DE005", "NistIssueType.NotEstablished_DE_AE_5"},
					{"DE006", "NistIssueType.NoTools_DE_CM_1"},
					{"DE007", "NistIssueType.NotMonitored_DE_CM_2"},
					{"DE008", "NistIssueType.NotMonitored_DE_CM_3"},
					{"DE009", "NistIssueType.NoMechanism_DE_CM_5"},
					{"DE010", "NistIssueType.NotMonitored_DE_CM_6"},
					{"DE011", "NistIssueType.NotMonitored_DE_CM_7"},
					{"DE012", "NistIssueType.NotDefined_DE_DP_1"},
					{"DE013", "NistIssueType.NoDetection_DE_DP_2"},
					{"DE014", "NistIssueType.NotTested_DE_DP_3"},
					{"DE015", "NistIssueType.NotCommunicated_DE_DP_4"},
					{"DE016", "NistIssueType.NoImprovement_DE_DP_5"},
					{"ID003", "NistIssueType.NotMapped_ID_AM_3"},
					{"ID004", "NistIssueType.NotEstablished_ID_AM_6"},
					{"ID005", "NistIssueType.NotCommunicated_ID_BE_1"},
					{"ID006", "NistIssueType.NotCommunicated_ID_BE_2"},
					{"ID007", "NistIssueType.NotEstablished_ID_BE_3"},
					{"ID008", "NistIssueType.NotEstablished_ID_BE_4"},
					{"ID009", "NistIssueType.NotEstablished_ID_BE_5"},
					{"ID010", "NistIssueType.NotEstablished_ID_GV_1"},
					{"ID011", "NistIssueType.NotCoordinated_ID_GV_2"},
					{"ID012", "NistIssueType.NotUnderstood_ID_GV_3"},
					{"ID013", "NistIssueType.AdditionalVulnerabilities_ID_RA_1"},
					{"ID014", "NistIssueType.NotReceived_ID_RA_2"},
					{"ID015", "NistIssueType.NotDefined_ID_RM"},
					{"ID016", "NistIssueType.NotIdentified_ID_SC_1"},
					{"ID017", "NistIssueType.MissingEvidence_ID_SC_2"},
					{"ID018", "NistIssueType.NotImplemented_ID_SC_3"},
					{"ID019", "NistIssueType.NotAssessed_ID_SC_4"},
					{"ID020", "NistIssueType.NotConducted_ID_SC_5"},
					{"PR001", "NistIssueType.NotDocumented_PR_AC_1"},
					{"PR002", "NistIssueType.NotManaged_PR_AC_2"},
					{"PR003", "NistIssueType.NotManaged_PR_AC_3"},
					{"PR005", "NistIssueType.NotProtected_PR_AC_5"},
					{"PR007", "NistIssueType.NotCommensurate_PR_AC_7"},
					{"PR008", "NistIssueType.NotAware_PR_AT_1"},
					{"PR009", "NistIssueType.NotAware_PR_AT_2"},
					{"PR010", "NistIssueType.NotAware_PR_AT_3"},
					{"PR011", "NistIssueType.NotAware_PR_AT_4"},
					{"PR012", "NistIssueType.NotAware_PR_AT_5"},
					{"PR013", "NistIssueType.NotProtected_PR_DS_1"},
					{"PR014", "NistIssueType.NotProtected_PR_DS_2"},
					{"PR015", "NistIssueType.NotManaged_PR_DS_3"},
					{"PR016", "NistIssueType.NotMonitored_PR_DS_4"},
					{"PR017", "NistIssueType.NotFirewalled_PR_DS_5"},
					{"PR018", "NistIssueType.NotChecked_PR_DS_6"},
					{"PR019", "NistIssueType.NotSeparated_PR_DS_7"},
					{"PR020", "NistIssueType.NotChecked_PR_DS_8"},
					{"PR021", "NistIssueType.NotCreated_PR_IP_1"},
					{"PR022", "NistIssueType.NotImplemented_PR_IP_2"},
					{"PR023", "NistIssueType.NotControlled_PR_IP_3"},
					{"PR024", "NistIssueType.NotBackedup_PR_IP_4"},
					{"PR025", "NistIssueType.NoPolicy_PR_IP_5"},
					{"PR026", "NistIssueType.NotDestoryed_PR_IP_6"},
					{"PR027", "NistIssueType.NotImproved_PR_IP_7"},
					{"PR028", "NistIssueType.NotShared_PR_IP_8"},
					{"PR029", "NistIssueType.NoPlans_PR_IP_9"},
					{"PR030", "NistIssueType.NoTesting_PR_IP_10"},
					{"PR031", "NistIssueType.NoPractices_PR_IP_11"},
					{"PR032", "NistIssueType.NoPlan_PR_IP_12"},
					{"PR033", "NistIssueType.NoMaintenance_PR_MA_1"},
					{"PR034", "NistIssueType.NoMaintenance_PR_MA_2"},
					{"PR036", "NistIssueType.NoLogs_PR_PT_1"},
					{"PR037", "NistIssueType.NotProtected_PR_PT_2"},
					{"PR038", "NistIssueType.NotIncorporated_PR_PT_3"},
					{"PR039", "NistIssueType.NotProtected_PR_PT_4"},
					{"PR040", "NistIssueType.NotImplemented_PR_PT_5"},
					{"RC001", "NistIssueType.NotWritten_RC_RP_1"},
					{"RC001.A", "NistIssueType.NoExecution_RC_RP_1"},
					{"RC002", "NistIssueType.NoLessons_RC_IM_1"},
					{"RC003", "NistIssueType.NoUpdates_RC_IM_2"},
					{"RC004", "NistIssueType.NotManaged_RC_CO_1"},
					{"RC005", "NistIssueType.NoRepaire_RC_CO_2"},
					{"RC006", "NistIssueType.NoCommunication_RC_CO_3"},
					{"RS001", "NistIssueType.NoPlan_RS_RP_1"},
					{"RS001.A", "NistIssueType.NotExecuted_RS_RP_1"},
					{"RS002", "NistIssueType.NoTraining_RS_CO_1"},
					{"RS003", "NistIssueType.NoReporting_RS_CO_2"},
					{"RS004", "NistIssueType.NoSharing_RS_CO_3"},
					{"RS005", "NistIssueType.NoCoordination_RS_CO_4"},
					{"RS006", "NistIssueType.NoExternalStakeholderSharing_RS_CO_5"},
					{"RS009", "NistIssueType.NotLearned_RS_IM_1"},
					{"RS010", "NistIssueType.NotUpdated_RS_IM_2"},
				};

		/// <summary>
		/// Typed twin of `nistTopicIdsAndIssueTypeStringsDict`: each key resolves to the enum value
		/// whose member name follows "NistIssueType." in the string table. The ".A" keys are
		/// separate entries with their own members. For example, "RC001" gives `NotWritten_RC_RP_1`
		/// and "RC001.A" gives `NoExecution_RC_RP_1`, although both names end in `RC_RP_1`.
		/// Duplicate keys in a collection initializer throw `ArgumentException` during type
		/// initialization, which makes the whole class unusable, so a copied line must get a new
		/// key.
		/// </summary>
		public static Dictionary<string, Issue.NistIssueType> nistTopicIdsAndIssueTypesDict =
				new Dictionary<string, Issue.NistIssueType>() {
					{"DE001", Issue.NistIssueType.MissingEvidence_DE_AE_1},
					{"DE002", Issue.NistIssueType.NotAnalyzed_DE_AE_2},
					{"DE003", Issue.NistIssueType.NotCollected_DE_AE_3},
					{"DE004", Issue.NistIssueType.NotDetermined_DE_AE_4},
					{"DE005", Issue.NistIssueType.NotEstablished_DE_AE_5},
					{"DE006", Issue.NistIssueType.NoTools_DE_CM_1},
					{"DE007", Issue.NistIssueType.NotMonitored_DE_CM_2},
					{"DE008", Issue.NistIssueType.NotMonitored_DE_CM_3},
					{"DE009", Issue.NistIssueType.NoMechanism_DE_CM_5},
					{"DE010", Issue.NistIssueType.NotMonitored_DE_CM_6},
					{"DE011", Issue.NistIssueType.NotMonitored_DE_CM_7},
					{"DE012", Issue.NistIssueType.NotDefined_DE_DP_1},
					{"DE013", Issue.NistIssueType.NoDetection_DE_DP_2},
					{"DE014", Issue.NistIssueType.NotTested_DE_DP_3},
					{"DE015", Issue.NistIssueType.NotCommunicated_DE_DP_4},
					{"DE016", Issue.NistIssueType.NoImprovement_DE_DP_5},
					{"ID003", Issue.NistIssueType.NotMapped_ID_AM_3},
					{"ID004", Issue.NistIssueType.NotEstablished_ID_AM_6},
					{"ID005", Issue.NistIssueType.NotCommunicated_ID_BE_1},
					{"ID006", Issue.NistIssueType.NotCommunicated_ID_BE_2},
					{"ID007", Issue.NistIssueType.NotEstablished_ID_BE_3},
					{"ID008", Issue.NistIssueType.NotEstablished_ID_BE_4},
					{"ID009", Issue.NistIssueType.NotEstablished_ID_BE_5},
					{"ID010", Issue.NistIssueType.NotEstablished_ID_GV_1},
					{"ID011", Issue.NistIssueType.NotCoordinated_ID_GV_2},
					{"ID012", Issue.NistIssueType.NotUnderstood_ID_GV_3},
					{"ID013", Issue.NistIssueType.AdditionalVulnerabilities_ID_RA_1},
					{"ID014", Issue.NistIssueType.NotReceived_ID_RA_2},
					{"ID015", Issue.NistIssueType.NotDefined_ID_RM},
					{"ID016", Issue.NistIssueType.NotIdentified_ID_SC_1},
					{"ID017", Issue.NistIssueType.MissingEvidence_ID_SC_2},
					{"ID018", Issue.NistIssueType.NotImplemented_ID_SC_3},
					{"ID019", Issue.NistIssueType.NotAssessed_ID_SC_4},
					{"ID020", Issue.NistIssueType.NotConducted_ID_SC_5},
					{"PR001", Issue.NistIssueType.NotDocumented_PR_AC_1},
					{"PR002", Issue.NistIssueType.NotManaged_PR_AC_2},
					{"PR003", Issue.NistIssueType.NotManaged_PR_AC_3},
					{"PR005", Issue.NistIssueType.NotProtected_PR_AC_5},
					{"PR007", Issue.NistIssueType.NotCommensurate_PR_AC_7},
					{"PR008", Issue.NistIssueType.NotAware_PR_AT_1},
					{"PR009", Issue.NistIssueType.NotAware_PR_AT_2},
					{"PR010", Issue.NistIssueType.NotAware_PR_AT_3},
					{"PR011", Issue.NistIssueType.NotAware_PR_AT_4},
					{"PR012", Issue.NistIssueType.NotAware_PR_AT_5},
					{"PR013", Issue.NistIssueType.NotProtected_PR_DS_1},
					{"PR014", Issue.NistIssueType.NotProtected_PR_DS_2},
					{"PR015", Issue.NistIssueType.NotManaged_PR_DS_3},
					{"PR016", Issue.NistIssueType.NotMonitored_PR_DS_4},
					{"PR017", Issue.NistIssueType.NotFirewalled_PR_DS_5},
					{"PR018", Issue.NistIssueType.NotChecked_PR_DS_6},
					{"PR019", Issue.NistIssueType.NotSeparated_PR_DS_7},
					{"PR020", Issue.NistIssueType.NotChecked_PR_DS_8},
					{"PR021", Issue.NistIssueType.NotCreated_PR_IP_1},
					{"PR022", Issue.NistIssueType.NotImplemented_PR_IP_2},
					{"PR023", Issue.NistIssueType.NotControlled_PR_IP_3},
					{"PR024", Issue.NistIssueType.NotBackedup_PR_IP_4},
					{"PR025", Issue.NistIssueType.NoPolicy_PR_IP_5},
					{"PR026", Issue.NistIssueType.NotDestoryed_PR_IP_6},
					{"PR027", Issue.NistIssueType.NotImproved_PR_IP_7},
					{"PR028", Issue.NistIssueType.NotShared_PR_IP_8},
					{"PR029", Issue.NistIssueType.NoPlans_PR_IP_9},
					{"PR030", Issue.NistIssueType.NoTesting_PR_IP_10},
					{"PR031", Issue.NistIssueType.NoPractices_PR_IP_11},
					{"PR032", Issue.NistIssueType.NoPlan_PR_IP_12},
					{"PR033", Issue.NistIssueType.NoMaintenance_PR_MA_1},
					{"PR034", Issue.NistIssueType.NoMaintenance_PR_MA_2},
					{"PR036", Issue.NistIssueType.NoLogs_PR_PT_1},
					{"PR037", Issue.NistIssueType.NotProtected_PR_PT_2},
					{"PR038", Issue.NistIssueType.NotIncorporated_PR_PT_3},
					{"PR039", Issue.NistIssueType.NotProtected_PR_PT_4},
					{"PR040", Issue.NistIssueType.NotImplemented_PR_PT_5},
					{"RC001", Issue.NistIssueType.NotWritten_RC_RP_1},
					{"RC001.A", Issue.NistIssueType.NoExecution_RC_RP_1},
					{"RC002", Issue.NistIssueType.NoLessons_RC_IM_1},
					{"RC003", Issue.NistIssueType.NoUpdates_RC_IM_2},
					{"RC004", Issue.NistIssueType.NotManaged_RC_CO_1},
					{"RC005", Issue.NistIssueType.NoRepaire_RC_CO_2},
					{"RC006", Issue.NistIssueType.NoCommunication_RC_CO_3},
					{"RS001", Issue.NistIssueType.NoPlan_RS_RP_1},
					{"RS001.A", Issue.NistIssueType.NotExecuted_RS_RP_1},
					{"RS002", Issue.NistIssueType.NoTraining_RS_CO_1},
					{"RS003", Issue.NistIssueType.NoReporting_RS_CO_2},
					{"RS004", Issue.NistIssueType.NoSharing_RS_CO_3},
					{"RS005", Issue.NistIssueType.NoCoordination_RS_CO_4},
					{"RS006", Issue.NistIssueType.NoExternalStakeholderSharing_RS_CO_5},
					{"RS009", Issue.NistIssueType.NotLearned_RS_IM_1},
					{"RS010", Issue.NistIssueType.NotUpdated_RS_IM_2}
				};


		/// <summary>
		/// Single-line underline setting created once and shared through a static field, so every
		/// caller gets this same object.
		/// </summary>
		public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
		/// <summary>
		/// Run holding just the text "."; one instance is shared by every caller.
		/// </summary>
		public static Run periodRun = new Run(".");
		/// <summary>
		/// Another run holding just "."; no formatting is applied to it in this initializer.
		/// </summary>
		public static Run periodRedBoldRun = new Run(".");
		/// <summary>
		/// Created during static initialization. The text comes from `IL8NHelper._getstring` with
		/// the "Evidence of NIST Compliance" group, key "S190" and fallback "RED", and is passed to
		/// `OfficeWordAPIUtil.CreateRunColor` with the color "red". Any exception thrown by either
		/// call surfaces as a `TypeInitializationException` the first time the class is touched,
		/// and every later use of the class throws as well. The localized text is fixed at that
		/// first use, so a language change made later in the process does not update this run.
		/// </summary>
		public static Run redRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("Evidence of NIST Compliance", "S190", "RED"), false, false, false, "red");
		/// <summary>
		/// Color object built with its default constructor and left unchanged here; because it is
		/// static, any change a caller makes to it is seen by all other users.
		/// </summary>
		public static RunContentColor redRunContentColor = new RunContentColor();
		/// <summary>
		/// Shared `ExtendedBoolean.True` value, for callers that set italic or other on/off run
		/// properties.
		/// </summary>
		public static ExtendedBoolean italicOn = ExtendedBoolean.True;
		

	}


}
