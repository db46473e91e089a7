/*
 * Contract for test sample lead materials and their localized descriptions. Reads take a
 * three-letter language code and return localized entities. Writes and deletes address a material
 * by a code string, with base records and localizations handled through separate methods, and each
 * add-or-update returns a long.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    public interface ITestSampleLeadMaterialService
    {
        ITestSampleLeadMaterial GetTestSampleLeadMaterial(Identifier<ITestSampleLeadMaterial> id, string threeLetterLanguageCode);
        ITestSampleLeadMaterial GetTestSampleLeadMaterialByCode(string code, string threeLetterLanguageCode);
        IList<ITestSampleLeadMaterial> GetAllTestSampleLeadMaterials(string threeLetterLanguageCode);
        long AddUpdateTestSampleLeadMaterial(string code, string description);
        long AddUpdateTestSampleLeadMaterialLocalization(string threeLetterLanguageCode, string description, string testSampleLeadMaterial);
        void DeleteTestSampleLeadMaterial(string code);
        void DeleteTestSampleLeadMaterialLocalization(string code, string threeLetterLanguageCode);
    }
}
