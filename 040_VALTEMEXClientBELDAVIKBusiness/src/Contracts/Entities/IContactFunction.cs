using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the ContactFunction entity.
    /// </summary>
    public interface IContactFunction : IEntity<IContactFunction>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
