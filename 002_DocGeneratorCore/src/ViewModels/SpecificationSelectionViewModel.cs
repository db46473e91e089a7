/*
 * Lets the user pick a specification for one device. The clear command empties the selection and,
 * on its first use only, fetches the device's specifications from the service with the
 * certificate, keeping those that have a report type. Running the selected command with an item
 * chosen copies its data into SelectedSpecification and raises SpecificationSelectedEvent, so
 * listeners read the result from that property.
 */
namespace DocGenerator.Core.ViewModels
{
    #region Using Statements

    using DocGenerator.Core.Model;
    using DocGenerator.Core.Service.ArmService;
    using DocGenerator.Core.ViewModels.Templates;
    using VALTEMEX.Core;
    using BELDAVIK.Core.Extensions;
    using VALTEMEX.WPF.Core;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    #endregion

    public class SpecificationSelectionViewModel : ValidatedBaseViewModel
    {
        private DocGeneratorSpecification _selectedSpecItem;
        /// <summary>
        /// Becomes true after the first load attempt, even when the service returns nothing, so
        /// later clears only reset the selection.
        /// </summary>
        private bool loaded = false;
        public ObservableCollection<DocGeneratorSpecification> SpecItems { get; set; } = new ObservableCollection<DocGeneratorSpecification>();

        public SpecificationSelectionViewModel(long deviceId, string certificate)
        {
            DeviceId = deviceId;
            Certificate = certificate;
        }

        public ICommand ClearSelectedSpecfication
        {
            get { return new DelegateCommand(LoadSpecificationRecords); }
        }

        private void LoadSpecificationRecords()
        {
            SelectedSpecItem = null;
            if (!loaded)
            {
                // Items with a null, empty or whitespace ReportType are dropped before each
                // remaining record is wrapped.
                var asp = ServiceClient.GetArmServiceClient().Service.GetDocGeneratorSpecifications(Certificate, DeviceId)
                    .Where(h => !string.IsNullOrWhiteSpace(h.ReportType)).Select(y => new DocGeneratorSpecification(y));
                if (asp.Any())
                {
                    SpecItems.AddRange(asp);
                }
            }

            loaded = true;
        }

        public string Certificate { get; set; }

        public long DeviceId { get; private set; }

        public bool IsSpecItemSelected
        {
            get { return this.SelectedSpecItem != default(DocGeneratorSpecification); }
        }

        public DocGeneratorSpecification SelectedSpecItem
        {
            get { return this._selectedSpecItem; }
            set
            {
                this._selectedSpecItem = value;
                this.RaisePropertyChanged(() => this.SelectedSpecItem);
                // Both properties are raised because IsSpecItemSelected is derived from this one.
                this.RaisePropertyChanged(() => this.IsSpecItemSelected);
            }
        }

        public ICommand SpecificationSelectedCommand
        {
            get
            {
                return new DelegateCommand(x =>
                {
                    this.SpecificationSelected();
                });
            }
        }

        public event EventHandler SpecificationSelectedEvent;

        public void SpecificationSelected()
        {
            // Needs a selected item, and only its Data is copied into a new Specification before
            // listeners are told.
            this.SelectedSpecification = new Specification() {Data = this.SelectedSpecItem.Data  };
            this.OnSpecificationSelectedEvent();
        }

        protected virtual void OnSpecificationSelectedEvent()
        {
            this.SpecificationSelectedEvent?.Invoke(this, EventArgs.Empty);
        }

        public Specification SelectedSpecification { get; set; } 
    }
}
