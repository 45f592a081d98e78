using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    public class WindowsUpdate
    {
        public string title = "";
        public string type = "";
        public string updateID = "";
        public string categories = "";
        public string msrcSeverity = "";
        public bool isHidden = false;
        public bool isMandatory = false;
        public string rebootBehavior = "";
        public string lastDeploymentChangeTime = "";
    }
}
