/*
 * Lets the user pick one customer from the inherited customer list shown in a window. It adds two
 * commands, Select and Cancel. Both close the window and set Saved to say which of them ran.
 */
using System.Windows.Input;
using BELDAVIK.Core.MVVM;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.MVVM;

namespace BELDAVIK.Customers.Features
{
    public class CustomerSelectionViewModel : CustomerListViewModel
    {
        private bool saved;

        public CustomerSelectionViewModel(string customerLocationNumber = null) : base(customerLocationNumber)
        {
            Title = DSMUtilities.Localization.TranslationSupport.GetText("CUSTOMER_SELECTION_TITLE");
            // Select stays disabled until SelectedCustomer is non-null. It sets Saved before
            // closing, so Saved already reads true when the window goes.
            Select = new Command(() =>
            {
                Saved = true;
                WPFWindowManager.Instance.CloseWindow(this);
            }, () => SelectedCustomer != null);
            Cancel = new Command(() =>
            {
                Saved = false;
                WPFWindowManager.Instance.CloseWindow(this);
            });

        }

        public ICommand Select { get; }
        public ICommand Cancel { get; }

        public bool Saved
        {
            get { return saved; }
            set
            {
                if (Equals(saved, value)) return;
                saved = value;
                OnPropertyChanged();
            }
        }

    }
}
