/*
 * View model for a message dialog that holds a category, title, message text and optional
 * exception. Each setter calls RaisePropertyChanged, even when the value is unchanged, and the
 * constructors fill the fields through those setters.
 */
using System;
using VALTEMEX.WPF.Core.DataModels;

namespace VALTEMEX.WPF.Core.ViewModels
{
    public class MessageViewModel : NotifyPropertyBase
    {
        #region Constructors

        /// <summary>
        /// Sets the category to "Error" and the title to "An error has occurred", taking only the
        /// message from the caller.
        /// </summary>
        public MessageViewModel(String message)
            : this("Error", "An error has occurred", message)
        { }

        /// <summary>
        /// The category becomes "Exception Message"; the title and message move into the
        /// three-string constructor's second and third places before details are stored.
        /// </summary>
        public MessageViewModel(String title, String message, Exception details)
            : this("Exception Message", title, message)
        {
            ExceptionDetails = details;
        }

        /// <summary>
        /// The parameter order is category, title, message, which differs from the order of the
        /// exception overload.
        /// </summary>
        public MessageViewModel(String category, String title, String message)
        {
            Message = message;
            Category = category;
            Title = title;
        }

        #endregion

        #region Properties

        private String _category;

        /// <summary>
        /// The category of this message.
        /// </summary>
        public String Category
        {
            get { return _category; }
            set
            {
                _category = value;
                RaisePropertyChanged(() => Category);
            }
        }

        private String _title;

        /// <summary>
        /// The title of this message.
        /// </summary>
        public String Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        private String _message;

        /// <summary>
        /// The message to display.
        /// </summary>
        public String Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        /// <summary>
        /// Null when no exception was passed, as with the string-only constructors.
        /// </summary>
        private Exception _exceptionDetails;

        /// <summary>
        /// Gets or sets the exception details that can be passed with the error.
        /// </summary>
        public Exception ExceptionDetails
        {
            get { return _exceptionDetails; }
            set
            {
                _exceptionDetails = value;
                RaisePropertyChanged(() => ExceptionDetails);
            }
        }

        #endregion
    }
}
