/*
 * Declares a service sub-status: its name, SAPZCode, an integer priority, and the IsServiced and
 * IsCompleted flags.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceSubStatus entity.
    /// </summary>
    public interface IServiceSubStatus : IEntity, IEntity<IServiceSubStatus>
    {
        bool IsServiced { get; set; }
        bool IsCompleted { get; set; }
        string SAPZCode { get; set; }
        int Priority { get; set; }
        string Name { get; set; }
    }
}
