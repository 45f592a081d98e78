using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;

namespace AWSDataCollectionLib.DataBase
{
	public static class CreateDatabase
	{
		public static void InitDB(string databaseName, string databaseConnectionString,  bool deletePreexisting = false)
		{

			//If the file already exists, then we delete it and all dat in the database
			if(File.Exists(databaseName))
			{
				//However if the parameter is set to false, we return out and the database is untouched
				if(deletePreexisting == true)
				{
					File.Delete(databaseName);
				} else
				{
					return;
				}

			}

			//List of DB tables and their DDL statements
			//This list was created manually, and if future tables are created, this list will need to be updated
			//ass well as the Resources.resx where the strings are located
			List<string> databaseCommands = new List<string>()
			{
				Properties.Resources.AccountInfo,
				Properties.Resources.AccountPELMEVAN,
				Properties.Resources.CollectionDetails,
				Properties.Resources.EBSLoadBalancerPELMEVAN,
				Properties.Resources.EC2AddressPELMEVAN,
				Properties.Resources.EC2DedicatedHostPELMEVAN,
				Properties.Resources.EC2InstancePELMEVAN,
				Properties.Resources.EC2InternetGatewayPELMEVAN,
				Properties.Resources.EC2KeyPairPELMEVAN,
				Properties.Resources.EC2NatGateway,
				Properties.Resources.EC2PlacementGroupPELMEVAN,
				Properties.Resources.EC2RegionPELMEVAN,
				Properties.Resources.EC2SecurityGroupPELMEVAN,
				Properties.Resources.EC2SnapshotPELMEVAN,
				Properties.Resources.EC2SubnetPELMEVAN,
				Properties.Resources.EC2VolumePELMEVAN,
				Properties.Resources.EC2VpcPeeringConnectionsPELMEVAN,
				Properties.Resources.EC2VpcPELMEVAN,
				Properties.Resources.EC2VpnConnectionPELMEVAN,
				Properties.Resources.IamGroupPELMEVAN,
				Properties.Resources.IamIdentityProviderPELMEVAN,
				Properties.Resources.IamManagedPolicyPELMEVAN,
				Properties.Resources.IamRolePELMEVAN,
				Properties.Resources.IamUserPELMEVAN,
				Properties.Resources.RDSDatabasePELMEVAN,
				Properties.Resources.RDSDBSnapshotPELMEVAN,
				Properties.Resources.RDSReservedDBInstancePELMEVAN,
				Properties.Resources.S3BucketPELMEVAN,
				Properties.Resources.ServiceDetailsPELMEVAN,
				Properties.Resources.OrganizationPELMEVAN
			};
			
			//Creates the file on the file system
			SQLiteConnection.CreateFile(databaseName);

			//creates a new connection to sqlite
			using(SQLiteConnection conn = new SQLiteConnection(databaseConnectionString))
			{
				//Open the database connection
				conn.Open();

				//iterates through the list and runs EACH SQL command to create tables
				foreach (string cmd in databaseCommands)
				{
					var command = new SQLiteCommand(cmd, conn);
					command.ExecuteNonQuery();
				}
				//Close the database connection
				conn.Close();
			}
		}
	}
}
