namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using VALTEMEX.Client.BELDAVIK.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    using System.Collections.Generic;

    /// <summary>
    /// This entity represents the changes made to a contact from MobileID.
    ///  Those changes will be synchronized with DPS on server side later.
    ///  So both superclass and subclass in <see cref="ContactContract"/>.
    /// </summary>
    public class ContactChange : DataEntityBase<IContactChange>, IContactChange
    {
        /// <summary>
        /// Gets or sets the changes of the <see cref="IContactFunction"/> items.
        /// </summary>
        /// <value>
        /// The functions.
        /// </value>
        public virtual IList<IContactChange_Function> Functions { get; set; }

        /// <summary>
        /// Gets or sets the contact email address. This corresponds to <see cref="ContactContract.EMail"/>
        /// </summary>
        /// <value>
        /// The contact email.
        /// </value>
        public virtual string ContactEmail { get; set; }

        /// <summary>
        /// Gets or sets the contact first name. This corresponds to <see cref="ContactContract.FirstName"/>
        /// </summary>
        /// <value>
        /// The first name.
        /// </value>
        public virtual string ContactFirstName { get; set; }

        /// <summary>
        /// Gets or sets the contact id. This corresponds to <see cref="ContactContract.Id"/>
        /// </summary>
        /// <value>
        /// The contact id.
        /// </value>
        public virtual string ContactID { get; set; }

        /// <summary>
        /// Gets or sets the contact surname. This corresponds to <see cref="ContactContract.LastName"/>
        /// </summary>
        /// <value>
        /// The last name.
        /// </value>
        public virtual string ContactLastName { get; set; }

        /// <summary>
        /// Gets or sets the contact phone number. This corresponds to <see cref="ContactContract.Phone"/>
        /// </summary>
        /// <value>
        /// The contact phone.
        /// </value>
        public virtual string ContactPhone { get; set; }

        /// <summary>
        /// Gets or sets the contact job title. This corresponds to <see cref="ContactContract.JobTitle"/>
        /// </summary>
        /// <value>
        /// The contact job title.
        /// </value>
        public virtual string ContactJobTitle { get; set; }

        /// <summary>
        /// Gets or sets the contact job title. This corresponds to <see cref="ContactContract.JobTitleCode"/>
        /// </summary>
        public virtual IGender Gender { get; set; }

        /// <summary>
        /// Gets or sets the language. This corresponds to <see cref="ContactContract.Language"/>
        /// </summary>
        /// <value>
        /// The language.
        /// </value>
        public virtual string Language { get; set; }

        /// <summary>
        /// Gets or sets the work address id. This corresponds to <see cref="ContactContract.AddresseId"/>
        /// </summary>
        /// <value>
        /// The work address id.
        /// </value>
        public virtual string WorkAddressId { get; set; }

        /// <summary>
        /// Gets or sets the Evnovik assignment ID <see cref="AssignmentContract.GpsAssetId"/>
        /// </summary>
        public virtual string AssignmentNumber { get; set; }

        /// <summary>
        /// This indicates if match the AssignmentNumber 
        ///  to one of the available assignments EquipmentId (or not)
        /// </summary>
        public virtual bool IsMatched { get; set; }

        /// <summary>
        /// Has the changes been uploaded?
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is uploaded; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsUploaded { get; set; }

        /// <summary>
        /// Gets or sets the contact title. This corresponds to <see cref="ContactContract.Title"/>
        /// </summary>
        /// <value>
        /// The contact title.
        /// </value>
        public virtual string ContactTitle { get; set; }
    }
}
