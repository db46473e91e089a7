/*
 * Declares a validatable attachment that holds a file name, the raw file content as a byte array,
 * and a back reference to its ISalesLead.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Sales Lead Attachment interface.
    /// </summary>
    public interface ISalesLeadAttachment : IEntity<ISalesLeadAttachment>, IValidate
    {
        string FileName
        {
            get; set;
        }

        byte[] FileContent
        {
            get; set;
        }

        ISalesLead SalesLead
        {
            get; set;
        }
    }
}
