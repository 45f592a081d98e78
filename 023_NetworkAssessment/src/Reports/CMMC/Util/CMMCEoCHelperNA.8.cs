/*
 * Holds the static lookup tables and shared Word formatting objects that the Evidence of CMMC
 * Compliance helper draws on while building its report. A CMMC topic ID such as "IA008" resolves
 * in two ways: to the name of its report section as a plain string, and to a typed issue value in
 * one of three level-specific dictionaries, so a caller finds the level by checking which of those
 * dictionaries holds the ID. Localized text and Independentsoft Word objects are built once, when
 * the class is first used, and every caller then shares the same instances. All of the data is
 * static fields, with no methods.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using static NetworkAssessment.Issue;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.CMMC.Util
{
    public partial class CMMCEoCHelperNA
    {
        #region IA008 strings
        /// <summary>
        /// Localized sentence tied to topic IA008 stating that MFA is missing for remote,
        /// privileged and non-privileged users alike. It is fetched through IL8NHelper._getstring
        /// with the section name, key S1285 and the English wording, but only once, during static
        /// initialization. A language change made later in the same process does not reach this
        /// field, so code that needs the current language has to call _getstring again.
        /// </summary>
        public static string replaceNeitherTextIA008 = IL8NHelper._getstring("Evidence of CMMC Compliance", "S1285", "MFA is not implemented for remote, privileged, and non-privileged users.");
        #endregion

        #region dictionaries
        /// <summary>
        /// Shared list of string pairs that starts empty. Because it is static, anything added
        /// stays for the life of the process and is seen by every later report built in it. A list
        /// of KeyValuePair, unlike a dictionary, accepts the same key twice, so callers that need a
        /// fresh or unique set have to clear or check it themselves. List&lt;T&gt; has no locking,
        /// so two reports filling it at the same time would need outside synchronization.
        /// </summary>
        public static List<KeyValuePair<string, string>> subsections = new List<KeyValuePair<string, string>>();

        /*
         * Mapping of CMMC TOPIC IDs to their corresponding report section strings within Word document
         */
        public static Dictionary<string, string> cmmcTopicIdsAndIssueTypeStringsDict = new Dictionary<string, string>()
            {
                // CMMC Level 1
                { "AC001", "CMMCLevel1IssueTypeResponseIsNoAC001" },
                { "AC004", "CMMCLevel1IssueTypeResponseIsNoAC004" },
                { "AC018", "CMMCLevel1IssueTypeResponseIsNoAC018" },
                { "AC019", "CMMCLevel1IssueTypeResponseIsNoAC019" },
                { "IA001", "CMMCLevel1IssueTypeResponseIsNoIA001" },
                { "IA002", "CMMCLevel1IssueTypeResponseIsNoIA002" },
                { "MP006", "CMMCLevel1IssueTypeResponseIsNoMP006" },
                { "PE001", "CMMCLevel1IssueTypeResponseIsNoPE001" },
                { "PE002", "CMMCLevel1IssueTypeResponseIsNoPE002" },
                { "PE003", "CMMCLevel1IssueTypeResponseIsNoPE003" },
                { "PE004", "CMMCLevel1IssueTypeResponseIsNoPE004" },
                { "SC016", "CMMCLevel1IssueTypeResponseIsNoSC016" },
                { "SC017", "CMMCLevel1IssueTypeResponseIsNoSC017" },
                { "SI008", "CMMCLevel1IssueTypeResponseIsNoSI008" },
                { "SI010", "CMMCLevel1IssueTypeResponseIsNoSI010" },
                { "SI011", "CMMCLevel1IssueTypeResponseIsNoSI011" },
                { "SI017", "CMMCLevel1IssueTypeResponseIsNoSI017" },
                // CMMC Level 2
                { "AC002", "CMMCLevel2IssueTypeResponseIsNoAC002" },
                { "AC003", "CMMCLevel2IssueTypeResponseIsNoAC003" },
                { "AC005", "CMMCLevel2IssueTypeResponseIsNoAC005" },
                { "AC006", "CMMCLevel2IssueTypeResponseIsNoAC006" },
                { "AC007", "CMMCLevel2IssueTypeResponseIsNoAC007" },
                { "AC008", "CMMCLevel2IssueTypeResponseIsNoAC008" },
                { "AC009", "CMMCLevel2IssueTypeResponseIsNoAC009" },
                { "AC014", "CMMCLevel2IssueTypeResponseIsNoAC014" },
                { "AC015", "CMMCLevel2IssueTypeResponseIsNoAC015" },
                { "AC020", "CMMCLevel2IssueTypeResponseIsNoAC020" },
                { "AU001", "CMMCLevel2IssueTypeResponseIsNoAU001" },
                { "AU004", "CMMCLevel2IssueTypeResponseIsNoAU004" },
                { "AU005", "CMMCLevel2IssueTypeResponseIsNoAU005" },
                { "AU009", "CMMCLevel2IssueTypeResponseIsNoAU009" },
                { "AT001", "CMMCLevel2IssueTypeResponseIsNoAU001" },
                { "AT003", "CMMCLevel2IssueTypeResponseIsNoAT003" },
                { "CM001", "CMMCLevel2IssueTypeResponseIsNoCM001" },
                { "CM002", "CMMCLevel2IssueTypeResponseIsNoCM002" },
                { "CM003", "CMMCLevel2IssueTypeResponseIsNoCM003" },
                { "CM004", "CMMCLevel2IssueTypeResponseIsNoCM004" },
                { "CM005", "CMMCLevel2IssueTypeResponseIsNoCM005" },
                { "CM006", "CMMCLevel2IssueTypeResponseIsNoCM006" },
                { "IA003", "CMMCLevel2IssueTypeResponseIsNoIA003" },
                { "IA004", "CMMCLevel2IssueTypeResponseIsNoIA004" },
                { "IA005", "CMMCLevel2IssueTypeResponseIsNoIA005" },
                { "IA006", "CMMCLevel2IssueTypeResponseIsNoIA006" },
                { "IA007", "CMMCLevel2IssueTypeResponseIsNoIA007" },
                { "IR001", "CMMCLevel2IssueTypeResponseIsNoIR001" },
                { "IR002", "CMMCLevel2IssueTypeResponseIsNoIR002" },
                { "IR003", "CMMCLevel2IssueTypeResponseIsNoIR003" },
                { "IR004", "CMMCLevel2IssueTypeResponseIsNoIR004" },
                { "IR006", "CMMCLevel2IssueTypeResponseIsNoIR006" },
                { "MA001", "CMMCLevel2IssueTypeResponseIsNoMA001" },
                { "MA002", "CMMCLevel2IssueTypeResponseIsNoMA002" },
                { "MA003", "CMMCLevel2IssueTypeResponseIsNoMA003" },
                { "MA004", "CMMCLevel2IssueTypeResponseIsNoMA004" },
                { "MP001", "CMMCLevel2IssueTypeResponseIsNoMP001" },
                { "MP002", "CMMCLevel2IssueTypeResponseIsNoMP002" },
                { "MP003", "CMMCLevel2IssueTypeResponseIsNoMP003" },
                { "PS001", "CMMCLevel2IssueTypeResponseIsNoPS001" },
                { "PS002", "CMMCLevel2IssueTypeResponseIsNoPS002" },
                { "PE005", "CMMCLevel2IssueTypeResponseIsNoPE005" },
                { "RE001", "CMMCLevel2IssueTypeResponseIsNoRE001" },
                { "RE002", "CMMCLevel2IssueTypeResponseIsNoRE002" },
                { "RM001", "CMMCLevel2IssueTypeResponseIsNoRM001" },
                { "RM002", "CMMCLevel2IssueTypeResponseIsNoRM002" },
                { "RM004", "CMMCLevel2IssueTypeResponseIsNoRM004" },
                { "CA001", "CMMCLevel2IssueTypeResponseIsNoCA001" },
                { "CA002", "CMMCLevel2IssueTypeResponseIsNoCA002" },
                { "CA003", "CMMCLevel2IssueTypeResponseIsNoCA003" },
                { "SC001", "CMMCLevel2IssueTypeResponseIsNoSC001" },
                { "SC002", "CMMCLevel2IssueTypeResponseIsNoSC002" },
                { "SI009", "CMMCLevel2IssueTypeResponseIsNoSI009" },
                { "SI012", "CMMCLevel2IssueTypeResponseIsNoSI012" },
                { "SI013", "CMMCLevel2IssueTypeResponseIsNoSI013" },
                // CMMC Level 3
                { "AC010", "CMMCLevel3IssueTypeResponseIsNoAC010" },
                { "AC011", "CMMCLevel3IssueTypeResponseIsNoAC011" },
                { "AC012", "CMMCLevel3IssueTypeResponseIsNoAC012" },
                { "AC013", "CMMCLevel3IssueTypeResponseIsNoAC013" },
                { "AC016", "CMMCLevel3IssueTypeResponseIsNoAC016" },
                { "AC017", "CMMCLevel3IssueTypeResponseIsNoAC017" },
                { "AC021", "CMMCLevel3IssueTypeResponseIsNoAC021" },
                { "AC022", "CMMCLevel3IssueTypeResponseIsNoAC022" },
                { "AU002", "CMMCLevel3IssueTypeResponseIsNoAU002" },
                { "AU003", "CMMCLevel3IssueTypeResponseIsNoAU003" },
                { "AU007", "CMMCLevel3IssueTypeResponseIsNoAU007" },
                { "AU008", "CMMCLevel3IssueTypeResponseIsNoAU008" },
                { "AU010", "CMMCLevel3IssueTypeResponseIsNoAU010" },
                { "AU011", "CMMCLevel3IssueTypeResponseIsNoAU011" },
                { "AT002", "CMMCLevel3IssueTypeResponseIsNoAT002" },
                { "CM007", "CMMCLevel3IssueTypeResponseIsNoCM007" },
                { "CM008", "CMMCLevel3IssueTypeResponseIsNoCM008" },
                { "CM009", "CMMCLevel3IssueTypeResponseIsNoCM009" },
                { "IA008", "CMMCLevel3IssueTypeResponseIsNoIA008" },
                { "IA009", "CMMCLevel3IssueTypeResponseIsNoIA009" },
                { "IA010", "CMMCLevel3IssueTypeResponseIsNoIA010" },
                { "IA011", "CMMCLevel3IssueTypeResponseIsNoIA011" },
                { "IR005", "CMMCLevel3IssueTypeResponseIsNoIR005" },
                { "IR007", "CMMCLevel3IssueTypeResponseIsNoIR007" },
                { "MA005", "CMMCLevel3IssueTypeResponseIsNoMA005" },
                { "MA006", "CMMCLevel3IssueTypeResponseIsNoMA006" },
                { "MP004", "CMMCLevel3IssueTypeResponseIsNoMP004" },
                { "MP005", "CMMCLevel3IssueTypeResponseIsNoMP005" },
                { "MP007", "CMMCLevel3IssueTypeResponseIsNoMP007" },
                { "MP008", "CMMCLevel3IssueTypeResponseIsNoMP008" },
                { "PE006", "CMMCLevel3IssueTypeResponseIsNoPE006" },
                { "CA004", "CMMCLevel3IssueTypeResponseIsNoCA004" },
                { "AM001", "CMMCLevel3IssueTypeResponseIsNoAM001" },
                { "AU006", "CMMCLevel3IssueTypeResponseIsNoAU006" },
                { "CA005", "CMMCLevel3IssueTypeResponseIsNoCA005" },
                { "RE003", "CMMCLevel3IssueTypeResponseIsNoRE003" },
                { "RM003", "CMMCLevel3IssueTypeResponseIsNoRM003" },
                { "RM005", "CMMCLevel3IssueTypeResponseIsNoRM005" },
                { "RM006", "CMMCLevel3IssueTypeResponseIsNoRM006" },
                { "SA001", "CMMCLevel3IssueTypeResponseIsNoSA001" },
                { "SC003", "CMMCLevel3IssueTypeResponseIsNoSC003" },
                { "SC004", "CMMCLevel3IssueTypeResponseIsNoSC004" },
                { "SC005", "CMMCLevel3IssueTypeResponseIsNoSC005" },
                { "SC006", "CMMCLevel3IssueTypeResponseIsNoSC006" },
                { "SC007", "CMMCLevel3IssueTypeResponseIsNoSC007" },
                { "SC008", "CMMCLevel3IssueTypeResponseIsNoSC008" },
                { "SC009", "CMMCLevel3IssueTypeResponseIsNoSC009" },
                { "SC010", "CMMCLevel3IssueTypeResponseIsNoSC010" },
                { "SC011", "CMMCLevel3IssueTypeResponseIsNoSC011" },
                { "SC012", "CMMCLevel3IssueTypeResponseIsNoSC012" },
                { "SC013", "CMMCLevel3IssueTypeResponseIsNoSC013" },
                { "SC014", "CMMCLevel3IssueTypeResponseIsNoSC014" },
                { "SC015", "CMMCLevel3IssueTypeResponseIsNoSC015" },
                { "SC018", "CMMCLevel3IssueTypeResponseIsNoSC018" },
                { "SC019", "CMMCLevel3IssueTypeResponseIsNoSC019" },
                { "SI015", "CMMCLevel3IssueTypeResponseIsNoSI015" },
                { "SI016", "CMMCLevel3IssueTypeResponseIsNoSI016" },
                { "SI014", "CMMCLevel3IssueTypeResponseIsNoSI014" },
            };

        /*
         * Mapping of CMMC TOPIC IDs to their corresponding CMMC Issue Types
         */
        public static Dictionary<string, CMMCLevel1IssueType> cmmcTopicIdsAndIssueTypesDictL1 = new Dictionary<string, CMMCLevel1IssueType>()
        {
            { "AC001", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC001 },
            { "AC004", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC004 },
            { "AC018", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC018 },
            { "AC019", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC019 },
            { "IA001", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoIA001 },
            { "IA002", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoIA002 },
            { "MP006", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoMP006 },
            { "PE001", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE001 },
            { "PE002", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE002 },
            { "PE003", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE003 },
            { "PE004", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE004 },
            { "SC016", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSC016 },
            { "SC017", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSC017 },
            { "SI008", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI008 },
            { "SI010", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI010 },
            { "SI011", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI011 },
            { "SI017", CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI017 },
        };

        /// <summary>
        /// Level 2 topic IDs mapped to their CMMCLevel2IssueType values; the same IDs appear under
        /// the Level 2 heading of the string dictionary above. Together with the level 1 and level
        /// 3 tables, it lets a caller infer a topic's level from which dictionary contains it. Keys
        /// use the default case-sensitive comparer, so "ac002" or " AC002" finds nothing: the
        /// indexer throws KeyNotFoundException and TryGetValue returns false. The collection
        /// initializer calls Add for each pair, so a repeated key here would throw during first use
        /// of the class. That surfaces as a TypeInitializationException and leaves every static
        /// member of the class unusable.
        /// </summary>
        public static Dictionary<string, CMMCLevel2IssueType> cmmcTopicIdsAndIssueTypesDictL2 = new Dictionary<string, CMMCLevel2IssueType>()
        {
            { "AC002", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC002 },
            { "AC003", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC003 },
            { "AC005", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC005 },
            { "AC006", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC006 },
            { "AC007", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC007 },
            { "AC008", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC008 },
            { "AC009", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC009 },
            { "AC014", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC014 },
            { "AC015", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC015 },
            { "AC020", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC020 },
            { "AU001", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU001 },
            { "AU004", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU004 },
            { "AU005", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU005 },
            { "AU009", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU009 },
            { "AT001", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU001 },
            { "AT003", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAT003 },
            { "CM001", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM001 },
            { "CM002", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM002 },
            { "CM003", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM003 },
            { "CM004", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM004 },
            { "CM005", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM005 },
            { "CM006", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM006 },
            { "IA003", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA003 },
            { "IA004", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA004 },
            { "IA005", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA005 },
            { "IA006", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA006 },
            { "IA007", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA007 },
            { "IR001", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIR001 },
            { "IR002", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIR002 },
            { "IR003", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIR003 },
            { "IR004", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIR004 },
            { "IR006", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIR006 },
            { "MA001", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA001 },
            { "MA002", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA002 },
            { "MA003", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA003 },
            { "MA004", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA004 },
            { "MP001", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMP001 },
            { "MP002", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMP002 },
            { "MP003", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMP003 },
            { "PS001", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoPS001 },
            { "PS002", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoPS002 },
            { "PE005", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoPE005 },
            { "RE001", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRE001 },
            { "RE002", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRE002 },
            { "RM001", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRM001 },
            { "RM002", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRM002 },
            { "RM004", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRM004 },
            { "CA001", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCA001 },
            { "CA002", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCA002 },
            { "CA003", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCA003 },
            { "SC001", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSC001 },
            { "SC002", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSC002 },
            { "SI009", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSI009 },
            { "SI012", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSI012 },
            { "SI013", CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSI013 },
        };

        /// <summary>
        /// Level 3 topic IDs mapped to CMMCLevel3IssueType values, following the same key rules as
        /// the level 2 table. For example, "IA008" is not a key of the level 1 or level 2
        /// dictionaries, so a lookup there fails, while here it yields
        /// CMMCLevel3IssueTypeResponseIsNoIA008. The string dictionary gives
        /// "CMMCLevel3IssueTypeResponseIsNoIA008" for the same ID, spelled exactly like the enum
        /// member's name. Keep both tables in step when a topic is added, moved to another level or
        /// renamed.
        /// </summary>
        public static Dictionary<string, CMMCLevel3IssueType> cmmcTopicIdsAndIssueTypesDictL3 = new Dictionary<string, CMMCLevel3IssueType>()
        {
            { "AC010", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC010 },
            { "AC011", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC011 },
            { "AC012", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC012 },
            { "AC013", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC013 },
            { "AC016", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC016 },
            { "AC017", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC017 },
            { "AC021", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC021 },
            { "AC022", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC022 },
            { "AU002", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU002 },
            { "AU003", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU003 },
            { "AU007", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU007 },
            { "AU008", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU008 },
            { "AU010", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU010 },
            { "AU011", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU011 },
            { "AT002", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAT002 },
            { "CM007", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM007 },
            { "CM008", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM008 },
            { "CM009", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM009 },
            { "IA008", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA008 },
            { "IA009", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA009 },
            { "IA010", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA010 },
            { "IA011", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA011 },
            { "IR005", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIR005 },
            { "IR007", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIR007 },
            { "MA005", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMA005 },
            { "MA006", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMA006 },
            { "MP004", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP004 },
            { "MP005", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP005 },
            { "MP007", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP007 },
            { "MP008", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP008 },
            { "PE006", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoPE006 },
            { "CA004", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCA004 },
            { "AM001", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAM001 },
            { "AU006", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU006 },
            { "CA005", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCA005 },
            { "RE003", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoRE003 },
            { "RM003", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoRM003 },
            { "RM005", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoRM005 },
            { "RM006", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoRM006 },
            { "SA001", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSA001 },
            { "SC003", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC003 },
            { "SC004", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC004 },
            { "SC005", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC005 },
            { "SC006", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC006 },
            { "SC007", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC007 },
            { "SC008", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC008 },
            { "SC009", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC009 },
            { "SC010", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC010 },
            { "SC011", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC011 },
            { "SC012", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC012 },
            { "SC013", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC013 },
            { "SC014", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC014 },
            { "SC015", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC015 },
            { "SC018", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC018 },
            { "SC019", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC019 },
            { "SI015", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSI015 },
            { "SI016", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSI016 },
            { "SI014", CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSI014 },
        };
        #endregion

        /// <summary>
        /// Singular underline for questions in the CMMC answer memo.
        /// </summary>
        public static Independentsoft.Office.Word.Underline singleUnderline = new Independentsoft.Office.Word.Underline(Independentsoft.Office.Word.UnderlinePattern.Single);
        /// <summary>
        /// A Run holding only a period, built once at type initialization and shared by every
        /// caller. Since it is a single mutable object, any formatting set on it by one caller
        /// stays set for all later uses in the same process.
        /// </summary>
        public static Independentsoft.Office.Word.Run periodRun = new Independentsoft.Office.Word.Run(".");
        /// <summary>
        /// A second period run, constructed the same way as periodRun but as a separate object.
        /// Formatting applied to this instance therefore does not change periodRun, and the
        /// reverse; like the others, it is one shared object for the whole process.
        /// </summary>
        public static Independentsoft.Office.Word.Run periodRedBoldRun = new Independentsoft.Office.Word.Run(".");
        /// <summary>
        /// Run whose text is the localized word fetched with key S9999. It is created by
        /// OfficeWordAPIUtil.CreateRunColor with three false flags and the colour name "red". As
        /// with the other static fields, the text is looked up once at type initialization, and the
        /// same run object is handed to every caller.
        /// </summary>
        public static Independentsoft.Office.Word.Run redRun =
            OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("Evidence of CMMC Compliance", "S9999", "RED"), false, false, false, "red");
        /// <summary>
        /// Indicates color should be applied to runs that utilize this RunContentColor.
        /// </summary>
        public static Independentsoft.Office.Word.RunContentColor redRunContentColor =
            new Independentsoft.Office.Word.RunContentColor();
        /// <summary>
        /// Italics setting for italicized questions.
        /// </summary>
        public static Independentsoft.Office.ExtendedBoolean italicOn = Independentsoft.Office.ExtendedBoolean.True;
    }
}
