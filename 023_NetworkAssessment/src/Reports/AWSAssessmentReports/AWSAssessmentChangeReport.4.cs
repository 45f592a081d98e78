/*
 * Builds six sections of an AWS change report, covering IAM managed policies, IAM identity
 * providers, VPCs, NAT gateways, subnets and internet gateways. Each section method describes its
 * table as localized column headers with widths, plus functions that read display strings from one
 * record. It then hands these, with the current records from _aws and the previous records from
 * _awsOld, to a shared table helper. It also passes a predicate that pairs old and new records by
 * their identifier. When _awsOld is null, the null-conditional call passes null as the previous
 * set instead of throwing.
 */
using Ionic.Zip;
using Independentsoft.Office.Word;
using NetworkAssessment.aws;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using TableRow = Independentsoft.Office.Word.TableRow;
using TableCell = Independentsoft.Office.Word.TableCell;
using TablePropertyExceptions = Independentsoft.Office.Word.TablePropertyExceptions;
using ConditionalFormatting = Independentsoft.Office.Word.ConditionalFormatting;
using WordDocument = Independentsoft.Office.Word.WordDocument;
using ShadingColor = Independentsoft.Office.Word.ShadingColor;
using ShadingPattern = Independentsoft.Office.Word.ShadingPattern;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.AWSAssessmentReports
{
	public partial class AWSAssessmentChangeReport
	{
		/// <summary>
		/// Describes the managed-policy comparison as a five-column summary table and passes it to
		/// AddSummaryComparisonTables.
		/// </summary>
		private void IAMPoliciesSection(WordDocument doc)
		{
			// Each pair is a localized label from IL8NHelper._getstring (category, key, English
			// text) and a width. The widths 20+10+23+22+25 add up to 100.
			var detailHeaders = new[]
			{
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S57", "Name"), 20),
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S58", "Path"), 10),
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S108", "Description"), 23),
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 22),
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S154", "Attached Entities"), 25)
			};

			// Holds one list per header, in the same order, so index 0 fills the Name column and
			// index 4 fills Attached Entities. The attached-entity functions join every attachment
			// with ", ", each written as path + name + " (" + id + ")". A user at path "/" named
			// "ops" with ID "AID1" becomes "/ops (AID1)", and a policy with no attached users
			// yields an empty string.
			var detailFields = new[]
			{
				new List<KeyValuePair<string, Func<IAMManagedPolicy, string>>>
				{
					// A null label marks an entry whose value stands alone in its column. Entries
					// in the Details and Attached Entities lists carry labels instead.
					new KeyValuePair<string, Func<IAMManagedPolicy, string>>(null, p => p.PolicyName)
				},
				new List<KeyValuePair<string, Func<IAMManagedPolicy, string>>>
				{
					new KeyValuePair<string, Func<IAMManagedPolicy, string>>(null, p => p.Path)
				},
				new List<KeyValuePair<string, Func<IAMManagedPolicy, string>>>
				{
					new KeyValuePair<string, Func<IAMManagedPolicy, string>>(null, p => p.Description)
				},
				new List<KeyValuePair<string, Func<IAMManagedPolicy, string>>>
				{
					new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S155", "Policy ID"), p => p.PolicyId),
					new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S140", "Creation Date"), p => p.CreateDate),
					new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S156", "Last Updated Date"), p => p.UpdatedDate)
				},
				new List<KeyValuePair<string, Func<IAMManagedPolicy, string>>>
				{
					new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S157", "Users"), p => string.Join(", ", p.AttachedUsers.Select(x => x.Path + x.UserName + " (" + x.UserID + ")"))),
					new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S158", "Groups"), p => string.Join(", ", p.AttachedGroups.Select(x => x.Path + x.GroupName + " (" + x.GroupId + ")"))),
					new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S159", "Roles"), p => string.Join(", ", p.AttachedRoles.Select(x => x.Path + x.RoleName + " (" + x.RoleId + ")")))
				},
			};
			// Policies are paired across the two assessments by PolicyId only, so a renamed policy
			// with the same ID counts as the same record.
			AddSummaryComparisonTables(doc, detailHeaders, detailFields, _aws.GetIAMPolicies(), _awsOld?.GetIAMPolicies(), (a, b) => a.PolicyId == b.PolicyId);
		}

		/// <summary>
		/// Lays out identity providers as a flat row table with one function per column, using
		/// AddHorizontalComparisonTables.
		/// </summary>
		private void IAMIdentityProvidersSection(WordDocument doc)
		{
			// Four equal columns of 25, adding up to 100.
			var headers = new[]
			{
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S60", "ARN"), 25),
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S72", "Type"), 25),
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S233", "Valid Until"), 25),
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S234", "Created"), 25),
			};
			// These functions map by position onto headers, so adding a column means adding to
			// both arrays in the same order. ValidUntil goes through ReplaceDateMinValueWithEmpty
			// before it is shown.
			var functions = new Func<IAMIdentityProvider, string>[]
			{
				x => x.ARN,
				x => x.Type,
				x => ReplaceDateMinValueWithEmpty(x.ValidUntil) ,
				x => x.Created
			};
			// Both data calls pass the same argument, so the old and new lists are fetched the
			// same way. Providers are matched by ARN.
			AddHorizontalComparisonTables(doc,
				headers,
				functions,
				_aws.GetIAMIdentityProviders(""), _awsOld?.GetIAMIdentityProviders(""),
				(a, b) => a.ARN == b.ARN
			);
		}

		/// <summary>
		/// Builds the VPC summary table, keyed by VPC ID.
		/// </summary>
		private void VPCsSection(WordDocument doc)
		{
			// Five columns of 20. The third and fourth headers are empty strings, so those columns
			// get no title of their own while their fields carry labels.
			var detailHeaders = new[]
			{
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S199", "VPC ID"), 20),
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
				new KeyValuePair<string, int>("", 20),
				new KeyValuePair<string, int>("", 20),
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S82", "State"), 20)
			};

			// Five field lists line up with the five headers. IsDefault is turned into display
			// text through GetYesNoFromBool rather than bool.ToString.
			var detailFields = new[]
			{
				new List<KeyValuePair<string, Func<EC2VPC, string>>>
				{
					new KeyValuePair<string, Func<EC2VPC, string>>(null, v => v.VPCId)
				},
				new List<KeyValuePair<string, Func<EC2VPC, string>>>
				{
					new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S200", "Is Default"), v => GetYesNoFromBool(v.IsDefault)),
					new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S201", "Tenancy"), v => v.Tenancy)
				},
				new List<KeyValuePair<string, Func<EC2VPC, string>>>
				{
					new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S202", "DHCP Options ID"), v => v.DHCPOptionsId),
					new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S203", "Owner ID"), v => v.OwnerId)
				},
				new List<KeyValuePair<string, Func<EC2VPC, string>>>
				{
					new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S204", "CIDR Blocks (IPv4)"), v => v.IPv4CIDRBlocks),
					new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S205", "CIDR Blocks (IPv6)"), v => v.IPv6CIDRBlocks)
				},
				new List<KeyValuePair<string, Func<EC2VPC, string>>>
				{
					new KeyValuePair<string, Func<EC2VPC, string>>(null, v => v.State),
				},
			};

			// VPCs are paired by VPCId, and the old set comes from _awsOld when it is present.
			AddSummaryComparisonTables(doc, detailHeaders, detailFields, _aws.GetEC2VPCs(""), _awsOld?.GetEC2VPCs(""), (a, b) => a.VPCId == b.VPCId);
		}

		/// <summary>
		/// Builds the NAT gateway summary table, following the same layout as the VPC section.
		/// </summary>
		private void VPCNATGatewaysSection(WordDocument doc)
		{
			// The fifth header reads Status, while its field list below shows State, Creation Date
			// and Deleted.
			var detailHeaders = new[]
			{
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S240", "NAT Gateway ID"), 20),
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
				new KeyValuePair<string, int>("", 20),
				new KeyValuePair<string, int>("", 20),
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S68", "Status"), 20)
			};

			// The last list holds three labeled entries. Deleted goes through
			// ReplaceDateMinValueWithEmpty, while Created is shown as stored.
			var detailFields = new[]
			{
				new List<KeyValuePair<string, Func<EC2NatGateway, string>>>
				{
					// The ID column has a single unlabeled value.
					new KeyValuePair<string, Func<EC2NatGateway, string>>(null, n => n.NatGatewayId)
				},
				new List<KeyValuePair<string, Func<EC2NatGateway, string>>>
				{
					new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S85", "Elastic IP"), n => n.ElasticIp),
					new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S80", "Private IP"), n => n.PrivateIp)
				},
				new List<KeyValuePair<string, Func<EC2NatGateway, string>>>
				{
					new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S206", "Connectivity Type"), n => n.ConnectivityType),
					new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S93", "Network Interface ID"), n => n.NetworkInterfaceId)
				},
				new List<KeyValuePair<string, Func<EC2NatGateway, string>>>
				{
					new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S199", "VPC ID"), n => n.VPCId),
					new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S75", "Subnet ID"), n => n.SubnetId)
				},
				new List<KeyValuePair<string, Func<EC2NatGateway, string>>>
				{
					new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S82", "State"), n => n.State),
					new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S140", "Creation Date"), n => n.Created),
					new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S207", "Deleted"), n => ReplaceDateMinValueWithEmpty(n.Deleted))
				},
			};
			// Gateways are matched across assessments by NatGatewayId.
			AddSummaryComparisonTables(doc, detailHeaders, detailFields, _aws.GetEC2NatGateways(""), _awsOld?.GetEC2NatGateways(""), (a, b) => a.NatGatewayId == b.NatGatewayId);
		}

		/// <summary>
		/// Builds the subnet summary table, keyed by subnet ID.
		/// </summary>
		private void VPCSubnetsSection(WordDocument doc)
		{
			// Five columns of 20, adding up to 100, with two untitled middle columns.
			var detailHeaders = new[]
			{
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S75", "Subnet ID"), 20),
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
				new KeyValuePair<string, int>("", 20),
				new KeyValuePair<string, int>("", 20),
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S68", "Status"), 20)
			};

			// The Details list holds three labeled entries, ARN, VPC and Outpost ARN.
			// AvailableIPv4Count is converted with ToString, and both boolean flags go through
			// GetYesNoFromBool.
			var detailFields = new[]
			{
				new List<KeyValuePair<string, Func<EC2Subnet, string>>>
				{
					// The first column shows only the subnet ID, with no label.
					new KeyValuePair<string, Func<EC2Subnet, string>>(null, s => s.SubnetId)
				},
				new List<KeyValuePair<string, Func<EC2Subnet, string>>>
				{
					new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S208", "Subnet ARN"), s => s.SubnetARN),
					new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S199", "VPC ID"), s => s.VPCId),
					new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S115", "Outpost ARN"), s => s.OutpostARN)
				},
				new List<KeyValuePair<string, Func<EC2Subnet, string>>>
				{
					new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S213", "CIDR Block (IPv4)"), s => s.IPv4CIDRBlock),
					new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S214", "CIDR Block (IPv6)"), s => s.IPv6CIDRBlock),
					new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S209", "Map Public IP on Launch"), s => GetYesNoFromBool(s.MapPublicIpOnLaunch))
				},
				new List<KeyValuePair<string, Func<EC2Subnet, string>>>
				{
					new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S123", "Availability Zone"), s => s.AvailabilityZone),
					new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S210", "Is AZ Default"), s => GetYesNoFromBool(s.IsDefaultForAZ))
				},
				new List<KeyValuePair<string, Func<EC2Subnet, string>>>
				{
					new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S82", "State"), s => s.State),
					new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S211", "Available IPv4 Addresses"), s => s.AvailableIPv4Count.ToString())
				},
			};
			// Subnets are paired by SubnetId.
			AddSummaryComparisonTables(doc, detailHeaders, detailFields, _aws.GetEC2Subnets(""), _awsOld?.GetEC2Subnets(""), (a, b) => a.SubnetId == b.SubnetId);
		}

		/// <summary>
		/// Builds the internet gateway table as flat rows, one value per column.
		/// </summary>
		private void VPCInternetGatewaysSection(WordDocument doc)
		{
			// Four columns of 20, which add up to 80, unlike the other sections that add up to
			// 100.
			var headers = new[]
			{
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S212", "Internet Gateway ID"), 20),
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S199", "VPC ID"), 20),
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S203", "Owner ID"), 20),
				new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S82", "State"), 20)
			};
			// Entries follow the header order: ID, VPC, owner, state. The VPC is read from VpcId,
			// which is spelled differently from VPCId on the VPC and subnet records.
			var functions = new Func<EC2InternetGateway, string>[]
			{
				x => x.InternetGatewayId,
				x => x.VpcId,
				x => x.OwnerId,
				x => x.State,
			};
			// Gateways are paired by InternetGatewayId, with the previous list coming from _awsOld
			// when it is loaded.
			AddHorizontalComparisonTables(doc,
				headers,
				functions,
				_aws.GetEC2InternetGateways(""), _awsOld?.GetEC2InternetGateways(""),
				(a, b) => a.InternetGatewayId == b.InternetGatewayId
			);

		}
	}
}
