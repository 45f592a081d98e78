using System.Collections.Generic;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.ComplianceManagerGRC {
    /// <summary>
    /// Used to store bunch of variables that gets created for the cm v2 Standards Assessment
    /// If the variable is needed in a helper class or a Parser, it will be stored here instead of
    /// cluttering the main report code. 
    /// </summary>
    public class CM2StandardsAssessmentVariables {
        public IReportStyle _reportStyle;
        public Standard standard;
        public string reportName;
        public string reportAssessment;
        public string moduleName;
        public string iso;
        public string standardName;
        public List<AssessmentControlItem> controls;
        public List<AssessmentRequirementsItem> requirements;
        public List<AssessmentControlItem> internalControls;
        public POAM poam;
        public List<CM2StandardsAssessment.MappedTechIssue> controlMapping;

        public CM2StandardsAssessmentVariables(string category, Standard standard, string iso) {
            this.standard = standard;
            standardName = standard.IfStandardNameEqualsVariantGetStandardNameElseGetStandardNameHyphenVariant();
            reportName = standardName + " " + IL8NHelper._getstring(category, "S1", "Assessment");
            reportAssessment = standard.Name;
            moduleName = category;
            this.iso = iso;
        }
    }
}
