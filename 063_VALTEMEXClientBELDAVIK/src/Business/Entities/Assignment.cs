/*
 * Carries one service assignment as a plain data object: identifiers, several XML payloads, status
 * and type references, schedule values, customer address fields, two signature byte arrays and a
 * list of attachments. Every member is an auto-property with no logic, so nothing is checked or
 * defaulted here, and Attachments stays null until a caller assigns a list.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.AppServices;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core.ServiceAssignmentSerialization;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class Assignment : EntityBase<IAssignment>, IAssignment
    {
        /// <summary>
        /// Always valid, so no property, not even the identifiers, is checked before the entity is
        /// accepted.
        /// </summary>
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true,
            };
        }

        #region IAssignment Members

        public string CSAAssignmentIdentifier { get; set; }

        public string CSAServiceOrderIdentifier { get; set; }

        public string AssignmentXml { get; set; }

        public string CSAXml { get; set; }

        public string EmailXml { get; set; }

        public IAssignmentStatus AssignmentStatus { get; set; }

        public IAssignmentType AssignmentType { get; set; }

        /// <summary>
        /// Non-nullable, unlike LastUpdateDate and CsaDate, so an unset ETA reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime ETA { get; set; }

        public long Duration { get; set; }

        public string CustomerName { get; set; }

        public string CustomerAddress { get; set; }

        public string CustomerCity { get; set; }

        public string CustomerStateProvince { get; set; }

        public string CustomerCountry { get; set; }

        public string CustomerPostalCode { get; set; }

        public string WorkDescription { get; set; }

        /// <summary>
        /// Raw bytes with no format enforced here; the value is null until a signature is assigned.
        /// </summary>
        public byte[] CustomerSignature { get; set; }

        public byte[] TechnicianSignature { get; set; }

        public bool CreatedLocally { get; set; }

        public bool IsInFinalStatus { get; set; }

        public CoverPage CoverPage { get; set; }

        public DateTime? LastUpdateDate { get; set; }

        public DateTime? CsaDate { get; set; }

        public IList<IAssignmentAttachment> Attachments { get; set; }
        
        public string CustomerLocationNumber { get; set; }

        public string AssignmentIObjects { get; set; }
        public string CSAIObjects { get; set; }
        #endregion
    }
}
