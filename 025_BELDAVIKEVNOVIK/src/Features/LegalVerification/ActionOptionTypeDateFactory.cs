/*
 * Captures the settings of one date-typed action option and builds a
 * LegalVerificationActionOptionTypeDateViewModel from them on request. The constructor sets the
 * fields once, and they are passed on unchanged.
 */
using System;

namespace BELDAVIK.EVNOVIK.Features.LegalVerification
{
    class ActionOptionTypeDateFactory : ActionOptionTypeFactory
    {
        private string _name;
        private bool _required;
        private int? _defaultValue;
        private string _description;
        private DateTime? _value;

        public ActionOptionTypeDateFactory(string name, bool required, string description, int? defaultValue,
            DateTime? value)
        {
            _name = name;
            _required = required;
            _defaultValue = defaultValue;
            _value = value;
            _description = description;
        }

        /// <summary>
        /// Each call builds a new view model, so two calls give two separate instances with the
        /// same starting values.
        /// </summary>
        public override LegalVerificationActionOptionBaseType GetActionOptionType()
        {
            return new LegalVerificationActionOptionTypeDateViewModel(_name, _required, _description, _defaultValue, _value);
        }
    }
}
