using System;
using System.Collections.Generic;
using System.Linq;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using PRIRONOR.VersionedXml.Imp;
using PRIRONOR.VersionedXml.Imp.Read;
using PRIRONOR.VersionedXml.Imp.Write;

namespace PRIRONOR.VersionedXml.Windsor
{
	public static class VersionedXmlContainerExtensions
	{
		/// <summary>
		/// Registers <see cref="IXmlModelSerializer{TModel}"/> and <see cref="IXmlModelDeserializer{TModel}"/> for
		/// <typeparamref name="TModel"/>, with a reader/writer for each XML model mapped to a namespace. The
		/// <see cref="IModelMapper{TMainModel,TXmlModel}"/> of each pair is resolved from the container.
		/// </summary>
		public static IWindsorContainer RegisterXmlSerializerFor<TModel>(
			this IWindsorContainer container, Action<XmlSerializerConfiguration<TModel>> configure) where TModel : class
		{
			var configuration = new XmlSerializerConfiguration<TModel>();
			configure(configuration);

			foreach (var mapping in configuration.Mappings)
			{
				container.Register(mapping.Registration());
			}

			var defaultNamespace = configuration.Mappings.Where(m => m.IsDefault).Select(m => m.XmlNamespace).LastOrDefault();
			container.Register(
				Component.For<IXmlModelSerializer<TModel>>()
					.ImplementedBy<XmlModelSerializer<TModel>>()
					.DependsOn(Dependency.OnValue("defaultNamespace", defaultNamespace))
					.LifestyleSingleton(),
				Component.For<IXmlModelDeserializer<TModel>>()
					.ImplementedBy<XmlModelDeserializer<TModel>>()
					.LifestyleSingleton());
			return container;
		}
	}

	public class XmlSerializerConfiguration<TModel>
	{
		internal readonly List<NamespaceMapping> Mappings = new List<NamespaceMapping>();

		/// <summary>
		/// Reads and writes <typeparamref name="TModel"/> as <typeparamref name="TXmlModel"/> in
		/// <paramref name="xmlNamespace"/>; <paramref name="isDefault"/> makes it the namespace written.
		/// </summary>
		public XmlSerializerConfiguration<TModel> MapTypeToNamespace<TXmlModel>(string xmlNamespace, bool isDefault = false)
		{
			if (string.IsNullOrEmpty(xmlNamespace)) throw new ArgumentNullException("xmlNamespace");

			Mappings.Add(new NamespaceMapping(xmlNamespace, isDefault, () =>
				Component.For<IXmlModelReader<TModel>, IXmlModelWriter<TModel>>()
					.ImplementedBy<XmlModelReaderWriter<TModel, TXmlModel>>()
					.DependsOn(Dependency.OnValue("xmlNamespace", xmlNamespace))
					.Named(ComponentNames.ReaderWriter(typeof(TModel), xmlNamespace))
					.LifestyleTransient()));
			return this;
		}

		internal class NamespaceMapping
		{
			public NamespaceMapping(string xmlNamespace, bool isDefault, Func<IRegistration> registration)
			{
				XmlNamespace = xmlNamespace;
				IsDefault = isDefault;
				Registration = registration;
			}

			public string XmlNamespace { get; }
			public bool IsDefault { get; }
			public Func<IRegistration> Registration { get; }
		}
	}
}
