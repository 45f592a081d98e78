/*
 * Lists computers missing critical patches that also pass their own inclusion test for the AD run
 * date. PopulateIssueDetail walks the ids the AD data reports, loads the base computer details for
 * each new id, filters them with Computer.Include, and keeps a deduplicated list of Computer
 * objects. When the list is non-empty, the detail gets the fixed fields plus each computer's id
 * and name.
 */
using System.Linq;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    /* Category: Patching*/
    public class MissingSecurityPatches : TELBEVANIssue
    {

        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.Patching;
        }
        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.MissingSecurityPatches;
        }
        public override int GetIssueProbability() 
        { 
            return 100;
        }
        public override int GetIssueScore() 
        { 
            return 90;
        }
        public override int GetIssueSeverity() 
        { 
            return 100;
        }
        public override string GetIssueTitle() 
        { 
            return _getstring(CATEGORY, "S21", "Missing security patches");
        }
        public override string GetIssueText() 
        { 
            return _getstring(CATEGORY, "S59","Security patches are released by vendors to address vulnerabilities and improve system security. By not installing these patches, organizations leave their systems exposed to known threats. To mitigate the risk of security breaches, organizations should implement effective patch management programs to identify, prioritize and install necessary patches, and establish policies and procedures to ensure prompt application of patches to prevent potential exploitation by attackers.");
        }
        public override string GetIssueRecommendation() 
        { 
            return "Issue Recommendation To Be Specified";
        }
        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            return data.AD != null;
        }
        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool isIncluded = false;
            var computerIdsMissingCriticalPatches = data.AD.GetComputersIdsMissingCriticalPatches();
            // Tracks the ids already kept, so a computer reported more than once is loaded and
            // added only once. List.Contains is a linear scan, so the cost grows with the square
            // of the id count.
            System.Collections.Generic.List<int> addedComputerIds = new System.Collections.Generic.List<int>();
            System.Collections.Generic.List<Computer> computersList = new System.Collections.Generic.List<Computer>();
            foreach (int computerId in computerIdsMissingCriticalPatches)
            {
                if (!addedComputerIds.Contains(computerId))
                {
                    // For ids 5, 5, 7 where 5 passes Include and 7 fails, computer 5 is loaded
                    // once and kept, the second 5 is skipped by the Contains check, and 7 is
                    // loaded and dropped.
                    Computer computer = data.AD.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                    //After getting the computer, determine if it should be included for this report or not
                    if (!computer.Include(data.AD.runDate))
                    {
                        // An excluded id is not recorded in addedComputerIds, so if it appears
                        // again it is loaded and tested again.
                        continue;
                    }
                    
                    addedComputerIds.Add(computerId);
                    computersList.Add(computer);
                }
            }
            
            isIncluded = computersList.Any();
            if(isIncluded)
            {
                SetBaseIssueDetails(issueDetail);
                // Uses AddComputerToIssueDetail, so the detail gets ComputerIds as well as names.
                AddComputerToIssueDetail(issueDetail, computersList);
            }
            return isIncluded;
        }
    }
}
