/*
 * Declares a validatable code-and-description pair with the same shape as ISalesLeadType, but
 * without its Custom flag.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Sales lead service type interface.
    /// </summary>
    public interface ISalesLeadServiceType : IEntity<ISalesLeadServiceType>, IValidate
    {
        string Code
        {
            get; set;
        }

        string Description
        {
            get; set;
        }
    }
}
