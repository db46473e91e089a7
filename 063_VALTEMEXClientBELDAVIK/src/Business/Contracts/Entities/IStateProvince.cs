/*
 * A state or province that belongs to a country, with a code, a description and a separate
 * localized description.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Core;

    #endregion

    public interface IStateProvince : IEntity<IStateProvince>
    {
        #region Properties...

        ICountry Country { get; set; }

        string Code { get; set; }

        string Description { get; set; }

        string LocalizedDescription { get; set; }

        #endregion Properties...
    }
}
