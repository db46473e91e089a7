/*
 * Declares a contact title with a code, its text, and an IsSuffix flag.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the ContactTitle entity.
    /// </summary>
    public interface IContactTitle : IEntity<IContactTitle>, IValidate
    {
        string ContactTitleCode { get; set; }
        string ContactTitleText { get; set; }
        bool IsSuffix { get; set; }
    }
}
