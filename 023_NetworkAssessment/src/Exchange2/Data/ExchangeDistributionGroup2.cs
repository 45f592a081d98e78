/*
 * Holds one distribution group: its attribute name-value pairs in a sorted dictionary and a list
 * of its members.
 */
using System.Collections.Generic;

namespace NetworkAssessment.Exchange2.Data
{
    public class ExchangeDistributionGroup2
    {
        public SortedDictionary<string, string> groupDictionary = new SortedDictionary<string, string>();
        public List<ExchangeDistributionGroupMember> memberList = new List<ExchangeDistributionGroupMember>();
    }
}
