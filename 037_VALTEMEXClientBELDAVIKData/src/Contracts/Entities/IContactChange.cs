/*
 * Change to a contact at a work address, holding name, phone, job title, email, language, gender
 * and title. It is tied to an assignment number and flagged once uploaded or matched.
 */
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IContactChange : IEntity, IEntity<IContactChange>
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
        /// Functions are reached through IContactChange_Function link entities, not held directly
        /// as IContactFunction.
        /// </summary>
        IList<IContactChange_Function> Functions { get; set; }
        IGender Gender { get; set; }
        bool IsMatched { get; set; }
        string ContactTitle { get; set; }
    }
}
