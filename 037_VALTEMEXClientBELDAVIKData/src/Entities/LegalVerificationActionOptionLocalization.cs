/*
 * Holds the text of a legal verification action option in one language. The option and the
 * language identify what the row translates, and Description carries the translated text.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class LegalVerificationActionOptionLocalization : DataEntityBase<ILegalVerificationActionOptionLocalization>, ILegalVerificationActionOptionLocalization
    {
        #region Properties

        /// <summary>
        /// Link back to the option whose Description is being translated.
        /// </summary>
        public virtual ILegalVerificationActionOption LegalVerificationActionOption
        {
            get;
            set;
        }

        public virtual string Description
        {
            get;
            set;
        }

        public virtual ILanguage Language
        {
            get;
            set;
        }

        #endregion
    }
}
