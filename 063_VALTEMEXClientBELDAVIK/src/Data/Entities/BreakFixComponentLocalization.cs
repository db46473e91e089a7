/*
 * Gives one break-fix component a description in one language, linking both by interface
 * references. Nothing here prevents two entries for the same component and language.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class BreakFixComponentLocalization : DataEntityBase<IBreakFixComponentLocalization>, IBreakFixComponentLocalization
    {
        public virtual ILanguage Language { get; set; }
        public virtual string Description { get; set; }
        public virtual IBreakFixComponent BreakFixComponent { get; set; }
    }

}
