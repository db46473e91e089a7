/*
 * Describes a legal verification action by name and description and ties it to a sales org
 * reference. Its options are separate LegalVerificationActionOption entities that point back to
 * it.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class LegalVerificationAction : DataEntityBase<ILegalVerificationAction>, ILegalVerificationAction
    {
        public virtual string Name { get; set; }
        public virtual string Description { get; set; }
        public virtual ISalesOrg SalesOrg { get; set; }
    }

}
