using System.Collections.Generic;

namespace NetworkAssessment.SQLite.Data.Interfaces
{
    public interface IComputerCacheHelper
    {
        void EnsureCacheCultureInfoCorrect();
        bool IsComputerDataForDomainCached(int domainID);
        void CacheComputerDataForDomain(int domainID, SortedDictionary<string, Computer> computerData);
        bool TryGetCachedDomainComputerData(int domainID, out SortedDictionary<string, Computer> computerData);
        bool TryGetCachedComputer(int computerId, out Computer computer);
    }
}
