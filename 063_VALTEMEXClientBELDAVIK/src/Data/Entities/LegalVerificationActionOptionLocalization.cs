/*
 * Supplies the description of one legal verification action option in one language. It links to
 * the option rather than to the action, so the action is reached through
 * LegalVerificationActionOption.LegalVerificationAction. The option's name, data type and required
 * flag are not carried here.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Client.BELDAVIK.Data.Entities.Base;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Database;
using VALTEMEX.Data.Core.DependencyInjection;
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Data.Core.Model;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class LegalVerificationActionOptionLocalization : DataEntityBase<ILegalVerificationActionOptionLocalization>, ILegalVerificationActionOptionLocalization
    {
        public virtual ILegalVerificationActionOption LegalVerificationActionOption { get; set; }
        public virtual string Description { get; set; }
        public virtual ILanguage Language { get; set; }
    }

}
