/*
 * Forwards a screen model's IDataErrorInfo and INotifyDataErrorInfo members to a
 * FluentValidationTemplate that is built on first use. Until a start call sets the started flag,
 * and while the template has no validator, the model reports no errors. StopValidation clears the
 * flag, so the errors disappear from the bindings again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using BELDAVIK.Core.Validation;

namespace BELDAVIK.Core.MVVM
{
    /// <summary>
    /// Screen model validated by its FluentValidation validator (found by the name &lt;Model&gt;Validator).
    /// Validation runs once StartValidation or StartValidationAsync is called, then on every property change.
    /// </summary>
    public abstract class ValidatedViewModel : ViewModel, IValidate
    {
        private FluentValidationTemplate _validationTemplate;
        private bool _isValid;
        private bool _started;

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

        protected void StartValidation()
        {
            Template.Start();
            _started = true;
        }

        protected void StartValidationAsync()
        {
            // The flag is set before the asynchronous start, so errors the template reports while
            // that run is still going already reach the bindings.
            _started = true;
            Template.StartAsync();
        }

        protected void StopValidation()
        {
            // Reads the field instead of Template, so stopping a model that never started does not
            // build a template.
            _validationTemplate?.Stop();
            _started = false;
        }

        private FluentValidationTemplate Template
        {
            get
            {
                if (_validationTemplate == null)
                {
                    _validationTemplate = new FluentValidationTemplate(this);
                    // The template's events are passed on with the model as their sender.
                    _validationTemplate.ErrorsChanged += (s, e) => ErrorsChanged?.Invoke(this, e);
                }
                return _validationTemplate;
            }
        }

        private bool HasResult => _started && _validationTemplate?.Validator != null;

        public bool HasErrors => HasResult && _validationTemplate.HasErrors;

        public IEnumerable GetErrors(string propertyName)
        {
            return HasResult ? _validationTemplate.GetErrors(propertyName) : Enumerable.Empty<string>();
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Joins the errors of every public property, one per line; for example, two properties
        /// with one error each give two lines.
        /// </summary>
        string IDataErrorInfo.Error => HasErrors
            ? string.Join(Environment.NewLine, GetType().GetProperties().SelectMany(p => GetErrors(p.Name).Cast<string>()))
            : string.Empty;

        /// <summary>
        /// Shows only the first error of the column, and an empty string when there is none.
        /// </summary>
        string IDataErrorInfo.this[string columnName] => GetErrors(columnName).Cast<string>().FirstOrDefault() ?? string.Empty;

        protected override void Dispose(bool disposing)
        {
            // Disposes the template only on the first explicit disposal; the base class always
            // runs.
            if (disposing && !IsDisposed)
            {
                _validationTemplate?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
