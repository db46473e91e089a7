/*
 * Declares checking for, resolving and releasing services by type, in both generic and non-generic
 * form.
 */
using System;
using Castle.Windsor;

namespace DSMApplication.Service.Installers
{
    public interface IIocContainer
    {
        bool Contains(Type serviceType);

        object Resolve(Type serviceType);

        T Resolve<T>();

        void Release(object instance);
    }
}
