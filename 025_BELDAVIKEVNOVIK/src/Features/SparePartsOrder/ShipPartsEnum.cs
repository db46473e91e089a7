/*
 * Two ship-to options for a spare parts order.
 */
namespace BELDAVIK.EVNOVIK.Features.SparePartsOrder
{
    public enum ShipPartsEnum
    {
        EVNOVIK_ORDERPART_ME,
        EVNOVIK_ORDERPART_CUSTOMER_SHIPTO
    }
}
