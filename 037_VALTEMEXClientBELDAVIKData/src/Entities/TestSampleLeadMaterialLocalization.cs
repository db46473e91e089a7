/*
 * Holds a test sample lead material's description in one language. Language, Description and the
 * material reference together make up a row.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class TestSampleLeadMaterialLocalization : DataEntityBase<ITestSampleLeadMaterialLocalization>
    , ITestSampleLeadMaterialLocalization
    {
        #region Constructors

        public TestSampleLeadMaterialLocalization()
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
        /// Link to the material whose Description is translated by this row.
        /// </summary>
        public virtual ITestSampleLeadMaterial TestSampleLeadMaterial { get; set; }

        #endregion
    }
}
