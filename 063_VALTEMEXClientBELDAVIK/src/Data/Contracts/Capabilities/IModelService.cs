/*
 * Declares model data access: a bulk load from a file with a sequence number, and lookups by
 * identifier, server id, name, manufacturer and model type. It also offers a generic-model lookup
 * per type and manufacturer, change tracking, upserts from entities or download contracts,
 * deletion, and a DataTable search.
 */
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;
using System.Data;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IModelService
    {
        void BulkLoadModelsFromFile(string path, int sequenceNumber);

        IModel GetModel(Identifier<IModel> modelId);

        IList<IModel> GetModelsByManufacturer(string manufacturerName);

        IList<IModel> GetModelsByModelTypeAndManufacturer(string modelTypeName, string manufacturerName);

        IList<IModel> GetModelsByModelType(string modelTypeName);

        IModel GetGenericModelByModelTypeAndManufacturer(string modelTypeName, string manufacturerName);

        /// <summary>
        /// GetModelsByGodot has two overloads: this one takes no filter, and the next narrows by
        /// model type and manufacturer names.
        /// </summary>
        IList<IModel> GetModelsByGodot();

        IList<IModel> GetModelsByGodot(string modelTypeName, string manufacturerName);

        IModel GetModelByNameAndManufacturer(string modelName, string manufacturerName);

        IModel GetModelByServerId(long serverId);

        IModel AddUpdateModel(IModel model);

        void DeleteModel(IModel model);

        void DeleteModelByServerId(long serverId);

        IList<IModel> GetChangedModels();

        bool ChangedModelsExist();

        long AddUpdateModelDownload(ModelDownloadContract contract);

        /// <summary>
        /// Takes typed identifiers for model type and manufacturer plus a row count, and returns a
        /// DataTable rather than entities.
        /// </summary>
        DataTable GetFastModelListByModelTypeAndManufacturerAndSearchQuery(Identifier<IModelType> modelTypeId, Identifier<IManufacturer> manufacturerId, string modelQuery, int count);

        /// <summary>
        /// modelName defaults to null, so callers can filter by model type id and manufacturer
        /// alone. How null is treated is left to the implementation.
        /// </summary>
        IEnumerable<IModel> GetModelsByFilter(long modelTypeId, string manufacturerName, string modelName = null);
    }
}
