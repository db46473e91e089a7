/*
 * Holds a country code and its description as a plain data entity with two settable strings.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Country : DataEntityBase<ICountry>, ICountry
    {
        public virtual string Code { get; set; }
        public virtual string Description { get; set; }
    }

}
