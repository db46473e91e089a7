/*
 * Factory that creates ICustomerService instances and takes them back through
 * ReleaseCustomerService, so creation and release go through one object.
 */
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl
{
    public interface ICustomerServiceFactory 
    {
        ICustomerService CreateCustomerService();

        void ReleaseCustomerService(ICustomerService service);
    }
}
