/*
 * Contract for a validatable sales lead type with a code, a description and a Custom flag.
 */
using System;
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface ISalesLeadType : IEntity<ISalesLeadType>, IValidate
    {
        string Code { get; set;}
        string Description { get; set;}
        Boolean Custom { get; set;}
    }
}
