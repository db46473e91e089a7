using System;

namespace PRIRONOR.TD.Contracts.Documents
{
    /// <summary>
    /// Bit flags for status filters; for example, InProgress | Finished is 1 | 4 = 5, and Any is
    /// 15.
    /// </summary>
    [Flags]
    public enum ServiceDocumentStatuses
    {
        None = 0,

        InProgress = 1 << 0,

        Suspended = 1 << 1,

        Finished = 1 << 2,

        Cancelled = 1 << 3,

        Any = InProgress | Suspended | Finished | Cancelled,

        // The states the DSM service filters its document queue by.

        /// <summary>Same as <see cref="Cancelled"/>.</summary>
        Canceled = Cancelled,

        Printed = 1 << 4,

        NotPrinted = 1 << 5,

        NotProcessed = 1 << 6
    }
}
