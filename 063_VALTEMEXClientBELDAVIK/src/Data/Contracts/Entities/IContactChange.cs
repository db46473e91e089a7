using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Defines required method signatures an IContactChange object implements.
    /// </summary>
    public interface IContactChange : IEntity<IContactChange>
    {
        /// <summary>
        /// Gets or sets the Id of the party contact.
        /// </summary>
        /// <value>
        /// The Id of the party contact.
        /// </value>
        string ContactID { get; set; }

        /// <summary>
        /// Gets or sets the address ID associated with contact.
        /// </summary>
        /// <value>
        /// The work address associated with the contact.
        /// </value>
        string WorkAddressId { get; set; }

        /// <summary>
        /// Gets or sets first name of the contact.
        /// </summary>
        /// <value>
        /// The first name of the contact.
        /// </value>
        string ContactFirstName { get; set; }

        /// <summary>
        /// Gets or sets last name of the contact.
        /// </summary>
        /// <value>
        /// The last name of the contact.
        /// </value>
        string ContactLastName { get; set; }

        /// <summary>
        /// Gets or sets Formatted Telephone number of the contact.
        /// </summary>
        /// <value>
        /// The telphone numner of the contact.
        /// </value>
        string ContactPhone { get; set; }

        /// <summary>
        /// Gets or sets the Job title associated with the contact.
        /// </summary>
        /// <value>
        /// The Job title of the contact.
        /// </value>
        string ContactJobTitle { get; set; }

        /// <summary>
        /// Gets or sets Internet email address associated with the contact.
        /// </summary>
        /// <value>
        /// The email address of the contact.
        /// </value>
        string ContactEmail { get; set; }

        /// <summary>
        /// Gets or sets the Language of contact.
        /// </summary>
        /// <value>
        /// Language of the contact.
        /// </value>
        string Language { get; set; }

        /// <summary>
        /// Gets or sets the Number of the service case attached to this Change.
        /// </summary>
        string AssignmentNumber { get; set; }

        /// <summary>
        /// Gets or sets the function level of each contact.
        /// </summary>
        IList<IContactChange_Function> Functions { get; set; }

        /// <summary>
        /// Gets or sets the IsUploaded flag to indicate this change has been pushed to SAP or not.
        /// </summary>
        bool IsUploaded { get; set; }

        /// <summary>
        /// Gets or sets the gender of the contact.
        /// </summary>
        IGender Gender { get; set; }

        /// <summary>
        /// Gets or sets the value to indicate is this contact matched with local contact or not
        /// </summary>
        bool IsMatched { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an IContactChange_Function object implements.
    /// </summary>
    public interface IContactChange_Function : IEntity<IContactChange_Function>
    {
        /// <summary>
        /// Gets or sets the contact function.
        /// </summary>
        /// <value>
        /// The contact function.
        /// </value>
        IContactFunction Function { get; set; }

        /// <summary>
        /// Gets or sets the party change.
        /// </summary>
        /// <value>
        /// The party change.
        /// </value>
        IContactChange Change { get; set; }
    }
}
