/*
 * Declares a code-and-description pair entity for genders.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IGender : IEntity, IEntity<IGender>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
