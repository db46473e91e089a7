/*
 * Represents a service document type by its system name and display name. The constructor copies
 * both from an entity and leaves them null when given null. Both Get overloads fetch through the
 * document type process: one returns all types, and the other returns one type by system name, or
 * null if none matches. ToString and the implicit string conversion both yield SystemName, so an
 * instance can stand in wherever a system name string is expected.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DSMUtilities;

namespace DSMApplication.Service.V1.Models
{
    [DataContract]
    public class ServiceDocumentType
    {
        [DataMember]
        public string SystemName { get; set; }
        [DataMember]
        public string DisplayName { get; set; }

        internal ServiceDocumentType(IServiceDocumentType documentType)
        {
            if(documentType!=null)
            {
                this.SystemName = documentType.SystemName;
                this.DisplayName = documentType.DisplayName;
            }
        }

        public static implicit operator String(ServiceDocumentType sd)
        {
            return sd.SystemName;
        }

        public override string ToString()
        {
            return this.SystemName;
        }

        internal static List<ServiceDocumentType> Get()
        {
            var helper = Proxy.Current.Factory.CreateProxy<IServiceDocumentTypeProcess>();
            return helper.Call(x => x.GetAllServiceDocumentTypes()).Select(x => new ServiceDocumentType(x)).ToList();
        }

        public static ServiceDocumentType Get(string serviceDocumentType)
        {
            var helper = Proxy.Current.Factory.CreateProxy<IServiceDocumentTypeProcess>();
            var documentType= helper.Call(x => x.GetServiceDocumentTypeBySystemName(serviceDocumentType));
            if (documentType != null)
                return new ServiceDocumentType(documentType);
            return null;
        }
    }
}
