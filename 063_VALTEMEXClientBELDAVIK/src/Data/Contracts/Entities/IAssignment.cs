using VALTEMEX.Core;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Defines required method signatures an Assignment object implements.
    /// </summary>
    public interface IAssignment : IEntity<IAssignment>
    {
        /// <summary>
        /// Gets or sets the assignment identifier.
        /// </summary>
        string CSAAssignmentIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the CSA service order identifier.
        /// </summary>
        string CSAServiceOrderIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the assignment XML.
        /// </summary>
        string AssignmentXml { get; set; }

        /// <summary>
        /// Gets or sets the CSA XML.
        /// </summary>
        string CSAXml { get; set; }

        /// <summary>
        /// Gets or sets the assignment status.
        /// </summary>
        IAssignmentStatus AssignmentStatus { get; set; }

        /// <summary>
        /// Gets or sets the assignment type.
        /// </summary>
        IAssignmentType AssignmentType { get; set; }

        /// <summary>
        /// Gets or sets the ETA.
        /// </summary>
        DateTime ETA { get; set; }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        long Duration { get; set; }

        /// <summary>
        /// Gets or sets the name of the customer.
        /// </summary>
        string CustomerName { get; set; }

        /// <summary>
        /// Gets or sets the customer address.
        /// </summary>
        string CustomerAddress { get; set; }

        /// <summary>
        /// Gets or sets the customer city.
        /// </summary>
        string CustomerCity { get; set; }

        /// <summary>
        /// Gets or sets the customer state province.
        /// </summary>
        string CustomerStateProvince { get; set; }

        /// <summary>
        /// Gets or sets the customer country.
        /// </summary>
        string CustomerCountry { get; set; }

        /// <summary>
        /// Gets or sets the customer postal code.
        /// </summary>
        string CustomerPostalCode { get; set; }

        /// <summary>
        /// Gets or sets the customer location number.
        /// </summary>
        string CustomerLocationNumber { get; set; }

        /// <summary>
        /// Gets or sets the work description.
        /// </summary>
        string WorkDescription { get; set; }

        /// <summary>
        /// Gets or sets the customer signature.
        /// </summary>
        byte[] CustomerSignature { get; set; }

        /// <summary>
        /// Gets or sets the technician signature.
        /// </summary>
        byte[] TechnicianSignature { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [created locally].
        /// </summary>
        bool CreatedLocally { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is in final status.
        /// </summary>
        bool IsInFinalStatus { get; set; }

        /// <summary>
        /// Gets or sets the cover page text.
        /// </summary>
        string CoverPageXml { get; set; }

        /// <summary>
        /// Gets or sets the email XML.
        /// </summary>
        string EmailXml { get; set; }

        /// <summary>
        /// Gets or sets the last update date.
        /// </summary>
        DateTime? LastUpdateDate { get; set; }

        /// <summary>
        /// Gets or sets the csa date.
        /// </summary>
        DateTime? CsaDate { get; set; }

        /// <summary>
        /// Gets or sets the AssignmentIObjects XML.
        /// </summary>
        string AssignmentIObjects { get; set; }

        /// <summary>
        /// Gets or sets the CSAIObjects XML.
        /// </summary>
        string CSAIObjects { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an AssignmentAttachment object implements.
    /// </summary>
    public interface IAssignmentAttachment : IEntity<IAssignmentAttachment>
    {
        /// <summary>
        /// Gets or sets the assignment.
        /// </summary>
        IAssignment Assignment { get; set; }

        /// <summary>
        /// Gets or sets the file size.
        /// </summary>
        double FileSize { get; set; }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the name of the originating system.
        /// </summary>
        string SystemName { get; set; }

        /// <summary>
        /// Gets or sets the assignment attachment type.
        /// </summary>
        IAssignmentAttachmentType AssignmentAttachmentType { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an AssignmentAttachmentType object implements.
    /// </summary>
    public interface IAssignmentAttachmentType : IEntity<IAssignmentAttachmentType>
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        string Source { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an AssignmentAttachmentTypeLocalization object implements.
    /// </summary>
    public interface IAssignmentAttachmentTypeLocalization : ILocalization, IEntity<IAssignmentAttachmentTypeLocalization>
    {
        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        string Source { get; set; }

        /// <summary>
        /// Gets or sets the assignment attachment type.
        /// </summary>
        IAssignmentAttachmentType AssignmentAttachmentType { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an AssignmentStatus object implements.
    /// </summary>
    public interface IAssignmentStatus : IEntity<IAssignmentStatus>
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an AssignmentSubStatus object implements.
    /// </summary>
    public interface IAssignmentSubStatus : IEntity<IAssignmentSubStatus>
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an AssignmentType object implements.
    /// </summary>
    public interface IAssignmentType : IEntity<IAssignmentType>
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an AssignmentTypeLocalization object implements.
    /// </summary>
    public interface IAssignmentTypeLocalization : ILocalization, IEntity<IAssignmentTypeLocalization>
    {
        /// <summary>
        /// Gets or sets the assignment type.
        /// </summary>
        IAssignmentType AssignmentType { get; set; }
    }
}
