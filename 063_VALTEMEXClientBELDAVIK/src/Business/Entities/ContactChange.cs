/*
 * Records a change to a customer contact: identifiers for the contact, work address and
 * assignment, plus name, phone, job title, email, language, a gender reference and a list of
 * contact-function links. IsUploaded and IsMatched are plain booleans that start false. Nothing in
 * this class sets them, and Validate always returns valid.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class ContactChange : EntityBase<IContactChange>, IContactChange
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true
            };
        }
        public string ContactID { get; set; }
        public string WorkAddressId { get; set; }
        public string ContactFirstName { get; set; }
        public string ContactLastName { get; set; }
        public string ContactPhone { get; set; }
        public string ContactJobTitle { get; set; }
        public string ContactEmail { get; set; }
        public string Language { get; set; }
        public string AssignmentNumber { get; set; }
        public bool IsUploaded { get; set; }
        public IList<IContactChange_Function> Functions { get; set; }
        public IGender Gender { get; set; }
        public bool IsMatched { get; set; }
    }
}
