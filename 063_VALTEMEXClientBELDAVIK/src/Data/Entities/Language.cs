/*
 * Defines a language by its two-letter and three-letter codes plus a description. Every
 * localization entity here refers to a language through the ILanguage interface that this class
 * implements.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Language : DataEntityBase<ILanguage>, ILanguage
    {
        public virtual string TwoLetterLanguageCode { get; set; }
        public virtual string ThreeLetterLanguageCode { get; set; }
        public virtual string Description { get; set; }
    }

}
