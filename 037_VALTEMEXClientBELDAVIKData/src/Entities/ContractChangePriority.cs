/*
 * Persisted lookup entry for contract change priorities, holding a code and a default description.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContractChangePriority : DataEntityBase<IContractChangePriority>, IContractChangePriority
    {
        public virtual String Code { get; set; }

        public virtual String Description { get; set; }
    }
}
