/*
 * Persistent entity for one object under a contract service: object id, serial number, insurance
 * indicator and line item id as strings, plus a service subtype reference.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContractServiceIObject : DataEntityBase<IContractServiceIObject>, IContractServiceIObject
    {
        public virtual string iObjectId { get; set; }
        public virtual string SerialNumber { get; set; }
        public virtual string InsuranceIndicator { get; set; }
        public virtual string LineItemId { get; set; }
        public virtual IContractServiceSubType ServiceSubType { get; set; }
    }
}
