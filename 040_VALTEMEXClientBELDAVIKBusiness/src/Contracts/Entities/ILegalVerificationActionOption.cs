/*
 * Declares a cacheable option that belongs to one ILegalVerificationAction. It holds a name, a
 * description, a data type given as a string, and a required flag.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    public interface ILegalVerificationActionOption : IEntity<ILegalVerificationActionOption>, ICacheable
    {
        ILegalVerificationAction LegalVerificationAction
        {
            get; set;
        }

        string Name
        {
            get; set;
        }

        string Description
        {
            get; set;
        }

        string DataType
        {
            get; set;
        }

        bool Required
        {
            get; set;
        }

        /// <summary>
        /// This is a nullable int, so an option can have no default value parameter.
        /// </summary>
        System.Nullable<int> DefaultValueParameter
        {
            get; set;
        }
    }
}
