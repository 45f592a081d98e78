# Stand-in for the AWS service endpoints (outside servers) that awsclouddc.exe (036 through 006) calls: moto's server
# (pip package moto[server] 5.x) on 127.0.0.1, with the operations 006 calls that moto 5.2 lacks added:
# EC2 DescribePlacementGroups and RDS DescribeReservedDBInstances (moto has no operation that makes placement groups
# or reserved DB instances, so both list what it holds of them: none), and the account's contact information
# (Account PutContactInformation keeps it per account, GetContactInformation answers it).
# It checks each request's keys and signature as AWS does (moto with INITIAL_NO_AUTH_ACTION_COUNT=0): the one user it
# starts with, "stand-in" (allowed everything), holds access key id "testing" with secret "testing"; other keys fail.
# Point the SDK and the stubs/AWSSDK.* stand-ins at it with AWS_ENDPOINT_URL=http://127.0.0.1:PORT.
# Usage (moto_server's own options): python3 stubs/AWSServer/awsserver.py -H 127.0.0.1 -p 5000
import json
import os
import sys
import uuid

os.environ["INITIAL_NO_AUTH_ACTION_COUNT"] = "0"

from moto.account import urls as account_urls
from moto.account.responses import AccountResponse
from moto.core import DEFAULT_ACCOUNT_ID
from moto.core.exceptions import JsonRESTError
from moto.ec2.responses import EC2Response
from moto.iam.models import iam_backends
from moto.utilities.utils import PARTITION_NAMES
from moto.rds.responses import RDSResponse
from moto.server import main


def describe_placement_groups(self):
    return ('<DescribePlacementGroupsResponse xmlns="http://ec2.amazonaws.com/doc/2016-11-15/">'
            '<requestId>%s</requestId><placementGroupSet/></DescribePlacementGroupsResponse>' % uuid.uuid4())


def describe_reserved_db_instances(self):
    return ('<DescribeReservedDBInstancesResponse xmlns="http://rds.amazonaws.com/doc/2014-10-31/">'
            '<DescribeReservedDBInstancesResult><ReservedDBInstances/></DescribeReservedDBInstancesResult>'
            '<ResponseMetadata><RequestId>%s</RequestId></ResponseMetadata></DescribeReservedDBInstancesResponse>' % uuid.uuid4())


contact_information = {}


def put_contact_information(self):
    contact_information[self._get_param("AccountId") or self.current_account] = self._get_param("ContactInformation")
    return "{}"


def get_contact_information(self):
    account_id = self._get_param("AccountId") or self.current_account
    if account_id not in contact_information:
        raise JsonRESTError("ResourceNotFoundException", "No contact information found for account " + account_id)
    return json.dumps({"ContactInformation": contact_information[account_id]})


if not hasattr(EC2Response, "describe_placement_groups"):
    EC2Response.describe_placement_groups = describe_placement_groups
if not hasattr(RDSResponse, "describe_reserved_db_instances"):
    RDSResponse.describe_reserved_db_instances = describe_reserved_db_instances
if not hasattr(AccountResponse, "get_contact_information"):
    AccountResponse.put_contact_information = put_contact_information
    AccountResponse.get_contact_information = get_contact_information
    account_urls.url_paths["{0}/putContactInformation$"] = AccountResponse.dispatch
    account_urls.url_paths["{0}/getContactInformation$"] = AccountResponse.dispatch

for partition in PARTITION_NAMES:  # moto lists the China and GovCloud regions too
    iam = iam_backends[DEFAULT_ACCOUNT_ID][partition]
    iam.create_user("us-east-1", "stand-in")
    iam.put_user_policy("stand-in", "all", json.dumps({"Version": "2012-10-17", "Statement": [{"Effect": "Allow", "Action": "*", "Resource": "*"}]}))
    key = iam.create_access_key("stand-in")
    key.access_key_id = key.secret_access_key = "testing"

if __name__ == "__main__":
    main(sys.argv[1:])
