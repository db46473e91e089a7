/*
 * Defines an instrument type by code and description. ModelTypeInstrument refers to it, and
 * InstrumentTypeLocalization translates its description.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class InstrumentType : DataEntityBase<IInstrumentType>, IInstrumentType
    {
        public virtual string Code { get; set; }
        public virtual string Description { get; set; }
    }

}
