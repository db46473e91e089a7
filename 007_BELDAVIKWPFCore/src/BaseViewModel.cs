/*
 * Validates the view model with a FluentValidation validator found by reflection and exposes the
 * results to WPF through IDataErrorInfo, IsValid and HasWarnings. Validate finds and creates the
 * validator once per instance, then on each run recomputes the cached flags, raises IsValid
 * changes and the IsValidUpdated event, and re-raises properties marked with
 * ValidationPropertyAttribute. The indexer and Error run a full validation on every read.
 * AddIsValidListener links view models so that a revalidation here makes each listener refresh and
 * pass the event on to its own listeners.
 */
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

namespace BELDAVIK.WPF.Core
{
    [Serializable]
    public class BaseViewModel : NotifyPropertyBase, IDataErrorInfo
    {
        #region Data Members
        /// <summary>
        /// Both flags stay null until the first Validate run; the IsValid and HasWarnings getters
        /// start that run on first read.
        /// </summary>
        private bool? _hasWarnings;
        private bool? _isValid;
        /// <summary>
        /// Found and created on the first Validate call; hasValidator becomes false when the search
        /// finds nothing, so the assembly scan is not repeated for this instance.
        /// </summary>
        private IValidator _validator;
        private bool hasValidator = true;
        #endregion

        /// <summary>
        /// The three predicates all go through ConvertSeverity, so a failure with no CustomState
        /// counts as an error, not a warning or info.
        /// </summary>
        public static bool GetValidationResultErrors(ValidationFailure validation)
        {
            return ConvertSeverity(validation.CustomState) == Severity.Error;
        }
        public static bool GetValidationResultWarnings(ValidationFailure validation)
        {
            return ConvertSeverity(validation.CustomState) == Severity.Warning;
        }
        public static bool GetValidationResultInfos(ValidationFailure validation)
        {
            return ConvertSeverity(validation.CustomState) == Severity.Info;
        }

        public virtual bool HasWarnings
        {
            get
            {
                if (!_hasWarnings.HasValue)
                {
                    Validate();
                }
                return _hasWarnings.Value;
            }
        }

        public virtual void ErrorOccurred()
        {
        }

        protected delegate void IsValidEventHandler(object sender, EventArgs e);

        protected event IsValidEventHandler IsValidUpdated;

        protected void InvokeIsValidUpdated(EventArgs e)
        {
            IsValidEventHandler handler = IsValidUpdated;
            if (handler != null) handler(this, e);
        }
        /// <summary>
        /// Validate runs first so this instance's cached flags exist before the listener is
        /// attached; afterwards each revalidation here calls the listener's NotifyIsValidUpdated.
        /// </summary>
        public virtual void AddIsValidListener(BaseViewModel viewModel)
        {
            Validate();
            IsValidUpdated += new IsValidEventHandler(viewModel.NotifyIsValidUpdated);
        }

        public virtual void RemoveIsValidListener(BaseViewModel viewModel)
        {
            IsValidUpdated -= new IsValidEventHandler(viewModel.NotifyIsValidUpdated);
        }

        public virtual bool IsValid
        {
            get
            {
                if (!_isValid.HasValue)
                {
                    Validate();
                }
                return _isValid.Value;
            }
        }

        public ValidationResult Validate()
        {
            if (_validator == null && hasValidator)
            {
                // Builds the closed type AbstractValidator<T> for the runtime type; since class
                // generics are invariant, a validator written for a base class does not match a
                // derived view model.
                var abstractType = typeof(AbstractValidator<>);
                var typeArgs = new Type[] { GetType() };
                var genericType = abstractType.MakeGenericType(typeArgs);

                // Only the first matching type in the view model's own assembly is used.
                var validatorType = GetType().Assembly.GetTypes().Where(t => genericType.IsAssignableFrom(t)).FirstOrDefault();
                if (validatorType != null)
                {
                    // The true argument lets a non-public parameterless constructor be used.
                    _validator = Activator.CreateInstance(validatorType, true) as IValidator;
                }
                else
                {
                    hasValidator = false;
                }
            }

            if (_validator != null)
            {
                ValidationResult result = _validator.Validate(new ValidationContext<object>(this));
                // Only Error-severity failures make the model invalid; warnings and infos only
                // affect HasWarnings or nothing.
                _isValid = !result.Errors.Any(x => GetValidationResultErrors(x));
                _hasWarnings = result.Errors.Any(x => GetValidationResultWarnings(x));
                RaisePropertyChanged(() => IsValid);
                InvokeIsValidUpdated(EventArgs.Empty);

                // Properties carrying ValidationPropertyAttribute are re-raised so bindings that
                // depend on validation state re-read them.
                UpdatePropertiesWithAttribute(typeof(ValidationPropertyAttribute));
                return result;
            }
            // With no validator the model is always valid and without warnings, and an empty
            // result is returned.
            _isValid = true;
            _hasWarnings = false;
            RaisePropertyChanged(() => IsValid);
            InvokeIsValidUpdated(EventArgs.Empty);
            return new ValidationResult();
        }

        private static string GetError(ValidationResult result)
        {
            StringBuilder errorBuilder = new StringBuilder();
            // Warnings and infos are left out; each error message is followed by a newline, and
            // the result is empty when there are no errors.
            foreach (ValidationFailure failure in result.Errors.Where(x => GetValidationResultErrors(x)))
            {
                errorBuilder.Append(failure.ErrorMessage);
                errorBuilder.Append(Environment.NewLine);
            }
            return errorBuilder.ToString();
        }

        public string Error
        {
            get { return GetError(Validate()); }
        }

        public virtual string this[string columnName]
        {
            get
            {
                ValidationResult result = Validate();
                if (result == null)
                {
                    return string.Empty;
                }
                // Failures for the column are sorted by severity and the first is shown;
                // FluentValidation orders Severity as Error, Warning, Info, so with both an error
                // and a warning on a property the error wins.
                var message = GetOrderedMessagesForProperty(result, columnName).FirstOrDefault();
                RaisePropertyChanged(() => IsValid);
                if (message == null)
                {
                    return string.Empty;
                }
                // Gives text such as "Warning: " followed by the message as returned by
                // TryTranslateMessage.
                return string.Format("{0}: {1}", ConvertSeverity(message.CustomState).ToString(), TryTranslateMessage(message.ErrorMessage));
            }
        }

        protected virtual string ValidateProperty<TValue>(Expression<Func<TValue>> propertySelector)
        {
            // Only a plain member access such as () => Name yields a property name; any other
            // expression body returns an empty string.
            MemberExpression expression = propertySelector.Body as MemberExpression;
            if (expression == null) return string.Empty;
            return this[expression.Member.Name];
        }

        /// <summary>
        /// Update properties that have the specified attribute
        /// </summary>
        /// <param name="attribute">The attribute</param>
        protected void UpdatePropertiesWithAttribute(Type attribute)
        {
            // Inherited attributes count too, because GetCustomAttributes is called with inherit
            // set to true.
            foreach (PropertyInfo property in GetType().GetProperties().Where(x => x.GetCustomAttributes(attribute, true).Any()))
            {
                RaisePropertyChanged(property.Name);
            }
        }

        /// <summary>
        /// Translate a message if possible
        /// </summary>
        /// <param name="message">The message to translate</param>
        /// <returns>The translated message if translation was succesful, otherwise returns message</returns>
        protected virtual string TryTranslateMessage(string message)
        {
            // The base version returns the message unchanged; subclasses can override it to
            // translate.
            return message;
        }

        private IEnumerable<ValidationFailure> GetOrderedMessagesForProperty(ValidationResult validationResults, string propertyName)
        {
            //sort by severity

            return validationResults.Errors.Where(result => result.PropertyName.Equals(propertyName, StringComparison.InvariantCultureIgnoreCase))
                                .Select((result) => new
                                {
                                    result,
                                    severity = ConvertSeverity(result.CustomState)
                                })
                                .OrderBy(a => (int)a.severity)
                                .Select(a => a.result);
        }

        /// <summary>
        /// Raised when IsValid has been updated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void NotifyIsValidUpdated(object sender, EventArgs e)
        {
            // Runs when a view model this one listens to revalidates; it refreshes this model's
            // bindings and forwards the event to its own listeners.
            RaisePropertyChanged(() => IsValid);
            //update properties with attribute because validation changed
            UpdatePropertiesWithAttribute(typeof(ValidationPropertyAttribute));
            InvokeIsValidUpdated(EventArgs.Empty);
        }

        private static Severity ConvertSeverity(object customState)
        {
            // Null, an unparseable value, or any value that is neither a Severity nor parses as
            // one maps to Error; a string parses case-insensitively, so "warning" becomes Warning.
            if (customState == null)
            {
                return Severity.Error;
            }
            if (customState is Severity)
            {
                return (Severity)customState;
            }
            Severity severity;
            if (Enum.TryParse(customState.ToString(), true, out severity))
            {
                return severity;
            }
            return Severity.Error;
        }
    }
}
