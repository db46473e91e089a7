/*
 * Holds the description of one legal verification action in one language. The action's name is not
 * carried here, only its description.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class LegalVerificationActionLocalization : DataEntityBase<ILegalVerificationActionLocalization>, ILegalVerificationActionLocalization
    {
        public virtual ILegalVerificationAction LegalVerificationAction { get; set; }
        public virtual string Description { get; set; }
        public virtual ILanguage Language { get; set; }
    }

}
