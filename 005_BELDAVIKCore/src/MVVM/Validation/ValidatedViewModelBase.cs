/*
 * Forwards a screen model's error reporting to a ValidationTemplate built in the constructor, so
 * every error member reads the template directly. InitValidation and ValidateProperty pass
 * straight through to it. IsValid raises a change only when its value really changes.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using BELDAVIK.Core.Validation;

namespace BELDAVIK.Core.MVVM.Validation
{
    /// <summary>
    /// Screen model whose validation state lives in a ValidationTemplate (validator found by the name
    /// &lt;Model&gt;Validator); IDataErrorInfo and INotifyDataErrorInfo are forwarded to it. InitValidation
    /// starts it once the model's own state is set.
    /// </summary>
    public abstract class ValidatedViewModelBase : ViewModel, IValidate
    {
        protected ValidationTemplate validationTemplate;
        private bool _isValid;

        protected ValidatedViewModelBase()
        {
            // The template is given the model here, before any derived constructor has set the
            // model's state.
            validationTemplate = new ValidationTemplate(this);
        }

        protected void InitValidation()
        {
            validationTemplate.InitValidation();
        }

        public virtual bool IsValid
        {
            get { return _isValid; }
            set
            {
                if (value == _isValid) return;
                _isValid = value;
                OnPropertyChanged();
            }
        }

        protected string ValidateProperty<TValue>(Expression<Func<TValue>> propertySelector)
        {
            // Returns whatever the template reports for the one selected property.
            return validationTemplate.ValidateProperty(propertySelector);
        }

        string IDataErrorInfo.Error => validationTemplate.Error;

        string IDataErrorInfo.this[string columnName] => validationTemplate[columnName];

        public bool HasErrors => validationTemplate.HasErrors;

        public System.Collections.IEnumerable GetErrors(string propertyName) => validationTemplate.GetErrors(propertyName);

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            // Handlers are attached to the template's own event, so they receive the sender the
            // template passes.
            add { validationTemplate.ErrorsChanged += value; }
            remove { validationTemplate.ErrorsChanged -= value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                // Disposes the template only on the first explicit disposal; the base class always
                // runs.
                validationTemplate.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
