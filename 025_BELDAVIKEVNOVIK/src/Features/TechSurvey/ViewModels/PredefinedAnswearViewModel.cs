/*
 * View model for one predefined answer of a question. It holds the answer's code, label, id,
 * parent question code and id, and its checked state. Each setter ignores an unchanged value and
 * otherwise raises PropertyChanged. IsChecked additionally raises SelectedAnswearChanged, which
 * QuestionViewModel subscribes to so it can recompute its own state.
 */
using System;
using System.Linq.Expressions;
using BELDAVIK.EVNOVIK.Core.MVVM;

namespace BELDAVIK.EVNOVIK.Features.TechSurvey.ViewModels
{
	public class PredefinedAnswearViewModel : ViewModel
	{
		private bool _isChecked;

		#region Public Properties

		private string _code;
		public string Code
		{
			get { return _code;}
			set
			{
				// Ordinal comparison is case-sensitive, and two nulls count as equal, so setting
				// null twice raises nothing.
				if (string.Equals(_code, value, StringComparison.Ordinal))
				{
					return;
				}
				_code = value;
				RaisePropertyChanged(()=>Code);
			}
		}

		private string _label;
		public string Label
		{
			get { return _label;}
			set
			{
				if (string.Equals(_label, value, StringComparison.Ordinal))
				{
					return;
				}
				_label = value;
				RaisePropertyChanged(()=>Label);
			}
		}


		private string _parentQuestionCode;
		public string ParentQuestionCode
		{
			get { return _parentQuestionCode; }
			set
			{
				if (string.Equals(_parentQuestionCode, value, StringComparison.Ordinal))
				{
					return;
				}
				_parentQuestionCode = value;
				RaisePropertyChanged(()=>ParentQuestionCode);
			}
		}

		private long _parentQuestionId;
		public long ParentQuestionId
		{
			get { return _parentQuestionId; }
			set
			{
				if (Equals(_parentQuestionId, value))
				{
					return;
				}
				_parentQuestionId = value;
				RaisePropertyChanged(()=>ParentQuestionId);
			}
		}


		private long _preDefAnswearId;
		public long PreDefAnswearId
		{
			get { return _preDefAnswearId; }
			set
			{
				if (Equals(_preDefAnswearId, value))
				{
					return;
				}
				_preDefAnswearId = value;
				RaisePropertyChanged(()=>PreDefAnswearId);
			}
		}

		public bool IsChecked
		{
			get { return _isChecked; }
			set
			{
				if (Equals(_isChecked, value))
				{
					return;
				}
				_isChecked = value;
				RaisePropertyChanged(()=>IsChecked);
				// Raised after the new value is stored, so handlers read the updated IsChecked.
				OnAnswearSelected(EventArgs.Empty);
			}
		}
		#endregion
		#region Events
		public event EventHandler<System.EventArgs> SelectedAnswearChanged;

		protected virtual void OnAnswearSelected(EventArgs e)
		{
			// Copying the delegate first keeps a handler removed between the null check and the
			// call from causing a null invocation.
			var handler = SelectedAnswearChanged;
			handler?.Invoke(this, e);
		}
		#endregion
	}
}
