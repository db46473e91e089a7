using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;
using System.Data;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Business contract for manufacturers, loaded in bulk from HQ files, editable locally, and
   /// uploaded when changed.
   /// </summary>
   public interface IManufacturerProcess
   {
      /// <summary>
      /// Bulks the loading of Manufacturers from file.
      /// </summary>
      /// <param name="path">The path.</param>
      /// <param name="sequenceNumber">The sequence number.</param>
      void BulkLoadManufacturersFromFile(string path, int sequenceNumber);
      /// <summary>
      /// Initializes Manufacturer object.
      /// </summary>
      IManufacturer InitializeManufacturer();

      #region GET methods

      IManufacturer GetManufacturerByName(string manufacturerName);

      IList<IManufacturer> GetManufacturersByModelTypeName(string modelTypeName);

      #endregion

      #region AddUpdate local

      /// <summary>
      /// Adds or updates an manufacturer to/in the repository only if user added it.
      /// </summary>
      /// <param name="manufacturer">The manufacturer to add or update.</param>
      /// <returns>The added Manufacturer.</returns>
      IManufacturer AddUpdateManufacturer(IManufacturer manufacturer);

      #endregion

      #region Delete

      /// <summary>
      /// Deletes the specified manufacturer.
      /// </summary>
      /// <param name="manufacturer">The manufacturer.</param>
      void DeleteManufacturer(IManufacturer manufacturer);

      /// <summary>
      /// Deletes the manufacturer by server id.
      /// </summary>
      /// <param name="serverId">The server id.</param>
      void DeleteManufacturerByServerId(long serverId);

      #endregion

      #region Manufacturers

      /// <summary>
      /// Gets the manufacturers changed for DSM sync.
      /// </summary>
      IList<IManufacturer> GetChangedManufacturers();

      /// <summary>
      /// Any changed manufacturers exist.
      /// </summary>
      bool ChangedManufacturersExist();

      #endregion Manufacturers

      /// <summary>
      /// Gets the fast Manufacturer list by ModelType and search query.
      /// </summary>
      /// <param name="query">The search query. If empty - then get's X last local objects.</param>
      /// <param name="count">Count of objects to return. Default is 100. If less than 0, then no manufacturers are returned.</param>
      /// <returns>List of Manufacturer as data table.</returns>
      DataTable GetFastManufacturerListByModelTypeAndSearchQuery(Identifier<IModelType> modelTypeId, string query = null,
                                                                 int count = 100);

      /// <summary>
      /// Takes the raw long id, unlike the Identifier-typed overload.
      /// </summary>
      IList<IManufacturer> GetManufacturersByModelTypeId(long modelTypeId);

      /// <summary>
      /// Gets the approved manufacturers.
      /// </summary>
      IList<IManufacturer> GetApprovedManufacturers();
   }
}
