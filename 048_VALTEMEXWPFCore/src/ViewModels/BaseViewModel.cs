using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using FluentValidation;
using FluentValidation.Results;
using VALTEMEX.WPF.Core.Attributes;
using VALTEMEX.WPF.Core.DataModels;

namespace VALTEMEX.WPF.Core.ViewModels
{
    /// <summary>
    /// This is a base class for all ViewModels that uses ValidatorAbstract and FluentValidation.
    /// It provide methods for validation when drawn as a InputUserControl and uses
    /// IDataErrorInfo c# object to represent a base viewmodel's errors.
    /// </summary>
    [Serializable()]
    public class BaseViewModel : NotifyPropertyBase, IDataErrorInfo
    {
        #region Properties

        /// <summary>
        /// The error condition.
        /// </summary>
        private Boolean? _hasWarnings = null;

        /// <summary>
        /// Gets whether the model has any validation warnings.
        /// </summary>
        public virtual bool HasWarnings
        {
            get 
            {
                // Lazy: only the first read validates. Later reads return whatever the most recent
                // Validate call stored.
                if (!_hasWarnings.HasValue)
                    Validate();
                
                return _hasWarnings.Value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when a line error was thrown.
        /// </summary>
        public virtual void ErrorOccurred()
        { }

        protected delegate void IsValidEventHandler(object sender, EventArgs e);

        protected event IsValidEventHandler IsValidUpdated;

        protected void InvokeIsValidUpdated(EventArgs e)
        {
            // The delegate is copied first so an unsubscribe between the null check and the call
            // cannot leave a null handler.
            var handler = IsValidUpdated;
            
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Adds the passed BaseViewModel as an IsValid listener.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public virtual void AddIsValidListener(BaseViewModel viewModel)
        {
            // Validates first so the cached state is current before the listener subscribes.
            // Listeners must not form a cycle: NotifyIsValidUpdated forwards the event on, so a
            // loop would recurse without end. Adding the same listener twice subscribes it twice.
            Validate();
            this.IsValidUpdated += viewModel.NotifyIsValidUpdated;
        }

        /// <summary>
        /// Removes the passed BaseViewModel as an IsValid listener.
        /// </summary>
        /// <param name="viewModel">The BaseViewModel.</param>
        public virtual void RemoveIsValidListener(BaseViewModel viewModel)
        {
            // Removing a listener that was never added has no effect.
            this.IsValidUpdated -= viewModel.NotifyIsValidUpdated;
        }

        private Boolean? _isValid = null;

        /// <summary>
        /// Gets whether the model has any validation errors.
        /// </summary>
        public virtual Boolean IsValid
        {
            get { 
                if(!_isValid.HasValue)
                    Validate();

                return _isValid.Value; 
            }
        }

        /// <summary>
        /// The validator used in validation.
        /// </summary>
        private IValidator _validator;

        /// <summary>
        /// Indicates whether a validator was found.
        /// </summary>
        private Boolean hasValidator = true;

        /// <summary>
        /// Launches the validation process.
        /// </summary>
        /// <returns>A result of the current validation state.</returns>
        public ValidationResult Validate()
        {
            //Load validator if necessary
            if (_validator == null && hasValidator)
            {
                // Looks for the first type in the runtime type's own assembly that derives from
                // AbstractValidator<ThisType>. A validator in another assembly is never found, and
                // when several match only the first is used.
                var validatorType = typeof(AbstractValidator<>);
                var genericValidator = validatorType.MakeGenericType(GetType());
                var validator = this.GetType().Assembly.GetTypes()
                    .Where(genericValidator.IsAssignableFrom).FirstOrDefault();

                if (validator != null)
                {
                    // The nonPublic flag allows the validator's parameterless constructor to be
                    // private.
                    _validator = (IValidator)Activator.CreateInstance(validator, true);
                }
                else
                {
                    // Records the miss so later calls skip the assembly scan. From then on every
                    // Validate reports valid with no warnings.
                    hasValidator = false;
                }
            }

            if (_validator != null)
            {
                var results = _validator.Validate(new ValidationContext<object>(this));
                // Only Error severity makes the model invalid; warnings and infos do not. A
                // failure without CustomState counts as an error.
                _isValid = !results.Errors.Any(GetValidationResultErrors);
                _hasWarnings = results.Errors.Any(GetValidationResultWarnings);
                
                // The flags are stored before notifying, so handlers reading IsValid or
                // HasWarnings see the new state without validating again.
                RaisePropertyChanged(()=> IsValid);
                InvokeIsValidUpdated(EventArgs.Empty);
                UpdatePropertiesWithAttribute(typeof(ValidationPropertyAttribute));
                
                return results;
            }
            else
            {
                // Without a validator, properties marked with ValidationPropertyAttribute are not
                // re-raised.
                _isValid = true;
                _hasWarnings = false;
                RaisePropertyChanged(()=> IsValid);
                InvokeIsValidUpdated(EventArgs.Empty);
                
                return new ValidationResult();
            }
        }

        /// <summary>
        /// Joins Error-severity messages only, each followed by a newline. For errors "A" and "B"
        /// the result is "A", newline, "B", newline. With no errors it is an empty string.
        /// </summary>
        private static string GetError(ValidationResult result)
        {
            StringBuilder builder = new StringBuilder();
            
            foreach(var error in result.Errors.Where(GetValidationResultErrors))
            {
                builder.Append(error.ErrorMessage);
                builder.Append(Environment.NewLine);
            }

            return builder.ToString();
        }

        #region IDataErrorInfo Methods

        /// <summary>
        /// The error messages for the whole model.
        /// </summary>
        public string Error
        {
            // Each read runs a full validation, which also raises IsValid and the listener event.
            get { return GetError(Validate()); }
        }

        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        /// <param name="columnName">The name of the property.</param>
        /// <returns>The error message.</returns>
        public virtual string this[string columnName]
        {
            get
            {
                // Every lookup validates the whole model, so querying several properties validates
                // once per property.
                ValidationResult result = Validate();

                if (result == null)
                    return string.Empty;

                // Property names match case-insensitively. Failures are ordered by severity, and
                // only the first one is reported.
                IEnumerable<ValidationFailure> propertyResult = GetOrderedMessagesForProperty(result, columnName);

                ValidationFailure failure = propertyResult.FirstOrDefault();

                RaisePropertyChanged(() => IsValid);

                // Produces "Severity: message", for example "Warning: Name is too short". Warnings
                // and infos also yield text; only a property with no failures gives an empty
                // string.
                return failure != null ? string.Format("{0}: {1}", GetValidationSeverity(failure.CustomState).ToString(), TryTranslateMessage(failure.ErrorMessage)) : string.Empty;
            }
        }

        /// <summary>
        /// Validates a given property and returns an error message. 
        /// </summary>
        /// <typeparam name="TValue">The property.</typeparam>
        /// <param name="propertySelector">Your property selector.</param>
        /// <returns>Returns this[string name].</returns>
        protected virtual string ValidateProperty<TValue>(Expression<Func<TValue>> propertySelector)
        {
            // For a non-member lambda, returns an empty string without validating.
            var memberExpression = propertySelector.Body as System.Linq.Expressions.MemberExpression;

            if (memberExpression != null)
            {
                return this[memberExpression.Member.Name];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Should be used when a custom attribute requires a dynamic update, such as disabling a text field.
        /// BaseViewModels that implement this function must be members on a UserControl.
        /// </summary>
        protected void UpdatePropertiesWithAttribute(Type attribute)
        {
            // Looks only at public properties and includes attributes inherited from base
            // declarations. Each match is re-raised so bindings re-query it.
            foreach (var propertyInfo in GetType().GetProperties().Where(x => x.GetCustomAttributes(attribute, true).Any()))
            {
                RaisePropertyChanged(propertyInfo.Name);
            }
        }

        /// <summary>
        /// Provide validators with the ability to translate messages.
        /// </summary>
        protected virtual string TryTranslateMessage(string message) { return message; }

        /// <summary>
        /// Gets error messages for a given property.
        /// </summary>
        /// <param name="validationResults">The results to sort.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>A list of messages for the given property.</returns>
        private IEnumerable<ValidationFailure> GetOrderedMessagesForProperty(ValidationResult validationResults, string propertyName)
        {
            // FluentValidation orders Severity as Error 0, Warning 1, Info 2, so errors come
            // first. OrderBy is stable, so equal severities keep the validator's order.
            var orderedFailures = validationResults.Errors.Where(result => result.PropertyName.Equals(propertyName, StringComparison.InvariantCultureIgnoreCase))
                                    .Select(result => new { result, severity = GetValidationSeverity(result.CustomState) })
                                    .OrderBy(c => (Int32)c.severity)
                                    .Select(c => c.result);
            return orderedFailures;
        }

        #endregion

        /// <summary>
        /// Forwards a child model's change: re-raises IsValid and attributed properties, then
        /// passes the event on. This model is not revalidated, so its cached flags stay as they
        /// were.
        /// </summary>
        protected virtual void NotifyIsValidUpdated(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => IsValid);
            UpdatePropertiesWithAttribute(typeof(ValidationPropertyAttribute));
            InvokeIsValidUpdated(EventArgs.Empty);
        }

        /// <summary>
        /// Gets whether a validation failure is an error.
        /// </summary>
        /// <param name="validation">The validation to check.</param>
        /// <returns>Whether the result is an error.</returns>
        public static Boolean GetValidationResultErrors(ValidationFailure validation)
        {
            return GetValidationSeverity(validation.CustomState) == Severity.Error;
        }

        /// <summary>
        /// Gets whether a validation failure is a warning.
        /// </summary>
        /// <param name="validation">The validation to check.</param>
        /// <returns>Whether the result is a warning.</returns>
        public static Boolean GetValidationResultWarnings(ValidationFailure validation)
        {
            return GetValidationSeverity(validation.CustomState) == Severity.Warning;
        }

        public static Boolean GetValidationResultInfos(ValidationFailure validation)
        {
            return GetValidationSeverity(validation.CustomState) == Severity.Info;
        }
        
        /// <summary>
        /// Converts the severity enumeration to equivalent Severity class.
        /// </summary>
        /// <param name="customState">The current custom state.</param>
        /// <returns>The equivalent severity level.</returns>
        private static Severity GetValidationSeverity(Object customState)
        {
            // Null becomes Error. A Severity value is used as is. Anything else is parsed from
            // ToString ignoring case, so "warning" and "1" both give Warning. Unparsable text
            // falls back to Error.
            if (customState == null)
            {
                return Severity.Error;
            }
            else if (customState is Severity)
            {
                return ((Severity)customState);
            }
            else
            {
                if (!Enum.TryParse<Severity>(customState.ToString(), true, out var value))
                {
                    return Severity.Error;
                }
                return value;
            }
        }

        #endregion
    }

}
