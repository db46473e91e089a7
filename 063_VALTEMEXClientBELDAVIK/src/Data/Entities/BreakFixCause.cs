/*
 * Holds a break-fix cause code and its description. BreakFixCauseLocalization supplies that
 * description per language.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class BreakFixCause : DataEntityBase<IBreakFixCause>, IBreakFixCause
    {
        public virtual string Code { get; set; }
        public virtual string Description { get; set; }
    }

}
