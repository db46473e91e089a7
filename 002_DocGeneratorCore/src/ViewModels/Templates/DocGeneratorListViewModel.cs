/*
 * Base view model for controls that select one option from Items. Setting CurrentItem first
 * toggles the Enabled flag of the control named by the old option's AffectsOnName, then that of
 * the new option's, so leaving an option undoes its effect and entering one applies it. The setter
 * then syncs the Checked flags, marks the document changed and passes the choice to related and
 * dependent controls. AffectRelatedControls shows or hides controls whose AffectedBy names an
 * option, or whose AffectedByGroup matches the option's group.
 */
using System;
using System.Collections.Generic;
using DocGenerator.Core.Model;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using System.Linq;
using System.Linq.Expressions;
using DocGenerator.Core.ViewModels.Factory;
using DocGenerator.Core.ViewModels.DocGeneratorControls;
using VALTEMEX.WPF.Core.Common;
using DocGenerator.Core.AutoMapperUtils;

namespace DocGenerator.Core.ViewModels.Templates
{
    public abstract class DocGeneratorListViewModel : DocGeneratorControlViewModel
    {
        public override ControlType CurrentType => ControlType.ListView;
        private DocGeneratorListOptionViewModel _currentItem;
        private List<DocGeneratorListOptionViewModel> _items;

        public DocGeneratorListViewModel()
        {
            Items = new List<DocGeneratorListOptionViewModel>();
            Required = false;
        }

        public virtual DocGeneratorListOptionViewModel CurrentItem
        {
            get
            {
                return _currentItem;
            }
            set
            {
                this.AffectControl();

                _currentItem = value;
                
                this.AffectControl();
                UpdateListChecks();
                // DocVM must be assigned before CurrentItem is set. InitControl assigns it before
                // ApplyProperties can select an item.
                DocVM.DocumentChanged = true;
                this.RaisePropertyChanged(() => CurrentItem);
                AffectRelatedControls();
                AffectDependentControls();
            }
        }

        public void AffectRelatedControls()
        {
            int iCurrentItemVal;
            var dependendControls = GetAffectedControls();
            if (DocVM == null)
                return;
            if (dependendControls.Any())
            {
                dependendControls.ForEach(c =>
                {
                    // When the selected option's Name is an integer, visibility is numeric. A
                    // control with VisibibleIfLessThen 3 shows for option "3" or higher, hides for
                    // "2", and shows only while this list is visible; a value of -1 always hides
                    // it. The name-matching path below is then skipped for that control.
                    if (_currentItem != null && int.TryParse(CurrentItem.Name, out iCurrentItemVal))
                    {
                        if (c.VisibibleIfLessThen > -1 && c.VisibibleIfLessThen <= iCurrentItemVal && IsVisible)
                        {
                            c.ChangeControlVisibility(true);
                        }
                        else
                        {
                            c.ChangeControlVisibility(false);
                        }
                        c.SelfValidate(true);
                        return;
                    }
                    // Otherwise a control is visible when the option's Name equals its AffectedBy
                    // or appears in its comma list, or when both carry the same non-null group.
                    // With no selection, every affected control is hidden.
                    bool isVisible = _currentItem != null && 
                                     ((c.AffectedBy != null && 
                                      (_currentItem.Name == c.AffectedBy ||
                                       c.AffectedBy.Split(',').Any(g => g == _currentItem.Name))) ||
                                      _currentItem.Group != null && 
                                      c.AffectedByGroup != null && 
                                      _currentItem.Group == c.AffectedByGroup);
                    // NeverPrint controls keep their printable flag. OnlyVisibleOnPrintout
                    // controls only get the printable flag and keep their screen visibility.
                    if (c.NeverPrint == false)
                        c.IsPrintable = isVisible;

                    if (c.OnlyVisibleOnPrintout)
                        return;

                    c.ChangeControlVisibility(isVisible);
                    // Controls that end up visible are notified and revalidated. After that,
                    // visible or not, any list among them re-evaluates its own affected controls
                    // with its current selection, so changes cascade down a chain of lists.
                    if (c.IsVisible)
                    {
                        (c as ContentPlaceHolderViewModel)?.Notify();
                        (c as DocGeneratorControlViewModel)?.SelfValidate(true);
                    }

                    (c as DocGeneratorListViewModel)?
                        .AffectRelatedControls();
                });
            }
        }

        /// <summary>
        /// Widens the base lookup beyond controls whose AffectedBy names this list. It also takes
        /// controls whose AffectedBy names any option, including inside a comma list, and controls
        /// whose AffectedByGroup matches any option's Group.
        /// </summary>
        protected override ValidatedBaseViewModel[] GetAffectedControls()
        {
            return
                DocVM.ControlsViewModel.Where(
                    y =>
                    !string.IsNullOrEmpty(y.AffectedBy) &&
                     ((Items.Count(z => z.Name == y.AffectedBy || y.AffectedBy.Split(',').Any(b => b == z.Name)) > 0 ||
                     y.AffectedBy == Name) ||
                      (!string.IsNullOrEmpty(y.AffectedByGroup) &&
                       Items.Count(z => z.Group == y.AffectedByGroup) > 0))).ToArray();
        }

        public virtual List<DocGeneratorListOptionViewModel> Items
        {
            get
            {
                return _items;
            }
            // Setting the list stamps MainListVM on each option present at assignment time; adding
            // to the existing list does not pass through this setter.
            set
            {
                _items = value;
                _items.ForEach(x => x.MainListVM = this);
                this.RaisePropertyChanged(() => Items);
            }
        }

        /// <summary>
        /// Resolves AffectsOnName through DocVM.FindControl only when needed and caches the result
        /// on the option. If no control is found, nothing is toggled and the lookup is tried again
        /// on the next call.
        /// </summary>
        private void AffectControl()
        {
            if (!string.IsNullOrEmpty(_currentItem?.AffectsOnName))
            {

                if (_currentItem.AffectsOn == null)
                {
                    _currentItem.AffectsOn = DocVM.FindControl(_currentItem.AffectsOnName);
                }

                if (_currentItem.AffectsOn != null)
                    _currentItem.AffectsOn.Enabled = !_currentItem.AffectsOn.Enabled;
            }
        }


        /// <summary>
        /// Clears every Checked flag, then checks the first option whose Name equals the current
        /// item's Name. With no selection, all options stay unchecked.
        /// </summary>
        protected void UpdateListChecks()
        {
            Items.ForEach(x => x.Checked = false);
            if (CurrentItem != null)
                Items.Find(x => x.Name == CurrentItem.Name).Checked = true;
        }

        /// <summary>
        /// A null dictionary is ignored entirely. After the base update, the required-field message
        /// is read from Translations under the ListFieldRequired key, and Error is raised so the
        /// bound error text refreshes.
        /// </summary>
        public override void UpdateTranslation(ObservableDictionary<string, string> translation)
        {
            if (translation != null)
            {
                base.UpdateTranslation(translation);
                Items.ForEach(listElem =>
                {
                    listElem.UpdateTranslation(translation);
                });
                RequiredFieldMessage = Translations["ListFieldRequired"];
                RaisePropertyChanged(() => Error);
            }
        }

        public string Value { get; set; }


        /// <summary>
        /// Applies only to new documents and spec-data controls with a preset Value. The option
        /// whose Name equals Value is selected, and SingleOrDefault throws if two options share
        /// that Name. Checkbox lists also split Value on CheckboxSeparator and check every option
        /// it names.
        /// </summary>
        public override void ApplyProperties(BindedDataType bindedType)
        {
            base.ApplyProperties(bindedType);
            if (DocVM.Status == DocumentStatus.New && IsSpecData && !string.IsNullOrEmpty(Value))
            {
                CurrentItem = Items.SingleOrDefault(x => x.Name == Value);
                if (this is DocGeneratorCheckBoxViewModel)
                {
                    var specOptions = Value.Split(new[] { DocGeneratorCheckBoxViewModel.CheckboxSeparator }, StringSplitOptions.RemoveEmptyEntries);
                    Items.Where(x => specOptions.Contains(x.Name)).ForEach(item => item.Checked = true);
                }
            }

        }

        /// <summary>
        /// Takes the first option whose Name or Label equals the value. With no match the selection
        /// becomes null, which still runs the full CurrentItem setter.
        /// </summary>
        public override void AssignValue(string valToAssign)
        {
            CurrentItem = Items.FirstOrDefault(x => x.Name == valToAssign || x.Label == valToAssign);
        }

        /// <summary>
        /// Writes the selected option's Name, or an empty string when nothing is selected. The
        /// element type is set to checkbox unless PrintAsTextbox is set.
        /// </summary>
        public override void InitXmlAttributes(ref OutputControl elem)
        {
            string currentItemValue = string.Empty;
            if (CurrentItem != null)
                currentItemValue = CurrentItem.Name;
            elem.Value = currentItemValue;
            elem.Enabled = Enabled;
            elem.useIndent = UseIndent;
            if (!PrintAsTextbox)
                elem.Type = "checkbox";
            elem.DataType = DataType.ToString();
            elem.ControlType = CurrentType.ToString();
        }

        /// <summary>
        /// Returns the option's Label when it differs from its Name, otherwise the Name, and an
        /// empty string when nothing is selected.
        /// </summary>
        public override string GetControlSpecificationData()
        {
            if (CurrentItem != null) return CurrentItem.Name != CurrentItem.Label ? CurrentItem.Label : CurrentItem.Name;
            return CurrentItem == null ? string.Empty : CurrentItem.Name;
        }




    }
}
