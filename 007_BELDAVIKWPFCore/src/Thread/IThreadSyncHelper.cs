/*
 * Contract for running an action asynchronously through an implementer-chosen mechanism.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace BELDAVIK.WPF.Core.Thread
{
    public interface IThreadSyncHelper
    {
        void RunAsync(Action actionToRun);
    }
}
