/*
 * Defines a sales lead product by code, description and division. None of its properties holds a
 * reference to SalesLead.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SalesLeadProduct : DataEntityBase<ISalesLeadProduct>, ISalesLeadProduct
    {
        public virtual string Code { get; set; }
        public virtual string Description { get; set; }
        public virtual string Division { get; set; }
    }

}
