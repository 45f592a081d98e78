/*
 * Describes a compliance standard: its name, variant, revision, update time, localized purpose and
 * scope, requirements and crosswalks. It also offers checks that identify particular standards by
 * name and variant. The checks use == on strings, so a match needs exact, case-sensitive text.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public class Standard
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Variant { get; set; }
        public string Revision { get; set; }
        public DateTime Updated { get; set; }

        public PurposeClass Purpose { get; set; }
        public ScopeClass Scope { get; set; }

        public List<Requirement> Requirements { get; set; }
        public List<Crosswalk> Crosswalks { get; set; }
        public bool IsSystem { get; set; }

        /// <summary>
        /// For example, Name "CMMC 2.0" with Variant "Level 1" gives "CMMC 2.0 - Level 1". Equal
        /// name and variant give the name alone, and a null Variant gives the name followed by " -
        /// ".
        /// </summary>
        public string IfStandardNameEqualsVariantGetStandardNameElseGetStandardNameHyphenVariant()
        {
            return Name == Variant ? Name : Name + " - " + Variant;
        }
        public bool IsCmmc20Level1()
        {
            return Name == "CMMC 2.0" && Variant == "Level 1";
        }
        /// <summary>
        /// Level 2 is matched separately for name "CMMC 2.0" and, below, "CMMC 2.13", so each name
        /// needs its own check.
        /// </summary>
        public bool IsCmmc20Level2()
        {
            return Name == "CMMC 2.0" && Variant == "Level 2";
        }
        public bool IsCmmc213Level2()
        {
            return Name == "CMMC 2.13" && Variant == "Level 2";
        }

        /// <summary>
        /// Matches on Name only, so any variant qualifies. "NIST 800-171A" is a different name and
        /// does not match here.
        /// </summary>
        public bool IsNist800171()
        {
            return Name == "NIST 800-171";
        }
        public bool IsNist800171A()
        {
            return Name == "NIST 800-171A";
        }


        /// <summary>
        /// PurposeClass and ScopeClass have the same shape as LoctextWithId but are distinct types.
        /// </summary>
        public class PurposeClass
        {
            public long Id { get; set; }
            public Dictionary<string, string> LocalizedText { get; set; }
        }
        public class ScopeClass
        {
            public long Id { get; set; }
            public Dictionary<string, string> LocalizedText { get; set; }
        }
    }
}
