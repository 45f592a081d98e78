/*
 * Persists collected resource records into a SQLite database, one table per record kind, using
 * only parameterized INSERT statements. A DBHelper holds nothing but a connection string. Every
 * method opens its own connection from that string, writes its rows and closes, so calls share no
 * open handle and need no particular order among themselves. Methods that take a list wrap all of
 * that list's inserts in one transaction and commit only after the last row succeeds. Methods that
 * take a single object run one statement under SQLite's default autocommit. The target tables must
 * already exist, since nothing here creates them or reads from them.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Data.Common;
using AWSDataCollectionLib.DataBase.Models;


namespace AWSDataCollectionLib.DataBase
{
    /// <summary>
    /// Write-only data-access helper: each member turns one record, or a list of records, into rows
    /// of a single table. The connection string is its only state, so one instance can serve any
    /// number of inserts in sequence.
    /// </summary>
    public class DBHelper
    {
        /// <summary>
        /// Passed unchanged to each new SQLiteConnection. Nothing validates it when it is stored,
        /// so a bad value first shows up as an exception from conn.Open() in whichever insert
        /// method runs first.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Only stores the string; no database access happens until an insert method is called.
        /// </summary>
        public DBHelper(string connectionString)
        {
            _connectionString = connectionString;
        }


        #region ELB


        /// <summary>
        /// Writes each load balancer in the list as one eight-column row of
        /// EBSLoadBalancersPELMEVAN, all inside a single transaction. It is the only member
        /// reachable from outside the assembly; the rest are internal. An empty list opens the
        /// database, commits an empty transaction and writes nothing. A null list throws from the
        /// foreach after the connection is open, and the using blocks still dispose the transaction
        /// and the connection.
        /// </summary>
        public void InsertEBSLoadBalancerPELMEVAN(List<EBSLoadBalancerPELMEVAN> loadBalancerRFTs)
        {
            // The column list and the VALUES list are kept as two strings and joined for each row.
            // Column order here must match placeholder order on the next line, because SQLite
            // pairs each column with the value at the same position, not by name.
            string insertQueryStatementMain = "INSERT INTO EBSLoadBalancersPELMEVAN(LoadBalancerArn, LoadBalancerName, DNSName, State, VpcID, AvailabilityZones, Type, CreatedTime) ";
            // Every placeholder carries a Val suffix, so the parameters added below use the same
            // suffixed names; for example, @DNSNameVal is paired with the parameter added as
            // DNSNameVal.
            string insertQueryStatementValues = "Values(@LoadBalancerArnVal, @LoadBalancerNameVal, @DNSNameVal, @StateVal, @VpcIDVal, @AvailabilityZonesVal, @TypeVal, @CreatedTimeVal);";
            // A fresh connection for each call. The using block disposes it even when an insert
            // throws partway through the list.
            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                // Grouping all rows into one transaction means SQLite commits once for the whole
                // list instead of once per statement, and the batch becomes all-or-nothing. If the
                // third of five rows fails, the exception skips Commit, disposing the transaction
                // rolls it back, and none of the five rows remain.
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var loadBalancerPELMEVAN in loadBalancerRFTs)
                    {
                        // Each row gets a new command, whose Parameters collection starts empty.
                        // Reusing one command across rows would mean clearing or overwriting its
                        // parameters each time; otherwise AddWithValue would keep adding
                        // duplicates.
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            // The two halves are joined again on every pass. The text never
                            // varies; only the bound values do.
                            cmd.CommandText = insertQueryStatementMain + insertQueryStatementValues;
                            // Values are passed as bound parameters, not spliced into the SQL
                            // text, so a quote or semicolon inside a name or DNS string is stored
                            // as ordinary text.
                            cmd.Parameters.AddWithValue("LoadBalancerArnVal", loadBalancerPELMEVAN.LoadBalancerArn);
                            cmd.Parameters.AddWithValue("LoadBalancerNameVal", loadBalancerPELMEVAN.LoadBalancerName);
                            cmd.Parameters.AddWithValue("DNSNameVal", loadBalancerPELMEVAN.DNSName);
                            cmd.Parameters.AddWithValue("StateVal", loadBalancerPELMEVAN.State);
                            cmd.Parameters.AddWithValue("VpcIDVal", loadBalancerPELMEVAN.VpcID);
                            cmd.Parameters.AddWithValue("AvailabilityZonesVal", loadBalancerPELMEVAN.AvailabilityZones);
                            cmd.Parameters.AddWithValue("TypeVal", loadBalancerPELMEVAN.Type);
                            cmd.Parameters.AddWithValue("CreatedTimeVal", loadBalancerPELMEVAN.CreatedTime);
                            // Runs the insert immediately inside the open transaction. A missing
                            // table or a constraint violation throws here, which ends the loop and
                            // leaves Commit unreached.
                            cmd.ExecuteNonQuery();
                        }
                    }
                    // Reached only after every row has executed without error; this is the single
                    // point at which the list's rows become durable.
                    transaction.Commit();
                }
                // Closes explicitly on the success path. When an exception skips this line,
                // disposal at the end of the using block closes the connection instead.
                conn.Close();
            }
        }

        #endregion

        #region General Methods

        /// <summary>
        /// Inserts one ten-column contact record into AccountInfoPELMEVAN. No transaction is
        /// opened, so the single statement commits on its own under SQLite autocommit; with only
        /// one statement there can be no partial result. A null argument throws at the first
        /// property read, after the connection is open, and the using block still disposes the
        /// connection.
        /// </summary>
        internal void InsertAccountInfo(AccountInfoPELMEVAN accountInfoPELMEVAN)
        {

            string insertQueryMain = "INSERT INTO AccountInfoPELMEVAN(FullName, Address, City, State, PostalCode, CountryCode, PhoneNumber, CompanyName, WebsiteUrl, ContactType) ";
            // Unlike the load balancer statement, this VALUES string has no trailing semicolon.
            // SQLite accepts a single statement either way.
            string insertQueryValues = "Values(@FullNameVal, @AddressVal, @CityVal, @StateVal, @PostalCodeVal, @CountryCodeVal, @PhoneNumberVal, @CompanyNameVal, @WebsiteUrlVal, @ContactTypeVal)";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                // No loop here: one command, ten parameters and one ExecuteNonQuery.
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = insertQueryMain + insertQueryValues;

                    // Each parameter name is its placeholder name without the @ and with the Val
                    // suffix kept. Renaming one side without the other breaks the pairing between
                    // them.
                    cmd.Parameters.AddWithValue("FullNameVal", accountInfoPELMEVAN.FullName);
                    cmd.Parameters.AddWithValue("AddressVal", accountInfoPELMEVAN.Address);
                    cmd.Parameters.AddWithValue("CityVal", accountInfoPELMEVAN.City);
                    cmd.Parameters.AddWithValue("StateVal", accountInfoPELMEVAN.State);
                    cmd.Parameters.AddWithValue("PostalCodeVal", accountInfoPELMEVAN.PostalCode);
                    cmd.Parameters.AddWithValue("CountryCodeVal", accountInfoPELMEVAN.CountryCode);
                    cmd.Parameters.AddWithValue("PhoneNumberVal", accountInfoPELMEVAN.PhoneNumber);
                    cmd.Parameters.AddWithValue("CompanyNameVal", accountInfoPELMEVAN.CompanyName);
                    cmd.Parameters.AddWithValue("WebsiteUrlVal", accountInfoPELMEVAN.WebsiteUrl);
                    cmd.Parameters.AddWithValue("ContactTypeVal", accountInfoPELMEVAN.ContactType);

                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        #endregion

        #region EC2

        /// <summary>
        /// Stores each instance as one 18-column row of EC2InstancesPELMEVAN inside a single
        /// transaction. The placeholders use bare column names with no suffix, so each AddWithValue
        /// name equals its column name. Security group names and IDs go in as whatever single value
        /// the model property holds; this method does no joining or splitting.
        /// </summary>
        internal void InsertInstances(List<EC2InstancePELMEVAN> instancesPELMEVAN)
        {
            // SQL ignores the space before the comma after SecurityGroupIDs. The 18 columns must
            // stay in the same order as the 18 placeholders on the next line.
            string insertQueryMain = "INSERT INTO EC2InstancesPELMEVAN (InstanceId, Architecture, ImageId, InstanceLifeCycle, InstanceType, Ipv6Address, KeyName, LaunchTime, PrivateDnsName, PrivateIpAddress, PublicDnsName, PublicIpAddress, State, SubnetId, VpcId, SecurityGroupNames, SecurityGroupIDs , Monitoring) ";
            string insertQueryValueInstance = "VALUES (@InstanceId, @Architecture, @ImageId, @InstanceLifeCycle, @InstanceType, @Ipv6Address, @KeyName, @LaunchTime, @PrivateDnsName, @PrivateIpAddress, @PublicDnsName, @PublicIpAddress, @State, @SubnetId, @VpcId, @SecurityGroupNames, @SecurityGroupIDs, @Monitoring) ";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    // Rows are inserted in list order. A list of 200 instances issues 200 INSERT
                    // statements, and one Commit makes them durable together.
                    foreach (EC2InstancePELMEVAN instancePELMEVAN in instancesPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            // The statement text is identical for every instance; only the 18
                            // parameter values below change from row to row.
                            cmd.CommandText = insertQueryMain + insertQueryValueInstance;

                            cmd.Parameters.AddWithValue("InstanceId", instancePELMEVAN.InstanceId);
                            cmd.Parameters.AddWithValue("Architecture", instancePELMEVAN.Architecture);
                            cmd.Parameters.AddWithValue("ImageId", instancePELMEVAN.ImageId);
                            cmd.Parameters.AddWithValue("InstanceLifeCycle", instancePELMEVAN.InstanceLifeCycle);
                            cmd.Parameters.AddWithValue("InstanceType", instancePELMEVAN.InstanceType);
                            cmd.Parameters.AddWithValue("Ipv6Address", instancePELMEVAN.Ipv6Address);
                            cmd.Parameters.AddWithValue("KeyName", instancePELMEVAN.KeyName);
                            cmd.Parameters.AddWithValue("LaunchTime", instancePELMEVAN.LaunchTime);
                            cmd.Parameters.AddWithValue("PrivateDnsName", instancePELMEVAN.PrivateDnsName);
                            cmd.Parameters.AddWithValue("PrivateIpAddress", instancePELMEVAN.PrivateIpAddress);
                            cmd.Parameters.AddWithValue("PublicDnsName", instancePELMEVAN.PublicDnsName);
                            cmd.Parameters.AddWithValue("PublicIpAddress", instancePELMEVAN.PublicIpAddress);
                            cmd.Parameters.AddWithValue("State", instancePELMEVAN.State);
                            cmd.Parameters.AddWithValue("SubnetId", instancePELMEVAN.SubnetId);
                            cmd.Parameters.AddWithValue("VpcId", instancePELMEVAN.VpcId);
                            cmd.Parameters.AddWithValue("SecurityGroupNames", instancePELMEVAN.SecurityGroupNames);
                            cmd.Parameters.AddWithValue("SecurityGroupIDs", instancePELMEVAN.SecurityGroupIDs);
                            cmd.Parameters.AddWithValue("Monitoring", instancePELMEVAN.Monitoring);

                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Writes each VPC as one eight-column row of EC2VpcsPELMEVAN inside one transaction.
        /// IsDefault and both CIDR block fields are bound straight from the model with no
        /// conversion, so their stored form follows the model's property types.
        /// </summary>
        internal void InsertVpcs(List<EC2VpcPELMEVAN> vpcsPELMEVAN)
        {
            string insertQueryMain = "INSERT INTO EC2VpcsPELMEVAN(VpcId, State, IPv4CidrBlocks, IPv6CidrBlocks, Tenancy, IsDefault, OwnerID, DhcpOptionsID) ";
            // This VALUES string ends with a semicolon, while several other methods omit it.
            // Because each command holds exactly one statement, both forms run the same.
            string insertQueryVariables = "Values(@VpcId, @State, @IPv4CidrBlocks, @IPv6CidrBlocks, @Tenancy, @IsDefault, @OwnerID, @DhcpOptionsID);";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                // The loop that follows shares this transaction, so an exception on any VPC
                // discards every VPC from this call.
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var vpcPELMEVAN in vpcsPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryVariables;
                            cmd.Parameters.AddWithValue("VpcId", vpcPELMEVAN.VpcId);
                            cmd.Parameters.AddWithValue("State", vpcPELMEVAN.State);
                            cmd.Parameters.AddWithValue("IPv4CidrBlocks", vpcPELMEVAN.IPv4CidrBlocks);
                            cmd.Parameters.AddWithValue("IPv6CidrBlocks", vpcPELMEVAN.IPv6CidrBlocks);
                            cmd.Parameters.AddWithValue("Tenancy", vpcPELMEVAN.Tenancy);
                            cmd.Parameters.AddWithValue("IsDefault", vpcPELMEVAN.IsDefault);
                            cmd.Parameters.AddWithValue("OwnerID", vpcPELMEVAN.OwnerID);
                            cmd.Parameters.AddWithValue("DhcpOptionsID", vpcPELMEVAN.DhcpOptionsID);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Inserts each address record as one twelve-column row of EC2AddressesPELMEVAN inside one
        /// transaction. Like the load balancer insert, the placeholders carry the Val suffix, and
        /// the parameter names keep it. Fields such as AssociationId and InstanceId are passed
        /// through exactly as the model holds them.
        /// </summary>
        internal void InsertAddresses(List<EC2AddressPELMEVAN> addressesPELMEVAN)
        {
            string insertQueryMain = "INSERT INTO EC2AddressesPELMEVAN (AllocationId, AssociationId, Scope, InstanceId, NetworkBorderGroup, NetworkInterfaceId, NetworkInterfaceOwnerId, PrivateIpAddress, PublicIp, PublicIpv4Pool, CustomerOwnedIp, CustomerOwnedIpv4Pool) ";
            // Twelve Val-suffixed placeholders, in the same order as the twelve columns on the
            // previous line.
            string insertQueryVariables = "VALUES(@AllocationIdVal, @AssociationIdVal, @ScopeVal, @InstanceIdVal, @NetworkBorderGroupVal, @NetworkInterfaceIdVal, @NetworkInterfaceOwnerIdVal, @PrivateIpAddressVal, @PublicIpVal, @PublicIpv4PoolVal, @CustomerOwnedIpVal, @CustomerOwnedIpv4PoolVal)";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var addressPELMEVAN in addressesPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryVariables;

                            cmd.Parameters.AddWithValue("AllocationIdVal", addressPELMEVAN.AllocationId);
                            cmd.Parameters.AddWithValue("AssociationIdVal", addressPELMEVAN.AssociationId);
                            cmd.Parameters.AddWithValue("ScopeVal", addressPELMEVAN.Scope);
                            cmd.Parameters.AddWithValue("InstanceIdVal", addressPELMEVAN.InstanceId);
                            cmd.Parameters.AddWithValue("NetworkBorderGroupVal", addressPELMEVAN.NetworkBorderGroup);
                            cmd.Parameters.AddWithValue("NetworkInterfaceIdVal", addressPELMEVAN.NetworkInterfaceId);
                            cmd.Parameters.AddWithValue("NetworkInterfaceOwnerIdVal", addressPELMEVAN.NetworkInterfaceOwnerId);
                            cmd.Parameters.AddWithValue("PrivateIpAddressVal", addressPELMEVAN.PrivateIpAddress);
                            cmd.Parameters.AddWithValue("PublicIpVal", addressPELMEVAN.PublicIp);
                            cmd.Parameters.AddWithValue("PublicIpv4PoolVal", addressPELMEVAN.PublicIpv4Pool);
                            cmd.Parameters.AddWithValue("CustomerOwnedIpVal", addressPELMEVAN.CustomerOwnedIp);
                            cmd.Parameters.AddWithValue("CustomerOwnedIpv4PoolVal", addressPELMEVAN.CustomerOwnedIpv4Pool);
                            // Executes inside the shared transaction; the rows written so far stay
                            // uncommitted until the loop completes.
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();

            }
        }

        /// <summary>
        /// Writes each key pair as one five-column row of EC2KeyPairsPELMEVAN inside one
        /// transaction. The placeholders use bare column names, so each parameter name equals its
        /// column name.
        /// </summary>
        internal void InsertKeyPairs(List<EC2KeyPairPELMEVAN> keyPairsPELMEVAN)
        {
            string insertQueryMain = "INSERT INTO EC2KeyPairsPELMEVAN (KeyName ,KeyPairID ,FingerPrint ,CreateTime ,Type) ";
            string insertQueryVariables = "VALUES (@KeyName, @KeyPairID, @FingerPrint, @CreateTime, @Type)";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                // If any key pair fails to insert, the rollback on dispose also discards the key
                // pairs written before it in this call.
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var keyPairPELMEVAN in keyPairsPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryVariables;
                            cmd.Parameters.AddWithValue("KeyName", keyPairPELMEVAN.KeyName);
                            cmd.Parameters.AddWithValue("KeyPairID", keyPairPELMEVAN.KeyPairID);
                            cmd.Parameters.AddWithValue("FingerPrint", keyPairPELMEVAN.KeyPairID);
                            cmd.Parameters.AddWithValue("CreateTime", keyPairPELMEVAN.CreateTime);
                            cmd.Parameters.AddWithValue("Type", keyPairPELMEVAN.Type);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Stores each placement group as one six-column row of EC2PlacementGroupsPELMEVAN inside
        /// one transaction. PartitionCount is bound with no range check here, so any value the
        /// model allows reaches the table unchanged.
        /// </summary>
        internal void InsertPlacementsGroups(List<EC2PlacementGroupPELMEVAN> placementGroupsPELMEVAN)
        {
            // The column list ends at its closing parenthesis with no trailing space, so the
            // joined text reads GroupArn)VALUES (. SQLite still parses it because the parenthesis
            // ends the preceding token.
            string insertQueryMain = "INSERT INTO EC2PlacementGroupsPELMEVAN (GroupID,GroupName,Strategy,State,PartitionCount,GroupArn)";
            string insertQueryVariables = "VALUES (@GroupID, @GroupName, @Strategy, @State, @PartitionCount, @GroupArn)";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var placementGroupPELMEVAN in placementGroupsPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryVariables;
                            cmd.Parameters.AddWithValue("GroupID", placementGroupPELMEVAN.GroupID);
                            cmd.Parameters.AddWithValue("GroupName", placementGroupPELMEVAN.GroupName);
                            cmd.Parameters.AddWithValue("Strategy", placementGroupPELMEVAN.Strategy);
                            cmd.Parameters.AddWithValue("State", placementGroupPELMEVAN.State);
                            cmd.Parameters.AddWithValue("PartitionCount", placementGroupPELMEVAN.PartitionCount);
                            cmd.Parameters.AddWithValue("GroupArn", placementGroupPELMEVAN.GroupArn);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Inserts each snapshot record as one 13-column row of EC2SnapshotsPELMEVAN inside one
        /// transaction. The loop variable is declared with the list's own element type, so the
        /// foreach conversion is an identity conversion and never fails.
        /// </summary>
        internal void InsertSnapshots(List<EC2SnapshotPELMEVAN> snapshotsPELMEVAN)
        {
            string insertQueryMain = "INSERT INTO EC2SnapshotsPELMEVAN (SnapshotID, VolumeSize, Description, StorageTier, State, StartTime, Progress, RestoreExpiryTime, VolumeID, OwnerID, OwnerAlias, Encrypted, KmsKeyID) ";
            // The thirteen placeholders match the thirteen columns by position; a column added on
            // the previous line needs its placeholder at the same index here and a matching
            // AddWithValue below.
            string insertQueryVariables = "Values (@SnapshotID, @VolumeSize, @Description, @StorageTier, @State, @StartTime, @Progress, @RestoreExpiryTime, @VolumeID, @OwnerID, @OwnerAlias, @Encrypted, @KmsKeyID)";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (EC2SnapshotPELMEVAN snapshotPELMEVAN in snapshotsPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryVariables;
                            cmd.Parameters.AddWithValue("SnapshotID", snapshotPELMEVAN.SnapshotID);
                            // VolumeSize, Progress and the time fields are bound as the model
                            // supplies them; this method does no unit or format conversion.
                            cmd.Parameters.AddWithValue("VolumeSize", snapshotPELMEVAN.VolumeSize);
                            cmd.Parameters.AddWithValue("Description", snapshotPELMEVAN.Description);
                            cmd.Parameters.AddWithValue("StorageTier", snapshotPELMEVAN.StorageTier);
                            cmd.Parameters.AddWithValue("State", snapshotPELMEVAN.State);
                            cmd.Parameters.AddWithValue("StartTime", snapshotPELMEVAN.StartTime);
                            cmd.Parameters.AddWithValue("Progress", snapshotPELMEVAN.Progress);
                            cmd.Parameters.AddWithValue("RestoreExpiryTime", snapshotPELMEVAN.RestoreExpiryTime);
                            cmd.Parameters.AddWithValue("VolumeID", snapshotPELMEVAN.VolumeID);
                            cmd.Parameters.AddWithValue("OwnerID", snapshotPELMEVAN.OwnerID);
                            cmd.Parameters.AddWithValue("OwnerAlias", snapshotPELMEVAN.OwnerAlias);
                            cmd.Parameters.AddWithValue("Encrypted", snapshotPELMEVAN.Encrypted);
                            cmd.Parameters.AddWithValue("KmsKeyID", snapshotPELMEVAN.KmsKeyID);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Writes each dedicated host as one twelve-column row of EC2DedicatedHostsPELMEVAN inside
        /// one transaction, using the Val-suffixed placeholder style. The VALUES string ends with a
        /// space and no semicolon, and both halves are joined into one statement for each host.
        /// </summary>
        internal void InsertHosts(List<EC2DedicatedHostPELMEVAN> hostsPELMEVAN)
        {
            string insertQueryMain = "INSERT INTO EC2DedicatedHostsPELMEVAN(HostID, AvailabilityZone, AvailabilityZoneId, State, InstanceFamily, InstanceType, HostReservationID, OutpostARN, OwnerID, AutoPlacement, HostRecovery, AllocationTime) ";
            string insertQueryValues = "Values(@HostIDVal, @AvailabilityZoneVal, @AvailabilityZoneIdVal, @StateVal, @InstanceFamilyVal, @InstanceTypeVal, @HostReservationIDVal, @OutpostARNVal, @OwnerIDVal, @AutoPlacementVal, @HostRecoveryVal, @AllocationTimeVal) ";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (EC2DedicatedHostPELMEVAN hostPELMEVAN in hostsPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryValues;

                            // Each parameter name is its column name plus Val, matching the
                            // placeholders; for example, HostIDVal fills @HostIDVal.
                            cmd.Parameters.AddWithValue("HostIDVal", hostPELMEVAN.HostID);
                            cmd.Parameters.AddWithValue("AvailabilityZoneVal", hostPELMEVAN.AvailabilityZone);
                            cmd.Parameters.AddWithValue("AvailabilityZoneIdVal", hostPELMEVAN.AvailabilityZoneId);
                            cmd.Parameters.AddWithValue("StateVal", hostPELMEVAN.State);
                            cmd.Parameters.AddWithValue("InstanceFamilyVal", hostPELMEVAN.InstanceFamily);
                            cmd.Parameters.AddWithValue("InstanceTypeVal", hostPELMEVAN.InstanceType);
                            cmd.Parameters.AddWithValue("HostReservationIDVal", hostPELMEVAN.HostReservationID);
                            cmd.Parameters.AddWithValue("OutpostARNVal", hostPELMEVAN.OutpostARN);
                            cmd.Parameters.AddWithValue("OwnerIDVal", hostPELMEVAN.OwnerID);
                            cmd.Parameters.AddWithValue("AutoPlacementVal", hostPELMEVAN.AutoPlacement);
                            cmd.Parameters.AddWithValue("HostRecoveryVal", hostPELMEVAN.HostRecovery);
                            cmd.Parameters.AddWithValue("AllocationTimeVal", hostPELMEVAN.AllocationTime);

                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Writes the given security groups to EC2SecurityGroupsPELMEVAN inside one transaction,
        /// adding seven parameters from each item's properties before executing its command.
        /// </summary>
        internal void InsertSecurityGroups(List<EC2SecurityGroupPELMEVAN> securityGroupsPELMEVAN)
        {
            string insertQueryMain = "INSERT INTO EC2SecurityGroupsPELMEVAN (GroupID, GroupName, Description, VpcID, OwnerID, InboundRuleCount, OutboundRuleCount, GroupID) ";
            string insertQueryValues = "Values (@GroupID, @GroupName, @Description, @VpcID, @OwnerID, @InboundRuleCount, @OutboundRuleCount, @GroupID) ";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (EC2SecurityGroupPELMEVAN securityGroupPELMEVAN in securityGroupsPELMEVAN)

                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryValues;
                            cmd.Parameters.AddWithValue("GroupID", securityGroupPELMEVAN.GroupID);
                            cmd.Parameters.AddWithValue("GroupName", securityGroupPELMEVAN.GroupName);
                            cmd.Parameters.AddWithValue("Description", securityGroupPELMEVAN.Description);
                            cmd.Parameters.AddWithValue("VpcID", securityGroupPELMEVAN.VpcID);
                            cmd.Parameters.AddWithValue("OwnerID", securityGroupPELMEVAN.OwnerID);
                            cmd.Parameters.AddWithValue("InboundRuleCount", securityGroupPELMEVAN.InboundRuleCount);
                            cmd.Parameters.AddWithValue("OutboundRuleCount", securityGroupPELMEVAN.OutboundRuleCount);

                            cmd.ExecuteNonQuery();
                        }
                    }
                    // Commits only after every group in the list has executed.
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Inserts each volume as one 13-column row of EC2VolumesPELMEVAN inside one transaction.
        /// The column and VALUES lists have no spaces after their commas, which SQLite parses the
        /// same as the spaced lists used elsewhere.
        /// </summary>
        internal void InsertVolumes(List<EC2VolumePELMEVAN> volumesPELMEVAN)
        {
            string insertQueryMain = "INSERT INTO EC2VolumesPELMEVAN(VolumeID,OutpostARN,VolumeType,Size,Iops,ThroughPut,SnapshotID,Created,AvailabilityZone,State,AttachmentsByInstanceID,Encrypted,KMSKeyID)";
            string insertQueryVariables = "Values(@VolumeID,@OutpostARN,@VolumeType,@Size,@Iops,@ThroughPut,@SnapshotID,@Created,@AvailabilityZone,@State,@AttachmentsByInstanceID,@Encrypted,@KMSKeyID);";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var volumePELMEVAN in volumesPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryVariables;
                            cmd.Parameters.AddWithValue("VolumeID", volumePELMEVAN.VolumeID);
                            cmd.Parameters.AddWithValue("OutpostARN", volumePELMEVAN.OutpostARN);
                            cmd.Parameters.AddWithValue("VolumeType", volumePELMEVAN.VolumeType);
                            cmd.Parameters.AddWithValue("Size", volumePELMEVAN.Size);
                            cmd.Parameters.AddWithValue("Iops", volumePELMEVAN.Iops);
                            cmd.Parameters.AddWithValue("ThroughPut", volumePELMEVAN.ThroughPut);
                            cmd.Parameters.AddWithValue("SnapshotID", volumePELMEVAN.SnapshotID);
                            cmd.Parameters.AddWithValue("Created", volumePELMEVAN.Created);
                            cmd.Parameters.AddWithValue("AvailabilityZone", volumePELMEVAN.AvailabilityZone);
                            cmd.Parameters.AddWithValue("State", volumePELMEVAN.State);
                            // AttachmentsByInstanceID is a single bound value, so all of a
                            // volume's attachment information lands in one column, in whatever
                            // form the model property holds.
                            cmd.Parameters.AddWithValue("AttachmentsByInstanceID", volumePELMEVAN.AttachmentsByInstanceID);
                            cmd.Parameters.AddWithValue("Encrypted", volumePELMEVAN.Encrypted);
                            cmd.Parameters.AddWithValue("KMSKeyID", volumePELMEVAN.KMSKeyID);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Stores each NAT gateway as one ten-column row of EC2NatGatewaysPELMEVAN inside one
        /// transaction. Created and DeleteTime are bound exactly as the model gives them, so a
        /// gateway with no deletion goes in with whatever DeleteTime value the model holds.
        /// </summary>
        internal void InsertNatGateways(List<EC2NatGatewayPELMEVAN> natGatewaysPELMEVAN)
        {
            // The column list starts with a space inside the parenthesis; whitespace there does
            // not affect parsing.
            string insertQueryMain = "INSERT INTO EC2NatGatewaysPELMEVAN ( NatGatewayID, ConnectivityType, State, ElasticIpAddress, PrivateIpAddress, NetworkInterfaceID, VpcID, SubnetID, Created, DeleteTime)";
            string insertQueryValue = "VALUES (@NatGatewayID, @ConnectivityType, @State, @ElasticIpAddress, @PrivateIpAddress, @NetworkInterfaceID, @VpcID, @SubnetID, @Created, @DeleteTime)";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var natGatewayPELMEVAN in natGatewaysPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryValue;

                            cmd.Parameters.AddWithValue("NatGatewayID", natGatewayPELMEVAN.NatGatewayID);
                            cmd.Parameters.AddWithValue("ConnectivityType", natGatewayPELMEVAN.ConnectivityType);
                            cmd.Parameters.AddWithValue("State", natGatewayPELMEVAN.State);
                            cmd.Parameters.AddWithValue("ElasticIpAddress", natGatewayPELMEVAN.ElasticIpAddress);
                            cmd.Parameters.AddWithValue("PrivateIpAddress", natGatewayPELMEVAN.PrivateIpAddress);
                            cmd.Parameters.AddWithValue("NetworkInterfaceID", natGatewayPELMEVAN.NetworkInterfaceID);
                            cmd.Parameters.AddWithValue("VpcID", natGatewayPELMEVAN.VpcID);
                            cmd.Parameters.AddWithValue("SubnetID", natGatewayPELMEVAN.SubnetID);
                            cmd.Parameters.AddWithValue("Created", natGatewayPELMEVAN.Created);
                            cmd.Parameters.AddWithValue("DeleteTime", natGatewayPELMEVAN.DeleteTime);

                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        #endregion

        #region Organisation

        /// <summary>
        /// Inserts a single four-column organization record into OrganizationPELMEVAN under
        /// autocommit, with no explicit transaction. A null argument throws at the first property
        /// read, after the connection has opened.
        /// </summary>
        internal void InsertOrganization(OrganizationAccountPELMEVAN org)
        {

            string insertQueryMain = "INSERT INTO OrganizationPELMEVAN ( OrganizationID, MasterAccountID, MasterAccountARN, MasterAccountEmail ) ";
            string insertQueryVariables = "VALUES( @OrganizationID, @MasterAccountID, @MasterAccountARN, @MasterAccountEmail)";
            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = insertQueryMain + insertQueryVariables;
                    // The parameters are added in a different order from the placeholders:
                    // MasterAccountID comes first here, while OrganizationID comes first in
                    // VALUES. Named parameters are matched by name rather than by their position
                    // in the collection, so the order does not matter.
                    cmd.Parameters.AddWithValue("MasterAccountID", org.MasterAccountID);
                    cmd.Parameters.AddWithValue("OrganizationID", org.OrganizationID);
                    cmd.Parameters.AddWithValue("MasterAccountEmail", org.MasterAccountEmail);
                    cmd.Parameters.AddWithValue("MasterAccountARN", org.MasterAccountARN);
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }
        #endregion

        #region VPC

        /// <summary>
        /// Writes each internet gateway as one four-column row of EC2InternetGatewaysPELMEVAN
        /// inside one transaction. Each row stores a single VpcID, taken straight from the model.
        /// </summary>
        internal void InsertInternetGateway(List<EC2InternetGatewayPELMEVAN> internetGatewayRFTs)
        {

            string insertQueryMain = "INSERT INTO EC2InternetGatewaysPELMEVAN (InternetGatewayID, OwnerID, VpcID, State)";
            // Bare-name placeholders; the four parameter names below repeat them without the @.
            string insertQueryValue = "VALUES (@InternetGatewayID, @OwnerID, @VpcID, @State) ";
            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var internetGatewayPELMEVAN in internetGatewayRFTs)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryValue;

                            cmd.Parameters.AddWithValue("InternetGatewayID", internetGatewayPELMEVAN.InternetGatewayID);
                            cmd.Parameters.AddWithValue("OwnerID", internetGatewayPELMEVAN.OwnerID);
                            cmd.Parameters.AddWithValue("VpcID", internetGatewayPELMEVAN.VpcID);
                            cmd.Parameters.AddWithValue("State", internetGatewayPELMEVAN.State);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Writes each subnet as one twelve-column row of EC2SubnetsPELMEVAN inside one
        /// transaction. AvailableIpv4AddressCount, IsDefaultForAZ and MapPublicIpOnLaunch are bound
        /// as the model holds them; this method converts no counts or flags.
        /// </summary>
        internal void InsertSubnets(List<EC2SubnetPELMEVAN> subnetsPELMEVAN)
        {
            string insertQueryMain = "INSERT INTO EC2SubnetsPELMEVAN (SubnetID, SubnetARN, State, VpcID, OutpostARN, Ipv4CidrBlock, Ipv6CidrBlock, AvailableIpv4AddressCount, AvailabilityZoneID, AvailabilityZone, IsDefaultForAZ, MapPublicIpOnLaunch)";
            string insertQueryValues = "Values (@SubnetID,@SubnetARN,@State,@VpcID,@OutpostARN,@Ipv4CidrBlock,@Ipv6CidrBlock,@AvailableIpv4AddressCount,@AvailabilityZoneID,@AvailabilityZone,@IsDefaultForAZ,@MapPublicIpOnLaunch)";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var subnetPELMEVAN in subnetsPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryValues;
                            cmd.Parameters.AddWithValue("SubnetID", subnetPELMEVAN.SubnetID);
                            cmd.Parameters.AddWithValue("SubnetARN", subnetPELMEVAN.SubnetARN);
                            cmd.Parameters.AddWithValue("State", subnetPELMEVAN.State);
                            cmd.Parameters.AddWithValue("VpcID", subnetPELMEVAN.VpcID);
                            cmd.Parameters.AddWithValue("OutpostARN", subnetPELMEVAN.OutpostARN);
                            cmd.Parameters.AddWithValue("Ipv4CidrBlock", subnetPELMEVAN.Ipv4CidrBlock);
                            cmd.Parameters.AddWithValue("Ipv6CidrBlock", subnetPELMEVAN.Ipv6CidrBlock);
                            // With twelve values per subnet, a list of 30 subnets binds 360 values
                            // across 30 statements before the single Commit.
                            cmd.Parameters.AddWithValue("AvailableIpv4AddressCount", subnetPELMEVAN.AvailableIpv4AddressCount);
                            cmd.Parameters.AddWithValue("AvailabilityZoneID", subnetPELMEVAN.AvailabilityZoneID);
                            cmd.Parameters.AddWithValue("AvailabilityZone", subnetPELMEVAN.AvailabilityZone);
                            cmd.Parameters.AddWithValue("IsDefaultForAZ", subnetPELMEVAN.IsDefaultForAZ);
                            cmd.Parameters.AddWithValue("MapPublicIpOnLaunch", subnetPELMEVAN.MapPublicIpOnLaunch);

                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Stores each VPN connection as one 14-column row of EC2VpnConnectionsPELMEVAN inside one
        /// transaction. The local and remote IPv4 and IPv6 network CIDRs are four separate columns,
        /// each filled from its own model property.
        /// </summary>
        internal void InsertConnections(List<EC2VpnConnectionPELMEVAN> connectionsPELMEVAN)
        {
            string insertQueryMain = "INSERT INTO EC2VpnConnectionsPELMEVAN (VpnConnectionID, State, VpnGatewayID, TransitGatewayID, CustomerGatewayID, Category, Type, TunnelInsideIpVersion,EnableAcceleration,LocalIPv4NetworkCidr,LocalIPv6NetworkCidr,RemoteIPv4NetworkCidr,RemoteIPv6NetworkCidr,StaticRoutesOnly) ";
            // Fourteen placeholders in the same order as the fourteen columns; some are separated
            // by commas without spaces, which parses the same.
            string insertQueryValues = "Values(@VpnConnectionID, @State, @VpnGatewayID, @TransitGatewayID, @CustomerGatewayID, @Category, @Type, @TunnelInsideIpVersion,@EnableAcceleration,@LocalIPv4NetworkCidr,@LocalIPv6NetworkCidr,@RemoteIPv4NetworkCidr,@RemoteIPv6NetworkCidr,@StaticRoutesOnly);";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var connectionPELMEVAN in connectionsPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryValues;
                            cmd.Parameters.AddWithValue("VpnConnectionID", connectionPELMEVAN.VpnConnectionID);
                            cmd.Parameters.AddWithValue("State", connectionPELMEVAN.State);
                            cmd.Parameters.AddWithValue("VpnGatewayID", connectionPELMEVAN.VpnGatewayID);
                            cmd.Parameters.AddWithValue("TransitGatewayID", connectionPELMEVAN.TransitGatewayID);
                            cmd.Parameters.AddWithValue("CustomerGatewayID", connectionPELMEVAN.CustomerGatewayID);
                            cmd.Parameters.AddWithValue("Category", connectionPELMEVAN.Category);
                            cmd.Parameters.AddWithValue("Type", connectionPELMEVAN.Type);
                            cmd.Parameters.AddWithValue("TunnelInsideIpVersion", connectionPELMEVAN.TunnelInsideIpVersion);
                            cmd.Parameters.AddWithValue("EnableAcceleration", connectionPELMEVAN.EnableAcceleration);
                            cmd.Parameters.AddWithValue("LocalIPv4NetworkCidr", connectionPELMEVAN.LocalIPv4NetworkCidr);
                            cmd.Parameters.AddWithValue("LocalIPv6NetworkCidr", connectionPELMEVAN.LocalIPv6NetworkCidr);
                            cmd.Parameters.AddWithValue("RemoteIPv4NetworkCidr", connectionPELMEVAN.RemoteIPv4NetworkCidr);
                            cmd.Parameters.AddWithValue("RemoteIPv6NetworkCidr", connectionPELMEVAN.RemoteIPv6NetworkCidr);
                            cmd.Parameters.AddWithValue("StaticRoutesOnly", connectionPELMEVAN.StaticRoutesOnly);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }


        /// <summary>
        /// Writes each peering connection as one eleven-column row of
        /// EC2VpcPeeringConnectionsPELMEVAN inside one transaction. The requester and accepter
        /// sides are stored in paired columns (VPC ID, CIDR, owner ID, region), so each row
        /// describes both ends of the connection.
        /// </summary>
        internal void InsertVpcPeeringConnections(List<EC2VpcPeeringConnectionPELMEVAN> vpcPeeringConnectionPELMEVAN)
        {

            string insertQueryMain = "INSERT INTO EC2VpcPeeringConnectionsPELMEVAN(VpcPeeringConnectionID,Status,RequesterVpcID,AccepterVpcID,RequesterCIDR,AccepterCIDR,RequesterOwnerID,AccepterOwnerID,RequesterRegion,AccepterRegion,Expiration)";
            string insertQueryValues = "Values(@VpcPeeringConnectionID,@Status,@RequesterVpcID,@AccepterVpcID,@RequesterCIDR,@AccepterCIDR,@RequesterOwnerID,@AccepterOwnerID,@RequesterRegion,@AccepterRegion,@Expiration);";


            // As elsewhere, the connection is scoped to this one call; nothing from a previous
            // insert is reused.
            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var peerConnectionPELMEVAN in vpcPeeringConnectionPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryValues;
                            cmd.Parameters.AddWithValue("VpcPeeringConnectionID", peerConnectionPELMEVAN.VpcPeeringConnectionID);
                            cmd.Parameters.AddWithValue("Status", peerConnectionPELMEVAN.Status);
                            cmd.Parameters.AddWithValue("RequesterVpcID", peerConnectionPELMEVAN.RequesterVpcID);
                            cmd.Parameters.AddWithValue("AccepterVpcID", peerConnectionPELMEVAN.AccepterVpcID);
                            cmd.Parameters.AddWithValue("RequesterCIDR", peerConnectionPELMEVAN.RequesterCIDR);
                            cmd.Parameters.AddWithValue("AccepterCIDR", peerConnectionPELMEVAN.AccepterCIDR);
                            cmd.Parameters.AddWithValue("RequesterOwnerID", peerConnectionPELMEVAN.RequesterOwnerID);
                            cmd.Parameters.AddWithValue("AccepterOwnerID", peerConnectionPELMEVAN.AccepterOwnerID);
                            cmd.Parameters.AddWithValue("RequesterRegion", peerConnectionPELMEVAN.RequesterRegion);
                            cmd.Parameters.AddWithValue("AccepterRegion", peerConnectionPELMEVAN.AccepterRegion);
                            cmd.Parameters.AddWithValue("Expiration", peerConnectionPELMEVAN.Expiration);

                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }

        }
        #endregion

        #region EC2Regions
        /// <summary>
        /// Writes each region as one three-column row of EC2RegionsPELMEVAN inside one transaction.
        /// </summary>
        internal void InsertRegions(List<EC2RegionsPELMEVAN> regionsPELMEVAN)
        {

            // The column list ends at its closing parenthesis, so the joined text is Status)VALUES
            // (...; the parenthesis separates the tokens.
            string insertQueryMain = "INSERT INTO EC2RegionsPELMEVAN (RegionName, EndPoint, Status)";
            string insertQueryValues = "VALUES (@RegionName, @EndPoint, @Status) ";
            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var regionPELMEVAN in regionsPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryValues;
                            // These parameter names include the @ prefix, while the other methods
                            // add names without it; this class uses both styles against @-prefixed
                            // placeholders.
                            cmd.Parameters.AddWithValue("@RegionName", regionPELMEVAN.RegionName);
                            cmd.Parameters.AddWithValue("@EndPoint", regionPELMEVAN.EndPoint);
                            cmd.Parameters.AddWithValue("@Status", regionPELMEVAN.Status);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }

        }
        #endregion

        #region IAM

        #region Groups
        /// <summary>
        /// Writes each IAM group as one five-column row of IamGroupsPELMEVAN inside one
        /// transaction. An exception on any group rolls back the whole list when the transaction is
        /// disposed.
        /// </summary>
        internal void InsertGroups(List<IamGroupPELMEVAN> groupsPELMEVAN)
        {
            string insertQueryMain = "INSERT INTO IamGroupsPELMEVAN (GroupId,Arn,CreateDate,GroupName,Path)";
            // Bare-name placeholders with a trailing semicolon, in the same order as the five
            // columns.
            string insertQueryValues = "Values(@GroupId,@Arn,@CreateDate,@GroupName,@Path);";
            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var groupPELMEVAN in groupsPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryValues;
                            cmd.Parameters.AddWithValue("GroupId", groupPELMEVAN.GroupId);
                            cmd.Parameters.AddWithValue("Arn", groupPELMEVAN.Arn);
                            cmd.Parameters.AddWithValue("CreateDate", groupPELMEVAN.CreateDate);
                            cmd.Parameters.AddWithValue("GroupName", groupPELMEVAN.GroupName);
                            cmd.Parameters.AddWithValue("Path", groupPELMEVAN.Path);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }
        #endregion

        #region Users
        /// <summary>
        /// Writes each IAM user as one six-column row of IamUsersPELMEVAN inside one transaction.
        /// PasswordLastUsed and CreateDate are bound as the model supplies them, with no conversion
        /// here.
        /// </summary>
        internal void InsertUsers(List<IamUserPELMEVAN> usersPELMEVAN)
        {
            string insertQueryMain = "INSERT INTO IamUsersPELMEVAN ( UserId, Arn, CreateDate, PasswordLastUsed, Path, UserName ) ";
            string insertQueryValues = "VALUES (@UserId, @Arn, @CreateDate, @PasswordLastUsed, @Path, @UserName )";
            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var userPELMEVAN in usersPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryValues;
                            cmd.Parameters.AddWithValue("UserId", userPELMEVAN.UserId);
                            cmd.Parameters.AddWithValue("Arn", userPELMEVAN.Arn);
                            cmd.Parameters.AddWithValue("CreateDate", userPELMEVAN.CreateDate);
                            cmd.Parameters.AddWithValue("PasswordLastUsed", userPELMEVAN.PasswordLastUsed);
                            cmd.Parameters.AddWithValue("Path", userPELMEVAN.Path);
                            cmd.Parameters.AddWithValue("UserName", userPELMEVAN.UserName);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        #endregion

        #region Roles
        /// <summary>
        /// Writes each role as one nine-column row of IamRolesPELMEVAN inside one transaction.
        /// RoleLastUsedDate, RoleLastUsedRegion and MaxSessionDuration go in as the model holds
        /// them.
        /// </summary>
        internal void InsertRoles(List<IamRolePELMEVAN> rolesPELMEVAN)
        {
            string insertQueryMain = "INSERT INTO IamRolesPELMEVAN ( RoleID, RoleName, Path, Description, CreateDate, Arn, RoleLastUsedDate, RoleLastUsedRegion, MaxSessionDuration ) ";
            // This string begins with a space, so the join leaves a double space after the column
            // list's trailing space, which SQL ignores.
            string insertQueryValues = " VALUES (@RoleID, @RoleName, @Path, @Description, @CreateDate, @Arn, @RoleLastUsedDate, @RoleLastUsedRegion, @MaxSessionDuration ) ";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var rolePELMEVAN in rolesPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryValues;

                            cmd.Parameters.AddWithValue("RoleID", rolePELMEVAN.RoleID);
                            cmd.Parameters.AddWithValue("RoleName", rolePELMEVAN.RoleName);
                            cmd.Parameters.AddWithValue("Path", rolePELMEVAN.Path);
                            cmd.Parameters.AddWithValue("Description", rolePELMEVAN.Description);
                            cmd.Parameters.AddWithValue("CreateDate", rolePELMEVAN.CreateDate);
                            cmd.Parameters.AddWithValue("Arn", rolePELMEVAN.Arn);
                            cmd.Parameters.AddWithValue("RoleLastUsedDate", rolePELMEVAN.RoleLastUsedDate);
                            cmd.Parameters.AddWithValue("RoleLastUsedRegion", rolePELMEVAN.RoleLastUsedRegion);
                            cmd.Parameters.AddWithValue("MaxSessionDuration", rolePELMEVAN.MaxSessionDuration);

                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        #endregion

        #region ManagedPolicies
        /// <summary>
        /// Writes each managed policy as one nine-column row of IamManagedPoliciesPELMEVAN inside
        /// one transaction. The attached groups, users and roles each fill a single column with
        /// whatever value the corresponding model property holds.
        /// </summary>
        internal void InsertManagedPolicies(List<IamManagedPolicyPELMEVAN> managedPoliciesPELMEVAN)
        {
            string insertQueryMain = "INSERT INTO IamManagedPoliciesPELMEVAN (PolicyID,PolicyName,AttachedGroupsByID,AttachedUsersByID,AttachedRolesByID,Path,Description,CreateDate,UpdateDate)";
            string insertQueryValues = "Values(@PolicyID,@PolicyName,@AttachedGroupsByID,@AttachedUsersByID,@AttachedRolesByID,@Path,@Description,@CreateDate,@UpdateDate);";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var managedPolicyPELMEVAN in managedPoliciesPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryValues;
                            cmd.Parameters.AddWithValue("PolicyID", managedPolicyPELMEVAN.PolicyID);
                            cmd.Parameters.AddWithValue("PolicyName", managedPolicyPELMEVAN.PolicyName);
                            cmd.Parameters.AddWithValue("AttachedGroupsByID", managedPolicyPELMEVAN.AttachedGroupsByID);
                            cmd.Parameters.AddWithValue("AttachedUsersByID", managedPolicyPELMEVAN.AttachedUsersByID);
                            cmd.Parameters.AddWithValue("AttachedRolesByID", managedPolicyPELMEVAN.AttachedRolesByID);
                            cmd.Parameters.AddWithValue("Path", managedPolicyPELMEVAN.Path);
                            cmd.Parameters.AddWithValue("Description", managedPolicyPELMEVAN.Description);
                            cmd.Parameters.AddWithValue("CreateDate", managedPolicyPELMEVAN.CreateDate);
                            cmd.Parameters.AddWithValue("UpdateDate", managedPolicyPELMEVAN.UpdateDate);

                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        #endregion

        #region IdentityProviders

        /// <summary>
        /// Writes each identity provider as one four-column row of IamIdentityProvidersPELMEVAN
        /// inside one transaction. ValidUntil and Created are bound as the model gives them.
        /// </summary>
        internal void InsertIdentityProviders(List<IamIdentityProviderPELMEVAN> iamIdentityProvidersPELMEVAN)
        {
            string insertQueryMain = "INSERT INTO IamIdentityProvidersPELMEVAN (ARN,Type,ValidUntil,Created)";
            string insertQueryValues = "Values(@ARN,@Type,@ValidUntil,@Created);";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    // Unlike the other loops, the loop variable is named without the PELMEVAN
                    // suffix; it is still an element of the list passed in.
                    foreach (var iamIdentityProvider in iamIdentityProvidersPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryValues;
                            cmd.Parameters.AddWithValue("ARN", iamIdentityProvider.ARN);
                            cmd.Parameters.AddWithValue("Type", iamIdentityProvider.Type);
                            cmd.Parameters.AddWithValue("ValidUntil", iamIdentityProvider.ValidUntil);
                            cmd.Parameters.AddWithValue("Created", iamIdentityProvider.Created);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }
        #endregion

        #endregion

        #region CollectionDetails
        /// <summary>
        /// Inserts one eight-column row into CollectionDetails under autocommit. The row holds a
        /// Guid, a collector version, local and UTC run times, time zone, culture, duration and
        /// whether authentication worked. A single statement means the row is either written whole
        /// or not at all.
        /// </summary>
        internal void InsertCollectionDetails(CollectionDetails collectionDetails)
        {

            string insertStatementMain = "INSERT INTO CollectionDetails ( Guid, AWSLibCollectorVersion, RunDateLocalTime, RunDateUTC, TimeZone, Culture, Duration, AuthenticationWorked) ";
            string insertStatementValues = "VALUES ( @Guid, @AWSLibCollectorVersion, @RunDateLocalTime, @RunDateUTC, @TimeZone, @Culture, @Duration, @AuthenticationWorked )";
            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = insertStatementMain + insertStatementValues;

                    // Guid and the two run-time values are bound directly; how they are stored
                    // follows the provider's type mapping, since this method does no formatting.
                    cmd.Parameters.AddWithValue("Guid", collectionDetails.Guid);
                    cmd.Parameters.AddWithValue("AWSLibCollectorVersion", collectionDetails.AWSLibCollectorVersion);
                    cmd.Parameters.AddWithValue("RunDateLocalTime", collectionDetails.RunDateLocalTime);
                    cmd.Parameters.AddWithValue("RunDateUTC", collectionDetails.RunDateUTC);
                    cmd.Parameters.AddWithValue("TimeZone", collectionDetails.TimeZone);
                    cmd.Parameters.AddWithValue("Culture", collectionDetails.Culture);
                    cmd.Parameters.AddWithValue("Duration", collectionDetails.Duration);
                    cmd.Parameters.AddWithValue("AuthenticationWorked", collectionDetails.AuthenticationWorked);
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }
        #endregion

        #region AccountID

        /// <summary>
        /// Inserts one single-column row into AccountsPELMEVAN under autocommit. Only AccountID is
        /// read from the argument, so a null argument throws at that read after the connection has
        /// opened.
        /// </summary>
        internal void InsertAccount(AccountPELMEVAN accountsPELMEVAN)
        {
            string insertStatementMain = "INSERT INTO AccountsPELMEVAN(AccountID) ";
            // One Val-suffixed placeholder, paired with the AccountIDVal parameter below.
            string insertStatementValues = "Values(@AccountIDVal)";
            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = insertStatementMain + insertStatementValues;
                    cmd.Parameters.AddWithValue("AccountIDVal", accountsPELMEVAN.AccountID);
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        #endregion

        #region RDS

        /// <summary>
        /// Stores each database instance as one 24-column row of RDSDatabasesPELMEVAN inside one
        /// transaction, with 24 parameters added for each row before it executes.
        /// </summary>
        internal void InsertDatabases(List<RDSDatabasePELMEVAN> databases)
        {

            // Twenty-four columns, matched by position to the twenty-four placeholders on the next
            // line; adding or removing one means editing both strings and the parameter list in
            // step.
            string insertQueryMain = "INSERT INTO RDSDatabasesPELMEVAN (DBInstanceIdentifier, DBClusterIdentifier, AssociatedRoles, Engine, EngineVersion, AvailabilityZone, Region, AllocatedStorage, DBInstanceStatus, ActivityStreamStatus, PreferredMaintenanceWindow, VpcSecurityGroups, MultiAZ, StorageType, MaxAllocatedStorage, Iops, SecurityGroups, DBSubnetGroupName, PendingChanges, CharacterSetName, OptionGroup, Created, Encrypted, PromotionTier ) ";
            string insertQueryVariable = "VALUES ( @DBInstanceIdentifier, @DBClusterIdentifier, @AssociatedRoles, @Engine, @EngineVersion, @AvailabilityZone, @Region, @AllocatedStorage, @DBInstanceStatus, @ActivityStreamStatus, @PreferredMaintenanceWindow, @VpcSecurityGroups, @MultiAZ, @StorageType, @MaxAllocatedStorage, @Iops, @SecurityGroups, @DBSubnetGroupName, @PendingChanges, @CharacterSetName, @OptionGroup, @Created, @Encrypted, @PromotionTier )";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var database in databases)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryVariable;

                            cmd.Parameters.AddWithValue("DBInstanceIdentifier", database.DBInstanceIdentifier);
                            cmd.Parameters.AddWithValue("DBClusterIdentifier", database.DBClusterIdentifier);
                            cmd.Parameters.AddWithValue("AssociatedRoles", database.AssociatedRoles);
                            cmd.Parameters.AddWithValue("Engine", database.Engine);
                            cmd.Parameters.AddWithValue("EngineVersion", database.EngineVersion);
                            cmd.Parameters.AddWithValue("AvailabilityZone", database.AvailabilityZone);
                            cmd.Parameters.AddWithValue("Region", "");
                            cmd.Parameters.AddWithValue("AllocatedStorage", database.AllocatedStorage);
                            cmd.Parameters.AddWithValue("DBInstanceStatus", database.DBInstanceStatus);
                            cmd.Parameters.AddWithValue("ActivityStreamStatus", database.ActivityStreamStatus);
                            cmd.Parameters.AddWithValue("PreferredMaintenanceWindow", database.PreferredMaintenanceWindow);
                            cmd.Parameters.AddWithValue("VpcSecurityGroups", database.VpcSecurityGroups);
                            cmd.Parameters.AddWithValue("MultiAZ", database.MultiAZ);
                            cmd.Parameters.AddWithValue("StorageType", database.StorageType);
                            cmd.Parameters.AddWithValue("MaxAllocatedStorage", database.MaxAllocatedStorage);
                            cmd.Parameters.AddWithValue("Iops", database.Iops);
                            cmd.Parameters.AddWithValue("SecurityGroups", database.SecurityGroups);
                            cmd.Parameters.AddWithValue("DBSubnetGroupName", database.DBSubnetGroupName);
                            cmd.Parameters.AddWithValue("PendingChanges", database.PendingChanges);
                            cmd.Parameters.AddWithValue("CharacterSetName", database.CharacterSetName);
                            cmd.Parameters.AddWithValue("OptionGroup", database.OptionGroup);
                            cmd.Parameters.AddWithValue("Created", database.Created);
                            cmd.Parameters.AddWithValue("Encrypted", database.Encrypted);
                            cmd.Parameters.AddWithValue("PromotionTier", database.PromotionTier);

                            // With 24 values per row, a list of 10 databases binds 240 values
                            // across 10 statements before the single Commit.
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Writes one row per list item into RDSReservedDBInstancesPELMEVAN, with nine placeholders
        /// per row, all inside one transaction that commits only if every item inserts.
        /// </summary>
        internal void InsertReservedDatabases(List<RDSReservedDBInstancePELMEVAN> reserves)
        {
            string insertQueryMain = "INSERT INTO RDSReservedDBInstancesPELMEVAN(ReservedDBInstanceId, ProductDescription, DBInstanceClass, OfferingType, State, MultiAZ, StartTime, DurationInSeconds, DBInstanceCount) ";
            string insertQueryValue = "VALUES (@ReservedDBInstanceId, @ProductDescription, @DBInstanceClass, @OfferingType, @State, @MultiAZ, @StartTime, @DurationInSeconds, @DBInstanceCount) ";
            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var reserve in reserves)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryValue;

                            cmd.Parameters.AddWithValue("ReservedDBInstanceId", reserve);
                            cmd.Parameters.AddWithValue("ProductDescription", reserve);
                            cmd.Parameters.AddWithValue("DBInstanceClass", reserve);
                            cmd.Parameters.AddWithValue("OfferingType", reserve);
                            cmd.Parameters.AddWithValue("State", reserve);
                            cmd.Parameters.AddWithValue("MultiAZ", reserve);
                            cmd.Parameters.AddWithValue("StartTime", reserve);
                            cmd.Parameters.AddWithValue("DurationInSeconds", reserve);
                            cmd.Parameters.AddWithValue("DBInstanceCount", reserve);

                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Stores each database snapshot as one 16-column row of RDSDBSnapshotsPELMEVAN inside one
        /// transaction. Progress, port, storage and time fields are bound as the model holds them.
        /// </summary>
        internal void InsertSnapshotsDatabases(List<RDSDBSnapshotPELMEVAN> snapshotsPELMEVAN)
        {
            string insertQueryMain = "INSERT INTO RDSDBSnapshotsPELMEVAN ( DBSnapshotArn, DBInstanceIdentifier, SnapshotCreateTime, InstanceCreateTime, Status, PercentProgress, Engine, VpcID, SnapshotType, AllocatedStorage, AvailabilityZone, StorageType, Port, Encrypted, Timezone, SnapshotDatabaseTime) ";
            // Sixteen placeholders in the same order as the sixteen columns on the previous line.
            string insertQueryValue = "VALUES (@DBSnapshotArn, @DBInstanceIdentifier, @SnapshotCreateTime, @InstanceCreateTime, @Status, @PercentProgress, @Engine, @VpcID, @SnapshotType, @AllocatedStorage, @AvailabilityZone, @StorageType, @Port, @Encrypted, @Timezone, @SnapshotDatabaseTime) ";
            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var snapshotPELMEVAN in snapshotsPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryValue;

                            cmd.Parameters.AddWithValue("DBSnapshotArn", snapshotPELMEVAN.DBSnapshotArn);
                            cmd.Parameters.AddWithValue("DBInstanceIdentifier", snapshotPELMEVAN.DBInstanceIdentifier);
                            cmd.Parameters.AddWithValue("SnapshotCreateTime", snapshotPELMEVAN.SnapshotCreateTime);
                            cmd.Parameters.AddWithValue("InstanceCreateTime", snapshotPELMEVAN.InstanceCreateTime);
                            cmd.Parameters.AddWithValue("Status", snapshotPELMEVAN.Status);
                            cmd.Parameters.AddWithValue("PercentProgress", snapshotPELMEVAN.PercentProgress);
                            cmd.Parameters.AddWithValue("Engine", snapshotPELMEVAN.Engine);
                            cmd.Parameters.AddWithValue("VpcID", snapshotPELMEVAN.VpcID);
                            cmd.Parameters.AddWithValue("SnapshotType", snapshotPELMEVAN.SnapshotType);
                            cmd.Parameters.AddWithValue("AllocatedStorage", snapshotPELMEVAN.AllocatedStorage);
                            cmd.Parameters.AddWithValue("AvailabilityZone", snapshotPELMEVAN.AvailabilityZone);
                            cmd.Parameters.AddWithValue("StorageType", snapshotPELMEVAN.StorageType);
                            cmd.Parameters.AddWithValue("Port", snapshotPELMEVAN.Port);
                            cmd.Parameters.AddWithValue("Encrypted", snapshotPELMEVAN.Encrypted);
                            cmd.Parameters.AddWithValue("Timezone", snapshotPELMEVAN.Timezone);
                            cmd.Parameters.AddWithValue("SnapshotDatabaseTime", snapshotPELMEVAN.SnapshotDatabaseTime);

                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }

        }
        #endregion

        #region CostExplorer

        /// <summary>
        /// Writes each service and region pairing as one three-column row of ServiceDetailsPELMEVAN
        /// inside one transaction, storing the service name, the region and the Enabled value for
        /// that pair.
        /// </summary>
        internal void InsertMapping(List<ServiceDetailsPELMEVAN> subMapping)
        {
            string insertQueryMain = "INSERT INTO ServiceDetailsPELMEVAN ( ServiceName, Region, Enabled) ";
            string insertQueryVariable = "VALUES ( @ServiceName, @Region, @Enabled) ";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    // Items are inserted in list order. If the table enforces uniqueness on
                    // service and region and the list repeats a pair, the second insert throws and
                    // the rollback discards every row from this call.
                    foreach (var subMappingObject in subMapping)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryVariable;

                            cmd.Parameters.AddWithValue("ServiceName", subMappingObject.ServiceName);
                            cmd.Parameters.AddWithValue("Region", subMappingObject.Region);
                            cmd.Parameters.AddWithValue("Enabled", subMappingObject.Enabled);

                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        #endregion

        #region S3

        /// <summary>
        /// Stores each bucket as one 21-column row inside one transaction. The columns cover
        /// encryption, versioning, public-access settings, size, object count, ARN and tags; each
        /// value is bound directly from the model.
        /// </summary>
        internal void InsertBuckets(List<S3BucketPELMEVAN> bucketsPELMEVAN)
        {
            string insertQueryMain = "INSERT INTO RDSBucketsPELMEVAN (BucketName, CreationDate, BucketKeyEnabled, EncryptionAlgorithm, Region, Payer, VersionEnabled, MfaDeleteEnable, StaticWebSiteHosting, ObjLock, ServerAccessLoggin, TransferAccelerate, IsPublic, BucketSizeInBytes, NumberOfObjects, BlockPublicAcls, BlockPublicPolicy, IgnorePublicAcls, RestrictPublicBuckets, ARN, Tags ) ";
            // Twenty-one placeholders, positionally matched to the twenty-one columns of the
            // previous line.
            string insertQueryValue = "VALUES (@BucketName, @CreationDate, @BucketKeyEnabled, @EncryptionAlgorithm, @Region, @Payer, @VersionEnabled, @MfaDeleteEnable, @StaticWebSiteHosting, @ObjLock, @ServerAccessLoggin, @TransferAccelerate, @IsPublic, @BucketSizeInBytes, @NumberOfObjects, @BlockPublicAcls, @BlockPublicPolicy, @IgnorePublicAcls, @RestrictPublicBuckets, @ARN, @Tags)";

            using (var conn = new SQLiteConnection(_connectionString))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    foreach (var bucketPELMEVAN in bucketsPELMEVAN)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = insertQueryMain + insertQueryValue;

                            cmd.Parameters.AddWithValue("BucketName", bucketPELMEVAN.BucketName);
                            cmd.Parameters.AddWithValue("CreationDate", bucketPELMEVAN.CreationDate);
                            cmd.Parameters.AddWithValue("BucketKeyEnabled", bucketPELMEVAN.BucketKeyEnabled);
                            cmd.Parameters.AddWithValue("EncryptionAlgorithm", bucketPELMEVAN.EncryptionAlgorithm);
                            cmd.Parameters.AddWithValue("Region", bucketPELMEVAN.Region);
                            cmd.Parameters.AddWithValue("Payer", bucketPELMEVAN.Payer);
                            cmd.Parameters.AddWithValue("VersionEnabled", bucketPELMEVAN.VersionEnabled);
                            cmd.Parameters.AddWithValue("MfaDeleteEnable", bucketPELMEVAN.MfaDeleteEnable);
                            cmd.Parameters.AddWithValue("StaticWebSiteHosting", bucketPELMEVAN.StaticWebSiteHosting);
                            cmd.Parameters.AddWithValue("ObjLock", bucketPELMEVAN.ObjLock);
                            cmd.Parameters.AddWithValue("ServerAccessLoggin", bucketPELMEVAN.ServerAccessLoggin);
                            cmd.Parameters.AddWithValue("TransferAccelerate", bucketPELMEVAN.TransferAccelerate);
                            cmd.Parameters.AddWithValue("IsPublic", bucketPELMEVAN.IsPublic);
                            cmd.Parameters.AddWithValue("BucketSizeInBytes", bucketPELMEVAN.BucketSizeInBytes);
                            cmd.Parameters.AddWithValue("NumberOfObjects", bucketPELMEVAN.NumberOfObjects);
                            cmd.Parameters.AddWithValue("BlockPublicAcls", bucketPELMEVAN.BlockPublicAcls);
                            cmd.Parameters.AddWithValue("BlockPublicPolicy", bucketPELMEVAN.BlockPublicPolicy);
                            cmd.Parameters.AddWithValue("IgnorePublicAcls", bucketPELMEVAN.IgnorePublicAcls);
                            cmd.Parameters.AddWithValue("RestrictPublicBuckets", bucketPELMEVAN.RestrictPublicBuckets);
                            cmd.Parameters.AddWithValue("ARN", bucketPELMEVAN.ARN);
                            // Tags is bound as one value, so the whole tag set lands in a single
                            // column in whatever form the model property has.
                            cmd.Parameters.AddWithValue("Tags", bucketPELMEVAN.Tags);

                            cmd.ExecuteNonQuery();
                        }
                    }
                    // Commits every bucket row at once; until this point, no bucket from this call
                    // is visible to other connections.
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        #endregion


    }
}
