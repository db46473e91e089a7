/*
 * Report kinds whose integer values are pinned explicitly, independent of declaration order.
 */
namespace BELDAVIK.EVNOVIK.CrystalReport
{
    public enum EvnovikReportTypes
    {
        Confirmation = 0,
        Summary = 1,
        CoverPage = 2
    }
}
