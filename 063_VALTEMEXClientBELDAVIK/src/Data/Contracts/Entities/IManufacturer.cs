/*
 * Declares a named manufacturer with an optional server id, a status and an approved flag.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IManufacturer : IEntity, IEntity<IManufacturer>
    {
        string Name { get; set; }
        long? ServerId { get; set; }
        IStatus Status { get; set; }
        bool Approved { get; set; }
    }
}
