using System;
using System.Collections.Generic;
using System.ServiceModel;
using Microsoft.Practices.ServiceLocation;

namespace DSMApplication.Service.Utilities
{
    /// <summary>
    /// Hands out the WCF clients of the DSM server (as the container registers them) and closes
    /// them again. Reuse keeps one client per contract until the clients are released, Recreate
    /// replaces it on every request, NoCache gives a new client each time and keeps none. A manager
    /// made with releaseAfterWrap closes its clients when the outermost Wrap ends.
    /// </summary>
    public class ServiceLifeManager : IDisposable
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Type, object> _clients = new Dictionary<Type, object>();
        private readonly List<object> _uncached = new List<object>();
        private readonly ServiceLifeStyle _lifeStyle;
        private readonly bool _releaseAfterWrap;
        private int _wrapDepth;

        public ServiceLifeManager(ServiceLifeStyle lifeStyle, bool releaseAfterWrap = true)
        {
            _lifeStyle = lifeStyle;
            _releaseAfterWrap = releaseAfterWrap;
        }

        public T InitializeServiceClient<T>()
        {
            lock (_lock)
            {
                object client;
                if (_lifeStyle == ServiceLifeStyle.Reuse && _clients.TryGetValue(typeof(T), out client) && IsUsable(client))
                {
                    return (T)client;
                }

                if (_clients.TryGetValue(typeof(T), out client))
                {
                    _clients.Remove(typeof(T));
                    Close(client);
                }

                var created = ServiceLocator.Current.GetInstance<T>();
                if (_lifeStyle == ServiceLifeStyle.NoCache)
                {
                    _uncached.Add(created);
                }
                else
                {
                    _clients[typeof(T)] = created;
                }

                return created;
            }
        }

        /// <summary>
        /// Runs the action; clients it used are released after it when the manager says so.
        /// </summary>
        public void Wrap(Action action)
        {
            lock (_lock)
            {
                _wrapDepth++;
            }

            try
            {
                action();
            }
            finally
            {
                bool release;
                lock (_lock)
                {
                    _wrapDepth--;
                    release = _wrapDepth == 0 && _releaseAfterWrap;
                }

                if (release)
                {
                    ReleaseServiceClients();
                }
            }
        }

        public void ReleaseServiceClients()
        {
            List<object> clients;
            lock (_lock)
            {
                clients = new List<object>(_clients.Values);
                clients.AddRange(_uncached);
                _clients.Clear();
                _uncached.Clear();
            }

            foreach (var client in clients)
            {
                Close(client);
            }
        }

        public void Dispose()
        {
            ReleaseServiceClients();
        }

        private static bool IsUsable(object client)
        {
            var channel = client as ICommunicationObject;
            return channel == null || (channel.State != CommunicationState.Faulted && channel.State != CommunicationState.Closed);
        }

        private static void Close(object client)
        {
            var channel = client as ICommunicationObject;
            if (channel == null)
            {
                return;
            }

            try
            {
                if (channel.State == CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    channel.Close();
                }
            }
            catch (Exception)
            {
                channel.Abort();
            }
        }
    }
}
