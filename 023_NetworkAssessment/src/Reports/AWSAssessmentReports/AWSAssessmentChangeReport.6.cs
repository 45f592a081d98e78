/*
 * Builds the EC2 change-report sections for Elastic IPs, key pairs, placement groups, snapshots
 * and dedicated hosts in a Word document. Each method pairs a column list of localized header text
 * and width with per-column value getters, then hands both to a shared table helper along with the
 * current resource list from _aws and the earlier one from _awsOld. The predicate passed last is
 * how an item in one list is matched to the same item in the other. Summary tables take groups of
 * labelled getters per column, while horizontal tables take one getter per column.
 */
using NetworkAssessment.aws;
using NetworkAssessment.IL8N;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.AWSAssessmentReports
{
    public partial class AWSAssessmentChangeReport
    {
        /// <summary>
        /// Adds the Elastic IP section, matching old and new addresses by public IP.
        /// </summary>
        void EC2ElasticIPsSection(Independentsoft.Office.Word.WordDocument doc)
        {
            // Seven columns whose widths add up to 100 (15+10+10+15+11+19+20). The last header is
            // an empty string, so its column sits under the preceding Details heading. Each header
            // is looked up by its S key in category, with English text alongside.
            var columns = new KeyValuePair<string, int>[] { new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S85", "Elastic IP"), 15), new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S87", "Scope"), 10), new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S88", "Public IP Pool"), 10), new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S89", "Private IP"), 15), new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S92", "Network Border Group"), 11), new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 19), new KeyValuePair<string, int>("", 20) };
            // One list per column, in column order, so seven lists for seven columns. The first
            // five hold a single getter keyed with null, so they carry no label; the last two hold
            // labelled getters, four and three of them. Together these fill the Details column and
            // the unnamed column after it.
            var rows = new List<KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>>[] { new List<KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>>() { new KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>(null, i=>i.PublicIP)},
                             new List<KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>>() { new KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>(null, i=>i.Scope)},
                            new List<KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>>() { new KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>(null, i=>i.PublicIPv4Pool)},
                            new List<KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>>() { new KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>(null, i=>i.PrivateIP)},
                            new List<KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>>() { new KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>(null, i=>i.NetworkBorderGroup)},
                            new List<KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>>() { new KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>(IL8NHelper._getstring(category, "S90", "Customer Owned IP"), i=>i.CustomerOwnedIP),
                                                                            new KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>(IL8NHelper._getstring(category, "S91", "Customer Owned IP Pool"), i=>i.CustomerOwnedIPv4Pool),
                                                                            new KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>(IL8NHelper._getstring(category, "S93", "Network Interface ID"), i=>i.NetworkInterfaceId),
                                                                            new KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>(IL8NHelper._getstring(category, "S94", "Network Interface Owner ID"), i=>i.NetworkInterfaceOwnerId)},
                            new List<KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>>() { new KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>(IL8NHelper._getstring(category, "S95", "Associated Instance ID"), i=>i.InstanceId),
                                                                            new KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>(IL8NHelper._getstring(category, "S96", "Allocation ID"), i=>i.AllocationId),
                                                                            new KeyValuePair<string, Func<NetworkAssessment.aws.EC2Address, string>>(IL8NHelper._getstring(category, "S97", "Association ID"), i=>i.AssociationId)}
            };
            // When _awsOld is null, the null-conditional call passes null as the old list instead
            // of throwing. Column and row arrays must stay the same length and in the same order.
            AddSummaryComparisonTables<NetworkAssessment.aws.EC2Address>(doc, columns, rows, this._aws.GetEC2Addresses(), this._awsOld?.GetEC2Addresses(), (EC2Address a, EC2Address b) => {
                // Addresses are the same item when PublicIP is equal. A change to any other field
                // is therefore a change to that address, not a removal and an addition.
                return a.PublicIP == b.PublicIP;
            });
        }

        /// <summary>
        /// Adds the key-pair section as a horizontal table with one plain value per column.
        /// </summary>
        void EC2KeypairsSection(Independentsoft.Office.Word.WordDocument doc)
        {
            // Five columns of width 20 each, adding up to 100.
            var columns = new KeyValuePair<string, int>[] { new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S73", "Key Name"), 20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S98", "Key Pair ID"), 20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S99", "Fingerprint"), 20), 
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S100", "Creation Time"), 20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S101", "Type"), 20) 
            };
            // One getter per column, in the same order as the headers above: name, ID,
            // fingerprint, creation time, type.
            var rows = new Func<NetworkAssessment.aws.EC2KeyPair, string>[] {
                x=>x.KeyName,
                x=>x.KeyPairId,
                x=>x.FingerPrint,
                x=>x.CreateTime,
                x=> x.Type
            };

            // Uses the horizontal helper because each column holds one value with no labelled
            // sub-entries.
            AddHorizontalComparisonTables<NetworkAssessment.aws.EC2KeyPair>(doc, columns, rows, this._aws.GetEC2KeyPairs(), this._awsOld?.GetEC2KeyPairs(), (NetworkAssessment.aws.EC2KeyPair a, NetworkAssessment.aws.EC2KeyPair b) => {
                // Key pairs are matched by KeyPairId, not KeyName, so a renamed pair with the same
                // ID still counts as the same item.
                return a.KeyPairId == b.KeyPairId;
            });
        }

        /// <summary>
        /// Adds the placement-group section, one value per column.
        /// </summary>
        void EC2PlacementGroupsSection(Independentsoft.Office.Word.WordDocument doc)
        {
            // Six columns whose widths add up to 100 (25+20+20+15+10+10). The State header reuses
            // key S82, shared with the snapshot and dedicated-host sections.
            var columns = new KeyValuePair<string, int>[] { new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S102", "Group Name"), 25), 
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S103", "Group ID"), 20), 
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S104", "Group ARN"), 20), 
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S105", "Strategy"), 15), 
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S106", "Partition Count"), 10),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S82", "State"), 10) 
            };
            // Six getters matching the six headers in order. PartitionCount is returned as the
            // string the model holds, with no formatting here.
            var rows = new Func<NetworkAssessment.aws.EC2PlacementGroup, string>[] { x=> x.GroupName,
                                x=>x.GroupId,
                                x=>x.GroupARN,
                                x=>x.Strategy,
                                x=>x.PartitionCount,
                                x=>x.State
            };
            // The old list comes from _awsOld when it exists and is null otherwise.
            AddHorizontalComparisonTables<NetworkAssessment.aws.EC2PlacementGroup>(doc, columns, rows, this._aws.GetEC2PlacementGroups(), this._awsOld?.GetEC2PlacementGroups(), (NetworkAssessment.aws.EC2PlacementGroup a, NetworkAssessment.aws.EC2PlacementGroup b) =>
            {
                // Placement groups are matched by GroupId.
                return a.GroupId == b.GroupId;
            });
        }

        /// <summary>
        /// Adds the snapshot section, combining plain columns with labelled detail groups.
        /// </summary>
        void EC2SnapshotsSection(Independentsoft.Office.Word.WordDocument doc)
        {
            // Five columns whose widths add up to 100 (25+25+20+15+15). The empty-titled fourth
            // column continues the Details heading, as in the Elastic IP section.
            var columns = new KeyValuePair<string, int>[] { new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S107", "Snapshot ID"), 25),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S108", "Description"), 25),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20), 
                new KeyValuePair<string, int>("", 15),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S109", "Encryption"), 15)
            };
            // Five lists for five columns. ID and description are unlabelled; the state group
            // (four entries) and the owner group (five entries) fill the two detail columns; the
            // last group fills Encryption. Volume size gets " GiB" appended, so 8 becomes "8 GiB".
            var rows = new List<KeyValuePair<string, Func<NetworkAssessment.aws.EC2Snapshot, string>>>[] { new List<KeyValuePair<string, Func<NetworkAssessment.aws.EC2Snapshot, string>>>() { new KeyValuePair<string, Func<NetworkAssessment.aws.EC2Snapshot, string>>(null, s=>s.ShapshotId)},
                             new List<KeyValuePair<string, Func<NetworkAssessment.aws.EC2Snapshot, string>>>() { new KeyValuePair<string, Func<NetworkAssessment.aws.EC2Snapshot, string>>(null, s=>s.Description)},
                            new List<KeyValuePair<string, Func<EC2Snapshot, string>>>() { new KeyValuePair<string, Func<NetworkAssessment.aws.EC2Snapshot, string>>(IL8NHelper._getstring(category, "S82", "State"), s=>s.State),
                                                                            new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S110", "Start Time"), s=>s.StartTime),
                                                                            new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S111", "Volume ID"), s=>s.VolumeId),
                                                                            new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S112", "Volume Size"), s=>s.VolumeSize + " GiB")},
                            new List<KeyValuePair<string, Func<EC2Snapshot, string>>>() { new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S113", "Owner ID"), s=>s.OwnerId),
                                                                            new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S114", "Owner Alias"), s=>s.OwnerAlias),
                                                                            new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S115", "Outpost ARN"), s=>s.OutpostARN),
                                                                            new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S116", "Archived"), s=>GetYesNoFromBool(s.IsArchived)),
                                                                            new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S117", "Re-archives On"), s=> ReplaceDateMinValueWithEmpty(s.RestoreExpiryTime))},
                            new List<KeyValuePair<string, Func<EC2Snapshot, string>>>() { new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S118", "Encrypted"), s=>GetYesNoFromBool(s.Encrypted)),
                                                                            new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S119", "KMS Key ID"), s=>s.Encrypted ? s.KMSKeyId : "")}
            };
            // Current and old snapshot lists go to the summary helper together with the matching
            // rule below.
            AddSummaryComparisonTables<NetworkAssessment.aws.EC2Snapshot>(doc, columns, rows, this._aws.GetEC2Snapshots(), this._awsOld?.GetEC2Snapshots(), (NetworkAssessment.aws.EC2Snapshot a, NetworkAssessment.aws.EC2Snapshot b) => {
                // Snapshots are matched on ShapshotId, the property name as the model spells it.
                return a.ShapshotId == b.ShapshotId;
            });
        }

        /// <summary>
        /// Adds the dedicated-host section with an ID column, one wide details column and a status
        /// column.
        /// </summary>
        void EC2DedicatedHostsSection(Independentsoft.Office.Word.WordDocument doc)
        {
            // Three columns whose widths add up to 100 (25+55+20). Details takes 55 because it
            // holds five labelled values.
            var columns = new KeyValuePair<string, int>[] { new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S120", "ID"), 25),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 55),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S68", "Status"), 20)};
            // Three lists for three columns. The unlabelled HostId goes first; five placement and
            // ownership values fill Details; state, allocation time, auto-placement and host
            // recovery fill Status.
            var rows = new List<KeyValuePair<string, Func<NetworkAssessment.aws.EC2DedicatedHost, string>>>[] { new List<KeyValuePair<string, Func<NetworkAssessment.aws.EC2DedicatedHost, string>>>() { new KeyValuePair<string, Func<NetworkAssessment.aws.EC2DedicatedHost, string>>(null, h=>h.HostId)},
                             new List<KeyValuePair<string, Func<NetworkAssessment.aws.EC2DedicatedHost, string>>>() { new KeyValuePair<string, Func<NetworkAssessment.aws.EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S121", "Instance Type"), h=>h.InstanceType),
                                                                            new KeyValuePair<string, Func<NetworkAssessment.aws.EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S122", "Reservation ID"), h=>h.HostReservationId),
                                                                            new KeyValuePair<string, Func<NetworkAssessment.aws.EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S123", "Availability Zone"), h=>h.AvailabilityZone),
                                                                            new KeyValuePair<string, Func<NetworkAssessment.aws.EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S113", "Owner ID"), h=>h.OwnerId),
                                                                            new KeyValuePair<string, Func<NetworkAssessment.aws.EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S115", "Outpost ARN"), h=>h.OutpostARN)},
                            new List<KeyValuePair<string, Func<NetworkAssessment.aws.EC2DedicatedHost, string>>>() { new KeyValuePair<string, Func<NetworkAssessment.aws.EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S82", "State"), h=>h.State),
                                                                            new KeyValuePair<string, Func<NetworkAssessment.aws.EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S124", "Allocation Time"), h=>h.AllocationTime),
                                                                            new KeyValuePair<string, Func<NetworkAssessment.aws.EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S125", "Auto-Placement"), h=>h.AutoPlacement),
                                                                            new KeyValuePair<string, Func<NetworkAssessment.aws.EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S126", "Host Recovery"), h=>h.HostRecovery)}
            };
            // Uses the same summary helper as the Elastic IP and snapshot sections, with old hosts
            // taken from _awsOld when it is present.
            AddSummaryComparisonTables<NetworkAssessment.aws.EC2DedicatedHost>(doc, columns, rows, this._aws.GetEC2DedicatedHosts(), this._awsOld?.GetEC2DedicatedHosts(), (NetworkAssessment.aws.EC2DedicatedHost a, NetworkAssessment.aws.EC2DedicatedHost b) => {
                // Dedicated hosts are matched by HostId.
                return a.HostId == b.HostId;
            });
        }
    }
}
