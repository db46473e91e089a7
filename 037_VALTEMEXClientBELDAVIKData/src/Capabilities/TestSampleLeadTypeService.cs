/*
 * Reads test-sample lead types with a description in a requested language, and maintains the types
 * and their localizations. Reads use LINQ queries and return entities whose Description is filled
 * in from the localization rows. Writes call two stored procedures with named parameters and
 * return the long each one yields. Lookups by id or code, and both deletes, report a missing row
 * by throwing ArgumentOutOfRangeException instead of returning null. Each method opens and
 * disposes its own connection.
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

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class TestSampleLeadTypeService : ITestSampleLeadTypeService
    {
        /// <summary>
        /// Data access component given to the constructor; it is never null, because the
        /// constructor rejects null with ArgumentNullException.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        public TestSampleLeadTypeService(IDataAccessComponent dac)
        {
            _dac = dac ?? throw new ArgumentNullException("dac");
        }

        #region ITestSampleLeadTypeService Members

        /// <summary>
        /// Reads the type by the numeric Id inside the identifier and throws
        /// ArgumentOutOfRangeException with that Id when no row exists. Its localizations are
        /// loaded into a list, cast to ILocalization and passed to GetLocalizedDescription. The
        /// result becomes the Description of the returned entity.
        /// </summary>
        public ITestSampleLeadType GetTestSampleLeadType(Identifier<ITestSampleLeadType> id, string threeLetterLanguageCode)
        {
            if (id == null) throw new ArgumentNullException("id");
            using (var conn = _dac.Open())
            {
                var testSampleLeadType = conn.Read<TestSampleLeadType>(id.Id);
                if (testSampleLeadType == null) throw new ArgumentOutOfRangeException("id", id.Id, string.Format("No TestSampleLeadType found for Id equal {0}", id.Id));
                testSampleLeadType.Description = conn.Query<TestSampleLeadTypeLocalization>()
                    .Where(x => x.TestSampleLeadType.Id == testSampleLeadType.Id).Cast<ILocalization>()
                    .ToList().GetLocalizedDescription(threeLetterLanguageCode);
                return testSampleLeadType;
            }
        }


        /// <summary>
        /// Works like the Id lookup but matches on Code with FirstOrDefault, so if several rows
        /// shared a code, the first one the query returns is used. An unknown code throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ITestSampleLeadType GetTestSampleLeadTypeByCode(string code, string threeLetterLanguageCode)
        {
            using (var conn = _dac.Open())
            {
                var testSampleLeadType = conn.Query<TestSampleLeadType>().FirstOrDefault(x => x.Code == code);
                if (testSampleLeadType == null) throw new ArgumentOutOfRangeException("code", code, "No TestSampleLeadType found for Code equal " + code);

                testSampleLeadType.Description = conn.Query<TestSampleLeadTypeLocalization>()
                    .Where(x => x.TestSampleLeadType.Id == testSampleLeadType.Id).Cast<ILocalization>()
                    .ToList().GetLocalizedDescription(threeLetterLanguageCode);
                return testSampleLeadType;
            }
        }

        /// <summary>
        /// Loads every type, then queries and materializes the localizations of each one in turn to
        /// set its Description. An empty table gives an empty list, not null.
        /// </summary>
        public IList<ITestSampleLeadType> GetAllTestSampleLeadTypes(string threeLetterLanguageCode)
        {
            using (var conn = _dac.Open())
            {
                var testSampleLeadTypes = conn.Query<TestSampleLeadType>().Cast<ITestSampleLeadType>()
                    .ToList();
                foreach (var testSampleLeadType in testSampleLeadTypes)
                {
                    testSampleLeadType.Description = conn.Query<TestSampleLeadTypeLocalization>()
                        .Where(x => x.TestSampleLeadType.Id == testSampleLeadType.Id).Cast<ILocalization>()
                        .ToList()
                        .GetLocalizedDescription(threeLetterLanguageCode);
                }
                return testSampleLeadTypes;
            }
        }

        /// <summary>
        /// Calls the stored procedure AddUpdateTestSampleLeadTypeDownload with Code and Description
        /// parameters. This method does no lookup of its own and returns the scalar the procedure
        /// yields.
        /// </summary>
        public long AddUpdateTestSampleLeadType(string code, string description)
        {
            using (var dataAccess = _dac.Open())
            {
                var ps = new List<IParameter>
                {
                    dataAccess.GetParameter("Code", code),
                    dataAccess.GetParameter("Description", description)
                };
                return dataAccess.ExecuteScalar<long>("AddUpdateTestSampleLeadTypeDownload", ps, true);
            }
        }

        /// <summary>
        /// The lead type is identified by its code, passed as TestSampleLeadTypeCode together with
        /// the language code and the description, to
        /// AddUpdateTestSampleLeadTypeLocalizationDownload.
        /// </summary>
        public long AddUpdateTestSampleLeadTypeLocalization(string threeLetterLanguageCode,
            string description, string testSampleLeadType)
        {
            using (var dataAccess = _dac.Open())
            {
                var ps = new List<IParameter>
                {
                    dataAccess.GetParameter("ThreeLetterLanguageCode", threeLetterLanguageCode),
                    dataAccess.GetParameter("Description", description),
                    dataAccess.GetParameter("TestSampleLeadTypeCode", testSampleLeadType)
                };
                return dataAccess.ExecuteScalar<long>("AddUpdateTestSampleLeadTypeLocalizationDownload", ps, true);
            }       
        }


        /// <summary>
        /// Localizations whose type has this code are deleted first, so none is left referring to
        /// the type once it is removed.
        /// </summary>
        public void DeleteTestSampleLeadType(string code)
        {
            using (var dataAccess = _dac.Open())
            {
                var testSampleLeadTypeLocalizations = dataAccess.Query<TestSampleLeadTypeLocalization>()
                    .Where(x => x.TestSampleLeadType.Code == code);
                foreach (var tsl in testSampleLeadTypeLocalizations)
                {
                    dataAccess.Delete(tsl);
                }
                var testSampleLeadType =
                    dataAccess.Query<TestSampleLeadType>().FirstOrDefault(x => x.Code == code);
                // An unknown code throws only after the localization loop, which in that case
                // found nothing to delete, because localizations are matched through the type's
                // code.
                if (testSampleLeadType == null)
                    throw new ArgumentOutOfRangeException("code", code,
                        "No TestSampleLeadType found for Code equal " + code);
                dataAccess.Delete(testSampleLeadType);
            }
        }

        /// <summary>
        /// Finds the localization matching both the type code and the language code and deletes it.
        /// When none matches, it throws ArgumentOutOfRangeException instead of doing nothing,
        /// unlike the delete-if-present methods elsewhere.
        /// </summary>
        public void DeleteTestSampleLeadTypeLocalization(string code, string threeLetterLanguageCode)
        {
            using (var dataAccess = _dac.Open())
            {
                var tsl = dataAccess.Query<TestSampleLeadTypeLocalization>()
                    .FirstOrDefault(t => t.TestSampleLeadType.Code == code && t.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);

                if (tsl == null) throw new ArgumentOutOfRangeException("tsl",
                    "No TestSampleLeadTypeLocalization found for Code equal " + code + " and Language equal " + threeLetterLanguageCode);

                dataAccess.Delete(tsl);
            }
        }
        #endregion
    }
}
