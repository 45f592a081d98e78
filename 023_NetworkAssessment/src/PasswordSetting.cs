using System.Collections.Generic;
using System.Security.Principal;
using System.Security.AccessControl;

namespace NetworkAssessment
{
    /// <summary>
    /// A fine-grained password setting with the groups it applies to.
    /// </summary>
    public class PasswordSetting
    {
        public string distinguishedname = "";
        //name
        public string name = "";
        //maximumpasswordage
        public string maximumpasswordage = "";
        //appliesto - gets all the groups that apply to this password setting
        public List<string> appliesTo = new List<string>();

        public PasswordSetting()
        {

        }
    }
}
