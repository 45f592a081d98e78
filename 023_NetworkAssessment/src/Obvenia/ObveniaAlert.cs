/*
 * Maps one alert JSON object onto typed properties, with the JSON key unit feeding ThresholdUnit.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using NetworkAssessment.Util;

namespace NetworkAssessment.Obvenia
{
    public class ObveniaAlert
    {
        public string Type { get; set; }
        public int Threshold { get; set; }
        public string ThresholdUnit { get; set; }
        public DateTime DateTriggered { get; set; }
        public DateTime DateSent { get; set; }

        public ObveniaAlert() { }
        public ObveniaAlert(JToken jt)
        {
            Type = JsonHelper.GetString(jt, "type");
            Threshold = JsonHelper.GetInt(jt, "threshold");
            ThresholdUnit = JsonHelper.GetString(jt, "unit");
            // These dates go through JsonHelper.GetDateTime into non-nullable fields, unlike the
            // nullable Unix-second timestamps of agents and assets.
            DateTriggered = JsonHelper.GetDateTime(jt, "dateTriggered");
            DateSent = JsonHelper.GetDateTime(jt, "dateSent");
        }
    }
}
