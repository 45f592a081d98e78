/*
 * Holds a user name and password pair as two public strings.
 */
namespace WmiDispatcher
{
    public class WmiCred
    {
        public string user = "";
        public string pwd = "";
    }
}
