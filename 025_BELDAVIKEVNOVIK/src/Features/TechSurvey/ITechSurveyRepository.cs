/*
 * Persistence contract for technician surveys. It loads a survey in a given language, saves
 * responses and updates them after upload, lists active surveys and responses still to sync, and
 * reads the answers for each response. Apart from MatchSurveyToNonBlankAssignment, the remaining
 * members maintain surveys, questions, predefined answers and their per-language descriptions by
 * code. The AddUpdateDelete methods delete only when delete is passed as true and otherwise add or
 * update. The localized add-or-update calls return a long, and the Delete...Loc calls return an
 * int.
 */
using BELDAVIK.EVNOVIK.Features.TechSurvey.Entities;
using System.Collections.Generic;

namespace BELDAVIK.EVNOVIK.Features.TechSurvey
{
    public interface ITechSurveyRepository
    {
        Survey GetTechSurveyDetails(long surveyId, string languageCode);
        void SaveTechResponse(TechResponse techResponse);
        void UpdateTechResponseAfterUpload(TechResponse techResponse);
        List<long> GetActiveTechSurveyIds();
        List<TechResponse> GetTechResponesToSync();
        List<TechResponseAnswear> GetTechnicianAnswearsForSurvey(long surveyResponseId);
        long AddUpdatePredefAnswearLoc(string languageCode, string description, string predefAnswearCode);
        int DeletePreDefAnswearLoc(string languageCode, string predefAnswearCode);
        void AddUpdateDeletePreDefAnswear(string code, string questionCode, bool delete = false);
        void AddUpdateDeleteQuestion(string code, string surveyCode, bool delete = false);
        long AddUpdateQuestionLoc(string languageCode, string description, string questionCode);
        int DeleteQuestionLoc(string languageCode, string questionCode);
        long AddUpdateSurveyLoc(string languageCode, string description, string surveyCode);
        int DeleteSurveyLoc(string languageCode, string surveyCode);
        void AddUpdateDeleteTechSurvey(string surveyCode, bool isActive, bool delete = false);
        void MatchSurveyToNonBlankAssignment(string blankAssignmentIdentifier, string nonBlakAssignmentIdentier, string nonBlankSalesOrg);
    }
}
