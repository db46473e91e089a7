using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;

using Castle.Core.Logging;

using BELDAVIK.EVNOVIK.Model;

using DynamicData;

using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Service.Proxy;

using Microsoft.Practices.ServiceLocation;

using DSMUtilities;

namespace BELDAVIK.EVNOVIK.Features.SpareParts.Service
{
    /// <summary>
    /// Service for spare parts. See <see cref="ISparePartService"/>. 
    /// </summary>
    public class SparePartService : ISparePartService, IDisposable
    {
        /// <summary>
        /// All cache
        /// </summary>
        private readonly ISourceCache<Model.SparePart, Int64> _sparePartsSource;

        /// <summary>
        /// Cleanup
        /// </summary>
        private readonly IDisposable _cleanup;

        /// <summary>
        /// The persistence proxy.
        /// </summary>
        private readonly IProxy<ISparePartProcess> _proxy;

        /// <summary>
        /// The logger.
        /// </summary>
        protected readonly ILogger Logger;

        public string LanguageCode { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SparePartService" /> class.
        /// </summary>
        public SparePartService(string languageCode)
        {
            Logger = ServiceLocator.Current.GetInstance<ILogger>();
            _proxy = Proxy.Current.Factory.CreateProxy<ISparePartProcess>();
            LanguageCode = languageCode;
            // Entries are keyed by EntityId, so a later part with the same EntityId replaces an
            // earlier one instead of adding a second entry.
            _sparePartsSource = new SourceCache<Model.SparePart, Int64>(sparepart => sparepart.EntityId);

            // Expose the read-only access to the spare parts cache so that we can expose an immutable inner cache
            All = _sparePartsSource.AsObservableCache();

            // Disposing the service disposes both the read-only view and the source cache, in that
            // order.
            _cleanup = new CompositeDisposable(All, _sparePartsSource);
            // The first load starts here but the returned task is not awaited, so All may still be
            // empty when the constructor returns.
            Refresh();
        }

        /// <summary>
        /// All.
        /// </summary>
        public IObservableCache<Model.SparePart, Int64> All { get; }

        /// <summary>
        /// Refreshes all parts. Needs to be called also in case of language change (cached data). 
        /// </summary>
        public Task Refresh()
        {
            return Task.Run(() =>
            {
                // At most 1000 parts are requested for the current language code.
                var dbSpareParts = _proxy.Call(x => x.GetAvailableParts(LanguageCode, 1000));

                // Clearing before the edit means subscribers see the cache empty for a moment
                // before the new parts arrive.
                _sparePartsSource.Clear();

                _sparePartsSource.Edit(
                    innerCache =>
                        {
                            innerCache.AddOrUpdate(
                                dbSpareParts.Select(x => SparePartMapper.ToEVNOVIKSparePart(x)));
                        });
            });
        }

        /// <summary>
        /// Does the actual retrieval of the Spare Parts from the db with specific filters. It also needs to know
        /// what spare parts have been taken. 
        /// </summary> 
        public Task FilterSpareParts(SparePartFilter spFilter, List<Model.SparePart> partsTaken)
        {
            return Task.Run(() =>
            {
                try
                {
                    // Failures here, including a null partsTaken or spFilter, are caught and
                    // logged below, and the cache keeps its old contents.
                    var filteredDbSpareParts =
                        _proxy.Call(x => x.GetFilteredSpareParts(LanguageCode, spFilter.PartDescription, 1000));

                    foreach (var dbSparePart in filteredDbSpareParts)
                    {
                        // Part numbers are matched by value; when a part number was taken more
                        // than once, only the first taken entry supplies the quantity.
                        var sparepartTaken = partsTaken.FirstOrDefault(x => x.PartNumber == dbSparePart.PartNumber);
                        dbSparePart.QuantityTaken = sparepartTaken?.QuantityTaken ?? 0;
                    }

                    //Those spare parts that have been found from the filter are placed at the beginning.
                    var partsToDisplay = new List<Model.SparePart>();
                    partsToDisplay.AddRange(filteredDbSpareParts.Select(h => SparePartMapper.ToEVNOVIKSparePart(h)));

                    //Rest of spareparts
                    foreach (var sparePart in partsTaken)
                    {
                        // Taken parts missing from the filter result are appended, so a taken part
                        // never drops out of the list.
                        if (partsToDisplay.FirstOrDefault(x => x.PartNumber == sparePart.PartNumber) == null)
                        {
                            partsToDisplay.Add(sparePart);
                        }
                    }

                    //Put all the quantities > 0 at the beginning
                    partsToDisplay = partsToDisplay.OrderByDescending(x => x.QuantityTaken).ToList();

                    _sparePartsSource.Clear();
                    try
                    {
                        _sparePartsSource.Edit(innerCache => { innerCache.AddOrUpdate(partsToDisplay); });
                    }
                    catch (Exception exception)
                            {
                                Logger.Error("FilterDevices cache update failed", exception);
                                // Rethrowing sends the error to the outer catch, which logs it a
                                // second time.
                                throw exception;
                            }
                }
                catch (Exception ex)
                {
                    Logger.Error("FilterDevices failed", ex);
                }
            });
        }

        /// <summary>
        /// Dispose resources
        /// </summary>
        public void Dispose()
        {
            _cleanup.Dispose();
        }
    }
}
