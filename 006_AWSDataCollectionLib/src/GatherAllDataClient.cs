/*
 * Runs a one-shot AWS account inventory. It first lists enabled EC2 regions to test the
 * credentials, then pulls account, EC2, IAM, RDS, S3, load balancer, organization and
 * tagged-service data, converts each set through its adapter and writes it into a fresh SQLite
 * database. GenerateScanData drives the sequence and checks the cancellation token between steps;
 * each step catches and logs its own errors, so one failing service doesn't stop the rest. The
 * region list fetched first is kept in a field and handed to the RDS, load balancer and tagging
 * clients, so it must be loaded before them. A finished run writes a metadata row and packs the
 * log and database into one archive, deleting the loose files; a cancelled run just deletes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Threading;
using Amazon.Account;
using Amazon.EC2;
using Amazon.IdentityManagement;
using Amazon.ResourceGroupsTaggingAPI;
using Amazon.RDS;
using Amazon.S3;
using Amazon.CloudWatch;
using Amazon.ElasticLoadBalancingV2;
using System.Diagnostics;
using Amazon.Runtime;
using Amazon.Organizations;
using AWSDataCollectionLib.DataBase;
using AWSDataCollectionLib.DataBase.Models;
using AWSDataCollectionLib.DataBase.Adapters;
using AWSDataCollectionLib.DataClients;

namespace AWSDataCollectionLib
{
    /// <summary>
    /// Each instance is tied to one run name: the database, log and archive names all derive from
    /// it. Two instances with the same name and directory therefore delete and overwrite each
    /// other's files.
    /// </summary>
    public class GatherAllDataClient : IAllDataCollector
    {
        /// <summary>
        /// Written into CollectionDetails.AWSLibCollectorVersion for every run that reaches the
        /// wrap-up.
        /// </summary>
        private const string VERSION = "1.0-[9/14/2022]";
        /// <summary>
        /// Appended as the Password setting of the connection string, but only when _passwordLock
        /// is true.
        /// </summary>
        private const string DB_PASSWORD = "<DB_PASSWORD>";

        private readonly string _accessKey;
        private readonly string _accessSecret;
        private readonly string _logname;
        private readonly string _directory;
        private readonly string _databaseFilename;
        private readonly string _zipName;

        private readonly BasicAWSCredentials _credentials;
        private readonly BasicLogger _logger;

        /// <summary>
        /// Starts empty and is replaced by InitEnabledRegionsViaEC2. The RDS, load balancer and
        /// tagging clients receive whatever list it holds when their step runs.
        /// </summary>
        private List<Amazon.EC2.Model.Region> _regions = new List<Amazon.EC2.Model.Region>();
        /// <summary>
        /// When false, the database is created with a connection string that holds only the data
        /// source.
        /// </summary>
        private bool _passwordLock;
        /// <summary>
        /// Derives every output name from runName. For example, runName scan1 gives scan1.s3db,
        /// scan1.log and scan1.aws inside directory.
        /// </summary>
        public GatherAllDataClient(string accessKey, string accessSecret, string runName, string directory, bool passwordLock = true)
        {
            _accessKey = accessKey;
            _accessSecret = accessSecret;
            _databaseFilename = runName + ".s3db";
            _credentials = new BasicAWSCredentials(_accessKey, _accessSecret);
            _logname = runName + ".log";
            _zipName = runName + ".aws";
            _directory = directory;
            _logger = new BasicLogger(Path.Combine(_directory, _logname));

            // These are static SDK settings, so each construction resets them for the whole
            // process. Clients built later without an explicit region then default to us-east-1.
            Amazon.AWSConfigs.AWSRegion = "us-east-1";
            // Makes collections in SDK responses come back empty instead of null, so code such as
            // users.Count below sees an empty list.
            Amazon.AWSConfigs.InitializeCollections = true;
            _passwordLock = passwordLock;
        }

        /// <summary>
        /// AWS failures never escape this method, because every collection step catches its own
        /// exceptions. Errors from directory setup, database creation or the wrap-up still
        /// propagate to the caller.
        /// </summary>
        public async Task GenerateScanData(CancellationToken token, IProgress<string> progress) 
        {
            InitDirectory();
            // Clears leftovers from an earlier run with the same name, so the new database starts
            // empty and no stale archive survives a cancelled run.
            CleanUpFiles();
            CleanAWSZip();

            //Start Process Timer
            Stopwatch stopwatch = new Stopwatch();
            // Timing starts after cleanup. Duration therefore covers database creation, the region
            // lookup and all collection steps, but not the metadata write or zipping.
            stopwatch.Start();

            progress.Report("Creating database");
            _logger.LogInformation("Starting AddDataToDB");
            string databaseName = Path.Combine(_directory, _databaseFilename);
            string hardCodeConnectionString = "data source=" + databaseName + " ;Password=" + DB_PASSWORD + ";";
            
            // Without the lock the string is only the data source, e.g. data
            // source=out/scan1.s3db.
            if (!_passwordLock)
                hardCodeConnectionString = "data source=" + databaseName;

            _logger.LogInformation("Creating Database at " + databaseName);
            DataBase.CreateDatabase.InitDB(databaseName, hardCodeConnectionString, true);

            var database = new DBHelper(hardCodeConnectionString);

            _logger.LogInformation("Starting DataCollection");
            progress.Report("Grabbing enabled regions in preparation for scan");
            // False means the region call threw something other than cancellation, which is
            // treated as failed authentication. No service step then runs, but the run still
            // finishes and records AuthenticationWorked as false.
            bool Authworked = await InitEnabledRegionsViaEC2(token);
            if(Authworked)
            {
                // The token is rechecked before every step because each step swallows
                // OperationCanceledException. Without these checks a cancellation would only end
                // the current step, and the next one would still start.
                if(!token.IsCancellationRequested)
                    await AddAccountInfoToDB(database, token, progress);

                if (!token.IsCancellationRequested)
                    await AddEC2DataToDB(database, token, progress);

                if (!token.IsCancellationRequested)
                    await AddIamDataToDB(database, token, progress);

                if (!token.IsCancellationRequested)
                    await AddRdsDataToDB(database, token, progress);

                if (!token.IsCancellationRequested)
                    await AddS3DataToDB(database, token, progress);

                if (!token.IsCancellationRequested)
                    await AddEBSInfoToDB(database, token, progress);

                if (!token.IsCancellationRequested)
                    await AddOrganizationToDB(database, token, progress);

                if (!token.IsCancellationRequested)
                    await AddServicesToDB(database, token, progress);
            }

            // Cancellation skips the metadata row and the archive and deletes the partial log and
            // database. Because the old archive was removed at the start, a cancelled run leaves
            // no output.
            if (token.IsCancellationRequested) 
            {
                progress.Report("Scan Cancelled. Cleaning up");
                CleanUpFiles();
            }
            else
            {
                //End Process Timer
                stopwatch.Stop();
                TimeSpan ts = stopwatch.Elapsed;
                _logger.LogInformation("Finished DataCollection Writing Collection Information To table");
                progress.Report("Wrapping up");

                // Also written when authentication failed, so every completed archive records
                // whether the credentials worked.
                AddCollectionTable(database, ts, Authworked, progress);
                _logger.LogInformation("Zipping Files, cleaning files, last log update");
                ZipDirectoryAndClean();
            }
        }

        /// <summary>
        /// Performs the same region lookup as InitEnabledRegionsViaEC2, but stores nothing and
        /// touches no files or database. Here any exception, including cancellation, counts as
        /// failed authentication.
        /// </summary>
        public async Task<bool> CheckAuth(CancellationToken token)
        {
            bool authWorked = true;
            try
            {
                var ec2Client = new AmazonEC2Client(_credentials);
                var ec2DataClient = new EC2DataClient(ec2Client, _credentials);
                var _ = await ec2DataClient.GetRegions(token);
            }
            catch (Exception e)
            {
                _logger.LogError("Grabbing intitial Regions fails " + e.Message);
                authWorked = false;
            }
            
            return authWorked;
        }


        #region "Non-Collection Functions"
        private void InitDirectory()
        {
            //Init Directory
            if (!Directory.Exists(_directory))
            {
                Directory.CreateDirectory(_directory);
            }
        }

        /// <summary>
        /// Deletes the log and database but not the archive. Any delete error is swallowed, so a
        /// file that can't be removed simply stays behind.
        /// </summary>
        private void CleanUpFiles()
        {
            try
            {
                if (File.Exists(Path.Combine(_directory, _logname)))
                    File.Delete(Path.Combine(_directory, _logname));

                if (File.Exists(Path.Combine(_directory, _databaseFilename)))
                    File.Delete(Path.Combine(_directory, _databaseFilename));
            }
            catch 
            {

            }

        }

        /// <summary>
        /// Unlike CleanUpFiles, this lets a deletion error propagate to the caller.
        /// </summary>
        private void CleanAWSZip()
        {
            if (File.Exists(Path.Combine(_directory, _zipName)))
            {
                File.Delete(Path.Combine(_directory, _zipName));
            }
        }

        /// <summary>
        /// Pooled SQLite connections and objects not yet finalized can keep the database file open.
        /// Clearing the pools and forcing a full collection releases them before the file is copied
        /// into the archive and deleted.
        /// </summary>
        private void RemoveFileHandles()
        {
            try
            {
                SQLiteConnection.ClearAllPools();
                GC.Collect();
                GC.WaitForFullGCComplete();
            }
            catch (Exception e)
            {
                _logger.LogError("Error clearing sqlite pools and garbage collecting: " + e.Message);
            }
        }

        /// <summary>
        /// Entries use bare file names, so the archive is flat. Create mode fails if the archive
        /// file already exists, which is why a delete always runs first.
        /// </summary>
        private void CreateZip()
        {
            using (ZipArchive archive = ZipFile.Open(Path.Combine(_directory, _zipName), ZipArchiveMode.Create))
            {
                archive.CreateEntryFromFile(Path.Combine(_directory, _logname), _logname);
                archive.CreateEntryFromFile(Path.Combine(_directory, _databaseFilename), _databaseFilename);
            }
        }

        /// <summary>
        /// The order matters. Handles are released before the files are read, the old archive is
        /// removed before Create mode opens a new one, and the loose log and database are deleted
        /// only after both are copied in.
        /// </summary>
        private void ZipDirectoryAndClean()
        {
            RemoveFileHandles();
            CleanAWSZip();
            CreateZip();
            CleanUpFiles();
        }

        /// <summary>
        /// Stamps the run with a new GUID, local and UTC timestamps, the time zone id, the culture
        /// and the duration. Duration uses TimeSpan's default format, so a run of 2 minutes 5.5
        /// seconds is stored as 00:02:05.5000000.
        /// </summary>
        private void AddCollectionTable(DBHelper database, TimeSpan ts, bool AuthWorked, IProgress<string> progress)
        {
            // One DateTime.Now value feeds both timestamps, so the local and UTC strings describe
            // the same moment.
            DateTime tmpTime = DateTime.Now;
            progress.Report("Saving scan metadata");
            var cd = new CollectionDetails
            {
                AWSLibCollectorVersion = VERSION,
                Guid = Guid.NewGuid().ToString(),
                RunDateLocalTime = tmpTime.ToString("yyyy-MM-dd HH:mm:ss"),
                RunDateUTC = tmpTime.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss"),
                TimeZone = TimeZoneInfo.Local.Id,
                Duration = ts.ToString(),
                Culture = System.Globalization.CultureInfo.CurrentCulture.ToString(),
                AuthenticationWorked = AuthWorked
            };
            database.InsertCollectionDetails(cd);
        }
        #endregion

        #region "Data Collection and Database functions"

        /// <summary>
        /// Cancellation still returns true and leaves _regions unchanged; the token checks in
        /// GenerateScanData then skip every step. Only other exceptions return false.
        /// </summary>
        private async Task<bool> InitEnabledRegionsViaEC2(CancellationToken token)
        {
            bool authWorked = true;
            try
            {
                var ec2Client = new AmazonEC2Client(_credentials);
                var ec2DataClient = new EC2DataClient(ec2Client, _credentials);
                _regions = await ec2DataClient.GetRegions(token);
            }
            catch (OperationCanceledException) { WriteToLoggerCanceledAtLocation("InitEnabledRegionsViaEC2"); }
            catch (Exception e)
            {
                _logger.LogError("Grabbing intitial Regions fails " + e.Message);
                authWorked = false;
            }

            return authWorked;
        }

        /// <summary>
        /// Fetches every EC2 resource type first, then converts them all, then inserts them. An
        /// exception while fetching or converting writes no EC2 rows at all, while one during the
        /// inserts keeps the tables already written. The EC2 data client is not given _regions.
        /// </summary>
        private async Task AddEC2DataToDB(DBHelper database, CancellationToken token, IProgress<string> progress)
        {
            try
            {
                _logger.LogInformation("Starting EC2 information collection");
                progress.Report("Gathering EC2 data");
                var ec2Client = new AmazonEC2Client(_credentials);
                IEC2DataClient ec2DataClient = new EC2DataClient(ec2Client, _credentials);

                //collect the information
                var instances = await ec2DataClient.GetEC2InstancesAllRegionsAsync(token);
                var addresses = await ec2DataClient.GetAddressesAllRegionsAsync(token);
                var vpcs = await ec2DataClient.GetAllVpcAllRegionsAsync(token);
                var keyPairInfos = await ec2DataClient.GetKeyPairInfosAsyncAllRegions(token);
                var placementGroups = await ec2DataClient.GetPlacementGroupsAllRegionsAsync(token);
                var snapshots = await ec2DataClient.GetSnapshotsAllRegionsAsync(token);
                var hosts = await ec2DataClient.GetDedicatedHostsAllRegionsAsync(token);
                var securityGroups = await ec2DataClient.GetSecurityGroupsAllRegionsAsync(token);
                var natGateways = await ec2DataClient.GetNatGatewaysAllRegionsAsync(token);
                var subnets = await ec2DataClient.GetSubnetsAllRegionsAsync(token);
                var internetGateways = await ec2DataClient.GetInternetGatewaysAllRegionsAsync(token);
                var vpnConnections = await ec2DataClient.GetVpnConnectionAsync(token);
                var vpcPeering = await ec2DataClient.GetVpcPeeringConnectionsAsync(token);
                var volumes = await ec2DataClient.GetVolumesAllRegionsAsync(token);
                // Regions are fetched again here, so the region rows stored come from this step's
                // own call rather than from _regions.
                var regions = await ec2DataClient.GetRegions(token);

                //convert to PELMEVAN
                var instancesPELMEVAN = AdapterEC2PELMEVAN.ConvertInstances(instances);
                var addressesPELMEVAN = AdapterEC2PELMEVAN.ConvertAddresses(addresses);
                var vpcsPELMEVAN = AdapterEC2PELMEVAN.ConvertVpcs(vpcs);
                var keyPairsPELMEVAN = AdapterEC2PELMEVAN.ConvertKeyPairs(keyPairInfos);
                var placementGroupsPELMEVAN = AdapterEC2PELMEVAN.ConvertPlacementGroups(placementGroups);
                var snapshotsPELMEVAN = AdapterEC2PELMEVAN.ConvertSnapshots(snapshots);
                var hostsPELMEVAN = AdapterEC2PELMEVAN.ConvertHosts(hosts);
                var securityGroupsPELMEVAN = AdapterEC2PELMEVAN.ConvertSecurityGroups(securityGroups);
                var volumesPELMEVAN = AdapterEC2PELMEVAN.ConvertVolumes(volumes);
                var natGatewaysPELMEVAN = AdapterEC2PELMEVAN.ConvertNatGateways(natGateways);
                var internetGatewayRFTs = AdapterEC2PELMEVAN.ConvertInternetGateways(internetGateways);
                var subnetsPELMEVAN = AdapterEC2PELMEVAN.ConvertSubnets(subnets);
                var connectionsPELMEVAN = AdapterEC2PELMEVAN.ConvertVpnConnections(vpnConnections);
                var vpcPeeringConnectionPELMEVAN = AdapterEC2PELMEVAN.ConvertVpcPeeringConnections(vpcPeering);
                var RegionsPELMEVAN = AdapterEC2PELMEVAN.ConvertRegions(regions);

                //put in db 
                database.InsertInstances(instancesPELMEVAN);
                database.InsertVpcs(vpcsPELMEVAN);
                database.InsertAddresses(addressesPELMEVAN);
                database.InsertKeyPairs(keyPairsPELMEVAN);
                database.InsertPlacementsGroups(placementGroupsPELMEVAN);
                database.InsertSnapshots(snapshotsPELMEVAN);
                database.InsertHosts(hostsPELMEVAN);
                database.InsertSecurityGroups(securityGroupsPELMEVAN);
                database.InsertVolumes(volumesPELMEVAN);
                database.InsertNatGateways(natGatewaysPELMEVAN);
                database.InsertInternetGateway(internetGatewayRFTs);
                database.InsertSubnets(subnetsPELMEVAN);
                database.InsertConnections(connectionsPELMEVAN);
                database.InsertVpcPeeringConnections(vpcPeeringConnectionPELMEVAN);
                database.InsertRegions(RegionsPELMEVAN);
                
            }
            catch (OperationCanceledException) { WriteToLoggerCanceledAtLocation("AddEC2DataToDB"); }
            catch (Exception ex)
            {
                _logger.LogError("Error in AddEC2DataToDB: " + ex.ToString());
            }

        }

        /// <summary>
        /// The Account row depends on this step. It is built only from the first user's ARN, so an
        /// IAM failure, or an account with no IAM users, inserts no Account row.
        /// </summary>
        private async Task AddIamDataToDB(DBHelper database, CancellationToken token, IProgress<string> progress)
        {
            try
            {
                _logger.LogInformation("Gathering IAM Data");
                progress.Report("Gathering IAM data");
                var iamServiceClient = new AmazonIdentityManagementServiceClient(_credentials);
                IIamDataClient iamDataClient = new IamDataClient(iamServiceClient, _credentials);

                var groups = await iamDataClient.GetAllGroupsAsync(token);
                var users = await iamDataClient.GetAllUsersAsync(token);
                var roles = await iamDataClient.GetRolesAsync(token);
                var managedPolicies = await iamDataClient.GetManagedPolicyAsync(token);
                // Starts one entity lookup per managed policy all at once instead of in sequence.
                // Task.WhenAll returns results in the same order as managedPolicies, which is how
                // ConvertManagedPolicies receives them next to the policy list. If any single
                // lookup fails, the whole IAM step aborts before its inserts.
                var tasks = managedPolicies.Select(async policy => await iamDataClient.ListEntitiesForPolicyAsync(policy, token)).ToList();
                var policyAttachedResponse = (await Task.WhenAll(tasks)).ToList();
                var samlProvider = await iamDataClient.ListSAMLProvidersAsync(token);
                var openidConnectProviders = await iamDataClient.ListOpenIDConnectProvidersAsync(token);

                var groupsPELMEVAN = AdapterIam2PELMEVAN.ConvertGroups(groups);
                var usersPELMEVAN = AdapterIam2PELMEVAN.ConvertUsers(users);
                var rolesPELMEVAN = AdapterIam2PELMEVAN.ConvertRoles(roles);
                var managedPoliciesPELMEVAN = AdapterIam2PELMEVAN.ConvertManagedPolicies(managedPolicies, policyAttachedResponse);
                var iamIdentityProvidersPELMEVAN = AdapterIam2PELMEVAN.ConvertIdentityProviders(samlProvider, openidConnectProviders);

                database.InsertGroups(groupsPELMEVAN);
                database.InsertUsers(usersPELMEVAN);
                database.InsertRoles(rolesPELMEVAN);
                database.InsertManagedPolicies(managedPoliciesPELMEVAN);
                _logger.LogInformation("Saving IAM Data");
                database.InsertIdentityProviders(iamIdentityProvidersPELMEVAN);
                _logger.LogInformation("IAM Complete");

                // Every IAM user ARN carries the account ID, so the first user is enough to derive
                // it.
                if(users.Count > 0)
                    AddAccountToDB(database, users[0].Arn, progress);
            }
            catch (OperationCanceledException)
            {
                WriteToLoggerCanceledAtLocation("AddIamDataToDB");
            }
            catch (Exception ex)
            {
                _logger.LogError("Error in AddIamDataToDB: " + ex.ToString());
            }

        }

        /// <summary>
        /// ARNs are colon separated: arn:aws:iam::123456789012:user/scanner splits into six parts,
        /// and part 4 is 123456789012. An ARN with five or fewer parts leaves AccountID empty, but
        /// a row is still inserted.
        /// </summary>
        private void AddAccountToDB(DBHelper database, string arn, IProgress<string> progress)
        {
            try
            {
                _logger.LogInformation("Starting AddAccount");
                progress.Report("Gathering Account data");

                List<string> ParsedArn = arn.Split(':').ToList();
                string accountID = "";
                if(ParsedArn.Count > 5)
                {
                    accountID = ParsedArn[4];
                }

                AccountPELMEVAN newAccount = new AccountPELMEVAN
                {
                    AccountID = accountID,
                };

                database.InsertAccount(newAccount);
                _logger.LogInformation("AddAccount Finished");
            }
            catch (OperationCanceledException)
            {
                WriteToLoggerCanceledAtLocation("AddAccountToDB");
            }
            catch (Exception e)
            {
                _logger.LogError("Error in AddAccountToDB: " + e.Message);
            }

        }

        /// <summary>
        /// The RDS data client receives _regions, so its lookups are bound to the region list
        /// loaded at the start of the run.
        /// </summary>
        private async Task AddRdsDataToDB(DBHelper database, CancellationToken token, IProgress<string> progress)
        {
            try
            {
                _logger.LogInformation("Gathering RDS Data");
                progress.Report("Gathering RDS data");
                var rdsClient = new AmazonRDSClient(_credentials);
                IRDSDataClient dataClient = new RDSDataClient(rdsClient, _credentials, _regions);
                var instances = await dataClient.GetRDSInstancesAllRegionsAsync(token);
                var reservedDBInstances = await dataClient.GetReservedDBInstancesAllRegionsAsync(token);
                var snapshots = await dataClient.GetDBSnapshotsAsync(token);

                var databases = AdapterRDS2PELMEVAN.ConvertInstances(instances);
                var res = AdapterRDS2PELMEVAN.ConvertReservedInstances(reservedDBInstances);
                var snapshotsPELMEVAN = AdapterRDS2PELMEVAN.ConvertSnapshots(snapshots);

                _logger.LogInformation("Saving RDS Data");
                database.InsertDatabases(databases);
                database.InsertReservedDatabases(res);
                database.InsertSnapshotsDatabases(snapshotsPELMEVAN);
                _logger.LogInformation("RDS Complete");

            
            }
            catch (OperationCanceledException)
            {
                WriteToLoggerCanceledAtLocation("AddRdsDataToDB");
            }
            catch (Exception ex)
            {
                _logger.LogError("Error in AddRdsDataToDB: " + ex.ToString());
            }

        }

        /// <summary>
        /// Buckets are listed once, then enriched one at a time through the S3 and CloudWatch
        /// clients. Their return values are unused; the bucket objects passed in are what
        /// InsertBuckets writes. Nothing is inserted until every bucket is done, so cancellation or
        /// an error mid-loop saves no buckets.
        /// </summary>
        private async Task AddS3DataToDB(DBHelper database, CancellationToken token, IProgress<string> progress)
        {
            try
            {
                _logger.LogInformation("Gathering S3 data");
                progress.Report("Gathering S3 data");
                var s3Client = new AmazonS3Client(_credentials);
                S3DataClient dataClient = new S3DataClient(s3Client, _credentials, _logger);
                var amazonCWClient = new AmazonCloudWatchClient(_credentials);
                CloudWatchDataClient dataClientCW = new CloudWatchDataClient(amazonCWClient, _credentials);

                var buckets = await dataClient.GetBucketsAsync(token);

                var bucketsPELMEVAN = AdapterS32PELMEVAN.ConvertBuckets(buckets);
                int bucketCounter = 0;
                foreach(S3BucketPELMEVAN bucket in bucketsPELMEVAN)
                {                
                    bucketCounter++; 
                    // Reports position and total, e.g. the third of ten buckets shows [3/10].
                    progress.Report($"Gathering Bucket information [{bucketCounter}/{bucketsPELMEVAN.Count}]");
                    await dataClient.AddMoreInfoToBucket(bucket, token);
                    await dataClientCW.GetBucketSizeBytes(bucket, token);
                    await dataClientCW.GetBucketObjCount(bucket, token);
                }
                
                _logger.LogInformation("Saving S3 Data");
                database.InsertBuckets(bucketsPELMEVAN);
                _logger.LogInformation("S3 Complete");
            }
            catch (OperationCanceledException)
            {
                WriteToLoggerCanceledAtLocation("AddS3DataToDB");
            }
            catch (Exception ex)
            {
                _logger.LogError("Error in AddS3DataToDB: " + ex.ToString());
            }

        }

        /// <summary>
        /// Runs first among the steps. Its failure is only logged and does not affect the
        /// IAM-derived Account row.
        /// </summary>
        private async Task AddAccountInfoToDB(DBHelper database, CancellationToken token, IProgress<string> progress)
        {
            try
            {
                _logger.LogInformation("Gathering Account Info data");
                progress.Report("Gathering Account Info data");
                var accountClient = new AmazonAccountClient(_credentials);
                IAccountDataClient accountDataClient = new AccountDataClient(accountClient, _credentials);

                var result = await accountDataClient.GetContactInfoAsync(token);
                var accountInfoPELMEVAN = AdapterAccountInfo2PELMEVAN.ConvertAccount(result);

                _logger.LogInformation("Saving Account Info Data");
                database.InsertAccountInfo(accountInfoPELMEVAN);
                _logger.LogInformation("Account Info complete");
            }
            catch (OperationCanceledException)
            {
                WriteToLoggerCanceledAtLocation("AddAccountInfoToDB");
            }
            catch (Exception ex)
            {
                _logger.LogError("Error in AddAccountInfo: " + ex.ToString());
            }

        }

        /// <summary>
        /// Collects load balancers through the Elastic Load Balancing v2 client across _regions and
        /// stores them with a single insert.
        /// </summary>
        private async Task AddEBSInfoToDB(DBHelper dbHelper, CancellationToken token, IProgress<string> progress)
        {
            try
            {
                _logger.LogInformation("Gathering EBS Data");
                progress.Report("Gathering EBS data");
                var ebsClient = new AmazonElasticLoadBalancingV2Client(_credentials);
                IEBSDataClient ebsDataClient = new EBSDataClient(ebsClient, _credentials, _regions);
                var loadBalancers = await ebsDataClient.GetLoadBalancersAllRegionsAsync(token);

                var ebsLoadBalancerRFTs = AdapterEBS2PELMEVAN.ConvertLoadBalancers(loadBalancers);
                dbHelper.InsertEBSLoadBalancerPELMEVAN(ebsLoadBalancerRFTs);

                _logger.LogInformation("Saving EBS Data");

                _logger.LogInformation("EBS Info complete");

            }
            catch (OperationCanceledException)
            {
                WriteToLoggerCanceledAtLocation("AddEBSInfoToDB");
            }
            catch (Exception ex)
            {
                _logger.LogError("Error in AddEBSInfoToDB: " + ex.ToString());
            }
        }

        

        /// <summary>
        /// Unlike the other steps, this logs only the exception message rather than the full
        /// exception, and it passes progress down to the data client instead of reporting it here.
        /// </summary>
        private async Task AddServicesToDB(DBHelper database, CancellationToken token, IProgress<string> progress)
        {
            try
            {
                IResourceGroupsTagginsDataClient dataClient = new ResourceGroupsTagginsDataClient(_credentials, _logger, _regions);
                var mapping = await dataClient.GetServiceDetailsAllRegionsAsync(token, progress);

                // Keeps only the first mapping returned for each ServiceName. For example, entries
                // for ec2, ec2 and s3 leave two rows, taking the first ec2 entry.
                var subMapping = mapping.GroupBy(x => x.ServiceName).Select(y => y.First()).ToList();
                database.InsertMapping(subMapping);
            }
            catch (OperationCanceledException)
            {
                WriteToLoggerCanceledAtLocation("AddServicesToDB");
            }
            catch (Exception ex)
            {
                _logger.LogError("Error in AddServicesToDB: " + ex.Message);
            }

        }

        /// <summary>
        /// Reads the organization through its own client and stores one converted result. A failure
        /// is logged and the scan moves on to the services step.
        /// </summary>
        private async Task AddOrganizationToDB(DBHelper database, CancellationToken token, IProgress<string> progress)
        {
            try
            {
                _logger.LogInformation("Gathering Organization data");
                progress.Report("Gathering Organization data");
                var clientOrg = new AmazonOrganizationsClient(_credentials);
                OrganizationDataClient dataClientOrg = new OrganizationDataClient(clientOrg, _credentials);
                var org = await dataClientOrg.GetOrganizationsAsync(token);

                var orgPELMEVAN = AdapterOrganization2PELMEVAN.ConvertOrgAccount(org);

                _logger.LogInformation("Saving Organization data");
                database.InsertOrganization(orgPELMEVAN);
                _logger.LogInformation("Organization data complete");
            }
            catch (OperationCanceledException)
            {
                WriteToLoggerCanceledAtLocation("AddOrganizationToDB");
            }
            catch (Exception ex)
            {
                _logger.LogError("Error in AddOrganizationToDB: " + ex.Message);
            }
        }

        /// <summary>
        /// Every step uses this, so a cancelled run leaves one log line naming the step where
        /// OperationCanceledException surfaced.
        /// </summary>
        private void WriteToLoggerCanceledAtLocation(string location)
        {
            _logger.LogInformation("Canceled during or before " + location);
        }
        #endregion
        #region "Quick Helper functions"
        /// <summary>
        /// Runs a full scan that prints progress to the console, using a token that is never
        /// cancelled. Progress&lt;T&gt; posts each report to the captured context or the thread
        /// pool, so a console line can appear after later work has already started.
        /// </summary>
        public async Task Tester()
        {
            CancellationTokenSource cts = new CancellationTokenSource();
            var token = cts.Token;
            Progress<string> progress = new Progress<string>();
            progress.ProgressChanged += (s, e) =>
            {
                Console.WriteLine(e.ToString());
            };
            await GenerateScanData(token, progress);
        }
        #endregion
    }
}
