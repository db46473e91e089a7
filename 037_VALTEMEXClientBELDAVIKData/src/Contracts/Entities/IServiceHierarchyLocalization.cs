using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceHierarchyLocalization entity, written from the members of Data/Entities/ServiceHierarchyLocalization.cs.
    /// </summary>
    public interface IServiceHierarchyLocalization : ILocalization, IEntity, IEntity<IServiceHierarchyLocalization>
    {
        IServiceHierarchy ServiceHierarchy { get; set; }
    }
}
