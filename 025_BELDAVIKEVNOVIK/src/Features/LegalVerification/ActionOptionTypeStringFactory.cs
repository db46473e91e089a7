/*
 * Holds the settings of one text option and builds a
 * LegalVerificationActionOptionTypeStringViewModel from them.
 */
namespace BELDAVIK.EVNOVIK.Features.LegalVerification
{
    class ActionOptionTypeStringFactory : ActionOptionTypeFactory
    {
        private string _name;
        private bool _required;
        private string _value;
        private string _description;

        public ActionOptionTypeStringFactory(string name, bool required, string value, string description)
        {
            _name = name;
            _required = required;
            _value = value;
            _description = description;
        }

        /// <summary>
        /// Description is passed before value to match the view model constructor, whose order
        /// differs from this factory's own parameters.
        /// </summary>
        public override LegalVerificationActionOptionBaseType GetActionOptionType()
        {
            return new LegalVerificationActionOptionTypeStringViewModel(_name, _required, _description, _value);
        }
    }
}
