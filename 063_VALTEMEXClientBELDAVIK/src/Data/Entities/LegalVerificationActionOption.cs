/*
 * Defines one option of a legal verification action: a name, a description, a data type given as
 * free text, a required flag and an optional integer default parameter.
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
    public class LegalVerificationActionOption : DataEntityBase<ILegalVerificationActionOption>, ILegalVerificationActionOption
    {
        public virtual ILegalVerificationAction LegalVerificationAction { get; set; }
        public virtual string Name { get; set; }
        public virtual string Description { get; set; }
        public virtual string DataType { get; set; }
        public virtual bool Required { get; set; }
        /// <summary>
        /// Nullable, so an option can have no default parameter at all rather than zero.
        /// </summary>
        public virtual int? DefaultValueParameter { get; set; }
    }

}
