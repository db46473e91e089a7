using Castle.MicroKernel;
using PRIRONOR.VersionedXml.Imp.Read;

namespace PRIRONOR.VersionedXml.Windsor
{
	/// <summary>
	/// Hands out the reader registered for a model and namespace; an unknown pair throws ComponentNotFoundException.
	/// </summary>
	public class XmlModelReaderFactory : IXmlModelReaderFactory
	{
		private readonly IKernel _kernel;

		public XmlModelReaderFactory(IKernel kernel)
		{
			_kernel = kernel;
		}

		public IXmlModelReader<TModel> CreateModelReader<TModel>(string xmlNamespace)
		{
			return _kernel.Resolve<IXmlModelReader<TModel>>(ComponentNames.ReaderWriter(typeof(TModel), xmlNamespace));
		}

		public void Release<TModel>(IXmlModelReader<TModel> reader)
		{
			_kernel.ReleaseComponent(reader);
		}
	}
}
