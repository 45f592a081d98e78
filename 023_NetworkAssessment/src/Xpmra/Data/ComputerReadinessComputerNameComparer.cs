using System;
using System.Collections.Generic;

namespace NetworkAssessment.Xpmra.Data
{
    /// <summary>
    /// Used in conjuction with the List<ComputerReadiness> Sort function,
    /// this Comparer facilitates comparison by Computer Name
    /// </summary>
    public class ComputerReadinessComputerNameComparer : IComparer<ComputerReadiness>
    {
        /// <summary>
        /// Because of the nested structure for the ComputerReadiness and Computer classes
        /// there are many null-checks, and any objects in violation return -1 (hence sorting to the top of the list).
        /// Any exceptional failure to compare (which shouldn't normally happen) defaults to a comparison value of 0.
        /// </summary>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <returns></returns>
        public int Compare(ComputerReadiness d1, ComputerReadiness d2)
        {
            int ret = 0;
            try
            {
                // A missing computer or name on the first item sorts it first; this check runs
                // before the second item's, so two such items compare as -1 both ways.
                if (d1.Computer == null || d1.Computer.Name == null) //Computer is null or name is null
                {
                    ret = -1;
                }
                else if (d2.Computer == null || d2.Computer.Name == null) //Computer is null or name is null
                {
                    ret = 1;
                }
                else //both have Computers and Names so do a Name comparison.
                {
                    ret = d1.Computer.Name.CompareTo(d2.Computer.Name);
                }
            }
            catch
            {
            }
            return ret;
        }
    }
}
