/*
 * Holds a test sample lead type's description in one language. Language, Description and the type
 * reference make up each row.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class TestSampleLeadTypeLocalization : DataEntityBase<ITestSampleLeadTypeLocalization>
    , ITestSampleLeadTypeLocalization
    {
        #region Constructors

        public TestSampleLeadTypeLocalization()
            : base()
        {
        }

        #endregion

        #region Properties

        public virtual ILanguage Language
        {
            get;
            set;
        }

        public virtual string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Link to the type whose Description this row translates.
        /// </summary>
        public virtual ITestSampleLeadType TestSampleLeadType { get; set; }

        #endregion
    }
}
