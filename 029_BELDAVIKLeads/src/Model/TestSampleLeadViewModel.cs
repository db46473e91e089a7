/*
 * Holds the editable state of one test-sample request inside a lead wizard, exposing
 * reference-data lists and the user's selections for binding. Each setter stores its value, raises
 * PropertyChanged and calls ParentModel.Refresh, so the parent wizard re-evaluates after every
 * change. Choices cascade: setting the type clears the material, and setting the material rebuilds
 * the size list and clears the size, so values must be assigned in type, material, size order.
 * Each option list starts with a blank default pair, which the validator treats as no selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.Leads.ViewModel;
using BELDAVIK.WPF.Core.Common;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using GalaSoft.MvvmLight;
using VALTEMEX.Core;

namespace BELDAVIK.Leads.Model
{
    public class TestSampleLeadViewModel : ValidatedViewModel
    {
        /// <summary>
        /// One default pair (Key 0, Value null) that Union puts first in every option list as the
        /// blank choice; Union also drops any later duplicate entries.
        /// </summary>
        private static readonly KeyValuePair<int, string>[] EmptyList = new KeyValuePair<int, string>[1];

        private List<KeyValuePair<int, string>> _filteredMaterialSizes;
        private int? _quantity;
        private ITestSampleLeadType _selectedType;
        private ITestSampleLeadMaterial _selectedMaterial;
        private KeyValuePair<int, string> _selectedMaterialSize;
        private KeyValuePair<int, string> _selectedIPAC;
        private KeyValuePair<int, string> _selectedCertified;

        private bool _isMaterialEnabled;
        private bool _isMaterialSizeEnabled;

        private TestSample _detail;

        public TestSampleLeadWizardViewModel ParentModel { get; }

        public List<KeyValuePair<int, string>> FilteredMaterialSizes
        {
            get { return _filteredMaterialSizes; }
            set
            {
                _filteredMaterialSizes = value;
                RaisePropertyChanged("FilteredMaterialSizes");
                ParentModel.Refresh();
            }
        }

        public int? Quantity
        {
            get { return _quantity; }
            set
            {
                _quantity = value;
                RaisePropertyChanged("Quantity");
                ParentModel.Refresh();
            }
        }

        /// <summary>
        /// These reference lists are copied into new lists once, when the instance is created.
        /// </summary>
        public List<ITestSampleLeadType> AllTypes { get; } = ReferenceData.Instance.TestSampleLeadTypes.ToList();

        public ITestSampleLeadType SelectedType
        {
            get { return _selectedType; }
            set
            {
                _selectedType = value;
                RaisePropertyChanged("SelectedType");
                // Assigned after _selectedType so the material setter sees the new type when it
                // checks IsSampleTypeBall and rebuilds the size list.
                SelectedMaterial = null;
                ParentModel.Refresh();
            }
        }

        public List<ITestSampleLeadMaterial> AllMaterials { get; } = ReferenceData.Instance.TestSampleLeadMaterials.ToList();

        public ITestSampleLeadMaterial SelectedMaterial
        {
            get { return _selectedMaterial; }
            set
            {
                _selectedMaterial = value;
                // For a ball type the material is disabled and sizes come from the BallTypeOptions
                // descriptions; otherwise sizes are the reference sizes whose material code
                // matches, or all sizes while no material is chosen. Example: a size with
                // EntityId.Id 7 and Size "10 mm" becomes the pair (7, "10 mm"), listed after the
                // blank pair.
                if (IsSampleTypeBall)
                {
                    IsMaterialEnabled = false;
                    FilteredMaterialSizes = EmptyList.Union(
                        EnumHelper.GetDescriptions<BallTypeOptions>()).ToList();
                }
                else
                {
                    IsMaterialEnabled = true;
                    FilteredMaterialSizes = EmptyList.Union(
                        AllMaterialSizes.Where(s => _selectedMaterial == null || s.TestSampleLeadMaterial.Code == _selectedMaterial.Code)
                            .Select(ms => new KeyValuePair<int, string>(Convert.ToInt32(ms.EntityId.Id), ms.Size))).ToList();
                }

                // A size can be picked only once a material is chosen or the type is ball; the old
                // size is reset because it may not be in the new list.
                IsMaterialSizeEnabled = _selectedMaterial != null || IsSampleTypeBall;
                SelectedMaterialSize = default(KeyValuePair<int, string>);
                RaisePropertyChanged("SelectedMaterial");
                ParentModel.Refresh();
            }
        }

        public List<ITestSampleLeadMaterialSize> AllMaterialSizes { get; } = ReferenceData.Instance.TestSampleLeadMaterialSizes.ToList();

        public KeyValuePair<int, string> SelectedMaterialSize
        {
            get { return _selectedMaterialSize; }
            set
            {
                _selectedMaterialSize = value;
                RaisePropertyChanged("SelectedMaterialSize");
                ParentModel.Refresh();
            }
        }

        public List<KeyValuePair<int, string>> OptionsIPAC { get; } = EmptyList.Union(EnumHelper.GetDescriptions<YesNoOptions>().Reverse()).ToList();
        public KeyValuePair<int, string> SelectedIPAC
        {
            get { return _selectedIPAC; }
            set
            {
                _selectedIPAC = value;
                // Convert.ToBoolean is true for any non-zero Key, so any option other than one
                // keyed 0, such as the blank pair, forces Certified to the "Yes" option.
                if (Convert.ToBoolean(_selectedIPAC.Key))
                {
                    SelectedCertified = OptionsCertified.FirstOrDefault(o => o.Value == "Yes");
                }
                RaisePropertyChanged("SelectedIPAC");
                ParentModel.Refresh();
            }
        }

        public List<KeyValuePair<int, string>> OptionsCertified { get; } = EmptyList.Union(EnumHelper.GetDescriptions<YesNoOptions>().Reverse()).ToList();
        public KeyValuePair<int, string> SelectedCertified
        {
            get { return _selectedCertified; }
            set
            {
                _selectedCertified = value;
                RaisePropertyChanged("SelectedCertified");
                ParentModel.Refresh();
            }
        }

        public bool IsMaterialEnabled
        {
            get { return _isMaterialEnabled; }
            set
            {
                _isMaterialEnabled = value;
                RaisePropertyChanged("IsMaterialEnabled");
                ParentModel.Refresh();
            }
        }

        public bool IsMaterialSizeEnabled
        {
            get { return _isMaterialSizeEnabled; }
            set
            {
                _isMaterialSizeEnabled = value;
                RaisePropertyChanged("IsMaterialSizeEnabled");
                ParentModel.Refresh();
            }
        }

        /// <summary>
        /// Ball is recognised only by the exact, case-sensitive code "BLL".
        /// </summary>
        public bool IsSampleTypeBall => _selectedType != null && _selectedType.Code == "BLL";

        public TestSampleLeadViewModel(TestSampleLeadWizardViewModel parentModel)
        {
            // ParentModel must be set first because the SelectedIPAC setter, like every setter,
            // calls ParentModel.Refresh. Property initializers have already run, so the option
            // lists are filled by now.
            ParentModel = parentModel;
            SelectedIPAC = OptionsIPAC.FirstOrDefault(o => o.Value == "No");
            InitValidation();
        }

        public TestSampleLeadViewModel(TestSampleLeadWizardViewModel parentModel, TestSample details) : this(parentModel)
        {
            InitSelectedValues(details);
        }

        /// <summary>
        /// Restores selections from a saved TestSample by matching descriptions case-insensitively
        /// in the current culture; a value with no match leaves that selection null or the blank
        /// pair. Type goes before material and material before size because each setter clears the
        /// next, and IPAC before Certified so the saved Certified value overrides the one IPAC may
        /// force.
        /// </summary>
        private void InitSelectedValues(TestSample details)
        {
            Quantity = details.Quantity;
            SelectedType = string.IsNullOrEmpty(details.Type) ? null :
                AllTypes.FirstOrDefault(t => string.Equals(t.Description, details.Type, StringComparison.CurrentCultureIgnoreCase));
            SelectedMaterial = string.IsNullOrEmpty(details.Material) ? null :
                AllMaterials.FirstOrDefault(m => string.Equals(m.Description, details.Material, StringComparison.CurrentCultureIgnoreCase));
            SelectedMaterialSize = string.IsNullOrEmpty(details.Size) || !FilteredMaterialSizes.Any() ? default(KeyValuePair<int, string>) :
                FilteredMaterialSizes.FirstOrDefault(s => string.Equals(s.Value, details.Size, StringComparison.CurrentCultureIgnoreCase));
            SelectedIPAC = string.IsNullOrEmpty(details.IPAC) || !OptionsIPAC.Any() ? default(KeyValuePair<int, string>) :
                OptionsIPAC.FirstOrDefault(o => string.Equals(o.Value, details.IPAC, StringComparison.CurrentCultureIgnoreCase));
            SelectedCertified = string.IsNullOrEmpty(details.Certified) || !OptionsCertified.Any() ? default(KeyValuePair<int, string>) :
                OptionsCertified.FirstOrDefault(o => string.Equals(o.Value, details.Certified, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Compares the current selections with _detail field by field, returning true if any
        /// differs and true when _detail is null. An unselected size or option has Value null, so
        /// it matches a null saved value.
        /// </summary>
        public bool IsChanged()
        {
            if (_detail != null)
            {
                return !((Quantity == _detail.Quantity) && (SelectedType?.Description == _detail.Type)
                        && (SelectedMaterial?.Description == _detail.Material) && (SelectedMaterialSize.Value == _detail.Size) &&
                        (SelectedIPAC.Value == _detail.IPAC) && (SelectedCertified.Value == _detail.Certified));
            }

            return true;
        }
    }
}
