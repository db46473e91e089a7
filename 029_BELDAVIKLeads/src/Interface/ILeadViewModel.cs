using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace BELDAVIK.Leads.Interface
{
    /// <summary>
    /// Shared view of a lead screen: contact name, selected tab, saved state and the underlying
    /// sales lead.
    /// </summary>
    public interface ILeadViewModel
    {
        /// <summary>
        /// Gets the name of the contact.
        /// </summary>
        /// <value>
        /// The name of the contact.
        /// </value>
        string ContactName { get; }

        /// <summary>
        /// Gets or sets the index of the selected tab.
        /// </summary>
        /// <value>
        /// The index of the selected tab.
        /// </value>
        int SelectedTabIndex { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is saved.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is saved; otherwise, <c>false</c>.
        /// </value>
        bool IsSaved { get; }

        /// <summary>
        /// Gets the sales lead.
        /// </summary>
        /// <value>
        /// The sales lead.
        /// </value>
        ISalesLead SalesLead { get; }
    }
}
