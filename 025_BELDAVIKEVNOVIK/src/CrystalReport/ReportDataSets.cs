/*
 * Each data set here holds one or more tables whose names and column types are fixed in their
 * constructors. The typed Add methods pass their arguments in column order to the shared AddRow
 * helper. The translations set holds eleven tables. Only the signature, logo, cover-page and
 * contact-title tables declare non-string columns. Every other column is a string.
 */
using System;
using System.Data;

namespace BELDAVIK.EVNOVIK.CrystalReport
{
    // The typed data sets that CrystalReportUtility fills and EvnovikDocGenerator merges into the
    // report data (signatures, sales-org logos, translations, cover page). Written from their
    // callers: one table per property, one Add<Table>Row per table, columns in argument order.

    /// <summary>A data table with fixed columns and a row-adding helper.</summary>
    public abstract class ReportDataTable : DataTable
    {
        /// <summary>
        /// Used by tables whose columns are all strings; the null types array makes the main
        /// constructor use string for each column.
        /// </summary>
        protected ReportDataTable(string tableName, params string[] columns) : this(tableName, columns, null)
        {
        }

        /// <summary>
        /// When types is given, it needs an entry for each column, because it is indexed by the
        /// same position as columns.
        /// </summary>
        protected ReportDataTable(string tableName, string[] columns, Type[] types) : base(tableName)
        {
            for (var i = 0; i < columns.Length; i++)
            {
                // A null types array, or a null entry in it, gives a string column. For example,
                // ("Code", null) becomes a string column.
                Columns.Add(columns[i], types?[i] ?? typeof(string));
            }
        }

        /// <summary>
        /// Values go to the columns by position. DataRowCollection.Add throws when there are more
        /// values than columns, or when a value can't be converted to its column's type.
        /// </summary>
        protected DataRow AddRow(params object[] values)
        {
            return Rows.Add(values);
        }
    }

    /// <summary>
    /// The data set and table names are set here, so the table can also be found by name in Tables.
    /// </summary>
    public class SignaturesDataSet : DataSet
    {
        public SignaturesDataSet() : base("SignaturesDataSet")
        {
            Signatures = new SignaturesDataTable();
            Tables.Add(Signatures);
        }

        public SignaturesDataTable Signatures { get; }

        public class SignaturesDataTable : ReportDataTable
        {
            /// <summary>
            /// Eight columns, four for the customer and then four for the technician. Images are
            /// stored as byte[], times as DateTime and "not required" flags as bool.
            /// </summary>
            public SignaturesDataTable() : base("Signatures",
                new[] { "CustomerSignatureImage", "CustomerSignatureName", "CustomerSignatureTime", "CustomerSignatureNotRequired",
                        "TechnicianSignatureImage", "TechnicianSignatureName", "TechnicianSignatureTime", "TechnicianSignatureNotRequired" },
                new[] { typeof(byte[]), typeof(string), typeof(DateTime), typeof(bool), typeof(byte[]), typeof(string), typeof(DateTime), typeof(bool) })
            {
            }

            /// <summary>
            /// The parameter order must stay the same as the column order above, since AddRow maps
            /// values only by position.
            /// </summary>
            public DataRow AddSignaturesRow(byte[] customerSignatureImage, string customerSignatureName, DateTime customerSignatureTime,
                bool customerSignatureNotRequired, byte[] technicianSignatureImage, string technicianSignatureName,
                DateTime technicianSignatureTime, bool technicianSignatureNotRequired)
            {
                return AddRow(customerSignatureImage, customerSignatureName, customerSignatureTime, customerSignatureNotRequired,
                    technicianSignatureImage, technicianSignatureName, technicianSignatureTime, technicianSignatureNotRequired);
            }
        }
    }

    public class LogosDataSet : DataSet
    {
        public LogosDataSet() : base("LogosDataSet")
        {
            Logos = new LogosDataTable();
            Tables.Add(Logos);
        }

        public LogosDataTable Logos { get; }

        public class LogosDataTable : ReportDataTable
        {
            /// <summary>
            /// The two images are stored as byte[] and the address as text, in that column order.
            /// </summary>
            public LogosDataTable() : base("Logos", new[] { "Logo", "FooterLogo", "SalesOrgAddress" },
                new[] { typeof(byte[]), typeof(byte[]), typeof(string) })
            {
            }

            public DataRow AddLogosRow(byte[] logo, byte[] footerLogo, string salesOrgAddress)
            {
                return AddRow(logo, footerLogo, salesOrgAddress);
            }
        }
    }

    /// <summary>
    /// Holds one table whose date columns are typed as DateTime.
    /// </summary>
    public class CoverPageDataSet : DataSet
    {
        public CoverPageDataSet() : base("CoverPageDataSet")
        {
            CoverPageData = new CoverPageDataDataTable();
            Tables.Add(CoverPageData);
        }

        public CoverPageDataDataTable CoverPageData { get; }

        public class CoverPageDataDataTable : ReportDataTable
        {
            /// <summary>
            /// StartDate and EndDate are stored as DateTime; technicians, services and notes are
            /// plain text columns.
            /// </summary>
            public CoverPageDataDataTable() : base("CoverPageData", new[] { "StartDate", "EndDate", "Technicians", "Services", "Notes" },
                new[] { typeof(DateTime), typeof(DateTime), typeof(string), typeof(string), typeof(string) })
            {
            }

            public DataRow AddCoverPageDataRow(DateTime startDate, DateTime endDate, string technicians, string services, string notes)
            {
                return AddRow(startDate, endDate, technicians, services, notes);
            }
        }
    }

    /// <summary>The reference-data translations of the CSA report in the report's language.</summary>
    public class ServiceAssignmentTranslations : DataSet
    {
        /// <summary>
        /// Each table is created, assigned to its property and added in one step, so the property
        /// and the Tables entry are the same instance. The eleven table names are distinct; adding
        /// two tables with the same name would throw.
        /// </summary>
        public ServiceAssignmentTranslations() : base("ServiceAssignmentTranslations")
        {
            Tables.Add(ServiceBundles = new ServiceBundlesDataTable());
            Tables.Add(ServiceSubTasks = new ServiceSubTasksDataTable());
            Tables.Add(SparePartTranslations = new SparePartTranslationsDataTable());
            Tables.Add(LegalVerifications = new LegalVerificationsDataTable());
            Tables.Add(LegalVerificationOptions = new LegalVerificationOptionsDataTable());
            Tables.Add(CountryTranslation = new CountryTranslationDataTable());
            Tables.Add(StateProvinceTranslation = new StateProvinceTranslationDataTable());
            Tables.Add(LanguageTranslations = new LanguageTranslationsDataTable());
            Tables.Add(SignatureReasonTranslations = new SignatureReasonTranslationsDataTable());
            Tables.Add(DLSTranslations = new DLSTranslationsDataTable());
            Tables.Add(ContactTitles = new ContactTitlesDataTable());
        }

        public ServiceBundlesDataTable ServiceBundles { get; }
        public ServiceSubTasksDataTable ServiceSubTasks { get; }
        public SparePartTranslationsDataTable SparePartTranslations { get; }
        public LegalVerificationsDataTable LegalVerifications { get; }
        public LegalVerificationOptionsDataTable LegalVerificationOptions { get; }
        public CountryTranslationDataTable CountryTranslation { get; }
        public StateProvinceTranslationDataTable StateProvinceTranslation { get; }
        public LanguageTranslationsDataTable LanguageTranslations { get; }
        public SignatureReasonTranslationsDataTable SignatureReasonTranslations { get; }
        public DLSTranslationsDataTable DLSTranslations { get; }
        public ContactTitlesDataTable ContactTitles { get; }

        public class ServiceBundlesDataTable : ReportDataTable
        {
            /// <summary>
            /// Built with the all-string constructor, so Code and Description are both text.
            /// </summary>
            public ServiceBundlesDataTable() : base("ServiceBundles", "Code", "Description") { }
            public DataRow AddServiceBundlesRow(string code, string description) => AddRow(code, description);
        }

        public class ServiceSubTasksDataTable : ReportDataTable
        {
            public ServiceSubTasksDataTable() : base("ServiceSubTasks", "Code", "Description") { }
            public DataRow AddServiceSubTasksRow(string code, string description) => AddRow(code, description);
        }

        public class SparePartTranslationsDataTable : ReportDataTable
        {
            public SparePartTranslationsDataTable() : base("SparePartTranslations", "PartNumber", "Description") { }
            public DataRow AddSparePartTranslationsRow(string partNumber, string description) => AddRow(partNumber, description);
        }

        public class LegalVerificationsDataTable : ReportDataTable
        {
            public LegalVerificationsDataTable() : base("LegalVerifications", "Key", "Description") { }
            public DataRow AddLegalVerificationsRow(string key, string description) => AddRow(key, description);
        }

        public class LegalVerificationOptionsDataTable : ReportDataTable
        {
            /// <summary>
            /// The third column holds the key of a LegalVerifications row. No DataRelation is
            /// declared, so the link exists only by matching values.
            /// </summary>
            public LegalVerificationOptionsDataTable() : base("LegalVerificationOptions", "Key", "Description", "LegalVerificationKey") { }
            public DataRow AddLegalVerificationOptionsRow(string key, string description, string legalVerificationKey) => AddRow(key, description, legalVerificationKey);
        }

        public class CountryTranslationDataTable : ReportDataTable
        {
            public CountryTranslationDataTable() : base("CountryTranslation", "Code", "Description") { }
            public DataRow AddCountryTranslationRow(string code, string description) => AddRow(code, description);
        }

        public class StateProvinceTranslationDataTable : ReportDataTable
        {
            /// <summary>
            /// CountryCode refers to a CountryTranslation code only by value; no constraint ties
            /// the two tables together.
            /// </summary>
            public StateProvinceTranslationDataTable() : base("StateProvinceTranslation", "Code", "Description", "CountryCode") { }
            public DataRow AddStateProvinceTranslationRow(string code, string description, string countryCode) => AddRow(code, description, countryCode);
        }

        public class LanguageTranslationsDataTable : ReportDataTable
        {
            public LanguageTranslationsDataTable() : base("LanguageTranslations", "Code", "Description") { }
            public DataRow AddLanguageTranslationsRow(string code, string description) => AddRow(code, description);
        }

        public class SignatureReasonTranslationsDataTable : ReportDataTable
        {
            public SignatureReasonTranslationsDataTable() : base("SignatureReasonTranslations", "Code", "Description") { }
            public DataRow AddSignatureReasonTranslationsRow(string code, string description) => AddRow(code, description);
        }

        public class DLSTranslationsDataTable : ReportDataTable
        {
            public DLSTranslationsDataTable() : base("DLSTranslations", "Code", "Description") { }
            public DataRow AddDLSTranslationsRow(string code, string description) => AddRow(code, description);
        }

        public class ContactTitlesDataTable : ReportDataTable
        {
            /// <summary>
            /// The only translation table with a non-string column. AddContactTitlesRow("X", "Y",
            /// true) stores IsSuffix as a boolean rather than as text.
            /// </summary>
            public ContactTitlesDataTable() : base("ContactTitles", new[] { "Code", "Text", "IsSuffix" }, new[] { typeof(string), typeof(string), typeof(bool) }) { }
            public DataRow AddContactTitlesRow(string code, string text, bool isSuffix) => AddRow(code, text, isSuffix);
        }
    }
}
