// Replacement for Castle's WCF facility (Castle.Facilities.WcfIntegration): the contract attribute that makes WCF's
// DataContractSerializer keep object references (shared and cyclic object graphs), with a bound on the graph size.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;

namespace Castle.Facilities.WcfIntegration
{
    /// <summary>
    /// Put on a service contract (or service class): every operation of it serializes with
    /// preserveObjectReferences on, at most <see cref="MaxItemsInObjectGraph"/> objects, and drops unknown
    /// data when <see cref="IgnoreExtensionDataObject"/> is set.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class, AllowMultiple = false)]
    public class PreserveObjectReferenceBehaviorAttribute : Attribute, IContractBehavior
    {
        public PreserveObjectReferenceBehaviorAttribute() : this(int.MaxValue)
        {
        }

        public PreserveObjectReferenceBehaviorAttribute(int maxItemsInObjectGraph) : this(maxItemsInObjectGraph, false)
        {
        }

        /// <param name="maxItemsInObjectGraph">The most objects one message may hold.</param>
        /// <param name="ignoreExtensionDataObject">Whether data that the contract does not know is dropped.</param>
        public PreserveObjectReferenceBehaviorAttribute(int maxItemsInObjectGraph, bool ignoreExtensionDataObject)
        {
            MaxItemsInObjectGraph = maxItemsInObjectGraph;
            IgnoreExtensionDataObject = ignoreExtensionDataObject;
        }

        public int MaxItemsInObjectGraph { get; }

        public bool IgnoreExtensionDataObject { get; }

        public void AddBindingParameters(ContractDescription contractDescription, ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
            ReplaceSerializerBehaviors(contractDescription);
        }

        public void ApplyClientBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            ReplaceSerializerBehaviors(contractDescription);
        }

        public void ApplyDispatchBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, DispatchRuntime dispatchRuntime)
        {
            ReplaceSerializerBehaviors(contractDescription);
        }

        public void Validate(ContractDescription contractDescription, ServiceEndpoint endpoint)
        {
        }

        /// <summary>
        /// Swaps each operation's data contract serializer behaviour for one that preserves references.
        /// Runs more than once without harm.
        /// </summary>
        private void ReplaceSerializerBehaviors(ContractDescription contractDescription)
        {
            foreach (var operation in contractDescription.Operations)
            {
                var current = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (current == null || current is PreserveObjectReferenceSerializerOperationBehavior)
                {
                    continue;
                }

                operation.Behaviors.Remove(current);
                operation.Behaviors.Add(new PreserveObjectReferenceSerializerOperationBehavior(operation, current.DataContractFormatAttribute, MaxItemsInObjectGraph)
                {
                    DataContractResolver = current.DataContractResolver,
                    DataContractSurrogate = current.DataContractSurrogate,
                    IgnoreExtensionDataObject = IgnoreExtensionDataObject
                });
            }
        }
    }

    /// <summary>
    /// Creates serializers with preserveObjectReferences set.
    /// </summary>
    public class PreserveObjectReferenceSerializerOperationBehavior : DataContractSerializerOperationBehavior
    {
        public PreserveObjectReferenceSerializerOperationBehavior(OperationDescription operation, System.ServiceModel.DataContractFormatAttribute formatAttribute, int maxItemsInObjectGraph)
            : base(operation, formatAttribute ?? new System.ServiceModel.DataContractFormatAttribute())
        {
            MaxItemsInObjectGraph = maxItemsInObjectGraph;
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return new DataContractSerializer(type, name, ns, knownTypes, MaxItemsInObjectGraph, IgnoreExtensionDataObject, true, DataContractSurrogate, DataContractResolver);
        }

        public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
        {
            return new DataContractSerializer(type, name, ns, knownTypes, MaxItemsInObjectGraph, IgnoreExtensionDataObject, true, DataContractSurrogate, DataContractResolver);
        }
    }
}
