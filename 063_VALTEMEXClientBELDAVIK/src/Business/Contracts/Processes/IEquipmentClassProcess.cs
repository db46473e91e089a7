using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    ///  Interface for EquipmentClass representation processes
    /// </summary>
    public interface IEquipmentClassProcess
    {
        /// <summary>
        /// Gets all the EquipmentClasses
        /// </summary>
        /// <returns>A list of EquipmentClasss</returns>
        IList<IEquipmentClass> GetAllEquipmentClasss();

        /// <summary>
        /// Gets a certain equipment class by its id.
        /// </summary>
        /// <param name="id">The id of the equipment class to get.</param>
        /// <returns>The database item with the given id.</returns>
        IEquipmentClass GetEquipmentClass(Identifier<IEquipmentClass> id);

        /// <summary>
        /// Add or update a equipment class from the server.
        /// </summary>
        /// <param name="download"></param>
        /// <returns></returns>
        long AddUpdateEquipmentClassDownload(Tuple<string, string> download);
    }
}
