using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Controls;

namespace VALTEMEX.WPF.Core
{
    /// <summary>
    /// This class contains functions useful for asynchronous timing delays.
    /// </summary>
    public class DelayedAction
    {
        /// <summary>
        /// Execute an aciton and wait a specified amount of time afterwards.
        /// </summary>
        /// <param name="action">The action to execute.</param>
        /// <param name="waitMilliseconds">The amount of time to wait after execution.</param>
        public static void Execute(Action action, int waitMilliseconds)
        {
            // The sleep runs on a pool thread, so the caller is not blocked. RunWorkerCompleted
            // uses the context captured by RunWorkerAsync, so when started on the UI thread the
            // action runs there. The action runs after the delay.
            BackgroundWorker w = new BackgroundWorker();
            w.DoWork += (s, e) =>
            {
                // Wait
                Thread.Sleep(waitMilliseconds);
            };

            w.RunWorkerCompleted += (s, e) =>
            {
                // Apply Action
                action();
            };

            w.RunWorkerAsync();
        }
    }
}
