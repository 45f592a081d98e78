/*
 * Plain holder pairing a cloud service's name and type with its computers. The constructor leaves
 * Computers null until it is assigned.
 */
using System.Collections.Generic;

namespace NetworkAssessment.SQLite.Data
{
    /// <summary>
    /// This class represents any cloud service
    /// </summary>
    public class CloudService
    {        

        public string Name
        {
            get;
            set;
        }

        public string ServiceType
        {
            get;
            set;
        }
        
        public List<Computer> Computers
        {
            get;
            set;
        }

        public CloudService()
        { }

    }
}
