/*
 * Reads the tables of a SQLite file that holds an AWS assessment and turns each table into typed
 * objects for the rest of the program. The constructor opens the file through OpenDatabase.
 * OpenDatabase tries a connection string with extra parameters and then one without a password,
 * and keeps the first connection that both opens and passes TestAwsConnection. Initialize then
 * loads the culture, guid and run date from CollectionDetails. Every reader shares the db
 * connection set there, selects from one table and maps each DataRow, mostly by column position,
 * so the column order of each table is part of the contract. All readers except GetDataTimeZone
 * catch every exception and return what they built so far, and a few combine tables: policies pull
 * in groups, users and roles, RDS databases take ports from snapshots, and account settings
 * include the organization.
 */
using NetworkAssessment.aws;
using NetworkAssessment.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace NetworkAssessment.SQLite.Data
{
    /// <summary>
    /// Declares no fields of its own; db, culture, guid, runDate, DatabaseFile and the
    /// extraDbParams strings are inherited from AssessmentData, so every reader below depends on
    /// the connection that a constructor or the base class put into db.
    /// </summary>
    public class AwsData : AssessmentData
    {
        /// <summary>
        /// Opens nothing and assigns no database, so a reader called on an instance built this way
        /// has only what the base class provides in db.
        /// </summary>
        public AwsData() { }

        /// <summary>
        /// Open sequence for a file on disk: store the path, get a connection from OpenDatabase,
        /// confirm it opens, and only then read the collection details.
        /// </summary>
        public AwsData(string dbFile)
        {
            DatabaseFile = dbFile;
            // OpenDatabase has already opened and tested the connection it returns; it returns
            // null when neither connection string works.
            db = OpenDatabase(dbFile);
            // Open reports success with an empty string, and any other text is treated as failure.
            // On failure the constructor returns early, so culture, guid and runDate keep their
            // defaults.
            string result = db.Open();
            if (result != "")
                return;

            // Runs only once db is known to be open, because Initialize queries CollectionDetails
            // straight away.
            Initialize();
        }

        /// <summary>
        /// Loads from an in-memory copy of the database; the base constructor receives the bytes
        /// and the temporary working directory.
        /// </summary>
        public AwsData(byte[] dbBytes, string tempWorkingDirectory) : base(dbBytes, tempWorkingDirectory) { }

        /// <summary>
        /// Reads the collection settings in a fixed order: culture first so that SetCulture can
        /// run, then guid, then run date. The guid and run-date reads each have their own try, so a
        /// missing column or unparsable value leaves that field unset without stopping the rest. A
        /// failure of the Culture query or of SetCulture goes to the outer catch instead.
        /// </summary>
        protected override void Initialize()
        {
            // Save off the current thread's culture
            var original = System.Threading.Thread.CurrentThread.CurrentCulture;

            try
            {
                // ExecuteScalar writes the first value of the result into the culture field
                // through the ref parameter.
                db.ExecuteScalar("select Culture from CollectionDetails", ref this.culture);
                // An empty culture value falls back to "en-US", so SetCulture always gets a
                // non-empty name.
                if (this.culture == "")
                    this.culture = "en-US";
                SetCulture();
                try
                {
                    // Any failure while reading the Guid is ignored, and guid keeps whatever value
                    // it had before.
                    db.ExecuteScalar("select Guid from CollectionDetails", ref this.guid);
                }
                catch
                {

                }
                try
                {
                    string rundateString = "";
                    // The value starts as an empty string, and if it is still empty after the
                    // query no parse is attempted and runDate is left alone.
                    db.ExecuteScalar("select RunDateUTC from CollectionDetails", ref rundateString);
                    if (rundateString != "")
                    {
                        //throw away milliseconds as we don't need that and this parse fails with 7 digits for milliseconds
                        if (rundateString.Contains('.'))
                        {
                            // Keeps only the text before the first dot, so a time with seven
                            // fractional digits is reduced to whole seconds before ParseExact sees
                            // it. Any dot in the value cuts it at that point.
                            rundateString = rundateString.Split('.')[0];
                        }
                        // InvariantCulture makes the parse independent of the culture just set,
                        // and AssumeUniversal with AdjustToUniversal treats the text as UTC and
                        // returns a DateTime whose Kind is Utc. A string that does not match
                        // FORMAT_RUNDATEFORMATTED throws and is swallowed by the surrounding
                        // catch.
                        this.runDate = DateTime.ParseExact(rundateString.Trim(), FORMAT_RUNDATEFORMATTED, System.Globalization.CultureInfo.InvariantCulture,
                            System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal);
                    }
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                // Failures from the Culture query or from SetCulture reach the caller, and the
                // finally block still runs first.
                throw ex;
            }
            finally
            {
                // Puts back the CurrentCulture captured at entry on every path, including the
                // rethrow above, so the thread's culture is the same after Initialize as before
                // it.
                System.Threading.Thread.CurrentThread.CurrentCulture = original;
            }
        }

        /// <summary>
        /// Returns an open connection that has passed TestAwsConnection, or null. The first attempt
        /// uses extraDbParams. If Open or TestAwsConnection returns a non-empty status, that
        /// connection is closed and the attempt is repeated with extraDbParamsNoPwd. An exception
        /// in either attempt is written to the console and also ends in null.
        /// </summary>
        public override SQLiteDatabase OpenDatabase(string dbfile)
        {
            //check to see if the password + postfix will work
            try
            {
                if (dbfile.StartsWith(@"\\"))
                {
                    // A path that begins with two backslashes gets two more in front. For example,
                    // \\host\share\a.db becomes \\\\host\share\a.db, and both connection strings
                    // use this form.
                    dbfile = @"\\" + dbfile;
                }
                // The path is placed into the connection string without escaping, followed by the
                // extra parameters after a semicolon.
                var connectionString = $"Data Source={dbfile};{extraDbParams}";
                var sqliteDatabase = new SQLiteDatabase(connectionString);
                string status = sqliteDatabase.Open();
                if (status == "")
                {
                    // TestAwsConnection is the second check: a file that opens but does not pass
                    // it is not kept.
                    status = sqliteDatabase.TestAwsConnection();
                    if (status == "")
                    {
                        return sqliteDatabase;
                    }
                }
                // The first connection is closed before the second is created, so a failed attempt
                // does not stay open.
                sqliteDatabase.Close();
                //try to open without a password
                var plainTextConnectionString = $"Data Source={dbfile};{extraDbParamsNoPwd}";
                // Same test as above with the password-free parameters; if this one also fails,
                // the method falls through to return null.
                var plainTextSqliteDatabase = new SQLiteDatabase(plainTextConnectionString);
                string status2 = plainTextSqliteDatabase.Open();
                if (status2 == "")
                {
                    status2 = plainTextSqliteDatabase.TestAwsConnection();
                    if (status2 == "")
                    {
                        return plainTextSqliteDatabase;
                    }
                }
                plainTextSqliteDatabase.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Reads IAM groups. The optional whereClause is appended verbatim after the table name, so
        /// it must be a complete SQL clause such as "where GroupId in (...)". The default empty
        /// string selects every row.
        /// </summary>
        public List<IAMGroup> GetIAMGroups(string whereClause = "")
        {
            var ret = new List<IAMGroup>();

            try
            {
                var dataTable = new DataTable();
                // The columns are read by position 0 to 4, so the table's column order must stay
                // GroupId, ARN, CreationDate, GroupName, Path.
                db.GetDataTable("select * from IamGroupsPELMEVAN " + whereClause, ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var group = new IAMGroup()
                    {
                        GroupId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        ARN = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        CreationDate = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        GroupName = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        Path = SQLiteDatabase.GetStringFromDataRow(row, 4)
                    };
                    ret.Add(group);
                }
            }
            catch (Exception ex)
            {
            }
            // If anything throws during the query or mapping, the catch returns the groups added
            // before the failure, or an empty list.
            return ret;
        }

        /// <summary>
        /// Reads IAM users in the same way as GetIAMGroups. The whereClause is inserted as raw SQL,
        /// and columns 0 to 5 map in table order to the user properties.
        /// </summary>
        public List<IAMUser> GetIAMUsers(string whereClause = "")
        {
            var ret = new List<IAMUser>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from IamUsersPELMEVAN " + whereClause, ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var user = new IAMUser()
                    {
                        UserID = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        ARN = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        CreationDate = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        LastLogin = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        Path = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        UserName = SQLiteDatabase.GetStringFromDataRow(row, 5)
                    };
                    ret.Add(user);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads IAM roles. Column 8 is read through GetIntFromDataRow into
        /// MaxSessionDurationSeconds, and every other column is read as a string.
        /// </summary>
        public List<IAMRole> GetIAMRoles(string whereClause = "")
        {
            var ret = new List<IAMRole>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from IamRolesPELMEVAN " + whereClause, ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var role = new IAMRole()
                    {
                        RoleId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        RoleName = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        Path = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        Description = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        CreateDate = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        ARN = SQLiteDatabase.GetStringFromDataRow(row, 5),
                        LastUsedDate = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        LastUsedRegion = SQLiteDatabase.GetStringFromDataRow(row, 7),
                        MaxSessionDurationSeconds = SQLiteDatabase.GetIntFromDataRow(row, 8)
                    };
                    ret.Add(role);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads managed policies and attaches the groups, users and roles listed in each row. Each
        /// policy costs three more queries through the filtered readers, so N policies run 3N + 1
        /// queries. A failure in one of those readers yields an empty list for that attachment and
        /// does not stop the policy from being added.
        /// </summary>
        public List<IAMManagedPolicy> GetIAMPolicies()
        {
            List<IAMManagedPolicy> ret = new List<IAMManagedPolicy>();
            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from IamManagedPoliciesPELMEVAN", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    // Columns 2 to 4 are skipped here because they hold the attachment id lists,
                    // which are handled below.
                    var policy = new IAMManagedPolicy()
                    {
                        PolicyId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        PolicyName = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        Path = SQLiteDatabase.GetStringFromDataRow(row, 5),
                        Description = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        CreateDate = SQLiteDatabase.GetStringFromDataRow(row, 7),
                        UpdatedDate = SQLiteDatabase.GetStringFromDataRow(row, 8),
                    };

                    // Columns 2, 3 and 4 hold id lists separated by a comma and a space; they are
                    // turned into SQL IN lists in the next steps.
                    var associatedGroups = SQLiteDatabase.GetStringFromDataRow(row, 2);
                    var associatedUsers = SQLiteDatabase.GetStringFromDataRow(row, 3);
                    var associatedRoles = SQLiteDatabase.GetStringFromDataRow(row, 4);
                    // Quotes are doubled first and then each ", " becomes "', '". For example,
                    // "g1, g2" gives where GroupId in ('g1', 'g2'), and an id a'b becomes 'a''b'.
                    // An empty list gives in (''), which matches only rows with an empty id. Ids
                    // joined by a comma without a space stay one literal.
                    policy.AttachedGroups = GetIAMGroups("where GroupId in ('" + associatedGroups.Replace("'", "''").Replace(", ", "', '") + "')");
                    // Same IN-list construction as for groups, matched against the UserId column
                    // of the users table.
                    policy.AttachedUsers = GetIAMUsers("where UserId in ('" + associatedUsers.Replace("'", "''").Replace(", ", "', '") + "')");
                    // Same IN-list construction again, matched against the RoleId column of the
                    // roles table.
                    policy.AttachedRoles = GetIAMRoles("where RoleId in ('" + associatedRoles.Replace("'", "''").Replace(", ", "', '") + "')");
                    ret.Add(policy);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads identity providers with an optional raw whereClause. ARN, Type, ValidUntil and
        /// Created come from columns 0 to 3, all as strings.
        /// </summary>
        public List<IAMIdentityProvider> GetIAMIdentityProviders(string whereClause = "")
        {
            var ret = new List<IAMIdentityProvider>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from IamIdentityProviderPELMEVAN " + whereClause, ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var identityProvider = new IAMIdentityProvider()
                    {
                        ARN = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        Type = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        ValidUntil = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        Created = SQLiteDatabase.GetStringFromDataRow(row, 3)
                    };
                    ret.Add(identityProvider);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads all EC2 instances with no filter. Columns 0 to 17 map in order and are all read as
        /// strings; SecurityGroupNames and SecurityGroupIds come back as single strings, not as
        /// lists.
        /// </summary>
        public List<EC2Instance> GetEC2Instances()
        {
            var ret = new List<EC2Instance>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from EC2InstancesPELMEVAN", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var instance = new EC2Instance()
                    {
                        InstanceId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        Architecture = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        ImageId = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        InstanceLifeCycle = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        InstanceType = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        IPV6Address = SQLiteDatabase.GetStringFromDataRow(row, 5),
                        KeyName = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        LaunchTime = SQLiteDatabase.GetStringFromDataRow(row, 7),
                        PrivateDNSName = SQLiteDatabase.GetStringFromDataRow(row, 8),
                        PrivateIPAddress = SQLiteDatabase.GetStringFromDataRow(row, 9),
                        PublicDNSName = SQLiteDatabase.GetStringFromDataRow(row, 10),
                        PublicIPAddress = SQLiteDatabase.GetStringFromDataRow(row, 11),
                        State = SQLiteDatabase.GetStringFromDataRow(row, 12),
                        SubnetId = SQLiteDatabase.GetStringFromDataRow(row, 13),
                        VPCId = SQLiteDatabase.GetStringFromDataRow(row, 14),
                        SecurityGroupNames = SQLiteDatabase.GetStringFromDataRow(row, 15),
                        SecurityGroupIds = SQLiteDatabase.GetStringFromDataRow(row, 16),
                        MonitoringStatus = SQLiteDatabase.GetStringFromDataRow(row, 17)
                    };
                    ret.Add(instance);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads EC2 key pairs from columns 0 to 4 in table order, all as strings.
        /// </summary>
        public List<EC2KeyPair> GetEC2KeyPairs()
        {
            var ret = new List<EC2KeyPair>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from EC2KeyPairsPELMEVAN", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var keypair = new EC2KeyPair()
                    {
                        KeyName = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        KeyPairId = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        FingerPrint = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        CreateTime = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        Type = SQLiteDatabase.GetStringFromDataRow(row, 4)
                    };
                    ret.Add(keypair);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads placement groups. PartitionCount is read as a string like the other columns, not
        /// as a number.
        /// </summary>
        public List<EC2PlacementGroup> GetEC2PlacementGroups()
        {
            var ret = new List<EC2PlacementGroup>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from EC2PlacementGroupsPELMEVAN", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var group = new EC2PlacementGroup()
                    {
                        GroupId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        GroupName = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        Strategy = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        State = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        PartitionCount = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        GroupARN = SQLiteDatabase.GetStringFromDataRow(row, 5)
                    };
                    ret.Add(group);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads EC2 snapshots. Encrypted is true only when column 11 reads as exactly 1; 0 and any
        /// other integer give false. VolumeSize and Progress stay strings.
        /// </summary>
        public List<EC2Snapshot> GetEC2Snapshots()
        {
            var ret = new List<EC2Snapshot>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from EC2SnapshotsPELMEVAN", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var snapshot = new EC2Snapshot()
                    {
                        ShapshotId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        VolumeSize = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        Description = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        StorageTier = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        State = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        StartTime = SQLiteDatabase.GetStringFromDataRow(row, 5),
                        Progress = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        RestoreExpiryTime = SQLiteDatabase.GetStringFromDataRow(row, 7),
                        VolumeId = SQLiteDatabase.GetStringFromDataRow(row, 8),
                        OwnerId = SQLiteDatabase.GetStringFromDataRow(row, 9),
                        OwnerAlias = SQLiteDatabase.GetStringFromDataRow(row, 10),
                        Encrypted = SQLiteDatabase.GetIntFromDataRow(row, 11) == 1,
                        KMSKeyId = SQLiteDatabase.GetStringFromDataRow(row, 12),
                        OutpostARN = SQLiteDatabase.GetStringFromDataRow(row, 13)
                    };
                    ret.Add(snapshot);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads EC2 volumes. Size, Iops and Throughput (columns 3 to 5) are read as integers.
        /// Encrypted in column 11 is kept as a string here, unlike the snapshot reader, which turns
        /// it into a bool.
        /// </summary>
        public List<EC2Volume> GetEC2Volumes()
        {
            var ret = new List<EC2Volume>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from EC2VolumesPELMEVAN", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var volume = new EC2Volume()
                    {
                        VolumeId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        OutpostARN = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        VolumeType = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        Size = SQLiteDatabase.GetIntFromDataRow(row, 3),
                        Iops = SQLiteDatabase.GetIntFromDataRow(row, 4),
                        Throughput = SQLiteDatabase.GetIntFromDataRow(row, 5),
                        SnapshotId = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        Created = SQLiteDatabase.GetStringFromDataRow(row, 7),
                        AvailabilityZone = SQLiteDatabase.GetStringFromDataRow(row, 8),
                        State = SQLiteDatabase.GetStringFromDataRow(row, 9),
                        AttachmentsByInstanceId = SQLiteDatabase.GetStringFromDataRow(row, 10),
                        Encrypted = SQLiteDatabase.GetStringFromDataRow(row, 11),
                        KMSKeyId = SQLiteDatabase.GetStringFromDataRow(row, 12)
                    };
                    ret.Add(volume);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads dedicated hosts from columns 0 to 11, all as strings, including AutoPlacement and
        /// HostRecovery.
        /// </summary>
        public List<EC2DedicatedHost> GetEC2DedicatedHosts()
        {
            var ret = new List<EC2DedicatedHost>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from EC2DedicatedHostsPELMEVAN", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var host = new EC2DedicatedHost()
                    {
                        HostId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        AvailabilityZone = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        AvailabilityZoneId = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        State = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        InstanceFamily = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        InstanceType = SQLiteDatabase.GetStringFromDataRow(row, 5),
                        HostReservationId = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        OutpostARN = SQLiteDatabase.GetStringFromDataRow(row, 7),
                        OwnerId = SQLiteDatabase.GetStringFromDataRow(row, 8),
                        AutoPlacement = SQLiteDatabase.GetStringFromDataRow(row, 9),
                        HostRecovery = SQLiteDatabase.GetStringFromDataRow(row, 10),
                        AllocationTime = SQLiteDatabase.GetStringFromDataRow(row, 11)
                    };
                    ret.Add(host);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads load balancers from the EBSLoadBalancers table into EBSLoadBalancer objects.
        /// AvailabilityZones is one string and is not split.
        /// </summary>
        public List<EBSLoadBalancer> GetEBSLoadBalancers()
        {
            var ret = new List<EBSLoadBalancer>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from EBSLoadBalancersPELMEVAN", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var loadBalancer = new EBSLoadBalancer()
                    {
                        LoadBalancerARN = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        LoadBalancerName = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        DNSName = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        State = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        VPCId = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        AvailabilityZones = SQLiteDatabase.GetStringFromDataRow(row, 5),
                        Type = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        CreatedTime = SQLiteDatabase.GetStringFromDataRow(row, 7)
                    };
                    ret.Add(loadBalancer);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads security groups. The inbound and outbound rule counts in columns 5 and 6 are
        /// integers, and the rules themselves are not loaded.
        /// </summary>
        public List<EC2SecurityGroup> GetEC2SecurityGroups()
        {
            var ret = new List<EC2SecurityGroup>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from EC2SecurityGroupsPELMEVAN", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var group = new EC2SecurityGroup()
                    {
                        GroupId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        GroupName = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        Description = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        VPCId = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        OwnerId = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        InboundRuleCount = SQLiteDatabase.GetIntFromDataRow(row, 5),
                        OutbondRuleCount = SQLiteDatabase.GetIntFromDataRow(row, 6)
                    };
                    ret.Add(group);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads EC2 addresses from columns 0 to 11 as strings; empty association or instance
        /// columns are copied through unchanged.
        /// </summary>
        public List<EC2Address> GetEC2Addresses()
        {
            var ret = new List<EC2Address>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from EC2AddressesPELMEVAN", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var address = new EC2Address()
                    {
                        AllocationId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        AssociationId = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        Scope = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        InstanceId = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        NetworkBorderGroup = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        NetworkInterfaceId = SQLiteDatabase.GetStringFromDataRow(row, 5),
                        NetworkInterfaceOwnerId = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        PrivateIP = SQLiteDatabase.GetStringFromDataRow(row, 7),
                        PublicIP = SQLiteDatabase.GetStringFromDataRow(row, 8),
                        PublicIPv4Pool = SQLiteDatabase.GetStringFromDataRow(row, 9),
                        CustomerOwnedIP = SQLiteDatabase.GetStringFromDataRow(row, 10),
                        CustomerOwnedIPv4Pool = SQLiteDatabase.GetStringFromDataRow(row, 11)
                    };
                    ret.Add(address);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads VPCs with an optional raw whereClause. IsDefault is true only when column 6 reads
        /// as exactly 1. The CIDR block columns stay single strings.
        /// </summary>
        public List<EC2VPC> GetEC2VPCs(string whereClause = "")
        {
            var ret = new List<EC2VPC>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from EC2VpcsPELMEVAN " + whereClause, ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var vpc = new EC2VPC()
                    {
                        VPCId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        State = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        IPv4CIDRBlocks = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        IPv6CIDRBlocks = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        DHCPOptionsId = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        Tenancy = SQLiteDatabase.GetStringFromDataRow(row, 5),
                        IsDefault = SQLiteDatabase.GetIntFromDataRow(row, 6) == 1,
                        OwnerId = SQLiteDatabase.GetStringFromDataRow(row, 7)
                    };
                    ret.Add(vpc);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads NAT gateways with an optional raw whereClause; columns 0 to 9, including the
        /// Created and Deleted times, are copied as strings.
        /// </summary>
        public List<EC2NatGateway> GetEC2NatGateways(string whereClause = "")
        {
            var ret = new List<EC2NatGateway>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from EC2NatGatewaysPELMEVAN " + whereClause, ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var gateway = new EC2NatGateway()
                    {
                        NatGatewayId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        ConnectivityType = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        State = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        ElasticIp = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        PrivateIp = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        NetworkInterfaceId = SQLiteDatabase.GetStringFromDataRow(row, 5),
                        VPCId = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        SubnetId = SQLiteDatabase.GetStringFromDataRow(row, 7),
                        Created = SQLiteDatabase.GetStringFromDataRow(row, 8),
                        Deleted = SQLiteDatabase.GetStringFromDataRow(row, 9)
                    };
                    ret.Add(gateway);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads subnets. AvailableIPv4Count is an integer. IsDefaultForAZ and MapPublicIpOnLaunch
        /// are true only for the value 1 in columns 10 and 11.
        /// </summary>
        public List<EC2Subnet> GetEC2Subnets(string whereClause = "")
        {
            var ret = new List<EC2Subnet>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from EC2SubnetsPELMEVAN " + whereClause, ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var subnet = new EC2Subnet()
                    {
                        SubnetId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        SubnetARN = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        State = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        VPCId = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        OutpostARN = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        IPv4CIDRBlock = SQLiteDatabase.GetStringFromDataRow(row, 5),
                        IPv6CIDRBlock = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        AvailableIPv4Count = SQLiteDatabase.GetIntFromDataRow(row, 7),
                        AvailabilityZoneId = SQLiteDatabase.GetStringFromDataRow(row, 8),
                        AvailabilityZone = SQLiteDatabase.GetStringFromDataRow(row, 9),
                        IsDefaultForAZ = SQLiteDatabase.GetIntFromDataRow(row, 10) == 1,
                        MapPublicIpOnLaunch = SQLiteDatabase.GetIntFromDataRow(row, 11) == 1
                    };
                    ret.Add(subnet);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads internet gateways; each row carries one VpcId string next to the gateway id, owner
        /// and state.
        /// </summary>
        public List<EC2InternetGateway> GetEC2InternetGateways(string whereClause = "")
        {
            var ret = new List<EC2InternetGateway>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from EC2InternetGatewaysPELMEVAN " + whereClause, ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var gateway = new EC2InternetGateway()
                    {
                        InternetGatewayId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        OwnerId = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        VpcId = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        State = SQLiteDatabase.GetStringFromDataRow(row, 3)
                    };
                    ret.Add(gateway);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads VPN connections. EnableAcceleration (column 8) and StaticRoutesOnly (column 13)
        /// are true only when the integer is 1; the CIDR columns remain strings.
        /// </summary>
        public List<EC2VpnConnection> GetEC2VpnConnections(string whereClause = "")
        {
            var ret = new List<EC2VpnConnection>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from EC2VpnConnectionsPELMEVAN " + whereClause, ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var connection = new EC2VpnConnection()
                    {
                        VpnConnectionId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        State = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        VpnGatewayId = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        TransitGatewayId = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        CustomerGatewayId = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        Category = SQLiteDatabase.GetStringFromDataRow(row, 5),
                        Type = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        TunnelInsideIpVersion = SQLiteDatabase.GetStringFromDataRow(row, 7),
                        EnableAcceleration = SQLiteDatabase.GetIntFromDataRow(row, 8) == 1,
                        LocalIPv4NetworkCIDR = SQLiteDatabase.GetStringFromDataRow(row, 9),
                        LocalIPv6NetworkCIDR = SQLiteDatabase.GetStringFromDataRow(row, 10),
                        RemoteIPv4NetworkCIDR = SQLiteDatabase.GetStringFromDataRow(row, 11),
                        RemoteIPv6NetworkCIDR = SQLiteDatabase.GetStringFromDataRow(row, 12),
                        StaticRoutesOnly = SQLiteDatabase.GetIntFromDataRow(row, 13) == 1
                    };
                    ret.Add(connection);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads VPC peering connections; requester and accepter values come in pairs from columns
        /// 2 to 9, all as strings.
        /// </summary>
        public List<EC2VpcPeeringConnection> GetEC2VpcPeeringConnections(string whereClause = "")
        {
            var ret = new List<EC2VpcPeeringConnection>();

            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from EC2VpcPeeringConnectionsPELMEVAN " + whereClause, ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var connection = new EC2VpcPeeringConnection()
                    {
                        PeeringConnectionId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        Status = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        RequesterVpcId = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        AccepterVpcId = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        RequesterCIDR = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        AccepterCIDR = SQLiteDatabase.GetStringFromDataRow(row, 5),
                        RequesterOwnerId = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        AccepterOwnerId = SQLiteDatabase.GetStringFromDataRow(row, 7),
                        RequesterRegion = SQLiteDatabase.GetStringFromDataRow(row, 8),
                        AccepterRegion = SQLiteDatabase.GetStringFromDataRow(row, 9),
                        Expiration = SQLiteDatabase.GetStringFromDataRow(row, 10)
                    };
                    ret.Add(connection);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads RDS database instances and then fills InstancePort from the snapshot table, so it
        /// runs two queries. If the snapshot query fails, GetRDSDBSnapshots returns an empty list
        /// and the ports stay as they were.
        /// </summary>
        public List<RDSDatabase> GetRDSDataBases()
        {
            var ret = new List<RDSDatabase>();
            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from RDSDatabasesPELMEVAN", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    // Columns are read by position up to 23. MultiAZ, Encrypted and the integer
                    // fields use GetIntFromDataRow, and MultiAZ and Encrypted are true only for 1.
                    var database = new RDSDatabase()
                    {
                        InstanceIdentifier = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        ClusterIdentifier = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        AssociatedRoles = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        Engine = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        EngineVersion = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        AvailabilityZone = SQLiteDatabase.GetStringFromDataRow(row, 5),
                        Region = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        AllocatedStorage = SQLiteDatabase.GetIntFromDataRow(row, 7),
                        InstanceStatus = SQLiteDatabase.GetStringFromDataRow(row, 8),
                        ActivityStreamStatus = SQLiteDatabase.GetStringFromDataRow(row, 9),
                        PreferedMaintenenceWindow = SQLiteDatabase.GetStringFromDataRow(row, 10),
                        MultiAZ = SQLiteDatabase.GetIntFromDataRow(row, 12) == 1,
                        StorageType = SQLiteDatabase.GetStringFromDataRow(row, 13),
                        MaxAllocatedStorage = SQLiteDatabase.GetIntFromDataRow(row, 14),
                        Iops = SQLiteDatabase.GetIntFromDataRow(row, 15),
                        SecurityGroups = SQLiteDatabase.GetStringFromDataRow(row, 16),
                        DBSubnetGroupName = SQLiteDatabase.GetStringFromDataRow(row, 17),
                        PendingChanges = SQLiteDatabase.GetIntFromDataRow(row, 18),
                        CharacterSetName = SQLiteDatabase.GetStringFromDataRow(row, 19),
                        OptionGroup = SQLiteDatabase.GetStringFromDataRow(row, 20),
                        Created = SQLiteDatabase.GetStringFromDataRow(row, 21),
                        Encrypted = SQLiteDatabase.GetIntFromDataRow(row, 22) == 1,
                        PromotionTier = SQLiteDatabase.GetIntFromDataRow(row, 23),
                    };
                    ret.Add(database);
                }
                // The instance table holds no port; a snapshot of the instance records it.
                foreach (var snapshot in GetRDSDBSnapshots())
                {
                    // Takes the first database with the same instance identifier whose port is
                    // still null. Each snapshot therefore fills at most one database, and a
                    // database that already has a port is passed over.
                    var database = ret.FirstOrDefault(d => d.InstanceIdentifier == snapshot.DBInstanceIdentifier && d.InstancePort == null);
                    // Ports of zero or less are ignored, so a later snapshot of the same instance
                    // can still supply one. For example, snapshots for db1 with ports 0 and then
                    // 5432 leave InstancePort as "5432".
                    if (database != null && snapshot.Port > 0)
                        database.InstancePort = snapshot.Port.ToString();
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads reserved RDS instances. MultiAZ is true only for 1, and the duration and count in
        /// columns 7 and 8 are integers.
        /// </summary>
        public List<RDSReservedInstance> GetRDSReservedInstances()
        {
            var ret = new List<RDSReservedInstance>();
            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from RDSReservedDBInstancesPELMEVAN", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var instance = new RDSReservedInstance()
                    {
                        ReservedInstanceId = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        ProductDescription = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        DBInstanceClass = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        OfferingType = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        State = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        MultiAZ = SQLiteDatabase.GetIntFromDataRow(row, 5) == 1,
                        StartTime = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        DurationInSeconds = SQLiteDatabase.GetIntFromDataRow(row, 7),
                        DBInstanceCount = SQLiteDatabase.GetIntFromDataRow(row, 8)
                    };
                    ret.Add(instance);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads RDS snapshots; GetRDSDataBases also calls this to get ports. Port (column 12) is
        /// an integer, and Encrypted (column 13) is true only for 1.
        /// </summary>
        public List<RDSDBSnapshot> GetRDSDBSnapshots()
        {
            var ret = new List<RDSDBSnapshot>();
            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from RDSDBSnapshotsPELMEVAN", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var snapshot = new RDSDBSnapshot()
                    {
                        SnapshotARN = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        DBInstanceIdentifier = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        SnapshotCreateTime = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        InstanceCreateTime = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        Status = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        PercentProgress = SQLiteDatabase.GetIntFromDataRow(row, 5),
                        Engine = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        VPCId = SQLiteDatabase.GetStringFromDataRow(row, 7),
                        SnapshotType = SQLiteDatabase.GetStringFromDataRow(row, 8),
                        AllocatedStorage = SQLiteDatabase.GetIntFromDataRow(row, 9),
                        AvailabilityZone = SQLiteDatabase.GetStringFromDataRow(row, 10),
                        StorageType = SQLiteDatabase.GetStringFromDataRow(row, 11),
                        Port = SQLiteDatabase.GetIntFromDataRow(row, 12),
                        Encrypted = SQLiteDatabase.GetIntFromDataRow(row, 13) == 1,
                        Timezone = SQLiteDatabase.GetStringFromDataRow(row, 14),
                        LastDBTransactionTime = SQLiteDatabase.GetStringFromDataRow(row, 15)
                    };
                    ret.Add(snapshot);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads S3 buckets, which are stored in the table named RDSBucketsPELMEVAN; the table's
        /// column count decides how much of each bucket is filled in.
        /// </summary>
        public List<S3Bucket> GetS3Buckets()
        {
            var ret = new List<S3Bucket>();
            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from RDSBucketsPELMEVAN", ref dataTable);
                // Any column count other than exactly 2 takes the expanded branch below, which
                // reads positions up to 20.
                if (dataTable.Columns.Count == 2)
                {
                    // this is the code that uses list bucket without the expanded data
                    foreach (DataRow row in dataTable.Rows)
                    {
                        var bucket = new S3Bucket()
                        {
                            BucketName = SQLiteDatabase.GetStringFromDataRow(row, 0),
                            CreationDate = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        };
                        ret.Add(bucket);
                    }
                }
                else
                {
                    // Boolean columns come in two forms. Columns 2, 12 and 15 to 18 are integers
                    // where 1 means true, while columns 7, 8 and 10 are text compared with "true"
                    // after ToLower, so "TRUE" also counts. Size and object count are read by
                    // column name rather than position.
                    foreach (DataRow row in dataTable.Rows)
                    {
                        var bucket = new S3Bucket()
                        {
                            BucketName = SQLiteDatabase.GetStringFromDataRow(row, 0),
                            CreationDate = SQLiteDatabase.GetStringFromDataRow(row, 1),
                            BucketKeyEnabled = SQLiteDatabase.GetIntFromDataRow(row, 2) == 1,
                            EncryptionAlgorithm = SQLiteDatabase.GetStringFromDataRow(row, 3),
                            Region = SQLiteDatabase.GetStringFromDataRow(row, 4),
                            Payer = SQLiteDatabase.GetStringFromDataRow(row, 5),
                            VersioningStatus = SQLiteDatabase.GetStringFromDataRow(row, 6),
                            MFADeleteEnabled = SQLiteDatabase.GetStringFromDataRow(row, 7).ToLower() == "true",
                            StaticWebsiteHosting = SQLiteDatabase.GetStringFromDataRow(row, 8).ToLower() == "true",
                            ObjLock = SQLiteDatabase.GetStringFromDataRow(row, 9),
                            ServerAccessLogging = SQLiteDatabase.GetStringFromDataRow(row, 10).ToLower() == "true",
                            TransferAccelerate = SQLiteDatabase.GetStringFromDataRow(row, 11),
                            IsPublic = SQLiteDatabase.GetIntFromDataRow(row, 12) == 1,
                            BucketSizeBytes = SQLiteDatabase.GetDoubleFromDataRow(row, "BucketSizeInBytes"),
                            ObjectCount = SQLiteDatabase.GetDoubleFromDataRow(row, "NumberOfObjects"),
                            BlockPublicAcls = SQLiteDatabase.GetIntFromDataRow(row, 15) == 1,

                            BlockPublicPolicy = SQLiteDatabase.GetIntFromDataRow(row, 16) == 1,

                            IgnorePublicAcls = SQLiteDatabase.GetIntFromDataRow(row, 17) == 1,

                            RestictPublicBuckets = SQLiteDatabase.GetIntFromDataRow(row, 18) == 1,

                            ARN = SQLiteDatabase.GetStringFromDataRow(row, 19)
                        };

                        // Column 20 holds the tags; a null or empty value leaves bucket.Tags as
                        // the S3Bucket constructor made it.
                        var tags = SQLiteDatabase.GetStringFromDataRow(row, 20);
                        //kvpairs should be like k1, v1; k2, v2;
                        if (!string.IsNullOrEmpty(tags))
                        {
                            // Splitting "k1, v1; k2, v2;" on ';' gives "k1, v1", " k2, v2" and a
                            // trailing empty entry. Each part is trimmed below, so the surrounding
                            // spaces do not matter.
                            string[] kvpairs = tags.Split(';');
                            foreach (string kvp in kvpairs)
                            {
                                try
                                {
                                    // Only parts[0] and parts[1] are used. A value that contains a
                                    // comma keeps just its first piece, and an entry with no comma
                                    // throws on parts[1] and is skipped by the empty catch.
                                    string[] parts = kvp.Split(',');
                                    var key = parts[0].Trim();
                                    var value = parts[1].Trim();
                                    // An exception from Add, for example a repeated key if Tags
                                    // rejects duplicates, skips only that pair; the other tags and
                                    // the bucket itself are still kept.
                                    bucket.Tags.Add(key, value);
                                }
                                catch { }
                            }
                        }

                        ret.Add(bucket);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Adds up bucket size and object count over all bucket rows and formats them as display
        /// strings. If the query fails, the totals stay at whatever was summed so far, which is
        /// zero when nothing was read.
        /// </summary>
        public S3Summary GetS3Summary()
        {
            double size = 0;
            double count = 0;
            try
            {
                var dataTable = new DataTable();
                // Selects only the two numeric columns and reads them by name, so column order
                // does not matter here.
                db.GetDataTable("select BucketSizeInBytes, NumberOfObjects from RDSBucketsPELMEVAN", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    size += SQLiteDatabase.GetDoubleFromDataRow(row, "BucketSizeInBytes");
                    count += SQLiteDatabase.GetDoubleFromDataRow(row, "NumberOfObjects");
                }
            }
            catch (Exception ex)
            {
            }

            var summary = new S3Summary();

            // When the object count is zero, fixed zero strings are returned regardless of size.
            // This also avoids dividing by zero in the average below.
            if(count == 0)
            {
                summary.TotalBucketSize = "0 TB";
                summary.ObjectCount = "0";
                summary.AvgObjectSize = "0 KB";
            }
            else
            {
                // Uses decimal units (10^12 bytes per TB). For example, 2,500,000,000,000 bytes
                // gives "2.50 TB". N2 follows the thread's current culture, so separators can
                // differ by locale.
                summary.TotalBucketSize = (size / 1000000000000).ToString("N2") + " TB";
                // The count is floored before N0 formatting, so a fractional sum such as 2.6 shows
                // as "2" and is not rounded up to "3".
                summary.ObjectCount = Math.Floor(count).ToString("N0");
                // Average bytes per object divided by 1000. For example, 2,500,000,000,000 bytes
                // over 1,000,000 objects gives 2,500,000 bytes, shown as "2,500.00 KB".
                summary.AvgObjectSize = (size / count / 1000).ToString("N2") + " KB";
            }
            
            return summary;
        }

        /// <summary>
        /// Returns contacts keyed by ContactType. Writing through the indexer means a repeated type
        /// does not throw; the later row replaces the earlier one.
        /// </summary>
        public Dictionary<string, AccountInfo> GetContactInformation(bool includePrimary = true)
        {
            var ret = new Dictionary<string, AccountInfo>();
            try
            {
                var dataTable = new DataTable();
                string query = "select * from AccountInfoPELMEVAN";
                if(!includePrimary)
                {
                    // When includePrimary is false, rows whose ContactType is exactly 'Primary'
                    // are left out by the query itself.
                    query += " where ContactType <> 'Primary'";
                }
                db.GetDataTable(query, ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var contact = new AccountInfo()
                    {
                        FullName = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        Address = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        City = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        State = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        PostalCode = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        CountryCode = SQLiteDatabase.GetStringFromDataRow(row, 5),
                        PhoneNumber = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        CompanyName = SQLiteDatabase.GetStringFromDataRow(row, 7),
                        Website = SQLiteDatabase.GetStringFromDataRow(row, 8),
                        ContactType = SQLiteDatabase.GetStringFromDataRow(row, 9)
                    };
                    ret[contact.ContactType] = contact;
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Returns the Primary contact, or null if there is no such row or the query fails. If
        /// several rows match, each one overwrites ret, so the last row read is returned.
        /// </summary>
        public AccountInfo GetPrimaryContactInformation()
        {
            AccountInfo ret = null;
            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from AccountInfoPELMEVAN where ContactType = 'Primary'", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    ret = new AccountInfo()
                    {
                        FullName = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        Address = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        City = SQLiteDatabase.GetStringFromDataRow(row, 2),
                        State = SQLiteDatabase.GetStringFromDataRow(row, 3),
                        PostalCode = SQLiteDatabase.GetStringFromDataRow(row, 4),
                        CountryCode = SQLiteDatabase.GetStringFromDataRow(row, 5),
                        PhoneNumber = SQLiteDatabase.GetStringFromDataRow(row, 6),
                        CompanyName = SQLiteDatabase.GetStringFromDataRow(row, 7),
                        Website = SQLiteDatabase.GetStringFromDataRow(row, 8),
                        ContactType = SQLiteDatabase.GetStringFromDataRow(row, 9)
                    };
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads regions with name, endpoint and status from columns 0 to 2.
        /// </summary>
        public List<EC2Region> GetRegions()
        {
            var ret = new List<EC2Region>();
            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from EC2RegionsPELMEVAN", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var region = new EC2Region()
                    {
                        RegionName = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        Endpoint = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        Status = SQLiteDatabase.GetStringFromDataRow(row, 2)
                    };
                    ret.Add(region);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Reads the per-region service list with an optional raw whereClause. Enabled is true only
        /// when column 2 reads as exactly 1.
        /// </summary>
        public List<AwsService> GetServices(string whereClause = "")
        {
            var ret = new List<AwsService>();
            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from ServiceDetailsPELMEVAN " + whereClause, ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    var serviceDetail = new AwsService()
                    {
                        ServiceName = SQLiteDatabase.GetStringFromDataRow(row, 0),
                        Region = SQLiteDatabase.GetStringFromDataRow(row, 1),
                        Enabled = SQLiteDatabase.GetIntFromDataRow(row, 2) == 1
                    };
                    ret.Add(serviceDetail);
                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Returns a new empty Organization when anything fails. An empty table makes Rows[0]
        /// throw, the catch swallows it, and the object created at the start is returned.
        /// </summary>
        public Organization GetOrganizationInfo()
        {
            var ret = new Organization();
            try
            {
                var dataTable = new DataTable();
                var resultString = db.GetDataTable("select * from OrganizationPELMEVAN", ref dataTable);
                // Only the first row is read; any further rows in the organization table are
                // ignored.
                ret = new Organization()
                {
                    MasterAccountId = SQLiteDatabase.GetStringFromDataRow(dataTable.Rows[0], 0),
                    OrganizationId = SQLiteDatabase.GetStringFromDataRow(dataTable.Rows[0], 1),
                    MasterAccountEmail = SQLiteDatabase.GetStringFromDataRow(dataTable.Rows[0], 2),
                    MasterAccountARN = SQLiteDatabase.GetStringFromDataRow(dataTable.Rows[0], 3)
                };
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// AccountId comes from the first row of the accounts table, and the organization is then
        /// loaded through GetOrganizationInfo.
        /// </summary>
        public AccountSettings GetAccountSettings()
        {
            var ret = new AccountSettings();
            try
            {
                var dataTable = new DataTable();
                db.GetDataTable("select * from AccountsPELMEVAN", ref dataTable);
                // If the accounts table is empty, Rows[0] throws here before the organization
                // lookup. The returned settings then have no AccountId and keep AccountSettings'
                // default Organization.
                ret.AccountId = SQLiteDatabase.GetStringFromDataRow(dataTable.Rows[0], 0);
                // Reached only after AccountId was read. GetOrganizationInfo catches its own
                // failures, so this line itself does not throw.
                ret.Organization = GetOrganizationInfo();
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Unlike the other readers, this has no try/catch, so a failing query reaches the caller.
        /// </summary>
        public override string GetDataTimeZone()
        {
            var zone = "";
            // zone starts as an empty string and receives the TimeZone value from
            // CollectionDetails through the ref parameter.
            db.ExecuteScalar("SELECT TimeZone FROM CollectionDetails", ref zone);
            return zone;
        }
    }
}
