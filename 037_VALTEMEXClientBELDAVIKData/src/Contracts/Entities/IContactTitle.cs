/*
 * Contact title lookup entry with a code, display text and a flag marking the title as a suffix.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IContactTitle : IEntity, IEntity<IContactTitle>
    {
        string ContactTitleCode { get; set; }
        string ContactTitleText { get; set; }
        bool IsSuffix { get; set; }
    }
}
