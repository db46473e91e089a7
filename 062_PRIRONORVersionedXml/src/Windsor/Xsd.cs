using System;
using System.Reflection;
using Castle.MicroKernel.Registration;
using PRIRONOR.VersionedXml.SchemaProviders;

namespace PRIRONOR.VersionedXml.Windsor
{
	/// <summary>
	/// Registers where the XSD of an XML namespace is found:
	/// <c>Xsd.ForNamespace(ns).InResources(InAssembly.This(), resourceName)</c>.
	/// </summary>
	public static class Xsd
	{
		public static XsdNamespace ForNamespace(string xmlNamespace)
		{
			if (string.IsNullOrEmpty(xmlNamespace)) throw new ArgumentNullException("xmlNamespace");
			return new XsdNamespace(xmlNamespace);
		}
	}

	public class XsdNamespace
	{
		private readonly string _xmlNamespace;

		internal XsdNamespace(string xmlNamespace)
		{
			_xmlNamespace = xmlNamespace;
		}

		/// <summary>
		/// The schema is the embedded resource <paramref name="resourceName"/> of <paramref name="assembly"/>.
		/// </summary>
		public IRegistration InResources(Assembly assembly, string resourceName)
		{
			return Component.For<IXmlSchemaLoader>()
				.UsingFactoryMethod(() => new ResourceSchemaLoader(resourceName, assembly))
				.Named(ComponentNames.SchemaLoader(_xmlNamespace))
				.LifestyleTransient();
		}
	}

	/// <summary>
	/// Names the assembly that holds a schema resource.
	/// </summary>
	public static class InAssembly
	{
		/// <summary>
		/// The assembly of the code that calls this method.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static Assembly This()
		{
			return Assembly.GetCallingAssembly();
		}
	}
}
