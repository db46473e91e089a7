/*
 * Two sales organization codes, US01 and ES01.
 */
namespace BELDAVIK.EVNOVIK.Model
{
    public enum SalesOrgCodes
    {
        US01, ES01
    }
}
