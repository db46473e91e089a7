/*
 * Reads test sample lead materials by id, by code or all at once, each time overwriting
 * Description with text chosen by Utility.GetLocalizedDescription from the material's localization
 * rows for a given three-letter language. Adds and updates are not done through entities but
 * through stored procedures that take codes and descriptions as parameters and return a long
 * scalar. Deletes work by material code: deleting a material first removes its localizations, then
 * the material. Every method opens its own data access scope and disposes it before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities {
    class TestSampleLeadMaterialService : ITestSampleLeadMaterialService {
        private readonly IDataAccessComponent _dac;

        public TestSampleLeadMaterialService(IDataAccessComponent dac) {
            // A null dac fails here at construction instead of on the first data call.
            _dac = dac ?? throw new ArgumentNullException(nameof(dac));
        }

        public ITestSampleLeadMaterial GetTestSampleLeadMaterial(Identifier<ITestSampleLeadMaterial> id, string threeLetterLanguageCode) {
            if (id == null)
                throw new ArgumentNullException(nameof(id));

            using (var da = _dac.Open()) {
                var testSampleLeadMaterial = da.Read<TestSampleLeadMaterial>(id.Id);

                // A missing id is reported as ArgumentOutOfRangeException carrying id.Id, so
                // callers never receive null from this method.
                if (testSampleLeadMaterial == null)
                    throw new ArgumentOutOfRangeException(nameof(id), id.Id, $"No TestSampleLeadMaterial found for Id equal {id.Id}");

                // The localization rows are those whose TestSampleLeadMaterial.Id equals the
                // loaded material's Id, passed as an ILocalization list together with the
                // requested language code.
                testSampleLeadMaterial.Description = Utility.GetLocalizedDescription(da.Query<TestSampleLeadMaterialLocalization>().Where(x => x.TestSampleLeadMaterial.Id == testSampleLeadMaterial.Id).Cast<ILocalization>().ToList(), threeLetterLanguageCode);

                return testSampleLeadMaterial;
            }
        }

        public ITestSampleLeadMaterial GetTestSampleLeadMaterialByCode(string code, string threeLetterLanguageCode) {
            using (var dataAccess = _dac.Open()) {
                var testSampleLeadMaterial = dataAccess.Query<TestSampleLeadMaterial>().FirstOrDefault(x => x.Code == code);
                // Same flow as the id lookup, but keyed on the first row whose Code equals code;
                // an unknown code throws.
                if (testSampleLeadMaterial == null)
                    throw new ArgumentOutOfRangeException(nameof(code), code, "No TestSampleLeadMaterial found for Code equal " + code);
                testSampleLeadMaterial.Description = Utility.GetLocalizedDescription(dataAccess.Query<TestSampleLeadMaterialLocalization>().Where(x => x.TestSampleLeadMaterial.Id == testSampleLeadMaterial.Id).Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                return testSampleLeadMaterial;
            }
        }

        public IList<ITestSampleLeadMaterial> GetAllTestSampleLeadMaterials(string threeLetterLanguageCode) {
            using (var da = _dac.Open()) {
                // The list is materialized before the loop so each Description can be set in
                // memory; an empty table yields an empty list and no localization queries.
                var list = da.Query<TestSampleLeadMaterial>().Cast<ITestSampleLeadMaterial>().ToList();

                foreach (var testSampleLeadMaterial in list) {
                    testSampleLeadMaterial.Description = Utility.GetLocalizedDescription(da.Query<TestSampleLeadMaterialLocalization>().Where(x => x.TestSampleLeadMaterial.Id == testSampleLeadMaterial.Id).Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                }

                return list;
            }
        }

        public long AddUpdateTestSampleLeadMaterial(string code, string description)
        {
            using (var dataAccess = _dac.Open())
            {
                // The insert-or-update decision is made inside the stored procedure; this method
                // only passes Code and Description and returns the long it yields.
                List<IParameter> parameters = new List<IParameter>
                {
                    dataAccess.GetParameter("Code",code),
                    dataAccess.GetParameter("Description",description)
                };

                return dataAccess.ExecuteScalar<long>("AddUpdateTestSampleLeadMaterialDownload", parameters);
            }
        }

        public long AddUpdateTestSampleLeadMaterialLocalization(string threeLetterLanguageCode, string description, string testSampleLeadMaterial)
        {
            using (var dataAccess = _dac.Open())
            {
                // The material is identified to the procedure by its code, sent under the
                // parameter name TestSampleLeadMaterialCode.
                List<IParameter> parameters = new List<IParameter>
                {
                    dataAccess.GetParameter("ThreeLetterLanguageCode",threeLetterLanguageCode),
                    dataAccess.GetParameter("Description",description),
                    dataAccess.GetParameter("TestSampleLeadMaterialCode",testSampleLeadMaterial)
                };

                return dataAccess.ExecuteScalar<long>("AddUpdateTestSampleLeadMaterialLocalizationDownload", parameters);
            }
        }

        public void DeleteTestSampleLeadMaterial(string code) {
            using (var dataAccess = _dac.Open()) {

                // Localizations pointing at the material are deleted before the material itself,
                // and this happens before the existence check below.
                var localizations = dataAccess.Query<TestSampleLeadMaterialLocalization>().Where(x => x.TestSampleLeadMaterial.Code == code);

                foreach (var localization in localizations) {
                    dataAccess.Delete(localization);
                }

                var tsl = dataAccess.Query<TestSampleLeadMaterial>().FirstOrDefault(x => x.Code == code);

                if (tsl == null)
                    throw new ArgumentOutOfRangeException(nameof(code), code, "No TestSampleLeadMaterial found for Code equal " + code);

                dataAccess.Delete(tsl);
            }
        }

        public void DeleteTestSampleLeadMaterialLocalization(string code, string threeLetterLanguageCode)
        {
            using (var dataAccess = _dac.Open())
            {
                // One query matches on both material code and language code; if that pair is
                // missing, an exception is thrown instead of nothing being deleted.
                var tsl =
                    dataAccess.Query<TestSampleLeadMaterialLocalization>()
                        .FirstOrDefault(t => t.TestSampleLeadMaterial.Code == code && t.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);

                if (tsl == null)
                    throw new ArgumentOutOfRangeException(nameof(tsl), "No TestSampleLeadMaterialLocalization found for Code equal " + code + " and Language equal " + threeLetterLanguageCode);

                dataAccess.Delete(tsl);
            }
        }
    }
}
