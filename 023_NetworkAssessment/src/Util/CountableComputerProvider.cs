/*
 * Builds one list of computers to count from on-premises assessment data and Azure AD device data.
 * Each active on-prem computer is labelled by whether it has a domain. The merge then relabels any
 * computer that is also among the Azure AD devices and drops that device from the Azure list, so a
 * matched machine appears once, as its on-prem object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Util
{
    public static class CountableComputerProvider
    {
        public static List<Computer> GetCountableComputers(AssessmentData ad, CloudData azureAdData)
        {
            var aadComputers = new List<Computer>();

            if (azureAdData != null)
            {
                aadComputers = azureAdData.GetAllDevices();
            }

            var onPremComputers = ad != null ? ad.GetActiveComputers(0) : new List<Computer>();
            // A DomainId above zero means On-Prem; zero or below means Local Computer.
            onPremComputers.ForEach(b => b.Source = b.DomainId > 0 ? "On-Prem" : "Local Computer");

            return MergeComputersWithAzureDevices(onPremComputers, aadComputers);
        }

        private static List<Computer> MergeComputersWithAzureDevices(List<Computer> onPremComputers, List<Computer> adComputers)
        {
            List<Computer> computersList = new List<Computer>();

            if (onPremComputers == null)
            {
                return computersList;
            }
            if (adComputers == null)
            {
                return onPremComputers;
            }

            foreach (var computer in onPremComputers)
            {
                // Matching uses the list's default equality for Computer, and the removal changes
                // the device list that was passed in.
                if (adComputers.Contains(computer))
                {
                    computer.Source = "Azure AD";
                    adComputers.Remove(computer);
                }
            }

            // Unmatched Azure devices come first in the result, then all on-prem computers.
            computersList.AddRange(adComputers);
            computersList.AddRange(onPremComputers);
            return computersList;
        }

    }
}
