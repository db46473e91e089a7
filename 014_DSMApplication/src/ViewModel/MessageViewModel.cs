/*
 * Shows a message dialog with a heading, an explanation and one or two buttons, and records which
 * button closed it. The Yes and No commands each set one flag before asking WPFWindowManager to
 * close this view model's window, so Accepted or Snoozed tells which button ended the dialog. The
 * notes command looks for a release-notes file for the stored Version. If the file is missing, it
 * opens a nested message dialog that uses this same class.
 */
using BELDAVIK.WPF.Core;
using DSMUtilities;
using DSMUtilities.Localization;
using Localization = DSMUtilities.Localization;
using VALTEMEX.WPF.Core;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;

namespace DSMApplication.ViewModel
{
    public class MessageViewModel : DSMBaseViewModel
    {
        /// <summary>
        /// NoButton and Version are optional. Version is only read by NotesCommand.
        /// </summary>
        public MessageViewModel(string title, string largeHeading, string smallExplanation, string yesButton, string noButton = null, string version = null)
        {
            Title = title;
            LargeHeading = largeHeading;
            SmallExplanation = smallExplanation;
            YesButton = yesButton;
            NoButton = noButton;
            Version = version;
        }


        public string Title { get; set; }
        public string LargeHeading { get; set; }
        public string SmallExplanation { get; set; }
        public string YesButton { get; set; }
        public string NoButton { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// Accepted and Snoozed start false, and only YesCommand and NoCommand set them. If the
        /// window closes any other way, both stay false.
        /// </summary>
        public bool Accepted { get; set; }
        public bool Snoozed { get; set; }

        public ICommand YesCommand
        {

            get
            {
                // Each read of the property builds a new command object. The flag is set before
                // CloseWindow, so it is already in place when the window goes away.
                return new DelegateCommand(() =>
                {
                    Accepted = true;
                    WPFWindowManager.Instance.CloseWindow(this);
                });
            }
        }

        public ICommand NoCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    Snoozed = true;
                    WPFWindowManager.Instance.CloseWindow(this);
                });
            }
        }

        public ICommand NotesCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Builds LocalUserAppDataPath\DSM\ReleaseNotes\<Version>\ReleaseNotes.rtf.
                    // Version must be set, because Path.Combine rejects a null part.
                    var path = Path.Combine(StaticUtilities.LocalUserAppDataPath, @"DSM\ReleaseNotes");
                    path = Path.Combine(path, Version);
                    path = Path.Combine(path, @"ReleaseNotes.rtf");

                    if (File.Exists(path))
                    {
                        Process.Start(path);
                    }
                    else
                    {
                        // The fallback dialog has only a localized heading and an OK button. Its
                        // Version is null, and this dialog is passed as the owner.
                        MessageViewModel message = new MessageViewModel("", Localization.TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHRELEASENOTES"), "", Localization.TranslationFactory.Instance.TranslationSupport.GetText("AUTH_BTN_OK"), null);
                        WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, message, this);
                    }
                    
                });
            }
        }




    }
}
