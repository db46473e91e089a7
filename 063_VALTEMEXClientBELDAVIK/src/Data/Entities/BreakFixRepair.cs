/*
 * Holds a break-fix repair code and its description. Translated descriptions are kept in
 * BreakFixRepairLocalization entries that reference it.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class BreakFixRepair : DataEntityBase<IBreakFixRepair>, IBreakFixRepair
    {
        public virtual string Code { get; set; }
        public virtual string Description { get; set; }
    }

}
