/*
 * Builds three sections of an AWS change report, for VPN connections, VPC peering connections and
 * EC2 instances, and adds each one to a Word document. Each method defines two parallel arrays.
 * The first gives each column a header and a width. The second gives each column a list of label
 * and selector pairs that turn one record into cell text. Both arrays, the current records from
 * _aws and the earlier records from _awsOld, go to AddSummaryComparisonTables, along with a
 * predicate that pairs a current record with an earlier one by its ID. The three methods share no
 * state beyond those fields, so they can be called in any order.
 */
using Independentsoft.Office.Word;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.AWSAssessmentReports
{
    public partial class AWSAssessmentChangeReport
    {
        #region VPCVPNConnectionsSection

        /// <summary>
        /// Adds the VPN connection section, with five columns whose widths of 20 each add up to
        /// 100.
        /// </summary>
        void VPCVPNConnectionsSection(WordDocument doc)
        {
            // Each header comes from IL8NHelper._getstring using the category field, a key and
            // English text. Entry i here describes the same column as list i in the table below,
            // so both arrays have five entries and must change together. The third header is an
            // empty string; its column holds the state, acceleration and static-route values.
            KeyValuePair<string, int>[] columns = new KeyValuePair<string, int>[]{
                   new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S241" , "VPN Connection ID"),20),
                   new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S86", "Details"),20),
                   new KeyValuePair<string, int>("",20),
                   new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S227", "Gateways"),20),
                   new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S215", "Network CIDRs"),20),
                };
            // Each list is one column. The entries in a list are pairs of a localized label and a
            // selector that reads one value from an aws.EC2VpnConnection. Selectors must return
            // strings, which is why the two booleans go through GetYesNoFromBool. The last list
            // has four entries, covering the local and remote IPv4 and IPv6 CIDRs.
            List<KeyValuePair<string, Func<aws.EC2VpnConnection, string>>>[] table = new List<KeyValuePair<string, Func<aws.EC2VpnConnection, string>>>[] {
	             new List<KeyValuePair<string,Func<aws.EC2VpnConnection, string>>>{
                     // The ID column holds a single selector whose label is null, unlike every
                     // labelled entry in the other columns.
                     new KeyValuePair<string, Func<aws.EC2VpnConnection, string>>(null, v => v.VpnConnectionId)},

                new List<KeyValuePair<string,Func<aws.EC2VpnConnection, string>>>{
                     new KeyValuePair<string, Func<aws.EC2VpnConnection,string>>(IL8NHelper._getstring(category,"S219", "Category"), v => v.Category),
                     new KeyValuePair<string, Func<aws.EC2VpnConnection,string>>(IL8NHelper._getstring(category,"S72", "Type"), v => v.Type),
                     new KeyValuePair<string, Func<aws.EC2VpnConnection, string>>(IL8NHelper._getstring(category,"S220","Tunnel IP Version"), v => v.TunnelInsideIpVersion)},

                new List<KeyValuePair<string,Func<aws.EC2VpnConnection, string>>>{
                     new KeyValuePair<string, Func<aws.EC2VpnConnection, string>>(IL8NHelper._getstring(category,"S82", "State"), v => v.State),
                     new KeyValuePair<string, Func<aws.EC2VpnConnection, string>>(IL8NHelper._getstring(category,"S221","Acceleration Enabled"), v => GetYesNoFromBool(v.EnableAcceleration)),
                     new KeyValuePair<string, Func<aws.EC2VpnConnection, string>>(IL8NHelper._getstring(category,"S222","Static Routes Only"), v => GetYesNoFromBool(v.StaticRoutesOnly))},

                new List<KeyValuePair<string,Func<aws.EC2VpnConnection, string>>>{
                     new KeyValuePair<string, Func<aws.EC2VpnConnection, string>>(IL8NHelper._getstring(category,"S216", "VPN Gateway ID"), v => v.VpnGatewayId),
                     new KeyValuePair<string, Func<aws.EC2VpnConnection, string>>(IL8NHelper._getstring(category,"S217", "Transit Gateway ID"), v => v.TransitGatewayId),
                     new KeyValuePair<string, Func<aws.EC2VpnConnection, string>>(IL8NHelper._getstring(category,"S218", "Customer Gateway ID"), v => v.CustomerGatewayId)},

                 new List<KeyValuePair<string,Func<aws.EC2VpnConnection, string>>>{
                     new KeyValuePair<string, Func<aws.EC2VpnConnection, string>>(IL8NHelper._getstring(category,"S223", "Local (IPv4)"), v => v.LocalIPv4NetworkCIDR),
                     new KeyValuePair<string, Func<aws.EC2VpnConnection, string>>(IL8NHelper._getstring(category,"S224", "Local (IPv6)"), v => v.LocalIPv6NetworkCIDR),
                     new KeyValuePair<string, Func<aws.EC2VpnConnection, string>>(IL8NHelper._getstring(category,"S225", "Remote (IPv4)"), v => v.RemoteIPv4NetworkCIDR),
                     new KeyValuePair<string, Func<aws.EC2VpnConnection, string>>(IL8NHelper._getstring(category,"S226", "Remote (IPv6)"), v => v.RemoteIPv6NetworkCIDR)}
                };

            // When _awsOld is null, the ?. operator passes null as the earlier collection instead
            // of calling GetEC2VpnConnections. Records are paired by comparing VpnConnectionId
            // with string ==, which is ordinal and case-sensitive. For example, "vpn-1" matches
            // "vpn-1" but not "VPN-1", and two null IDs count as equal.
            AddSummaryComparisonTables(doc, columns, table, _aws.GetEC2VpnConnections(), _awsOld?.GetEC2VpnConnections(), (a, b) => a.VpnConnectionId == b.VpnConnectionId);
        }

        #endregion

        #region VPCPeeringConnectionsSection

        /// <summary>
        /// Adds the VPC peering section, with six columns whose widths (20 plus five times 16) add
        /// up to 100.
        /// </summary>
        void VPCPeeringConnectionsSection(WordDocument doc)
        {
            // The six headers line up one-to-one with the six lists in the table that follows. The
            // VPC ID, CIDR, Region and Owner ID columns each show both sides of the peering, not a
            // single value.
            KeyValuePair<string, int>[] columns = new KeyValuePair<string, int>[]{
                   new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S228" , "Peering Connection ID"),20),
                   new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S76", "VPC ID"),16),
                   new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S229", "CIDR"),16),
                   new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S51", "Region"),16),
                   new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S113", "Owner ID"),16),
                   new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S52", "Status"),16),
                };
            // The four middle lists each pair a Requester value with an Accepter value, reusing
            // the same keys S230 and S231. Any new per-side column should follow that pattern and
            // come with a matching header above.
            List<KeyValuePair<string, Func<aws.EC2VpcPeeringConnection, string>>>[] table = new List<KeyValuePair<string, Func<aws.EC2VpcPeeringConnection, string>>>[] {
	             new List<KeyValuePair<string,Func<aws.EC2VpcPeeringConnection, string>>>{
                     // The ID column is a single selector with a null label.
                     new KeyValuePair<string, Func<aws.EC2VpcPeeringConnection, string>>(null, v => v.PeeringConnectionId)},

                new List<KeyValuePair<string,Func<aws.EC2VpcPeeringConnection, string>>>{
                     new KeyValuePair<string, Func<aws.EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category,"S230", "Requester"), v => v.RequesterVpcId),
                     new KeyValuePair<string, Func<aws.EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category,"S231", "Accepter"), v => v.AccepterVpcId)},

                new List<KeyValuePair<string,Func<aws.EC2VpcPeeringConnection, string>>>{
                     new KeyValuePair<string, Func<aws.EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category,"S230", "Requester"), v => v.RequesterCIDR),
                     new KeyValuePair<string, Func<aws.EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category,"S231", "Accepter"), v => v.AccepterCIDR)},

                 new List<KeyValuePair<string,Func<aws.EC2VpcPeeringConnection, string>>>{
                     new KeyValuePair<string, Func<aws.EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category,"S230", "Requester"), v => v.RequesterRegion),
                     new KeyValuePair<string, Func<aws.EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category,"S231", "Accepter"), v => v.AccepterRegion)},

                 new List<KeyValuePair<string,Func<aws.EC2VpcPeeringConnection, string>>>{
                     new KeyValuePair<string, Func<aws.EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category,"S230", "Requester"), v => v.RequesterOwnerId),
                     new KeyValuePair<string, Func<aws.EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category,"S231", "Accepter"), v => v.AccepterOwnerId)},

                  new List<KeyValuePair<string,Func<aws.EC2VpcPeeringConnection, string>>>{
                     new KeyValuePair<string, Func<aws.EC2VpcPeeringConnection, string>>(null, v => v.Status),
                     new KeyValuePair<string, Func<aws.EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category,"S232", "Expires"), v => ReplaceDateMinValueWithEmpty(v.Expiration))},
                 };

            // Peering records are paired across the two snapshots by PeeringConnectionId, using
            // ordinal string equality. A null _awsOld again becomes a null earlier collection
            // through ?. .
            AddSummaryComparisonTables(doc, columns, table, _aws.GetEC2VpcPeeringConnections(), _awsOld?.GetEC2VpcPeeringConnections(), (a, b) => a.PeeringConnectionId == b.PeeringConnectionId);
        }
        #endregion

        #region EC2InstancesSection

        /// <summary>
        /// Adds the EC2 instance section, with six columns whose widths (20, 10, 18, 17, 20 and 15)
        /// add up to 100.
        /// </summary>
        void EC2InstancesSection(WordDocument doc)
        {
            // The order of these headers must match the order of the lists below. For example,
            // header index 4, Summary, describes the fifth list, which holds eight labelled
            // values.
            KeyValuePair<string, int>[] columns = new KeyValuePair<string, int>[]{
                   new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S65" , "Instance ID"),20),
                   new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S72", "Type"),10),
                   new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S67", "Private Address"),18),
                   new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S242", "Public Address"),17),
                   new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S66", "Summary"),20),
                   new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S68", "Status"),15),
                };
            // The instance ID and instance type columns each hold one selector with a null label.
            // The address columns pair an IP with a DNS name. The Summary column gathers
            // architecture, image, life cycle, key, security groups, subnet, VPC and IPv6 values.
            // The Status column holds state, monitoring and launch time. Every selector returns a
            // string, so any non-text property added here needs converting first.
            List<KeyValuePair<string, Func<aws.EC2Instance, string>>>[] table = new List<KeyValuePair<string, Func<aws.EC2Instance, string>>>[] {
                 new List<KeyValuePair<string,Func<aws.EC2Instance, string>>>{
                     // This single selector with a null label fills the Instance ID column.
                     new KeyValuePair<string, Func<aws.EC2Instance, string>>(null, i => i.InstanceId)},

                 new List<KeyValuePair<string,Func<aws.EC2Instance, string>>>{
                    new KeyValuePair<string, Func<aws.EC2Instance, string>>(null, i => i.InstanceType)},

                new List<KeyValuePair<string,Func<aws.EC2Instance, string>>>{
                     new KeyValuePair<string, Func<aws.EC2Instance, string>>(IL8NHelper._getstring(category,"S80", "Private IP"), i => i.PrivateIPAddress),
                     new KeyValuePair<string, Func<aws.EC2Instance, string>>(IL8NHelper._getstring(category,"S79", "Private DNS Name"), i => i.PrivateDNSName)},

                new List<KeyValuePair<string,Func<aws.EC2Instance, string>>>{
                     new KeyValuePair<string, Func<aws.EC2Instance, string>>(IL8NHelper._getstring(category,"S78", "Public IP"), i => i.PublicIPAddress),
                     new KeyValuePair<string, Func<aws.EC2Instance, string>>(IL8NHelper._getstring(category,"S77", "Public DNS Name"), i => i.PublicDNSName)},

                new List<KeyValuePair<string,Func<aws.EC2Instance, string>>>{
                     new KeyValuePair<string, Func<aws.EC2Instance, string>>(IL8NHelper._getstring(category,"S69", "Architecture"), i => i.Architecture),
                     new KeyValuePair<string, Func<aws.EC2Instance, string>>(IL8NHelper._getstring(category,"S70", "Image ID"), i => i.ImageId),
                     new KeyValuePair<string, Func<aws.EC2Instance, string>>(IL8NHelper._getstring(category,"S71", "Life Cycle"), i => i.InstanceLifeCycle),
                     new KeyValuePair<string, Func<aws.EC2Instance, string>>(IL8NHelper._getstring(category,"S73", "Key Name"), i => i.KeyName),
                     new KeyValuePair<string, Func<aws.EC2Instance, string>>(IL8NHelper._getstring(category,"S74", "Security Groups"), i => i.SecurityGroupNames),
                     new KeyValuePair<string, Func<aws.EC2Instance, string>>(IL8NHelper._getstring(category,"S75", "Subnet ID"), i => i.SubnetId),
                     new KeyValuePair<string, Func<aws.EC2Instance, string>>(IL8NHelper._getstring(category,"S76", "VPC ID"), i => i.VPCId),
                     new KeyValuePair<string, Func<aws.EC2Instance, string>>(IL8NHelper._getstring(category,"S81" , "IPv6 Address"), i => i.IPV6Address)},

                new List<KeyValuePair<string,Func<aws.EC2Instance, string>>>{
                     new KeyValuePair<string, Func<aws.EC2Instance, string>>(IL8NHelper._getstring(category,"S82", "State"), i => i.State),
                     new KeyValuePair<string, Func<aws.EC2Instance, string>>(IL8NHelper._getstring(category,"S83", "Monitoring"), i => i.MonitoringStatus),
                     new KeyValuePair<string, Func<aws.EC2Instance, string>>(IL8NHelper._getstring(category,"S84", "Launch Time"), i => i.LaunchTime)},
            };

            // Instances from the current and earlier snapshots are paired when their InstanceId
            // strings are equal under ordinal comparison. If _awsOld is null, only the current
            // list is passed, with null as the earlier collection.
            AddSummaryComparisonTables(doc, columns, table, _aws.GetEC2Instances(), _awsOld?.GetEC2Instances(), (a, b) => a.InstanceId == b.InstanceId);

        }

        #endregion
    }
}
