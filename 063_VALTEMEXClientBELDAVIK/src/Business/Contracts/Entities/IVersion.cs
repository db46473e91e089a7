/*
 * A version record whose Name is a System.Version, not a string.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Core;
    using System;

    #endregion

    public interface IVersion : IEntity<IVersion>
    {
        #region FL02 DSM version number

        Version Name { get; set; }

        #endregion
    }
}
