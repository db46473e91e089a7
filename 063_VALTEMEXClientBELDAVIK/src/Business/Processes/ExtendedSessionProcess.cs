/*
 * Opens and closes server-side sessions through IExtendedSessionService. Each call is tagged with
 * one identifier created for this instance.
 */
using System;

using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
	internal class ExtendedSessionProcess : IExtendedSessionProcess
	{
		#region Data Members

		private readonly IProxyFactory _proxyFactory;
		/// <summary>
		/// Generated once per instance. Every process that shares this instance opens and closes
		/// sessions under the same id.
		/// </summary>
		private readonly Guid _objectId = Guid.NewGuid();

		#endregion

		#region Constructors

		public ExtendedSessionProcess(IProxyFactory proxyFactory)
		{
			_proxyFactory = proxyFactory;
		}

		#endregion

		#region IExtendedSessionProcess Members

		public void OpenSession()
		{
			_proxyFactory.CreateProxy<IExtendedSessionService>().Call(x => x.OpenSession(_objectId));
		}

		public void CloseSession()
		{
			_proxyFactory.CreateProxy<IExtendedSessionService>().Call(x => x.CloseSession(_objectId));
		}

		#endregion
	}
}
