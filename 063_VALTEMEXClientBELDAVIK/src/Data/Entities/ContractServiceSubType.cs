/*
 * Entity for a contract service subtype, holding a code, a description and an item category. It
 * also links to the objects listed under it and to the service plan it belongs to, and inherits
 * its long Id from DataEntityBase.
 */
#region Using Statements
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContractServiceSubType : DataEntityBase<IContractServiceSubType>, IContractServiceSubType
    {
        public virtual string SSTCode { get; set; }
        public virtual string Description { get; set; }
        public virtual string ItemCategory { get; set; }
        public virtual IList<IContractServiceIObject> IObjects { get; set; }
        public virtual IContractServicePlan ServicePlan { get; set; }
    }
}
