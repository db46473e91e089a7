using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceHierarchyLocalization entity.
    /// </summary>
    public interface IServiceHierarchyLocalization : ILocalization, IEntity, IEntity<IServiceHierarchyLocalization>
    {
        IServiceHierarchy ServiceHierarchy { get; set; }
    }
}
