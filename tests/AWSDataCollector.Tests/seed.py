# Test data: seeds the local AWS stand-in (stubs/AWSServer) through the AWS APIs and prints each instance's id and region.
# Usage: python3 seed.py ENDPOINT_URL
import datetime, json, sys
import boto3

kw = dict(endpoint_url=sys.argv[1], aws_access_key_id="testing", aws_secret_access_key="testing", region_name="us-east-1")
ec2 = boto3.client("ec2", **kw)
instances = ec2.run_instances(ImageId="ami-12c6146b", MinCount=2, MaxCount=2, InstanceType="t2.micro",
                              TagSpecifications=[{"ResourceType": "instance", "Tags": [{"Key": "env", "Value": "seeded"}]}])
west = boto3.client("ec2", **dict(kw, region_name="eu-west-1")).run_instances(ImageId="ami-12c6146b", MinCount=1, MaxCount=1)
print("\n".join(i["InstanceId"] + " " + i["Placement"]["AvailabilityZone"][:-1] for i in instances["Instances"] + west["Instances"]))
vpc = ec2.create_vpc(CidrBlock="10.1.0.0/16")["Vpc"]["VpcId"]
subnets = [ec2.create_subnet(VpcId=vpc, CidrBlock="10.1.%d.0/24" % i, AvailabilityZone="us-east-1" + z)["Subnet"]["SubnetId"]
           for i, z in ((1, "a"), (2, "b"))]
boto3.client("elbv2", **kw).create_load_balancer(Name="seeded-lb", Subnets=subnets)

s3 = boto3.client("s3", **kw)
for bucket in ("seeded-bucket-one", "seeded-bucket-two"):
    s3.create_bucket(Bucket=bucket)
s3.put_bucket_tagging(Bucket="seeded-bucket-one", Tagging={"TagSet": [{"Key": "env", "Value": "seeded"}]})
boto3.client("cloudwatch", **kw).put_metric_data(Namespace="AWS/S3", MetricData=[{
    "MetricName": "BucketSizeBytes", "Value": 4096, "Timestamp": datetime.datetime.now() - datetime.timedelta(days=1),
    "Dimensions": [{"Name": "BucketName", "Value": "seeded-bucket-one"}, {"Name": "StorageType", "Value": "StandardStorage"}]}])

iam = boto3.client("iam", **kw)
for user in ("alice", "bob"):
    iam.create_user(UserName=user)
iam.create_group(GroupName="admins")
policy = iam.create_policy(PolicyName="seeded-policy", PolicyDocument=json.dumps(
    {"Version": "2012-10-17", "Statement": [{"Effect": "Allow", "Action": "s3:ListBucket", "Resource": "*"}]}))["Policy"]["Arn"]
iam.attach_user_policy(UserName="alice", PolicyArn=policy)

rds = boto3.client("rds", **kw)
rds.create_db_subnet_group(DBSubnetGroupName="seeded-subnets", DBSubnetGroupDescription="seeded", SubnetIds=subnets)
rds.create_db_instance(DBInstanceIdentifier="seeded-db", DBSubnetGroupName="seeded-subnets", DBInstanceClass="db.t3.micro",
                       Engine="postgres", AllocatedStorage=20, MasterUsername="admin", MasterUserPassword="password123")
rds.create_db_instance(DBInstanceIdentifier="seeded-db-nosubnets", DBInstanceClass="db.t3.micro", Engine="mysql",
                       AllocatedStorage=20, MasterUsername="admin", MasterUserPassword="password123")

boto3.client("organizations", **kw).create_organization(FeatureSet="ALL")
boto3.client("account", **kw).put_contact_information(ContactInformation=dict(
    FullName="Jane Doe", AddressLine1="1 Main St", City="Springfield", StateOrRegion="IL", PostalCode="12345",
    CountryCode="US", PhoneNumber="+15555550100", CompanyName="Seeded Co"))
