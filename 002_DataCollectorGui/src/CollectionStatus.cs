/*
 * Holds, for each collection, whether it was requested and whether its thread is alive.
 */
namespace DataCollectorGui
{
    public class CollectionStatus
    {
        public bool ndcRunning = false;
        public bool ldcRunning = false;
        public bool sdcRunning = false;

        public bool ndcWanted = false;
        public bool ldcWanted = false;
        public bool sdcWanted = false;
    }
}
