using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Client.BELDAVIK.Data.Entities.Base;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Database;
using VALTEMEX.Data.Core.DependencyInjection;
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Data.Core.Model;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    /// <summary>
    /// Top-level equipment grouping, identified by Name.
    /// </summary>
    public class EquipmentType : DataEntityBase<IEquipmentType>, IEquipmentType
    {
        public virtual string Name { get; set; }
    }

}
