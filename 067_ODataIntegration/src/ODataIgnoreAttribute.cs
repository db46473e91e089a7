/*
 * Excludes a property from the name table that ODataToEntityMap builds.
 */
using System;

namespace ODataIntegration
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ODataIgnoreAttribute : Attribute
    {
        public ODataIgnoreAttribute()
        {
        }
    }
}
