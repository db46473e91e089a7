/*
 * Declares a service hierarchy entry for a model type: its SAP id, division, service business
 * unit, a Description and a Level3Description.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceHierarchy entity.
    /// </summary>
    public interface IServiceHierarchy : IEntity, IEntity<IServiceHierarchy>
    {
        IModelType ModelType { get; set; }
        String SapId { get; set; }
        String Division { get; set; }
        String ServiceBusinessUnit { get; set; }
        String Description { get; set; }
        String Level3Description { get; set; }
    }
}
