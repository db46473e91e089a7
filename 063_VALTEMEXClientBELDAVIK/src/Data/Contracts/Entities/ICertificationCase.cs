using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Defines required method signatures an ICertificationCase object must implement.
    /// </summary>
    public interface ICertificationCase : IEntity<ICertificationCase>
    {
        /// <summary>
        /// Gets or sets the case number.
        /// </summary>
        string CaseNumber { get; set; }

        /// <summary>
        /// Gets or sets the server identifier.
        /// </summary>
        int? ServerId { get; set; }

        /// <summary>
        /// Gets or sets the equipments.
        /// </summary>
        IList<IEquipment> Equipments { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is deleted; otherwise, <c>false</c>.
        /// </value>
        bool IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is default.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is default; otherwise, <c>false</c>.
        /// </value>
        bool IsDefault { get; set; }
    }
}
