/*
 * Entity for a contact title: a code, its display text and an IsSuffix flag, all virtual so
 * NHibernate can proxy them.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContactTitle : DataEntityBase<IContactTitle>, IContactTitle
    {
        public virtual string ContactTitleCode { get; set; }
        public virtual string ContactTitleText { get; set; }
        public virtual bool IsSuffix { get; set; }
    }
}
