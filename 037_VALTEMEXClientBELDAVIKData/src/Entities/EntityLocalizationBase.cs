/*
 * Generic base for localization rows that hold a description for one language and one localized
 * entity.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public abstract class EntityLocalizationBase<T> : IEntityLocalization<T>
        where T : IEntity, IEntity<T>
    {
        /// <summary>
        /// This Id is declared here, because this base does not derive from the data entity base.
        /// </summary>
        public virtual long Id { get; set; }

        public virtual string Description { get; set; }

        public virtual ILanguage Language { get; set; }

        public virtual T LocalizedEntity { get; set; }
    }
}
