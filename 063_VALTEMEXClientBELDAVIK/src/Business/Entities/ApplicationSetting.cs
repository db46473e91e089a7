/*
 * Holds one application setting: an Application name, two keys, a string Value and a
 * technician-specific flag. Every property except ServerId is set through the base class's
 * DataChangeCheck. That method receives the backing field by reference, so it is the code that
 * writes the field. Validate always reports the setting as valid.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class ApplicationSetting : DataChangedEntityBase<IApplicationSetting>, IApplicationSetting
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult{IsValid = true};
        }

        /// <summary>
        /// Plain auto-property, so assigning it bypasses DataChangeCheck, unlike the other
        /// properties.
        /// </summary>
        public long? ServerId { get; set; }

        private bool _isTechnicianSpecific;
        public bool IsTechnicianSpecific
        {
            get { return _isTechnicianSpecific; }
            set { DataChangeCheck(ref _isTechnicianSpecific, value); }
        }
        private string _application;
        public string Application
        {
            get { return _application; }
            set { DataChangeCheck(ref _application, value); }
        }
        private string _key1;
        public string Key1
        {
            get { return _key1; }
            set { DataChangeCheck(ref _key1, value); }
        }
        private string _key2;
        public string Key2
        {
            get { return _key2; }
            set { DataChangeCheck(ref _key2, value); }
        }
        private string _value;
        public string Value
        {
            get { return _value; }
            set { DataChangeCheck(ref _value, value); }
        }
    }
}
