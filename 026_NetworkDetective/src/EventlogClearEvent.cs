/*
 * Plain record of one log-clear event: the log, event ID, UTC creation time, message and clearing
 * account.
 */
namespace NetworkDetective
{
    public class EventlogClearEvent
    {
        public string logName = "";
        public string eventId = "";
        public string timeCreatedUtc = "";
        public string msg = "";
        public string username = "";
        public string userdomain = "";
    }
}
