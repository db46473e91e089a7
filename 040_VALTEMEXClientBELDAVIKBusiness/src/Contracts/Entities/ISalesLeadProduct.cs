/*
 * Declares a validatable sales lead product record made of three plain strings: a code, a division
 * and a description.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Sales lead product interface.
    /// </summary>
    public interface ISalesLeadProduct : IEntity<ISalesLeadProduct>, IValidate
    {
        string Code
        {
            get; set;
        }

        string Division
        {
            get; set;
        }

        string Description
        {
            get; set;
        }
    }
}
