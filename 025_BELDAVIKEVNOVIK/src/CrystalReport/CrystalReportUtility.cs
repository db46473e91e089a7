/*
 * Builds the typed data sets that Crystal Reports service-assignment documents are filled from,
 * and picks the .rpt file paths they render with. The data sets cover signature rows, one logo row
 * per sales org, translation tables for a chosen language, a cover-page row, and a flag on devices
 * newly added to a contract. All members are static, and the two translation-language instances
 * are created on first access and then kept. The report-file and logo methods find the sales org
 * the same way: by code first, then by the current user's default service provider, with a default
 * file or empty data when neither matches.
 */
using VALTEMEX.Data.Core;
using System;
using System.Data;
using System.Globalization;
using System.IO;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Reporting.Core.CrystalReports;
using BELDAVIK.EVNOVIK.Model;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.EVNOVIK.Features.AssignmentWizard;
using BELDAVIK.EVNOVIK.Features.Signatures;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using static VALTEMEX.Core.Extensions;
using Microsoft.Practices.ServiceLocation;

namespace BELDAVIK.EVNOVIK.CrystalReport
{
    public class CrystalReportUtility : CrystalReportBaseUtility
    {
        private const string DATE_FORMAT_YYYY_MM_DD = "Setting13.2";
        private const string DATE_FORMAT_DD_MON_YYYY = "Setting13.3";

        /// <summary>
        /// Root folder under the user's local config path, with CSA and CoverPage subfolders below
        /// it; the report templates and translation XML files are looked up in these folders by
        /// plain string concatenation.
        /// </summary>
        public static readonly string ServiceAssignmentDataLocation = DSMUtilities.StaticUtilities.LocalUserAppDataConfigPath + "/ServiceAssignments/";
        public static readonly string CSADataFileLocation = ServiceAssignmentDataLocation + "CSA/";
        public static readonly string CoverPageDataFileLocation = ServiceAssignmentDataLocation + "CoverPage/";
        /// <summary>
        /// Cache fields that stay null until CSALanguages or CoverPageLanguages is first read.
        /// </summary>
        private static VALTEMEX.Core.TranslationLanguageInstance _csaLanguages;
        private static VALTEMEX.Core.TranslationLanguageInstance _coverPageLanguages;

        /// <summary>
        /// Resolved through the service locator when the class is first initialized, so the locator
        /// must be configured before any member of this class is touched.
        /// </summary>
        private static readonly Castle.Core.Logging.ILogger Logger = ServiceLocator.Current.GetInstance<Castle.Core.Logging.ILogger>();

        #region Public Static Class Methods

        /// <summary>
        /// Produces a single Signatures row; a signature time that was never set becomes
        /// DateTime.MinValue through GetValueOrDefault.
        /// </summary>
        public static DataSet BuildSignatureDataSet(SignatureStepViewModel viewModel)
        {
            SignaturesDataSet signatures = new SignaturesDataSet();

            signatures.Signatures.AddSignaturesRow(viewModel.CustomerSignatureImage, viewModel.CustomerSignatureName, viewModel.CustomerSignatureTime.GetValueOrDefault(),
                viewModel.CustomerSignatureNotRequired, viewModel.TechnicianSignatureImage, viewModel.TechnicianSignatureName,
                viewModel.TechnicianSignatureTime.GetValueOrDefault(), viewModel.TechnicianSignatureNotRequired);

            return signatures;
        }
        
        /// <summary>
        /// Lazy iterator that runs again on every enumeration. For each iObject row it yields the
        /// serial number once per case-insensitive id match, so a duplicate id in
        /// contractIObjectIds yields that serial twice. For example, rows with ids "A1" and "B2"
        /// and ids ["a1"] yield only A1's serial.
        /// </summary>
        public static IEnumerable<string> GetDevicesSerialNumbers(DataSet dataSet, IEnumerable<string> contractIObjectIds)
        {
            var iObjects = dataSet.Tables["iObject"];

            foreach (DataRow dr in iObjects.Rows)
                foreach (string s in contractIObjectIds)
                    if (dr["iObject_id"].ToString().Equals(s, StringComparison.InvariantCultureIgnoreCase))
                        yield return dr["serialnumber"].ToString();
        }

        /// <summary>
        /// Sets AddedNewlyToContract to true in place on each row whose serial is in serialNumbers,
        /// compared case-insensitively, and not already in the assignment's AssignmentIObjects.
        /// When the wizard, assignment or list is null, every matching serial is flagged. It never
        /// resets the flag to false, and it returns the same table.
        /// </summary>
        public static DataTable SetAddedNewlyToContract(DataTable iObject, AssignmentWizardViewModel wizardVm, IEnumerable<string> serialNumbers)
        {
            foreach (DataRow dr in iObject.Rows)
            {
                var drSerialNumber = dr["serialNumber"].ToString();

                // If serialNumbers is the lazy iterator from GetDevicesSerialNumbers, Any re-runs
                // it, rescanning the iObject table for every row here.
                if ((wizardVm?.Assignment?.AssignmentIObjects == null || !wizardVm.Assignment.AssignmentIObjects.Contains(drSerialNumber)) && serialNumbers.Any(c => c.Equals(drSerialNumber, StringComparison.InvariantCultureIgnoreCase)))
                    dr["AddedNewlyToContract"] = true;
            }
            return iObject;
        }
        /// <summary>
        /// Gathers the iObject ids listed in "contractUpdate", turns them into serial numbers from
        /// "iObject", and flags those rows as newly added. The rows are changed in place, and the
        /// same DataSet instance is returned.
        /// </summary>
        public static DataSet VerifyAddedDevices(DataSet dataSet, AssignmentWizardViewModel wizardVm)
        {
            DataTable contractUpdateTable = dataSet.Tables["contractUpdate"];
            DataTable assignmentTable = dataSet.Tables["iObject"];

            // Every contractUpdate row contributes its id, so the table must have an "iObject_id"
            // column.
            List<string> objIdsFromCsa = contractUpdateTable.AsEnumerable().Select(x => x["iObject_id"].ToString()).ToList();
            IEnumerable<string> serialNumbersOfCsa = GetDevicesSerialNumbers(dataSet, objIdsFromCsa);
            assignmentTable = SetAddedNewlyToContract(assignmentTable, wizardVm, serialNumbersOfCsa);
            dataSet.Merge(assignmentTable);
            return dataSet;
        }

        /// <summary>
        /// Missing confirmation times become DateTime.MinValue, and a signature marked as required
        /// yields false in its "not required" column.
        /// </summary>
        public static DataSet BuildSignatureDataSetFromConfirmation(WorkConfirmation confirmation, IAssignment assignment)
        {
            SignaturesDataSet signatures = new SignaturesDataSet();

            // Images come from the assignment and names and times from the confirmation. The last
            // argument of each pair takes the "not required" flag, as in the view-model overload.
            signatures.Signatures.AddSignaturesRow(assignment.CustomerSignature, confirmation.CustomerSignatureName, confirmation.CustomerSignatureTime.GetValueOrDefault(),
                !confirmation.IsCustomerSignatureRequired, assignment.TechnicianSignature, confirmation.TechnicianFullName,
                confirmation.TechnicianSignatureTime.GetValueOrDefault(), !confirmation.IsTechnicianSignatureRequired);

            return signatures;
        }

        /// <summary>
        /// Always returns a LogosDataSet holding one row: header logo bytes, footer logo bytes and
        /// the sales org address. Any missing image is an empty byte array.
        /// </summary>
        public static DataSet BuildSalesOrgSPDataSet(string salesOrgCode)
        {
            var user = DSMUtilities.Utilities.GetUserInformation();
            var salesOrgAddress = string.Empty;
            var dataSet = new LogosDataSet();

            try
            {
                // Logos are files in a fixed BELDAVIK/Logos folder beside the user's app data,
                // matched by file-name prefix.
                var dirInfo = new DirectoryInfo(DSMUtilities.StaticUtilities.LocalUserAppDataPath + @"/BELDAVIK/Logos/");
                var salesOrg = DSMUtilities.ReferenceData.Instance.SalesOrgs.FirstOrDefault(x => x.Code == salesOrgCode) ??
                               DSMUtilities.ReferenceData.Instance.SalesOrgs.FirstOrDefault(x => x.ServiceProvider == user.DefaultServiceProvider);
                FileInfo logo = null, footerlogo = null;

                if (salesOrg != null)
                {
                    salesOrgAddress = salesOrg.Address;
                    // The first file whose name starts with the org name is taken as the header
                    // logo, and one starting with "Footer_" plus the org name as the footer logo.
                    logo = dirInfo.GetFiles().FirstOrDefault(x => x.Name.StartsWith(salesOrg.Name));
                    footerlogo = dirInfo.GetFiles().FirstOrDefault(x => x.Name.StartsWith("Footer_" + salesOrg.Name));
                }
                else
                {
                    // With no resolvable sales org only a "default"-prefixed header logo is
                    // sought; the footer stays empty and the address stays an empty string.
                    logo = dirInfo.GetFiles().FirstOrDefault(x => x.Name.StartsWith("default"));
                }

                if (logo != null || footerlogo != null)
                {
                    // A zero-length or absent file gives an empty array, so the Read below asks
                    // for zero bytes.
                    var logoImage = logo != null && logo.Length > 0 ? new byte[logo.Length] : new byte[0];
                    var footerImage = footerlogo != null ? new byte[footerlogo.Length] : new byte[0];

                    logo?.OpenRead().Read(logoImage, 0, Convert.ToInt32(logoImage.Length));
                    footerlogo?.OpenRead().Read(footerImage, 0, Convert.ToInt32(footerImage.Length));

                    dataSet.Logos.AddLogosRow(logoImage, footerImage, salesOrgAddress);
                }
                else
                {
                    // No logo files found: the row still carries the address, so the report can
                    // render without images, and the gap is logged.
                    dataSet.Logos.AddLogosRow(new byte[0], new byte[0], salesOrgAddress);

                    Logger.Error(salesOrg != null ? $"CSA Logos for sales org {salesOrg.Name} does not exist" : "Attempted to get CSA Logos for null sales org");
                }
            }
            catch (Exception e)
            {
                // For example, a missing Logos folder makes GetFiles throw. A row is added only
                // when none exists yet, so the caller gets exactly one row either way, keeping any
                // address read before the failure.
                if (dataSet.Logos.Rows.Count == 0)
                {
                    dataSet.Logos.AddLogosRow(new byte[0], new byte[0], salesOrgAddress);
                }

                Logger.Error(e.ToString());
            }

            return dataSet;
        }

        /// <summary>
        /// Fills the translation tables used by the assignment report for the given language.
        /// </summary>
        public static ServiceAssignmentTranslations BuildAssignmentDataSet(TranslationLanguage language)
        {
            var dataSet = new ServiceAssignmentTranslations();
            var saptoContacLanguage = DSMUtilities.ReferenceData.Instance.SAPContactLanguages;
            IEnumerable<IServiceBundle> serviceBundles;
            IEnumerable<ISparePart> spareparts;
            IEnumerable<IServiceSubType> serviceSubTypes;
            IEnumerable<ILegalVerificationAction> legalVerificationActions;
            IEnumerable<ILegalVerificationActionOption> legalVerificationOptions;
            IEnumerable<IStateProvince> stateProvinces;
            IEnumerable<ICountry> countries;
            IEnumerable<ICustomerSignatureReason> customerSignatureReasons;
            IEnumerable<IServiceSubStatus> serviceSubStasuses;

            /*When a translation is not present it needs to be retrieved from the database and translated to the current language*/
            if (!language.Code.Equals(DSMUtilities.Localization.TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code, StringComparison.InvariantCultureIgnoreCase))
            {
                // The other language is fetched from the services with language.Code, while the
                // current language uses cached reference data.
                serviceBundles = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceBundleProcess>().Call(x => x.GetAllServiceBundles(language.Code));
                spareparts = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISparePartProcess>().Call(x => x.GetAllSpareParts(language.Code));
                serviceSubTypes = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceSubTypeProcess>().Call(x => x.GetAllServiceSubTypes(language.Code));
                legalVerificationActions = DSMUtilities.Proxy.Current.Factory.CreateProxy<ILegalVerificationActionProcess>().Call(x => x.GetAllLegalVerificationActions(language.Code));
                legalVerificationOptions = DSMUtilities.Proxy.Current.Factory.CreateProxy<ILegalVerificationActionProcess>().Call(x => x.GetAllLegalVerificationActionOptions(language.Code));
                countries = DSMUtilities.Proxy.Current.Factory.CreateProxy<ICountryProcess>().Call(x => x.GetAll(language.Code));
                stateProvinces = DSMUtilities.Proxy.Current.Factory.CreateProxy<IStateProvinceProcess>().Call(x => x.GetAll(language.Code));
                customerSignatureReasons = DSMUtilities.Proxy.Current.Factory.CreateProxy<ICustomerSignatureReasonProcess>().Call(x => x.GetAllCustomerSignatureReasons(language.Code));
                serviceSubStasuses = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceSubStatusProcess>().Call(x => x.GetAllServiceSubStatuses(language.Code)).Where(x => x.Key != Service.DescriptionUnavailable);               
            }
            else
            {
                serviceBundles = DSMUtilities.ReferenceData.Instance.ServiceBundles;
                serviceSubTypes = DSMUtilities.ReferenceData.Instance.ServiceSubTypes;
                // Spare parts are fetched from the service even for the current language, keyed by
                // its TwoLetterCode rather than Code.
                spareparts = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISparePartProcess>().Call(x => x.GetAllSpareParts(DSMUtilities.Localization.TranslationFactory.Instance.TranslationSupport.CurrentLanguage.TwoLetterCode));
                legalVerificationActions = DSMUtilities.ReferenceData.Instance.LegalVerifications;
                legalVerificationOptions = DSMUtilities.ReferenceData.Instance.LegalVerificationOptions;
                countries = DSMUtilities.ReferenceData.Instance.Countries;
                stateProvinces = DSMUtilities.ReferenceData.Instance.StateProvinces;
                customerSignatureReasons = DSMUtilities.ReferenceData.Instance.CustomerSignatureReasons;
                // Both branches drop sub-statuses whose key is Service.DescriptionUnavailable.
                serviceSubStasuses = DSMUtilities.ReferenceData.Instance.ServiceSubStatuses.Where(x => x.Key != Service.DescriptionUnavailable);                
            }


            serviceBundles.ForEach(x => dataSet.ServiceBundles.AddServiceBundlesRow(x.Code, x.Description));
            // Service sub-types fill the ServiceSubTasks table.
            serviceSubTypes.ForEach(x => dataSet.ServiceSubTasks.AddServiceSubTasksRow(x.Code, x.Description));
            spareparts.ForEach(x => dataSet.SparePartTranslations.AddSparePartTranslationsRow(x.PartNumber, x.Description));
            legalVerificationActions.ForEach(x => dataSet.LegalVerifications.AddLegalVerificationsRow(x.Key, x.Description));
            legalVerificationOptions.ForEach(x => dataSet.LegalVerificationOptions.AddLegalVerificationOptionsRow(x.Key, x.Description, x.LegalVerificationAction.Key));
            countries.ForEach(x => dataSet.CountryTranslation.AddCountryTranslationRow(x.Code, x.LocalizedDescription));
            stateProvinces.ForEach(x => dataSet.StateProvinceTranslation.AddStateProvinceTranslationRow(x.Code, x.LocalizedDescription, x.Country.Code));

            /*Language dropdown only populates with SAP Cntact Language code and description...we have to match these two */
            var cultures = CultureInfo.GetCultures(CultureTypes.AllCultures);
            // SAP language codes that are forced to one IETF tag, overriding whatever the
            // name-based match found. Lookup uses the dictionary's default comparer, so it is
            // case-sensitive: "SH" maps but "sh" does not.
            var specificCultures = new Dictionary<string, string>
            {
                {"SH", "sr-Latn"},
                {"SR", "sr-Cyrl"},
                {"ZF", "zh-Hant"}
            };


            saptoContacLanguage.ForEach(x =>
            {
                // Tries, in order: a culture matching both the two-letter ISO code and the English
                // name, then the English name alone, then the ISO code alone. For example, key
                // "de" with value "German" matches on both.
                var culture = cultures.FirstOrDefault(c => c.TwoLetterISOLanguageName.Equals(x.Key, StringComparison.InvariantCultureIgnoreCase) && c.EnglishName.Equals(x.Value, StringComparison.InvariantCultureIgnoreCase))
                    ?? cultures.FirstOrDefault(c => c.EnglishName.Equals(x.Value, StringComparison.InvariantCultureIgnoreCase))
                    ?? cultures.FirstOrDefault(c => c.TwoLetterISOLanguageName.Equals(x.Key, StringComparison.InvariantCultureIgnoreCase));

                string specCulture = null;

                // For example, key "SH" selects the culture tagged "sr-Latn", replacing any
                // earlier match, or null if none has that tag.
                if (specificCultures.TryGetValue(x.Key, out specCulture))
                    culture = cultures.FirstOrDefault(c => c.IetfLanguageTag.Equals(specCulture, StringComparison.InvariantCultureIgnoreCase));

                // The culture's native name is stored; without a culture the SAP description is
                // used as is.
                dataSet.LanguageTranslations.AddLanguageTranslationsRow(x.Key, culture?.NativeName ?? x.Value);

            });


            customerSignatureReasons.ForEach(x => dataSet.SignatureReasonTranslations.AddSignatureReasonTranslationsRow(x.Code, x.Description));
            serviceSubStasuses.ForEach(x => dataSet.DLSTranslations.AddDLSTranslationsRow(x.SAPZCode, x.Name));
            // Contact titles always come from cached reference data, whatever language was
            // requested.
            DSMUtilities.ReferenceData.Instance.ContactTitles.ForEach(x => dataSet.ContactTitles.AddContactTitlesRow(x.ContactTitleCode, x.ContactTitleText, x.IsSuffix));


            return dataSet;
        }

        /// <summary>
        /// Both StartDate and EndDate must hold values, since their Value is read directly; the
        /// data set gets one CoverPageData row.
        /// </summary>
        public static CoverPageDataSet BuildCoverPageDataSet(CoverLetter coverPage)
        {
            CoverPageDataSet dataSet = new CoverPageDataSet();

            dataSet.CoverPageData.AddCoverPageDataRow(coverPage.StartDate.Value, coverPage.EndDate.Value, coverPage.Technicians,
                coverPage.Services, coverPage.Notes);


            return dataSet;
        }

        public static VALTEMEX.Core.TranslationLanguageInstance CSALanguages
        {
            // Created on first read with the CSA folder and an "*.xml" pattern, then reused by
            // later calls.
            get { return _csaLanguages ?? (_csaLanguages = new VALTEMEX.Core.TranslationLanguageInstance(CSADataFileLocation, "*.xml")); }
        }

        public static VALTEMEX.Core.TranslationLanguageInstance CoverPageLanguages
        {
            // Same lazy creation as CSALanguages, over the cover-page folder.
            get { return _coverPageLanguages ?? (_coverPageLanguages = new VALTEMEX.Core.TranslationLanguageInstance(CoverPageDataFileLocation, "*.xml")); }
        }

        /// <summary>
        /// Returns a full path under the CSA folder. Summary reports always use
        /// ServiceAssignmentSummary.rpt regardless of sales org.
        /// </summary>
        public static string SelectReportFile(string salesOrgCode, EvnovikReportTypes reportType)
        {
            if (reportType == EvnovikReportTypes.Summary) return CSADataFileLocation + "ServiceAssignmentSummary.rpt";

            var user = DSMUtilities.Utilities.GetUserInformation();

            // With no sales orgs, or only null entries, the default confirmation template is
            // returned before any org lookup.
            if (DSMUtilities.ReferenceData.Instance.SalesOrgs.Count() == 0 || (DSMUtilities.ReferenceData.Instance.SalesOrgs.All(x => x == null)))
            {
                return CSADataFileLocation + "ServiceAssignmentConfirmation.rpt";
            }

            var salesOrg = DSMUtilities.ReferenceData.Instance.SalesOrgs.FirstOrDefault(x => x.Code == salesOrgCode) 
                ?? DSMUtilities.ReferenceData.Instance.SalesOrgs.FirstOrDefault(x => x.ServiceProvider == user.DefaultServiceProvider);
            // An org's CsaDoc is a file name appended to the CSA folder. For example, "X.rpt"
            // gives CSADataFileLocation + "X.rpt", and an empty CsaDoc falls back to the default.
            return salesOrg != null && !string.IsNullOrEmpty(salesOrg.CsaDoc)
                ? CSADataFileLocation + salesOrg.CsaDoc
                : CSADataFileLocation + "ServiceAssignmentConfirmation.rpt";
        }

        /// <summary>
        /// Resolves the org as SelectReportFile does, but without the empty-list check. It returns
        /// the org's CoverPageDoc under the cover-page folder, or ServiceAssignmentCoverPage.rpt.
        /// </summary>
        public static string SelectCoverPageReportFile(string salesOrgCode)
        {
            var user = DSMUtilities.Utilities.GetUserInformation();

            var salesOrg = DSMUtilities.ReferenceData.Instance.SalesOrgs.FirstOrDefault(x => x.Code == salesOrgCode)
                           ?? DSMUtilities.ReferenceData.Instance.SalesOrgs.FirstOrDefault(x => x.ServiceProvider == user.DefaultServiceProvider);

            return salesOrg != null && !string.IsNullOrEmpty(salesOrg.CoverPageDoc)
                ? CoverPageDataFileLocation + salesOrg.CoverPageDoc
                : CoverPageDataFileLocation + "ServiceAssignmentCoverPage.rpt";
        }

        #endregion
    }
}
