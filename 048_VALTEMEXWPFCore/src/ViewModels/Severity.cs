/*
 * Three levels; Error comes first, so it is also default(Severity).
 */
namespace VALTEMEX.WPF.Core.ViewModels
{
    public enum Severity
    {
        Error,
        Warning,
        Info
    }
}
