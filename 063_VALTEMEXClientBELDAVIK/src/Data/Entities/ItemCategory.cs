/*
 * Defines an item category by code and description. It also carries an IsPostPaid flag that
 * defaults to false when not set.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ItemCategory : DataEntityBase<IItemCategory>, IItemCategory
    {
        public virtual string Code { get; set; }
        public virtual string Description { get; set; }
        public virtual bool IsPostPaid { get; set; }
    }

}
