namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Security.Principal;

    using Independentsoft.Office.Spreadsheet;
    using Independentsoft.Office.Spreadsheet.Charts;
    using Independentsoft.Office.Spreadsheet.Drawing;
    using MicrosoftCloudAssessmentReports.Util;
    /// <summary>
    /// FullDetailExcelReport Asset Inventory
    /// </summary>
    public partial class AssetInventory
    {

        // color for the alternate row for computers account table
        public static Color alternateRowColor = Color.FromArgb(255, 255, 220);

        #region Colors

        // color for the header of the computers account table, and the header of the top fixes table, and the header of the inactive computer table
        public static Color headerRowColor = Color.FromArgb(217, 217, 217);

        // color for the characters that are gray because the computer is inactive or blank in the computers account table
        public static Color fadedColor = Color.FromArgb(153, 153, 153);

        // color for the header of the vuln table
        public static Color headerVulnColor = Color.FromArgb(161, 182, 205);

        // color for the dot that indicates inactive in the computers account table
        public static Color dotGrayColor = Color.FromArgb(192, 192, 192);

        #endregion

        // report style used when writing the workbook
        private static style.IReportStyle _reportStyle = null;

        // dictionary mapping what the final name of a sheet will be to how many sheets have had the same name
        // used to make worksheets unique if they have the same name
        private static Dictionary<string, int> workSheetNames = new Dictionary<string, int>();

        /// <summary>
        /// List of user charts in the file.
        /// </summary>
        public static List<TwoCellAnchor> userCharts = new List<TwoCellAnchor>();

        /// <summary>
        /// List of computer charts in the file.
        /// </summary>
        public static List<TwoCellAnchor> computerCharts = new List<TwoCellAnchor>();

        /// <summary>
        /// Flags that specify the contents and status of inheritable ACEs in an ACL. 
        /// </summary>
        [Flags]
        enum AceFlags : int
        {
            /// <summary>
            /// The ACE allows container objects (e.g. files and directories) that are nested within the primary object to inherit the ACE as an explicit ACE.
            /// </summary>
            ObjectInheritAce = 0x1,
            /// <summary>
            /// The ACE allows noncontainer child objects to inherit the ACE as an effective ACE.
            /// </summary>
            ContainerInheritAce = 0x2,
            /// <summary>
            /// The system will clear the ObjectInheritAce and ContainerInheritAce flags in the inherited ACEs so that noncontainer child objects do not inherit the ACE and child objects that are containers do not propagate inheritable ACEs.
            /// </summary>
            NoPropagateInheritAce = 0x4,
            /// <summary>
            /// The ACE does not apply to the object but may be inherited by child objects.
            /// </summary>
            InheritOnlyAce = 0x8,
            /// <summary>
            /// The ACE was inherited. The system sets this bit when it propagates an inherited ACE to a child object.
            /// </summary>
            InheritedAce = 0x10
        }

        /// <summary>
        /// Specifies the type of ACE. An application that reads a DACL should ignore an ACE if its AceType value is one that the application does not recognize.
        /// </summary>
        [Flags]
        enum AceType : int
        {
            /// <summary>
            /// Access allowed
            /// </summary>
            AccessAllowed = 0,
            /// <summary>
            /// Access denied
            /// </summary>
            AccessDenied = 1,
            /// <summary>
            /// Audit
            /// </summary>
            Audit = 2
        }

        /// <summary>
        /// The access rights that can be set in an access mask.
        /// </summary>
        [Flags]
        enum Mask : uint
        { 
            /// <summary>
            /// For a file object, the right to read the corresponding file data. For a directory object, the right to read the corresponding directory data.
            /// </summary>
            FileReadData                                        = (0x00000001U),

            /// <summary>
            /// For a file object, the right to write data to the file corresponding. For a directory object, the right to create a file in the directory (FILE_ADD_FILE).
            /// </summary>
            FileWriteData                                        = (0x00000002U),

            /// <summary>
            /// For a file object, the right to append data to the file corresponding to the object. For a directory object, the right to create a subdirectory (FILE_ADD_SUBDIRECTORY).
            /// </summary>
            FileAppendData                                        = (0x00000004U),

            /// <summary>
            /// For a file object, the right to read the extended attributes of the file corresponding to the object. For a directory object, the right to read the extended attributes of the directory.
            /// </summary>
            FileReadEA                                            = (0x00000008U),

            /// <summary>
            /// For a file object, the right to write extended attributes to the file corresponding to the object. For a directory object, the right to write extended attributes to the directory.
            /// </summary>
            FileWriteEA                                            = (0x00000010U),

            /// <summary>
            /// For a file object, the right to execute the file corresponding to the object. For a directory object, the right to traverse the directory.
            /// </summary>
            FileExecute                                            = (0x00000020U),

            /// <summary>
            /// For a directory, the right to delete a directory and all the files it contains, including read-only files.
            /// </summary>
            FileDeleteChild                                        = (0x00000040U),

            /// <summary>
            /// For a file object, the right to read file attributes (file deleted/last modified/size/read_only/...). For a directory object, the right to read directory attributes (folder deleted/last modified/size/read_only/...).
            /// </summary>
            FileReadAttributes                                    = (0x00000080U),

            /// <summary>
            /// For a file object, the right to write file attributes. For a directory object, the right to write directory attributes.
            /// </summary>
            FileWriteAttributes                                    = (0x00000100U),

            /// <summary>
            /// The right to delete the object.
            /// </summary>
            Delete                                                = 0x00010000U,

            /// <summary>
            /// The right to read the information in the object's security descriptor, not including the information in the SACL. To read or write the SACL, you must request the ACCESS_SYSTEM_SECURITY access right. For more information, see SACL Access Right.
            /// </summary>
            ReadControl                                            = 0x00020000U,

            /// <summary>
            /// The right to modify the DACL in the object's security descriptor.
            /// </summary>
            WriteDac                                            = 0x00040000U,

            /// <summary>
            /// The right to change the owner in the object's security descriptor.
            /// </summary>
            WriteOwner                                            = 0x00080000U,

            /// <summary>
            /// The right to use the object for synchronization. This enables a thread to wait until the object is in the signaled state. 
            /// </summary>
            Synchronize                                            = 0x00100000U,

            /// <summary>
            /// The right to get or set the SACL in an object's security descriptor. This access right also enables the caller to specify the object's mandatory integrity label. For more information about integrity labels, see Windows Integrity Mechanism Design. To get or set the SACL, the caller must have the SeSecurityPrivilege privilege enabled.
            /// </summary>
            AccessSystemSecurity                                = 0x01000000U,

            /// <summary>
            /// The maximum allowed access rights for the client.
            /// </summary>
            MaximumAllowed                                        = 0x02000000U,

            /// <summary>
            /// Specifies that the client can request all the access rights to which the client has access.
            /// </summary>
            GenericAll                                            = 0x10000000U,

            /// <summary>
            /// Specifies that the client can request the same access rights as FILE_GENERIC_EXECUTE.
            /// </summary>
            GenericExecute                                        = 0x20000000U,

            /// <summary>
            /// Specifies that the client can request the same access rights as FILE_GENERIC_WRITE.
            /// </summary>
            GenericWrite                                        = 0x40000000U,

            /// <summary>
            /// Specifies that the client can request the same access rights as FILE_GENERIC_READ.
            /// </summary>
            GenericRead                                            = 0x80000000U
        }

        /// <summary>
        /// Display category for asset details.
        /// </summary>
        static string driveCategory = "Asset Detail";

        /// <summary>
        /// Write Azure subscriptions in formatted excel worksheet.
        /// 
        /// </summary>
        /// <param name="book">Excel work book</param>
        /// <param name="azureData">Azure data</param>
        static void AzureSubscriptions(Workbook book, SQLite.Data.AzureData azureData)
        {
            AddAzureTableWorksheet(book, IL8N.IL8NHelper._getstring(category, "S476", /*LOC("Azure Subscriptions")*/"Azure Subscriptions"),
            new List<string>() {
                IL8N.IL8NHelper._getstring(category, "S477", /*LOC("Id")*/"Id"),
                IL8N.IL8NHelper._getstring(category, "S478", /*LOC("Subscription Id")*/"Subscription Id"),
                IL8N.IL8NHelper._getstring(category, "S479", /*LOC("Entity Type")*/"Entity Type"),
                IL8N.IL8NHelper._getstring(category, "S480", /*LOC("Display Name")*/"Display Name"),
                IL8N.IL8NHelper._getstring(category, "S481", /*LOC("Unique Key")*/"Unique Key"),
                IL8N.IL8NHelper._getstring(category, "S482", /*LOC("State")*/"State") },
                 MicrosoftAzureReportHelperNA.GetAzureSubscriptionData(azureData, false), IL8N.IL8NHelper._getstring(category, "S483", /*LOC("Azure Subscription Data is not available.")*/"Azure Subscription Data is not available."));
        }

        /// <summary>
        /// Write Azure resource groups in formatted excel worksheet.
        /// 
        /// </summary>
        /// <param name="book">Excel work book</param>
        /// <param name="azureData">Azure data</param>
        static void AzureResourceGroups(Workbook book, SQLite.Data.AzureData azureData)
        {
            AddAzureTableWorksheet(book, IL8N.IL8NHelper._getstring(category, "S484", /*LOC("Azure Resource Groups")*/"Azure Resource Groups"),
                new List<string>() {
                    IL8N.IL8NHelper._getstring(category, "S477", /*LOC("Id")*/"Id"),
                    IL8N.IL8NHelper._getstring(category, "S479", /*LOC("Entity Type")*/"Entity Type"),
                    IL8N.IL8NHelper._getstring(category, "S478", /*LOC("Subscription Id")*/"Subscription Id"),
                    IL8N.IL8NHelper._getstring(category, "S485", /*LOC("Name")*/"Name"),
                    IL8N.IL8NHelper._getstring(category, "S489", /*LOC("Type")*/"Type"),
                    IL8N.IL8NHelper._getstring(category, "S486", /*LOC("Location")*/"Location"),
                    IL8N.IL8NHelper._getstring(category, "S481", /*LOC("Unique Key")*/"Unique Key")  },
                MicrosoftAzureReportHelperNA.GetAzureResourceGroupData(azureData), IL8N.IL8NHelper._getstring(category, "S487", /*LOC("Azure Resource Group Data is not available.")*/"Azure Resource Group Data is not available."));
        }

        /// <summary>
        /// Write Azure load balancers in formatted excel worksheet.
        /// 
        /// </summary>
        /// <param name="book">Excel work book</param>
        /// <param name="azureData">Azure data</param>
        static void AzureLoadBalancers(Workbook book, SQLite.Data.AzureData azureData)
        {
            AddAzureTableWorksheet(book, IL8N.IL8NHelper._getstring(category, "S488", /*LOC("Azure Load Balancers")*/"Azure Load Balancers"),
                new List<string>() {
                    IL8N.IL8NHelper._getstring(category, "S477", /*LOC("Id")*/"Id"),
                    IL8N.IL8NHelper._getstring(category, "S479", /*LOC("Entity Type")*/"Entity Type"),
                    IL8N.IL8NHelper._getstring(category, "S485", /*LOC("Name")*/"Name"),
                    IL8N.IL8NHelper._getstring(category, "S489", /*LOC("Type")*/"Type"),
                    IL8N.IL8NHelper._getstring(category, "S486", /*LOC("Location")*/"Location"),
                    IL8N.IL8NHelper._getstring(category, "S481", /*LOC("Unique Key")*/"Unique Key"),
                    IL8N.IL8NHelper._getstring(category, "S490", /*LOC("Public IP Address")*/"Public IP Address"),
                    IL8N.IL8NHelper._getstring(category, "S491", /*LOC("Load Balancing Rule")*/"Load Balancing Rule"),
                    IL8N.IL8NHelper._getstring(category, "S492", /*LOC("Health Probe")*/"Health Probe"),
                    IL8N.IL8NHelper._getstring(category, "S493", /*LOC("Inbound NAT Rules")*/"Inbound NAT Rules"),
                    IL8N.IL8NHelper._getstring(category, "S494", /*LOC("Backend Address Pools")*/"Backend Address Pools"),
                    IL8N.IL8NHelper._getstring(category, "S495", /*LOC("Resource Group Id")*/"Resource Group Id"),
                    IL8N.IL8NHelper._getstring(category, "S496", /*LOC("Resource Group Name")*/"Resource Group Name"),
                    IL8N.IL8NHelper._getstring(category, "S478", /*LOC("Subscription Id")*/"Subscription Id"),
                    IL8N.IL8NHelper._getstring(category, "S497", /*LOC("Subscription Display Name")*/"Subscription Display Name")  },
                MicrosoftAzureReportHelperNA.GetAzureLoadBalancerData(azureData), MicrosoftAzureReportHelperNA.GetStringAzureLoadBalancerDataIsNotAvailablePeriod());
        }

        /// <summary>
        /// Write Azure virtual machines in formatted excel worksheet.
        /// 
        /// </summary>
        /// <param name="book">Excel work book</param>
        /// <param name="azureData">Azure data</param>
        internal static void AzureVirtualMachines(Workbook book, SQLite.Data.AzureData azureData)
        {
            AddAzureTableWorksheet(book, IL8N.IL8NHelper._getstring(category, "S499", /*LOC("Azure Virtual Machines")*/"Azure Virtual Machines"),
                new List<string>() {
                    IL8N.IL8NHelper._getstring(category, "S477", /*LOC("Id")*/"Id"),
                    IL8N.IL8NHelper._getstring(category, "S479", /*LOC("Entity Type")*/"Entity Type"),
                    IL8N.IL8NHelper._getstring(category, "S495", /*LOC("Resource Group Id")*/"Resource Group Id"),
                    IL8N.IL8NHelper._getstring(category, "S496", /*LOC("Resource Group Name")*/"Resource Group Name"),
                    IL8N.IL8NHelper._getstring(category, "S478", /*LOC("Subscription Id")*/"Subscription Id"),
                    IL8N.IL8NHelper._getstring(category, "S497", /*LOC("Subscription Display Name")*/"Subscription Display Name"),
                    IL8N.IL8NHelper._getstring(category, "S500", /*LOC("Computer Name")*/"Computer Name"),
                    IL8N.IL8NHelper._getstring(category, "S489", /*LOC("Type")*/"Type"),
                    IL8N.IL8NHelper._getstring(category, "S486", /*LOC("Location")*/"Location"),
                    IL8N.IL8NHelper._getstring(category, "S481", /*LOC("Unique Key")*/"Unique Key"),
                    IL8N.IL8NHelper._getstring(category, "S501", /*LOC("Status")*/"Status"),
                    IL8N.IL8NHelper._getstring(category, "S502", /*LOC("OS Type")*/"OS Type"),
                    IL8N.IL8NHelper._getstring(category, "S503", /*LOC("Operating System")*/"Operating System"),
                    IL8N.IL8NHelper._getstring(category, "S504", /*LOC("vCPU")*/"vCPU"),
                    IL8N.IL8NHelper._getstring(category, "S505", /*LOC("RAM")*/"RAM"),
                    IL8N.IL8NHelper._getstring(category, "S506", /*LOC("Host Group")*/"Host Group"),
                    IL8N.IL8NHelper._getstring(category, "S507", /*LOC("Host")*/"Host"),
                    IL8N.IL8NHelper._getstring(category, "S490", /*LOC("Public IP Address")*/"Public IP Address")},
                MicrosoftAzureReportHelperNA.GetAzureVirtualMachineData(azureData), IL8N.IL8NHelper._getstring(category, "S508", /*LOC("Azure Virtual Machine Data is not available.")*/"Azure Virtual Machine Data is not available."));
        }

        /// <summary>
        /// Write Azure app services in formatted excel worksheet.
        /// 
        /// </summary>
        /// <param name="book">Excel work book</param>
        /// <param name="azureData">Azure data</param>
        internal static void AzureAppServices(Workbook book, SQLite.Data.AzureData azureData)
        {
            AddAzureTableWorksheet(book, IL8N.IL8NHelper._getstring(category, "S509", /*LOC("Azure App Services")*/"Azure App Services"),
                new List<string>() {
                    IL8N.IL8NHelper._getstring(category, "S477", /*LOC("Id")*/"Id"),
                    IL8N.IL8NHelper._getstring(category, "S479", /*LOC("Entity Type")*/"Entity Type"),
                    IL8N.IL8NHelper._getstring(category, "S485", /*LOC("Name")*/"Name"),
                    IL8N.IL8NHelper._getstring(category, "S489", /*LOC("Type")*/"Type"),
                    IL8N.IL8NHelper._getstring(category, "S486", /*LOC("Location")*/"Location"),
                    IL8N.IL8NHelper._getstring(category, "S481", /*LOC("Unique Key")*/"Unique Key"),
                    IL8N.IL8NHelper._getstring(category, "S510", /*LOC("FTP Host Name")*/"FTP Host Name"),
                    IL8N.IL8NHelper._getstring(category, "S511", /*LOC("FTP Username")*/"FTP Username"),
                    IL8N.IL8NHelper._getstring(category, "S512", /*LOC("FTPS Host Name")*/"FTPS Host Name"),
                    IL8N.IL8NHelper._getstring(category, "S513", /*LOC("Host Name")*/"Host Name"),
                    IL8N.IL8NHelper._getstring(category, "S501", /*LOC("Status")*/"Status"),
                    IL8N.IL8NHelper._getstring(category, "S495", /*LOC("Resource Group Id")*/"Resource Group Id"),
                    IL8N.IL8NHelper._getstring(category, "S496", /*LOC("Resource Group Name")*/"Resource Group Name"),
                    IL8N.IL8NHelper._getstring(category, "S478", /*LOC("Subscription Id")*/"Subscription Id"),
                    IL8N.IL8NHelper._getstring(category, "S497", /*LOC("Subscription Display Name")*/"Subscription Display Name")
                },
                MicrosoftAzureReportHelperNA.GetAzureAppServiceData(azureData), IL8N.IL8NHelper._getstring(category, "S514", /*LOC("Azure App Service Data is not available.")*/"Azure App Service Data is not available."));
        }

        /// <summary>
        /// Write Azure SQL Servers in formatted excel worksheet.
        /// 
        /// </summary>
        /// <param name="book">Excel work book</param>
        /// <param name="azureData">Azure data</param>
        internal static void AzureSQLServers(Workbook book, SQLite.Data.AzureData azureData)
        {
            AddAzureTableWorksheet(book, IL8N.IL8NHelper._getstring(category, "S515", /*LOC("Azure SQL Servers")*/"Azure SQL Servers"),
                new List<string>() {
                    IL8N.IL8NHelper._getstring(category, "S477", /*LOC("Id")*/"Id"),
                    IL8N.IL8NHelper._getstring(category, "S485", /*LOC("Name")*/"Name"),
                    IL8N.IL8NHelper._getstring(category, "S479", /*LOC("Entity Type")*/"Entity Type"),
                    IL8N.IL8NHelper._getstring(category, "S489", /*LOC("Type")*/"Type"),
                    IL8N.IL8NHelper._getstring(category, "S486", /*LOC("Location")*/"Location"),
                    IL8N.IL8NHelper._getstring(category, "S481", /*LOC("Unique Key")*/"Unique Key"),
                    IL8N.IL8NHelper._getstring(category, "S495", /*LOC("Resource Group Id")*/"Resource Group Id"),
                    IL8N.IL8NHelper._getstring(category, "S496", /*LOC("Resource Group Name")*/"Resource Group Name"),
                    IL8N.IL8NHelper._getstring(category, "S497", /*LOC("Subscription Display Name")*/"Subscription Display Name"),
                    IL8N.IL8NHelper._getstring(category, "S478", /*LOC("Subscription Id")*/"Subscription Id"),
                    IL8N.IL8NHelper._getstring(category, "S482", /*LOC("State")*/"State"),
                    IL8N.IL8NHelper._getstring(category, "S516", /*LOC("Active Directory Admin Login")*/"Active Directory Admin Login"),
                    IL8N.IL8NHelper._getstring(category, "S517", /*LOC("Administrator Login")*/"Administrator Login"),
                    IL8N.IL8NHelper._getstring(category, "S518", /*LOC("Version")*/"Version")
                },
                MicrosoftAzureReportHelperNA.GetAzureSQLServerData(azureData), IL8N.IL8NHelper._getstring(category, "S519", /*LOC("Azure SQL Server Data is not available.")*/"Azure SQL Server Data is not available."));
        }

        /// <summary>
        /// Write Azure databases in formatted excel worksheet.
        /// 
        /// </summary>
        /// <param name="book">Excel work book</param>
        /// <param name="azureData">Azure data</param>
        internal static void AzureDatabases(Workbook book, SQLite.Data.AzureData azureData)
        {
            AddAzureTableWorksheet(book, IL8N.IL8NHelper._getstring(category, "S520", /*LOC("Azure Databases")*/"Azure Databases"),
            new List<string>() {
                    IL8N.IL8NHelper._getstring(category, "S477", /*LOC("Id")*/"Id"),
                    IL8N.IL8NHelper._getstring(category, "S479", /*LOC("Entity Type")*/"Entity Type"),
                    IL8N.IL8NHelper._getstring(category, "S485", /*LOC("Name")*/"Name"),
                    IL8N.IL8NHelper._getstring(category, "S489", /*LOC("Type")*/"Type"),
                    IL8N.IL8NHelper._getstring(category, "S486", /*LOC("Location")*/"Location"),
                    IL8N.IL8NHelper._getstring(category, "S481", /*LOC("Unique Key")*/"Unique Key"),
                    IL8N.IL8NHelper._getstring(category, "S521", /*LOC("SQL Server Id")*/"SQL Server Id"),
                    IL8N.IL8NHelper._getstring(category, "S495", /*LOC("Resource Group Id")*/"Resource Group Id"),
                    IL8N.IL8NHelper._getstring(category, "S496", /*LOC("Resource Group Name")*/"Resource Group Name"),
                    IL8N.IL8NHelper._getstring(category, "S478", /*LOC("Subscription Id")*/"Subscription Id"),
                    IL8N.IL8NHelper._getstring(category, "S497", /*LOC("Subscription Display Name")*/"Subscription Display Name"),
                    IL8N.IL8NHelper._getstring(category, "S522", /*LOC("Elastic Pool Name")*/"Elastic Pool Name"),
                    IL8N.IL8NHelper._getstring(category, "S501", /*LOC("Status")*/"Status"),
                    IL8N.IL8NHelper._getstring(category, "S523", /*LOC("Restore Point")*/"Restore Point")
                },
                MicrosoftAzureReportHelperNA.GetAzureDatabaseData(azureData), IL8N.IL8NHelper._getstring(category, "S524", /*LOC("Azure Database Data is not available.")*/"Azure Database Data is not available."));
        }

        /// <summary>
        /// Write Azure cloud services in formatted excel worksheet.
        /// 
        /// </summary>
        /// <param name="book">Excel work book</param>
        /// <param name="azureData">Azure data</param>
        internal static void AzureCloudServices(Workbook book, SQLite.Data.AzureData azureData)
        {
            AddAzureTableWorksheet(book, IL8N.IL8NHelper._getstring(category, "S525", /*LOC("Azure Cloud Services")*/"Azure Cloud Services"),
                new List<string>() {
                    IL8N.IL8NHelper._getstring(category, "S477", /*LOC("Id")*/"Id"),
                    IL8N.IL8NHelper._getstring(category, "S479", /*LOC("Entity Type")*/"Entity Type"),
                    IL8N.IL8NHelper._getstring(category, "S485", /*LOC("Name")*/"Name"),
                    IL8N.IL8NHelper._getstring(category, "S489", /*LOC("Type")*/"Type"),
                    IL8N.IL8NHelper._getstring(category, "S486", /*LOC("Location")*/"Location"),
                    IL8N.IL8NHelper._getstring(category, "S481", /*LOC("Unique Key")*/"Unique Key"),
                    IL8N.IL8NHelper._getstring(category, "S513", /*LOC("Host Name")*/"Host Name"),
                    IL8N.IL8NHelper._getstring(category, "S526", /*LOC("Label")*/"Label"),
                    IL8N.IL8NHelper._getstring(category, "S527", /*LOC("Provisioning State")*/"Provisioning State"),
                    IL8N.IL8NHelper._getstring(category, "S501", /*LOC("Status")*/"Status"),
                    IL8N.IL8NHelper._getstring(category, "S495", /*LOC("Resource Group Id")*/"Resource Group Id"),
                    IL8N.IL8NHelper._getstring(category, "S496", /*LOC("Resource Group Name")*/"Resource Group Name"),
                    IL8N.IL8NHelper._getstring(category, "S478", /*LOC("Subscription Id")*/"Subscription Id"),
                    IL8N.IL8NHelper._getstring(category, "S497", /*LOC("Subscription Display Name")*/"Subscription Display Name")  },
                 MicrosoftAzureReportHelperNA.GetAzureCloudServiceData(azureData), IL8N.IL8NHelper._getstring(category, "S528", /*LOC("Azure Cloud Service Data is not available.")*/"Azure Cloud Service Data is not available."));
        }

        /// <summary>
        /// Write Azure cloud services slots in formatted excel worksheet.
        /// 
        /// </summary>
        /// <param name="book">Excel work book</param>
        /// <param name="azureData">Azure data</param>
        internal static void AzureCloudServiceSlots(Workbook book, SQLite.Data.AzureData azureData)
        {
            AddAzureTableWorksheet(book, IL8N.IL8NHelper._getstring(category, "S529", /*LOC("Azure Cloud Service Slots")*/"Azure Cloud Service Slots"),
                new List<string>() {
                    IL8N.IL8NHelper._getstring(category, "S477", /*LOC("Id")*/"Id"),
                    IL8N.IL8NHelper._getstring(category, "S479", /*LOC("Entity Type")*/"Entity Type"),
                    IL8N.IL8NHelper._getstring(category, "S485", /*LOC("Name")*/"Name"),
                    IL8N.IL8NHelper._getstring(category, "S489", /*LOC("Type")*/"Type"),
                    IL8N.IL8NHelper._getstring(category, "S486", /*LOC("Location")*/"Location"),
                    IL8N.IL8NHelper._getstring(category, "S481", /*LOC("Unique Key")*/"Unique Key"),
                    IL8N.IL8NHelper._getstring(category, "S501", /*LOC("Status")*/"Status"),
                    IL8N.IL8NHelper._getstring(category, "S530", /*LOC("Deployment Id")*/"Deployment Id"),
                    IL8N.IL8NHelper._getstring(category, "S531", /*LOC("Deployment Name")*/"Deployment Name"),
                    IL8N.IL8NHelper._getstring(category, "S532", /*LOC("Uri")*/"Uri"),
                    IL8N.IL8NHelper._getstring(category, "S533", /*LOC("Cloud Service Id")*/"Cloud Service Id"),
                    IL8N.IL8NHelper._getstring(category, "S495", /*LOC("Resource Group Id")*/"Resource Group Id"),
                    IL8N.IL8NHelper._getstring(category, "S496", /*LOC("Resource Group Name")*/"Resource Group Name"),
                    IL8N.IL8NHelper._getstring(category, "S478", /*LOC("Subscription Id")*/"Subscription Id"),
                    IL8N.IL8NHelper._getstring(category, "S497", /*LOC("Subscription Display Name")*/"Subscription Display Name")  },
                 MicrosoftAzureReportHelperNA.GetAzureCloudServiceSlotData(azureData), IL8N.IL8NHelper._getstring(category, "S534", /*LOC("Azure Cloud Service Slot Data is not available.")*/"Azure Cloud Service Slot Data is not available."));
        }

        /// <summary>
        /// Write Azure cloud services roles in formatted excel worksheet.
        /// 
        /// </summary>
        /// <param name="book">Excel work book</param>
        /// <param name="azureData">Azure data</param>
        internal static void AzureCloudServiceRoles(Workbook book, SQLite.Data.AzureData azureData)
        {
            AddAzureTableWorksheet(book, IL8N.IL8NHelper._getstring(category, "S535", /*LOC("Azure Cloud Service Roles")*/"Azure Cloud Service Roles"),
                new List<string>() {
                    IL8N.IL8NHelper._getstring(category, "S477", /*LOC("Id")*/"Id"),
                    IL8N.IL8NHelper._getstring(category, "S469", /*LOC("Entity Type")*/"Entity Type"),
                    IL8N.IL8NHelper._getstring(category, "S485", /*LOC("Name")*/"Name"),
                    IL8N.IL8NHelper._getstring(category, "S489", /*LOC("Type")*/"Type"),
                    IL8N.IL8NHelper._getstring(category, "S486", /*LOC("Location")*/"Location"),
                    IL8N.IL8NHelper._getstring(category, "S481", /*LOC("Unique Key")*/"Unique Key"),
                    IL8N.IL8NHelper._getstring(category, "S536", /*LOC("Deployment Label")*/"Deployment Label"),
                    IL8N.IL8NHelper._getstring(category, "S490", /*LOC("Public IP Address")*/"Public IP Address"),
                    IL8N.IL8NHelper._getstring(category, "S533", /*LOC("Cloud Service Id")*/"Cloud Service Id"),
                    IL8N.IL8NHelper._getstring(category, "S537", /*LOC("Slot Id")*/"Slot Id"),
                    IL8N.IL8NHelper._getstring(category, "S495", /*LOC("Resource Group Id")*/"Resource Group Id"),
                    IL8N.IL8NHelper._getstring(category, "S496", /*LOC("Resource Group Name")*/"Resource Group Name"),
                    IL8N.IL8NHelper._getstring(category, "S478", /*LOC("Subscription Id")*/"Subscription Id"),
                    IL8N.IL8NHelper._getstring(category, "S497", /*LOC("Subscription Display Name")*/"Subscription Display Name")
                },
                 MicrosoftAzureReportHelperNA.GetAzureCloudServiceRoleData(azureData), IL8N.IL8NHelper._getstring(category, "S538", /*LOC("Azure Cloud Service Role Data is not available.")*/"Azure Cloud Service Role Data is not available."));
        }
        /// <summary>
        /// Gets the cell name by index.
        /// Eg: 26 returns "Z", 27 returns "AA", 52 returns "AZ".
        /// </summary>
        /// <param name="col">One-based index of the column.</param>
        /// <returns>The column name.</returns>
        private static string GetColumnNameByIndex(int col)
        {
            col--;
            if (col < 26)
                return "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ElementAt(col).ToString();
            else
            {
                string name = string.Empty;
                for (; col >= 0; col = (col / 26) - 1)
                {
                    int mod = col % 26;
                    name = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ElementAt(mod).ToString() + name;
                }
                return name;
            }
        }
    }
}
