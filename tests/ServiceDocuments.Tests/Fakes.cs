/*
 * Builds interface fakes with Castle DynamicProxy. Of seeds a Fake interceptor with named property
 * values and returns a proxy of T that has no target, so every call on the proxy lands in
 * Intercept. Intercept serves property getters and setters from the fake's own dictionary and
 * passes every other call to the handler.
 */
using System;
using System.Collections.Generic;
using Castle.DynamicProxy;

namespace ServiceDocuments.Tests
{
    /// <summary>
    /// Interface fakes for the business layer: properties keep what is set on them, methods answer
    /// through the handler given (or return the default value).
    /// </summary>
    internal class Fake : IInterceptor
    {
        /// <summary>
        /// All fakes share one generator, so the proxy type built for an interface is generated
        /// once and reused.
        /// </summary>
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        /// <summary>
        /// Keyed by property name without its get_ or set_ prefix. Seeded values and later setter
        /// calls write to the same entries.
        /// </summary>
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly Func<IInvocation, object> _handler;

        private Fake(Func<IInvocation, object> handler)
        {
            _handler = handler;
        }

        /// <summary>
        /// Value names must match property names exactly, since the dictionary compares them
        /// ordinally; a repeated name keeps its last value. With a null handler, every call that is
        /// not a property access returns the default.
        /// </summary>
        public static T Of<T>(Func<IInvocation, object> handler = null, params (string Name, object Value)[] values) where T : class
        {
            var fake = new Fake(handler);
            foreach (var value in values)
            {
                fake._values[value.Name] = value.Value;
            }

            return Generator.CreateInterfaceProxyWithoutTarget<T>(fake);
        }

        public void Intercept(IInvocation invocation)
        {
            string name = invocation.Method.Name;
            if (name.StartsWith("set_", StringComparison.Ordinal))
            {
                // A setter stores its first argument, so a later getter call returns whatever the
                // code under test assigned.
                _values[name.Substring(4)] = invocation.Arguments[0];
                return;
            }

            // A getter with nothing stored falls through to the handler, so an unseeded property
            // can still be answered there.
            if (name.StartsWith("get_", StringComparison.Ordinal) && _values.TryGetValue(name.Substring(4), out var stored))
            {
                invocation.ReturnValue = stored;
                return;
            }

            var result = _handler?.Invoke(invocation);
            var returnType = invocation.Method.ReturnType;
            // A null result becomes the default for value types (0 for a number, false for a
            // bool), because a proxy cannot return null for them. void is excluded because
            // Activator.CreateInstance cannot create it.
            invocation.ReturnValue = result ?? (returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null);
        }
    }
}
