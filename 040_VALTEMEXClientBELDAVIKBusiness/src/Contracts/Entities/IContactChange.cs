/*
 * Declares a proposed change to a customer contact. It holds the contact's identifiers, name,
 * phone, job title, email, language, gender and title, the related assignment number, and flags
 * for upload and match state.
 */
using System.Collections.Generic;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the ContactChange entity.
    /// </summary>
    public interface IContactChange : IEntity<IContactChange>, IValidate
    {
        string ContactID { get; set; }
        string WorkAddressId { get; set; }
        string ContactFirstName { get; set; }
        string ContactLastName { get; set; }
        string ContactPhone { get; set; }
        string ContactJobTitle { get; set; }
        string ContactEmail { get; set; }
        string Language { get; set; }
        string AssignmentNumber { get; set; }
        bool IsUploaded { get; set; }
        /// <summary>
        /// Functions are held through IContactChange_Function link records, each pointing both to a
        /// function and back to this change.
        /// </summary>
        IList<IContactChange_Function> Functions { get; set; }
        IGender Gender { get; set; }
        bool IsMatched { get; set; }
        string ContactTitle { get; set; }
    }
}
