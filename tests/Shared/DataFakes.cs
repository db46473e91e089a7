/*
 * Fakes the data-service and business-process interfaces using Castle DynamicProxy interface
 * proxies that have no target, registering them on Container.Current. Fake<T> builds the same kind
 * of proxy for a test to hold directly, and Bag<T> builds a plain property holder. Each call on an
 * Answer proxy is appended to Calls and then answered by the first handler found: the proxy's own
 * handlers, then those set with On, then those set with Default, then an empty value built from
 * the return type. The handler tables and Calls are static and shared by all proxies. Reset clears
 * the per-test state between tests, but Defaults and the object installed by SetReferenceData last
 * for the whole run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Castle.DynamicProxy;
using VALTEMEX.Core;

namespace Tests.Shared
{
    /// <summary>
    /// In-memory stand-ins for the SQL data services (every interface of
    /// VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities): a call answers from the handler a test
    /// set for that method, else with an empty result (no rows, an empty list, null, false). Every
    /// call is recorded. Used by the Features and EVNOVIK tests.
    /// </summary>
    internal static class DataFakes
    {
        /// <summary>
        /// One generator serves every proxy built here, since Castle caches each generated proxy
        /// type per generator.
        /// </summary>
        private static readonly ProxyGenerator Generator = new ProxyGenerator();
        /// <summary>
        /// Keyed "InterfaceName.MethodName" using the simple type name, so interfaces of the same
        /// name in different namespaces share entries. The lock on this dictionary also guards
        /// Defaults.
        /// </summary>
        private static readonly Dictionary<string, Func<object[], object>> Handlers = new Dictionary<string, Func<object[], object>>();
        /// <summary>
        /// Consulted only when Handlers has no entry for the key; nothing here ever clears it.
        /// </summary>
        private static readonly Dictionary<string, Func<object[], object>> Defaults = new Dictionary<string, Func<object[], object>>();

        /// <summary>
        /// Holds the key and the argument array of each call to an Answer proxy, in call order,
        /// guarded by lock(Calls). Bag proxies record nothing.
        /// </summary>
        public static readonly List<Tuple<string, object[]>> Calls = new List<Tuple<string, object[]>>();

        public static void Install()
        {
            var assembly = typeof(VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities.IDeviceService).Assembly;
            var register = typeof(IContainer).GetMethod(nameof(IContainer.RegisterInstance));
            // The namespace must match exactly, so interfaces in deeper namespaces get no fake.
            foreach (var type in assembly.GetTypes().Where(t => t.IsInterface && t.IsPublic
                         && t.Namespace == "VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities"))
            {
                var fake = Generator.CreateInterfaceProxyWithoutTarget(type, new Answer(type));
                // The interface is only known at run time, so the generic RegisterInstance is
                // closed over it and invoked by reflection.
                register.MakeGenericMethod(type).Invoke(Container.Current, new[] { fake });
            }
        }

        /// <summary>
        /// Business processes that the business registry does not bind (ReferenceData asks them all):
        /// an in-memory stand-in answering with empty results.
        /// </summary>
        public static void InstallMissingProcesses()
        {
            var assembly = typeof(VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IAssignmentProcess).Assembly;
            var register = typeof(IContainer).GetMethod(nameof(IContainer.RegisterInstance));
            foreach (var type in assembly.GetTypes().Where(t => t.IsInterface && t.IsPublic
                         && t.Namespace == "VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes" && !Container.Current.CanResolve(t)))
            {
                var fake = Generator.CreateInterfaceProxyWithoutTarget(type, new Answer(type));
                register.MakeGenericMethod(type).Invoke(Container.Current, new[] { fake });
            }
        }

        /// <summary>An object of interface T whose calls are answered by the handlers given by method name.</summary>
        public static T Fake<T>(IDictionary<string, Func<object[], object>> handlers) where T : class
        {
            // The given handlers are looked up by bare method name; anything they lack falls back
            // to the shared tables under T's name, and calls are still recorded in Calls.
            return (T)Generator.CreateInterfaceProxyWithoutTarget(typeof(T), new Answer(typeof(T), handlers));
        }

        /// <summary>An object of interface T whose properties keep what is set on them.</summary>
        public static T Bag<T>() where T : class
        {
            return (T)Generator.CreateInterfaceProxyWithoutTarget(typeof(T), new PropertyBag());
        }

        /// <summary>
        /// Replaces DSMUtilities.ReferenceData.Instance (which DSM.exe loads from the database) by one
        /// whose lists are empty, except the assignment statuses given.
        /// </summary>
        public static void SetReferenceData(IEnumerable<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IAssignmentStatus> statuses)
        {
            var type = typeof(DSMUtilities.ReferenceData);
            // Skips every constructor, so no database load runs; all fields start null or zero.
            var data = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
            {
                var fieldType = field.FieldType;
                // Only fields declared exactly as IEnumerable<X> or Dictionary<K,V> are filled;
                // fields of any other type stay null.
                if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                {
                    field.SetValue(data, Activator.CreateInstance(typeof(List<>).MakeGenericType(fieldType.GetGenericArguments())));
                }
                else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                {
                    field.SetValue(data, Activator.CreateInstance(fieldType));
                }
            }
            // ToList enumerates statuses once here, so later changes to that sequence are not
            // seen.
            type.GetField("<AssignmentStatuses>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(data, statuses.ToList());
            // The static field is replaced for the rest of the run, across tests, and Reset does
            // not undo it.
            type.GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, data);
        }

        /// <summary>
        /// Each Bag&lt;T&gt; call gets its own instance, so stored values are never shared between
        /// proxies.
        /// </summary>
        private class PropertyBag : IInterceptor
        {
            private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

            public void Intercept(IInvocation invocation)
            {
                var name = invocation.Method.Name;
                if (name.StartsWith("set_"))
                {
                    _values[name.Substring(4)] = invocation.Arguments[0];
                    return;
                }
                // A getter whose property was never set, like any other method, falls through to
                // the default below.
                if (name.StartsWith("get_") && _values.TryGetValue(name.Substring(4), out var value))
                {
                    invocation.ReturnValue = value;
                    return;
                }
                var type = invocation.Method.ReturnType;
                // Value types get their default (0, false), while reference types and void get
                // null.
                invocation.ReturnValue = type != typeof(void) && type.IsValueType ? Activator.CreateInstance(type) : null;
            }
        }

        /// <summary>Answers calls of TService.method with the handler, until Reset.</summary>
        public static void On<TService>(string method, Func<object[], object> handler)
        {
            // Only the method name is used, so every overload shares one handler; setting it again
            // replaces the earlier one.
            lock (Handlers) Handlers[typeof(TService).Name + "." + method] = handler;
        }

        /// <summary>Answers calls of TService.method with the handler for the whole run (reference data).</summary>
        public static void Default<TService>(string method, Func<object[], object> handler)
        {
            lock (Handlers) Defaults[typeof(TService).Name + "." + method] = handler;
        }

        public static void Reset()
        {
            // Defaults are kept.
            lock (Handlers) Handlers.Clear();
            lock (Calls) Calls.Clear();
        }

        public static IList<object[]> CallsTo<TService>(string method)
        {
            // Returns a copied list of argument arrays in call order, so later calls do not change
            // it.
            lock (Calls) return Calls.Where(c => c.Item1 == typeof(TService).Name + "." + method).Select(c => c.Item2).ToList();
        }

        private class Answer : IInterceptor
        {
            private readonly Type _service;
            private readonly IDictionary<string, Func<object[], object>> _own;

            public Answer(Type service, IDictionary<string, Func<object[], object>> own = null)
            {
                _service = service;
                _own = own;
            }

            public void Intercept(IInvocation invocation)
            {
                var key = _service.Name + "." + invocation.Method.Name;
                // The call is recorded before any handler runs, so it is listed even when the
                // handler throws.
                lock (Calls) Calls.Add(Tuple.Create(key, invocation.Arguments));
                Func<object[], object> handler = null;
                // Lookup order is the proxy's own handlers by method name, then Handlers, then
                // Defaults, all by the full key.
                if (_own == null || !_own.TryGetValue(invocation.Method.Name, out handler))
                {
                    lock (Handlers)
                    {
                        if (!Handlers.TryGetValue(key, out handler)) Defaults.TryGetValue(key, out handler);
                    }
                }
                // The handler receives the raw argument array, and its result is returned as is.
                invocation.ReturnValue = handler != null ? handler(invocation.Arguments) : Empty(invocation.Method.ReturnType);
            }

            private static object Empty(Type type)
            {
                if (type == typeof(void)) return null;
                if (type == typeof(DataTable)) return new DataTable();
                // Only the first generic argument is used, and the list must fit the declared
                // type. IList<int> or IEnumerable<string> get an empty List, while Dictionary<K,V>
                // does not accept a List and falls through to null.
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
