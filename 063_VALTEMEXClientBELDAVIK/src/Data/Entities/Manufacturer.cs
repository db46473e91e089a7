/*
 * Manufacturer entity with a name, an optional server id, a status reference and an approval flag
 * that defaults to false.
 */
#region Using Statements

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Manufacturer : DataEntityBase<IManufacturer>, IManufacturer
    {
        public virtual string Name { get; set; }
        public virtual long? ServerId { get; set; }
        public virtual IStatus Status { get; set; }
        public virtual bool Approved { get; set; }
    }
}
