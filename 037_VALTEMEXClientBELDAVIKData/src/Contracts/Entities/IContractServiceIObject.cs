/*
 * Object covered by a contract service sub-type, identified by iObjectId and serial number, with
 * an insurance indicator and a line item id.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IContractServiceIObject : IEntity, IEntity<IContractServiceIObject>
    {
        string iObjectId { get; set; }
        string SerialNumber { get; set; }
        string InsuranceIndicator { get; set; }
        string LineItemId { get; set;  }
        IContractServiceSubType ServiceSubType { get; set; }
    }
}
