/*
 * Contract for reading the account's contact information asynchronously, cancellable through the
 * token.
 */
using System.Threading;
using System.Threading.Tasks;

using Amazon.Account;
using Amazon.Account.Model;

namespace AWSDataCollectionLib.DataClients
{
    public interface IAccountDataClient
    {
        public Task<ContactInformation> GetContactInfoAsync(CancellationToken token);
    }
}
