using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceBundleLocalization entity.
    /// </summary>
    public interface IServiceBundleLocalization : ILocalization, IEntity, IEntity<IServiceBundleLocalization>
    {
        IServiceBundle ServiceBundle { get; set; }
    }
}
