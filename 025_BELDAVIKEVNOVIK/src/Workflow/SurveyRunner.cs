/*
 * Workflow step with Order 4 that shows each active technician survey as a dialog and saves the
 * answers, but only for a direct technician whose assignment is marked complete. Survey text is
 * fetched in the current UI language, falling back to a fixed default language code. The finish
 * handler stamps each response with the assignment id and sales org before saving.
 */
using BELDAVIK.EVNOVIK.Features.AssignmentWizard;
using BELDAVIK.EVNOVIK.Features.TechSurvey;
using BELDAVIK.EVNOVIK.Features.TechSurvey.Entities;
using BELDAVIK.EVNOVIK.Features.TechSurvey.ViewModels;
using DSMUtilities;
using DSMUtilities.Localization;
using BELDAVIK.WPF.Core;

namespace BELDAVIK.EVNOVIK.Workflow
{
    public class SurveyRunner : IWorkflowItem<AssignmentWizardViewModel>
    {
        private readonly ITechSurveyRepository _techSurveyRepository;
        /// <summary>
        /// Used only when no survey exists in the current UI language.
        /// </summary>
        private readonly string _defaultLanguage = "ENU";

        public SurveyRunner(ITechSurveyRepository techSurveyRepository)
        {
            // Fails at construction rather than on the first Run.
            if (techSurveyRepository == null)
                {
                throw new System.ArgumentNullException("techSurveyRepository");
                }
          _techSurveyRepository = techSurveyRepository;
        }

        public int Order { get { return 4; } }


        public void Run(AssignmentWizardViewModel wizardViewModel)
        {
            //Dont run for third party
            if (Utilities.GetUserInformation().IsDirectTechnician == false) return;

            // A null completion flag counts as not complete, so no survey is shown.
            if (wizardViewModel.Confirmation.IsAssignmentComplete == null || wizardViewModel.Confirmation.IsAssignmentComplete.Value == false)
            {
                return;
            }

            foreach (var surveyId in _techSurveyRepository.GetActiveTechSurveyIds())
            {
                //Get Localized Survey or default to English if localized not exist
                Survey survey = _techSurveyRepository.GetTechSurveyDetails(surveyId, TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code) ?? _techSurveyRepository.GetTechSurveyDetails(surveyId, _defaultLanguage);
                // A survey found in neither language is skipped without notice.
                if (survey != null)
                {
                    var techSurveyViewModel = new SurveyViewModel(survey);
                    // The handler captures the wizard view model, so the identifiers are read from
                    // its confirmation when the survey finishes.
                    techSurveyViewModel.SurveyFinished += (sender, args) =>
                        {
                            args.TechResponse.CSAAssignmentIdentifier = wizardViewModel.Confirmation.AssignmentId;
                            args.TechResponse.SalesOrgCode = wizardViewModel.Confirmation.SalesOrg;
                            // A failed save is reported instead of ending the application; the finish goes on.
                            try
                            {
                                _techSurveyRepository.SaveTechResponse(args.TechResponse);
                            }
                            catch (System.Exception)
                            {
                                WPFMessageManager.Instance.DisplayMessage(techSurveyViewModel, "The survey response could not be saved.", "");
                            }
                        };
                    // One dialog per survey found, in the order the repository returns the ids,
                    // with the assignment wizard view passed as the owner.
                    WPFWindowManager.Instance.ShowDialogWindow(EVNOVIKViewList.TechSurvey, techSurveyViewModel, EVNOVIKViewList.AssignmentWizard);
                }
            }
        }
    }
}
