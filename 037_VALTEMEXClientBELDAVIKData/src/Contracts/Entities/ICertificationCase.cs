/*
 * Certification case identified by its case number, grouping a list of equipment. It has a
 * nullable int ServerId and flags marking it as deleted or as the default.
 */
using System.Collections.Generic;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ICertificationCase : IEntity, IEntity<ICertificationCase>
    {
        string CaseNumber { get; set; }
        int? ServerId { get; set; }
        IList<IEquipment> Equipments { get; set; }
        bool IsDeleted { get; set; }
        bool IsDefault { get; set; }
    }
}
