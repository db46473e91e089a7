/*
 * Declares manufacturer operations: bulk loading from a file, lookups by name or model type,
 * add/update and delete, change tracking, and a DataTable search. Model-type filtering comes in
 * two forms, one by name and one by numeric id.
 */
using System.Collections.Generic;
using System.Data;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IManufacturerProcess
    {
        void BulkLoadManufacturersFromFile(string path, int sequenceNumber);
        IManufacturer InitializeManufacturer();
        IManufacturer GetManufacturerByName(string manufacturerName);
        IList<IManufacturer> GetManufacturersByModelTypeName(string modelTypeName);
        void DeleteManufacturer(IManufacturer manufacturer);
        void DeleteManufacturerByServerId(long serverId);
        IManufacturer AddUpdateManufacturer(IManufacturer manufacturer);
        IList<IManufacturer> GetChangedManufacturers();
        bool ChangedManufacturersExist();
        /// <summary>
        /// Omitting query passes null and omitting count passes 100. The model type arrives as a
        /// typed Identifier rather than a raw long.
        /// </summary>
        DataTable GetFastManufacturerListByModelTypeAndSearchQuery(Identifier<IModelType> modelTypeId, string query = null, int count = 100);
        IList<IManufacturer> GetManufacturersByModelTypeId(long modelTypeId);
    }
}
