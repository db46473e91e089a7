/*
 * A territory record that pairs a service territory string with a service provider string.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Core;

    #endregion

    public interface ITerritory : IEntity<ITerritory>
    {
        #region Properties...

        string ServiceTerritory { get; set; }

        string ServiceProvider { get; set; }

        #endregion Properties...
    }
}
