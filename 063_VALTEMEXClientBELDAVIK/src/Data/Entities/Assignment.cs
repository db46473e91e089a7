/*
 * Models an assignment as a data entity: identifiers, raw XML payloads, status and type
 * references, customer address fields, signatures and flags. Every property is an independent
 * auto-property. Nothing here keeps the XML strings consistent with the separate customer fields,
 * IsInFinalStatus or the status reference.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;
using System;

using VALTEMEX.Client.BELDAVIK.Data.Entities.Base;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Database;
using VALTEMEX.Data.Core.DependencyInjection;
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Data.Core.Model;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Assignment : DataEntityBase<IAssignment>, IAssignment
    {
        public virtual string CSAAssignmentIdentifier { get; set; }
        public virtual string CSAServiceOrderIdentifier { get; set; }
        public virtual string AssignmentXml { get; set; }
        public virtual string CSAXml { get; set; }
        public virtual string EmailXml { get; set; }
        public virtual IAssignmentStatus AssignmentStatus { get; set; }
        public virtual IAssignmentType AssignmentType { get; set; }
        /// <summary>
        /// Non-nullable, so an assignment whose ETA was never set reports DateTime.MinValue rather
        /// than null.
        /// </summary>
        public virtual DateTime ETA { get; set; }
        /// <summary>
        /// Duration is a whole number, and this class fixes no unit for it.
        /// </summary>
        public virtual long Duration { get; set; }
        public virtual string CustomerName { get; set; }
        public virtual string CustomerAddress { get; set; }
        public virtual string CustomerCity { get; set; }
        public virtual string CustomerStateProvince { get; set; }
        public virtual string CustomerCountry { get; set; }
        public virtual string CustomerLocationNumber { get; set; }
        public virtual string CustomerPostalCode { get; set; }
        public virtual string WorkDescription { get; set; }
        /// <summary>
        /// Signatures are raw bytes, and either array stays null until it is assigned.
        /// </summary>
        public virtual byte[] CustomerSignature { get; set; }
        public virtual byte[] TechnicianSignature { get; set; }
        public virtual bool CreatedLocally { get; set; }
        public virtual bool IsInFinalStatus { get; set; }
        public virtual string CoverPageXml { get; set; }
        /// <summary>
        /// Unlike ETA, these two dates are nullable, so either can be absent.
        /// </summary>
        public virtual DateTime? LastUpdateDate { get; set; }
        public virtual DateTime? CsaDate { get; set; }
        public virtual string AssignmentIObjects { get; set; }
        public virtual string CSAIObjects { get; set; }
    }

}
