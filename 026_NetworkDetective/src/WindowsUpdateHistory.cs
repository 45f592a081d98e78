using WUApiLib;

namespace NetworkDetective
{
    public class WindowsUpdateHistory
    {
        // This provides details about the installed updates
        // This does not provide a full list

        public string updateID = "";
        public string title = "";
        public string operation = "";
        public string resultCode = "";
        public string installDate = "";

        public WindowsUpdateHistory() { }

    }
}
