/*
 * Answers the business layer's file-download process interface through Castle DynamicProxy proxies
 * with no target, so every call lands in an interceptor. CreateProcess gives a process whose
 * lookup by tool name returns one patch for "InSite" and an empty list for any other name. Its
 * MarkAsDeployed appends the id to the static Deployed list. The patch and its service tool are
 * also proxies, whose getters read a dictionary through Values. TestEnvironment registers the
 * process in the container, and PatchDeploymentTests reads Deployed.
 */
using System;
using System.Collections.Generic;
using Castle.DynamicProxy;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;

namespace DsmUtilities.Tests
{
    /// <summary>
    /// Stands in for the business layer's file-download process: one pending patch for InSite, and a record
    /// of the patches marked as deployed.
    /// </summary>
    internal class FakeFileDownloadData : IInterceptor
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        /// <summary>
        /// Static and never cleared, so ids stay recorded for the whole run, across tests.
        /// </summary>
        public static readonly List<long> Deployed = new List<long>();

        public static IFileDownloadDataProcess CreateProcess()
        {
            return Generator.CreateInterfaceProxyWithoutTarget<IFileDownloadDataProcess>(new FakeFileDownloadData());
        }

        public void Intercept(IInvocation invocation)
        {
            switch (invocation.Method.Name)
            {
                case nameof(IFileDownloadDataProcess.GetFileDownloadDataByServiceTool):
                    // The comparison is ordinal and case-sensitive, so "insite" gets the empty
                    // list. Each call builds a fresh patch proxy.
                    invocation.ReturnValue = (string)invocation.Arguments[0] == "InSite"
                        ? new List<IFileDownloadData> { InSitePatch() }
                        : new List<IFileDownloadData>();
                    break;
                case nameof(IFileDownloadDataProcess.MarkAsDeployed):
                    Deployed.Add((long)invocation.Arguments[0]);
                    break;
                default:
                    // Any other method returns a default: a new instance for value types (0,
                    // false) and null for reference types.
                    invocation.ReturnValue = invocation.Method.ReturnType.IsValueType ? Activator.CreateInstance(invocation.Method.ReturnType) : null;
                    break;
            }
        }

        private static IFileDownloadData InSitePatch()
        {
            // Property reads reach the interceptor as their getter methods, so the keys are "get_"
            // plus the property name.
            var values = new Dictionary<string, object>
            {
                { "get_EntityId", new Identifier<IFileDownloadData>(7) },
                { "get_SequenceNumber", 1L },
                { "get_ServiceTool", Generator.CreateInterfaceProxyWithoutTarget<IServiceTool>(new Values(new Dictionary<string, object> { { "get_Name", "InSite" } })) },
                { "get_FileName", "insite-2.2.0.zip" },
                { "get_FilePath", "patches" },
                { "get_Version", "2.2.0" },
                { "get_IsPatchFile", true },
                { "get_Deployed", false },
                { "get_ExecutionScript", "install.bat" }
            };
            return Generator.CreateInterfaceProxyWithoutTarget<IFileDownloadData>(new Values(values));
        }

        private class Values : IInterceptor
        {
            private readonly Dictionary<string, object> _values;

            public Values(Dictionary<string, object> values)
            {
                _values = values;
            }

            public void Intercept(IInvocation invocation)
            {
                object value;
                // A name missing from the dictionary falls back to a default value. void is
                // excluded because Activator cannot create an instance of it.
                invocation.ReturnValue = _values.TryGetValue(invocation.Method.Name, out value)
                    ? value
                    : invocation.Method.ReturnType.IsValueType && invocation.Method.ReturnType != typeof(void) ? Activator.CreateInstance(invocation.Method.ReturnType) : null;
            }
        }
    }
}
