/*
 * Links a customer signature reason to a language and to the description shown for it in that
 * language. All three properties are independent and unchecked.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class CustomerSignatureReasonLocalization : DataEntityBase<ICustomerSignatureReasonLocalization>, ICustomerSignatureReasonLocalization
    {
        public virtual ILanguage Language { get; set; }
        public virtual string Description { get; set; }
        public virtual ICustomerSignatureReason CustomerSignatureReason { get; set; }
    }

}
