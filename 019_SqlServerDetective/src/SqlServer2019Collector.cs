/*
 * Parses SQL Server 2019 maintenance-plan package XML and reports the version label "SQL Server
 * 2019"; everything else comes from SqlServer2012Collector. GetSubPlans treats each DTS:Executable
 * of type STOCK:SEQUENCE as a subplan and reads its id and name from attributes on that element.
 * Its tasks are the DTS:Executable elements under its DTS:Executables child, and their ids and
 * names are also read from attributes. The base parser reads these values from DTS:Property child
 * elements instead.
 */
using NetworkAssessment;
using System;
using System.Collections.Generic;
using System.Xml;

namespace SqlServerDetective
{
    class SqlServer2019Collector : SqlServer2012Collector
    {

        public override string DetectedVersion
        {
            get
            {
                return "SQL Server 2019";
            }
        }


        /// <summary>
        /// Returns one subplan per sequence container. Any exception inside the try discards that
        /// container whole, because subplans.Add is its last step, so a partial subplan is never
        /// added. LoadXml sits outside the try, so malformed XML propagates to the caller.
        /// </summary>
        public override List<DatabaseMaintenanceSubPlan> GetSubPlans(string xml)
        {
            List<DatabaseMaintenanceSubPlan> subplans = new List<DatabaseMaintenanceSubPlan>();
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(xml);

            XmlNodeList rows = xmldoc.GetElementsByTagName("DTS:Executable");

            foreach (XmlNode node in rows)
            {
                try
                {
                    // Task Root
                    if (node.Attributes["DTS:ExecutableType"].Value == "STOCK:SEQUENCE")
                    {
                        DatabaseMaintenanceSubPlan subplan = new DatabaseMaintenanceSubPlan();
                        foreach (XmlNode childnode in node.ChildNodes)
                        {
                            if (childnode.Name == "DTS:Executables")
                            {
                                foreach (XmlNode childchildnode in childnode.ChildNodes)
                                {
                                    if (childchildnode.Name == "DTS:Executable")
                                    {
                                        // Both attributes are required. If either is missing, the
                                        // indexer yields null and reading Value throws, which
                                        // drops the whole enclosing subplan rather than just this
                                        // task.
                                        string taskName = childchildnode.Attributes["DTS:ObjectName"].Value;
                                        string taskId = childchildnode.Attributes["DTS:DTSID"].Value;
                                        DatabaseMaintenanceTask task = new DatabaseMaintenanceTask()
                                        {
                                            Id = taskId,
                                            Name = taskName
                                        };

                                        subplan.Tasks.Add(task);
                                    }
                                }
                            }
                        }

                        // SSIS 2019 format
                        subplan.Id = node.Attributes["DTS:DTSID"].Value;
                        subplan.Name = node.Attributes["DTS:ObjectName"].Value;

                        subplans.Add(subplan);
                    }
                }
                catch (Exception) { }
            }

            return subplans;
        }

    }
}
