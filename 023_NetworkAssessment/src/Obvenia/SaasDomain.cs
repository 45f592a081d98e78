using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using NetworkAssessment.Util;

namespace NetworkAssessment.Obvenia
{
    /// <summary>A SaaS domain (Office 365, G Suite) protected by the backup portal, with its seats and backed-up services.</summary>
    public class SaasDomain
    {
        public string Domain { get; set; }
        /// <summary>"office365", "gsuite" or another product name in camel case.</summary>
        public string ProductType { get; set; }
        public string RetentionType { get; set; }
        public List<SaasCustomerSeat> Seats { get; set; } = new List<SaasCustomerSeat>();
        public int SeatsUsed { get; set; }
        public int ActiveServicesTotal { get; set; }
        public int ActiveServicesBackedup { get; set; }

        public SaasDomain() { }
        public SaasDomain(JToken jt)
        {
            Domain = JsonHelper.GetString(jt, "domain");
            ProductType = JsonHelper.GetString(jt, "productType");
            RetentionType = JsonHelper.GetString(jt, "retentionType");
            if (jt["seats"] is JArray seats)
                foreach (JToken seat in seats)
                    Seats.Add(new SaasCustomerSeat(seat));
            SeatsUsed = JsonHelper.GetInt(jt, "seatsUsed");
            ActiveServicesTotal = JsonHelper.GetInt(jt, "activeServicesTotal");
            ActiveServicesBackedup = JsonHelper.GetInt(jt, "activeServicesBackedup");
        }
    }
}
