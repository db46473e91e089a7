/*
 * Declares manufacturer data access: a bulk load from a file tagged with a sequence number, and
 * lookups by name or by model type. It also offers change tracking through a changed list and an
 * existence check, plus upsert, deletion by entity or by server id, and a search.
 */
using System.Collections.Generic;
using System.Data;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IManufacturerService
    {
        void BulkLoadManufacturersFromFile(string path, int sequenceNumber);

        IManufacturer GetManufacturerByName(string manufacturerName);

        IEnumerable<IManufacturer> GetManufacturersByModelTypeId(long modelTypeId);

        IList<IManufacturer> GetManufacturersByModelTypeName(string modelTypeName);

        IList<IManufacturer> GetChangedManufacturers();

        bool ChangedManufacturersExist();

        void DeleteManufacturer(IManufacturer manufacturer);

        void DeleteManufacturerByServerId(long serverId);

        IManufacturer AddUpdateManufacturer(IManufacturer manufacturer);

        /// <summary>
        /// This search takes a typed model type Identifier, a query string and a row count. It
        /// returns an untyped DataTable rather than manufacturer entities.
        /// </summary>
        DataTable GetFastManufacturerListByModelTypeAndSearchQuery(Identifier<IModelType> modelTypeId, string query, int count);
    }
}
