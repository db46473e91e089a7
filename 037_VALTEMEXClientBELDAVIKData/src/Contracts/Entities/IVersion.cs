using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the Version entity.
    /// </summary>
    public interface IVersion : IEntity, IEntity<IVersion>
    {
        string Name { get; set; }
    }
}
