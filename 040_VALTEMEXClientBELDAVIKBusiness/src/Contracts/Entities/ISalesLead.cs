/*
 * Declares a validatable sales lead. It holds an ISalesLeadType, customer name, city, state and
 * postal code, an assignment number, a synchronization flag and a creation date. It also holds
 * details typed as SalesLeadDetails and a list of ISalesLeadAttachment items, each of which points
 * back to a lead.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Business.Core;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Sales lead interface.
    /// </summary>
    public interface ISalesLead : IEntity<ISalesLead>, IValidate
    {
        ISalesLeadType Type
        {
            get; set;
        }

        string CustomerName
        {
            get; set;
        }

        string CustomerCity
        {
            get; set;
        }

        string CustomerState
        {
            get; set;
        }

        string CustomerPostalCode
        {
            get; set;
        }

        string AssignmentNumber
        {
            get; set;
        }

        bool IsSynchronized { get; set; }

        /// <summary>
        /// Gets or sets deserialized object of DetailsJson.
        /// </summary>
        SalesLeadDetails Details
        {
            get; set;
        }

        DateTime CreatedDate
        {
            get; set;
        }

        /// <summary>
        /// This is typed as the concrete List&lt;T&gt; rather than IList&lt;T&gt;, unlike
        /// IDevice.EnvironmentalFactors.
        /// </summary>
        List<ISalesLeadAttachment> Attachments
        {
            get; set;
        }
    }
}
