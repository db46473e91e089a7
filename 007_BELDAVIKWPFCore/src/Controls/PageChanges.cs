/*
 * Internal enum naming page-navigation targets: first, previous, current, next, last.
 */
namespace BELDAVIK.WPF.Core.Controls
{
    enum PageChanges
    {
        First,
        Previous,
        Current,
        Next,
        Last
    }
}
