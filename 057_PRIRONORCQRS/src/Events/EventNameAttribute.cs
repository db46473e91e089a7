/*
 * Attribute for classes that gives them a required name and a settable version string defaulting
 * to "V1".
 */
using System;

namespace PRIRONOR.CQRS.Events
{
    [AttributeUsage(AttributeTargets.Class)]
    public class EventNameAttribute : Attribute
    {
        public string Name { get; }
        public string Version { get; set; } = "V1";

        public EventNameAttribute(string name)
        {
            // Empty names are rejected too, with the same exception type.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));
            Name = name;
        }
    }
}
