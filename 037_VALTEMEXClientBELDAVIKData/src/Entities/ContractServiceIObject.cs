/*
 * Persisted entity that links a contract service to one object through its iObjectId and serial
 * number, along with an insurance indicator and a line item id.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    public class ContractServiceIObject : DataEntityBase<IContractServiceIObject>, IContractServiceIObject
    {
        public virtual string iObjectId { get; set; }

        public virtual string SerialNumber { get; set; }

        public virtual string InsuranceIndicator { get; set; }

        public virtual string LineItemId { get; set; }

        /// <summary>
        /// Points to the service sub type this object is covered under.
        /// </summary>
        public virtual IContractServiceSubType ServiceSubType { get; set; }
    }
}
