using System;
using System.Collections.Generic;
using Castle.Core;
using Castle.MicroKernel;
using Castle.MicroKernel.ComponentActivator;
using Castle.MicroKernel.Context;
using Castle.MicroKernel.Facilities;
using Castle.MicroKernel.ModelBuilder;

namespace DsmApp.Tests
{
    /// <summary>
    /// Mono has no WPF: an installer that registers a WPF view model by its class (025's
    /// IBaseSearchWindsorInstaller: IBaseSearchViewModel) fails while Castle inspects the class. This facility,
    /// named in the test's castle configuration (which IocContainer's XmlInterpreter reads), lets such a
    /// registration stand without the parts Mono cannot load; resolving the component then fails.
    /// </summary>
    public class MonoWpfFacility : AbstractFacility
    {
        public static readonly List<Type> PassedBy = new List<Type>();

        protected override void Init()
        {
            var builder = Kernel.ComponentModelBuilder;
            foreach (var contributor in builder.Contributors)
            {
                builder.RemoveContributor(contributor);
                builder.AddContributor(new Tolerant(contributor));
            }
        }

        private sealed class Tolerant : IContributeComponentModelConstruction
        {
            private readonly IContributeComponentModelConstruction _inner;

            public Tolerant(IContributeComponentModelConstruction inner)
            {
                _inner = inner;
            }

            public void ProcessModel(IKernel kernel, ComponentModel model)
            {
                try
                {
                    _inner.ProcessModel(kernel, model);
                }
                catch (TypeLoadException)
                {
                    lock (PassedBy)
                    {
                        if (!PassedBy.Contains(model.Implementation)) PassedBy.Add(model.Implementation);
                    }
                    model.CustomComponentActivator = typeof(Unloadable);
                }
            }
        }

        /// <summary>Stands for a class Mono cannot load: resolving it fails.</summary>
        private sealed class Unloadable : AbstractComponentActivator
        {
            public Unloadable(ComponentModel model, IKernelInternal kernel, ComponentInstanceDelegate onCreation, ComponentInstanceDelegate onDestruction)
                : base(model, kernel, onCreation, onDestruction)
            {
            }

            protected override object InternalCreate(CreationContext context) =>
                throw new ComponentActivatorException(Model.Implementation + " needs WPF, which Mono lacks.", Model);

            protected override void InternalDestroy(object instance)
            {
            }
        }
    }
}
