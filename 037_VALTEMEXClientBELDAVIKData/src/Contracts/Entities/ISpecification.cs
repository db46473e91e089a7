/*
 * Declares a device specification: its XML data, certificate and source, an optional server id,
 * and deleted and changed flags.
 */
using System.Xml;
using VALTEMEX.Core;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the Specification entity.
    /// </summary>
    public interface ISpecification : IEntity, IEntity<ISpecification>
    {
        IDevice Device { get; set; }
        long? ServerId { get; set; }
        string Certificate { get; set; }
        string Source { get; set; }
        /// <summary>
        /// Held as a parsed XmlDocument rather than as text.
        /// </summary>
        XmlDocument Data { get; set; }
        bool IsDeleted { get; set; }
        bool DataHasChanged { get; set; }
    }
}
