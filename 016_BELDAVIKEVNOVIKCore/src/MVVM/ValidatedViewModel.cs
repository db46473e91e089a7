/*
 * Adds validation to the base view model by handing all error reporting to a ValidationTemplate
 * built around the instance itself. The IDataErrorInfo and INotifyDataErrorInfo members all
 * forward to that template, so bindings read errors from it. Subclasses drive it through
 * InitValidation and ValidateProperty. They also set IsValid, which raises a change notification
 * only when the value differs.
 */
using BELDAVIK.Core.Validation;
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace BELDAVIK.EVNOVIK.Core.MVVM
{
    public abstract class ValidatedViewModel : ViewModel, IValidate
    {
        protected ValidationTemplate validationTemplate;
        private bool isvalid;

        protected ValidatedViewModel()
        {
            this.validationTemplate = new ValidationTemplate(this);
        }

        protected void InitValidation()
        {
            this.validationTemplate.InitValidation();
        }

        public virtual bool IsValid
        {
            get { return this.isvalid; }

            set
            {
                if (!System.Object.Equals(this.isvalid, value))
                {
                    this.isvalid = value;
                    this.RaisePropertyChanged("IsValid");
                }
            }
        }

        protected string ValidateProperty<TValue>(Expression<Func<TValue>> propertySelector)
        {
            return this.validationTemplate.ValidateProperty<TValue>(propertySelector);
        }

        #region IDataErrorInfo implementation
        string IDataErrorInfo.Error { get { return this.validationTemplate.Error; } }
        string IDataErrorInfo.this[string columnName] { get { return this.validationTemplate[columnName]; } }
        #endregion

        #region INotifyDataErrorInfo implementation
        /// <summary>
        /// Handlers are attached to the template's own event, so subscribers receive whatever
        /// sender the template passes, not necessarily this view model.
        /// </summary>
        event EventHandler<DataErrorsChangedEventArgs> INotifyDataErrorInfo.ErrorsChanged { add { this.validationTemplate.ErrorsChanged += value; } remove { this.validationTemplate.ErrorsChanged -= value; } }
        bool INotifyDataErrorInfo.HasErrors { get { return this.validationTemplate.HasErrors; } }
        System.Collections.IEnumerable INotifyDataErrorInfo.GetErrors(string propertyName) { return this.validationTemplate.GetErrors(propertyName); }
        #endregion
    }
}
