/*
 * Holds a break-fix component code with its description. Per-language descriptions are kept in
 * BreakFixComponentLocalization, which points back here.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class BreakFixComponent : DataEntityBase<IBreakFixComponent>, IBreakFixComponent
    {
        public virtual string Code { get; set; }
        public virtual string Description { get; set; }
    }

}
