using VALTEMEX.Data.Core;
using System.Windows.Input;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.WPF.Core.Common;
using GalaSoft.MvvmLight.CommandWpf;

namespace BELDAVIK.EVNOVIK.Features.Contact
{
    /// <summary>
    /// Used internally in EVNOVIK to manage form state on the edit contact form.
    /// </summary>
    public class EditContactViewModel : ContactViewModel
    {
        bool _isContactEditFormVisible;
        /// <summary>
        /// Indicates whether contact form is visible
        /// </summary>
        public bool IsContactEditFormVisible
        {
            get { return _isContactEditFormVisible; }
            set
            {
                // Skipping unchanged values avoids redundant change notifications to bindings.
                if (Equals(_isContactEditFormVisible, value)) return;
                _isContactEditFormVisible = value;
                RaisePropertyChanged(()=>IsContactEditFormVisible);
                // Opening the form resets the edited flag, so only a save made during this visit
                // marks the contact as edited.
                if (_isContactEditFormVisible)
                {
                    IsContactEdited = false;
                }
            }
        }

        bool _isReplacingContact;
        /// <summary>
        /// Indicates whether a contact has been selected to be replaced.
        /// </summary>
        public bool IsReplacingContact
        {
            get { return _isReplacingContact; }
            set
            {
                if (Equals(_isReplacingContact, value)) return;
                _isReplacingContact = value;
                // The header and every contact field are re-raised because their displayed values
                // depend on whether a contact is being replaced.
                RaisePropertyChanged(() => HeaderLabel);
                RaisePropertyChanged(() => IsReplacingContact);
                RaisePropertyChanged(() => ContactHonorificTitle);
                RaisePropertyChanged(() => ContactFirstName);
                RaisePropertyChanged(() => ContactLastName);
                RaisePropertyChanged(() => ContactEmail);
                RaisePropertyChanged(() => ContactPhone);
                RaisePropertyChanged(() => ContactJobTitle);
                RaisePropertyChanged(() => ContactLanguage);
                RaisePropertyChanged(() => ContactFunctionsVM);
            }
        }

        /// <summary>
        /// Command for hiding form when save is
        /// used for saving state, is exposed in a property so it can be validation aware
        /// </summary>
        public ICommand SaveContact
        {
            get
            {
                // A new command is built on each get, so the binding that reads it decides which
                // instance is live.
                return new RelayCommand(() =>
                     {
                         // The flag is set before the form is hidden; hiding it does not reset the
                         // flag, because only opening it does.
                         IsContactEdited = true;
                         IsContactEditFormVisible = false;
                     }
                ,
                () => IsValid);
            }

        }

        /// <summary>
        /// Command for hiding form when cancel is clicked
        /// </summary>
        public ICommand CancelContactChange
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Cancel discards the edit by clearing the flag before the form is hidden.
                    IsContactEdited = false;
                    IsContactEditFormVisible = false;
                    
                });
            }
        }

        bool _isContactEdited;
        /// <summary>
        /// Indicates whether a contact's properties has ever been edited
        /// </summary>
        public bool IsContactEdited
        {
            get { return _isContactEdited; }
            set
            {
                if (Equals(_isContactEdited, value)) return;
                 _isContactEdited = value;
                RaisePropertyChanged(() => IsContactEdited);
            }
        }
    
        /// <summary>
        /// The header label based on wether a form isReplacing or modifying a contact
        /// </summary>
        public string HeaderLabel
        {
            get
            {
                // The translation key depends on replace versus modify mode.
                if (IsReplacingContact) return TranslationDictionary.GetText("EVNOVIK_CONTACT_CHANGE_REPLACE");
                return TranslationDictionary.GetText("EVNOVIK_CONTACT_EDIT_MODIFY");
            }
        }

        /// <summary>
        /// Resets the fields to their default value.
        /// </summary>
        public void ClearFields()
        {
            // The title and language are cleared to null, and the text fields to empty strings.
            ContactTitle = null;
            ContactFirstName = string.Empty;
            ContactLastName = string.Empty;
            ContactEmail = string.Empty;
            ContactPhone = string.Empty;
            ContactJobTitle = string.Empty;
            // Function checkboxes are unchecked in place rather than the list being replaced.
            ContactFunctionsVM.ForEach(x=>x.IsChecked = false);
            ContactLanguage = null;
        }
    }

    /// <summary>
    /// Edit contact validation
    /// </summary>
    public class EditContactViewModelValidator : ContactViewModelValidator
    {

    }

 
}
