using PRIRONOR.CertificatePrintouts.XmlSettings.Exceptions;
using Serilog;
using System;
using System.Collections.Generic;
using System.Runtime.Caching;
using System.Xml.Linq;

namespace PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading
{
    /// <summary>
    /// Decorates another settings reader and caches each loaded document per technician, either
    /// with sliding expiration or until disposal.
    /// </summary>
    public class SettingsXmlReaderCachingDecorator : ISettingsXmlReader, IDisposable
    {
        private readonly ISettingsXmlReader _decoratedReader;
        private readonly MemoryCache _cache;
        private readonly CacheItemPolicy _cachePolicy;
        private Dictionary<string, XDocument> _cachingDictionary;
        private bool disposedValue;

        private readonly object _lockObj = new object();

        /// <summary>
        /// A zero or negative cacheDuration selects the dictionary, whose entries never expire.
        /// </summary>
        public SettingsXmlReaderCachingDecorator(ISettingsXmlReader settingsXmlReader, TimeSpan cacheDuration)
        {
            _decoratedReader = settingsXmlReader;

            // setup cache
            if (cacheDuration > TimeSpan.Zero)
            {
                _cache = new MemoryCache(GetType().Name);
                _cachePolicy = new CacheItemPolicy
                {
                    SlidingExpiration = cacheDuration,
                    RemovedCallback = OnCacheEntryRemoved
                };
            }
            else
            {
                // without expiration, settings are kept until disposal
                _cachingDictionary = new Dictionary<string, XDocument>();
            }
        }

        static void OnCacheEntryRemoved(CacheEntryRemovedArguments arguments)
        {
            var isInCache = arguments.Source.Contains(arguments.CacheItem.Key);
        }

        /// <summary>
        /// Reads the <see cref="XDocument"/> with technician's settings.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <returns>
        /// <see cref="XDocument" /> representation of technician XML settings. If no XML file found, returns <c>null</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">technicianId</exception>
        /// <exception cref="PRIRONOR.CertificatePrintouts.XmlSettings.Exceptions.SettingsXmlReadingException">Could not read technician's settings.</exception>
        /// <exception cref="SettingsXmlReadingException">Could not read technician's settings.</exception>
        public XDocument ReadTechnicianSettings(string technicianId)
        {
            // An empty identifier also throws ArgumentNullException, not ArgumentException.
            if (string.IsNullOrEmpty(technicianId))
            {
                throw new ArgumentNullException(nameof(technicianId));
            }

            Log.Debug("Reading technician settings for {technicianId}", technicianId);

            if (_cache == null)
            {
                // caching is disabled
                // The dictionary is not thread-safe, so it is only touched under the lock, which
                // also stops two concurrent callers from both loading the same technician.
                lock (_lockObj)
                {
                        // Ensure that the technician settings still don't exist
                        // to avoid reading the settings from the file again.
                        if (_cachingDictionary.ContainsKey(technicianId) == false)
                        {
                            Log.Debug("Technician settings for {technicianId} NOT found in cache. Loading.", technicianId);
                            var xDocument = _decoratedReader.ReadTechnicianSettings(technicianId);
                            // A null result is not stored, so a technician with no settings file
                            // is loaded from the wrapped reader again on every call.
                            if (xDocument != null)
                            {
                                _cachingDictionary[technicianId] = xDocument;
                            }
                            return xDocument;
                        }
                }
            }
            else
            {
                if (_cache.Contains(technicianId) == false)
                {
                    lock (_lockObj)
                    {
                        if (_cache.Contains(technicianId) == false)
                        {
                            Log.Debug("Technician settings for {technicianId} NOT found in cache. Loading.", technicianId);
                            var xDocument = _decoratedReader.ReadTechnicianSettings(technicianId);
                            if (xDocument != null)
                            {
                                // With the sliding policy, each later Get pushes the entry's
                                // expiry back by cacheDuration.
                                _cache.Add(technicianId, xDocument, _cachePolicy);
                            }
                            return xDocument;
                        }
                    }
                }
            }

            // Exactly one of the dictionary and the cache is non-null, and this line is reached
            // only when the key was already present.
            XDocument result;
            lock (_lockObj)
            {
                result = _cachingDictionary?[technicianId] ?? (XDocument)_cache?.Get(technicianId);
            }

            Log.Debug("Technician settings for {technicianId} found in cache.", technicianId);

            return result;
        }

        /// <summary>
        /// Only the MemoryCache is disposed, and disposedValue makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _cache?.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
