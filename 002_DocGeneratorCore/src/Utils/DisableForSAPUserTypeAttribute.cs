using System;

namespace DocGenerator.Core.Utils
{
    /// <summary>
    /// Marks a device property that technicians of the given SAP roles may not edit.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DisableForSAPUserTypeAttribute : Attribute
    {
        public DisableForSAPUserTypeAttribute(SAPUserType userTypes)
        {
            UserTypes = userTypes;
        }

        public SAPUserType UserTypes { get; }
    }
}
