/*
 * Runs calls against a service of type T. It uses one instance wrapped at construction or, when
 * none was given, a fresh DynamicProxy on each call that resolves T from Container.Current.
 * BeginCall moves the same Call onto a BackgroundWorker and reports failures through
 * ExceptionOccurred instead of throwing.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Service.Proxy
{
    public class ServiceProxyBase<T> : IProxy<T>
    {
        protected IProxyFactory ProxyFactory;
        private DynamicProxy<T> _proxy;

        public ServiceProxyBase()
        {
            // No instance is held, so every Call resolves a new one from the container.
            ProxyFactory = Container.Current.Resolve<IProxyFactory>();
        }

        public ServiceProxyBase(T proxyInstance)
        {
            ProxyFactory = Container.Current.Resolve<IProxyFactory>();
            _proxy = new DynamicProxy<T>(proxyInstance);
        }

        public TR Call<TR>(Func<T, TR> action)
        {
            // _proxy is set only by the constructor that takes an instance.
            return _proxy != null ? _proxy.Invoke(action) : GetProxyInstance().Invoke(action);
        }

        public void Call(Action<T> action)
        {
            if (_proxy != null)
                _proxy.Invoke(action);

            else
                GetProxyInstance().Invoke(action);
        }

        public event EventHandler<EventArgs<Exception>> ExceptionOccurred;

        /// <summary>
        /// Runs the call on a background worker; the callback, or ExceptionOccurred on failure, runs on
        /// the context that began the call, and the callback on the dispatcher of callbackThread if given.
        /// </summary>
        public void BeginCall<TR>(Func<T, TR> action, Action<TR> callback = null, System.Threading.Thread callbackThread = null)
        {
            var worker = new System.ComponentModel.BackgroundWorker();
            // An exception thrown by Call inside DoWork reaches the completion handler as e.Error
            // instead of propagating.
            worker.DoWork += (s, e) => e.Result = Call(action);
            worker.RunWorkerCompleted += (s, e) =>
            {
                if (e.Error != null)
                {
                    // With no subscriber the failure is dropped, and the callback is not run.
                    ExceptionOccurred?.Invoke(this, new EventArgs<Exception>(e.Error));
                }
                else if (callback != null)
                {
                    Action done = () => callback((TR)e.Result);
                    if (callbackThread == null) done(); else InvokeOn(callbackThread, done);
                }
            };
            worker.RunWorkerAsync();
        }

        public void BeginCall(Action<T> action, Action callback = null, System.Threading.Thread callbackThread = null)
        {
            // Wraps the action as a function that returns a dummy true, so the generic overload
            // does the work; the callback ignores that result.
            BeginCall(x => { action(x); return true; }, callback == null ? null : _ => callback(), callbackThread);
        }

        private static void InvokeOn(System.Threading.Thread thread, Action action)
        {
            var dispatcher = System.Windows.Threading.Dispatcher.FromThread(thread);
            // Dispatcher.Invoke blocks until the action finishes on that thread; a thread with no
            // dispatcher runs the action directly instead.
            if (dispatcher == null) action(); else dispatcher.Invoke(action);
        }

        private DynamicProxy<T> GetProxyInstance()
        {
            return new DynamicProxy<T>();
        }
    }
}
