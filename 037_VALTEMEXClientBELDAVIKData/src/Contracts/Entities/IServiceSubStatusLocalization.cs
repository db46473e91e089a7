using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceSubStatusLocalization entity.
    /// </summary>
    public interface IServiceSubStatusLocalization : ILocalization, IEntity, IEntity<IServiceSubStatusLocalization>
    {
        IServiceSubStatus ServiceSubStatus { get; set; }
    }
}
