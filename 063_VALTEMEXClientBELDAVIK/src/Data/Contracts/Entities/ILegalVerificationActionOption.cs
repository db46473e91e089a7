/*
 * Declares one option of a legal verification action, with a data type string, a required flag and
 * an optional integer default value parameter.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ILegalVerificationActionOption : IEntity, IEntity<ILegalVerificationActionOption>
    {
        ILegalVerificationAction LegalVerificationAction { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        string DataType { get; set; }
        bool Required { get; set; }
        int? DefaultValueParameter { get; set; }
    }
}
