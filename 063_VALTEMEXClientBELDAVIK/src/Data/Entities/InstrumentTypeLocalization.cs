/*
 * Holds one instrument type's description in one language. The type and the language are
 * referenced through settable interface properties that default to null.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class InstrumentTypeLocalization : DataEntityBase<IInstrumentTypeLocalization>, IInstrumentTypeLocalization
    {
        public virtual ILanguage Language { get; set; }
        public virtual string Description { get; set; }
        public virtual IInstrumentType InstrumentType { get; set; }
    }

}
