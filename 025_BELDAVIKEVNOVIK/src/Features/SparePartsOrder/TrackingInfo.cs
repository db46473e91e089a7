/*
 * Carries one settable tracking number string with no validation.
 */
namespace BELDAVIK.EVNOVIK.Features.SparePartsOrder
{
    public class TrackingInfo
    {
        public string TrackingNumber { get; set; }
    }   
}
