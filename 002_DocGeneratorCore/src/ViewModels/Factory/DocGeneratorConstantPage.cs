/*
 * Base for pages built in code rather than from the template. The constructor creates one section
 * with one single-column subsection, and subclasses fill it through the Init helpers, which place
 * controls one per grid row using a shared row counter. Controls created before the page joins a
 * document are registered in the document's ControlsViewModel by InitConstantPage; those created
 * afterwards are registered at once by AddControl. BindLoadedData copies saved values by control
 * name, and UpdateTranslation walks the page's own tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocGenerator.Core.Model;
using DocGenerator.Core.ViewModels.DocGeneratorControls;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;
using DocGenerator.Core.ViewModels.Factory.Dev.Base;
using DocGenerator.Core.ViewModels.Templates;
using VALTEMEX.WPF.Core.Common;

namespace DocGenerator.Core.ViewModels.Factory
{
    /// <summary>
    /// A page the program itself adds to the document (customer review, devices from DSM): one
    /// section with one subsection, whose controls are built in code and take the loaded values.
    /// </summary>
    public abstract class DocGeneratorConstantPage : DocGeneratorPageViewModel
    {
        protected DocGeneratorSectionViewModel _sectionViewModel;
        protected DocGeneratorSubSectionViewModel _subSect;
        /// <summary>
        /// Next free row for the short Init overloads. Each call takes the current value and
        /// advances it, so controls appear in call order.
        /// </summary>
        private int _gridRowIndex;

        protected DocGeneratorConstantPage(List<DocGeneratorLoadedData> loadedVals, ObservableDictionary<string, string> translations, bool saveAsSpecification)
        {
            // A null list becomes empty, so BindLoadedData can search it without a null check.
            LoadedVals = loadedVals ?? new List<DocGeneratorLoadedData>();
            Translations = translations;
            SaveAsSpecification = saveAsSpecification;
            // PageName is abstract and is read here from the base constructor, so the subclass
            // override runs before the subclass constructor body and must not depend on fields
            // that body sets.
            Name = Label = PageName;
            IsVisible = true;
            IsPrintable = true;
            _sectionViewModel = new DocGeneratorSectionViewModel { ParentVM = this, Enabled = true, IsVisible = true };
            _sectionViewModel.Name = _sectionViewModel.Label = SectionName;
            _subSect = new DocGeneratorSubSectionViewModel { ParentVM = _sectionViewModel, Enabled = true, IsVisible = true };
            _subSect.Name = _subSect.Label = SubSectionName;
            // One column, matching the single-row overloads, which always use column 0.
            _subSect.GridColumnsCount = 1;
            _sectionViewModel.DocSubSectionViewModel.Add(_subSect);
            SectionsViewModel.Add(_sectionViewModel);
        }

        protected abstract string PageName { get; }

        protected abstract string SectionName { get; }

        protected abstract string SubSectionName { get; }

        public List<DocGeneratorLoadedData> LoadedVals { get; }

        public bool SaveAsSpecification { get; }

        /// <summary>
        /// Raised when the user leaves the page.
        /// </summary>
        public event EventHandler PageUnselected;

        protected void OnPageUnselected()
        {
            PageUnselected?.Invoke(this, EventArgs.Empty);
        }

        public virtual void InitConstantPage(DocGeneratorDocumentViewModel docVM)
        {
            ParentVM = docVM;
            DocumentVM = docVM;
            // Controls built in the constructor are registered now that the document exists.
            foreach (var sub in SectionsViewModel.SelectMany(s => s.DocSubSectionViewModel))
                foreach (var ctrl in sub.ControlViewModel.Where(c => c.DocVM == null))
                {
                    ctrl.DocVM = docVM;
                    docVM.ControlsViewModel.Add(ctrl);
                }
        }

        protected void InitLabelControl(string label, DocGeneratorSubSectionViewModel subSection)
        {
            // Bold label on the next row in column 0, outside a table.
            InitLabelControl(label, _gridRowIndex++, 0, false, subSection, true);
        }

        protected void InitLabelControl(string label, int row, int col, bool table, DocGeneratorSubSectionViewModel subSection, bool bold)
        {
            var ctrl = new DocGeneratorLabelViewModel { Label = label, Name = label, GridRow = row, GridCol = col, Table = table, Bold = bold };
            AddControl(ctrl, subSection);
        }

        protected void InitTextBoxControl(string label, string field, BindedDataType bindedType, bool enabled, bool isFocusRequired, int maxLength, bool required, int width)
        {
            // Always uses the page's own subsection, passes the BindedDataType name as Type, and
            // makes a single-line box 26 high.
            InitTextBoxControl(label, field, _gridRowIndex++, 0, false, bindedType, _subSect, null, enabled, isFocusRequired, maxLength, required, false, width, 26);
        }

        protected void InitTextBoxControl(string name, string field, int row, int col, bool table, BindedDataType bindedType, DocGeneratorSubSectionViewModel subSection, string type, bool enabled, bool isFocusRequired, int maxLength, bool required, bool multiLine, int width, int height)
        {
            // When no explicit type is given, Type falls back to the enum name; for example
            // BindedDataType.Customer gives "Customer".
            var ctrl = new DocGeneratorTextBoxViewModel
            {
                Name = name,
                Label = name,
                Field = field,
                GridRow = row,
                GridCol = col,
                Table = table,
                Type = type ?? bindedType.ToString(),
                Enabled = enabled,
                MaxLength = maxLength,
                Required = required,
                MultiLine = multiLine,
                Width = width,
                Height = height
            };
            if (isFocusRequired)
                ctrl.MakeFocusRequired();
            AddControl(ctrl, subSection);
        }

        protected void InitButtonControl(string label, bool enabled, DocGeneratorSubSectionViewModel subSection, bool table, int row, int col, DocGeneratorDevice device)
        {
            var ctrl = new DocGeneratorSelectDeviceButtonViewModel { Label = label, Name = label, Enabled = enabled, Table = table, GridRow = row, GridCol = col, DeviceAttached = device };
            AddControl(ctrl, subSection);
        }

        private void AddControl(DocGeneratorControlViewModel ctrl, DocGeneratorSubSectionViewModel subSection)
        {
            // Parent, visibility, printability and the shared translations are set before the
            // control joins the subsection.
            ctrl.ParentVM = subSection;
            ctrl.IsVisible = true;
            ctrl.IsPrintable = true;
            ctrl.ControlVisibility = System.Windows.Visibility.Visible;
            ctrl.Translations = Translations;
            subSection.ControlViewModel.Add(ctrl);
            // Before InitConstantPage, DocumentVM is null, so the control waits until
            // InitConstantPage registers it.
            if (DocumentVM != null)
            {
                ctrl.DocVM = DocumentVM;
                DocumentVM.ControlsViewModel.Add(ctrl);
            }
        }

        /// <summary>
        /// Each control takes the saved value under its own name.
        /// </summary>
        protected void BindLoadedData()
        {
            foreach (var ctrl in SectionsViewModel.SelectMany(s => s.DocSubSectionViewModel).SelectMany(s => s.ControlViewModel))
            {
                // The first saved entry with the same name wins, compared case-sensitively.
                // Controls without an entry keep their current value.
                var loaded = LoadedVals.FirstOrDefault(l => l.Name == ctrl.Name);
                if (loaded != null)
                    ctrl.AssignValue(loaded.Value);
            }
        }

        /// <summary>
        /// Fills the controls bound to the given model object from the document.
        /// </summary>
        protected void UpdateBindedFields(BindedDataType bindedType)
        {
            // Refreshes the device-bound fields of the whole document through
            // UpdateDocumentBindedFields, and does nothing before the page has a document.
            DocumentVM?.UpdateDocumentBindedFields();
        }

        public override void UpdateTranslation(ObservableDictionary<string, string> translation)
        {
            base.UpdateTranslation(translation);
            // Controls are translated through the page tree, so controls not yet in the document's
            // list are covered too.
            SectionsViewModel.ForEach(s =>
            {
                s.UpdateTranslation(translation);
                s.DocSubSectionViewModel.ForEach(sub =>
                {
                    sub.UpdateTranslation(translation);
                    sub.ControlViewModel.ForEach(c => c.UpdateTranslation(translation));
                });
            });
        }
    }
}
