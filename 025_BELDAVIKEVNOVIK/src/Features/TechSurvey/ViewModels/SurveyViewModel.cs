/*
 * The constructor builds one question model per question and subscribes to each one's
 * answer-change event. When an answer changes, the handler raises a change notice for IsValid,
 * which the Submit command's can-execute check reads. Submit builds the response from the checked
 * answers, hands it to SurveyFinished subscribers and then closes the window.
 */
using System;
using System.Linq;
using System.Windows.Input;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Features.TechSurvey.Entities;
using BELDAVIK.WPF.Core;
using DSMUtilities;
using GalaSoft.MvvmLight.CommandWpf;
using System.Collections.ObjectModel;

namespace BELDAVIK.EVNOVIK.Features.TechSurvey.ViewModels
{
    /// <summary>
    /// The survey shown by SurveyRunner: one QuestionViewModel per question. Submit is enabled
    /// when every question has exactly one answer (QuestionViewModelValidator); it raises
    /// SurveyFinished with the technician's response and closes the window.
    /// </summary>
    public class SurveyViewModel : ViewModel
    {
        private readonly Survey _survey;

        public SurveyViewModel(Survey survey)
        {
            _survey = survey;
            Title = survey.Description;
            Questions = new ObservableCollection<QuestionViewModel>();
            // A null question list is treated as empty. With no questions, IsValid is true at
            // once, because All over an empty sequence returns true.
            foreach (var question in survey.Questions ?? Enumerable.Empty<Question>())
            {
                var questionViewModel = new QuestionViewModel(question);
                questionViewModel.QuestionAnswearChanged += (sender, args) => RaisePropertyChanged(() => IsValid);
                Questions.Add(questionViewModel);
            }

            Submit = new RelayCommand(ExecSubmit, () => IsValid);
        }

        public ObservableCollection<QuestionViewModel> Questions { get; }

        /// <summary>
        /// A question with no checked answer, or with two, fails the check; each question needs
        /// exactly one.
        /// </summary>
        public bool IsValid => Questions.All(q => q.Answears.Count(a => a.IsChecked) == 1);

        public ICommand Submit { get; }

        public event EventHandler<SurveyFinishedEventArgs> SurveyFinished;

        private void ExecSubmit()
        {
            // Only SurveyId, TechNumber and the chosen answers are set here; ResponseId,
            // assignment and sales-org fields keep their defaults.
            var response = new TechResponse
            {
                SurveyId = _survey.SurveyId,
                TechNumber = Utilities.GetUserInformation().TechnicianId,
                Responses = Questions.SelectMany(q => q.Answears.Where(a => a.IsChecked))
                    .Select(a => new TechResponseAnswear { PreDefAnswearId = a.PreDefAnswearId, QuestionId = a.ParentQuestionId })
                    .ToList()
            };
            // Subscribers run before the window closes, so they see the response while the view
            // model is still shown.
            SurveyFinished?.Invoke(this, new SurveyFinishedEventArgs { TechResponse = response });
            WPFWindowManager.Instance.CloseWindow(this);
        }
    }
}
