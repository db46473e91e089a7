/*
 * A code-and-description shipping method lookup that ISparePartsOrder references through its
 * ShippingMethod property.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface IShippingMethod : IEntity<IShippingMethod>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
