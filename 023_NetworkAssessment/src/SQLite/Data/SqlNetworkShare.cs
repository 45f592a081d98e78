/*
 * Holds one share name as a string that starts empty rather than null.
 */
using NetworkDetectiveHelper;

namespace NetworkAssessment.SQLite.Data
{
    public class SqlNetworkShare
    {        
        public string name = "";
        
        
    }
}
