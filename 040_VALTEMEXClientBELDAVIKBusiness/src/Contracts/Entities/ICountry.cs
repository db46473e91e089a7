/*
 * Business contract for a country, carrying LocalizedDescription as its own settable field beside
 * Code and Description.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the Country entity.
    /// </summary>
    public interface ICountry : IEntity<ICountry>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
        string LocalizedDescription { get; set; }
    }
}
