using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the AccountingIndicator entity.
    /// </summary>
    public interface IAccountingIndicator : IEntity<IAccountingIndicator>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
