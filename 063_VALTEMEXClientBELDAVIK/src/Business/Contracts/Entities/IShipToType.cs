/*
 * A validatable ship-to type lookup made of a code and its description.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface IShipToType : IEntity<IShipToType>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
