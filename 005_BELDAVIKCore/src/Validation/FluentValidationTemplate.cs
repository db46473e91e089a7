/*
 * Runs a FluentValidation validator against an IValidate target and reports the outcome through
 * INotifyDataErrorInfo. The validator is found by a naming convention and cached per model type in
 * a static dictionary shared by all instances. Start or StartAsync validates once and writes
 * IsValid. After that, the whole target is validated again on each of its PropertyChanged events,
 * and ErrorsChanged is raised for properties that now fail or no longer fail. Stop and Dispose
 * unsubscribe and drop the result.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using FluentValidation;
using FluentValidation.Results;

namespace BELDAVIK.Core.Validation
{
    public class FluentValidationTemplate : INotifyDataErrorInfo, IDisposable
    {
        #region Fields

        /// <summary>
        /// Keyed by the model type's handle. Only validators that were found are stored, so a type
        /// without one is searched again each time a template is constructed.
        /// </summary>
        private static readonly ConcurrentDictionary<RuntimeTypeHandle, IValidator> Validators = new ConcurrentDictionary<RuntimeTypeHandle, IValidator>();

        private readonly IValidate _target;

        private ValidationResult _validationResult;

        #endregion //Fields

        #region Constructors

        public FluentValidationTemplate(IValidate target)
        {
            _target = target;
            Validator = GetValidator(_target?.GetType());
        }

        #endregion //Constructors

        #region Methods

        public async void StartAsync()
        {
            if (_target == null || Validator == null)
            {
                return;
            }

            // The handler is attached only after this first validation completes, so property
            // changes made while it runs are not validated.
            _validationResult = await Validator.ValidateAsync(_target);
            _target.IsValid = !HasErrors;
            _target.PropertyChanged += ValidateAsync;
        }

        public void Start()
        {
            if (_target == null || Validator == null)
            {
                return;
            }
            _validationResult = Validator.Validate(_target);

            _target.IsValid = !HasErrors;
            _target.PropertyChanged += Validate;
        }

        public void Stop()
        {
            if (_target == null || Validator == null)
            {
                return;
            }

            _target.PropertyChanged -= ValidateAsync;
            _target.PropertyChanged -= Validate;
            // With the result cleared, HasErrors reads false and GetErrors returns an empty
            // sequence until Start runs again.
            _validationResult = null;

        }

        private static IValidator GetValidator(Type modelType)
        {
            IValidator validator = null;
            if (modelType == null || Validators.TryGetValue(modelType.TypeHandle, out validator))
            {
                return validator;
            }

            // For a model type Shop.Order, the validator must be named Shop.OrderValidator and
            // live in the same assembly as the model.
            var vlaidatorName = modelType.Namespace + "." + modelType.Name + "Validator";
            var typeInfo = modelType.GetTypeInfo();
            var validatorType = typeInfo.Assembly.GetType(vlaidatorName);
            if (validatorType == null)
            {
                return null;
            }

            // Activator.CreateInstance needs a public parameterless constructor, and the created
            // instance is shared by every template for that type.
            Validators[modelType.TypeHandle] = validator = (IValidator)Activator.CreateInstance(validatorType);

            return validator;
        }

        #endregion //Methods

        #region EventHandlers

        private void Validate(object sender, PropertyChangedEventArgs e)
        {
            var previous = _validationResult;
            _validationResult = Validator.Validate(_target);
            // IsValid is written only when it differs from the new result.
            if (this._target.IsValid != !this.HasErrors)
            {
                this._target.IsValid = !this.HasErrors;
            }
            // A property with two errors raises ErrorsChanged twice here.
            foreach (var error in this._validationResult.Errors)
            {
                this.RaiseErrorsChanged(error.PropertyName);
            }
            // Example: previous errors were on Name and Age, and the new errors are on Name only.
            // The loop above raised Name, and this call raises Age.
            RaiseClearedErrors(previous);
        }

        private async void ValidateAsync(object sender, PropertyChangedEventArgs e)
        {
            var previous = this._validationResult;
            this._validationResult = await Validator.ValidateAsync(_target);
            if (_target.IsValid != !this.HasErrors)
            {
                _target.IsValid = !this.HasErrors;
            }
            foreach (var error in this._validationResult.Errors)
            {
                this.RaiseErrorsChanged(error.PropertyName);
            }
            RaiseClearedErrors(previous);
        }

        #endregion //EventHandlers

        #region Properties

        public IEnumerable GetErrors(string propertyName)
        {
            // Take(1) limits each property to its first message; before any result exists the
            // sequence is empty.
            return _validationResult?.Errors.Where(x => x.PropertyName == propertyName).Select(x => x.ErrorMessage).Take(1) ?? Enumerable.Empty<string>();
        }

        public bool HasErrors => _validationResult?.Errors.Any() == true;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        private void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        private void RaiseClearedErrors(ValidationResult previous)
        {
            if (previous == null || _validationResult == null)
            {
                return;
            }
            // Selects distinct names that had an error before but have none now.
            foreach (var name in previous.Errors.Select(x => x.PropertyName).Distinct()
                .Where(n => !_validationResult.Errors.Any(y => y.PropertyName == n)))
            {
                RaiseErrorsChanged(name);
            }
        }

        public IValidator Validator { get; }


        #endregion //Properties

        public void Dispose()
        {
            Stop();
        }
    }
}
