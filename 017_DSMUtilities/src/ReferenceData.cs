/*
 * Loads lookup lists from service proxies once, in the current translation language, and holds
 * them in a single shared instance that callers reach through Instance. All the work happens in
 * the private constructor, which reads the language first and then makes one proxy call per list.
 * MarkForRefresh replaces the instance by running the constructor again, so every list and the
 * language are read afresh. Both the refresh and the getter go through one lock, so a reader never
 * sees a half-built instance. Readers keep whichever instance they already fetched.
 */
using System.Collections.Generic;
using System.Linq;
using DSMUtilities.Localization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace DSMUtilities
{
    public sealed class ReferenceData
    {
        /// <summary>
        /// Guards _instance for both the swap in MarkForRefresh and the read in Instance.
        /// </summary>
        static readonly object _lock = new object();
        /// <summary>
        /// The first instance is built by this static initializer, so the proxy calls run when the
        /// type is initialized rather than in Init.
        /// </summary>
        static ReferenceData _instance = new ReferenceData();

        /// <summary>
        /// Private, so new instances come only from the static initializer and MarkForRefresh.
        /// </summary>
        ReferenceData()
        {
            // Captured once per instance. Most loads below pass Language.Code, and
            // GetCountriesForLanguage falls back to it, so this must run before them. A language
            // change only reaches the lists after MarkForRefresh.
            Language = TranslationFactory.Instance.TranslationSupport.CurrentLanguage;

            var factory = Proxy.Current.Factory;
            // One comparer is shared by the three BreakFix sorts below.
            var codeComparer = new BreakFixCodeComparer();

            SAPContactLanguages = new Dictionary<string, string>
            {
                {"AF","Afrikaans"},
                {"AR","Arabic"},
                {"BG","Bulgarian"},
                {"CA","Catalan"},
                {"CS","Czech"},
                {"DA","Danish"},
                {"DE","German"},
                {"EL","Greek"},
                {"EN","English"},
                {"ES","Spanish"},
                {"ET","Estonian"},
                {"FI","Finnish"},
                {"FR","French"},
                {"HE","Hebrew"},
                {"HR","Croatian"},
                {"HU","Hungarian"},
                {"ID","Indonesian"},
                {"IS","Icelandic"},
                {"IT","Italian"},
                {"JA","Japanese"},
                {"KO","Korean"},
                {"LT","Lithuanian"},
                {"LV","Latvian"},
                {"MS","Malaysian"},
                {"NL","Dutch"},
                {"NO","Norwegian"},
                {"PL","Polish"},
                {"PT","Portuguese"},
                {"RO","Romanian"},
                {"RU","Russian"},
                {"SH","Serbian\u00A0(Latin)"},
                {"SK","Slovakian"},
                {"SL","Slovenian"},
                {"SR","Serbian"},
                {"SV","Swedish"},
                {"TH","Thai"},
                {"TR","Turkish"},
                {"UK","Ukrainian"},
                {"VI","Vietnamese"},
                {"Z1","Customer\u00A0reserve"},
                {"ZF","Chinese\u00A0trad."},
                {"ZH","Chinese"}
            };

            // Unlike most loads, this one passes no language code, as do SalesOrgs,
            // TestSampleLeadMaterialSizes and ContactTitles.
            AssignmentStatuses = factory.CreateProxy<IAssignmentStatusProcess>().Call(p => p.GetAllAssignmentStatuss());
            AssignmentTypes = factory.CreateProxy<IAssignmentTypeProcess>().Call(p => p.GetAllAssignmentTypes(Language.Code));
            // The OrderBy is applied to the result of Call, outside the lambda. Because it is
            // deferred, the comparer runs again on every enumeration of the property.
            BreakFixCauses =
                factory.CreateProxy<IBreakFixCauseProcess>().Call(p => p.GetAllBreakFixCauses(Language.Code))
                    .OrderBy(x => x.Code, codeComparer);
            BreakFixComponents =
                factory.CreateProxy<IBreakFixComponentProcess>().Call(p => p.GetAllBreakFixComponents(Language.Code))
                    .OrderBy(x => x.Code, codeComparer);
            BreakFixRepairs =
                factory.CreateProxy<IBreakFixRepairProcess>().Call(p => p.GetAllBreakFixRepairs(Language.Code))
                    .OrderBy(x => x.Code, codeComparer);
            ItemCategories = factory.CreateProxy<IItemCategoryProcess>().Call(p => p.GetAllItemCategories(Language.Code));
            ServiceBundles = factory.CreateProxy<IServiceBundleProcess>().Call(p => p.GetAllServiceBundles(Language.Code));
            ServiceSubTypes = factory.CreateProxy<IServiceSubTypeProcess>().Call(p => p.GetAllServiceSubTypes(Language.Code));
            AccountingIndicators = factory.CreateProxy<IAccountingIndicatorProcess>().Call(p => p.GetAllAccountingIndicators(Language.Code));
            AssignmentAttachmentTypes = factory.CreateProxy<IAssignmentAttachmentTypeProcess>().Call(p => p.GetAllAssignmentAttachmentTypes(Language.Code));
            CustomerSignatureReasons = factory.CreateProxy<ICustomerSignatureReasonProcess>().Call(p => p.GetAllCustomerSignatureReasons(Language.Code));
            SalesOrgs = factory.CreateProxy<ISalesOrgProcess>().Call(p => p.GetAllSalesOrgs());
            ServiceSubStatuses = factory.CreateProxy<IServiceSubStatusProcess>().Call(p => p.GetAllServiceSubStatuses(Language.Code));
            ContractCoverages = factory.CreateProxy<IContractCoverageProcess>().Call(p => p.GetAllContractCoverages(Language.Code));
            LegalVerifications = factory.CreateProxy<ILegalVerificationActionProcess>().Call(p => p.GetAllLegalVerificationActions(Language.Code));
            // Uses the same process interface as LegalVerifications but a separate proxy, and
            // reads the options list instead of the actions.
            LegalVerificationOptions = factory.CreateProxy<ILegalVerificationActionProcess>().Call(p => p.GetAllLegalVerificationActionOptions(Language.Code));
            InstrumentTypes = factory.CreateProxy<IInstrumentTypeProcess>().Call(p => p.GetAllInstrumentTypes(Language.Code));
            // Needs Language already set, because the null default inside GetCountriesForLanguage
            // reads Language.Code.
            Countries = GetCountriesForLanguage(factory);
            StateProvinces = factory.CreateProxy<IStateProvinceProcess>().Call(p => p.GetAll(Language.Code));
            ServiceHierarchies = factory.CreateProxy<IServiceHierarchyProcess>().Call(p => p.GetAllServiceHierarchys(Language.Code));
            // The sort by entity id sits inside the Call lambda. It is still a deferred OrderBy,
            // so the ids are read during enumeration, not here.
            ModelTypes = factory.CreateProxy<IModelTypeProcess>().Call(p => p.GetAllModelTypes(Language.Code).OrderBy(m => m.EntityId.Id));
            // Passes both the current and the default language code, so the service receives the
            // default alongside the current one.
            BarcodeInstrumentTypes =
                factory.CreateProxy<IBarcodeInstrumentTypeProcess>().Call(
                    p =>
                        p.GetTranslations(Language.Code, TranslationFactory.Instance.TranslationSupport.DefaultLanguage.Code));
            DimensionerTypes =
                factory.CreateProxy<IDimensionerTypeLocalizationProcess>().Call(
                    p => p.GetTranslations(Language.Code, TranslationFactory.Instance.TranslationSupport.DefaultLanguage.Code));
            Genders = factory.CreateProxy<IGenderProcess>().Call(p => p.GetByLanguage(Language.Code));
            ContractChangeTypes = factory.CreateProxy<IContractChangeTypeProcess>().Call(p => p.GetByLanguage(Language.Code));
            ContractChangePriorities = factory.CreateProxy<IContractChangePriorityProcess>().Call(p => p.GetByLanguage(Language.Code));
            Months = factory.CreateProxy<IMonthProcess>().Call(p => p.GetByLanguage(Language.Code));
            ContactFunctions = factory.CreateProxy<IContactFunctionProcess>().Call(p => p.GetByLanguage(Language.Code));
            ContractTypes = factory.CreateProxy<IContractTypeProcess>().Call(p => p.GetByLanguage(Language.Code));
            ServiceSubStatusChangeReasons = factory.CreateProxy<IServiceSubStatusChangeReasonProcess>().Call(p => p.GetByLanguage(Language.Code));
            TestSampleLeadTypes = factory.CreateProxy<ITestSampleLeadTypeProcess>().Call(p => p.GetAllTestSampleLeadTypes(Language.Code));
            TestSampleLeadMaterials = factory.CreateProxy<ITestSampleLeadMaterialProcess>().Call(p => p.GetAllTestSampleLeadMaterials(Language.Code));
            TestSampleLeadMaterialSizes = factory.CreateProxy<ITestSampleLeadMaterialSizeProcess>().Call(p => p.GetAllTestSampleLeadMaterialSizes());
            ContactTitles = factory.CreateProxy<IContactTitleProcess>().Call(p => p.GetAllContactTitles());
        }

        /// <summary>
        /// Has an empty body and reads no static field, so it neither builds nor reloads the data.
        /// </summary>
        public static void Init()
        {
        }

        /// <summary>
        /// Runs the full constructor, with every proxy call, while holding the lock. Instance
        /// getters block until the new instance is ready. If the constructor throws, the assignment
        /// never happens and the old instance stays in place.
        /// </summary>
        public static void MarkForRefresh()
        {
            lock (_lock)
            {
                _instance = new ReferenceData();
            }
        }

        /// <summary>
        /// Returns the current reference under the lock. A caller that keeps the returned object
        /// keeps the old lists after a refresh, so callers should read Instance again to see new
        /// data.
        /// </summary>
        public static ReferenceData Instance
        {
            get
            {
                lock (_lock)
                {
                    return _instance;
                }
            }
        }

        /// <summary>
        /// The language this instance was loaded in. It can differ from
        /// TranslationSupport.CurrentLanguage after a language switch until MarkForRefresh runs.
        /// </summary>
        public TranslationLanguage Language { get; }

        public Dictionary<string, string> SAPContactLanguages { get; }

        /// <summary>
        /// Each list is assigned once in the constructor and exposed getter-only, except
        /// ServiceSubStatusChangeReasons.
        /// </summary>
        public IEnumerable<IAssignmentStatus> AssignmentStatuses { get; }
        public IEnumerable<IAssignmentType> AssignmentTypes { get; }
        public IEnumerable<IBreakFixCause> BreakFixCauses { get; }
        public IEnumerable<IBreakFixComponent> BreakFixComponents { get; }
        public IEnumerable<IBreakFixRepair> BreakFixRepairs { get; }
        public IEnumerable<IItemCategory> ItemCategories { get; }
        public IEnumerable<IServiceBundle> ServiceBundles { get; }
        public IEnumerable<IServiceSubType> ServiceSubTypes { get; }
        public IEnumerable<IAccountingIndicator> AccountingIndicators { get; }
        public IEnumerable<IAssignmentAttachmentType> AssignmentAttachmentTypes { get; }
        public IEnumerable<ICustomerSignatureReason> CustomerSignatureReasons { get; }
        public IEnumerable<ISalesOrg> SalesOrgs { get; }
        public IEnumerable<IServiceSubStatus> ServiceSubStatuses { get; }
        public IEnumerable<IContractCoverage> ContractCoverages { get; }
        public IEnumerable<ILegalVerificationAction> LegalVerifications { get; }
        public IEnumerable<ILegalVerificationActionOption> LegalVerificationOptions { get; }
        public IEnumerable<IInstrumentType> InstrumentTypes { get; }
        public IEnumerable<IServiceHierarchy> ServiceHierarchies { get; }
        public IEnumerable<IModelType> ModelTypes { get; }
        public IEnumerable<ICountry> Countries { get; }
        public IEnumerable<IStateProvince> StateProvinces { get; }

        public IEnumerable<TypeLocalizationContract> BarcodeInstrumentTypes { get; }
        public IEnumerable<TypeLocalizationContract> DimensionerTypes { get; }
        public IEnumerable<IContactFunction> ContactFunctions { get; }
        public IEnumerable<IGender> Genders { get; }
        public IEnumerable<IContractChangeType> ContractChangeTypes { get; }
        public IEnumerable<IContractChangePriority> ContractChangePriorities { get; }
        public IEnumerable<IMonth> Months { get; }
        public IEnumerable<IContractType> ContractTypes { get; }
        public IEnumerable<IServiceSubStatusChangeReason> ServiceSubStatusChangeReasons { get; set; }
        public IEnumerable<ITestSampleLeadType> TestSampleLeadTypes { get; }
        public IEnumerable<ITestSampleLeadMaterial> TestSampleLeadMaterials { get; }
        public IEnumerable<ITestSampleLeadMaterialSize> TestSampleLeadMaterialSizes { get; }
        public IEnumerable<IContactTitle> ContactTitles { get; }


        /// <summary>
        /// Public, so callers can load countries in a language other than the instance's own. The
        /// result is not stored in Countries.
        /// </summary>
        public IEnumerable<ICountry> GetCountriesForLanguage(IProxyFactory factory, string threeLetterLanguageCode = null)
        {
            // A null code falls back to this instance's language. For example, with no second
            // argument and Language.Code "ENU", the proxy receives "ENU". An empty string is not
            // null and is passed through unchanged.
            if (threeLetterLanguageCode == null)
                threeLetterLanguageCode = Language.Code;
            
            // The sort by Description is built inside the Call lambda and stays a deferred
            // OrderBy, so the ordering is computed when the result is enumerated.
            return
                factory.CreateProxy<ICountryProcess>().Call(
                    p => p.GetAll(threeLetterLanguageCode).OrderBy(country => country.Description));
        }
    }
}
