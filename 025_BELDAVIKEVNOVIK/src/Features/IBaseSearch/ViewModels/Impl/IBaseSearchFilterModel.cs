/*
 * Holds the search fields and the customer-or-device mode for the IBase search. It raises
 * FilterRequested when the user asks to filter, and turns its fields into a FilterDto for the
 * query. The selector listens to FilterRequested and reads GetFilter during each search. It also
 * drives IsReadOnly, which is copied to every field.
 */
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Common;
using BELDAVIK.WPF.Core.Prop;
using DSMUtilities;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Windows.Input;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl
{
    public class IBaseSearchFilterModel
    {
        public ViewModelProperty<string> CustomerName { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> CustomerId { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> SerialNumber { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> AssestNumber { get; } = new ViewModelProperty<string>();

        public ViewModelProperty<bool> IsReadOnly { get; } = new ViewModelProperty<bool>();

        /// <summary>
        /// Starts in customer mode. The view model can switch it through SetCustomerFilter.
        /// </summary>
        public bool IsCustomerSearch { get; set; } = true;

        public IBaseSearchFilterModel()
        {
            // Every change of IsReadOnly is copied to each of the four fields.
            IsReadOnly.AfterChange += (object sender, EventArgs args) =>
            {
                CustomerName.IsReadonly = IsReadOnly;
                CustomerId.IsReadonly = IsReadOnly;
                SerialNumber.IsReadonly = IsReadOnly;
                AssestNumber.IsReadonly = IsReadOnly;
            };
        }

        public string SearchPopupHeader => TranslationDictionary.GetText(IsCustomerSearch ? "IBASESEARCH_SearchForAssignment" : "IBASESEARCH_SearchForDevice");

        /// <summary>
        /// Enabled only while IsValid holds. It raises FilterRequested, and the selector answers
        /// that by searching page 1.
        /// </summary>
        public ICommand FilterCommand => _filterCommand ?? (_filterCommand = new RelayCommand(() => FilterRequested?.Invoke(this, EventArgs.Empty), () => IsValid));

        /// <summary>
        /// At least one field must be non-empty. A filter with only a serial number is valid, and
        /// whitespace also counts as non-empty.
        /// </summary>
        public bool IsValid => !string.IsNullOrEmpty(CustomerName) || !string.IsNullOrEmpty(CustomerId) || !string.IsNullOrEmpty(SerialNumber) || !string.IsNullOrEmpty(AssestNumber);

        public event EventHandler FilterRequested;

        /// <summary>
        /// Throws when every field is empty. The selector checks IsValid through CanSearch before
        /// it calls this.
        /// </summary>
        public FilterDto GetFilter()
        {
            if (!IsValid)
            {
                throw new InvalidOperationException("Model is invalid");
            }

            return new FilterDto
            {
                AssestNumber = AssestNumber,
                CustomerId = CustomerId,
                SerialNumber = SerialNumber,
                CustomerName = CustomerName,
                IsCustomerSearch =  IsCustomerSearch
            };
        }

        private ICommand _filterCommand;
    }
}
