/*
 * Wraps the AWS Account service client and reads the account's contact information with one
 * request, returning only the ContactInformation part of the response.
 */
using System.Threading;
using System.Threading.Tasks;

namespace AWSDataCollectionLib.DataClients
{
    public class AccountDataClient : IAccountDataClient
    {

        private Amazon.Account.IAmazonAccount _client;
        private readonly Amazon.Runtime.BasicAWSCredentials _credentials;

        public AccountDataClient(Amazon.Account.IAmazonAccount amazonAccount, Amazon.Runtime.BasicAWSCredentials credentials)
        {
            _client = amazonAccount;
            _credentials = credentials;
        }

        
        /// <summary>
        /// Sends an empty GetContactInformation request, so the call applies to the account the
        /// client is signed in as.
        /// </summary>
        public async Task<Amazon.Account.Model.ContactInformation> GetContactInfoAsync(CancellationToken token)
        {
            Amazon.Account.Model.GetContactInformationRequest request = new Amazon.Account.Model.GetContactInformationRequest();
            Amazon.Account.Model.GetContactInformationResponse result = await _client.GetContactInformationAsync(request, token);

            return result.ContactInformation;
        }
    }
}
