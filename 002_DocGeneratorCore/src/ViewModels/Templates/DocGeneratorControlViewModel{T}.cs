/*
 * Typed value holder for document controls. Setting Value marks an attached document as changed,
 * raises the property change and then runs AffectDependentControls. Dependents therefore react to
 * every assignment, even one that repeats the current value. InitXmlAttributes writes the
 * control's current state into the output element.
 */
using System;
using DocGenerator.Core.Model;
using DocGenerator.Core.ViewModels.Factory;
using VALTEMEX.Core;
using VALTEMEX.WPF.Core.Common;
using System.Linq;
using System.Linq.Expressions;
using DocGenerator.Core.AutoMapperUtils;

namespace DocGenerator.Core.ViewModels.Templates
{
    public class DocGeneratorControlViewModel<T> : DocGeneratorControlViewModel
    {
        private T val;

        public DocGeneratorControlViewModel()
        {
            Enabled = true;
            Required = false;
        }

        public virtual T Value
        {
            get
            {
                return val;
            }
            set
            {
                // Toggles AffectsOn.Enabled when the value changes between empty and non-empty.
                // It is a toggle, so it relies on alternating transitions.
                if (IsEmptyValue(value) != IsEmptyValue(val))
                    if (value != null || val != null)
                        if (AffectsOn != null && CanAffectOn.Contains(AffectsOn.GetType()))
                            AffectsOn.Enabled = !AffectsOn.Enabled;

                if(DocVM != null)
                DocVM.DocumentChanged = true;
                val = value;
                this.RaisePropertyChanged(() => Value);

                AffectDependentControls();
            }

        }

        /// <summary>
        /// Treats null and any value whose ToString is empty as empty. Null and an empty string are
        /// therefore the same state and do not flip AffectsOn.
        /// </summary>
        private bool IsEmptyValue(object obj)
        {
            return string.IsNullOrEmpty(obj?.ToString());
        }

        public override void InitXmlAttributes(ref OutputControl elem)
        {
            // A null ValueString is written as an empty string, so the output value is never null.
            elem.Value = ValueString ?? string.Empty;
            elem.Enabled = Enabled;
            elem.useIndent = UseIndent;
            elem.AlwaysLeftBlank = AlwaysLeftBlank;
            elem.DataType = DataType.ToString();
            elem.ControlType = CurrentType.ToString();
        }

    }
}
