/*
 * Wraps the remote assignment attachment type service for the business layer. Every public method
 * opens the extended session, creates a fresh service proxy, makes one call and closes the session
 * in a finally block, so the session is closed even when the call throws. The read methods
 * translate the returned data entities into business entities with ToBusinessEntity. The download,
 * add/update and delete methods forward their arguments unchanged and return the service result as
 * is. The class keeps no state between calls besides its two injected collaborators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    public class AssignmentAttachmentTypeProcess : IAssignmentAttachmentTypeProcess
    {
        /// <summary>
        /// A new proxy is created for each call from this factory, and nothing returned by it is
        /// kept on the instance.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public AssignmentAttachmentTypeProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// ToList runs inside the try, so every item is translated before the finally block closes
        /// the session; an empty service result gives an empty list.
        /// </summary>
        public IList<IAssignmentAttachmentType> GetAllAssignmentAttachmentTypes(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IAssignmentAttachmentTypeService>().Call(x => x.GetAllAssignmentAttachmentTypes(threeLetterLanguageCode)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The business-level identifier is converted with ToType to the data-contract identifier
        /// type the service expects, and the language code is passed through unchanged.
        /// </summary>
        public IAssignmentAttachmentType GetAssignmentAttachmentType(Identifier<IAssignmentAttachmentType> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IAssignmentAttachmentTypeService>().Call(x => x.GetAssignmentAttachmentType(id.ToType<Data.Contracts.Entities.IAssignmentAttachmentType>(), threeLetterLanguageCode)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The long the service returns is handed back to the caller without any interpretation or
        /// translation.
        /// </summary>
        public long AddUpdateAssignmentAttachmentTypeDownload(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IAssignmentAttachmentTypeService>().Call(x => x.AddUpdateAssignmentAttachmentTypeDownload(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The four strings travel to the service as a single tuple value, in the order the caller
        /// built them.
        /// </summary>
        public long AddUpdateAssignmentAttachmentTypeLocalizationDownload(Tuple<string, string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IAssignmentAttachmentTypeService>().Call(x => x.AddUpdateAssignmentAttachmentTypeLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The service result goes straight to ToBusinessEntity, so what an unknown code yields is
        /// decided by the service and by that translation.
        /// </summary>
        public IAssignmentAttachmentType GetAssignmentAttachmentTypeByCode(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var assignmentAttachmentType = _proxyFactory.CreateProxy<IAssignmentAttachmentTypeService>().Call(x => x.GetAssignmentAttachmentTypeByCode(code, threeLetterLanguageCode));
                return assignmentAttachmentType.ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Only the code is sent here, whereas the localization delete below also narrows the
        /// removal by language code.
        /// </summary>
        public void DeleteAssignmentAttachmentType(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IAssignmentAttachmentTypeService>().Call(x => x.DeleteAssignmentAttachmentType(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteAssignmentAttachmentTypeLocalization(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The code and threeLetterLanguageCode are forwarded so that only that localization
                // is removed.
                _proxyFactory.CreateProxy<IAssignmentAttachmentTypeService>().Call(x => x.DeleteAssignmentAttachmentTypeLocalization(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
