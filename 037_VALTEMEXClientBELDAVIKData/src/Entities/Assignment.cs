/*
 * Persistent record of a service assignment: identifiers, status and type references, scheduling
 * through ETA and Duration, the customer's site address, the work description and both signatures
 * as raw bytes. Several members keep whole documents as strings (assignment, CSA, email and cover
 * page XML, plus the two IObjects strings) next to the flat columns. The constructor only chains
 * to the base constructor and sets nothing itself. Every property therefore starts at its type
 * default: null for strings, references and arrays, false for flags, 0 for Duration and
 * DateTime.MinValue for ETA.
 */
using System;

using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Assignment
        : DataEntityBase<IAssignment>
        , IAssignment
    {
        #region Properties

        public virtual string CSAAssignmentIdentifier
        {
            get;
            set;
        }

        public virtual string CSAServiceOrderIdentifier
        {
            get;
            set;
        }

        /// <summary>
        /// Raw XML text; nothing in this class parses or validates it, so malformed content is
        /// stored as given.
        /// </summary>
        public virtual string AssignmentXml
        {
            get;
            set;
        }

        public virtual string CSAXml
        {
            get;
            set;
        }

        public virtual string EmailXml
        {
            get;
            set;
        }

        /// <summary>
        /// A reference to a status entity rather than a code string, so the status Code and
        /// Description are read from the linked AssignmentStatus row.
        /// </summary>
        public virtual IAssignmentStatus AssignmentStatus
        {
            get;
            set;
        }

        public virtual IAssignmentType AssignmentType
        {
            get;
            set;
        }

        /// <summary>
        /// Non-nullable, unlike LastUpdateDate and CsaDate below, so an ETA that was never set
        /// reads as DateTime.MinValue rather than null.
        /// </summary>
        public virtual DateTime ETA
        {
            get;
            set;
        }

        /// <summary>
        /// Stored as a long; this class fixes no unit for it.
        /// </summary>
        public virtual long Duration
        {
            get;
            set;
        }

        public virtual string CustomerName
        {
            get;
            set;
        }

        public virtual string CustomerAddress
        {
            get;
            set;
        }

        public virtual string CustomerCity
        {
            get;
            set;
        }

        public virtual string CustomerStateProvince
        {
            get;
            set;
        }

        public virtual string CustomerCountry
        {
            get;
            set;
        }

        public virtual string CustomerLocationNumber
        {
            get;
            set;
        }

        public virtual string CustomerPostalCode
        {
            get;
            set;
        }

        public virtual string WorkDescription
        {
            get;
            set;
        }
        /// <summary>
        /// Signatures are byte arrays that stay null until something is assigned.
        /// </summary>
        public virtual byte[] CustomerSignature
        {
            get;
            set;
        }
        public virtual byte[] TechnicianSignature
        {
            get;
            set;
        }

        #region Hide Not implemented properties or parts of the Complex Property (not possible to hide it with Fluent NHibernate)

        public virtual bool CreatedLocally
        {
            get;
            set;
        }

        public virtual bool IsInFinalStatus
        {
            get;
            set;
        }

        public virtual string CoverPageXml
        {
            get;
            set;
        }
        
		public virtual DateTime? LastUpdateDate
		{
			get;
			set;
		}

		public virtual DateTime? CsaDate
		{
			get;
			set;
		}
        #endregion

        #region PI-306
        /// <summary>
        /// Free strings like the XML members; the class imposes no format on them.
        /// </summary>
        public virtual string AssignmentIObjects
        {
            get;
            set;
        }
        public virtual string CSAIObjects
        {
            get;
            set;
        }
        #endregion


        #endregion

        #region Constructors

        public Assignment()
            : base()
        {
        }

        #endregion
    }
}
