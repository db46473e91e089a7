/*
 * Wraps a Question entity for binding. It copies the code and description and builds one
 * PredefinedAnswearViewModel per predefined answer. The view model subscribes to each answer's
 * SelectedAnswearChanged, and on every change it re-announces IsValid, recomputes IsAnsweared and
 * raises QuestionAnswearChanged. InitValidation runs before InitData, so validation is prepared
 * before any property is set.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Features.TechSurvey.Entities;

namespace BELDAVIK.EVNOVIK.Features.TechSurvey.ViewModels
{
	public class QuestionViewModel : ValidatedViewModel
	{
		#region Public Properties

		private string _code;
		public string Code
		{
			get { return _code; }
			set
			{
				if (string.Equals(_code, value, StringComparison.Ordinal))
				{
					return;
				}
				_code = value;
				RaisePropertyChanged(() => Code);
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
		/// <summary>
		/// This initial collection is replaced in InitData before any answers are added.
		/// </summary>
		private ObservableCollection<PredefinedAnswearViewModel> _answears = new ObservableCollection<PredefinedAnswearViewModel>();
		public ObservableCollection<PredefinedAnswearViewModel> Answears
		{
			get { return _answears; }
			set
			{
				if (_answears == value)
				{
					return;
				}
				_answears = value;
				RaisePropertyChanged(()=>Answears);
			}
		}

		/// <summary>
		/// True when at least one answer is checked. This differs from validity, which needs
		/// exactly one.
		/// </summary>
		private bool _isAnsweared;
		public bool IsAnsweared
		{
			get { return _isAnsweared; }
			set
			{
				if (Equals(_isAnsweared, value))
				{
					return;
				}
				_isAnsweared = value;
				RaisePropertyChanged(()=>IsAnsweared);
				RaisePropertyChanged(() => IsAnsweared);
			}
		}

		/// <summary>
		/// Raised after each change to any answer's checked state, once IsAnsweared has been
		/// updated.
		/// </summary>
		public event EventHandler<System.EventArgs> QuestionAnswearChanged;
		#endregion
		#region Constructors
		public QuestionViewModel(Question question)
		{
			InitValidation();
	       InitData(question);
		}


		/// <summary>
		/// A null question or a null PredefinedAnswers list throws here, because neither is
		/// checked.
		/// </summary>
		private void InitData(Question question)
		{
			Code = question.Code;
			Label = question.Description;
			Answears = new ObservableCollection<PredefinedAnswearViewModel>();
			foreach (var answear in question.PredefinedAnswers)
			{
				var preDefineAnswear = new PredefinedAnswearViewModel
				{
					Code = answear.Code,
					Label = answear.Description,
					ParentQuestionCode = question.Code,
					ParentQuestionId = question.QuestionId,
					PreDefAnswearId = answear.PreDefAnswearId
				};
				
				// The handler captures this view model. Checking two answers leaves IsAnsweared
				// true, yet IsValid becomes false under QuestionViewModelValidator.
				preDefineAnswear.SelectedAnswearChanged += (sender, args) =>
				{
					// Bound controls re-read IsValid, since a checked-state change can flip the
					// exactly-one rule.
					RaisePropertyChanged(()=>IsValid);
					IsAnsweared = Answears.Any(x => x.IsChecked);
					OnQuestionAnswearChanged(EventArgs.Empty);
				};

				Answears.Add(preDefineAnswear);
			}
		}


		protected virtual void OnQuestionAnswearChanged(EventArgs e)
		{
			var handler = QuestionAnswearChanged;
			handler?.Invoke(this, e);
		}

		#endregion
	}
}
