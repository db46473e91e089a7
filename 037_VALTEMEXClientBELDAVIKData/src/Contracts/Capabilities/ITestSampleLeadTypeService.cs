/*
 * Contract for test sample lead types and their localized descriptions. Reads take a three-letter
 * language code and return localized entities. Writes and deletes address a type by a code string,
 * with base records and localizations handled through separate methods, and each add-or-update
 * returns a long.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    public interface ITestSampleLeadTypeService
    {
        ITestSampleLeadType GetTestSampleLeadType(Identifier<ITestSampleLeadType> id, string threeLetterLanguageCode);
        ITestSampleLeadType GetTestSampleLeadTypeByCode(string code, string threeLetterLanguageCode);
        IList<ITestSampleLeadType> GetAllTestSampleLeadTypes(string threeLetterLanguageCode);
        long AddUpdateTestSampleLeadType(string code, string description);
        long AddUpdateTestSampleLeadTypeLocalization(string threeLetterLanguageCode, string description, string testSampleLeadType);
        void DeleteTestSampleLeadType(string code);
        void DeleteTestSampleLeadTypeLocalization(string code, string threeLetterLanguageCode);
    }
}
