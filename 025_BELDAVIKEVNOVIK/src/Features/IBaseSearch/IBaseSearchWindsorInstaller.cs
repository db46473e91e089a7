/*
 * Registers the IBase search components with a Castle Windsor container. The typed factory
 * facility is added only when the container lacks one, so the installer works in a container that
 * already has it. The view model, filter model, customer selector and model service are transient,
 * with a new instance per resolve, while the download model factory is one shared instance.
 */
using System.Linq;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Castle.MicroKernel.SubSystems.Configuration;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch
{
    public class IBaseSearchWindsorInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (!container.Kernel.GetFacilities().Any(x => x is TypedFactoryFacility))
            {
                container.AddFacility<TypedFactoryFacility>();
            }
            container.Register(Component.For<IBaseSearchViewModel>().LifestyleTransient());
            container.Register(Component.For<IBaseSearchFilterModel>().LifestyleTransient());
            container.Register(Component.For<IBaseSearchDownloadModelFactory>().LifestyleSingleton());
            // One implementation serves both IIBaseSearchCustomerSelector interfaces, from the
            // ViewModels and ViewModels.Impl namespaces.
            container.Register(Component.For<ViewModels.IIBaseSearchCustomerSelector, ViewModels.Impl.IIBaseSearchCustomerSelector>().ImplementedBy<IBaseSearchCustomerSelectorModel>().LifestyleTransient());
            container.Register(Component.For<IIBaseSearchModelService>().ImplementedBy<IBaseSearchModelService>().LifestyleTransient());
        }
    }
}
