/*
 * Supplies the list of model type names, read through the model type process proxy.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using System.Collections.Generic;
using System.Linq;
using DSM = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMApplication.Service.V1.Models
{
    [System.Runtime.Serialization.DataContract]
    public class ModelType
    {
        [System.Runtime.Serialization.DataMember]
        public string ModelTypeName { get; set; }

        public static List<string> GetModelTypes()
        {
            // Passes null to GetAllModelTypes and keeps only each type's Name; ModelTypeName is
            // not filled by this method.
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IModelTypeProcess>().Call(x => x.GetAllModelTypes(null)).Select(x => x.Name).ToList();
        }
    }
}
