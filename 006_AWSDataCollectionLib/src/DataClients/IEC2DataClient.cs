/*
 * Contract for reading EC2 inventory: addresses, instances, VPCs, key pairs, placement groups,
 * snapshots, dedicated hosts, security groups, volumes, VPN connections, internet and NAT
 * gateways, subnets, peering connections, and the region list. Most resource kinds come in two
 * forms: a single-call method and an all-regions method. Addresses, instances and VPCs also have a
 * synchronous method and an async overload that takes an IAmazonEC2 client. Every async method
 * takes a CancellationToken so a long multi-region scan can be stopped.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Amazon.EC2.Model;
using Amazon.EC2;

namespace AWSDataCollectionLib.DataClients
{
    public interface IEC2DataClient
    {
        /// <summary>
        /// Addresses, instances and VPCs each follow the same four-member pattern: synchronous,
        /// async, async on a supplied client, and all regions.
        /// </summary>
        List<Address> GetAddresses();
        Task<List<Address>> GetAddressesAsync(CancellationToken token);
        /// <summary>
        /// Lets the caller choose the client. An IAmazonEC2 client is bound to a region, so passing
        /// a different client changes where the query runs.
        /// </summary>
        Task<List<Address>> GetAddressesAsync(IAmazonEC2 client, CancellationToken token);
        Task<List<Address>> GetAddressesAllRegionsAsync(CancellationToken token);
        List<Instance> GetEC2Instances();
        Task<List<Instance>> GetEC2InstancesAsync(CancellationToken token);
        Task<List<Instance>> GetEC2InstancesAsync(IAmazonEC2 client, CancellationToken token);
        Task<List<Instance>> GetEC2InstancesAllRegionsAsync(CancellationToken token);
        List<Vpc> GetVpcs();
        Task<List<Vpc>> GetVpcsAsync(CancellationToken token);
        Task<List<Vpc>> GetVpcsAsync(IAmazonEC2 client, CancellationToken token);
        Task<List<Vpc>> GetAllVpcAllRegionsAsync(CancellationToken token);
        /// <summary>
        /// From here on, each resource kind has only an async single call and an async all-regions
        /// call. The pairs are listed in varying order.
        /// </summary>
        Task<List<KeyPairInfo>> GetKeyPairInfosAsync(CancellationToken token);
        Task<List<KeyPairInfo>> GetKeyPairInfosAsyncAllRegions(CancellationToken token);
        Task<List<PlacementGroup>> GetPlacementGroupsAllRegionsAsync(CancellationToken token);
        Task<List<PlacementGroup>> GetPlacementGroupsAsync(CancellationToken token);
        Task<List<Snapshot>> GetSnapshotsAsync(CancellationToken token);
        Task<List<Snapshot>> GetSnapshotsAllRegionsAsync(CancellationToken token);
        Task<List<Host>> GetDedicatedHostsAllRegionsAsync(CancellationToken token);
        Task<List<Host>> GetDedicatedHostsAsync(CancellationToken token);
        Task<List<SecurityGroup>> GetSecurityGroupsAllRegionsAsync(CancellationToken token);
        Task<List<SecurityGroup>> GetSecurityGroupAsync(CancellationToken token);
        Task<List<Volume>> GetVolumesAllRegionsAsync(CancellationToken token);
        Task<List<Volume>> GetVolumesAsync(CancellationToken token);
        Task<List<VpnConnection>> GetVpnConnectionAllRegoins(CancellationToken token);
        Task<List<VpnConnection>> GetVpnConnectionAsync(CancellationToken token);
        Task<List<InternetGateway>> GetInternetGatewaysAllRegionsAsync(CancellationToken token);
        Task<List<InternetGateway>> GetInternetGatewayAsync(CancellationToken token);
        Task<List<NatGateway>> GetNatGatewaysAllRegionsAsync(CancellationToken token);
        Task<List<NatGateway>> GetNatGatewaysAsync(CancellationToken token);
        Task<List<Subnet>> GetSubnetsAllRegionsAsync(CancellationToken token);
        Task<List<Subnet>> GetSubnetsAsync(CancellationToken token);
        Task<List<VpcPeeringConnection>> GetVpcPeeringConnectionsAsync(CancellationToken token);
        Task<List<VpcPeeringConnection>> GetVpcPeeringConnectionsAllRegionAsync(CancellationToken token);
        /// <summary>
        /// Returns EC2 Region entries. Despite lacking the Async suffix, it is asynchronous and
        /// takes a token like the others.
        /// </summary>
        Task<List<Region>> GetRegions(CancellationToken token);
    }
}
