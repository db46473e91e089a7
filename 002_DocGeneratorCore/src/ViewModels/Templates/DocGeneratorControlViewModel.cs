/*
 * Base view model for one document control. InitControl registers the control in the document's
 * ControlsViewModel list, gives it a grid row, applies properties for a binded data type parsed
 * from Type, and then restores saved state from the document's LoadedData entry with the same
 * Name. When its value changes, AffectDependentControls pushes the change outward in three steps.
 * First, combobox lists that name this control as ParentDropdown are refilled. Next, controls
 * returned by FindDependentControls receive whichever values' conditions now pass. Last, controls
 * whose ValueAffectedBy names this control copy its ValueString.
 */
using System;
using DocGenerator.Core.Common;
using DocGenerator.Core.Model;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;
using DocGenerator.Core.ViewModels.DocGeneratorControls;
using DocGenerator.Core.ViewModels.Factory;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.WPF.Core.Common;
using System.Linq;
using System.Windows;
using DocGenerator.Core.AutoMapperUtils;
using System.Collections.Generic;

namespace DocGenerator.Core.ViewModels.Templates
{
    public class DocGeneratorControlViewModel : ValidatedBaseViewModel
    {
        public DocGeneratorControlViewModel()
        {
            DefaultValues = new List<DefaultValue>();
        }

        /// <summary>
        /// Returns every registered control whose AffectedBy equals this control's Name or lists it
        /// in a comma-separated list; for example AffectedBy "A,B" matches the controls named A and
        /// B. Controls with an empty AffectedBy are skipped.
        /// </summary>
        protected virtual ValidatedBaseViewModel[] GetAffectedControls()
        {
            return
                DocVM.ControlsViewModel.Where(
                    y =>
                    !string.IsNullOrEmpty(y.AffectedBy) &&
                    (y.AffectedBy == Name || y.AffectedBy.Split(',').Any(b => b == this.Name))).ToArray();

        }

        public virtual ControlType CurrentType => ControlType.None;

        public virtual DataType DataType => DataType.String;

        public bool ControlsDependent { get; set; }

        /// <summary>
        /// Becomes true as soon as any DefaultValue is attached, since default values carry the
        /// dependency conditions that AssignDependentValue evaluates.
        /// </summary>
        public virtual bool DependentFrom => DefaultValues.Any();

        public virtual DocGeneratorDocumentViewModel DocVM { get; set; }

        public virtual string ValueString { get; }
        public string Group { get; set; }

        public bool IsMainDeviceField { get; set; }

        public List<DefaultValue> DefaultValues { get; set; }

        /// <summary>
        /// Copies Label into LabelText only when ShowLabel is set. Controls whose visibility is
        /// bound to a type start out non-printable, and BindLoadedValues later replaces that flag
        /// from the saved entry.
        /// </summary>
        protected void ApplyBasicProperties()
        {
            if (ShowLabel)
                LabelText = Label;           

            if (VisibilityBindedToType)
                IsPrintable = false;
        }

        /// <summary>
        /// Both ApplyProperties and BindLoadedValues read DocVM, so docVM must be assigned before
        /// they run. gridRowIndex is shared by the section's controls and goes up by one on each
        /// call, so controls get consecutive rows. A GridRow other than -1 keeps its preset row but
        /// still uses up an index.
        /// </summary>
        public void InitControl(DocGeneratorSubSectionViewModel parentSubSection, DocGeneratorDocumentViewModel docVM, ref int gridRowIndex)
        {
            ParentVM = parentSubSection;
            DocVM = docVM;
            DocVM.ControlsViewModel.Add(this);
            if (GridRow == -1)
                this.GridRow = gridRowIndex;

            BindedDataType bType;
            // Type is capitalized before parsing so that a lowercase type name can match the enum.
            // If parsing fails, the result is ignored and bType keeps the enum's default value.
            Enum.TryParse(Type.FirstCharToUpper(), out bType);
            ApplyProperties(bType);

            BindLoadedValues();
            gridRowIndex++;
        }

        protected DocGeneratorLoadedData LoadedElement { get; set; }

        /// <summary>
        /// Looks up the saved entry by an exact, case-sensitive Name. With no match, the control
        /// keeps whatever ApplyProperties set. Controls marked OnlyVisibleOnPrintout always end up
        /// hidden on screen here, whatever the saved state says.
        /// </summary>
        protected virtual void BindLoadedValues()
        {
            LoadedElement =
                DocVM.LoadedData.FirstOrDefault(
                    l => !string.IsNullOrEmpty(l.Name) && l.Name.Equals(Name));
            if (LoadedElement != null)
            {
                AssignValue(LoadedElement.Value);
                Enabled = LoadedElement.Enable;
                IsVisible = LoadedElement.IsVisible && !OnlyVisibleOnPrintout;
                IsLocked = LoadedElement.IsLocked;
                // A device-bound control stays visible only if the document has a peripheral
                // device whose DeviceDocId equals Type.
                if (IsVisible && VisibilityBindedToType && !string.IsNullOrEmpty(Type) && Type.Contains(DocGeneratorDevice.DevicePrefix))
                    IsVisible = DocVM.PeripherialDevices.FirstOrDefault(x => x.DeviceDocId == Type) != null;
                // This method only ever switches ControlVisibility to Visible, so a control loaded
                // as invisible keeps its previous ControlVisibility.
                if (IsVisible)
                    ControlVisibility = Visibility.Visible;
                IsPrintable = LoadedElement.IsPrintable;
            }
        }

        public virtual void ApplyProperties(BindedDataType bindedType)
        {
            ApplyBasicProperties();
        }

        public virtual void InitXmlAttributes(ref OutputControl elem)
        {
            //da implementare solo nelle finalClasses
        }

        public virtual string GetControlSpecificationData()
        {
            return ValueString;
        }

        /// <summary>
        /// Does nothing unless ControlsDependent is set. Child comboboxes with ClearItems lose
        /// their selection and are refilled from AllItems whose DisplayFor equals this value, or
        /// left empty when the value is empty. Controls that mirror this one through
        /// ValueAffectedBy receive ValueString even when it is empty.
        /// </summary>
        protected void AffectDependentControls()
        {
            if (ControlsDependent)
            {

                    DocVM.ControlsViewModel.Where(x => x is DocGeneratorComboboxListViewModel &&
                            ((DocGeneratorComboboxListViewModel)x).ParentDropdown == Name)
                        .Cast<DocGeneratorComboboxListViewModel>().ToList().ForEach(y =>
                        {
                            if (y.ClearItems)
                            {
                                y.CurrentItem = null;
                                y.Items.Clear();
                                if (!string.IsNullOrEmpty(ValueString))
                                {
                                    y.Items.AddRange(y.AllItems.Where(x => x.DisplayFor == ValueString));
                                    y.UpdateTranslation(Translations);
                                }
                                    
                            }
                        });

                if (!string.IsNullOrEmpty(ValueString))
                {
                    // For a list control the candidates are its options, otherwise its
                    // DefaultValues. Only candidates with a condition on this control's Name are
                    // evaluated.
                    DocVM.FindDependentControls(Name).ForEach(y =>
                    {
                        var dropdownElem = y as DocGeneratorListViewModel;
                        IEnumerable<IDependable> valuesToWork = null;
                        if (dropdownElem == null)
                        {
                            valuesToWork =
                                    y.DefaultValues.Where(
                                        x =>
                                            x.DependentValues.Any(
                                                v =>
                                                    v.ControlField == Name));
                        }
                        else
                        {
                            valuesToWork = dropdownElem.Items.Where(
                                                x => x.DependentValues.Any(v => v.ControlField == Name));
                        }
                        AssignDependentValue(valuesToWork, y);
                    });
                }


                DocVM.ControlsViewModel.Where(x => x.ValueAffectedBy == Name).ForEach(g =>
                {
                    g.AssignValue(ValueString);

                });
            }
        }

        /// <summary>
        /// Walks the candidates in order and first marks each condition on this control as Passed
        /// when its ControlValue equals ValueString. A passing Separate condition assigns that
        /// candidate and stops the walk. Otherwise the candidate is assigned when all its
        /// non-Separate conditions have passed, including conditions on other controls that keep
        /// their earlier state, and later candidates may overwrite it. Example: X (non-Separate,
        /// this=1), then Y (Separate, this=1), value 1: X is assigned, then Y overwrites it and
        /// ends the walk.
        /// </summary>
        private void AssignDependentValue(IEnumerable<IDependable> defaultValues, DocGeneratorControlViewModel y)
        {
            bool alreadyAssigned = false;
            defaultValues.ForEach(g =>
            {
                if (!alreadyAssigned)
                {
                    g.DependentValues.Where(r => r.ControlField == Name).ForEach(h =>
                                                        h.Passed = h.ControlValue == ValueString);

                    var passesLonely = g.DependentValues.FirstOrDefault(x => x.Passed && x.Separate && x.ControlValue == ValueString);
                    // Options are assigned by their Name and default values by their Value string.
                    var elemName = g is DocGeneratorListOptionViewModel ? ((DocGeneratorListOptionViewModel)g).Name : ((DefaultValue)g).Value;
                    if(passesLonely != null)
                    {
                        y.AssignValue(elemName);
                        alreadyAssigned = true;
                    }
                    else if(g.DependentValues.Where(z=>!z.Separate).All(i=>i.Passed))
                    {
                        y.AssignValue(elemName);
                    }
                }

            });
        }

        /// <summary>
        /// Marks the control as focused, which satisfies the validators' focus rule for controls
        /// with IsFocusRequired set.
        /// </summary>
        public void ChangeFocusStatus()
        {
            WasFocused = true;
        }
    }
}
