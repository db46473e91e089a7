/*
 * Declares a spare part: part number, description and unit of measure, its localized descriptions,
 * the IsNLag flag and its serial numbers as a child list.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the SparePart entity.
    /// </summary>
    public interface ISparePart : IEntity, IEntity<ISparePart>
    {
        String PartNumber { get; set; }
        String Description { get; set; }
        IList<ISparePartLocalization> Localizations { get; set; }
        String UnitOfMeasure { get; set; }
        /// <summary>
        /// Nullable, so the carry recommendation, quantity and serialized flag may each be unknown.
        /// </summary>
        System.Nullable<bool> RecommendedCarry { get; set; }
        System.Nullable<int> Quantity { get; set; }
        System.Nullable<bool> IsSerialized { get; set; }
        bool IsNLag { get; set; }
        IList<ISparePartSerialNumber> SerialNumbers { get; set; }
    }
}
