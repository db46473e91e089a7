/*
 * Data contract that ties a localization, through ILocalization, to the state or province it
 * belongs to.
 */
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the StateProvinceLocalization entity.
    /// </summary>
    public interface IStateProvinceLocalization : ILocalization, IEntity, IEntity<IStateProvinceLocalization>
    {
        IStateProvince StateProvince { get; set; }
    }
}
