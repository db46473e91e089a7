/*
 * Builds a constant page where the user lists peripheral devices. It holds a table with one row
 * per device: a device-type label, a select-from-DSM button, and manufacturer, model and
 * serial-number text boxes, plus an optional remarks box. InitConstantPage is the entry point and
 * passes the document's flags and device collection to DrawDeviceTable. DrawDeviceTable either
 * creates the table subsection with its header row or clears every non-header row of the existing
 * one before refilling it. The shared currentRow counter places each new row and is reset on every
 * redraw.
 */
using DocGenerator.Core.Model;
using DocGenerator.Core.ViewModels.DocGeneratorControls;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;
using DocGenerator.Core.ViewModels.Factory;
using DocGenerator.Core.ViewModels.Templates;
using VALTEMEX.WPF.Core.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DocGenerator.Core.ViewModels.ConstantPages
{
    public class AddDevicesFromDSMViewModel : DocGeneratorConstantPage
    {
        /// <summary>
        /// Next grid row for InitDeviceTypeRow; row 0 holds the headers, so it starts at 1, and
        /// DrawDeviceTable resets it to 1 whenever it clears an existing table.
        /// </summary>
        private int currentRow = 1;
        private DocGeneratorSubSectionViewModel _subSectionTableViewModel;
        private DocGeneratorSubSectionViewModel _subSectionRemarks;
        /// <summary>
        /// Used both to name the table subsection and to find it again, so repeated DrawDeviceTable
        /// calls reuse one subsection instead of adding another.
        /// </summary>
        private const string _subSectionDeviceTableName = "DevicesTableSubSection";

        /// <summary>
        /// Set by DrawRemarksSubSection and left null when remarks are not displayed; the
        /// IsSelected setter relies on this to decide whether to report deselection.
        /// </summary>
        public DocGeneratorTextBoxViewModel remarksTextBox;

        public AddDevicesFromDSMViewModel(List<DocGeneratorLoadedData> loadedVals, ObservableDictionary<string, string> translations, bool _saveAsSpecification) : base(loadedVals, translations, _saveAsSpecification)
        {
            // Two explanatory labels go into the page's base subsection at construction time.
            InitLabelControl("TRANSLATE[AddDevicesInfoLabel]", _subSect);
            InitLabelControl("TRANSLATE[AddDevicesAdditionalInfoLabel]", _subSect);
        }

        /// <summary>
        /// Adds a one-cell subsection holding the remarks text box and restores its saved text. It
        /// runs at most once per page, because DrawDeviceTable calls it only while
        /// _subSectionRemarks is null.
        /// </summary>
        void DrawRemarksSubSection()
        {
            _subSectionRemarks = new DocGeneratorSubSectionViewModel()
            {
                ParentVM = _sectionViewModel
            };
            _subSectionRemarks.Name = _subSectionRemarks.Label = "DevicesRemarks";
            _subSectionRemarks.GridRowsCount = 1;
            _subSectionRemarks.GridColumnsCount = 1;
            _subSectionRemarks.Enabled = true;
            _sectionViewModel.DocSubSectionViewModel.Add(_subSectionRemarks);
            InitTextBoxControl("TRANSLATE[AddDevicesRemarks]", "devicesRemarks", 0, 0, false, BindedDataType.Device, _subSectionRemarks, DocGeneratorDevice.MainDevice, true, true, 250, false, true, 500, 100);
            // The text box is the only control in this fresh subsection, so index 0 picks it; the
            // cast yields null for any other control type, and the ?. below then skips the
            // assignment.
            remarksTextBox = _subSectionRemarks.ControlViewModel[0] as DocGeneratorTextBoxViewModel;
            // The saved value is looked up under its own key, which differs from the control's
            // label key; when no entry exists, the box keeps whatever InitTextBoxControl gave it.
            var loadedRemarks = LoadedVals.FirstOrDefault(x => x.Name == "TRANSLATE[AddDevicesRemarksText]");
            if (loadedRemarks != null)
            {
                remarksTextBox?.AssignValue(loadedRemarks.Value);

            }
        }

        bool _isSelected = false;
        public override bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                // Only deselection with a remarks box present triggers OnPageUnselected; selecting
                // the page, or leaving it when no remarks were drawn, just stores the flag.
                if (!_isSelected && remarksTextBox != null)
                {
                    OnPageUnselected();
                }
            }
        }

        protected override string PageName => "TRANSLATE[AddDevicesPages]";

        protected override string SectionName => "TRANSLATE[AddDevicesSection]";

        protected override string SubSectionName => "AddDevicesSubSection";

        /// <summary>
        /// Builds or refreshes the device table and returns it. Device rows are drawn only when
        /// runFromDocGen is true; otherwise the table ends up with its header row alone.
        /// </summary>
        public DocGeneratorSubSectionViewModel DrawDeviceTable(bool runFromDocGen, bool displayAddDevicesScreenRemarks, ObservableCollection<DocGeneratorDevice> devices)
        {
            _subSectionTableViewModel = _sectionViewModel.DocSubSectionViewModel.SingleOrDefault(x => x.Name == _subSectionDeviceTableName);
            if (_subSectionTableViewModel == null)
            {
                _subSectionTableViewModel = new DocGeneratorSubSectionViewModel();
                _subSectionTableViewModel.ParentVM = _sectionViewModel;
                _subSectionTableViewModel.Name = _subSectionTableViewModel.Label = _subSectionDeviceTableName;
                // Sized for the header row plus up to 99 device rows, across five columns.
                _subSectionTableViewModel.GridRowsCount = 100;
                _subSectionTableViewModel.GridColumnsCount = 5;
                _subSectionTableViewModel.Enabled = true;
                _sectionViewModel.DocSubSectionViewModel.Add(_subSectionTableViewModel);
                InitDeviceTableHeaders(_subSectionTableViewModel);
            }
            else
            {
                // Keeps the row 0 headers and drops all device rows, so rows are rebuilt from the
                // current collection without duplicates.
                _subSectionTableViewModel.ControlViewModel.RemoveAll(x => x.GridRow > 0);
                currentRow = 1;
            }

            if (runFromDocGen)
            {
                // Rows follow device-type order regardless of collection order: devices with
                // OrderNumber 5, 2 and 9 land on rows 2, 1 and 3. ToList sorts a copy, leaving the
                // source collection's order unchanged.
                devices.OrderBy(z => z.SelectedDeviceType.OrderNumber).ToList().ForEach(x =>
                {
                    InitDeviceTypeRow(x, _subSectionTableViewModel);
                });
            }

            if (displayAddDevicesScreenRemarks && _subSectionRemarks == null)
            {
                DrawRemarksSubSection();
            }

            // Validation runs after all rows exist, so it covers the newly created text boxes.
            _subSectionTableViewModel.CheckValidation();

            return _subSectionTableViewModel;

        }

        /// <summary>
        /// Fills one table row at currentRow and then advances it. The column 1 button receives the
        /// device itself. Text box names are prefixed with DeviceDocId, so a device with id D7 gets
        /// D7manufacturer, D7modelname and D7serialnumber, which keeps the names of different
        /// devices' rows apart.
        /// </summary>
        void InitDeviceTypeRow(DocGeneratorDevice x, DocGeneratorSubSectionViewModel subSection)
        {

            InitLabelControl(x.DeviceType, this.currentRow, 0, true, subSection, false);
            InitButtonControl("TRANSLATE[SelectDeviceFromDSM]", true, subSection, true, this.currentRow, 1, x);
            InitTextBoxControl(x.DeviceDocId + "manufacturer", "manufacturer", this.currentRow, 2, true, BindedDataType.None, subSection, x.DeviceDocId, false, false, 50, true, false, 200, 26);
            InitTextBoxControl(x.DeviceDocId + "modelname", "modelname", this.currentRow, 3, true, BindedDataType.None, subSection, x.DeviceDocId, false, false, 50, true, false, 350, 26);
            InitTextBoxControl(x.DeviceDocId + "serialnumber", "serialnumber", this.currentRow, 4, true, BindedDataType.None, subSection, x.DeviceDocId, false, false, 50, true, false, 340, 26);
            currentRow++;
        }

        /// <summary>
        /// Header labels sit in row 0 at columns 0, 2, 3 and 4; column 1, the button column, has no
        /// header.
        /// </summary>
        private void InitDeviceTableHeaders(DocGeneratorSubSectionViewModel subSectionTableViewModel)
        {
            InitLabelControl("TRANSLATE[DeviceType]", 0, 0, true, subSectionTableViewModel, false);
            InitLabelControl("TRANSLATE[Manufacturer]", 0, 2, true, subSectionTableViewModel, false);
            InitLabelControl("TRANSLATE[Model]", 0, 3, true, subSectionTableViewModel, false);
            InitLabelControl("TRANSLATE[SerialNumber]", 0, 4, true, subSectionTableViewModel, false);
        }

        public override void UpdateTranslation(ObservableDictionary<string, string> translation)
        {
            base.UpdateTranslation(translation);
            // Null until the table is first drawn; in that case only the base controls are
            // retranslated.
            _subSectionTableViewModel?.ControlViewModel.ForEach(x =>
            {
                x.UpdateTranslation(Translations);
            });
        }

        public override void InitConstantPage(DocGeneratorDocumentViewModel docVM)
        {
            base.InitConstantPage(docVM);
            ParentVM = docVM;
            DrawDeviceTable(docVM.RunFromDocGen, docVM.DisplayAddDevicesScreenRemarks, docVM.PeripherialDevices);
            // Same condition as the row drawing in DrawDeviceTable: bound fields are refreshed
            // only in the run where device rows were drawn.
            if (docVM.RunFromDocGen)
            {
                docVM.UpdateDocumentBindedFields();
            }

        }
    }
}
