using System;
using System.IO;
using System.Text;
using System.Xml;

namespace PRIRONOR.VersionedXml.Imp.Write
{
	/// <summary>
	/// Simple class for writing model as XML
	/// </summary>
	/// <typeparam name="TModel">Type of model.</typeparam>
	public class XmlModelSerializer<TModel> : IXmlModelSerializer<TModel> where TModel : class
	{
		private readonly IXmlModelWriterFactory _modelWriterFactory;
		private readonly string _defaultNamespace;
		
		public XmlModelSerializer(IXmlModelWriterFactory modelWriterFactory, string defaultNamespace)
		{
			_modelWriterFactory = modelWriterFactory ?? throw new ArgumentNullException("modelWriterFactory");
			_defaultNamespace = defaultNamespace;
		}

		/// <summary>
		/// Write the specified model to the specified writer.
		/// </summary>
		/// <exception cref="VersionedXmlConfigurationException">Model serializer not configured for object type</exception>
		public void WriteToXml(TModel model, XmlWriter writer)
		{
			if (model == null) throw new ArgumentNullException("model");
			if (writer == null) throw new ArgumentNullException("writer");

			try
			{
				// The same configured namespace is used for every write, so output always follows
				// that one version.
				var versionedWriter = _modelWriterFactory.CreateModelWriter<TModel>(_defaultNamespace);

				try
				{
					versionedWriter.Write(model, writer);
				}
				finally
				{
					// The writer is released even if Write throws, before any exception is
					// translated below.
					_modelWriterFactory.Release(versionedWriter);
				}
			}
			//This will happen if the model type has not been configured with the correct implementation of IXmlModelWriter.
			catch (Castle.MicroKernel.ComponentNotFoundException ex)
			{
				// Only a missing container component is translated; errors thrown by the writer
				// itself pass through unchanged.
				throw new VersionedXmlConfigurationException(string.Format("Writer for {0} to namespace {1} is not installed.", typeof(TModel), _defaultNamespace), ex);
			}
		}

		/// <summary>
		/// Write the specified model to the specified stream.
		/// </summary>
		/// <exception cref="VersionedXmlConfigurationException">Model serializer not configured for object type</exception>
		public void WriteToXml(TModel model, Stream stream)
		{
			if (stream == null) throw new ArgumentNullException("stream");
			// Writability is checked before the model so callers learn about an unusable stream
			// first.
			if (!stream.CanWrite) throw new ArgumentException("Stream must be writable");
			
			if (model == null) throw new ArgumentNullException("model");

			// Disposing the XmlWriter flushes it and, with default settings, also closes the
			// stream passed in.
			using (var xmlWriter = XmlWriter.Create(stream))
			{
				WriteToXml(model, xmlWriter);
			}
		}

		/// <summary>
		/// Write and return XML from the specified model.
		/// </summary>
		/// <exception cref="VersionedXmlConfigurationException">Model serializer not configured for object type</exception>
		public string WriteToXml(TModel model, bool indent = true)
		{
			if (model == null) throw new ArgumentNullException("model");

			var sb = new StringBuilder();
			var textWriter = new StringWriter(sb);
			// A StringWriter reports UTF-16, so the XML declaration produced here names that
			// encoding.
			var writerSettings = new XmlWriterSettings();
			writerSettings.Indent = indent;
			
			using (var xmlWriter = XmlWriter.Create(textWriter, writerSettings))
			{
				WriteToXml(model, xmlWriter);
			}

			// The writer must be disposed before reading the builder, otherwise buffered output is
			// missing.
			return sb.ToString();
		}
	}
}
