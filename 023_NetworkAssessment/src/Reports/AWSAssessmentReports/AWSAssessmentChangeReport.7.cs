/*
 * Builds four sections of a Word change report, covering load balancers, security groups, EC2
 * volumes and RDS database instances. Each section method defines column headers with widths and a
 * matching set of value extractors, then hands them to a shared table builder. The builder also
 * gets the current snapshot's items from _aws, the previous snapshot's items from _awsOld, and a
 * key comparison that pairs items across the two snapshots. Header and label texts are looked up
 * through IL8NHelper._getstring with the category field, a key and an English text.
 */
using Autofac;
using Independentsoft.Office;
using Independentsoft.Office.Odf;
using Independentsoft.Office.Word;
using NetworkAssessment.aws;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.Windows.Media;
using Utility;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using TextAlignment = Independentsoft.Office.Word.TextAlignment;
using WordDocument = Independentsoft.Office.Word.WordDocument;

namespace NetworkAssessment.Reports.AWSAssessmentReports
{
    public partial class AWSAssessmentChangeReport
    {





        /// <summary>
        /// Writes the load balancer comparison into doc, matching current and previous balancers by
        /// LoadBalancerARN.
        /// </summary>
        private void EC2LoadBalancersSection(WordDocument doc)
        {
            // Five header/width pairs whose widths sum to 100 (25+20+20+20+15). The two empty
            // headers after Details leave those two columns without heading text of their own.
            KeyValuePair<String, int>[] kvps = new[]
        {
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S127", "Name"), 25),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
                new KeyValuePair<string, int>("", 20),
                new KeyValuePair<string, int>("",20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S82", "State"), 15)};
            // One extractor list per header, five in all, so the counts line up with kvps. A null
            // key marks a plain value with no label, as used for the name and state columns. The
            // lists with labelled pairs fill the three detail columns, two labelled values each.
            var valueData = new List<KeyValuePair<String, Func<EBSLoadBalancer, String>>>[]
            {
                new List<KeyValuePair<string, Func<EBSLoadBalancer, string>>>(new []{new KeyValuePair<string, Func<EBSLoadBalancer, string>>(null, b => b.LoadBalancerName)}),
                new List<KeyValuePair<string, Func<EBSLoadBalancer, string>>>(new []{new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S101", "Type"), s => s.Type), new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S128", "DNS Name"), s => s.DNSName)}),
                new List<KeyValuePair<string, Func<EBSLoadBalancer, string>>>(new []{new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S60", "ARN"), s => s.LoadBalancerARN), new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S100", "Creation Time"), s => s.CreatedTime) }),
                new List<KeyValuePair<string, Func<EBSLoadBalancer, string>>>(new []{new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S129", "Availability Zones"), s => s.AvailabilityZones), new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S130", "VPC ID"), s => s.VPCId) }),
                new List<KeyValuePair<string, Func<EBSLoadBalancer, string>>>(new []{new KeyValuePair<string, Func<EBSLoadBalancer, string>>(null, s => s.State) })
            };

            // The null-conditional on _awsOld passes null instead of throwing when there is no
            // previous snapshot. The lambda decides which current and previous balancers count as
            // the same one; an ARN that differs between snapshots makes them unequal.
            AddSummaryComparisonTables(doc, kvps, valueData, _aws.GetEBSLoadBalancers(), _awsOld?.GetEBSLoadBalancers(), (a, b) => a.LoadBalancerARN == b.LoadBalancerARN, null);

        }

        /// <summary>
        /// Writes the security group comparison using the horizontal table builder, with one flat
        /// extractor per column instead of labelled lists.
        /// </summary>
        private void EC2SecurityGroupsSection(WordDocument doc)
        {
            // Six columns whose widths sum to 100 (20+20+20+15+13+12), each with its own heading.
            IEnumerable<KeyValuePair<String, int>> kvps = new[]
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S102", "Group Name"), 20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S103", "Group ID"), 20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S108", "Description"), 20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S130", "VPC ID"), 15),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S113", "Owner ID"), 13),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S131", "Rule Count"), 12)
            };
            // Extractors follow the header order one to one, six each. The last one folds both
            // rule counts into one cell. Where the lookups return the English texts, inbound 3 and
            // outbound 2 give "Inbound: 3 Outbound: 2".
            IEnumerable<Func<EC2SecurityGroup, String>> valueData = new Func<EC2SecurityGroup, String>[] { x => x.GroupName, x => x.GroupId, x => x.Description, x => x.VPCId, x => x.OwnerId, x => IL8NHelper._getstring(category, "S132", "Inbound: ") + x.InboundRuleCount + " " + IL8NHelper._getstring(category, "S133", "Outbound: ") + x.OutbondRuleCount };


            // Groups are paired across snapshots by GroupId; _awsOld being null yields a null
            // previous collection.
            AddHorizontalComparisonTables(doc, kvps, valueData, _aws.GetEC2SecurityGroups(), _awsOld?.GetEC2SecurityGroups(), (a, b) => a.GroupId == b.GroupId, null);
        }

        /// <summary>
        /// Writes the EBS volume comparison, pairing current and previous volumes by VolumeId.
        /// </summary>
        private void EC2VolumesSection(WordDocument doc)
        {
            // Five columns of width 20 each, totalling 100. The empty header sits beside Details,
            // so both detail columns fall under that one heading.
            KeyValuePair<String, int>[] kvps = new[]
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S134", "Volume ID"), 20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S135", "Volume Type"), 20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
                new KeyValuePair<string, int>("", 20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S82", "State"), 20)
            };
            // Five lists line up with the five headers. Units are appended as text, so Size 100
            // shows as "100 GiB" and Throughput 125 as "125 MiB/s". Iops is turned into a string
            // through ToString.
            var valueData = new List<KeyValuePair<String, Func<EC2Volume, String>>>[]
            {
                new List<KeyValuePair<string, Func<EC2Volume, string>>>(new []{new KeyValuePair<string, Func<EC2Volume, string>>(null, v => v.VolumeId)}),
                new List<KeyValuePair<string, Func<EC2Volume, string>>>(new []{new KeyValuePair<string, Func<EC2Volume, string>>(null, v => v.VolumeType)}),
                new List<KeyValuePair<string, Func<EC2Volume, string>>>(new []{new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S136", "Size"), v => v.Size + " GiB"), new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S137", "IOPS"), v => v.Iops.ToString()), new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S138", "Throughput"), v => v.Throughput + " MiB/s") }),
                new List<KeyValuePair<string, Func<EC2Volume, string>>>(new []{new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S123", "Availability Zone"), v => v.AvailabilityZone), new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S107", "Snapshot ID"), v => v.SnapshotId), new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S139", "Attached Instance IDs"), v => v.AttachmentsByInstanceId), new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S140", "Creation Date"), v => v.Created)}),
                new List<KeyValuePair<string, Func<EC2Volume, string>>>(new []{new KeyValuePair<string, Func<EC2Volume, string>>(null, v => v.State)})
            };

            // The matching lambda compares VolumeId only, so other fields of a paired volume may
            // differ between snapshots.
            AddSummaryComparisonTables(doc, kvps, valueData, _aws.GetEC2Volumes(), _awsOld?.GetEC2Volumes(), (a, b) => a.VolumeId == b.VolumeId, null);

        }

        /// <summary>
        /// Writes the RDS instance comparison, pairing current and previous databases by
        /// InstanceIdentifier.
        /// </summary>
        private void RDSDBInstancesSection(WordDocument doc)
        {
            // Six columns summing to 100 (20+20+15+15+15+15). Details spans three columns through
            // two empty headers.
            KeyValuePair<String, int>[] kvps = new[]
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S141", "Instance Identifier"), 20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S143", "Engine"), 20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 15),
                new KeyValuePair<string, int>("", 15),
                new KeyValuePair<string, int>("", 15),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S142", "Status"), 15)
            };
            // Six lists line up with the six headers. Engine and version are joined as Engine + "
            // (" + EngineVersion + ")", so "E" and "V" give "E (V)". When MultiAZ is true, the
            // Multi-AZ label is appended straight after the zone text with no separator; when
            // false, nothing is added. Encrypted is rendered through GetYesNoFromBool.
            // PromotionTier, MaxAllocatedStorage, Iops and PendingChanges go through ToString.
            var valueData = new List<KeyValuePair<String, Func<RDSDatabase, String>>>[]
            {
                new List<KeyValuePair<string, Func<RDSDatabase, string>>>(new []{new KeyValuePair<string, Func<RDSDatabase, string>>(null, d => d.InstanceIdentifier)}),
                new List<KeyValuePair<string, Func<RDSDatabase, string>>>(new []{new KeyValuePair<string, Func<RDSDatabase, string>>(null, d => d.Engine + " (" + d.EngineVersion + ")")}),
                new List<KeyValuePair<string, Func<RDSDatabase, string>>>(new []{new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S184", "Cluster Identifier"), d => d.ClusterIdentifier), new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S123", "Availability Zone"), d => d.AvailabilityZone + (d.MultiAZ ? IL8NHelper._getstring(category, "S185", "Multi-AZ") : "")), new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S186", "Region"), d => d.Region), new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S187", "Associated Roles"), d => d.AssociatedRoles), new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S153", "Creation Date"), d => d.Created)}),
                new List<KeyValuePair<string, Func<RDSDatabase, string>>>(new []{new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S148", "Instance Port"), d => d.InstancePort), new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S188", "Preferred Maintenance Window"), d => d.PreferedMaintenenceWindow), new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S189", "Security Groups"), d => d.SecurityGroups), new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S190", "Subnet Group"), d => d.DBSubnetGroupName), new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S191", "Option Group"), d => d.OptionGroup), new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S192", "Promotion Tier"), d => d.PromotionTier.ToString())}),
                new List<KeyValuePair<string, Func<RDSDatabase, string>>>(new []{new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S144", "Allocated Storage"), d => d.AllocatedStorage + " GiB"), new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S193", "Max Allocated Storage"), d => d.MaxAllocatedStorage.ToString()), new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S178", "Storage Type"), d => d.StorageType), new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S137", "IOPS"), d => d.Iops.ToString()), new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S194", "Character Set"), d => d.CharacterSetName), new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S118", "Encrypted"), d => GetYesNoFromBool(d.Encrypted))}),
                new List<KeyValuePair<string, Func<RDSDatabase, string>>>(new []{new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S196", "Instance Status"), d => d.InstanceStatus), new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S197", "Activity Stream Status"), d => d.ActivityStreamStatus), new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S195", "Pending Changes"), d => d.PendingChanges.ToString())})
            };


            // Databases whose InstanceIdentifier matches in both snapshots are treated as the same
            // instance for comparison; the trailing null argument is passed as in every other
            // section.
            AddSummaryComparisonTables(doc, kvps, valueData, _aws.GetRDSDataBases(), _awsOld?.GetRDSDataBases(), (a, b) => a.InstanceIdentifier == b.InstanceIdentifier, null);
        }
    }
}
