/*
 * Gives the OData name a property maps to; a "Complex/Field" path maps one complex-type field.
 */
using System;

namespace ODataIntegration
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ODataPropertyAttribute : Attribute
    {
        public ODataPropertyAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }
}
