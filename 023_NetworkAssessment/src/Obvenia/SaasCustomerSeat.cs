using Newtonsoft.Json.Linq;
using System;
using NetworkAssessment.Util;

namespace NetworkAssessment.Obvenia
{
    /// <summary>One user seat of a protected SaaS domain.</summary>
    public class SaasCustomerSeat
    {
        public string MainId { get; set; }
        public string Name { get; set; }
        public string SeatType { get; set; }
        public string SeatState { get; set; }
        public bool Billable { get; set; }
        public DateTime DateAdded { get; set; }

        public SaasCustomerSeat() { }
        public SaasCustomerSeat(JToken jt)
        {
            MainId = JsonHelper.GetString(jt, "mainId");
            Name = JsonHelper.GetString(jt, "name");
            SeatType = JsonHelper.GetString(jt, "seatType");
            SeatState = JsonHelper.GetString(jt, "seatState") ?? "";
            Billable = JsonHelper.GetBool(jt, "billable");
            DateAdded = JsonHelper.GetDateTime(jt, "dateAdded");
        }
    }
}
