/*
 * Wraps the AWS Organizations client and fetches the description of the organization that the
 * calling account belongs to.
 */
using Amazon.Organizations.Model;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AWSDataCollectionLib.DataClients
{
    public class OrganizationDataClient
    {
        private Amazon.Organizations.IAmazonOrganizations _client;
        private Amazon.Runtime.BasicAWSCredentials _credentials;

        public OrganizationDataClient(Amazon.Organizations.IAmazonOrganizations client, Amazon.Runtime.BasicAWSCredentials credentials)
        {
            _client = client;
            _credentials = credentials;
        }

        /// <summary>
        /// Sends an empty DescribeOrganization request and returns only the Organization part of
        /// the response.
        /// </summary>
        public async Task<Amazon.Organizations.Model.Organization> GetOrganizationsAsync(CancellationToken token)
        {
            DescribeOrganizationRequest request = new DescribeOrganizationRequest();

            DescribeOrganizationResponse res = await _client.DescribeOrganizationAsync(request, token);

            return res.Organization;
        }
        
    }
}
