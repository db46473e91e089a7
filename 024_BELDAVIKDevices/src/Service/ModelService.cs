/*
 * Keeps client-side caches of manufacturers and models, filled from remote processes, and exposes
 * them to subscribers as read-only observable caches. The refresh methods fetch on the thread pool
 * and replace a cache's whole contents. The single-item lookups and the create methods call the
 * proxies directly and leave the caches untouched. Both caches live until Dispose, which releases
 * them together.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using DynamicData;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using BELDAVIK.Devices.Legacy.Dto;
using DSMUtilities;

namespace BELDAVIK.Devices.Service;

public class ModelService : IModelService, IDisposable
{
    private readonly ISourceCache<IManufacturer, long> _manufSource;
    private readonly ISourceCache<IModel, long> _modelSource;
    private readonly IProxy<IModelProcess> _modelProxy;
    private readonly IProxy<IManufacturerProcess> _manufProxy;
    private readonly IDisposable _cleanup;

    public ModelService()
    {
        _modelProxy = Proxy.Current.Factory.CreateProxy<IModelProcess>();
        _manufProxy = Proxy.Current.Factory.CreateProxy<IManufacturerProcess>();

        // Keyed by EntityId.Id, so an entity whose id is already present replaces the earlier
        // entry instead of being added twice.
        _modelSource = new SourceCache<IModel, long>(model => model.EntityId.Id);
        _manufSource = new SourceCache<IManufacturer, long>(manuf => manuf.EntityId.Id);

        // Consumers get read-only views, so only this class can change the source caches.
        AllModels = _modelSource.AsObservableCache();
        AllManufacturers = _manufSource.AsObservableCache();

        // Disposing this disposes both source caches; the proxies are not part of it.
        _cleanup = new CompositeDisposable(_modelSource, _manufSource);
    }

    public Task RefreshManufacturers(long modelTypeId)
    {
        return Task.Run(() =>
        {
            var dbManufs = _manufProxy.Call(x => x.GetManufacturersByModelTypeId(modelTypeId));
            // Clearing and adding inside one Edit gives subscribers a single change set. Otherwise
            // they would briefly see an empty cache and then the new items.
            _manufSource.Edit(innerCache =>
            {
                innerCache.Clear();
                innerCache.AddOrUpdate(dbManufs);
            });
        });
    }

    public Task RefreshModels(long modelTypeId, string manufName = null, string modelName = null)
    {
        return Task.Run(() =>
        {
            // Null manufacturer or model names are passed to the filter as they are.
            var dbModels = _modelProxy.Call(x => x.GetModelsByFilter(modelTypeId, manufName, modelName));
            _modelSource.Edit(innerCache =>
            {
                innerCache.Clear();
                innerCache.AddOrUpdate(dbModels);
            });
        });
    }

    public IObservableCache<IModel, long> AllModels { get; }
    public IObservableCache<IManufacturer, long> AllManufacturers { get; }

    public Task<IManufacturer> CreateManufacturer(IManufacturer manufacturer)
    {
        // The saved manufacturer returned here is not added to AllManufacturers, so a refresh is
        // needed to show it there.
        return Task.Run(() => { return _manufProxy.Call(x => x.AddUpdateManufacturer(manufacturer)); });
    }

    public Task<IModel> CreateModel(IModel model)
    {
        // The second argument to AddUpdateModel is always true here. The returned model is not
        // added to AllModels.
        return Task.Run(() => { return _modelProxy.Call(x => x.AddUpdateModel(model, true)); });
    }

    public IManufacturer GetManufacturerByName(string manufacturerName)
    {
        return _manufProxy.Call(x => x.GetManufacturerByName(manufacturerName));
    }

    public Task Clear()
    {
        return Task.Run(() =>
        {
            // These are two separate edits, so model subscribers may see the cleared state before
            // the manufacturers are cleared.
            _modelSource.Edit(innerCache => { innerCache.Clear(); });
            _manufSource.Edit(innerCache => { innerCache.Clear(); });
        });
    }

    public void Dispose()
    {
        _cleanup.Dispose();
    }

    public IModel GetModelByNameAndManufacturer(string modelName, string manufacturerName)
    {
        return _modelProxy.Call(x => x.GetModelByNameAndManufacturer(modelName, manufacturerName));
    }

    public LightModel GetModelByManufacturerAndModelType(long modelTypeId, long manufacturerId, string modelName)
    {
        // Fetches rows for the model type and manufacturer, with the name as the search query, as
        // a DataTable whose rows are then enumerated.
        var rows = _modelProxy.Call(x => x.GetFastModelListByModelTypeAndManufacturerAndSearchQuery(
            new Identifier<IModelType>(modelTypeId),
            new Identifier<IManufacturer>(manufacturerId), modelName, 100)).Rows.Cast<System.Data.DataRow>();
        // Returns the first row whose name equals modelName when both are lowercased, so "Abc"
        // matches a row named "ABC". It returns null when no row matches.
        return rows.Select(row => new LightModel(row)).FirstOrDefault(x => x.Name.ToLower() == modelName.ToLower());
    }

    public IModel GetModelById(long id)
    {
        return _modelProxy.Call(x => x.GetModel(new Identifier<IModel>(id)));
    }
}
