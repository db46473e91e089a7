/*
 * Lets init-only setters and records compile on frameworks that lack this type.
 */
namespace System.Runtime.CompilerServices
{
    internal static class IsExternalInit
    {
    }
}
