/*
 * Defines a disposable model and manufacturer service backed by two DynamicData observable caches
 * keyed by long. Its refreshes and creates are asynchronous, and the refreshes take a model type
 * id, while the name and id lookups return synchronously.
 */
namespace BELDAVIK.Devices.Service
{
    using BELDAVIK.Devices.Legacy.Dto;
    using DynamicData;
    using DynamicData.List;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using System;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Threading.Tasks;

    public interface IModelService : IDisposable
    {
        Task RefreshManufacturers(long modelTypeId);

        /// <summary>
        /// manufName and modelName default to null, so a caller may refresh by model type id alone.
        /// </summary>
        Task RefreshModels(long modelTypeId, string manufName = null, string modelName = null);

        IObservableCache<IModel, long> AllModels { get; }

        IObservableCache<IManufacturer, long> AllManufacturers { get;}


        IManufacturer GetManufacturerByName(string manufacturerName);

        Task<IManufacturer> CreateManufacturer(IManufacturer manufacturer);

        Task<IModel> CreateModel(IModel model);

        Task Clear();

        IModel GetModelByNameAndManufacturer(string modelName, string manufacturerName);

        /// <summary>
        /// This lookup returns a LightModel rather than IModel, unlike the other model lookups.
        /// </summary>
        LightModel GetModelByManufacturerAndModelType(long modelTypeId, long manufacturerId, string modelName);

        IModel GetModelById(long id);
    }
}
