using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace ReportScansResolver.Model
{
    /// <summary>
    /// Which labeled scans a report uses, from its job's UseLabels and LabelSetting (a JSON list
    /// of labels; "/%all%/" means every label).
    /// </summary>
    public class LabelSetting
    {
        public bool UseLabels = false;
        public bool AllLabels = false;
        public List<string> Labels = new List<string>();

        public static LabelSetting CreateFromXMLNode(XElement root)
        {
            LabelSetting s = new LabelSetting();
            s.UseLabels = ((string)root.Element("UseLabels") ?? "").Trim().ToUpper() == "TRUE";
            string json = ((string)root.Element("LabelSetting") ?? "").Trim();
            if (s.UseLabels && json != "" && json != "[]")
            {
                s.Labels = JsonConvert.DeserializeObject<string[]>(json).ToList();
                s.AllLabels = s.Labels.Contains("/%all%/");
            }
            return s;
        }

        /// <summary>A file is wanted when labels are off (only unlabeled files), on for all, or its label is listed.</summary>
        public bool Wants(string label)
        {
            if (!UseLabels) return string.IsNullOrEmpty(label);
            return AllLabels || Labels.Contains(label ?? "");
        }
    }
}
