/*
 * Walks the logical tree below an element recursively and yields every descendant of type T,
 * lazily, as the caller enumerates.
 */
using System.Collections.Generic;
using System.Windows;

namespace BELDAVIK.WPF.Extensions
{
    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// Every descendant of type T in the logical tree, depth first.
        /// </summary>
        public static IEnumerable<T> FindLogicalChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) yield break;
            foreach (var child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is DependencyObject dependencyChild)
                {
                    // A match is yielded before its own children, and the search goes on inside
                    // it, so matches nested in a match also come out.
                    if (dependencyChild is T match) yield return match;
                    foreach (var descendant in FindLogicalChildren<T>(dependencyChild)) yield return descendant;
                }
            }
        }
    }
}
