/*
 * Declares three enumerations nested in the partial Issue class, each listing the kinds of issue
 * one check set can raise: CyberInsuranceIssueType, CMMCLevel2IssueType and CMMCLevel3IssueType.
 * No member is given an explicit value, so each member takes its zero-based position in
 * declaration order. Moving, inserting or removing a member therefore renumbers every member after
 * it. The two CMMC enums start with None at zero, so a default-initialised value of those types
 * reads as None. The cyber insurance enum has no such member, so its default is its first issue.
 * The CMMC enums list control codes in runs that share a prefix, each run followed by a run of
 * matching planned-response members.
 */
namespace NetworkAssessment
{

    public partial class Issue
    {
        #region Nested type: CyberInsuranceIssueType

        /// <summary>
        /// Values run from 0 to 21 across 22 members. Because there is no None or zero placeholder,
        /// default(CyberInsuranceIssueType), an unassigned field or a failed cast of 0 all equal
        /// VerifiedIncorrectCreditCardInfoFound. Code that needs a "no issue" state cannot use this
        /// type's default for it.
        /// </summary>
        public enum CyberInsuranceIssueType
        {
            /// <summary>
            /// This is value 0, and it doubles as the enum's default. Reordering these members
            /// changes which issue an uninitialised value means.
            /// </summary>
            VerifiedIncorrectCreditCardInfoFound,
            VerifiedIncorrectHealthcareInfoFound,
            VerifiedIncorrectPersonalDataFound,
            VerifiedIncorrectNoFrameworksListed,
            VerifiedIncorrectNoOutsideSecurityGroups,
            VerifiedIncorrectSensitiveDataFound,
            /// <summary>
            /// Three naming families are mixed in one sequence here: VerifiedIncorrect, Missing and
            /// NonCompliance. The values follow line order, not family, so
            /// MissingSensitiveDataAccessProcess is 6, between VerifiedIncorrectSensitiveDataFound
            /// at 5 and VerifiedIncorrectTerminatedUsersFound at 7.
            /// </summary>
            MissingSensitiveDataAccessProcess,
            VerifiedIncorrectTerminatedUsersFound,
            VerifiedIncorrectUpdatedAV,
            VerifiedIncorrectUnsupportedOS,
            VerifiedIncorrectPatchManagementProgram,
            VerifiedIncorrectDMZSecured,
            VerifiedIncorrectInternalSystemsSecured,
            VerifiedIncorrectPasswordManagementPolicy,
            VerifiedIncorrectTimelyPatches,
            VerifiedIncorrectDefaultSettingsChange,
            /// <summary>
            /// Members from here to the end of the enum take values 16 through 21, with
            /// MissingSecurityIncidentPlan last at 21. A member appended after it gets 22 and
            /// leaves every existing value unchanged.
            /// </summary>
            MissingNatureOfSensitiveInformation,
            MissingPatchManagementProcedure,
            /// <summary>
            /// PCINonCompliance is 18 and WebApplicationNonCompliance is 19, so a new member placed
            /// above them would shift both values by one.
            /// </summary>
            PCINonCompliance,
            WebApplicationNonCompliance,
            MissingBCPBDRCompliance,
            MissingSecurityIncidentPlan
        }

        #endregion

        /// <summary>
        /// The enum has 230 members numbered 0 to 229. Most names end in a control code made of a
        /// two-letter prefix and three digits. Names carry either ResponseIsNo,
        /// NoCCWResponseIsPlanned, NoCCWResponseIsNo or NoCCWResponseIsYes before the code. A
        /// smaller run in the middle names technical findings that carry no code.
        /// </summary>
        public enum CMMCLevel2IssueType
        {
            /// <summary>
            /// None is 0, so default(CMMCLevel2IssueType) and any unassigned field of this type
            /// read as None rather than as a real issue.
            /// </summary>
            None,
            /// <summary>
            /// NoControlRequirements is 1 and is the only non-None member without a control code or
            /// technical finding in its name.
            /// </summary>
            NoControlRequirements,
            /// <summary>
            /// Each prefix group lists its ResponseIsNo members first and then
            /// NoCCWResponseIsPlanned members for exactly the same codes, in the same order. The
            /// ten AC codes here take values 2 to 11, and their planned counterparts run from 12
            /// (AC002) to 21 (AC020). Adding a code to one run without the other breaks this
            /// one-to-one layout.
            /// </summary>
            CMMCLevel2IssueTypeResponseIsNoAC002,
            CMMCLevel2IssueTypeResponseIsNoAC003,
            CMMCLevel2IssueTypeResponseIsNoAC005,
            CMMCLevel2IssueTypeResponseIsNoAC006,
            CMMCLevel2IssueTypeResponseIsNoAC007,
            CMMCLevel2IssueTypeResponseIsNoAC008,
            CMMCLevel2IssueTypeResponseIsNoAC009,
            CMMCLevel2IssueTypeResponseIsNoAC014,
            CMMCLevel2IssueTypeResponseIsNoAC015,
            CMMCLevel2IssueTypeResponseIsNoAC020,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC002,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC003,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC005,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC006,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC007,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC008,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC009,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC014,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC015,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC020,
            /// <summary>
            /// The same ResponseIsNo-then-planned pattern repeats for the AU, AT, CM, IA, IR, MA,
            /// MP, PS, PE, RE, RM, CA, SC and SI groups. AU001 is 22 and its planned twin is 26,
            /// four places later because the AU run holds four codes.
            /// </summary>
            CMMCLevel2IssueTypeResponseIsNoAU001,
            CMMCLevel2IssueTypeResponseIsNoAU004,
            CMMCLevel2IssueTypeResponseIsNoAU005,
            CMMCLevel2IssueTypeResponseIsNoAU009,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU001,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU004,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU005,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU009,
            CMMCLevel2IssueTypeResponseIsNoAT001,
            CMMCLevel2IssueTypeResponseIsNoAT003,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAT001,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAT003,
            CMMCLevel2IssueTypeResponseIsNoCM001,
            CMMCLevel2IssueTypeResponseIsNoCM002,
            CMMCLevel2IssueTypeResponseIsNoCM003,
            CMMCLevel2IssueTypeResponseIsNoCM004,
            CMMCLevel2IssueTypeResponseIsNoCM005,
            CMMCLevel2IssueTypeResponseIsNoCM006,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedCM001,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedCM002,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedCM003,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedCM004,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedCM005,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedCM006,
            CMMCLevel2IssueTypeResponseIsNoIA003,
            CMMCLevel2IssueTypeResponseIsNoIA004,
            CMMCLevel2IssueTypeResponseIsNoIA005,
            CMMCLevel2IssueTypeResponseIsNoIA006,
            CMMCLevel2IssueTypeResponseIsNoIA007,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA003,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA004,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA005,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA006,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA007,
            CMMCLevel2IssueTypeResponseIsNoIR001,
            CMMCLevel2IssueTypeResponseIsNoIR002,
            CMMCLevel2IssueTypeResponseIsNoIR003,
            CMMCLevel2IssueTypeResponseIsNoIR004,
            CMMCLevel2IssueTypeResponseIsNoIR006,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedIR001,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedIR002,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedIR003,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedIR004,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedIR006,
            CMMCLevel2IssueTypeResponseIsNoMA001,
            CMMCLevel2IssueTypeResponseIsNoMA002,
            CMMCLevel2IssueTypeResponseIsNoMA003,
            CMMCLevel2IssueTypeResponseIsNoMA004,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedMA001,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedMA002,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedMA003,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedMA004,
            CMMCLevel2IssueTypeResponseIsNoMP001,
            CMMCLevel2IssueTypeResponseIsNoMP002,
            CMMCLevel2IssueTypeResponseIsNoMP003,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedMP001,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedMP002,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedMP003,
            CMMCLevel2IssueTypeResponseIsNoPS001,
            CMMCLevel2IssueTypeResponseIsNoPS002,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedPS001,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedPS002,
            CMMCLevel2IssueTypeResponseIsNoPE005,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedPE005,
            CMMCLevel2IssueTypeResponseIsNoRE001,
            CMMCLevel2IssueTypeResponseIsNoRE002,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedRE001,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedRE002,
            CMMCLevel2IssueTypeResponseIsNoRM001,
            CMMCLevel2IssueTypeResponseIsNoRM002,
            CMMCLevel2IssueTypeResponseIsNoRM004,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedRM001,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedRM002,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedRM004,
            CMMCLevel2IssueTypeResponseIsNoCA001,
            CMMCLevel2IssueTypeResponseIsNoCA002,
            CMMCLevel2IssueTypeResponseIsNoCA003,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedCA001,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedCA002,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedCA003,
            CMMCLevel2IssueTypeResponseIsNoSC001,
            CMMCLevel2IssueTypeResponseIsNoSC002,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC001,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC002,
            CMMCLevel2IssueTypeResponseIsNoSI009,
            CMMCLevel2IssueTypeResponseIsNoSI012,
            CMMCLevel2IssueTypeResponseIsNoSI013,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSI009,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSI012,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSI013,
            /// <summary>
            /// These 22 members carry no control code and sit at values 112 through 133.
            /// UnsupportedOs is 112 and SecurityInternalVulMedium is 133. Values still follow plain
            /// line order, so the code-named members before them fix where this run starts.
            /// </summary>
            CMMCLevel2IssueTypeUnsupportedOs,
            CMMCLevel2IssueTypeTooManyDomainAdmins,
            CMMCLevel2IssueTypeInsecureListeningPorts,
            CMMCLevel2IssueTypeDHCPErrors,
            CMMCLevel2IssueTypeDiskSpace,
            CMMCLevel2IssueTypeOSExtendedSupport,
            CMMCLevel2IssueTypeFewSecurityPatches,
            CMMCLevel2IssueTypeLotsSecurityPatches,
            CMMCLevel2IssueTypeUnsupportedOffice,
            CMMCLevel2IssueTypePasswordComplexityNotEnabled,
            CMMCLevel2IssueTypeScreenLockoutTurnedOff,
            CMMCLevel2IssueTypeScreenLockoutTooLong,
            CMMCLevel2IssueTypePasswordHistoryNotEnforced,
            CMMCLevel2IssueTypePasswordHistorySixPasswords,
            CMMCLevel2IssueTypePasswordLength,
            CMMCLevel2IssueTypePasswordAge,
            CMMCLevel2IssueTypeAccountLockoutDisabled,
            CMMCLevel2IssueTypeInconsistentPasswordPolicy,
            /// <summary>
            /// The four vulnerability members split external from internal and critical from
            /// medium. Their values are 130 to 133 in line order, not by severity.
            /// </summary>
            CMMCLevel2IssueTypeSecurityExternalVulCritical,
            CMMCLevel2IssueTypeSecurityExternalVulMedium,
            CMMCLevel2IssueTypeSecurityInternalVulCritical,
            CMMCLevel2IssueTypeSecurityInternalVulMedium,
            /// <summary>
            /// This run of 45 NoCCWResponseIsNo members, values 134 to 178, uses the same codes as
            /// the planned run that follows. The order is not sorted by code number: AC022 is 134,
            /// AC016 is 135 and AC010 is 136. Many of these codes also appear as ResponseIsNo
            /// members in CMMCLevel3IssueType, which is a separate enum with its own numbering.
            /// </summary>
            CMMCLevel2IssueTypeNoCCWResponseIsNoAC022,
            CMMCLevel2IssueTypeNoCCWResponseIsNoAC016,
            CMMCLevel2IssueTypeNoCCWResponseIsNoAC010,
            CMMCLevel2IssueTypeNoCCWResponseIsNoAC011,
            CMMCLevel2IssueTypeNoCCWResponseIsNoAC012,
            CMMCLevel2IssueTypeNoCCWResponseIsNoAC013,
            CMMCLevel2IssueTypeNoCCWResponseIsNoAC017,
            CMMCLevel2IssueTypeNoCCWResponseIsNoAC021,
            CMMCLevel2IssueTypeNoCCWResponseIsNoAU002,
            CMMCLevel2IssueTypeNoCCWResponseIsNoAU003,
            CMMCLevel2IssueTypeNoCCWResponseIsNoAU007,
            CMMCLevel2IssueTypeNoCCWResponseIsNoAU008,
            CMMCLevel2IssueTypeNoCCWResponseIsNoAU010,
            CMMCLevel2IssueTypeNoCCWResponseIsNoAU011,
            CMMCLevel2IssueTypeNoCCWResponseIsNoAT002,
            CMMCLevel2IssueTypeNoCCWResponseIsNoCM007,
            CMMCLevel2IssueTypeNoCCWResponseIsNoCM008,
            CMMCLevel2IssueTypeNoCCWResponseIsNoCM009,
            CMMCLevel2IssueTypeNoCCWResponseIsNoIA008,
            CMMCLevel2IssueTypeNoCCWResponseIsNoIA009,
            CMMCLevel2IssueTypeNoCCWResponseIsNoIA010,
            CMMCLevel2IssueTypeNoCCWResponseIsNoIA011,
            CMMCLevel2IssueTypeNoCCWResponseIsNoIR005,
            CMMCLevel2IssueTypeNoCCWResponseIsNoIR007,
            CMMCLevel2IssueTypeNoCCWResponseIsNoMA005,
            CMMCLevel2IssueTypeNoCCWResponseIsNoMA006,
            CMMCLevel2IssueTypeNoCCWResponseIsNoMP004,
            CMMCLevel2IssueTypeNoCCWResponseIsNoMP005,
            CMMCLevel2IssueTypeNoCCWResponseIsNoMP007,
            CMMCLevel2IssueTypeNoCCWResponseIsNoMP008,
            CMMCLevel2IssueTypeNoCCWResponseIsNoPE006,
            CMMCLevel2IssueTypeNoCCWResponseIsNoCA004,
            CMMCLevel2IssueTypeNoCCWResponseIsNoSC003,
            CMMCLevel2IssueTypeNoCCWResponseIsNoSC004,
            CMMCLevel2IssueTypeNoCCWResponseIsNoSC005,
            CMMCLevel2IssueTypeNoCCWResponseIsNoSC006,
            CMMCLevel2IssueTypeNoCCWResponseIsNoSC007,
            CMMCLevel2IssueTypeNoCCWResponseIsNoSC008,
            CMMCLevel2IssueTypeNoCCWResponseIsNoSC009,
            CMMCLevel2IssueTypeNoCCWResponseIsNoSC010,
            CMMCLevel2IssueTypeNoCCWResponseIsNoSC011,
            CMMCLevel2IssueTypeNoCCWResponseIsNoSC012,
            CMMCLevel2IssueTypeNoCCWResponseIsNoSC013,
            CMMCLevel2IssueTypeNoCCWResponseIsNoSC014,
            CMMCLevel2IssueTypeNoCCWResponseIsNoSC015,
            /// <summary>
            /// This planned run mirrors the run above code for code and in the same order, so each
            /// member here is exactly 45 higher than its NoCCWResponseIsNo twin. For example, AC022
            /// is 134 above and 179 here, and SC015 is 178 above and 223 here. Changing the length
            /// of one run without the other breaks that fixed offset.
            /// </summary>
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC022,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC016,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC010,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC011,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC012,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC013,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC017,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC021,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU002,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU003,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU007,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU008,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU010,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU011,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedAT002,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedCM007,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedCM008,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedCM009,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA008,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA009,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA010,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA011,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedIR005,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedIR007,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedMA005,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedMA006,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedMP004,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedMP005,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedMP007,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedMP008,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedPE006,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedCA004,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC003,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC004,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC005,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC006,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC007,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC008,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC009,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC010,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC011,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC012,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC013,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC014,
            CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC015,

            /// <summary>
            /// The blank line above does not reset or skip numbering, so this member is 224, one
            /// past SC015's 223. These six NoCCWResponseIsYes members end in a suffix after a
            /// letter D, and they run to 229 at the end of the enum.
            /// </summary>
            CMMCLevel2IssueTypeNoCCWResponseIsYesIA008DPartial,
            CMMCLevel2IssueTypeNoCCWResponseIsYesIA008DNeither,
            /// <summary>
            /// SC003 has four variants here, Partial, NotFipsValidated, NoCrypto and None, with
            /// values 226 to 229. IA008 has only Partial and Neither, at 224 and 225.
            /// </summary>
            CMMCLevel2IssueTypeNoCCWResponseIsYesSC003DPartial,
            CMMCLevel2IssueTypeNoCCWResponseIsYesSC003DNotFipsValidated,
            CMMCLevel2IssueTypeNoCCWResponseIsYesSC003DNoCrypto,
            CMMCLevel2IssueTypeNoCCWResponseIsYesSC003DNone
        }
        /// <summary>
        /// The enum has 123 members numbered 0 to 122 and follows the same layout as
        /// CMMCLevel2IssueType, but its values are unrelated. AC010 is 2 here, while the similarly
        /// coded Level 2 member NoCCWResponseIsNoAC010 is 136. Any conversion between the two enums
        /// must go by name or an explicit mapping, never by numeric value.
        /// </summary>
        public enum CMMCLevel3IssueType
        {
            /// <summary>
            /// None is 0 here too, so the default value of this type reads as no issue, and
            /// NoControlRequirements follows at 1.
            /// </summary>
            None,
            NoControlRequirements,
            /// <summary>
            /// The AC codes are listed in ascending order in this enum (010, 011, 012, 013, 016,
            /// 017, 021, 022). This differs from the Level 2 order that starts with AC022. Their
            /// values run from 2 to 9, and the planned twins run from 10 to 17.
            /// </summary>
            CMMCLevel3IssueTypeResponseIsNoAC010,
            CMMCLevel3IssueTypeResponseIsNoAC011,
            CMMCLevel3IssueTypeResponseIsNoAC012,
            CMMCLevel3IssueTypeResponseIsNoAC013,
            CMMCLevel3IssueTypeResponseIsNoAC016,
            CMMCLevel3IssueTypeResponseIsNoAC017,
            CMMCLevel3IssueTypeResponseIsNoAC021,
            CMMCLevel3IssueTypeResponseIsNoAC022,
            /// <summary>
            /// Each planned member sits eight places after its ResponseIsNo twin in the AC group,
            /// because that group holds eight codes. For example, AC010 is 2 and its planned twin
            /// is 10.
            /// </summary>
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC010,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC011,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC012,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC013,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC016,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC017,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC021,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC022,
            /// <summary>
            /// Single-code groups such as AM, AT, PE, RE and SA put the two members side by side.
            /// AM001 is 18 and its planned twin is 19.
            /// </summary>
            CMMCLevel3IssueTypeResponseIsNoAM001,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAM001,
            CMMCLevel3IssueTypeResponseIsNoAU002,
            CMMCLevel3IssueTypeResponseIsNoAU003,
            CMMCLevel3IssueTypeResponseIsNoAU006,
            CMMCLevel3IssueTypeResponseIsNoAU007,
            CMMCLevel3IssueTypeResponseIsNoAU008,
            CMMCLevel3IssueTypeResponseIsNoAU010,
            CMMCLevel3IssueTypeResponseIsNoAU011,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU002,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU003,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU006,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU007,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU008,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU010,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU011,
            CMMCLevel3IssueTypeResponseIsNoAT002,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedAT002,
            CMMCLevel3IssueTypeResponseIsNoCM007,
            CMMCLevel3IssueTypeResponseIsNoCM008,
            CMMCLevel3IssueTypeResponseIsNoCM009,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedCM007,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedCM008,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedCM009,
            CMMCLevel3IssueTypeResponseIsNoIA008,
            CMMCLevel3IssueTypeResponseIsNoIA009,
            CMMCLevel3IssueTypeResponseIsNoIA010,
            CMMCLevel3IssueTypeResponseIsNoIA011,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedIA008,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedIA009,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedIA010,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedIA011,
            CMMCLevel3IssueTypeResponseIsNoIR005,
            CMMCLevel3IssueTypeResponseIsNoIR007,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedIR005,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedIR007,
            CMMCLevel3IssueTypeResponseIsNoMA005,
            CMMCLevel3IssueTypeResponseIsNoMA006,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedMA005,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedMA006,
            CMMCLevel3IssueTypeResponseIsNoMP004,
            CMMCLevel3IssueTypeResponseIsNoMP005,
            CMMCLevel3IssueTypeResponseIsNoMP007,
            CMMCLevel3IssueTypeResponseIsNoMP008,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedMP004,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedMP005,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedMP007,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedMP008,
            CMMCLevel3IssueTypeResponseIsNoPE006,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedPE006,
            CMMCLevel3IssueTypeResponseIsNoRE003,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedRE003,
            CMMCLevel3IssueTypeResponseIsNoRM003,
            CMMCLevel3IssueTypeResponseIsNoRM005,
            CMMCLevel3IssueTypeResponseIsNoRM006,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedRM003,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedRM005,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedRM006,
            CMMCLevel3IssueTypeResponseIsNoCA004,
            CMMCLevel3IssueTypeResponseIsNoCA005,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedCA004,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedCA005,
            /// <summary>
            /// SA001, at 78 and 79, is among the codes that appear only in this enum. AM001, AU006,
            /// RE003, RM003, RM005, RM006, CA005, SC018, SC019 and SI014 through SI016 are others.
            /// </summary>
            CMMCLevel3IssueTypeResponseIsNoSA001,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSA001,
            CMMCLevel3IssueTypeResponseIsNoSC003,
            CMMCLevel3IssueTypeResponseIsNoSC004,
            CMMCLevel3IssueTypeResponseIsNoSC005,
            CMMCLevel3IssueTypeResponseIsNoSC006,
            CMMCLevel3IssueTypeResponseIsNoSC007,
            CMMCLevel3IssueTypeResponseIsNoSC008,
            CMMCLevel3IssueTypeResponseIsNoSC009,
            CMMCLevel3IssueTypeResponseIsNoSC010,
            CMMCLevel3IssueTypeResponseIsNoSC011,
            CMMCLevel3IssueTypeResponseIsNoSC012,
            CMMCLevel3IssueTypeResponseIsNoSC013,
            CMMCLevel3IssueTypeResponseIsNoSC014,
            CMMCLevel3IssueTypeResponseIsNoSC015,
            /// <summary>
            /// SC018 and SC019 close the 15-member SC ResponseIsNo run at 95 and 96. The planned
            /// run then repeats all 15 codes from 97, so SC003 is 82 and its planned twin is 97.
            /// </summary>
            CMMCLevel3IssueTypeResponseIsNoSC018,
            CMMCLevel3IssueTypeResponseIsNoSC019,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC003,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC004,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC005,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC006,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC007,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC008,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC009,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC010,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC011,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC012,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC013,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC014,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC015,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC018,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC019,
            CMMCLevel3IssueTypeResponseIsNoSI014,
            CMMCLevel3IssueTypeResponseIsNoSI015,
            CMMCLevel3IssueTypeResponseIsNoSI016,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSI014,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSI015,
            CMMCLevel3IssueTypeNoCCWResponseIsPlannedSI016,
            /// <summary>
            /// The two code-free findings come after the last SI group, at 118 and 119. They are
            /// the only members of this enum whose names carry neither a code nor a response word.
            /// </summary>
            CMMCLevel3IssueTypeInsecureWifi,
            CMMCLevel3IssueTypeLeakedProtocols,

            /// <summary>
            /// The blank line above does not affect numbering, so this member is 120. Unlike the
            /// Level 2 equivalents, these names carry ResponseIsYes without NoCCW.
            /// </summary>
            CMMCLevel3IssueTypeResponseIsYesIA008DPartial,
            CMMCLevel3IssueTypeResponseIsYesIA008DNeither,
            /// <summary>
            /// SC003 has only a Partial variant here, at 122, while Level 2 has four SC003
            /// variants. A member appended after it would take 123 without disturbing existing
            /// values.
            /// </summary>
            CMMCLevel3IssueTypeResponseIsYesSC003DPartial
        }
    }
}
