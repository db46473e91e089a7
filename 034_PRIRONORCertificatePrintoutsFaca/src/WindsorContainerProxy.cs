/*
 * Wraps a Windsor container behind IContainerProxy so callers resolve and release components
 * without Windsor types; each call goes straight to the wrapped container.
 */
using Castle.Windsor;
using PRIRONOR.CertificatePrintouts.Common.Facade;

namespace PRIRONOR.CertificatePrintouts.Facade
{
	public class WindsorContainerProxy : IContainerProxy
	{
		private readonly IWindsorContainer _container;


		public WindsorContainerProxy(IWindsorContainer container)
		{
			_container = container;
		}


		public T Resolve<T>()
		{
			return _container.Resolve<T>();
		}


		public void Release(object component)
		{
			_container.Release(component);
		}
	}
}
