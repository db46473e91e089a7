/*
 * Contract for a cacheable option that belongs to a legal verification action. It is described by
 * a name, a description and a data type held as a string, with a flag for whether it is required
 * and an optional integer default value parameter.
 */
using System;
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface ILegalVerificationActionOption : IEntity<ILegalVerificationActionOption>, ICacheable
    {
        // LegalVerificationAction
        ILegalVerificationAction LegalVerificationAction { get; set;}

        // Name
        string Name { get; set;}

        // Description
        string Description { get; set;}

        // DataType
        string DataType { get; set;}

        // Required
        bool Required { get; set;}

        // DefaultValueParameter
        Nullable<int> DefaultValueParameter { get; set;}
    }
}
