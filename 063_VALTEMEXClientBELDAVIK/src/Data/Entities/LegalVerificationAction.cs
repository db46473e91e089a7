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
    /// <summary>
    /// Legal verification action, identified by Name. Its options are held in
    /// LegalVerificationActionOption.
    /// </summary>
    public class LegalVerificationAction : DataEntityBase<ILegalVerificationAction>, ILegalVerificationAction
    {
        public virtual string Name { get; set; }
        public virtual string Description { get; set; }
    }

}
