/*
 * Persisted lookup entry for contact functions, with a code and a default description.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContactFunction : DataEntityBase<IContactFunction>, IContactFunction
    {
        public virtual string Code { get; set; }

        public virtual string Description { get; set; }
    }
}
