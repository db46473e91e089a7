using System;
using System.Collections.Generic;
using BELDAVIK.EVNOVIK.Features.TechSurvey;
using BELDAVIK.WPF.Core.Common;
using DSMSync.Processes.Data;
using Microsoft.Practices.ServiceLocation;

namespace DSMSync.Processes.TechSurvey
{
    /// <summary>
    /// Uploads the technicians' survey responses that are not uploaded yet; a response the gateway
    /// accepted is marked as uploaded.
    /// </summary>
    internal class SurveyResultUploadProcess : DataProcessBase
    {
        private const string SyncSurveyResponse = "SYNC_SURVEYRESPONSE";

        public override string MessageKey => TranslationDictionary.GetText(SyncSurveyResponse) + " " + TranslationDictionary.GetText("SYNC_UPLOAD");

        public override ProcessTypes ProcessType => ProcessTypes.SurveyTechnicianResponseUpload;

        public override void Start(int count)
        {
            OnStarted(TranslationDictionary.GetText("SYNC_STARTING") + " " + MessageKey);
            try
            {
                var surveyService = ServiceLocator.Current.GetInstance<ISurveyService>();
                var repository = ServiceLocator.Current.GetInstance<ITechSurveyRepository>();
                var responses = repository.GetTechResponesToSync();
                int progress = 0;
                foreach (var response in responses)
                {
                    if (surveyService.Upload(response).GetAwaiter().GetResult())
                    {
                        repository.UpdateTechResponseAfterUpload(response);
                    }
                    OnProgress(++progress, responses.Count, MessageKey);
                }
                OnCompleted(MessageKey);
            }
            catch (Exception e)
            {
                Logger.Error("Error in survey response upload", e);
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + MessageKey, e);
            }
        }
    }
}
