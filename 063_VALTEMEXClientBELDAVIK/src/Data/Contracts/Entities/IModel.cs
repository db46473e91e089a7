/*
 * Declares a product model: name, optional server id, manufacturer, product hierarchy, material
 * description, model type, family and status, with SAPDefined, generic and approved flags.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IModel : IEntity, IEntity<IModel>
    {
        string Name { get; set; }
        long? ServerId { get; set; }
        IManufacturer Manufacturer { get; set; }
        string ProductHierarchy { get; set; }
        string MaterialDescription { get; set; }
        IModelType ModelType { get; set; }
        IFamily Family { get; set; }
        bool SAPDefined { get; set; }
        IStatus Status { get; set; }
        bool IsGeneric { get; set; }
        bool Approved { get; set; }
    }
}
