/*
 * Represents a group member by display name and primary SMTP address, and orders members by their
 * lowercased address, falling back to the display name when the address is empty.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Exchange2.Data
{
    public class ExchangeDistributionGroupMember
    {
        public string displayName = "";
        public string primarySmtpAddress = "";
    }

    class ExchangeDistributionGroupMemberComparer : IComparer<ExchangeDistributionGroupMember>
    {
        #region IComparer<ExchangeDistributionGroupMember> Members

        public int Compare(ExchangeDistributionGroupMember x, ExchangeDistributionGroupMember y)
        {
            try
            {
                string xString = x.primarySmtpAddress.ToLower();
                string yString = y.primarySmtpAddress.ToLower();

                // The fallback name is not lowercased, so a member with no address and the name
                // "Alice" is compared as "Alice" against another member's "b@x".
                if (xString == "") xString = x.displayName;
                if (yString == "") yString = y.displayName;

                return string.Compare(xString, yString);
            }
            catch
            {
            }

            return 0;
        }

        #endregion
    }
}
