using System;

namespace BELDAVIK.WPF.Helper
{
    /// <summary>
    /// Runs work on the UI thread: Initialize (on the UI thread, at start-up) remembers its dispatcher, RunAsync
    /// queues an action on it. Hands on to MVVM Light's dispatcher helper.
    /// </summary>
    public static class DispatcherHelper
    {
        public static void Initialize()
        {
            GalaSoft.MvvmLight.Threading.DispatcherHelper.Initialize();
        }

        public static void RunAsync(Action action)
        {
            GalaSoft.MvvmLight.Threading.DispatcherHelper.RunAsync(action);
        }

        public static void CheckBeginInvokeOnUI(Action action)
        {
            GalaSoft.MvvmLight.Threading.DispatcherHelper.CheckBeginInvokeOnUI(action);
        }
    }
}
