using System;

namespace DocGenerator.Core.Utils
{
    /// <summary>
    /// The SAP role of the technician; a property can be disabled for several roles at once.
    /// </summary>
    [Flags]
    public enum SAPUserType
    {
        NonSAP = 1,
        SAPPrep = 2
    }
}
