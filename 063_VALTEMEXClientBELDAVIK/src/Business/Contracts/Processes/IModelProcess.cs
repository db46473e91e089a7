/*
 * Declares model operations: file bulk load, creation, and lookups by typed id, server id,
 * manufacturer, model type, name and filter. It also covers saves from entities or download
 * contracts, deletes, and change tracking. Several lookups come as pairs that differ only in
 * whether model type and manufacturer names narrow the result.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using System.Data; 
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IModelProcess
    {

        void BulkLoadModelsFromFile(string path, int sequenceNumber);
        IModel InitializeModel();
        IModel GetModel(Identifier<IModel> modelId);
        IModel GetModelByServerId(long serverId);
        IList<IModel> GetModelsByManufacturer(string manufacturerName);
        IList<IModel> GetModelsByModelTypeAndManufacturer(string modelTypeName, string manufacturerName);
        IList<IModel> GetModelsByModelType(string modelTypeName);
        /// <summary>
        /// Returns a single model rather than a list for the given model type and manufacturer
        /// names.
        /// </summary>
        IModel GetGenericModelByModelTypeAndManufacturer(string modelTypeName, string manufacturerName);
        IList<IModel> GetModelsByGodot();
        /// <summary>
        /// Overload of the parameterless GetModelsByGodot that also takes model type and
        /// manufacturer names.
        /// </summary>
        IList<IModel> GetModelsByGodot(string modelTypeName, string manufacturerName);
        IModel GetModelByNameAndManufacturer(string modelName, string manufacturerName);
        IModel AddUpdateModel(IModel model, bool loadAll = true);
        void DeleteModel(IModel model);
        void DeleteModelByServerId(long serverId);
        IList<IModel> GetChangedModels();
        bool ChangedModelsExist();
        long AddUpdateModelDownload(ModelDownloadContract contract);
        /// <summary>
        /// Retrieve data from database without the overhead of using an 
        /// ORM tool
        /// 
        /// It's used because there may so many models to retrieve
        /// and using Entity Framework makes a huge performance cost
        /// </summary>
        DataTable GetFastModelListByModelTypeAndManufacturerAndSearchQuery(Identifier<IModelType> modelTypeId,
            Identifier<IManufacturer> manufacturerId, string modelQuery = null, int count = 100);
        /// <summary>
        /// Unlike the other filters, the model type here is a raw long id while the manufacturer is
        /// a name. Omitting modelName passes null.
        /// </summary>
        IList<IModel> GetModelsByFilter(long modelTypeId, string manufacturerName, string modelName = null);
    }
}
