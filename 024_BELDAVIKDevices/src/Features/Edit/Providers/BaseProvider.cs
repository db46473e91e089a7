using BELDAVIK.Core.MVVM;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AutoCompleteTextBox.Editors;

namespace BELDAVIK.Devices.Features.Edit.Providers
{
    /// <summary>
    ///     Basic implementation of the <see cref="ISuggestionProvider" />
    /// </summary>
    /// <typeparam name="T">The type of data that work with this provider</typeparam>
    public abstract class BaseProvider<T> : ViewModel, ISuggestionProvider where T : class
    {
        /// <summary>
        /// Defaults: an empty filter still yields suggestions, capped at 100 items.
        /// </summary>
        private bool _allowEmptyFilter = true;
        private bool _isCaseInsensitive = true;
        private string _lastFilter;
        private int _maxResultCount = 100;
        private ObservableCollection<T> _data;

        private readonly Func<string, string, bool> _matchPredicate;

        private readonly StringComparison _comparison = StringComparison.CurrentCultureIgnoreCase;

        /// <summary>
        /// Selects the string of each item that the filter text is matched against.
        /// </summary>
        protected abstract Func<T, string> FilterFunc { get; set; }

        public BaseProvider()
        {
            // Bound to the virtual StartsWith, so a subclass override changes matching for all
            // suggestions.
            this._matchPredicate = this.StartsWith;
        }

        #region Public properties

        /// <summary>
        ///     If true - provider will return suggestions when the filter string is empty, otherwise nothing
        /// </summary>
        public virtual bool AllowEmptyFilter
        {
            get => _allowEmptyFilter;
            set
            {
                if (Equals(_allowEmptyFilter, value))
                {
                    return;
                }

                this._allowEmptyFilter = value;
                this.OnPropertyChanged("AllowEmptyFilter");
            }
        }

        public virtual bool IgnoreCase
        {
            get => _isCaseInsensitive;
            set
            {
                if (Equals(_isCaseInsensitive, value))
                {
                    return;
                }

                this._isCaseInsensitive = value;
                this.OnPropertyChanged("IgnoreCase");
            }
        }

        /// <summary>
        ///     Last fileter string
        /// </summary>
        public virtual string LastFilter
        {
            get => _lastFilter;
            set
            {
                if (string.Equals(_lastFilter, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._lastFilter = value;
                this.OnPropertyChanged("LastFilter");
            }
        }

        /// <summary>
        ///     Max result suggestion count
        /// </summary>
        public virtual int MaxSuggestionCount
        {
            get => _maxResultCount;
            set
            {
                if (Equals(_maxResultCount, value))
                {
                    return;
                }

                this._maxResultCount = value;
                this.OnPropertyChanged("MaxSuggestionCount");
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        ///     Get suggestions for auto complete textbox
        /// </summary>
        /// <param name="filter">The filter string</param>
        public virtual IEnumerable GetSuggestions(string filter)
        {
            // Recorded before any early return, so empty filters are remembered too.
            this.LastFilter = filter;

            // A whitespace-only filter counts as empty. When empty filters are disallowed the
            // result is null, not an empty list. Otherwise the first MaxSuggestionCount items come
            // back in Data order.
            if (string.IsNullOrWhiteSpace(filter))
            {
                return !AllowEmptyFilter ? null : this.Data.Take(MaxSuggestionCount).ToList();
            }

            // ToList returns a snapshot, so later changes to Data do not alter suggestions already
            // handed out. A count of 0 or less yields an empty list.
            return this.Data.Where(x => this._matchPredicate(FilterFunc(x), filter)).Take(this.MaxSuggestionCount).ToList();
        }

        #endregion

        #region Protected properties       

        /// <summary>
        ///     All data
        /// </summary>
        protected ObservableCollection<T> Data
        {
            get => _data;
            set
            {
                if (Equals(_data, value))
                {
                    return;
                }

                this._data = value;
                this.OnPropertyChanged("Data");
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        ///     The comparean perdicate
        /// </summary>
        /// <param name="source">Source string to compare</param>
        /// <param name="value">Compared string with source</param>
        /// <returns>True if the source starts with the compared string</returns>
        protected virtual bool StartsWith(string source, string value)
        {
            // A null item string or null filter never matches.
            if (source == null || value == null)
            {
                return false;
            }

            // Uses the current culture and ignores case, for example "bal" matches "Balance".
            return source.StartsWith(value, this._comparison);
        }

        #endregion
    }
}
