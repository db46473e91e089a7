/*
 * Lists three options, Reuse, Recreate and NoCache, named as service lifestyles.
 */
namespace DSMApplication.Service.Utilities
{
    public enum ServiceLifeStyle
    {
        Reuse,
        Recreate,
        NoCache
    }
}
