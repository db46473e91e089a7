using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public abstract class EntityLocalizationBase<T> : IEntityLocalization<T>
        where T : IEntity, IEntity<T>
    {
        #region Implementation of IEntityLocalization<T>

        public virtual long Id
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
        public virtual T LocalizedEntity
        {
            get;
            set;
        }

        #endregion
    }
}
