using System;
using BELDAVIK.WPF.Core;

namespace DSMServiceDocuments.ViewModel
{
    /// <summary>
    /// One page of the service document wizard. The page names itself through DisplayName (the title the
    /// wizard shows) and reports through IsValid, checked by the validator of its own type, whether the
    /// wizard may go on.
    /// </summary>
    public abstract class ServiceDocumentWizardViewModelBase : BaseViewModel
    {
        public abstract String DisplayName { get; }
    }
}
