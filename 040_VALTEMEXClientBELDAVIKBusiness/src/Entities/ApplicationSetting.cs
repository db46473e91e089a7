/*
 * Holds one application setting: an application name, two keys, a value, a technician-specific
 * flag, a UTC last-update time and a nullable server id. Every property except ServerId keeps its
 * value in a private field and writes it through the base class's DataChangeCheck, passing that
 * field by reference, so change handling stays in DataChangedEntityBase. ServerId is an
 * auto-property and does not go through that path.
 */
using System;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents an application setting in the system.
    /// </summary>
    internal class ApplicationSetting : DataChangedEntityBase<IApplicationSetting>, IApplicationSetting
    {
        /// <summary>
        /// Backing fields. Each one is written only through DataChangeCheck in its property setter.
        /// </summary>
        private bool _isTechnicianSpecific;
        private string _application;
        private string _key1;
        private string _key2;
        private string _value;
        private DateTime? _lastUpdateTimeUtc;

        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Every instance passes validation whatever its keys or value hold, null values
            // included.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IApplicationSetting Members

        /// <inheritdoc/>
        public long? ServerId { get; set; }

        /// <inheritdoc/>
        public bool IsTechnicianSpecific
        {
            get => _isTechnicianSpecific;
            // The field goes by reference so DataChangeCheck can assign it itself. Assigning the
            // field directly would not call DataChangeCheck.
            set => DataChangeCheck(ref _isTechnicianSpecific, value);
        }

        /// <inheritdoc/>
        public string Application
        {
            get => _application;
            set => DataChangeCheck(ref _application, value);
        }

        /// <inheritdoc/>
        public string Key1
        {
            get => _key1;
            set => DataChangeCheck(ref _key1, value);
        }

        /// <inheritdoc/>
        public string Key2
        {
            get => _key2;
            set => DataChangeCheck(ref _key2, value);
        }

        /// <inheritdoc/>
        public string Value
        {
            get => _value;
            set => DataChangeCheck(ref _value, value);
        }

        /// <inheritdoc/>
        public DateTime? LastUpdateTimeUtc
        {
            get => _lastUpdateTimeUtc;
            set => DataChangeCheck(ref _lastUpdateTimeUtc, value);
        }

        #endregion IApplicationSetting Members
    }
}
