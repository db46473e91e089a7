namespace BELDAVIK.Customers.Legacy.Features.Edit
{
    using BELDAVIK.WPF.Core.Common;

    /// <summary>
    /// Interaction logic for CustomerView.xaml
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    public partial class CustomerView : DSMWPFWindowBase
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerView"/> class.
        /// </summary>
        public CustomerView()
        {
            // Builds the edit window from its markup; no other logic lives here.
            InitializeComponent();
        }
        #endregion
    }
}
