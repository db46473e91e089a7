/*
 * Records one change to a contact: identifiers, name, phone, job title, email and language as
 * strings, plus an assignment number, a gender and links to functions. IsUploaded and IsMatched
 * are status flags set by callers.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContactChange : DataEntityBase<IContactChange>, IContactChange
    {
        public virtual string ContactID { get; set; }
        public virtual string WorkAddressId { get; set; }
        public virtual string ContactFirstName { get; set; }
        public virtual string ContactLastName { get; set; }
        public virtual string ContactPhone { get; set; }
        public virtual string ContactJobTitle { get; set; }
        public virtual string ContactEmail { get; set; }
        public virtual string Language { get; set; }
        public virtual string AssignmentNumber { get; set; }
        public virtual bool IsUploaded { get; set; }
        /// <summary>
        /// Each element is a join entity pairing this change with one contact function.
        /// </summary>
        public virtual IList<IContactChange_Function> Functions { get; set; }
        public virtual IGender Gender { get; set; }
        public virtual bool IsMatched { get; set; }
    }
}
