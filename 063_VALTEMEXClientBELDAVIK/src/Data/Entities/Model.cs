/*
 * Model entity with a name, an optional server id, a manufacturer, product hierarchy text, a
 * material description, a model type, a family and a status. SAPDefined, IsGeneric and Approved
 * are plain flags that default to false. Devices and model weighing configurations point back to a
 * model through IModel.
 */
#region Using Statements

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Model : DataEntityBase<IModel>, IModel
    {
        public virtual string Name { get; set; }
        public virtual long? ServerId { get; set; }
        public virtual IManufacturer Manufacturer { get; set; }
        public virtual string ProductHierarchy { get; set; }
        public virtual string MaterialDescription { get; set; }
        public virtual IModelType ModelType { get; set; }
        public virtual IFamily Family { get; set; }
        public virtual bool SAPDefined { get; set; }
        public virtual IStatus Status { get; set; }
        public virtual bool IsGeneric { get; set; }
        public virtual bool Approved { get; set; }
    }
}
