/*
 * Data types an action option value can take: date-time or string.
 */
namespace BELDAVIK.EVNOVIK.Features.LegalVerification
{
    internal enum ActionOptionDataTypes
    {
        DateTime,
        String
    }
}
