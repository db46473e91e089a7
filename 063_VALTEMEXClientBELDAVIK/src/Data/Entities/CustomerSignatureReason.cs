/*
 * Defines a customer signature reason by code and description. Per-language descriptions are held
 * by CustomerSignatureReasonLocalization.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class CustomerSignatureReason : DataEntityBase<ICustomerSignatureReason>, ICustomerSignatureReason
    {
        public virtual string Code { get; set; }
        public virtual string Description { get; set; }
    }

}
