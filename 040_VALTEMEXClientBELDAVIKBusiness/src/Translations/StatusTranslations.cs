/*
 * Maps the data-layer status record to the business Status enum by its id, and back again, reading
 * a null record as Status.Current.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    #region Namespace Imports

    #region System
    #endregion

    #region VALTEMEX.Core
    using VALTEMEX.Core;
    #endregion

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    #endregion

    internal static class StatusTranslations
    {
        public static Status ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IStatus entity)
        {
            if (entity == null)
                return VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.Status.Current;

            // The id is cast straight to the enum without a range check, so an id with no named
            // member gives an unnamed Status value.
            return (VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.Status)entity.EntityId.Id; 
        }

        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IStatus ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.Status entity)
        {
            var data = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IStatus>();
            // Name comes from the enum's ToString. For example, Status.Current gives an Id equal
            // to its numeric value and the Name "Current", and reading that record back casts the
            // id to the same member.
            data.EntityId.Id = (long)entity;
            data.Name = entity.ToString();
            return data;
        }

    }
}
