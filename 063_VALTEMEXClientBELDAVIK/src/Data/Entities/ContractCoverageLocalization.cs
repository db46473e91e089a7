/*
 * Supplies one contract coverage's description in one language. The references to the coverage and
 * the language remain null until they are assigned.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContractCoverageLocalization : DataEntityBase<IContractCoverageLocalization>, IContractCoverageLocalization
    {
        public virtual IContractCoverage ContractCoverage { get; set; }
        public virtual string Description { get; set; }
        public virtual ILanguage Language { get; set; }
    }

}
