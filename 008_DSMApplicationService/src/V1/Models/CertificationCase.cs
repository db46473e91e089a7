using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Principal;
using VALTEMEX.Client.BELDAVIK.Business;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Processes;
using VALTEMEX.Core;
using DSMApplication.Service.V1.Models;
using VALTEMEX.Service.Proxy;

namespace DSMApplication.Service.V1.Models
{
    using global::DSMUtilities;


    /// <summary>
    /// Data for a Certification
    /// </summary>
    [DataContract]
    public class CertificationCase
    {


        [DataMember]
        public long Id { get; set; }

        /// <summary>
        /// Nullable int, so a case can be sent without a server id.
        /// </summary>
        [DataMember]
        public int? ServerId { get; set; }

        /// <summary>
        /// string for CaseNumber
        /// </summary>
        [DataMember]
        public string CaseNumber { get; set; }

        /// <summary>
        /// Copied as is. Deleted cases are not filtered out here.
        /// </summary>
        [DataMember]
        public bool IsDeleted { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }

        /// <summary>
        /// Gets or sets the list of Equipment
        /// </summary>
        [DataMember]
        public List<Equipment> EquiupmentList { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificationCase"/> class.
        /// </summary>
        public CertificationCase()
        {

            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificationCase"/> class.
        /// </summary>
        /// <param name="certificationCase"></param>
        public CertificationCase(ICertificationCase certificationCase)
        {
            // A null source leaves every member at its default, including a null EquiupmentList.
            if (certificationCase == null)
                return;

            // EntityId must be non-null on the source or this throws.
            Id = certificationCase.EntityId.Id;
            ServerId = certificationCase.ServerId;
            CaseNumber = certificationCase.CaseNumber;
            IsDeleted = certificationCase.IsDeleted;
            IsDefault = certificationCase.IsDefault;

            // For any non-null source the list is created. Callers get an empty list, not null,
            // when the source has no equipment.
            EquiupmentList = new List<Equipment>();
            if (certificationCase.Equipments != null)
            {
                // Each source equipment is wrapped in its own Equipment contract object, in source
                // order.
                EquiupmentList.AddRange(certificationCase.Equipments.Select(x => new Equipment(x)));
            }
        }
    }
}
