/*
 * Bindable progress row for one process. MessageKey links progress events to the row, and each
 * setter raises PropertyChanged.
 */
using VALTEMEX.WPF.Core.DataModels;

namespace DSMSync
{
	public class ProgressItem : NotifyPropertyBase
	{
		private string _message;
		private int _progressValue;
		private int _progressMaximum;

		public string MessageKey { get; set; }

		public string Message
		{
			get { return _message; }
			set
			{
				_message = value;
				RaisePropertyChanged("Message");
			}
		}

		public int ProgressValue
		{
			get { return _progressValue; }
			set
			{
				_progressValue = value;
				RaisePropertyChanged("ProgressValue");
			}
		}

		public int ProgressMaximum
		{
			get { return _progressMaximum; }
			set
			{
				_progressMaximum = value;
				RaisePropertyChanged("ProgressMaximum");
				// IsProgressVisable is derived from ProgressMaximum, so it is notified here too. A
				// maximum of 0 or less hides the bar.
				RaisePropertyChanged("IsProgressVisable");
			}
		}

		public bool IsProgressVisable => ProgressMaximum > 0;
	}
}
