/*
 * Declares a service assignment with its identifiers, XML payloads, status and type, ETA and
 * duration, customer address fields, signatures and attachments. The CoverPage type comes from the
 * ServiceAssignmentSerialization namespace.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Business.Core;
using VALTEMEX.Core.ServiceAssignmentSerialization;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the Assignment entity.
    /// </summary>
    public interface IAssignment : IEntity<IAssignment>, IValidate
    {
        string CSAAssignmentIdentifier { get; set; }
        string CSAServiceOrderIdentifier { get; set; }
        string AssignmentXml { get; set; }
        string CSAXml { get; set; }
        string EmailXml { get; set; }
        IAssignmentStatus AssignmentStatus { get; set; }
        IAssignmentType AssignmentType { get; set; }
        DateTime ETA { get; set; }
        long Duration { get; set; }
        string CustomerName { get; set; }
        string CustomerAddress { get; set; }
        string CustomerCity { get; set; }
        string CustomerStateProvince { get; set; }
        string CustomerCountry { get; set; }
        string CustomerPostalCode { get; set; }
        string WorkDescription { get; set; }
        /// <summary>
        /// Both signatures are held as raw bytes, and this contract fixes no format for them.
        /// </summary>
        byte[] CustomerSignature { get; set; }
        byte[] TechnicianSignature { get; set; }
        bool CreatedLocally { get; set; }
        bool IsInFinalStatus { get; set; }
        CoverPage CoverPage { get; set; }
        /// <summary>
        /// LastUpdateDate and CsaDate are nullable, unlike ETA, so either may be absent.
        /// </summary>
        DateTime? LastUpdateDate { get; set; }
        DateTime? CsaDate { get; set; }
        /// <summary>
        /// Each attachment refers back to its assignment through IAssignmentAttachment.Assignment.
        /// </summary>
        IList<IAssignmentAttachment> Attachments { get; set; }
        string CustomerLocationNumber { get; set; }
        string AssignmentIObjects { get; set; }
        string CSAIObjects { get; set; }
    }
}
