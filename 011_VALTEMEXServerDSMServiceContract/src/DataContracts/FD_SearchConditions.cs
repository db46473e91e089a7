/*
 * Search criteria for repository files, with one virtual member per filter.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts {
    [DataContract]
    public class FD_SearchConditions {
        [DataMember]
        public virtual string Division {
            get;
            set;
        }

        [DataMember]
        public virtual string FileType {
            get;
            set;
        }

        [DataMember]
        public virtual string FreeTextPhrase {
            get;
            set;
        }

        [DataMember]
        public virtual string Model {
            get;
            set;
        }

        /// <summary>
        /// Together with ModifiedOnStart this gives a date window; either end may be null, and
        /// nothing here checks that the start comes before the end.
        /// </summary>
        [DataMember]
        public virtual DateTime? ModifiedOnEnd {
            get;
            set;
        }

        [DataMember]
        public virtual DateTime? ModifiedOnStart {
            get;
            set;
        }

        /// <summary>
        /// A plain int, so it is 0 when not set, unlike the string and date criteria, which can be
        /// null.
        /// </summary>
        [DataMember]
        public virtual int ResultsHit {
            get;
            set;
        }

        [DataMember]
        public virtual string SBU {
            get;
            set;
        }

        [DataMember]
        public virtual string ServiceType {
            get;
            set;
        }

        [DataMember]
        public virtual string TechnicianNumber {
            get;
            set;
        }
    }
}
