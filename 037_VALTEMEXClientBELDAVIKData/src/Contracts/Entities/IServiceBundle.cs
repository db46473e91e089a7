using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceBundle entity.
    /// </summary>
    public interface IServiceBundle : IEntity, IEntity<IServiceBundle>
    {
        String Code { get; set; }
        String Description { get; set; }
    }
}
