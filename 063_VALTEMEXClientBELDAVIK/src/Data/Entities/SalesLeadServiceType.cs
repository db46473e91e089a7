/*
 * Defines a sales lead service type by code and description, with no reference to any other
 * entity.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SalesLeadServiceType : DataEntityBase<ISalesLeadServiceType>, ISalesLeadServiceType
    {
        public virtual string Code { get; set; }
        public virtual string Description { get; set; }
    }

}
