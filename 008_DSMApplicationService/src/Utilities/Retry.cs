using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DSMApplication.Service.Utilities
{
    /// <summary>
    /// Retry helpers: an action runs at most maxAttemptCount times, waiting retryInterval before
    /// every attempt after the first.
    /// </summary>
    public static class Retry
    {
        #region Public fields
        public static readonly TimeSpan DefaultRetryInterval = TimeSpan.FromSeconds(10);
        public const int DefaultRetryCount = 3;
        #endregion
        #region Public methods
        /// <summary>
        /// Performs the given non-returning action and retry it as long as it results in an a failure with the given parameters.
        /// </summary>
        /// <param name="action">The action to perform.</param>
        /// <param name="retryInterval">The interval to wait after each failure.</param>
        /// <param name="maxAttemptCount">The maximum number of attempts to perform.</param>
        public static async Task DoAsync(Func<Task> action, TimeSpan retryInterval, int maxAttemptCount = DefaultRetryCount)
        {
            var exceptions = new List<Exception>();

            // If maxAttemptCount is zero or less, the action never runs and the method completes
            // without an error.
            for (var attempted = 0; attempted < maxAttemptCount; attempted++)
            {
                try
                {
                    if (attempted > 0)
                        await Task.Delay(retryInterval);
                    await action();
                    break;
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                }
            }

            // Throws only when every attempt failed. One success stops the loop and discards the
            // earlier exceptions.
            if (exceptions.Count >= maxAttemptCount)
                throw new AggregateException(exceptions);
        }

        /// <summary>
        /// Performs the given returning action and retry it as long as it results in an a failure with the given parameters.
        /// </summary>
        /// <param name="action">The action to perform.</param>
        /// <param name="retryInterval">The interval to wait after each failure.</param>
        /// <param name="maxAttemptCount">The maximum number of attempts to perform.</param>
        public static async Task<T> DoAsync<T>(Func<Task<T>> action, TimeSpan retryInterval, int maxAttemptCount = DefaultRetryCount)
        {
            var exceptions = new List<Exception>();

            // If maxAttemptCount is zero or less, this throws an AggregateException with no inner
            // exceptions.
            for (var attempted = 0; attempted < maxAttemptCount; attempted++)
            {
                try
                {
                    if (attempted > 0)
                        await Task.Delay(retryInterval);
                    return await action();
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                }
            }

            // Reached only after every attempt has failed, with one inner exception per attempt.
            // For example, with the defaults that is 3 exceptions after waits of 10 seconds and 20
            // seconds in total.
            throw new AggregateException(exceptions);
        }

        /// <summary>
        /// Performs the given non-returning action and retry it as long as it results in an a failure with the given parameters.
        /// </summary>
        /// <param name="action">The action to perform.</param>
        /// <param name="retryInterval">The interval to wait after each failure.</param>
        /// <param name="maxAttemptCount">The maximum number of attempts to perform.</param>
        public static void Do(Action action, TimeSpan retryInterval, int maxAttemptCount = DefaultRetryCount)
        {
            // Wraps the action as a function returning null so the retry loop is shared. Unlike
            // the async version, zero attempts throws here.
            Do<object>(() =>
            {
                action();
                return null;
            }, retryInterval, maxAttemptCount);
        }

        /// <summary>
        /// Performs the given returning action and retry it as long as it results in an a failure with the given parameters.
        /// </summary>
        /// <param name="action">The action to perform.</param>
        /// <param name="retryInterval">The interval to wait after each failure.</param>
        /// <param name="maxAttemptCount">The maximum number of attempts to perform.</param>
        public static T Do<T>(Func<T> action, TimeSpan retryInterval, int maxAttemptCount = DefaultRetryCount)
        {
            var exceptions = new List<Exception>();

            for (var attempted = 0; attempted < maxAttemptCount; attempted++)
            {
                try
                {
                    if (attempted > 0)
                        System.Threading.Thread.Sleep(retryInterval);
                    return action();
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                }
            }

            throw new AggregateException(exceptions);
        }
        #endregion
    }
}
