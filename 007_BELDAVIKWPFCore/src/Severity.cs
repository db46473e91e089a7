/*
 * Three message levels, ordered Error, Warning, Info, from 0 to 2.
 */
namespace BELDAVIK.WPF.Core
{
    public enum Severity { Error, Warning, Info };
}
