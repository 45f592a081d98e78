using ComplianceMonitor.Core;
using Microsoft.Win32;
using System.Collections.Generic;

namespace NetworkAssessment
{
	public partial class Issue
	{
		public class ReportParameterCollection
		{
			public List<string> GlobalIssueOverrideList = new List<string>();
			public List<string> SiteIssueOverrideList = new List<string>();
			public List<string> RiskScoreOverrideList = new List<string>();

			public ReportParameterCollection(List<string> globalIssueOverrideList, List<string> siteIssueOverrideList)
			{
				GlobalIssueOverrideList = globalIssueOverrideList;
				SiteIssueOverrideList = siteIssueOverrideList;
			}
		}

		public enum CMMCLevel1IssueType
		{
			None,
			// Category
			NoControlRequirements,
			// Controls
			CMMCLevel1IssueTypeResponseIsNoAC001,
			CMMCLevel1IssueTypeResponseIsNoAC004,
			CMMCLevel1IssueTypeResponseIsNoAC018,
			CMMCLevel1IssueTypeResponseIsNoAC019,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedAC001,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedAC004,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedAC018,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedAC019,
			CMMCLevel1IssueTypeResponseIsNoIA001,
			CMMCLevel1IssueTypeResponseIsNoIA002,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedIA001,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedIA002,
			CMMCLevel1IssueTypeResponseIsNoMP006,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedMP006,
			CMMCLevel1IssueTypeResponseIsNoPE001,
			CMMCLevel1IssueTypeResponseIsNoPE002,
			CMMCLevel1IssueTypeResponseIsNoPE003,
			CMMCLevel1IssueTypeResponseIsNoPE004,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedPE001,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedPE002,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedPE003,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedPE004,
			CMMCLevel1IssueTypeResponseIsNoSC016,
			CMMCLevel1IssueTypeResponseIsNoSC017,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedSC016,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedSC017,
			CMMCLevel1IssueTypeResponseIsNoSI008,
			CMMCLevel1IssueTypeResponseIsNoSI010,
			CMMCLevel1IssueTypeResponseIsNoSI011,
			CMMCLevel1IssueTypeResponseIsNoSI017,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedSI008,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedSI010,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedSI017,
			CMMCLevel1IssueTypeNoCCWResponseIsPlannedSI011,

			// non-controls, but generally considered useful to reference
			CMMCLevel1IssueTypePasswordExpiration, // complexity


			CMMCLevel1IssueTypeAntiVirusNotInstalled,
			CMMCLevel1IssueTypeAntiVirusNotEnabled,
			CMMCLevel1IssueTypeAntiVirusNotUpToDate,


			CMMCLevel1IssueTypeAntiSpywareNotInstalled,
			CMMCLevel1IssueTypeAntiSpywareNotEnabled,
			CMMCLevel1IssueTypeAntiSpywareNotUpToDate,

			CMMCLevel1IssueTypeTooFewOU,
			CMMCLevel1IssueTypeTooFewDC,
			CMMCLevel1IssueTypeNotPopulatedOU, // complexity
			CMMCLevel1IssueTypeOfflineDC,


			CMMCLevel1IssueTypeCompleteLackOfWebFiltering,


			CMMCLevel1IssueTypeCompromisedPasswords,


			// Potential Generic Accounts, not necessarily generic accounts
			CMMCLevel1IssueTypePotentialGenericAccountsUAR001,
			
			// Former Employee with Enabled Account
			CMMCLevel1IssueTypeFormerEmployeeEnabledAccountUAR002,
			// Former User with Enabled Account, in AD but not aggregation list
			CMMCLevel1IssueTypePotentialFormerUserswithEnabledAccountsUAR003,


			// Last Login X Ago for Employee or Thrid Party
			CMMCLevel1IssueTypeActiveLoginForEmployeeOrThirdPartyUAR004,


			// Former Third Party with Enabled Account
			CMMCLevel1IssueTypeDisableFormerThirdPartyAccountUAR005,
			CMMCLevel1IssueTypeFormerThirdPartyWithEnabledAccountUAR006,
			
			// Potential Former Third Party with Enabled Account (Not on site doing anything)
			CMMCLevel1IssueTypePotentialFormerThirdPartyWithEnabledAccountUAR007,

			// Terminated user
			CMMCLevel1IssueTypePotentialTerminatedUserUAR008,

			// Review of unnecessarily unauthorized users
			CMMCLevel1IssueTypeUnauthorizedUserUAR009,


			CMMCLevel1IssueTypeUnauthorizedAsset,
			CMMCLevel1IssueTypeMissingPortJustification,
			// Following are used for controls that require manual validation by the assessors.
			CMMCLevel1IssueTypeSecurityFeaturesNotDocumented,
		};

		public enum AG_HipaaIssueType
		{
			MissingSanctionPolicy,
			MissingAccessPolicy,
			MissingSecurityIncidentResponsePlan,
			MissingDisasterRecoveryPlan,
			MissingEmergencyModeOperationsPlan,
			MissingContingencyPlan,
			MissingContingencyPlanTestingRevisionProcedure,
			MissingApplicationDataCriticalityAnalysis,
			MissingSecurityPlanEvaluation,				// Security Management Process
			MissingBusinessAssociatesAgreement,	// Business Associates Contracts
			MissingFacilitySecurityPlan,				// Facility Access Controls
			MissingAccessControlValidationProcedure,	// Facility Access Controls
			MissingFacilityAccessControlMaintenanceRecords,	// Facility Access Controls
			MissingWorkstationUsePolicy,				// Workstation Use
			MissingWorkstationSecurityProcedure,		// Workstation Security
			MissingMediaDisposalPolicy,					// Device & Media Controls
			MissingMediaReusePolicy,					// Device & Media Controls
			MissingMediaAccountabilityPolicy,			// Device & Media Controls
			MissingDataBackupAndStorageProcedure,		// Device & Media Controls
			MissingEmergencyAccessProcedure,			// Access controls
			MissingIntegrityOfDataProcedure,			// Integrity
			MissingIntegrityControls,					// Integrity
			MissingePHITransmissionProcedure,			// Transmission Security
			MissingNoticeofPrivacyPracticesPolicy,
			MissingEvidenceNoticeofPrivacyPracticesPolicy,
			NoticeofPrivacyPracticesIncorrectWording,
			MissingEvidenceNoticeofPrivacyPractices,
			NoticeofPrivacyPracticesNotGiventoallNewPatients,
			NoticeofPrivacyPracticesAcknowledgementReceivedfromallNewPatients,
			MissingEvidenceNoticeofPrivacyPracticesAcknowledgementForm ,
			NoticeofPrivacyPracticesNotAvailableUponRequest,
			NoticeofPrivacyPracticesNotPostedinPatientArea,
			MissingEvidenceNoticeofPrivacyPracticesDisplayedinPatientAreas,
			NoticeofPrivacyPracticesNotProminentlyDisplayedonWebsite,
			MissingEvidenceNoticeofPrivacyPracticesProminentlyDisplayedonWebsite,
			NoticeofPrivacyPracticesTraining,
			NowrittenPatientsRighttoAccessRecordsPolicy,
			MissingEvidencePatientsRighttoAccessRecordsPolicyProcedures,
			FeesformedicalrecordsnotconsistentwithHIPAAandotherregulations,
			PatientsRighttoAccessRecordsDeadline,
			PatientsRighttoAccessMentalHealthRecords,
			PatientsRighttoAccessRecordsWhattoProvide,
			PatientsRighttoAccessRecordsDeceasedIndividuals,
			MissingLawEnforcementCourtOrdersandSubpoenasPolicy,
			MissingEvidenceLawEnforcementCourtOrdersandSubpoenasPolicy,
			LawEnforcementCourtOrdersandSubpoenasTraining,
			MissingEvidenceLawEnforcementCourtOrdersandSubpoenasTraining,
			NoHIPAArelatedMarketingPolicy,
			MissingEvidenceHIPAArelatedMarketingPolicy,
			NoHIPAArelatedMarketingPolicyTraining,
			MissingEvidenceHIPAArelatedMarketingPolicyTraining,
			NoMinimumNecessaryAccessPolicy,
			MissingEvidenceMinimumNecessaryAccessPolicy,
			NoMinimumNecessaryAccessTraining,
			MissingEvidenceMinimumNecessaryAccessTraining,
			NoMinimumNecessaryAccessInternalAuditing,
			MissingEvidenceMinimumNecessaryAccessInternalAuditing,
			NoConfidentialCommunicationsPolicy,
			MissingEvidenceConfidentialCommunicationsPolicy,
			NoConfidentialCommunicationsTraining,
			MissingEvidenceConfidentialCommunicationsTraining,
			NoConfidentialCommunicationsDocumentation,
			NoConfidentialCommunicationsSystemsProcesses,
			MissingBusinessAssociatesPolicy,
			MissingEvidenceBusinessAssociatesPolicy,
			NoTrainingonBusinessAssociates,
			MissingEvidenceTrainingonBusinessAssociates,
			MissingBusinessAssociatesAgreements,
			AuthorizationsforUsesDisclosures,
			MissingEvidenceAuthorizationsforUsesDisclosures,
			NoAuthorizationsforUsesDisclosuresTraining,
			MissingEvidenceAuthorizationsforUsesDisclosuresTraining,
			MissingAuthorizationsforUsesDisclosuresForms,
			UsesDisclosuresEmergenciesDisasters,
			MissingEvidenceUsesDisclosuresEmergenciesDisasters,
			NotrainingonUsesDisclosuresEmergenciesDisasters,
			MissingEvidenceUsesDisclosuresEmergenciesDisastersTraining,
			MissingPolicyandProceduresforUsesDisclosuresMentalandBehavioralHealthincludingOpioidOverdose,
			NotraininginUsesDisclosuresMentalandBehavioralHealthincludingOpioidOverdose,
			MissingBreachComplaintandDeterminationPolicy,
			MissingEvidenceBreachComplaintandDeterminationPolicy,
			BreachComplaintandDeterminationTraining,
			MissingEvidenceBreachComplaintandDeterminationTraining,
			MissingBreachRiskAssessmentPolicy,
			MissingEvidenceBreachRiskAssessmentPolicy,
			BreachRiskAssessmentTraining,
			MissingEvidenceBreachRiskAssessmentTraining,
			MissingBreachIndividualNotificationPolicy,
			MissingEvidenceBreachIndividualNotificationPolicy,
			BreachIndividualNotificationTraining,
			MissingEvidenceBreachIndividualNotificationTraining,
			MissingBreachReportingPolicy,
			MissingEvidenceBreachReportingPolicy,
			BreachReportingTraining,
			MissingEvidenceBreachReportingTraining
		}

		public enum BdrIssueType
		{
			CriticalServersNotBackedUp,		//!< List of servers that's not being backed up
			CriticalWorkstationsNotBackedUp,  //!< List of workstations that's not being backed up
			InsufficientUploadSpeed,		//!< Additional issue
			SqlServerNotBackedUp,			//!< If we detect an MS SQL server that not being backed up
			ExchangeNotBackedUp,			//!< If we detect MS Exchange servers that are not being backed up
			SqlServerNotBackedUp30Days,		//!< If we detect an MS SQL server that not being backed up for 30 days or more
			ExchangeNotBackedUp30Days,		//!< If we detect MS Exchange servers that are not being backed up for 30 days or more
			AgedHardware,					//!< If we detect hardware that is past its prime
			RecentBackupFailures,			//!< List of servers that are regularly having backup failures
			NoBackup						//!< BDR aggregation data is not available because solution is not present
		}

		public enum TELBEVANIssueType
		{
			UnsupportedOS,			//!< Having this type of OS is non-compliatnt
			WindowsHomeStudent,			//!< Having this type of OS is non-compliatnt
			PasswordAge,			//!< Check to see whether or not a user password is outside policy
			InconsistentPasswordPolicy, //!< Check to see whether or not different users have different password expiration policies
			PasswordStrength,		//!< Check to see whether or not a password meets a minimum set of password strength rules
			LocalAccountReuse,			//!< Check to see if the local admin password is being shared by multiple machines
			GenericLocalAccounts,   //!< Check to see if the built-in Administrator account is being used for anything other than tech. support.
			ManyDomainAdmins,           //!< Check to see if a user belongs to excessive number of admin groups
            OSExtendedSupport,			//!< Check to see if OS still under extended support
			UserNotLoggedIn30Days,      //!< Check to see if user(s) have not logged in for 30 days
			PasswordNeverExpires,
			AccountLockoutDisabled,
			PasswordHistoryNotEnforced,
			ScreenLockoutTooLong,
			UnsupportedOffice,
			MissingMSApplicationPatches,
			AntiVirusNotInstalled,		//!< Check for third party anti-virus
			AntiVirusNotEnabled,		//!< Check for third party anti-virus
			AntiVirusNotUpToDate,		//!< Check for anti-virus signatures
			MaliciousFileDownload,
			MissingSecurityPatches,		//!< Check to see if machine is missing a specific Microsoft security patch
			UpdatesNotPerformed,
			RecentFailedPatches,		//!< Check to see if we detect recent updates but the machine continues to be out of date
			PatchesNotApplied90Days,    //!< Find who is leaving pathc many patches available
			AutoUpdateDisabled,			//!< Check to see if Auto Update has been disabled
			BitlockerNotEnabled,
			FileVaultNotEnabled,
			SensitiveData,
			BrowserPasswords,
			UnrestrictedOutboundTraffic,
			UnrestrictedSystemControlPorts,
			WebFiltering,
			InsecureWirelessConnected,
			MobileWorkerWirelessConnections,
			DownloadedITGRunbooks,
			AccountCredentialsPotentiallyCompromised,
			SecurityExternalVulCritical,		//!< Critical Issue in Dark web scan with Risk 5
			SecurityExternalVulMedium			//!< For Medium Issue in Dark web scan with Risk 4
		}
	}
}
