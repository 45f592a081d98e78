/*
 * Keeps per-domain computer lists in memory and serves lookups by domain or by computer id, all
 * under one lock on the helper instance. Every public call first runs
 * EnsureCacheCultureInfoCorrect, so data cached under one thread culture is thrown away as soon as
 * a thread with a different culture uses the helper. CacheComputerDataForDomain only stores the
 * domain and marks the flat map stale; TryGetCachedComputer rebuilds that id-to-computer map
 * lazily from all cached domains the next time it is asked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NetworkAssessment.SQLite.Data.Interfaces;
using NetworkAssessment.Util.Interfaces;

namespace NetworkAssessment.SQLite.Data.Helpers
{
    public class ComputerCacheHelper : IComputerCacheHelper
    {
        /// <summary>
        /// Domain id to that domain's computers; the caller's dictionary is stored by reference,
        /// and caching the same domain again replaces the earlier entry.
        /// </summary>
        private readonly Dictionary<int, SortedDictionary<string, Computer>> _computerDataCache = new Dictionary<int, SortedDictionary<string, Computer>>();
        private readonly ILogger _logger;
        /// <summary>
        /// Set whenever domain data is added or the cache is cleared, telling TryGetCachedComputer
        /// that its flat map is stale.
        /// </summary>
        private bool _rebuildComputerDictionary;
        private Dictionary<int, Computer> _cachedComputerDictionary = null;

        /// <summary>
        /// Culture in force when the cache was last filled; null until the first call.
        /// </summary>
        private System.Globalization.CultureInfo _computerCacheCultureInfo = null;

        public ComputerCacheHelper(ILogger logger)
        {
            _logger = logger;
            // Starting stale makes the first id lookup build the flat map.
            _rebuildComputerDictionary = true;
        }

        public void EnsureCacheCultureInfoCorrect()
        {
            // The other methods call this while already holding the same lock; Monitor locks are
            // reentrant, so the nested lock does not block.
            lock (this)
            {
                // The first call finds no stored culture and only records the current one,
                // clearing an already empty cache without logging; later calls clear and log only
                // when the culture really differs.
                if (_computerCacheCultureInfo == null || !_computerCacheCultureInfo.Equals(Thread.CurrentThread.CurrentCulture))
                {
                    if (_computerCacheCultureInfo != null)
                    {
                        _logger.Info("Clearing computer data cache due to culture change from " + _computerCacheCultureInfo.Name + " to " + Thread.CurrentThread.CurrentCulture.Name);
                    }
                    _computerDataCache.Clear();
                    _cachedComputerDictionary = null;
                    _computerCacheCultureInfo = Thread.CurrentThread.CurrentCulture;
                    _rebuildComputerDictionary = true;
                }
            }
        }

        public bool IsComputerDataForDomainCached(int domainID)
        {
            lock (this)
            {
                EnsureCacheCultureInfoCorrect();

                return _computerDataCache.ContainsKey(domainID);
            }
        }

        public void CacheComputerDataForDomain(int domainID, SortedDictionary<string, Computer> computerData)
        {
            lock (this)
            {
                EnsureCacheCultureInfoCorrect();

                _computerDataCache[domainID] = computerData;
                _rebuildComputerDictionary = true;
            }
        }

        public bool TryGetCachedDomainComputerData(int domainID, out SortedDictionary<string, Computer> computerData)
        {
            lock (this)
            {
                EnsureCacheCultureInfoCorrect();

                return _computerDataCache.TryGetValue(domainID, out computerData);
            }
        }

        public bool TryGetCachedComputer(int computerId, out Computer computer)
        {
            lock (this)
            {
                EnsureCacheCultureInfoCorrect();

                // With no domains cached the lookup fails at once instead of building an empty
                // map.
                if (_computerDataCache.Count == 0)
                {
                    computer = null;
                    return false;
                }
                if (_rebuildComputerDictionary || _cachedComputerDictionary == null)
                {
                    // Flattens every domain's computers and keys them by Id; when one Id appears
                    // in more than one domain only the first one enumerated is kept, so duplicates
                    // never make ToDictionary throw.
                    _cachedComputerDictionary = _computerDataCache.Values
                        .SelectMany(dict => dict.Values)
                        .GroupBy(c => c.Id)
                        .ToDictionary(g => g.Key, g => g.First());
                    _rebuildComputerDictionary = false;
                }
                return _cachedComputerDictionary.TryGetValue(computerId, out computer);
            }
        }

        
    }
}
