/*
 * Holds the fields of an email dialog: recipients, blind copy, subject, body and a fixed list of
 * attachments. EmailViewModelValidator checks these fields. Each setter ignores a value that is
 * ordinally equal to the current one and raises change notification only on a real change. Save
 * closes the surrounding DialogHost with a true result, and it can run only while IsValid holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Model;
using DSMUtilities;
using FluentValidation;
using MaterialDesignThemes.Wpf;
using GalaSoft.MvvmLight.CommandWpf;

namespace BELDAVIK.EVNOVIK.Features.Email
{
    public class EmailViewModel : ValidatedViewModel
    {
        private string _to;
        private string _bcc;
        private string _subject;
        private string _body;
        
        public EmailViewModel(string contactEmail, IEnumerable<Attachment> attachments)
        {
            // ToList copies the sequence, so later changes to the passed enumerable do not reach
            // Attachments.
            Attachments = attachments.ToList();
            To = contactEmail;
            Bcc = Utilities.GetUserInformation().Email;
            // Bcc starts as the current user's address. This lower-cased copy is the value the
            // validator compares Bcc against.
            TechnicianEmailAddress = Bcc.ToLower();
            Save = new RelayCommand(() => DialogHost.CloseDialogCommand.Execute(true, Keyboard.FocusedElement), () => IsValid);
            InitValidation();
        }

        public IList<Attachment> Attachments { get; }

        public string To
        {
            get { return _to; }
            set {
                if (string.Equals(_to, value, StringComparison.Ordinal))
                    return;

                _to = value;
                // ToAddresses is computed from To, so its change is announced as well.
                RaisePropertyChanged(()=>ToAddresses);
                RaisePropertyChanged((() => To));
            }
        }

        public string[] ToAddresses => To.Split(';');

        public string Bcc
        {
            get { return _bcc; }
            set
            {
                if (string.Equals(_bcc, value, StringComparison.Ordinal))
                    return;

                _bcc = value;
                RaisePropertyChanged(() => Bcc);
            }
        }

        public string TechnicianEmailAddress { get; }

        public string Subject
        {
            get { return _subject; }
            set {
                if (string.Equals(_subject, value, StringComparison.Ordinal))
                    return;

                _subject = value;
                RaisePropertyChanged(() => Subject);
            }
        }

        public string Body
        {
            get { return _body; }
            set {
                if (string.Equals(_body, value, StringComparison.Ordinal))
                    return;

                _body = value;
                RaisePropertyChanged(()=>Body);
            }
        }

        public ICommand Save { get;} 
        
    }

    public class EmailViewModelValidator : AbstractValidator<EmailViewModel>
    {
        public bool HasValidEmails(string to)
        {
            return System.Text.RegularExpressions.Regex.Replace(to, @"\s+", "").Split(';').All(x => {
                    return System.Text.RegularExpressions.Regex.IsMatch(x, 
                                                      @"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$",
                                                      System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                }) &&
                   to.Length <= 100;
        }
        
        public EmailViewModelValidator()
        {
            RuleFor(x => x.To).NotEmpty();
            // The format check runs only when To is non-empty, so an empty To reports only the
            // NotEmpty error.
            RuleFor(x => x.To).Must(HasValidEmails).When(x => !string.IsNullOrEmpty(x.To));
            // Bcc may be empty, or it may hold the technician's own address in any letter case.
            // Any other address fails.
            RuleFor(x => x.Bcc).Must((vm, x) => string.IsNullOrEmpty(x) || x.ToLower().Equals(vm.TechnicianEmailAddress));
        }
    }

    
}
