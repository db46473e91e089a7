using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class CertificationCase : DataEntityBase<ICertificationCase>, ICertificationCase
    {
        #region Implementation of ICertificationCase

        public virtual bool DataHasChanged
        {
            get;
            set;
        }

        public virtual string CaseNumber
        {
            get;
            set;
        }
        public virtual int? ServerId
        {
            get;
            set;
        }
        public virtual IList<IEquipment> Equipments
        {
            get;
            set;
        }
        public virtual bool IsDeleted
        {
            get;
            set;
        }
        public virtual bool IsDefault
        {
            get;
            set;
        }

        public virtual void BusinessCopy(ICertificationCase other)
        {
            DataHasChanged = !BusinessEqual(other);
            IsDefault = other.IsDefault;
            IsDeleted = other.IsDeleted;
            CaseNumber = other.CaseNumber;
            ServerId = other.ServerId;
        }

        public virtual bool BusinessEqual(ICertificationCase other)
        {
            return  (CaseNumber ?? "").Equals(other.CaseNumber ?? "", StringComparison.InvariantCultureIgnoreCase) &&
                    (ServerId??-1) == (other.ServerId ?? -1) &&
                    IsDefault == other.IsDefault &&
                    IsDeleted == other.IsDeleted;
        }
        #endregion
    }
}
