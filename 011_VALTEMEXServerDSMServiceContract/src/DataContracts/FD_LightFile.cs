/*
 * A reduced file reference holding only the name and server id, two of the many values FD_File
 * carries.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable, DataContract]
    public class FD_LightFile
    {
        [DataMember]
        public string FileName
        {
            get;
            set;
        }

        [DataMember]
        public long ServerId
        {
            get;
            set;
        }
    }
}
