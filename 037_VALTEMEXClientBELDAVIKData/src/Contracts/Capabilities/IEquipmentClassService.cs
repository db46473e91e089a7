namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Equipment class service interface contract.
    /// </summary>
    public interface IEquipmentClassService
    {
        /// <summary>
        /// Gets the list of equipment classes.
        /// </summary>
        /// <returns>▲ The list of equipment classes.</returns>
        IList<IEquipmentClass> GetAllEquipmentClasss();

        /// <summary>
        /// Gets an equipment class by a specified identifier.
        /// </summary>
        /// <param name="id">▶ The equipment class identifier.</param>
        /// <returns>▲ The equipment class.</returns>
        IEquipmentClass GetEquipmentClass(VALTEMEX.Core.Identifier<IEquipmentClass> id);

        /// <summary>
        /// Adds or updates a equipment class download.
        /// </summary>
        /// <param name="download">▶ The equipment class information.</param>
        /// <returns>▲ The equipment class identifier.</returns>
        long AddUpdateEquipmentClassDownload(Tuple<string, string> download);
    }
}
