/*
 * A string key/value entry tied to a service document type and validated through IValidate.
 */
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    [ContractClass(typeof(ServiceDocumentDataContracts))]
    public interface IServiceDocumentData : IEntity<IServiceDocumentData>, IValidate
    {
        /// <summary>
        /// Links the entry to its document type; IServiceDocumentQueue carries the same type.
        /// </summary>
        IServiceDocumentType ServiceDocumentType { set; get; }
        
        string Key { get; set; }

        string Value { set; get; }
    }
}
