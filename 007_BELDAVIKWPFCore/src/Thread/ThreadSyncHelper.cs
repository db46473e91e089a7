/*
 * Implements IThreadSyncHelper by initializing DispatcherHelper on construction and forwarding
 * RunAsync actions to it.
 */
using System;
using BELDAVIK.WPF.Helper;

namespace BELDAVIK.WPF.Core.Thread
{
    public class ThreadSyncHelper : IThreadSyncHelper
    {
       
        public ThreadSyncHelper()
        {
            DispatcherHelper.Initialize();
        }

        public void RunAsync(Action actionToRun)
        {
            DispatcherHelper.RunAsync(actionToRun);
        }
    }
}
