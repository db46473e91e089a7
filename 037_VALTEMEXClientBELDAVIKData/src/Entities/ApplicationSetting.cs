/*
 * Stores one configuration value, addressed by an application name and two key strings. The value
 * can be bound to a server record and flagged as technician-specific. All members are virtual
 * auto-properties with no logic, so whatever is assigned is stored as is.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ApplicationSetting : DataEntityBase<IApplicationSetting>, IApplicationSetting
    {
        /// <summary>
        /// Nullable, so a setting with no server id holds null instead of 0.
        /// </summary>
        public virtual Nullable<long>  ServerId
        {
            get;
            set;
        }

        public virtual bool IsTechnicianSpecific
        {
            get;
            set;
        }

        public virtual string Application
        {
            get;
            set;
        }

		public virtual string Key1
        {
            get;
            set;
        }

		public virtual string Key2
        {
            get;
            set;
        }

		public virtual string Value
        {
            get;
            set;
        }

		#region Hide Not implemented properties or parts of the Complex Property (not possible to hide it with Fluent NHibernate)
		public virtual bool DataHasChanged
		{
			get;
			set;
		}

		/// <summary>
		/// Nullable; null means no update time has been recorded.
		/// </summary>
		public virtual DateTime? LastUpdateTimeUtc
		{
			get;
			set;
		}
		#endregion
    }
}
