/*
 * Names six comparison kinds; default(Modifier) is LessThan, the zero-valued first member.
 */
namespace VALTEMEX.WPF.Core.Converters
{
    public enum Modifier
    {
        LessThan,
        LessThanOrEqual,
        Equal,
        GreaterThanOrEqual,
        GreaterThan,
        NotEqual
    }
}
