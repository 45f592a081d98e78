/*
 * Maps EC2 SDK response objects (instances, addresses, VPCs, key pairs, placement groups,
 * snapshots, security groups, dedicated hosts, volumes, NAT and internet gateways, subnets, VPN
 * and peering connections, regions) into flat PELMEVAN model records. Each list method projects
 * every element through a private single-item converter and builds a new list with the same order
 * and length, so an empty input gives an empty list. Nullable SDK values are flattened with
 * GetValueOrDefault, and nested collections are collapsed into single string columns through
 * ListToString. The class holds no fields, so its methods share no state and can be called in any
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Amazon.EC2.Model;
using AWSDataCollectionLib.DataBase.Models;
using AWSDataCollectionLib.DataBase.Adapters;

namespace AWSDataCollectionLib
{
    public static class AdapterEC2PELMEVAN
    {
        /// <summary>
        /// Ignores its argument and returns true for every instance, so it can stand wherever a
        /// Func&lt;Instance, bool&gt; predicate is expected and lets every instance through.
        /// </summary>
        public static bool ReturnsTrue(Instance instance)
        {
            return true;
        }
        internal static List<EC2InstancePELMEVAN> ConvertInstances(List<Instance> instances)
        {
            return instances.Select(ConvertInstance).ToList();
        }

        /// <summary>
        /// The SDK State and Monitoring objects are read through their nested members, taking the
        /// state name and the string form of the monitoring state. A missing LaunchTime becomes
        /// DateTime.MinValue rather than null.
        /// </summary>
        private static EC2InstancePELMEVAN ConvertInstance(Instance instance)
        {
            // Security group names and IDs are built from the same SecurityGroups list in the same
            // order, so the nth name in one string matches the nth ID in the other.
            return new EC2InstancePELMEVAN
            {
                InstanceId = instance.InstanceId,
                Architecture = instance.Architecture,
                ImageId = instance.ImageId,
                InstanceLifeCycle = instance.InstanceLifecycle,
                InstanceType = instance.InstanceType,
                Ipv6Address = instance.Ipv6Address,
                KeyName = instance.KeyName,
                LaunchTime = instance.LaunchTime.GetValueOrDefault(),
                PrivateDnsName = instance.PrivateDnsName,
                PrivateIpAddress = instance.PrivateIpAddress,
                PublicDnsName = instance.PublicDnsName,
                PublicIpAddress = instance.PublicIpAddress,
                State = instance.State.Name,
                SubnetId = instance.SubnetId,
                VpcId = instance.VpcId,
                SecurityGroupNames = instance.SecurityGroups.Select(x=>x.GroupName).ToList().ListToString(),
                SecurityGroupIDs = instance.SecurityGroups.Select(x => x.GroupId).ToList().ListToString(),
                Monitoring = instance.Monitoring.State.ToString()
            };
        }
        internal static List<EC2AddressPELMEVAN> ConvertAddresses(List<Address> addresses)
        {
            return addresses.Select(addr => ConvertAddress(addr)).ToList();
        }

        /// <summary>
        /// Address.Domain is stored under Scope. Every other field is a string copied as it stands,
        /// including any nulls.
        /// </summary>
        private static EC2AddressPELMEVAN ConvertAddress(Address address)
        {
            return new EC2AddressPELMEVAN
            {
                AllocationId = address.AllocationId,
                AssociationId = address.AssociationId,
                Scope = address.Domain,
                InstanceId = address.InstanceId,
                NetworkBorderGroup = address.NetworkBorderGroup,
                NetworkInterfaceId = address.NetworkInterfaceId,
                NetworkInterfaceOwnerId = address.NetworkInterfaceOwnerId,
                PrivateIpAddress = address.PrivateIpAddress,
                PublicIp = address.PublicIp,
                PublicIpv4Pool = address.PublicIpv4Pool,
                CustomerOwnedIpv4Pool = address.CustomerOwnedIpv4Pool,
                CustomerOwnedIp = address.CustomerOwnedIp
            };
        }

        internal static List<EC2VpcPELMEVAN> ConvertVpcs(List<Vpc> vpcs)
        {
            return vpcs.Select(vpc => ConvertVpc(vpc)).ToList();
        }
        private static EC2VpcPELMEVAN ConvertVpc(Vpc vpc)
        {
            // A VPC can carry several IPv4 and several IPv6 CIDR associations, and each set is
            // joined into one string. Tenancy takes the underlying string Value of the tenancy
            // constant, and an absent IsDefault is stored as false.
            return new EC2VpcPELMEVAN
            {
                VpcId = vpc.VpcId,
                State = vpc.State,
                IPv4CidrBlocks = vpc.CidrBlockAssociationSet.Select(cidr => cidr.CidrBlock).ToList().ListToString(),
                IPv6CidrBlocks = vpc.Ipv6CidrBlockAssociationSet.Select(cidr => cidr.Ipv6CidrBlock).ToList().ListToString(),
                DhcpOptionsID = vpc.DhcpOptionsId,
                Tenancy = vpc.InstanceTenancy.Value,
                IsDefault = vpc.IsDefault.GetValueOrDefault(),
                OwnerID = vpc.OwnerId
            };

        }

        internal static List<EC2KeyPairPELMEVAN> ConvertKeyPairs(List<KeyPairInfo> keyPairInfos)
        {
            return keyPairInfos.Select(keypairInfo => ConvertKeyPair(keypairInfo)).ToList();
        }

        /// <summary>
        /// An absent CreateTime becomes DateTime.MinValue. KeyFingerprint is stored under
        /// FingerPrint.
        /// </summary>
        private static EC2KeyPairPELMEVAN ConvertKeyPair(KeyPairInfo keyPairInfo)
        {
            return new EC2KeyPairPELMEVAN
            {
                KeyName = keyPairInfo.KeyName,
                Type = keyPairInfo.KeyType,
                CreateTime = keyPairInfo.CreateTime.GetValueOrDefault(),
                FingerPrint = keyPairInfo.KeyFingerprint,
                KeyPairID = keyPairInfo.KeyPairId
            };
        }
        internal static List<EC2PlacementGroupPELMEVAN> ConvertPlacementGroups(List<PlacementGroup> placementGroups)
        {
            return placementGroups.Select(placementGroup => ConvertPlacementGroup(placementGroup)).ToList();
        }
        /// <summary>
        /// An unset PartitionCount is stored as 0, so a stored 0 cannot be told apart from a value
        /// the SDK left empty.
        /// </summary>
        private static EC2PlacementGroupPELMEVAN ConvertPlacementGroup(PlacementGroup placementGroup)
        {
            return new EC2PlacementGroupPELMEVAN
            {
                GroupID = placementGroup.GroupId,
                GroupName = placementGroup.GroupName,
                GroupArn = placementGroup.GroupArn,
                Strategy = placementGroup.Strategy,
                State = placementGroup.State,
                PartitionCount = placementGroup.PartitionCount.GetValueOrDefault()
            };
        }

        internal static List<EC2SnapshotPELMEVAN> ConvertSnapshots(List<Snapshot> snapshots)
        {
            return snapshots.Select(snap => ConvertSnapshot(snap)).ToList();
        }
        /// <summary>
        /// Each nullable value falls back to its default: VolumeSize to 0, Encrypted to false, and
        /// StartTime and RestoreExpiryTime to DateTime.MinValue. Progress is kept as the string the
        /// SDK returns.
        /// </summary>
        private static EC2SnapshotPELMEVAN ConvertSnapshot(Snapshot snapshot)
        {
            return new EC2SnapshotPELMEVAN
            {
                SnapshotID = snapshot.SnapshotId,
                VolumeSize = snapshot.VolumeSize.GetValueOrDefault(),
                Description = snapshot.Description,
                StorageTier = snapshot.StorageTier,
                State = snapshot.State,
                StartTime = snapshot.StartTime.GetValueOrDefault(),
                Progress = snapshot.Progress,
                RestoreExpiryTime = snapshot.RestoreExpiryTime.GetValueOrDefault(),
                VolumeID = snapshot.VolumeId,
                OwnerID = snapshot.OwnerId,
                OwnerAlias = snapshot.OwnerAlias,
                Encrypted = snapshot.Encrypted.GetValueOrDefault(),
                KmsKeyID = snapshot.KmsKeyId,
                OutpostArn = snapshot.OutpostArn
            };
        }

        public static List<EC2SecurityGroupPELMEVAN> ConvertSecurityGroups(List<SecurityGroup> groups)
        {
            return groups.Select(ConvertSecurityGroup).ToList();
        }

        /// <summary>
        /// Stores how many ingress and egress permission entries the group has, not the rules
        /// themselves. One IpPermission entry that lists several address ranges still counts as 1.
        /// </summary>
        private static EC2SecurityGroupPELMEVAN ConvertSecurityGroup(SecurityGroup group)
        {
            return new EC2SecurityGroupPELMEVAN
            {
                GroupID = group.GroupId,
                GroupName = group.GroupName,
                Description = group.Description,
                VpcID = group.VpcId,
                OwnerID = group.OwnerId,

                InboundRuleCount = group.IpPermissions.Count(),
                OutboundRuleCount = group.IpPermissionsEgress.Count()
            };
        }

        internal static List<EC2DedicatedHostPELMEVAN> ConvertHosts(List<Host> hosts)
        {
            return hosts.Select(host => ConvertHost(host)).ToList();
        }
        /// <summary>
        /// InstanceType holds the type of every instance placed on the host, one entry per
        /// instance, so three instances of the same type list that type three times. An absent
        /// AllocationTime becomes DateTime.MinValue.
        /// </summary>
        private static EC2DedicatedHostPELMEVAN ConvertHost(Host host)
        {
            return new EC2DedicatedHostPELMEVAN
            {
                HostID = host.HostId,
                AvailabilityZone = host.AvailabilityZone,
                AvailabilityZoneId = host.AvailabilityZoneId,
                State = host.State,
                InstanceType = host.Instances.Select(x => x.InstanceType).ToList().ListToString(),
                HostReservationID = host.HostReservationId,
                OutpostARN = host.OutpostArn,
                OwnerID = host.OwnerId,
                AutoPlacement = host.AutoPlacement,
                AllocationTime = host.AllocationTime.GetValueOrDefault()
            };
        }

        public static List<EC2VolumePELMEVAN> ConvertVolumes(List<Volume> volumes)
        {
            return volumes.Select(ConvertVolume).ToList();
        }

        /// <summary>
        /// Size, Iops and Throughput default to 0 when unset. AttachmentsByInstanceID joins the
        /// instance ID of each attachment, so a volume attached to several instances lists each of
        /// them.
        /// </summary>
        private static EC2VolumePELMEVAN ConvertVolume(Volume volume)
        {
            return new EC2VolumePELMEVAN
            {
                VolumeID = volume.VolumeId,
                OutpostARN = volume.OutpostArn,
                VolumeType = volume.VolumeType,
                Size = volume.Size.GetValueOrDefault(),
                Iops = volume.Iops.GetValueOrDefault(),
                ThroughPut = volume.Throughput.GetValueOrDefault(),
                SnapshotID = volume.SnapshotId,
                Created = volume.CreateTime.GetValueOrDefault(),
                AvailabilityZone = volume.AvailabilityZone,
                State = volume.State,
                AttachmentsByInstanceID = volume.Attachments.Select(ins => ins.InstanceId).ToList().ListToString(),
                Encrypted = volume.Encrypted.GetValueOrDefault(),
                KMSKeyID = volume.KmsKeyId,
            };
        }

        public static List<EC2NatGatewayPELMEVAN> ConvertNatGateways(List<NatGateway> natGateways)
        {
            return natGateways.Select(ConvertNatGatway).ToList();
        }
        private static EC2NatGatewayPELMEVAN ConvertNatGatway(NatGateway natGateway)
        {
            
            // Only the network interface of the first address is kept. With no addresses the field
            // stays an empty string instead of null, and the Count check keeps the [0] index from
            // running on an empty list.
            string niid = "";
            if (natGateway.NatGatewayAddresses.Count >0)
            {
                niid = natGateway.NatGatewayAddresses[0].NetworkInterfaceId;
            }
            // The two IP lists skip addresses whose PublicIp or PrivateIp is null. For two
            // addresses where only one has a public IP, ElasticIpAddress holds one entry while
            // PrivateIpAddress can hold two. DeleteTime is DateTime.MinValue when none is
            // reported.
            return new EC2NatGatewayPELMEVAN
            {
                NatGatewayID = natGateway.NatGatewayId,
                ConnectivityType = natGateway.ConnectivityType,
                State = natGateway.State,
                ElasticIpAddress = natGateway.NatGatewayAddresses.Where(x => x.PublicIp != null).Select(x => x.PublicIp.ToString()).ToList().ListToString(),
                PrivateIpAddress = natGateway.NatGatewayAddresses.Where(x => x.PrivateIp != null).Select(x => x.PrivateIp.ToString()).ToList().ListToString(),
                NetworkInterfaceID = niid,
                VpcID = natGateway.VpcId,
                SubnetID = natGateway.SubnetId,
                Created = natGateway.CreateTime.GetValueOrDefault(),
                DeleteTime = natGateway.DeleteTime.GetValueOrDefault()
            };
        }

        public static List<EC2InternetGatewayPELMEVAN> ConvertInternetGateways(List<InternetGateway> internetGateways)
        {
            return internetGateways.Select(ConvertInternetGateway).ToList();
        }

        private static EC2InternetGatewayPELMEVAN ConvertInternetGateway(InternetGateway internetGateway)
        {
            // VpcID and State are built from the same Attachments list in the same order, so the
            // nth state belongs to the nth VPC. A gateway with no attachments gets both values
            // from an empty list.
            return new EC2InternetGatewayPELMEVAN
            {
                InternetGatewayID = internetGateway.InternetGatewayId,
                VpcID = internetGateway.Attachments.Select(att => att.VpcId).ToList().ListToString(),
                State = internetGateway.Attachments.Select(att => att.State.Value).ToList().ListToString(),
                OwnerID = internetGateway.OwnerId
            };
        }
        
        public static List<EC2SubnetPELMEVAN> ConvertSubnets(List<Subnet> subnets)
        {
            return subnets.Select(ConvertSubnet).ToList();
        }

        /// <summary>
        /// A subnet has a single IPv4 CIDR, copied directly, while its IPv6 associations are joined
        /// into one string. A missing available-address count becomes 0, and the two missing flags
        /// become false.
        /// </summary>
        private static EC2SubnetPELMEVAN ConvertSubnet(Subnet subnet)
        {
            return new EC2SubnetPELMEVAN
            {
                SubnetID = subnet.SubnetId,
                SubnetARN = subnet.SubnetArn,
                State = subnet.State,
                VpcID = subnet.VpcId,
                OutpostARN = subnet.OutpostArn,
                Ipv4CidrBlock = subnet.CidrBlock,
                Ipv6CidrBlock = subnet.Ipv6CidrBlockAssociationSet.Select(ip => ip.Ipv6CidrBlock).ToList().ListToString(),
                AvailableIpv4AddressCount = subnet.AvailableIpAddressCount.GetValueOrDefault(),
                AvailabilityZoneID = subnet.AvailabilityZoneId,
                AvailabilityZone = subnet.AvailabilityZone,
                IsDefaultForAZ = subnet.DefaultForAz.GetValueOrDefault(),
                MapPublicIpOnLaunch = subnet.MapPublicIpOnLaunch.GetValueOrDefault()
            };
        }
        
        public static List<EC2VpnConnectionPELMEVAN> ConvertVpnConnections(List<VpnConnection> connections)
        {
            return connections.Select(ConvertVpnConnection).ToList();
        }
        
        private static EC2VpnConnectionPELMEVAN ConvertVpnConnection(VpnConnection vpnConnection)
        {
            // Five of the fields are read through vpnConnection.Options, so one options object
            // feeds all of them. The boolean options StaticRoutesOnly and EnableAcceleration
            // default to false when unset.
            return new EC2VpnConnectionPELMEVAN
            {
                VpnConnectionID = vpnConnection.VpnConnectionId,
                State = vpnConnection.State,
                VpnGatewayID = vpnConnection.VpnGatewayId,
                TransitGatewayID = vpnConnection.TransitGatewayId,
                CustomerGatewayID = vpnConnection.CustomerGatewayId,
                TunnelInsideIpVersion = vpnConnection.Options.TunnelInsideIpVersion,
                Type = vpnConnection.Type,
                Category = vpnConnection.Category,
                StaticRoutesOnly = vpnConnection.Options.StaticRoutesOnly.GetValueOrDefault(),
                EnableAcceleration = vpnConnection.Options.EnableAcceleration.GetValueOrDefault(),
                LocalIPv4NetworkCidr = vpnConnection.Options.LocalIpv4NetworkCidr,
                LocalIPv6NetworkCidr = vpnConnection.Options.LocalIpv6NetworkCidr
            };
        }
        
        public static List<EC2VpcPeeringConnectionPELMEVAN> ConvertVpcPeeringConnections(List<VpcPeeringConnection> connections)
        {
            return connections.Select(ConvertVpcPeeringConnection).ToList();
        }
        
        private static EC2VpcPeeringConnectionPELMEVAN ConvertVpcPeeringConnection(VpcPeeringConnection connection)
        {
            // Status keeps the readable Message of the peering status, not its code. The requester
            // and accepter columns are filled field by field from the two VPC info objects. A
            // missing ExpirationTime becomes DateTime.MinValue.
            return new EC2VpcPeeringConnectionPELMEVAN
            {
                VpcPeeringConnectionID = connection.VpcPeeringConnectionId,
                Status = connection.Status.Message,
                RequesterVpcID = connection.RequesterVpcInfo.VpcId,
                AccepterVpcID = connection.AccepterVpcInfo.VpcId,
                RequesterOwnerID = connection.RequesterVpcInfo.OwnerId,
                AccepterOwnerID = connection.AccepterVpcInfo.OwnerId,
                RequesterCIDR = connection.RequesterVpcInfo.CidrBlock,
                AccepterCIDR = connection.AccepterVpcInfo.CidrBlock,
                RequesterRegion = connection.RequesterVpcInfo.Region,
                AccepterRegion = connection.AccepterVpcInfo.Region,
                Expiration = connection.ExpirationTime.GetValueOrDefault()
            };
        }
        
        public static List<EC2RegionsPELMEVAN> ConvertRegions(List<Region> regions)
        {
            return regions.Select(ConvertRegion).ToList();
        }

        /// <summary>
        /// OptInStatus is stored as Status, and the name and endpoint are copied as they stand.
        /// </summary>
        private static EC2RegionsPELMEVAN ConvertRegion(Region region)
        {
            return new EC2RegionsPELMEVAN
            {
                RegionName = region.RegionName,
                EndPoint = region.Endpoint,
                Status = region.OptInStatus
            };
        }
        
        
    }
}
