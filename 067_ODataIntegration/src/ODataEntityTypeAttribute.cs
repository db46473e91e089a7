/*
 * Names the OData entity type a class maps to; otherwise ODataToEntityMap uses the class name.
 */
using System;

namespace ODataIntegration
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ODataEntityTypeAttribute : Attribute
    {
        public ODataEntityTypeAttribute(string entityType)
        {
            EntityType = entityType;
        }

        public string EntityType { get; }
    }
}
