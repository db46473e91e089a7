using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceSubTypeLocalization entity.
    /// </summary>
    public interface IServiceSubTypeLocalization : ILocalization, IEntity, IEntity<IServiceSubTypeLocalization>
    {
        IServiceSubType ServiceSubType { get; set; }
    }
}
