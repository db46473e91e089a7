/*
 * Assignment entity holding CSA identifiers for the assignment and the service order, several XML
 * payloads, status and type references, ETA and duration, and its own copy of the customer's name
 * and address. It also holds signature bytes and flags for local creation and final status.
 */
using VALTEMEX.Core;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IAssignment : IEntity, IEntity<IAssignment>
    {
        string CSAAssignmentIdentifier { get; set; }
        string CSAServiceOrderIdentifier { get; set; }
        string AssignmentXml { get; set; }
        string CSAXml { get; set; }
        IAssignmentStatus AssignmentStatus { get; set; }
        IAssignmentType AssignmentType { get; set; }
        /// <summary>
        /// ETA is a non-nullable DateTime, unlike LastUpdateDate and CsaDate, so it always holds a
        /// value.
        /// </summary>
        DateTime ETA { get; set; }
        long Duration { get; set; }
        string CustomerName { get; set; }
        string CustomerAddress { get; set; }
        string CustomerCity { get; set; }
        string CustomerStateProvince { get; set; }
        string CustomerCountry { get; set; }
        string CustomerPostalCode { get; set; }
        string CustomerLocationNumber { get; set; }
        string WorkDescription { get; set; }
        /// <summary>
        /// Both signatures are raw byte arrays, and the contract sets no format for them.
        /// </summary>
        byte[] CustomerSignature { get; set; }
        byte[] TechnicianSignature { get; set; }
        bool CreatedLocally { get; set; }
        bool IsInFinalStatus { get; set; }
        string CoverPageXml { get; set; }
        string EmailXml { get; set; }
        DateTime? LastUpdateDate { get; set; }
        DateTime? CsaDate { get; set; }
        /// <summary>
        /// AssignmentIObjects and CSAIObjects are plain strings, not lists of entities.
        /// </summary>
        string AssignmentIObjects { get; set; }
        string CSAIObjects { get; set; }
    }
}
