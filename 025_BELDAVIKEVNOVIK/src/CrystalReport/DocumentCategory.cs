/*
 * Six document category codes, declared in pairs that share the same last letters.
 */
namespace BELDAVIK.EVNOVIK.CrystalReport
{
    public enum DocumentCategory
    {
        SCSA, NCSA, SCVR, NCVR, PATT, NATT,
    }
}
