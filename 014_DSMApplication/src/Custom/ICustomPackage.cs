/*
 * Contract for an optional package: the runner filters on Deprecated, sorts by Order, reads
 * settings by Key, and uses CanKill with TimeToKill to bound RunAsync.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DSMApplication.Custom
{
    internal interface ICustomPackage
    {
        bool Deprecated { get; }
        int Order { get; }
        string Key { get; }

        bool CanKill { get; }
        TimeSpan TimeToKill { get; }

        Task RunAsync(bool direct, CancellationToken cancellationToken);
        Task OnClose(CancellationToken cancellationToken);
    }
}
