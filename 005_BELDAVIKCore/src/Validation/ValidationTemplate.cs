/*
 * Validates an IValidate target with a FluentValidation validator found by naming convention, and
 * reports the errors through both IDataErrorInfo and INotifyDataErrorInfo. The single-argument
 * constructor only stores the target and the logger, so InitValidation must follow it. The
 * two-argument constructor validates and subscribes at once, either synchronously or through a
 * task. Each revalidation raises ErrorsChanged for previously and currently failing properties,
 * then writes IsValid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Castle.Core.Logging;
using FluentValidation;
using FluentValidation.Results;
using Microsoft.Practices.ServiceLocation;

namespace BELDAVIK.Core.Validation
{
    public class ValidationTemplate: IDataErrorInfo, INotifyDataErrorInfo, IDisposable
    {
        private const string InjectedFieldName = "validationTemplate";

        private readonly IValidate _target;
        private IValidator _validator;
        private ValidationResult _validationResult;
        private readonly ILogger logger;
        private bool _disposed;

        public ValidationTemplate(INotifyPropertyChanged target)
        {
            // A target that does not implement IValidate leaves _target null, and then neither the
            // constructor nor InitValidation subscribes.
            _target = target as IValidate;
            // ServiceLocator.Current must be set, with an ILogger registered, before any template
            // is built.
            logger = ServiceLocator.Current.GetInstance<ILogger>();
        }

        public ValidationTemplate(INotifyPropertyChanged target, bool withAsync): this(target)
        {
             if(_target != null)
            {
                _validator = GetValidator(target.GetType());
                // Unlike InitValidation, this path does not write IsValid after the first
                // validation.
                _validationResult = _validator.Validate(target);
                if (withAsync)
                {
                    _target.PropertyChanged += ValidateAsync;
                }
                else
                {
                    _target.PropertyChanged+= Validate;
                }
            }
        }

        public void InitValidation()
        {
            if (_target != null)
            {
                _validator = GetValidator(_target.GetType());
                _validationResult = _validator.Validate(_target);
                _target.IsValid = !HasErrors;
                _target.PropertyChanged += Validate;
            }
        }

        private static IValidator GetValidator(Type modelType)
        {
            var validatorName = modelType.Namespace + "." + modelType.Name + "Validator";
            // With throwOnError false, a missing type yields null, which becomes the
            // ArgumentException below. A new validator is created on every call.
            var validatorType = modelType.Assembly.GetType(validatorName, false);

            if (validatorType == null)
            {
                throw new ArgumentException("Type " + validatorName + " not found.");
            }

            return (IValidator) Activator.CreateInstance(validatorType);
        }
        
        public void Validate()
        {
            // Names are captured before revalidating, so properties whose errors disappear still
            // get ErrorsChanged.
            var previousNames = _validationResult?.Errors.Select(x => x.PropertyName).ToList() ?? new List<string>();
            _validationResult = _validator.Validate(_target);
            // ErrorsChanged fires before IsValid is updated, for properties that failed before
            // or fail now.
            foreach (var propertyName in previousNames.Union(_validationResult.Errors.Select(x => x.PropertyName)))
            {
                RaiseErrorsChanged(propertyName);
            }
            _target.IsValid = !HasErrors;
        }

        private void Validate(object sender, PropertyChangedEventArgs e)
        {
            Validate();
        }

        private async void ValidateAsync(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Validate runs in a task from Task.Factory.StartNew, so ErrorsChanged and IsValid
                // may be raised off the calling thread. A thrown exception surfaces at the await
                // and is logged instead of escaping the async void handler.
                await Task.Factory.StartNew(Validate);
            }
            catch (Exception ex)
            {
                logger.Error(ex.ToString());
            }
        }

        public IEnumerable GetErrors(string propertyName)
        {
            IEnumerable<string> result = Enumerable.Empty<string>();
            if (_validationResult != null)
            {
                // Returns every message for the property, not just the first.
                result = _validationResult.Errors.Where(x => x.PropertyName == propertyName).Select(x => x.ErrorMessage);
            }

            return result;
        }

        public bool HasErrors => _validationResult != null && _validationResult.Errors.Count > 0;

        public string Error => _validationResult != null && _validationResult.Errors.Count > 0
            ? string.Join(Environment.NewLine, _validationResult.Errors.Select(x => x.ErrorMessage).ToArray()): "";

        /// <summary>
        /// Returns an empty string when there are no errors at all. Otherwise it joins this
        /// property's messages, which can still be empty.
        /// </summary>
        public string this[string propertyName] =>
            _validationResult != null && _validationResult.Errors.Count > 0
                ? string.Join(Environment.NewLine, GetErrors(propertyName).Cast<string>())
                : "";

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        private void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public string ValidateProperty<TValue>(Expression<Func<TValue>> propertySelector)
        {
            // For () => Name the body is a member access, and its name, Name, is used as the
            // indexer key; any other body returns an empty string.
            var memberExpression = (propertySelector.Body as MemberExpression);
            if (memberExpression == null)
            {
                return string.Empty;
            }

            return this[memberExpression.Member.Name];
        }

        public static ValidationTemplate GetByReflection<T>(T objectToValidate) where T: class, IValidate
        {
            if (objectToValidate != null)
            {
                // Looks up a non-public instance field, named by InjectedFieldName, on the
                // object's runtime type. A null object, an absent field or a value of another type
                // gives null.
                var vtFieldInfo = objectToValidate.GetType().GetField(InjectedFieldName,
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
                if (vtFieldInfo != null)
                {
                    return vtFieldInfo.GetValue(objectToValidate) as ValidationTemplate;
                }
            }
            return null;
        }

        public void Dispose()
        {
            // Both handlers are removed because either one could have been attached; _disposed
            // stays false when there is no target.
            if (!_disposed && _target != null)
            {
                _target.PropertyChanged-= ValidateAsync;
                _target.PropertyChanged -= Validate;
                _disposed = true;
            }
        }
    }
}
