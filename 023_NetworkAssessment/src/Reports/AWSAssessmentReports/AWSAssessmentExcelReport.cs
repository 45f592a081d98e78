/*
 * Builds an Excel workbook that documents an AWS account from an AwsData source: an Overview sheet
 * comes first, followed by one sheet per resource kind. On each resource sheet, every item is a
 * row and every column comes from a pair of a localized header label and a selector that turns the
 * item into a string. GenerateAssessmentDocumentBytes wraps GenerateAssessmentDocument around a
 * memory stream. That method stores the style and data in fields, registers master formats, builds
 * the cell formats, adds the Overview sheet, and then calls the generic AddDataSheet once per
 * resource kind in a fixed order. Finally it runs the workbook through OfficeApiXlsUtil and saves
 * it to the stream. Any exception along the way is logged and swallowed, and the thread culture
 * captured on entry is put back afterwards.
 */
using Independentsoft.Office;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.aws;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.AWSAssessmentReports
{
    /// <summary>
    /// Each call to GenerateAssessmentDocument overwrites the instance fields below with its own
    /// data, style and formats. An instance therefore carries the state of its most recent
    /// generation. The formats and data source are only meaningful while that call is running or
    /// after it has finished.
    /// </summary>
    public class AWSAssessmentExcelReport
    {
        /// <summary>
        /// Passed as the first argument of every IL8NHelper._getstring call in this class. Sheet
        /// names, column headers, the Overview text and the Yes/No words are therefore all looked
        /// up in one group of keys. The field is static, so every instance uses the same group.
        /// </summary>
        private static string category = "AWS Assessment Excel";
        /// <summary>
        /// The source that every AddDataSheet call reads its rows from, through getters such as
        /// GetRegions and GetEC2Instances. It is assigned at the start of
        /// GenerateAssessmentDocument, before the first sheet is built.
        /// </summary>
        private AwsData _aws;
        /// <summary>
        /// Cell format for row 1 of every resource sheet: black Calibri on headerRowColor, centered
        /// both ways, no wrapping. It stays null until CreateCellFormats runs, so it must be built
        /// before any sheet is added.
        /// </summary>
        private CellFormat _formatHeader;
        /// <summary>
        /// White-background row format that AlternatingRowFormat returns for odd row numbers.
        /// CreateCellFormats sets its horizontal alignment to Center and its vertical alignment to
        /// Bottom.
        /// </summary>
        private CellFormat _formatLeftAllign;
        /// <summary>
        /// Row format with the alternateRowColor background that AlternatingRowFormat returns for
        /// even row numbers. Apart from the background colour, it is built the same way as
        /// _formatLeftAllign.
        /// </summary>
        private CellFormat _formatAltLeftAllign;
        /// <summary>
        /// Format of the large heading in cell A1 of the Overview sheet. It only sets the font, to
        /// bold at size 18, and leaves fill and alignment unset.
        /// </summary>
        private CellFormat _formatTitle;
        /// <summary>
        /// Wrapping format for the long description paragraph on the Overview sheet. With it, the
        /// text flows down within the 100-wide first column instead of running across neighbouring
        /// cells.
        /// </summary>
        private CellFormat _formatNoBorderText;
        /// <summary>
        /// Opaque background tint of even-numbered data rows. FromArgb with three arguments fixes
        /// alpha at 255.
        /// </summary>
        private Color alternateRowColor = Color.FromArgb(255, 255, 220);
        /// <summary>
        /// Light gray fill of the header row on each resource sheet, used when _formatHeader is
        /// built.
        /// </summary>
        private Color headerRowColor = Color.FromArgb(217, 217, 217);

        /// <summary>
        /// Set to the reportStyle argument on each generation. ReplaceDateMinWithBlank reads it, so
        /// that method needs a generation to have set it first; otherwise the field is null and the
        /// call throws. The date lambdas in the sheet definitions use the reportStyle parameter
        /// directly, which is the same object during a call.
        /// </summary>
        public IReportStyle _reportStyle;

        /// <summary>
        /// Runs a full generation into a private MemoryStream and returns its contents. Because
        /// GenerateAssessmentDocument logs and swallows failures, a failure before the workbook is
        /// saved leaves the stream empty, and this method then returns a zero-length array instead
        /// of throwing.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(AwsData data, IReportStyle reportStyle)
        {
            // The using block disposes the stream once its bytes have been copied out. The
            // returned array does not depend on the stream staying open.
            using (var stream = new MemoryStream())
            {
                // All sheets are built and saved into the stream here. The reportStyle passed on
                // also fixes the date formatting and page layout for this run.
                GenerateAssessmentDocument(data, stream, reportStyle);
                // ToArray copies the whole written buffer no matter where the stream position
                // stands after Save, so no rewind is needed.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Writes the workbook into a caller-supplied MemoryStream and does not dispose it. The
        /// caller keeps ownership and decides when to read or close it. The order inside matters:
        /// fields first, then formats, then sheets, then cleanup and layout, and Save last.
        /// </summary>
        public void GenerateAssessmentDocument(
            AwsData data,
            MemoryStream outStream,
            IReportStyle reportStyle
        )
        {
            // Captured before any work, so the culture can be put back after the try/catch. That
            // way, whatever culture the steps in between leave on the thread does not outlive this
            // call.
            var previousCulture = Thread.CurrentThread.CurrentCulture;

            // Both fields are assigned before anything reads them. The sheet builders and
            // ReplaceDateMinWithBlank depend on them during this call.
            _reportStyle = reportStyle;
            _aws = data;

            // Every step from workbook creation to Save sits in this block. A failure at any sheet
            // therefore abandons the whole workbook rather than saving a partial one, because Save
            // is the last statement inside.
            try
            {
                // A fresh workbook per call, so sheets from an earlier generation are never
                // carried over.
                var book = new Independentsoft.Office.Spreadsheet.Workbook();
                // Registers the two master cell formats on this workbook's style table before any
                // cell exists.
                SetMasterCellFormats(book);

                // Must run before GeneralSection and AddDataSheet. AddCells assigns these format
                // fields to every cell, and they are null until this call builds them.
                CreateCellFormats();

                // The Overview sheet is added first. Sheets are appended in call order, so it
                // becomes the first tab and the resource sheets follow in the order of the calls
                // below.
                GeneralSection(book);

                // GetAccountSettings returns one object, and wrapping it in a one-element array
                // makes it a sheet with exactly one data row. If Organization is null, the
                // null-conditional access yields null and AddCells writes an empty cell instead of
                // throwing.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S2", "Account"),
                    new[] { _aws.GetAccountSettings() },
                    new[]
                    {
                        new KeyValuePair<string, Func<AccountSettings, string>>(IL8NHelper._getstring(category, "S224", "Account ID"),  x => x.AccountId),
                        new KeyValuePair<string, Func<AccountSettings, string>>(IL8NHelper._getstring(category, "S247", "Organization ID"),  x => x.Organization?.OrganizationId),
                    }
                );

                // GetContactInformation returns key/value pairs, and only the values become rows.
                // Rows follow that collection's enumeration order, one per contact entry. Because
                // the Select is lazy, AddDataSheet evaluates it once for the rows and again when
                // it counts rows for the filter range.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S3", "Contact Information"),
                    _aws.GetContactInformation(true).Select(kvp => kvp.Value),
                    new[]
                    {
                        new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S31", "Type"),  x => x.ContactType),
                        new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S32", "Full Name"),  x => x.FullName),
                        new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S33", "Address"),  x => x.Address),
                        new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S34", "City"),  x => x.City),
                        new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S35", "State"),  x => x.State),
                        new KeyValuePair<string, Func<AccountInfo, string>>( IL8NHelper._getstring(category, "S36", "Postal Code"), x => x.PostalCode),
                        new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S37", "Country Code"),  x => x.CountryCode),
                        new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S38", "Phone Number"),  x => x.PhoneNumber),
                        new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S39", "Company Name"),  x => x.CompanyName),
                        new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S40", "Website"),  x => x.Website),
                    }
                );

                // Three plain string columns, one row per region returned by GetRegions.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S4", "AWS Regions"),
                    _aws.GetRegions(),
                    new[]
                    {
                        new KeyValuePair<string, Func<EC2Region, string>>(IL8NHelper._getstring(category, "S219", "Region Name"),  x => x.RegionName),
                        new KeyValuePair<string, Func<EC2Region, string>>(IL8NHelper._getstring(category, "S220", "Endpoint"),  x => x.Endpoint),
                        new KeyValuePair<string, Func<EC2Region, string>>( IL8NHelper._getstring(category, "S161", "Status"), x => x.Status),
                    }
                );

                // Enabled is a bool, so GetYesNoFromBool turns it into the localized Yes or No
                // text rather than True/False.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S5", "AWS Services"),
                    _aws.GetServices(""),
                    new[]
                    {
                        new KeyValuePair<string, Func<AwsService, string>>(IL8NHelper._getstring(category, "S222", "Service"),  x => x.ServiceName),
                        new KeyValuePair<string, Func<AwsService, string>>(IL8NHelper._getstring(category, "S128", "Region"),  x => x.Region),
                        new KeyValuePair<string, Func<AwsService, string>>(IL8NHelper._getstring(category, "S223", "Enabled"),  x => GetYesNoFromBool(x.Enabled)),
                    }
                );

                // Eighteen columns, so the filter range on this sheet ends in column R. Launch
                // time goes through reportStyle's formatter, which also converts the time zone;
                // every other column is copied as the model holds it.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S6", "EC2 - Instances"),
                    _aws.GetEC2Instances(),
                    new[]
                    {
                        new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S41", "Instance ID"),  x => x.InstanceId),
                        new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S42", "Architecture"),  x => x.Architecture),
                        new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S43", "Image ID"),  x => x.ImageId),
                        new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S44", "Instance Lifecycle"),  x => x.InstanceLifeCycle),
                        new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S45", "Instance Type"),  x => x.InstanceType),
                        new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S46", "IPv6 Address"),  x => x.IPV6Address),
                        new KeyValuePair<string, Func<EC2Instance, string>>( IL8NHelper._getstring(category, "S47", "Key Name"), x => x.KeyName),
                        new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S48", "Launch Time"),  x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.LaunchTime)),
                        new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S49", "Private DNS Name"),  x => x.PrivateDNSName),
                        new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S50", "Private IP Address"),  x => x.PrivateIPAddress),
                        new KeyValuePair<string, Func<EC2Instance, string>>( IL8NHelper._getstring(category, "S51", "Public DNS Name"), x => x.PublicDNSName),
                        new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S52", "Public IP Address"),  x => x.PublicIPAddress),
                        new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S53", "State"),  x => x.State),
                        new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S54", "Subnet ID"),  x => x.SubnetId),
                        new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S55", "VPC ID"),  x => x.VPCId),
                        new KeyValuePair<string, Func<EC2Instance, string>>( IL8NHelper._getstring(category, "S56", "Security Group Names"), x => x.SecurityGroupNames),
                        new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S57", "Security Group IDs"),  x => x.SecurityGroupIds),
                        new KeyValuePair<string, Func<EC2Instance, string>>( IL8NHelper._getstring(category, "S58", "Monitoring"), x => x.MonitoringStatus),
                    }
                );

                // Every column is a plain string property of EC2Address. Null properties end up as
                // empty cells through AddCells.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S7", "EC2 - Elastic IPs"),
                    _aws.GetEC2Addresses(),
                    new[]
                    {
                       new KeyValuePair<string, Func<EC2Address, string>>( IL8NHelper._getstring(category, "S59", "Allocation ID"), x => x.AllocationId),
                       new KeyValuePair<string, Func<EC2Address, string>>( IL8NHelper._getstring(category, "S60", "Association ID"), x => x.AssociationId),
                       new KeyValuePair<string, Func<EC2Address, string>>( IL8NHelper._getstring(category, "S61", "Scope"), x => x.Scope),
                       new KeyValuePair<string, Func<EC2Address, string>>( IL8NHelper._getstring(category, "S62", "Instance ID"), x => x.InstanceId),
                       new KeyValuePair<string, Func<EC2Address, string>>( IL8NHelper._getstring(category, "S63", "Network Border Group"), x => x.NetworkBorderGroup),
                       new KeyValuePair<string, Func<EC2Address, string>>( IL8NHelper._getstring(category, "S64", "Network Interface ID"), x => x.NetworkInterfaceId),
                       new KeyValuePair<string, Func<EC2Address, string>>( IL8NHelper._getstring(category, "S65", "Network Interface Owner ID"), x => x.NetworkInterfaceOwnerId),
                       new KeyValuePair<string, Func<EC2Address, string>>( IL8NHelper._getstring(category, "S66", "Private IP"), x => x.PrivateIP),
                       new KeyValuePair<string, Func<EC2Address, string>>( IL8NHelper._getstring(category, "S67", "Public IP"), x => x.PublicIP),
                       new KeyValuePair<string, Func<EC2Address, string>>( IL8NHelper._getstring(category, "S68", "Public IPv4 Pool"), x => x.PublicIPv4Pool),
                       new KeyValuePair<string, Func<EC2Address, string>>( IL8NHelper._getstring(category, "S69", "Customer Owned IP"), x => x.CustomerOwnedIP),
                       new KeyValuePair<string, Func<EC2Address, string>>( IL8NHelper._getstring(category, "S70", "Customer Owned IPv4 Pool"), x => x.CustomerOwnedIPv4Pool),
                    }
                );

                // Create Time is formatted through reportStyle. The Type header reuses key S31,
                // the same label used on the Contact Information sheet.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S8", "EC2 - Keypairs"),
                    _aws.GetEC2KeyPairs(),
                    new[]
                    {
                        new KeyValuePair<string, Func<EC2KeyPair, string>>(IL8NHelper._getstring(category, "S71", "Key Name"),  x => x.KeyName),
                        new KeyValuePair<string, Func<EC2KeyPair, string>>(IL8NHelper._getstring(category, "S72", "Keypair ID"),  x => x.KeyPairId),
                        new KeyValuePair<string, Func<EC2KeyPair, string>>( IL8NHelper._getstring(category, "S73", "Fingerprint"), x => x.FingerPrint),
                        new KeyValuePair<string, Func<EC2KeyPair, string>>(IL8NHelper._getstring(category, "S74", "Create Time"),  x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.CreateTime)),
                        new KeyValuePair<string, Func<EC2KeyPair, string>>( IL8NHelper._getstring(category, "S31", "Type"), x => x.Type),
                    }
                );

                // Partition Count is already a string on the model, so no conversion is applied
                // here.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S9", "EC2 - Placement Groups"),
                    _aws.GetEC2PlacementGroups(),
                    new[]
                    {
                        new KeyValuePair<string, Func<EC2PlacementGroup, string>>(IL8NHelper._getstring(category, "S75", "Group ID"),  x => x.GroupId),
                        new KeyValuePair<string, Func<EC2PlacementGroup, string>>( IL8NHelper._getstring(category, "S76", "Group Name"), x => x.GroupName),
                        new KeyValuePair<string, Func<EC2PlacementGroup, string>>( IL8NHelper._getstring(category, "S77", "Strategy"), x => x.Strategy),
                        new KeyValuePair<string, Func<EC2PlacementGroup, string>>(IL8NHelper._getstring(category, "S78", "State"),  x => x.State),
                        new KeyValuePair<string, Func<EC2PlacementGroup, string>>(IL8NHelper._getstring(category, "S79", "Partition Count"),  x => x.PartitionCount),
                        new KeyValuePair<string, Func<EC2PlacementGroup, string>>(IL8NHelper._getstring(category, "S80", "Group ARN"),  x => x.GroupARN),
                    }
                );

                // Start Time always goes through the formatter. Restore Expiry Time goes through
                // ReplaceDateMinWithBlank, so a snapshot whose value is the minimum date string
                // shows a blank cell rather than a converted year-one date. Encrypted is rendered
                // as localized Yes/No.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S10", "EC2 - Snapshots"),
                    _aws.GetEC2Snapshots(),
                    new[]
                    {
                       new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S81", "Snapshot ID"),  x => x.ShapshotId),
                       new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S82", "Volume Size (GiB)"),  x => x.VolumeSize),
                       new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S83", "Description"),  x => x.Description),
                       new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S84", "Storage Tier"),  x => x.StorageTier),
                       new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S78", "State"),  x => x.State),
                       new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S85", "Start Time"),  x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.StartTime)),
                       new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S86", "Progress"),  x => x.Progress),
                       new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S87", "Restore Expiry Time"),  x => ReplaceDateMinWithBlank(x.RestoreExpiryTime)),
                       new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S88", "Volume ID"),  x => x.VolumeId),
                       new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S89", "Owner ID"),  x => x.OwnerId),
                       new KeyValuePair<string, Func<EC2Snapshot, string>>( IL8NHelper._getstring(category, "S90", "Owner Alias"), x => x.OwnerAlias),
                       new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S91", "Encrypted"),  x => GetYesNoFromBool(x.Encrypted)),
                       new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S92", "KMS Key ID"),  x => x.KMSKeyId),
                       new KeyValuePair<string, Func<EC2Snapshot, string>>( IL8NHelper._getstring(category, "S93", "Outpost ARN"), x => x.OutpostARN),
                    }
                );

                // Allocation Time is converted through reportStyle. Availability Zone and
                // Availability Zone ID reuse keys S95 and S96, which the Subnets and RDS sheets
                // also use.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S11", "EC2 - Dedicated Hosts"),
                    _aws.GetEC2DedicatedHosts(),
                    new[]
                    {
                        new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S94", "Host ID"),  x => x.HostId),
                        new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S95", "Availability Zone"),  x => x.AvailabilityZone),
                        new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S96", "Availability Zone ID"),  x => x.AvailabilityZoneId),
                        new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S78", "State"),  x => x.State),
                        new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S97", "Instance Family"),  x => x.InstanceFamily),
                        new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S98", "Instance Type"),  x => x.InstanceType),
                        new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S99", "Host Reservation ID"),  x => x.HostReservationId),
                        new KeyValuePair<string, Func<EC2DedicatedHost, string>>( IL8NHelper._getstring(category, "S93", "Outpost ARN"), x => x.OutpostARN),
                        new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S89", "Owner ID"),  x => x.OwnerId),
                        new KeyValuePair<string, Func<EC2DedicatedHost, string>>( IL8NHelper._getstring(category, "S100", "Auto-Placement"), x => x.AutoPlacement),
                        new KeyValuePair<string, Func<EC2DedicatedHost, string>>( IL8NHelper._getstring(category, "S101", "Host Recovery"), x => x.HostRecovery),
                        new KeyValuePair<string, Func<EC2DedicatedHost, string>>( IL8NHelper._getstring(category, "S102", "Allocation Time"), x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.AllocationTime)),
                    }
                );

                // Rows come from GetEBSLoadBalancers. Creation Time is taken from CreatedTime and
                // passed through the reportStyle formatter.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S12", "EC2 - Load Balancers"),
                    _aws.GetEBSLoadBalancers(),
                    new[]
                    {
                        new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S103", "Load Balancer Name"), x => x.LoadBalancerName),
                        new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S104", "Load Balancer ARN"), x => x.LoadBalancerARN),
                        new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S105", "DNS Name"), x => x.DNSName),
                        new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S78", "State"),  x => x.State),
                        new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S106", "VPC ID"), x => x.VPCId),
                        new KeyValuePair<string, Func<EBSLoadBalancer, string>>( IL8NHelper._getstring(category, "S107", "Availability Zones"), x => x.AvailabilityZones),
                        new KeyValuePair<string, Func<EBSLoadBalancer, string>>( IL8NHelper._getstring(category, "S31", "Type"), x => x.Type),
                        new KeyValuePair<string, Func<EBSLoadBalancer, string>>( IL8NHelper._getstring(category, "S108", "Creation Time"), x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.CreatedTime)),
                    }
                );

                // The two rule counts are numbers turned into text with ToString under the
                // thread's current culture. For example, a count of 3 becomes "3", and the cell is
                // stored as text, not as a number.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S13", "EC2 - Security Groups"),
                    _aws.GetEC2SecurityGroups(),
                    new[]
                    {
                        new KeyValuePair<string, Func<EC2SecurityGroup, string>>(IL8NHelper._getstring(category, "S75", "Group ID"),  x => x.GroupId),
                        new KeyValuePair<string, Func<EC2SecurityGroup, string>>( IL8NHelper._getstring(category, "S76", "Group Name"), x => x.GroupName),
                        new KeyValuePair<string, Func<EC2SecurityGroup, string>>( IL8NHelper._getstring(category, "S109", "Description"), x => x.Description),
                        new KeyValuePair<string, Func<EC2SecurityGroup, string>>(IL8NHelper._getstring(category, "S106", "VPC ID"), x => x.VPCId),
                        new KeyValuePair<string, Func<EC2SecurityGroup, string>>(IL8NHelper._getstring(category, "S89", "Owner ID"),  x => x.OwnerId),
                        new KeyValuePair<string, Func<EC2SecurityGroup, string>>(IL8NHelper._getstring(category, "S110", "Inbound Rule Count"), x => x.InboundRuleCount.ToString()),
                        new KeyValuePair<string, Func<EC2SecurityGroup, string>>( IL8NHelper._getstring(category, "S111", "Outbound Rule Count"), x => x.OutbondRuleCount.ToString()),
                    }
                );

                // Size, IOPS and Throughput are numeric and converted with ToString. Encrypted is
                // a string property here, so it is written as-is rather than through
                // GetYesNoFromBool as on other sheets.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S14", "EC2 - Volumes"),
                    _aws.GetEC2Volumes(),
                    new[]
                    {
                        new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S88", "Volume ID"), x => x.VolumeId),
                        new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S93", "Outpost ARN"), x => x.OutpostARN),
                        new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S112", "Volume Type"), x => x.VolumeType),
                        new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S113", "Size (GiB)"), x => x.Size.ToString()),
                        new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S114", "IOPS"), x => x.Iops.ToString()),
                        new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S115", "Throughput (MiB/s)"), x => x.Throughput.ToString()),
                        new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S81", "Snapshot ID"),  x => x.SnapshotId),
                        new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S116", "Created"), x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.Created)),
                        new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S95", "Availability Zone"),  x => x.AvailabilityZone),
                        new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S78", "State"),  x => x.State),
                        new KeyValuePair<string, Func<EC2Volume, string>>( IL8NHelper._getstring(category, "S117", "Attachments by Instance ID"), x => x.AttachmentsByInstanceId),
                        new KeyValuePair<string, Func<EC2Volume, string>>( IL8NHelper._getstring(category, "S118", "Encrypted"), x => x.Encrypted),
                        new KeyValuePair<string, Func<EC2Volume, string>>( IL8NHelper._getstring(category, "S119", "KMS Key ID"), x => x.KMSKeyId),
                    }
                );

                // Numeric fields such as allocated storage, IOPS, pending changes and promotion
                // tier are turned into text with ToString. MultiAZ and Encrypted go through
                // GetYesNoFromBool, and Created goes through the time-zone formatter.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S15", "RDS - DB Instances"),
                    _aws.GetRDSDataBases(),
                    new[]
                    {
                        new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S124", "Instance Identifier"), x => x.InstanceIdentifier),
                        new KeyValuePair<string, Func<RDSDatabase, string>>( IL8NHelper._getstring(category, "S120", "Allocated Storage (GiB)"), x => x.AllocatedStorage.ToString()),
                        new KeyValuePair<string, Func<RDSDatabase, string>>( IL8NHelper._getstring(category, "S121", "Max Allocated Storage (GiB)"), x => x.MaxAllocatedStorage.ToString()),
                        new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S122", "Storage Type"), x => x.StorageType),
                        new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S95", "Availability Zone"),  x => x.AvailabilityZone),
                        new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S123", "Cluster Identifier"), x => x.ClusterIdentifier),
                        new KeyValuePair<string, Func<RDSDatabase, string>>( IL8NHelper._getstring(category, "S125", "Instance Port"), x => x.InstancePort),
                        new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S126", "Instance Status"), x => x.InstanceStatus),
                        new KeyValuePair<string, Func<RDSDatabase, string>>( IL8NHelper._getstring(category, "S127", "Associated Roles"), x => x.AssociatedRoles),
                        new KeyValuePair<string, Func<RDSDatabase, string>>( IL8NHelper._getstring(category, "S128", "Region"), x => x.Region),
                        new KeyValuePair<string, Func<RDSDatabase, string>>( IL8NHelper._getstring(category, "S129", "Engine"), x => x.Engine),
                        new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S130", "Engine Version"), x => x.EngineVersion),
                        new KeyValuePair<string, Func<RDSDatabase, string>>( IL8NHelper._getstring(category, "S131", "IOPS"), x => x.Iops.ToString()),
                        new KeyValuePair<string, Func<RDSDatabase, string>>( IL8NHelper._getstring(category, "S132", "Activity Stream Status"), x => x.ActivityStreamStatus),
                        new KeyValuePair<string, Func<RDSDatabase, string>>( IL8NHelper._getstring(category, "S141", "Prefered Maintenance Window"), x => x.PreferedMaintenenceWindow),
                        new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S142", "Multi-AZ"), x => GetYesNoFromBool(x.MultiAZ)),
                        new KeyValuePair<string, Func<RDSDatabase, string>>( IL8NHelper._getstring(category, "S143", "Storage Type"), x => x.StorageType),
                        new KeyValuePair<string, Func<RDSDatabase, string>>( IL8NHelper._getstring(category, "S144", "Security Groups"), x => x.SecurityGroups),
                        new KeyValuePair<string, Func<RDSDatabase, string>>( IL8NHelper._getstring(category, "S145", "Subnet Group"), x => x.DBSubnetGroupName),
                        new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S146", "Pending Changes"), x => x.PendingChanges.ToString()),
                        new KeyValuePair<string, Func<RDSDatabase, string>>( IL8NHelper._getstring(category, "S147", "Character Set"), x => x.CharacterSetName),
                        new KeyValuePair<string, Func<RDSDatabase, string>>( IL8NHelper._getstring(category, "S148", "Option Group"), x => x.ActivityStreamStatus),
                        new KeyValuePair<string, Func<RDSDatabase, string>>( IL8NHelper._getstring(category, "S116", "Created"), x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.Created)),
                        new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S118", "Encrypted"), x => GetYesNoFromBool(x.Encrypted)),
                        new KeyValuePair<string, Func<RDSDatabase, string>>( IL8NHelper._getstring(category, "S149", "Promotion Tier"), x => x.PromotionTier.ToString()),
                    }
                );

                // Duration is rendered by the model's own GetDurationFormatted. DBInstanceCount is
                // converted with ToString, and MultiAZ is converted to localized Yes/No.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S16", "RDS - Reserved instances"),
                    _aws.GetRDSReservedInstances(),
                    new[]
                    {
                        new KeyValuePair<string, Func<RDSReservedInstance, string>>(IL8NHelper._getstring(category, "S151", "Reserved DB Instance ID"), x => x.ReservedInstanceId),
                        new KeyValuePair<string, Func<RDSReservedInstance, string>>(IL8NHelper._getstring(category, "S152", "Product Description"), x => x.ProductDescription),
                        new KeyValuePair<string, Func<RDSReservedInstance, string>>( IL8NHelper._getstring(category, "S153", "Instance Class"), x => x.DBInstanceClass),
                        new KeyValuePair<string, Func<RDSReservedInstance, string>>( IL8NHelper._getstring(category, "S154", "Offering Type"), x => x.OfferingType),
                        new KeyValuePair<string, Func<RDSReservedInstance, string>>(IL8NHelper._getstring(category, "S78", "State"),  x => x.State),
                        new KeyValuePair<string, Func<RDSReservedInstance, string>>(IL8NHelper._getstring(category, "S155", "Multi-AZ"), x => GetYesNoFromBool(x.MultiAZ)),
                        new KeyValuePair<string, Func<RDSReservedInstance, string>>(IL8NHelper._getstring(category, "S156", "Start Time"), x => x.StartTime),
                        new KeyValuePair<string, Func<RDSReservedInstance, string>>(IL8NHelper._getstring(category, "S157", "Duration"), x => x.GetDurationFormatted()),
                        new KeyValuePair<string, Func<RDSReservedInstance, string>>( IL8NHelper._getstring(category, "S158", "Instance Count"), x => x.DBInstanceCount.ToString()),
                    }
                );

                // Both creation times are converted through reportStyle, and Last Transaction goes
                // through ReplaceDateMinWithBlank. Progress appends a literal percent sign to the
                // number, so a PercentProgress of 45 shows as "45%".
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S17", "RDS - Snapshots"),
                    _aws.GetRDSDBSnapshots(),
                    new[]
                    {
                        new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S135", "ARN"), x => x.SnapshotARN),
                        new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S124", "Instance Identifier"), x => x.DBInstanceIdentifier),
                        new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S159", "Snapshot Creation Time"), x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.SnapshotCreateTime)),
                        new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S160", "Instance Creation Time"), x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.InstanceCreateTime)),
                        new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S161", "Status"), x => x.Status),
                        new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S162", "Progress"), x => x.PercentProgress.ToString() + "%"),
                        new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S129", "Engine"), x => x.Engine),
                        new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S55", "VPC ID"), x => x.VPCId),
                        new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S163", "Snapshot Type"), x => x.SnapshotType),
                        new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S120", "Allocated Storage (GiB)"), x => x.AllocatedStorage.ToString()),
                        new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S95", "Availability Zone"), x => x.AvailabilityZone),
                        new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S164", "Storage Type"), x => x.StorageType),
                        new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S165", "Port"), x => x.Port.ToString()),
                        new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S118", "Encrypted"), x => GetYesNoFromBool(x.Encrypted)),
                        new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S166", "Database Timezone"), x => x.Timezone),
                        new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S167", "Last Transaction"), x => ReplaceDateMinWithBlank(x.LastDBTransactionTime)),
                    }
                );

                // GetS3Summary returns a single object, which is wrapped in a one-element array
                // like the Account sheet, giving exactly one data row of three already-formatted
                // strings.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S18", "S3 - Summary"),
                    new[] { _aws.GetS3Summary() },
                    new[]
                    {
                        new KeyValuePair<string, Func<S3Summary, string>>(IL8NHelper._getstring(category, "S226", "Total Bucket Size"), x => x.TotalBucketSize),
                        new KeyValuePair<string, Func<S3Summary, string>>(IL8NHelper._getstring(category, "S227", "Object Count"), x => x.ObjectCount),
                        new KeyValuePair<string, Func<S3Summary, string>>(IL8NHelper._getstring(category, "S228", "Avg. Object Size"), x => x.AvgObjectSize),
                    }
                );

                // Object Count and Bucket Size use the "N0" format: group separators and no
                // decimals, under the current culture. For example, 1234567 becomes "1,234,567" in
                // an English culture. Several bool flags become localized Yes/No.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S19", "S3 - Buckets"),
                    _aws.GetS3Buckets(),
                    new[]
                    {
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S133", "Bucket Name"), x => x.BucketName),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S135", "ARN"), x => x.ARN),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S134", "Creation Date"), x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.CreationDate)),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S128", "Region"), x => x.Region),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S229", "Payer"), x => x.Payer),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S230", "Server Access Logging"), x => GetYesNoFromBool(x.ServerAccessLogging)),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S231", "Static Website Hosting"), x => GetYesNoFromBool(x.StaticWebsiteHosting)),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S234", "Transfer Acceleration"), x => x.TransferAccelerate),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S235", "Object Count"), x => x.ObjectCount.ToString("N0")),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S236", "Bucket Size (Bytes)"), x => x.BucketSizeBytes.ToString("N0")),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S237", "Versioning Status"), x => x.VersioningStatus),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S238", "MFA Delete Enabled"), x => GetYesNoFromBool(x.MFADeleteEnabled)),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S239", "Object Lock"), x => x.ObjLock),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S240", "Bucket Key Enabled"), x => GetYesNoFromBool(x.BucketKeyEnabled)),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S241", "Encryption Algorithm"), x => x.EncryptionAlgorithm),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S242", "Is Public"), x => GetYesNoFromBool(x.IsPublic)),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S243", "Block Public Policy"), x => GetYesNoFromBool(x.BlockPublicPolicy)),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S244", "Block Public ACLs"), x => GetYesNoFromBool(x.BlockPublicAcls)),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S245", "Ignore Public ACLs"), x => GetYesNoFromBool(x.IgnorePublicAcls)),
                        new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S246", "Restrict Public Buckets"), x => GetYesNoFromBool(x.RestictPublicBuckets)),
                    }
                );

                // One row per IAM group, with the creation date converted through reportStyle and
                // ID, ARN, name and path copied as strings.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S20", "IAM - User Groups"),
                    _aws.GetIAMGroups(""),
                    new[]
                    {
                        new KeyValuePair<string, Func<IAMGroup, string>>(IL8NHelper._getstring(category, "S75", "Group ID"),  x => x.GroupId),
                        new KeyValuePair<string, Func<IAMGroup, string>>(IL8NHelper._getstring(category, "S135", "ARN"), x => x.ARN),
                        new KeyValuePair<string, Func<IAMGroup, string>>(IL8NHelper._getstring(category, "S134", "Creation Date"), x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.CreationDate)),
                        new KeyValuePair<string, Func<IAMGroup, string>>( IL8NHelper._getstring(category, "S76", "Group Name"), x => x.GroupName),
                        new KeyValuePair<string, Func<IAMGroup, string>>( IL8NHelper._getstring(category, "S136", "Path"), x => x.Path),
                    }
                );

                // Password Last Used goes through ReplaceDateMinWithBlank, so a user whose
                // LastLogin holds the minimum date string gets a blank cell. Creation Date is
                // always converted.
                AddDataSheet(
                    book,
                    IL8NHelper._getstring(category, "S21", "IAM - Users"),
                    _aws.GetIAMUsers(""),
                    new[]
                    {
                        new KeyValuePair<string, Func<IAMUser, string>>(IL8NHelper._getstring(category, "S137", "User ID"), x => x.UserID),
                        new KeyValuePair<string, Func<IAMUser, string>>(IL8NHelper._getstring(category, "S135", "ARN"), x => x.ARN),
                        new KeyValuePair<string, Func<IAMUser, string>>(IL8NHelper._getstring(category, "S134", "Creation Date"), x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.CreationDate)),
                        new KeyValuePair<string, Func<IAMUser, string>>(IL8NHelper._getstring(category, "S138", "Password Last Used"), x => ReplaceDateMinWithBlank(x.LastLogin)),
                        new KeyValuePair<string, Func<IAMUser, string>>( IL8NHelper._getstring(category, "S136", "Path"), x => x.Path),
                        new KeyValuePair<string, Func<IAMUser, string>>(IL8NHelper._getstring(category, "S225", "User Name"), x => x.UserName),
                    }
                );

                // Both Creation Date and Last Used Date go through the formatter directly, without
                // the minimum-date check. Max Session Duration comes from the model's own
                // GetMaxSessionDurationFormatted.
                AddDataSheet(
                   book,
                   IL8NHelper._getstring(category, "S22", "IAM - Roles"),
                    _aws.GetIAMRoles(""),
                    new[]
                    {
                        new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S168", "Role ID"), x => x.RoleId),
                        new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S169", "Role Name"), x => x.RoleName),
                        new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S136", "Path"), x => x.Path),
                        new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S109", "Description"), x => x.Description),
                        new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S134", "Creation Date"), x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.CreateDate)),
                        new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S135", "ARN"), x => x.ARN),
                        new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S170", "Last Used Date"), x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.LastUsedDate)),
                        new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S171", "Last Used Region"), x => x.LastUsedRegion),
                        new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S172", "Max Session Duration"), x => x.GetMaxSessionDurationFormatted()),
                    }
                );

                // The three Attached columns join the IDs of the attached users, groups and roles
                // with ", ". For example, two attached users with IDs id1 and id2 give "id1, id2",
                // and an empty list gives an empty string. A null list would make Select throw,
                // and the catch below would then abandon the workbook.
                AddDataSheet(
                   book,
                   IL8NHelper._getstring(category, "S23", "IAM - Policies"),
                    _aws.GetIAMPolicies(),
                    new[]
                    {
                        new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S173", "Policy ID"), x => x.PolicyId),
                        new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S174", "Policy Name"), x => x.PolicyName),
                        new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S136", "Path"), x => x.Path),
                        new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S109", "Description"), x => x.Description),
                        new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S134", "Creation Date"), x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.CreateDate)),
                        new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S175", "Updated"), x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.UpdatedDate)),
                        new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S176", "Attached User IDs"), x => string.Join(", ", x.AttachedUsers.Select(u => u.UserID))),
                        new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S177", "Attached Groups IDs"), x => string.Join(", ", x.AttachedGroups.Select(g => g.GroupId))),
                        new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S178", "Attached Role IDs"), x => string.Join(", ", x.AttachedRoles.Select(r => r.RoleId)))
                    }
                );

                // Valid Until is blanked when it holds the minimum date string. Created is always
                // converted through reportStyle.
                AddDataSheet(
                   book,
                   IL8NHelper._getstring(category, "S24", "IAM - Identity Providers"),
                    _aws.GetIAMIdentityProviders(""),
                    new[]
                    {
                        new KeyValuePair<string, Func<IAMIdentityProvider, string>>(IL8NHelper._getstring(category, "S135", "ARN"), x => x.ARN),
                        new KeyValuePair<string, Func<IAMIdentityProvider, string>>(IL8NHelper._getstring(category, "S201", "Type"), x => x.Type),
                        new KeyValuePair<string, Func<IAMIdentityProvider, string>>(IL8NHelper._getstring(category, "S221", "Valid Until"), x => ReplaceDateMinWithBlank(x.ValidUntil)),
                        new KeyValuePair<string, Func<IAMIdentityProvider, string>>(IL8NHelper._getstring(category, "S116", "Created"), x =>reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.Created)),
                    }
                );

                // Is Default is converted to Yes/No. The CIDR block columns are copied as the
                // strings the model already holds.
                AddDataSheet(
                   book,
                   IL8NHelper._getstring(category, "S25", "VPC - VPCs"),
                    _aws.GetEC2VPCs(""),
                    new[]
                    {
                        new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S179", "VPC ID"), x => x.VPCId),
                        new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S180", "IPv4 CIDR Blocks"), x => x.IPv4CIDRBlocks),
                        new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S181", "IPv6 CIDR Blocks"), x => x.IPv6CIDRBlocks),
                        new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S182", "DHCP Options ID"), x => x.DHCPOptionsId),
                        new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S183", "Tenancy"), x => x.Tenancy),
                        new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S184", "Is Default"), x => GetYesNoFromBool(x.IsDefault)),
                        new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S89", "Owner ID"), x => x.OwnerId),
                        new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S53", "State"), x => x.State)
                    }
                );

                // Created is always converted. Deleted goes through ReplaceDateMinWithBlank, so a
                // gateway whose Deleted value is the minimum date string shows an empty cell.
                AddDataSheet(
                   book,
                   IL8NHelper._getstring(category, "S26", "VPC - NAT Gateways"),
                    _aws.GetEC2NatGateways(""),
                    new[]
                    {
                        new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S185", "NAT Gateway ID"), x => x.NatGatewayId),
                        new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S186", "Connectivity Type"), x => x.ConnectivityType),
                        new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S53", "State"), x =>x.State),
                        new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S187", "Elastic IP"), x => x.ElasticIp),
                        new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S66", "Private IP"), x => x.PrivateIp),
                        new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S64", "Network Interface ID"), x => x.NetworkInterfaceId),
                        new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S179", "VPC ID"), x => x.VPCId),
                        new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S54", "Subnet ID"), x => x.SubnetId),
                        new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S116", "Created"), x => reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.Created)),
                        new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S188", "Deleted"), x => ReplaceDateMinWithBlank(x.Deleted))
                    }
                );

                // Available IPv4s is a number converted with ToString. Is Default for AZ and Map
                // Public IP on Launch become localized Yes/No.
                AddDataSheet(
                   book,
                   IL8NHelper._getstring(category, "S27", "VPC - Subnets"),
                   _aws.GetEC2Subnets(""),
                   new[]
                    {
                        new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S54", "Subnet ID"), x => x.SubnetId),
                        new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S189", "Subnet ARN"), x => x.SubnetARN),
                        new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S53", "State"), x => x.State),
                        new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S179", "VPC ID"), x => x.VPCId),
                        new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S93", "Outpost ARN"), x => x.OutpostARN),
                        new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S190", "IPv4 CIDR Block"), x => x.IPv4CIDRBlock),
                        new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S191", "IPv6 CIDR Block"), x => x.IPv6CIDRBlock),
                        new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S192", "Available IPv4s"), x => x.AvailableIPv4Count.ToString()),
                        new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S95", "Availability Zone"), x =>x.AvailabilityZone),
                        new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S96", "Availability Zone ID"), x => x.AvailabilityZoneId),
                        new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S193", "Is Default for AZ"), x => GetYesNoFromBool(x.IsDefaultForAZ)),
                        new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S194", "Map Public IP on Launch"), x => GetYesNoFromBool(x.MapPublicIpOnLaunch))
                    }
                );

                // Four string columns per internet gateway. The VPC ID label reuses key S179 from
                // the VPC sheets.
                AddDataSheet(
                   book,
                   IL8NHelper._getstring(category, "S28", "VPC - Internet Gateways"),
                   _aws.GetEC2InternetGateways(""),
                   new[]
                    {
                        new KeyValuePair<string, Func<EC2InternetGateway, string>>(IL8NHelper._getstring(category, "S195", "Internet Gateway ID"), x => x.InternetGatewayId),
                        new KeyValuePair<string, Func<EC2InternetGateway, string>>(IL8NHelper._getstring(category, "S89", "Owner ID"), x => x.OwnerId),
                        new KeyValuePair<string, Func<EC2InternetGateway, string>>(IL8NHelper._getstring(category, "S179", "VPC ID"), x => x.VpcId),
                        new KeyValuePair<string, Func<EC2InternetGateway, string>>(IL8NHelper._getstring(category, "S53", "State"), x => x.State)
                    }
                );

                // Fourteen columns. Acceleration Enabled and Static Routes Only are bools shown as
                // Yes/No, and the CIDR columns are copied as strings.
                AddDataSheet(
                   book,
                   IL8NHelper._getstring(category, "S29", "VPC - VPN Connections"),
                   _aws.GetEC2VpnConnections(""),
                   new[]
                    {
                        new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S196", "VPN Connection ID"), x => x.VpnConnectionId),
                        new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S53", "State"), x =>x.State),
                        new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S197", "VPN Gateway ID"), x =>x.VpnGatewayId),
                        new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S198", "Customer Gateway ID"), x =>x.CustomerGatewayId),
                        new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S199", "Transit Gateway ID"), x => x.TransitGatewayId),
                        new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S200", "Category"), x => x.Category),
                        new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S201", "Type"), x => x.Type),
                        new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S202", "Tunnel IP Version"), x => x.TunnelInsideIpVersion),
                        new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S203", "Acceleration Enabled"), x => GetYesNoFromBool(x.EnableAcceleration)),
                        new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S204", "Static Routes Only"), x => GetYesNoFromBool(x.StaticRoutesOnly)),
                        new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S205", "Local IPv4 CIDR"), x => x.LocalIPv4NetworkCIDR),
                        new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S206", "Local IPv6 CIDR"),  x =>x.LocalIPv6NetworkCIDR),
                        new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S207", "Remote IPv4 CIDR"), x => x.RemoteIPv4NetworkCIDR),
                        new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S208", "Remote IPv6 CIDR"), x =>x.RemoteIPv6NetworkCIDR)
                    }
                );

                // Expires goes through ReplaceDateMinWithBlank, so a connection whose Expiration
                // is the minimum date string shows an empty cell. This is the last sheet, so it is
                // the last tab of the workbook.
                AddDataSheet(
                   book,
                   IL8NHelper._getstring(category, "S30", "VPC - Peering Connections"),
                   _aws.GetEC2VpcPeeringConnections(""),
                   new[]
                    {
                        new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S209", "Peering Connection ID"), x => x.PeeringConnectionId),
                        new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S161", "Status"), x => x.Status),
                        new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S210", "Requester VPC ID"),  x =>x.RequesterVpcId),
                        new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S211", "Accepter VPC ID"), x => x.AccepterVpcId),
                        new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S212", "Requester CIDR"), x => x.RequesterCIDR),
                        new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S213", "Accepter CIDR"), x =>x.AccepterCIDR),
                        new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S214", "Requester Owner ID"),  x =>x.RequesterOwnerId),
                        new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S215", "Accepter Owner ID"), x => x.AccepterOwnerId),
                        new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S216", "Requester Region"), x => x.RequesterRegion),
                        new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S217", "Accepter Region"),  x =>x.AccepterRegion),
                        new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S218", "Expires"), x => ReplaceDateMinWithBlank(x.Expiration)),
                    }
                );

                // Runs after every sheet has been added, so the workbook cleanup sees the complete
                // workbook before layout and saving.
                OfficeApiXlsUtil.CleanWorkbook(book);
                // The workbook is passed by ref, so this call may replace the reference. Save
                // below writes whichever workbook the variable holds afterwards.
                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref book, true);
                // Save is the final step inside the try block, so nothing reaches outStream unless
                // every sheet and both utility calls completed.
                book.Save(outStream);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller gets no error signal.
                // The only visible effect is an outStream with nothing written to it when the
                // failure happened before Save.
                ReportLogger.Log(ex);
            }

            // Runs on both the success and the caught-failure paths, restoring the culture
            // captured at the start of the method.
            Thread.CurrentThread.CurrentCulture = previousCulture;
        }

        /// <summary>
        /// Turns a date string into report text for the columns where an unset date should look
        /// empty. The minimum date marker gives an empty string; any other value, including null or
        /// empty, is handed to _reportStyle's formatter. _reportStyle must already be set, which
        /// GenerateAssessmentDocument does before the sheets are built.
        /// </summary>
        public string ReplaceDateMinWithBlank(string date)
        {
            // An exact ordinal string comparison against the earliest DateTime written as
            // year-month-day hours:minutes:seconds. Any other spelling of the same instant, such
            // as one with a T separator, is not matched and goes to the formatter.
            return date == "0001-01-01 00:00:00"
                ? ""
                : _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(date);
        }

        /// <summary>
        /// Maps a bool to the localized Yes text (key S139) or No text (key S140). Boolean columns
        /// therefore follow the report language instead of printing True or False.
        /// </summary>
        private string GetYesNoFromBool(bool yes)
        {
            if (yes)
            {
                return IL8NHelper._getstring(category, "S139", "Yes");
            }
            else
            {
                return IL8NHelper._getstring(category, "S140", "No");
            }
        }

        /// <summary>
        /// Converts a 1-based column number into Excel column letters for the AutoFilter range.
        /// Tracing 3 gives remainder 3, letter C, index 0, result "C". Tracing 28 gives remainder 2
        /// (B), then index 1 gives remainder 1 (A), so the result is "AB". An index of 0 or less
        /// skips the loop and returns an empty string.
        /// </summary>
        private string GetColumnLetterFromIndex(int index)
        {
            string letters = "";
            // Each pass peels off the lowest base-26 digit, so the loop runs once per letter of
            // the result.
            while (index > 0)
            {
                // The remainder picks the letter for this position, with 1 mapping to A and so on.
                int remainder = index % 26;
                // New letters are prepended, because the loop produces the least significant
                // letter first, as in the B-then-A order of the 28 example.
                letters = ((char)('A' + remainder - 1)).ToString() + letters;
                // Integer division drops the digit just used and moves on to the next, more
                // significant position.
                index /= 26;
            }
            // For the 18 columns of the EC2 Instances sheet this returns "R".
            return letters;
        }

        /// <summary>
        /// Builds the five shared CellFormat objects that every cell in the workbook points to. It
        /// is called once per generation after SetMasterCellFormats and before the first sheet, and
        /// each call replaces the formats built by the previous generation.
        /// </summary>
        private void CreateCellFormats()
        {
            // The header format gets the gray headerRowColor fill, black Calibri text, centering
            // in both directions and no wrapping, so long header labels rely on the computed
            // column widths instead.
            _formatHeader = OfficeApiXlsUtil.BuildCellFormat(
                 fontColor: Color.Black,
                 backColor: headerRowColor,
                 wrapText: false,
                 vertical: Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center,
                 horizantal: Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center,
                 fontName: "Calibri"
             );

            // The format for odd data rows: white fill, black Calibri, bottom-aligned and
            // horizontally centered, with no wrapping. Long values therefore rely on the column
            // width that AddDataSheet computes.
            _formatLeftAllign = OfficeApiXlsUtil.BuildCellFormat(
                fontColor: Color.Black,
                backColor: Color.White,
                wrapText: false,
                vertical: Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom,
                horizantal: Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center,
               fontName: "Calibri");

            // The same settings as the odd-row format except for the alternateRowColor fill, which
            // gives the banded appearance of the data rows.
            _formatAltLeftAllign = OfficeApiXlsUtil.BuildCellFormat(
                  fontColor: Color.Black,
                  backColor: alternateRowColor,
                  wrapText: false,
                  vertical: Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom,
                  horizantal: Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center,
                 fontName: "Calibri");

            // Built directly rather than through BuildCellFormat, so it sets only alignment.
            // WrapText true lets the Overview paragraph break over several lines inside its
            // column.
            _formatNoBorderText = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            _formatNoBorderText.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            _formatNoBorderText.Alignment.WrapText = true;
            _formatNoBorderText.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom;

            // The title format sets only a bold 18-point font, leaving fill, border and alignment
            // unset.
            _formatTitle = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            _formatTitle.Font = new Independentsoft.Office.Spreadsheet.Font();
            _formatTitle.Font.Bold = true;
            _formatTitle.Font.Size = 18;
        }

        /// <summary>
        /// Adds two master cell formats to the workbook's style table: one with a thin black border
        /// on all sides, registered first, and one without borders. Both use centered, non-wrapping
        /// alignment, black text and a solid white fill.
        /// </summary>
        private void SetMasterCellFormats(Independentsoft.Office.Spreadsheet.Workbook book)
        {
            // The borderless master format uses a centered, non-wrapping alignment, a black font
            // colour and a solid white pattern fill.
            var data = new MasterCellFormat
            {
                Alignment = new CellAlignment
                {
                    HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center,
                    WrapText = false
                },

                Font = new Independentsoft.Office.Spreadsheet.Font
                {
                    Color = new DataBarColor { Color = Color.Black }
                },

                Fill = new Fill
                {
                    Pattern = new PatternFill
                    {
                        Type = PatternType.Solid,
                        ForegroundColor = new ForegroundColor { Color = Color.White }
                    }
                }
            };

            // One Border instance is built here and shared by all four sides of the bordered
            // master format below, so changing its colour or style affects every side at once.
            var border = new Independentsoft.Office.Spreadsheet.Styles.Border();
            border.Color = new BorderColor(Color.Black);
            border.Style = BorderStyle.None;
            border.Style = BorderStyle.Thin;

            // Identical to the borderless master format above, except that it attaches the shared
            // border to the top, bottom, left and right edges and sets ApplyBorder.
            var header = new MasterCellFormat
            {
                Alignment = new CellAlignment
                {
                    HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center,
                    WrapText = false
                },

                Font = new Independentsoft.Office.Spreadsheet.Font
                {
                    Color = new DataBarColor { Color = Color.Black }
                },

                Fill = new Fill
                {
                    Pattern = new PatternFill
                    {
                        Type = PatternType.Solid,
                        ForegroundColor = new ForegroundColor { Color = Color.White }
                    }
                },

                Border = new CellBorder
                {
                    Bottom = border,
                    Left = border,
                    Right = border,
                    Top = border,
                },

                ApplyBorder = true,
            };

            // The bordered format is added before the borderless one. Code that refers to master
            // formats by position in this collection depends on that order.
            book.Styles.MasterCellFormats.Add(header);
            book.Styles.MasterCellFormats.Add(data);
        }

        /// <summary>
        /// Writes one row of text cells, starting at startColumn and moving right one column per
        /// string. Every cell gets the same format object. Rows and columns are 1-based here: row 1
        /// holds headers, and the default startColumn of 1 is column A.
        /// </summary>
        private void AddCells(
            Independentsoft.Office.Spreadsheet.Worksheet sheet,
            int row,
            string[] contents,
            Independentsoft.Office.Spreadsheet.Styles.CellFormat format,
            int startColumn = 1
        )
        {
            for (int i = 0; i < contents.Length; i++)
            {
                // A null value, such as a selector returning a null property, becomes an empty
                // string, so every cell gets a text object and none is left without text.
                var value = contents[i] ?? "";
                var cell = new Independentsoft.Office.Spreadsheet.Cell();
                // The value is stored as inline rich text on the cell itself, so it appears as
                // text in Excel even when it looks like a number or a date.
                cell.RichTextInline = new Independentsoft.Office.Spreadsheet.RichTextInline() { Text = new Independentsoft.Office.Spreadsheet.Text(value, true) };
                cell.Format = format;
                // The indexer takes the column first and the row second. Writing to a position
                // that already holds a cell replaces it.
                sheet[startColumn + i, row] = cell;
            }
        }

        /// <summary>
        /// Picks the tinted format for even row numbers and the white format for odd ones. For
        /// example, row 4 gives _formatAltLeftAllign and row 5 gives _formatLeftAllign.
        /// </summary>
        private CellFormat AlternatingRowFormat(int row)
        {
            return row % 2 == 0
                ? _formatAltLeftAllign
                : _formatLeftAllign;
        }

        /// <summary>
        /// Creates the Overview sheet: a bold title in A1, one long localized description in A3,
        /// and column A widened so the wrapped paragraph has room. It appends the sheet to the
        /// workbook, so it must be called before any AddDataSheet call to stay the first tab.
        /// </summary>
        private void GeneralSection(Independentsoft.Office.Spreadsheet.Workbook book)
        {
            // The sheet name and the title text below use the same key S1, so the tab name and the
            // heading always match in any language.
            var sheet = new Independentsoft.Office.Spreadsheet.Worksheet(IL8NHelper._getstring(category, "S1", "Overview"));

            // The title goes in row 1 with _formatTitle, which sets only bold size 18, so the cell
            // has no fill or border.
            AddCells(
              sheet,
              1,
              new[]
              {
                   IL8NHelper._getstring(category, "S1", "Overview")
              },
              _formatTitle
          );

            // The description is placed in row 3, leaving row 2 empty as a gap under the title.
            // _formatNoBorderText lets the text wrap.
            AddCells(
                sheet,
                3,
                new[]
                {
                   IL8NHelper._getstring(category, "S150", "This report provides an assessment of the Amazon Web Services environment, including EC2 (Elastic Compute Cloud), RDS (Relational Database Service), S3 (Simple Storage Service), IAM (Identity and Access Management), along with VPC (Virtual Private Cloud) services. This report documents the various configuration settings and entities for audit purposes and can be used as point in time documentation for disaster recovery purposes.")
                },
                _formatNoBorderText
            );

            // Fixes column A alone, from FirstColumn 1 through LastColumn 1, at width 100, the
            // same upper limit that AddDataSheet uses, so the wrapped description has a fixed
            // width to flow within.
            var col = new Independentsoft.Office.Spreadsheet.Column();
            col.FirstColumn = 1;
            col.LastColumn = 1;
            col.Width = 100;

            sheet.Columns.Add(col);

            // Appends the sheet. Its position among the tabs is decided purely by when this call
            // happens relative to AddDataSheet.
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Generic builder for one resource sheet. Each pair in columns supplies a header label and
        /// a selector, and the array order is the column order, with the first pair in column A. T
        /// is inferred from data and the selectors, so each call site can use its own model type.
        /// </summary>
        private void AddDataSheet<T>(
            Independentsoft.Office.Spreadsheet.Workbook book,
            string sheetName,
            IEnumerable<T> data,
            KeyValuePair<string, Func<T, string>>[] columns
        )
        {
            // The worksheet takes the localized sheet name given by the caller.
            var sheet = new Independentsoft.Office.Spreadsheet.Worksheet(sheetName);

            // Row 1 holds the header labels in column order, all using _formatHeader.
            AddCells(
                sheet,
                1,
                columns.Select(kvp => kvp.Key).ToArray(),
                _formatHeader
            );

            // Each column starts with a width of its header length plus 5. For example, the header
            // "Region" (6 characters) starts at 11, so a value must be longer than 11 characters
            // to widen that column.
            var widths = columns.Select(kvp => kvp.Key.Length + 5).ToArray();

            // Data rows start at row 2, directly under the header row.
            int row = 2;
            // One row per item of data, in enumeration order. An empty sequence leaves the sheet
            // with only its header row.
            foreach (var d in data)
            {
                // Every selector runs once per item. A selector that throws aborts the whole
                // generation through the catch in GenerateAssessmentDocument.
                var rowContent = columns.Select(kvp => kvp.Value(d)).ToArray();
                // Arguments are evaluated left to right, so the row index passed to AddCells is
                // the value before the increment, while AlternatingRowFormat sees the incremented
                // value. Row 2 therefore gets the format chosen for 3, which is white, and row 3
                // gets the tinted format chosen for 4.
                AddCells(sheet, row++, rowContent, AlternatingRowFormat(row));

                for (int i = 0; i < rowContent.Length; i++)
                {
                    // A column widens only to a non-empty value longer than its current width, and
                    // the width is measured in characters. For example, a 40-character ARN raises
                    // a starting width of 8 to 40.
                    if (!string.IsNullOrEmpty(rowContent[i]) && rowContent[i].Length > widths[i])
                        widths[i] = rowContent[i].Length;
                }
            }

            // One column definition per header, each covering exactly one column, so widths apply
            // column by column.
            for (int i = 0; i < columns.Length; i++)
            {
                var col = new Independentsoft.Office.Spreadsheet.Column();
                col.FirstColumn = i + 1;
                col.LastColumn = i + 1;
                // The character count is scaled by 1.3 and capped at 100. For example, 11 becomes
                // 14.3, while a 90-character value would give 117 and is held at 100.
                col.Width = Math.Min(widths[i] * 1.3f, 100);
                sheet.Columns.Add(col);
            }

            // The filter covers the header row plus every data row. For example, 18 columns and 10
            // rows give "A1:R11", and an empty sheet with 3 columns gives "A1:C1". Count
            // enumerates data again, so a lazy sequence is evaluated a second time here.
            sheet.AutoFilter = new Independentsoft.Office.Spreadsheet.AutoFilter($"A1:{GetColumnLetterFromIndex(columns.Length)}{data.Count() + 1}");

            // Appends the finished sheet after all earlier ones, so the tab order matches the
            // order of the AddDataSheet calls in GenerateAssessmentDocument.
            book.Sheets.Add(sheet);
        }
    }
}
