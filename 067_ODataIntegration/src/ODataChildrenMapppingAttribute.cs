/*
 * Marks an entity property that ODataCommand fills, when reading, from the named navigation
 * property, either as a List<> or as a single object.
 */
using System;

namespace ODataIntegration
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ODataChildrenMapppingAttribute : Attribute
    {
        public ODataChildrenMapppingAttribute(string navigationPropertyName)
        {
            NavigationPropertyName = navigationPropertyName;
        }

        public string NavigationPropertyName { get; }
    }
}
