/*
 * Declares a certification case identified by a case number, with an optional int server id,
 * deleted and default flags, and the list of equipment it covers.
 */
using System.Collections.Generic;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the CertificationCase entity.
    /// </summary>
    public interface ICertificationCase : IEntity<ICertificationCase>, IValidate
    {
        string CaseNumber { get; set; }
        int? ServerId { get; set; }
        bool IsDeleted { get; set; }
        bool IsDefault { get; set; }
        IList<IEquipment> Equipments { get; set; }
    }
}
