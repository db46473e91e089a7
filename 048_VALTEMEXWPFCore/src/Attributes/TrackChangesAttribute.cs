using System;

namespace VALTEMEX.WPF.Core.Attributes
{
    /// <summary>
    /// Marks a property whose edits count as a change of the model (IChangeTracking.IsChanged).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class TrackChangesAttribute : Attribute
    {
    }
}
