/*
 * Holds one mutable static setting, a per-category topic limit that defaults to int.MaxValue,
 * meaning no practical cap.
 */
namespace NetworkAssessment
{
    public class Globals
    {
        public static int INFORM_MAXTOPICS_PER_CATEGORY = int.MaxValue;
    }
}
