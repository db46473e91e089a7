using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Castle.DynamicProxy;
using VALTEMEX.Core;

namespace Features.Tests
{
    /// <summary>
    /// In-memory stand-ins for the SQL data services (every interface of
    /// VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities): a call answers from the handler a test
    /// set for that method, else with an empty result (no rows, an empty list, null, false). Every
    /// call is recorded.
    /// </summary>
    internal static class DataFakes
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();
        private static readonly Dictionary<string, Func<object[], object>> Handlers = new Dictionary<string, Func<object[], object>>();
        private static readonly Dictionary<string, Func<object[], object>> Defaults = new Dictionary<string, Func<object[], object>>();

        public static readonly List<Tuple<string, object[]>> Calls = new List<Tuple<string, object[]>>();

        public static void Install()
        {
            var assembly = typeof(VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities.IDeviceService).Assembly;
            var register = typeof(IContainer).GetMethod(nameof(IContainer.RegisterInstance));
            foreach (var type in assembly.GetTypes().Where(t => t.IsInterface && t.IsPublic
                         && t.Namespace == "VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities"))
            {
                var fake = Generator.CreateInterfaceProxyWithoutTarget(type, new Answer(type));
                register.MakeGenericMethod(type).Invoke(Container.Current, new[] { fake });
            }
        }

        /// <summary>Answers calls of TService.method with the handler, until Reset.</summary>
        public static void On<TService>(string method, Func<object[], object> handler)
        {
            lock (Handlers) Handlers[typeof(TService).Name + "." + method] = handler;
        }

        /// <summary>Answers calls of TService.method with the handler for the whole run (reference data).</summary>
        public static void Default<TService>(string method, Func<object[], object> handler)
        {
            lock (Handlers) Defaults[typeof(TService).Name + "." + method] = handler;
        }

        public static void Reset()
        {
            lock (Handlers) Handlers.Clear();
            lock (Calls) Calls.Clear();
        }

        public static IList<object[]> CallsTo<TService>(string method)
        {
            lock (Calls) return Calls.Where(c => c.Item1 == typeof(TService).Name + "." + method).Select(c => c.Item2).ToList();
        }

        private class Answer : IInterceptor
        {
            private readonly Type _service;

            public Answer(Type service)
            {
                _service = service;
            }

            public void Intercept(IInvocation invocation)
            {
                var key = _service.Name + "." + invocation.Method.Name;
                lock (Calls) Calls.Add(Tuple.Create(key, invocation.Arguments));
                Func<object[], object> handler;
                lock (Handlers)
                {
                    if (!Handlers.TryGetValue(key, out handler)) Defaults.TryGetValue(key, out handler);
                }
                invocation.ReturnValue = handler != null ? handler(invocation.Arguments) : Empty(invocation.Method.ReturnType);
            }

            private static object Empty(Type type)
            {
                if (type == typeof(void)) return null;
                if (type == typeof(DataTable)) return new DataTable();
                if (type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type))
                {
                    var item = type.GetGenericArguments()[0];
                    var list = typeof(List<>).MakeGenericType(item);
                    if (type.IsAssignableFrom(list)) return Activator.CreateInstance(list);
                }
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
        }
    }
}
