/*
 * Builds the constant page where the customer's details are shown for confirmation and two order
 * numbers are entered. InitConstantPage draws the controls, which applies previously loaded
 * values, and then refreshes the customer-bound fields. The name, address, city, state and postal
 * code boxes are bound to customer data, while the optional contact box and the two order-number
 * boxes are unbound. When the page is deselected, the order numbers and contact are copied from
 * their controls into public properties before OnPageUnselected is called.
 */
using DocGenerator.Core.Model;
using DocGenerator.Core.ViewModels.DocGeneratorControls;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;
using DocGenerator.Core.ViewModels.Factory;
using DocGenerator.Core.ViewModels.Templates;
using VALTEMEX.WPF.Core.Common;
using System.Collections.Generic;
using System.Linq;

namespace DocGenerator.Core.ViewModels.ConstantPages
{
    public class CustomerReviewViewModel : DocGeneratorConstantPage
    {
        /// <summary>
        /// Each key serves both as the translation label and as the control Name that the
        /// IsSelected setter searches for.
        /// </summary>
        private const string CustomerContactField = "TRANSLATE[CustomerContact]";
        private const string MTOrderField = "TRANSLATE[MTOrderNumber]";
        private const string CPOrderField = "TRANSLATE[CPOrderNumber]";

        public CustomerReviewViewModel(List<DocGeneratorLoadedData> loadedVals, ObservableDictionary<string, string> translations, bool _saveAsSpecification) : base(loadedVals, translations, _saveAsSpecification)
        {
        }

        /// <summary>
        /// Controls are added in display order, and the two flags only decide whether the second
        /// name line and the contact box are created. BindLoadedData runs last, so every control,
        /// optional ones included, exists when saved values are applied.
        /// </summary>
        public void DrawCustomerReviewTable(bool displayCustomerName2Field, bool DisplayCustomerContactField)
        {
            InitLabelControl("TRANSLATE[ReviewCustomerLabel]", _subSect);
            InitTextBoxControl("TRANSLATE[CustomerName]", "name1", BindedDataType.Customer, true, false, 50, true, 400);
            if (displayCustomerName2Field)
            {
                InitTextBoxControl("TRANSLATE[CustomerName2]", "name2", BindedDataType.Customer, true, false, 50, false, 400);
            }
            InitTextBoxControl("TRANSLATE[CustomerStreet1]", "address1", BindedDataType.Customer, true, false, 60, true, 400);
            InitTextBoxControl("TRANSLATE[CustomerStreet2]", "address2", BindedDataType.Customer, true, false, 50, false, 400);
            InitTextBoxControl("TRANSLATE[CustomerCity]", "city", BindedDataType.Customer, true, false, 50, true, 400);
            InitTextBoxControl("TRANSLATE[CustomerState]", "stateprovince", BindedDataType.Customer, true, false, 50, false, 400);
            InitTextBoxControl("TRANSLATE[CustomerZip]", "postalcode", BindedDataType.Customer, true, false, 50, true, 400);
            if (DisplayCustomerContactField)
            {
                // An empty binding key with BindedDataType.None means this box is not tied to
                // customer data.
                InitTextBoxControl(CustomerContactField, string.Empty, BindedDataType.None, true, true, 40, true, 400);
            }
            InitLabelControl("TRANSLATE[CustomerInformationLabel]", _subSect);
            InitLabelControl("TRANSLATE[FillOrderNumberLabel]", _subSect);
            InitTextBoxControl(MTOrderField, string.Empty, BindedDataType.None, true, true, 20, false, 200);
            InitTextBoxControl(CPOrderField, string.Empty, BindedDataType.None, true, true, 20, false, 200);

            BindLoadedData();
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
                if (!IsSelected)
                {
                    // First throws InvalidOperationException when no control has this name, so the
                    // page must be drawn before it is deselected.
                    this.MTOrderFieldValue = this._subSect.ControlViewModel.First(x => x.Name.Equals(MTOrderField))?.ValueString;
                    this.CPOrderFieldValue = this._subSect.ControlViewModel.First(x => x.Name.Equals(CPOrderField))?.ValueString;

                    // FirstOrDefault is used because the contact box exists only when
                    // DisplayCustomerContactField was set; otherwise this property becomes null.
                    this.CustomerContactValue = this._subSect.ControlViewModel.FirstOrDefault(x => x.Name.Equals(CustomerContactField))?.ValueString;
                    OnPageUnselected();

                }
            }
        }

        public string CustomerContactValue { get; set; }

        public string CPOrderFieldValue { get; set; }

        public string MTOrderFieldValue { get; set; }

        protected override string PageName => "TRANSLATE[ReviewCustomerPage]";

        protected override string SectionName => "TRANSLATE[ViewConfirmCustomerDetailsSection]";

        protected override string SubSectionName => "ViewConfirmCustomerDetailsSubSection";

        public override void InitConstantPage(DocGeneratorDocumentViewModel docVM)
        {
            base.InitConstantPage(docVM);
            DrawCustomerReviewTable(docVM.DisplayCustomerName2Field, docVM.DisplayCustomerContactField);
            // Runs after drawing, so the customer-bound boxes already exist when customer fields
            // are updated.
            UpdateBindedFields(BindedDataType.Customer);
        }
    }
}
