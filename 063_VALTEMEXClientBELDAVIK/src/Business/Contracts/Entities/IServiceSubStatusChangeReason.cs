/*
 * A validatable reason for changing a service sub-status, identified by a code string and carrying
 * a description.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface IServiceSubStatusChangeReason : IEntity<IServiceSubStatusChangeReason>, IValidate
    {
        string Code { get; set; }

        string Description { get; set; }
    }
}
