/*
 * Holds the editable contact person of a form: first and last name, phone, email and job title. It
 * also holds a chosen language, title and gender, picked from lists loaded from ReferenceData in
 * the constructor, plus a checkable list of contact-function rows. The constructor watches the
 * rows' IsChecked flags, so toggling a row re-announces both the list and IsValid. IsValid caches
 * the base-class result and announces changes to itself and to ErrorTooltip.
 * ContactViewModelValidator requires non-empty first and last names.
 */
namespace BELDAVIK.EVNOVIK.Features.Contact
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reactive.Linq;
    using FluentValidation;

    using BELDAVIK.Core.Extensions;
    using BELDAVIK.EVNOVIK.Core.MVVM;
    using BELDAVIK.EVNOVIK.Core.Rx;
    using BELDAVIK.WPF.Core.Common;

    using DSMUtilities;
    using DSMUtilities.Localization;

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    #endregion Using Directives
    #pragma warning disable 1591, 1573, 1570, 1574
    public class ContactViewModel : ValidatedViewModel
    {
        #region Fields

        private ObservableCollection<ContactFunctionViewModel> contactFunctionsVM;

        private ObservableCollection<KeyValuePair<string, string>> languages;

        private ObservableCollection<IContactTitle> contactTitles;

        private ObservableCollection<IGender> genders;

        private KeyValuePair<string, string>? contactLanguage;

        private IGender contactGender;

        private IContactTitle contactTitle;

        private string contactFirstName;

        private string contactLastName;

        private string contactPhone;

        private string contactEmail;

        private string contactJobTitle;

        /// <summary>
        /// Starts true, so the first read of IsValid that finds the model invalid counts as a
        /// change and raises notifications.
        /// </summary>
        private bool _isValid = true;

        #endregion Fields

        #region CTOR

        public ContactViewModel()
        {
            // Each reference contact function becomes an unchecked row through FromContactEntity.
            ContactFunctionsVM =
                new ObservableCollection<ContactFunctionViewModel>(
                                                                   ReferenceData.Instance.ContactFunctions.Select(
                                                                                                                  ContactFunctionViewModel
                                                                                                                      .FromContactEntity
                                                                       )
                );

            Languages =
                ReferenceData.Instance.SAPContactLanguages.ToObservableCollection().ToObservableCollection();

            ContactTitles = ReferenceData.Instance.ContactTitles.ToObservableCollection().ToObservableCollection();

            Genders = new ObservableCollection<IGender>(ReferenceData.Instance.Genders);

            // DistinctUntilChanged drops a notification equal to the one just before it. ObserveOn
            // moves the handler onto a task-pool thread, so the two change notifications are
            // raised off the thread that toggled the checkbox.
            Observables.Add(
                            ContactFunctionsVM.OnCollectionItemPropertyChange(p => p.IsChecked)
                                              .DistinctUntilChanged()
                                              .ObserveOn(System.Reactive.Concurrency.TaskPoolScheduler.Default)
                                              .Subscribe(
                                                         data =>
                                                         {
                                                             RaisePropertyChanged(() => ContactFunctionsVM);
                                                             RaisePropertyChanged(() => IsValid);
                                                         }
                                              )
            );

            // Called last, after all reference lists and the row subscription exist.
            InitValidation();
        }

        #endregion CTOR

        #region Properties

        /// <summary>
        /// Each read asks the base class again. Only when that answer differs from the cached
        /// _isValid does it update the cache and notify for IsValid and ErrorTooltip. Example:
        /// cache true, base now false, so the cache becomes false, two notifications fire and false
        /// is returned. A binding that re-reads IsValid then finds false equal to the cache and
        /// raises nothing, so the re-read does not loop.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                var isValid = CheckIsValid();
                if (isValid != _isValid)
                {
                    _isValid = isValid;
                    RaisePropertyChanged(() => IsValid);
                    RaisePropertyChanged(() => ErrorTooltip);
                }
                return _isValid;
            }
        }

        /// <summary>
        /// Reads the base-class result directly; reading IsValid here would call the override above
        /// and recurse.
        /// </summary>
        private bool CheckIsValid()
        {
            return base.IsValid;
        }
        public ObservableCollection<ContactFunctionViewModel> ContactFunctionsVM
        {
            get => contactFunctionsVM;
            set
            {
                // ObservableCollection compares by reference here, so only a different collection
                // instance is assigned and announced. Replacing it does not move the IsChecked
                // subscription made in the constructor to the new collection.
                if (Equals(contactFunctionsVM, value))
                {
                    return;
                }

                contactFunctionsVM = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> Languages
        {
            get => languages;
            set
            {
                if (Equals(languages, value))
                {
                    return;
                }

                languages = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<IContactTitle> ContactTitles
        {
            get => contactTitles;
            set
            {
                if (Equals(contactTitles, value))
                {
                    return;
                }

                contactTitles = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<IGender> Genders
        {
            get => genders;
            set
            {
                if (Equals(genders, value))
                {
                    return;
                }

                genders = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Nullable so that no language need be selected; Equals treats two nulls as equal and
        /// otherwise compares both key and value of the pairs.
        /// </summary>
        public KeyValuePair<string, string>? ContactLanguage
        {
            get => contactLanguage;
            set
            {
                if (Equals(contactLanguage, value))
                {
                    return;
                }

                contactLanguage = value;
                // SelectedContactLanguage is derived from this field, so it is announced together
                // with it.
                RaisePropertyChanged("SelectedContactLanguage");
                RaisePropertyChanged();
            }
        }

        public string SelectedContactLanguage
        {
            get
            {
                // With nothing selected this returns an empty string rather than null; otherwise
                // it returns the pair's Value, not its Key.
                if (ContactLanguage == null)
                {
                    return string.Empty;
                }

                return ContactLanguage.Value.Value;
            }
        }

        public IGender ContactGender
        {
            get => contactGender;
            set
            {
                // Reference comparison: an equal but different gender instance is still assigned
                // and announced.
                if (ReferenceEquals(contactGender, value))
                {
                    return;
                }

                contactGender = value;
                RaisePropertyChanged();
            }
        }

        public IContactTitle ContactTitle
        {
            get => contactTitle;
            set
            {
                if (ReferenceEquals(contactTitle, value))
                {
                    return;
                }

                contactTitle = value;
                // ContactHonorificTitle is computed from the title, so its notification
                // accompanies this one.
                RaisePropertyChanged("ContactHonorificTitle");
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Null when no title is selected.
        /// </summary>
        public string ContactHonorificTitle => ContactTitle?.ContactTitleText;

        public string ContactFirstName
        {
            get => contactFirstName;
            set
            {
                // Ordinal comparison, as in the other text setters: a case change, or null versus
                // an empty string, counts as a change.
                if (string.Equals(contactFirstName, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                contactFirstName = value;
                RaisePropertyChanged();
            }
        }



        public string ContactLastName
        {
            get => contactLastName;
            set
            {
                if (string.Equals(contactLastName, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                contactLastName = value;
                RaisePropertyChanged();
            }
        }

        public string ContactPhone
        {
            get => contactPhone;
            set
            {
                if (string.Equals(contactPhone, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                contactPhone = value;
                RaisePropertyChanged();
            }
        }

        public string ContactEmail
        {
            get => contactEmail;
            set
            {
                if (string.Equals(contactEmail, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                contactEmail = value;
                RaisePropertyChanged();
            }
        }

        public string ContactJobTitle
        {
            get => contactJobTitle;
            set
            {
                if (string.Equals(contactJobTitle, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                contactJobTitle = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Reading IsValid here can itself raise notifications when validity has just changed. The
        /// tooltip is empty while valid and otherwise the translated text for the error key.
        /// </summary>
        public string ErrorTooltip =>
            IsValid
                ? string.Empty
                : TranslationFactory.Instance.TranslationSupport.GetText(
                                                                         "EVNOVIK_SUMMARY_CONTACT_ERROR_TOOLTIP"
                                                                        );

        #endregion Properties
    }

    public class ContactViewModelValidator : FluentValidation.AbstractValidator<ContactViewModel>
    {
        public ContactViewModelValidator()
        {
            // NotEmpty fails for null, empty and whitespace-only names; WithName gives each rule a
            // translated display name for its messages.
            RuleFor(x => x.ContactFirstName).NotEmpty().WithName(TranslationDictionary.GetText("EVNOVIK_COMMON_FIRSTNAME"));
            RuleFor(x => x.ContactLastName).NotEmpty().WithName(TranslationDictionary.GetText("EVNOVIK_COMMON_LASTNAME"));
        }
    }
    #pragma warning restore 1591, 1573, 1570, 1574
}
