/*
 * Wraps one view-model value. Assigning Value goes through SetValue, where BeforeChange can veto;
 * the value is then stored and announced, every validator is rerun, and AfterChange is raised. The
 * resulting errors feed Errors, Error, IsValid and the IDataErrorInfo indexer used by WPF
 * bindings. IsEnabled and IsReadonly are two views of one flag; when read-only, Value ignores
 * assignments while SetValue and Clear throw.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace BELDAVIK.WPF.Core.Prop
{
    [DebuggerDisplay("{Value}, Valid: {IsValid}")]
    public class ViewModelProperty<T> : INotifyPropertyChanged, IDataErrorInfo, IValidable<T>, IValidable, IChangable<T>, IChangable
    {
        #region events
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<BeforeChangeEventArgs<T>> BeforeChange;
        public event EventHandler AfterChange;
        public event EventHandler ValidationStatusChanged;

        #endregion events

        #region fields
        private T _value;
        private readonly List<IValidator<T>> _validators = new List<IValidator<T>>();
        private readonly List<string> _errors = new List<string>();
        /// <summary>
        /// Created once over _errors, so Errors always shows the list's current contents without
        /// copying.
        /// </summary>
        private readonly ReadOnlyCollection<string> _errorsReadOnlyCollection;
        private bool _enabled = true;
        #endregion fields

        #region properties
        /// <summary>
        /// Обертываемое вью значение
        /// </summary>
        public T Value
        {
            get { return _value; }
            set
            {
                // Equal values return before the read-only check, so assigning the same value
                // raises nothing.
                if (EqualityComparer<T>.Default.Equals(value, _value)) return;
                if (IsReadonly) return;
                SetValue(value, ValueChangeEvents.All);
            }
        }
        #endregion properties

        #region constructors

        public ViewModelProperty()
        {
            _errorsReadOnlyCollection = new ReadOnlyCollection<string>(_errors);
        }

        public ViewModelProperty(T initialValue)
            : this()
        {
            // Validation runs here with no validators yet, so the instance starts valid until
            // AddValidator revalidates.
            SetValue(initialValue, ValueChangeEvents.None);
        }

        #endregion constructors

        #region methods

        public void SetValue(T value, ValueChangeEvents eventsToRaise)
        {
            // Unlike the Value setter, which silently ignores writes when read-only, direct calls
            // throw.
            if (IsReadonly) throw new InvalidOperationException("Instance is ReadOnly and cannot change value");
            if (eventsToRaise.HasFlag(ValueChangeEvents.BeforeChange))
            {
                var beforeChangeArgs = new BeforeChangeEventArgs<T>(value);
                if (this.BeforeChange != null) BeforeChange(this, beforeChangeArgs);
                if (beforeChangeArgs.CancelChange)
                {
                    // On cancel, Value is still announced so a bound control already showing the
                    // rejected input rereads the kept value.
                    if (this.PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("Value"));
                    return;
                }
            }
            _value = value;
            if (this.PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("Value"));

            // Validation runs whatever eventsToRaise holds, and before AfterChange so its handlers
            // see current errors.
            Validate();
            if (eventsToRaise.HasFlag(ValueChangeEvents.AfterChange))
            {
                if (this.AfterChange != null) AfterChange(this, EventArgs.Empty);
            }
        }

        #region IDataErrorInfo Members

        public string this[string columnName]
        {
            get
            {
                // WPF asks for errors by property name; only Value has any, reported as the first
                // error.
                if (columnName == "Value") return Error;
                return null;
            }
        }

        public string Error
        {
            get
            {
                return Errors.FirstOrDefault();
            }
        }

        #endregion

        public void AddValidator(IValidator<T> validator)
        {
            if (validator == null) throw new ArgumentNullException("validator");
            _validators.Add(validator);
            Validate();
        }

        public bool Validate()
        {
            var isValidOld = IsValid;
            _errors.Clear();
            foreach (var validator in _validators)
            {
                var errorMessage = validator.Validate(_value);
                if (string.IsNullOrEmpty(errorMessage)) continue;
                _errors.Add(errorMessage);
                // A failing cut-off validator stops the loop, so later validators add no messages;
                // a failing cut-off null check hides a length error listed after it.
                if (validator.ValidationCutOff) break;
            }
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("Errors"));
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("IsValid"));
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("Error"));
            var isValidNew = IsValid;

            // Fires only when validity flips; going from one error to two raises nothing.
            if (isValidOld != isValidNew)
                if (ValidationStatusChanged != null) ValidationStatusChanged(this, EventArgs.Empty);

            return isValidNew;
        }

        public IEnumerable<string> Errors
        {
            get { return _errorsReadOnlyCollection; }
        }

        public bool IsValid
        {
            get { return !Errors.Any(); }
        }

        public bool IsEnabled
        {
            get { return _enabled; }
            set
            {
                if (value == _enabled) return;
                _enabled = value;
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("IsEnabled"));
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("IsReadonly"));
            }
        }

        public bool IsReadonly
        {
            get { return !_enabled; }
            set
            {
                // Setting IsReadonly to true is a change only while _enabled is true, hence
                // comparing value with _enabled itself.
                if (value != _enabled) return;
                _enabled = !value;
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("IsEnabled"));
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("IsReadonly"));
            }
        }

        public static implicit operator T(ViewModelProperty<T> p)
        {
            return p.Value;
        }

        #endregion methods

        #region Команда для очистки свойства

        private ICommand _clearCommand;
        public ICommand ClearCommand
        {
            get { return _clearCommand ?? (_clearCommand = new RelayCommand(Clear, () => IsEnabled)); }
        }

        public void Clear()
        {
            if (IsReadonly) throw new InvalidOperationException("Instance is ReadOnly and cannot change value");
            // Goes through the Value setter, so events and validation run, and clearing an
            // already-default value does nothing.
            Value = default(T);
        }
        #endregion Команда для очистки свойства

    }
}
