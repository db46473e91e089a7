/*
 * Two shipping methods for a spare parts order: ground or plane.
 */
namespace BELDAVIK.EVNOVIK.Features.SparePartsOrder
{
    public enum ShippingMethodEnum
    {
        EVNOVIK_ORDERPART_SHIPPING_GROUND,
        EVNOVIK_ORDERPART_SHIPPING_PLANE
    }
}
