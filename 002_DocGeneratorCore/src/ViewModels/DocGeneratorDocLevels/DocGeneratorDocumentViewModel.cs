/*
 * Holds one open service document as a tree of pages, sections, subsections and controls, beside a
 * flat ControlsViewModel list that serves lookups by name, variable or dependency.
 * InitDocGenerator must run first. It loads the template through the shared
 * XmlReportGeneratorReader, reads the saved data file into LoadedData when that file exists, then
 * walks the tree setting parent links and calling InitControl on each control with this document.
 * Device-bound controls are refilled from the main Device and from PeripherialDevices through
 * UpdateFieldsBindedToDevice, and SaveSpecification writes the spec-data controls back for the
 * main device. Notify recomputes validity from the visible pages only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using DocGenerator.Core.Common;
using DocGenerator.Core.Model;
using DocGenerator.Core.Service.ArmService;
using DocGenerator.Core.Service.UtilitiesService;
using DocGenerator.Core.ViewModels.DocGeneratorControls;
using DocGenerator.Core.ViewModels.Factory;
using DocGenerator.Core.ViewModels.Templates;
using DSMServiceDocuments.Configuration;
using VALTEMEX.WPF.Core.Common;

namespace DocGenerator.Core.ViewModels.DocGeneratorDocLevels
{
    /// <summary>
    /// The open document: its pages, every control (for lookups between controls), the values
    /// loaded from a saved document, its variables and the devices it covers.
    /// </summary>
    public class DocGeneratorDocumentViewModel : ContentPlaceHolderViewModel
    {
        /// <summary>
        /// Creates every collection empty, so lookups and loops work before InitDocGenerator runs;
        /// no template is read here.
        /// </summary>
        public DocGeneratorDocumentViewModel(bool runFromDocGen)
        {
            RunFromDocGen = runFromDocGen;
            DocPages = new List<DocGeneratorPageViewModel>();
            ControlsViewModel = new List<ValidatedBaseViewModel>();
            LoadedData = new List<DocGeneratorLoadedData>();
            DocumentVariables = new List<Variable>();
            PeripherialDevices = new ObservableCollection<DocGeneratorDevice>();
            ServiceProviders = new List<ServiceProviderKeyFields>();
            Translations = new ObservableDictionary<string, string>();
        }

        /// <summary>
        /// With a null inputDev, Device stays null and DeviceId stays 0, so the main-device pass of
        /// UpdateFieldsBindedToDevice returns at once and SaveSpecification writes nothing.
        /// </summary>
        public DocGeneratorDocumentViewModel(Device inputDev, MainViewModel mainVM, bool runFromDocGen) : this(runFromDocGen)
        {
            MainVM = mainVM;
            if (inputDev != null)
            {
                // The AutoMapper maps must exist before Map is called; EnsureInitialized is called
                // here and again in InitDocGenerator.
                AutoMapperUtils.DocGeneratorMapping.EnsureInitialized();
                Device = AutoMapper.Mapper.Map<Device, DocGeneratorDevice>(inputDev);
                // DeviceId is taken from the service Device, not from the mapped copy.
                DeviceId = inputDev.Id;
            }
        }

        public MainViewModel MainVM { get; set; }

        public bool RunFromDocGen { get; set; }

        public DocumentStatus Status { get; set; }

        public bool DocumentChanged { get; set; }

        public string TemplateName { get; set; }

        public string DocumentId { get; set; }

        public string DefaultServiceProvider { get; set; }

        public string CustomerContact { get; set; }

        /// <summary>
        /// Zero-based index of the page to reopen. InitDocGenerator resets it to 0 when it is not
        /// below the page count.
        /// </summary>
        public int LastPageIndex { get; set; }

        public long DeviceId { get; set; }

        public List<DocGeneratorPageViewModel> DocPages { get; set; }

        /// <summary>
        /// Flat list of all registered controls across pages. Each Find method returns the first
        /// match, so a duplicate name or variable hides every later control with it.
        /// </summary>
        public List<ValidatedBaseViewModel> ControlsViewModel { get; set; }

        public List<DocGeneratorLoadedData> LoadedData { get; set; }

        public List<Variable> DocumentVariables { get; set; }

        public ObservableCollection<DocGeneratorDevice> PeripherialDevices { get; set; }

        public DeviceListViewModel DevicesVM { get; set; }

        /// <summary>
        /// The document's main device.
        /// </summary>
        public DocGeneratorDevice Device { get; set; }

        public DocGeneratorDevice DocumentDevice => Device;

        public DocGeneratorCustomer DocumentCustomer { get; set; }

        public List<ServiceProviderKeyFields> ServiceProviders { get; set; }

        public ReportTranslation SelectedLanguage { get; set; }

        public ServiceDocumentConfig ServiceDocumentConfiguration { get; set; }

        /// <summary>
        /// The folder of the template; the report, its schema and translations lie beside it.
        /// </summary>
        public string DocumentPath { get; set; }

        public string FolderPath => DocumentPath;

        /// <summary>
        /// Both paths join DocumentPath to a file name from the configuration, with null parts
        /// turned into empty strings: with no configuration the result is just the folder, and with
        /// neither part the result is empty.
        /// </summary>
        public string ReportLocation => Path.Combine(DocumentPath ?? string.Empty, ServiceDocumentConfiguration?.CrystalReportTemplateFileName ?? string.Empty);

        public string OutputDataSchemaFilePath => Path.Combine(DocumentPath ?? string.Empty, ServiceDocumentConfiguration?.OutputDataSchemaFileName ?? string.Empty);

        public bool DisplayCustomerName2Field { get; set; }

        public bool DisplayCustomerContactField { get; set; }

        public bool DisplayAddDevicesScreenRemarks { get; set; }

        /// <summary>
        /// Reads the template at docPath into pages, and the saved values of dataDocument (when
        /// it exists) into LoadedData, then builds every control so it takes its saved value.
        /// </summary>
        public void InitDocGenerator(string docPath, string dataDocument, bool runFromDocGen)
        {
            RunFromDocGen = runFromDocGen;
            AutoMapperUtils.DocGeneratorMapping.EnsureInitialized();
            // GetFullPath first makes a relative docPath absolute, so DocumentPath is a full
            // folder; for example templates\A.xml read from C:\Work gives C:\Work\templates.
            DocumentPath = Path.GetDirectoryName(Path.GetFullPath(docPath));
            // The reader is used through its type, so its loaded template is shared state.
            // LoadDocument must run before ReportDefinition and ReadPagesFromXmlTemplate are used.
            XmlReportGeneratorReader.LoadDocument(docPath, runFromDocGen);
            var definition = XmlReportGeneratorReader.ReportDefinition;
            TemplateName = definition.TemplateName;
            DisplayCustomerName2Field = definition.DisplayCustomerName2Field;
            DisplayCustomerContactField = definition.DisplayCustomerContactField;
            DisplayAddDevicesScreenRemarks = definition.DisplayAddDevicesScreenRemarks;
            // The manifest file name is fixed. Missing translations are replaced by an empty list,
            // so later code can enumerate it without a null check.
            ServiceDocumentConfiguration = new ServiceDocumentConfig("Manifest.xml", DocumentPath, definition.ReportName);
            if (ServiceDocumentConfiguration.AvailableTranslations == null)
                ServiceDocumentConfiguration.AvailableTranslations = new List<ReportTranslation>();

            // The same shared reader is pointed at the data document. When that file does not
            // exist, LoadedData keeps its previous contents.
            XmlReportGeneratorReader.DocPath = dataDocument;
            if (XmlReportGeneratorReader.CheckIfFileExists())
            {
                var data = XmlReportGeneratorReader.ReadDataFile();
                int lastPage;
                // A missing or non-numeric index gives 0; for example "3" gives 3 and "" gives 0.
                LastPageIndex = int.TryParse(data.LastPageIndex, out lastPage) ? lastPage : 0;
                DefaultServiceProvider = data.DefaultServiceProvider;
                CustomerContact = data.CustomerContact;
                // Enable, IsVisible and IsPrintable are true unless the text is "false" in any
                // case, so null or unexpected text keeps a field enabled, visible and printable.
                // IsLocked works the other way round and is set only by "true".
                LoadedData = data.control.Select(c => new DocGeneratorLoadedData
                {
                    Name = c.Name,
                    Value = c.Value,
                    Enable = !bool.FalseString.Equals(c.Enabled, StringComparison.OrdinalIgnoreCase),
                    IsVisible = !bool.FalseString.Equals(c.isVisible, StringComparison.OrdinalIgnoreCase),
                    IsPrintable = !bool.FalseString.Equals(c.IsPrintable, StringComparison.OrdinalIgnoreCase),
                    IsLocked = bool.TrueString.Equals(c.IsLocked, StringComparison.OrdinalIgnoreCase)
                }).ToList();
            }

            // Pages are built after LoadedData is filled, so the controls initialised below can
            // take their saved values.
            DocPages = XmlReportGeneratorReader.ReadPagesFromXmlTemplate().ToList();
            foreach (var page in DocPages)
            {
                page.ParentVM = this;
                page.DocumentVM = this;
                foreach (var section in page.SectionsViewModel)
                {
                    section.ParentVM = page;
                    foreach (var subSection in section.DocSubSectionViewModel)
                    {
                        subSection.ParentVM = section;
                        // The row counter restarts for each subsection, and InitControl advances
                        // it by ref, so rows are numbered within a subsection.
                        int gridRowIndex = 0;
                        // ToList makes the loop run over a copy, so InitControl can change the
                        // subsection's control list without breaking the iteration.
                        foreach (var ctrl in subSection.ControlViewModel.ToList())
                            ctrl.InitControl(subSection, this, ref gridRowIndex);
                    }
                }
            }
            // A saved index past the last page, for example 5 with three pages, falls back to the
            // first page.
            if (LastPageIndex >= DocPages.Count)
                LastPageIndex = 0;
            // Cleared last, so a freshly opened document starts unchanged whatever the loading
            // steps set.
            DocumentChanged = false;
        }

        public override void Notify()
        {
            // Hidden pages are ignored. With no visible pages, All returns true and the document
            // counts as valid.
            IsValid = DocPages.Where(p => p.IsVisible).All(p => p.IsValid);
        }

        public override void UpdateTranslation(ObservableDictionary<string, string> translation)
        {
            base.UpdateTranslation(translation);
            foreach (var page in DocPages)
            {
                page.UpdateTranslation(translation);
                foreach (var section in page.SectionsViewModel)
                {
                    section.UpdateTranslation(translation);
                    foreach (var subSection in section.DocSubSectionViewModel)
                        subSection.UpdateTranslation(translation);
                }
            }
            // Controls are updated from the flat list after the tree levels, so every registered
            // control is translated, including those added by constant pages.
            ControlsViewModel.ForEach(c => c.UpdateTranslation(translation));
        }

        public Variable FindVariable(string name)
        {
            // Returns null when no variable matches; names are compared case-sensitively.
            return DocumentVariables.FirstOrDefault(v => v.Name == name);
        }

        public ValidatedBaseViewModel FindControl(string name)
        {
            return ControlsViewModel.FirstOrDefault(c => c.Name == name);
        }

        public ValidatedBaseViewModel FindControlByVariable(string variable)
        {
            return ControlsViewModel.FirstOrDefault(c => c.Variable == variable);
        }

        public List<DocGeneratorComparableViewModel> FindRelatedComparableControls(string name)
        {
            return ControlsViewModel.OfType<DocGeneratorComparableViewModel>().Where(c => c.IsRelatedTo(name)).ToList();
        }

        /// <summary>
        /// The controls whose default values or list options depend on the field name.
        /// </summary>
        public List<DocGeneratorControlViewModel> FindDependentControls(string name)
        {
            // A control is dependent when one of its default values, or for list fields one of its
            // options, has a condition on the named field. For example, a default with
            // ControlField "Model" makes its control dependent on "Model".
            return ControlsViewModel.OfType<DocGeneratorControlViewModel>().Where(c =>
                c.DefaultValues.Any(d => d.DependentValues.Any(v => v.ControlField == name)) ||
                (c is DocGeneratorListViewModel && ((DocGeneratorListViewModel)c).Items.Any(i => i.DependentValues.Any(v => v.ControlField == name)))).ToList();
        }

        /// <summary>
        /// Fills every device-bound control with the device's value of its field.
        /// </summary>
        public void UpdateFieldsBindedToDevice(DocGeneratorDevice device, string updateParameter, string updateValue, int eventIdx)
        {
            if (device == null)
                return;
            // A control matches when its Type equals the device's DeviceDocId. The main device
            // also matches controls typed DocGeneratorDevice.MainDevice, and it is recognised by
            // reference equality with Device.
            ControlsViewModel.Where(c => c.Type == device.DeviceDocId || (device == Device && c.Type == DocGeneratorDevice.MainDevice))
                .ToList().ForEach(c => c.UpdateFieldsBindedToDevice(eventIdx, updateParameter, updateValue, device));
        }

        public void UpdateDocumentBindedFields()
        {
            // The main device is refreshed first and the peripherals after it, so a control whose
            // Type matches both ends with the peripheral's value.
            UpdateFieldsBindedToDevice(Device, string.Empty, string.Empty, -1);
            PeripherialDevices.ToList().ForEach(d => UpdateFieldsBindedToDevice(d, string.Empty, string.Empty, -1));
        }

        public void UpdateDeviceSpecDataFields(DocGeneratorDevice device)
        {
            UpdateFieldsBindedToDevice(device, string.Empty, string.Empty, -1);
        }

        /// <summary>
        /// Empties the controls bound to the device.
        /// </summary>
        public void ClearPeripheralDeviceFields(DocGeneratorDevice device, bool remove)
        {
            // Unlike UpdateFieldsBindedToDevice, a null device is not checked and throws as soon
            // as any control is tested. The matching controls are cleared even when remove is
            // false.
            ControlsViewModel.Where(c => c.Type == device.DeviceDocId).ToList().ForEach(c => c.AssignValue(string.Empty));
            if (remove)
                PeripherialDevices.Remove(device);
        }

        /// <summary>
        /// Stores the document's specification data for its main device.
        /// </summary>
        public void SaveSpecification()
        {
            // Only field controls flagged IsSpecData are saved. Nothing is written when there is
            // no main device or no such control.
            var data = ControlsViewModel.OfType<DocGeneratorControlViewModel>().Where(c => c.IsSpecData).ToList();
            if (Device == null || !data.Any())
                return;
            // Loads the stored specification for this device and template, then replaces its whole
            // item list, so keys this document lacks are dropped.
            var spec = SpecificationData.Load(Device, TemplateName);
            spec.SpecificationItems = data.Select(c => new SpecificationDataItem { Key = c.Name, Value = c.GetControlSpecificationData() }).ToList();
            spec.Save(DocumentId);
        }
    }
}
