/*
 * Names a contract coverage by code and description. ContractCoverageLocalization entries point
 * back to it for other languages.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContractCoverage : DataEntityBase<IContractCoverage>, IContractCoverage
    {
        public virtual string Code { get; set; }
        public virtual string Description { get; set; }
    }

}
