/*
 * Declares, inside the partial Issue class, nested enumerations that classify issues by area: SQL
 * Server settings and health, security, survey answers and UK GDPR details. No member has an
 * explicit value, so each takes its position in declaration order, starting at zero.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using ProtoBuf;
using System.Collections.Concurrent;
using System.Windows.Forms;

namespace NetworkAssessment
{
    public partial class Issue
    {
       
            /// <summary>
            /// Members number 0 through 17 in order, so BackupCompression is 0 and FailedJobs is
            /// 17. An uninitialized SQLIssueType field reads as BackupCompression, and inserting a
            /// member anywhere but the end shifts every later value.
            /// </summary>
            public enum SQLIssueType
            {
                BackupCompression,
                CLR,
                LightweightPooling,
                PriorityBoost,
                AdHocWorkloads,
                AutoShrink,
                AutoClose,
                DataAndLogFilePlacement,
                FilePlacementOnOSDrive,
                TempDbPlacement,
                AvailableDiskSpace,
                AvailableDiskSpaceTrend,
                IOStalls,
                SignalWaits,
                AverageCurrentTasks,
                PhysicalMemoryAvailable,
                SQLServerAgentRunning,
                FailedJobs
            }
        
        
            /// <summary>
            /// Numbered 0 through 18, so the default value 0 is PasswordComplexityNotEnabled and
            /// MisalignedOsConfigurationForSelectedStandard is 18.
            /// </summary>
            public enum SecurityIssueType
            {
                PasswordComplexityNotEnabled,
                ScreenLockoutTurnedOff,
                ScreenLockoutTooLong,
                PasswordHistoryNotEnforced,
                PasswordHistorySixPasswords,
                PasswordLength,
                PasswordAge,
                AccountLockoutDisabled,
                InconsistentPasswordPolicy,
                InsecureWifi,
                SecurityExternalVulCritical,
                SecurityExternalVulMedium,
                LeakedProtocols,
                UnrestrictedSystemControlPorts,
                CompleteLackOfWebFiltering,
                CompromisedPasswords,
                SecurityInternalVulCritical,
                SecurityInternalVulMedium,
                MisalignedOsConfigurationForSelectedStandard
            }
        
        
            /// <summary>
            /// With one member, SurveyIssue is 0 and is also the default value of any
            /// SurveyIssueType variable.
            /// </summary>
            public enum SurveyIssueType
            {
                SurveyIssue
            }
        
        
            /// <summary>
            /// Numbered 0 through 11, from UKNoncomplianceWithPrinciples at 0 to
            /// SecurityOfProcessing at 11.
            /// </summary>
            public enum UKGDPRIssueDetailType
            {
                UKNoncomplianceWithPrinciples,
                UKDesPersonalDataPP,
                UKDesPersonalDataIsMin,
                UKDesPersonalDataIsCon,
                UKDesPersonalDataHow,
                UKCollectionMinorsNo,
                UKSpecialPersonalDataExpCon,
                UKPrivacyPolicyMissing,
                UKDesignatedUKRep,
                UKInfoOfProcessor,
                UKDataProtection,
                SecurityOfProcessing
            }
        }
    }
