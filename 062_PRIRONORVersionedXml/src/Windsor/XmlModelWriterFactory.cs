using Castle.MicroKernel;
using PRIRONOR.VersionedXml.Imp.Write;

namespace PRIRONOR.VersionedXml.Windsor
{
	/// <summary>
	/// Hands out the writer registered for a model and namespace; an unknown pair throws ComponentNotFoundException.
	/// </summary>
	public class XmlModelWriterFactory : IXmlModelWriterFactory
	{
		private readonly IKernel _kernel;

		public XmlModelWriterFactory(IKernel kernel)
		{
			_kernel = kernel;
		}

		public IXmlModelWriter<TModel> CreateModelWriter<TModel>(string xmlNamespace)
		{
			return _kernel.Resolve<IXmlModelWriter<TModel>>(ComponentNames.ReaderWriter(typeof(TModel), xmlNamespace));
		}

		public void Release<TModel>(IXmlModelWriter<TModel> writer)
		{
			_kernel.ReleaseComponent(writer);
		}
	}
}
