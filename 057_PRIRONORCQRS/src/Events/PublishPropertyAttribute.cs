/*
 * Attribute for properties that carries an optional, settable published property name.
 */
using System;

namespace PRIRONOR.CQRS.Events
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PublishPropertyAttribute : Attribute
    {
        public string PublishedPropertyName { get; set; }
    }
}
