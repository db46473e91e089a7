using System;
using System.Threading;
using VALTEMEX.Core;

namespace VALTEMEX.Service.Proxy
{
    /// <summary>
    /// Calls a service of type T: Call runs on the caller's thread and lets an exception through to the
    /// caller; BeginCall runs in the background, hands the result to the callback (on the given thread's
    /// dispatcher, if a thread is given) and reports an exception through ExceptionOccurred.
    /// </summary>
    public interface IProxy<T>
    {
        event EventHandler<EventArgs<Exception>> ExceptionOccurred;

        TR Call<TR>(Func<T, TR> action);

        void Call(Action<T> action);

        void BeginCall<TR>(Func<T, TR> action, Action<TR> callback = null, Thread callbackThread = null);

        void BeginCall(Action<T> action, Action callback = null, Thread callbackThread = null);
    }
}
