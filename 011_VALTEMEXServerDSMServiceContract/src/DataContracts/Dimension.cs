/*
 * Three double measurements of an object, used by Equipment for both its actual and nominal size;
 * each is 0 when not set, and no unit travels with them.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable, DataContract]
    public class Dimension
    {
        [DataMember]
        public double Height
        {
            get;
            set;
        }

        [DataMember]
        public double Length
        {
            get;
            set;
        }

        [DataMember]
        public double Width
        {
            get;
            set;
        }
    }
}
