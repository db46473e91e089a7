using System;
using System.Runtime.Caching;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
    /// <summary>
    /// Keeps each technician row read by the decorated provider for the given duration, so the
    /// settings of one printout cost one query per technician. A technician not found is not kept.
    /// </summary>
    public class TechnicianInfoProviderCacheDecorator : ITechnicianInfoProvider, IDisposable
    {
        private readonly ITechnicianInfoProvider _decorated;
        private readonly TimeSpan _cacheDuration;
        private readonly MemoryCache _cache = new MemoryCache(nameof(TechnicianInfoProviderCacheDecorator));

        public TechnicianInfoProviderCacheDecorator(ITechnicianInfoProvider decorated, TimeSpan cacheDuration)
        {
            _decorated = decorated ?? throw new ArgumentNullException(nameof(decorated));
            _cacheDuration = cacheDuration;
        }

        public TechnicianDto GetById(string userId)
        {
            if (userId == null)
                return _decorated.GetById(null);

            if (_cache.Get(userId) is TechnicianDto cached)
                return cached;

            var technician = _decorated.GetById(userId);
            if (technician != null)
                _cache.Set(userId, technician, DateTimeOffset.UtcNow.Add(_cacheDuration));
            return technician;
        }

        public void Dispose() => _cache.Dispose();
    }
}
