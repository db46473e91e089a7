/*
 * Base for factories that each build one kind of action option view model.
 */
namespace BELDAVIK.EVNOVIK.Features.LegalVerification
{
    abstract class ActionOptionTypeFactory
    {
        public abstract LegalVerificationActionOptionBaseType GetActionOptionType();
    }
}
