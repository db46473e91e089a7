/*
 * Contract for a validatable attachment holding a file name and raw byte content, with a reference
 * back to the sales lead it belongs to.
 */
using System;
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface ISalesLeadAttachment : IEntity<ISalesLeadAttachment>, IValidate
    {
        string FileName { get; set; }
        Byte[] FileContent { get; set; }
        ISalesLead SalesLead { get; set; }
    }
}
