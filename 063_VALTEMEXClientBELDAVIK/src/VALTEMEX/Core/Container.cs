/*
 * Wraps one StructureMap container behind IContainer and exposes a single process-wide instance
 * through Current, which is created lazily under a lock. Each registration method forwards to the
 * inner container's Configure and picks a singleton or per-request lifetime from a flag. The
 * resolve methods retry a failed lookup up to three times. If every attempt fails, they return
 * null or the type's default instead of throwing, so callers must check the result.
 */
using System;

namespace VALTEMEX.Core
{
    public class Container : IContainer
    {
        #region Singleton pattern
        private readonly StructureMap.Container _container;

        private static readonly object LockObject = new object();
        static IContainer _current;

        /// <summary>
        /// Registers both the inner StructureMap container and this wrapper, as the IContainer
        /// singleton, so that classes built by the container can take either one as a constructor
        /// dependency.
        /// </summary>
        private Container()
        {
            _container = new StructureMap.Container();
            _container.Configure(config => config.For<StructureMap.Container>().Use(_container));
            _container.Configure(config => config.For<IContainer>().Singleton().Use(this));
        }

        /// <summary>
        /// Gets the instance
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static IContainer Current
        {
            get
            {
                if (_current == null)
                {
                    lock (LockObject)
                    {
                        // This second null check inside the lock stops two threads that both
                        // passed the outer check from each creating a container; the later thread
                        // returns the instance the first one stored.
                        if (_current != null) return _current;
                        _current = new Container();
                    }
                }

                return _current;
            }
        }
        #endregion

        public bool CanResolve(Type parameterType)
        {
            return _container.Model.HasImplementationsFor(parameterType);
        }

        public bool CanResolve<T>()
        {
            return _container.Model.HasImplementationsFor<T>();
        }

        public object Resolve(Type parameterType)
        {
            var retryCount = 0;
            // Any exception from GetInstance is swallowed and the lookup is repeated, three
            // attempts in all. The exception itself is lost, so a caller only ever sees the null
            // returned below.
            while (retryCount < 3)
            {
                try
                {
                    return _container.GetInstance(parameterType);
                }
                catch
                {
                    retryCount += 1;
                }
            }

            return null;
        }

        public T Resolve<T>()
        {
            var retryCount = 0;
            while (retryCount < 3)
            {
                try
                {
                    return _container.GetInstance<T>();
                }
                catch
                {
                    retryCount += 1;
                }
            }

            // After three failures callers get default(T). For value types that is zero or false,
            // which cannot be told apart from a real result.
            return default(T);
        }

        public void Register(Type interfaceType, Type implementationType, bool isSingleton = false)
        {
            if (isSingleton)
            {
                _container.Configure(config => config.For(interfaceType).Singleton().Use(implementationType));
            }
            else
            {
                _container.Configure(config => config.For(interfaceType).Use(implementationType));
            }
        }

        public void Register<TInterface, TImplementation>(bool isSingleton) where TImplementation : TInterface
        {
            if (isSingleton)
            {
                _container.Configure(config => config.For<TInterface>().Singleton().Use<TImplementation>());
            }
            else
            {
                _container.Configure(config => config.For<TInterface>().Use<TImplementation>());
            }
        }

        public void Register<TInterface>(Func<TInterface> func, bool isSingleton) where TInterface : class
        {
            if (isSingleton)
            {
                // In singleton mode func runs when Configure applies this expression, so the
                // object is built once at registration time rather than on first resolve. The
                // per-request branch wraps func instead, so it runs on every resolution.
                _container.Configure(config => config.For<TInterface>().Singleton().Use(func()));
            }
            else
            {
                _container.Configure(config => config.For<TInterface>().Use(() => func()));
            }
        }

        public void Register<T>() where T : IRegistry
        {
            // The registry object is itself built by the inner container, so its own constructor
            // dependencies must already be registered; it then receives this wrapper and adds its
            // registrations through it.
            _container.GetInstance<T>().Register(this);
        }

        public void RegisterInstance<TInterface>(TInterface implementation) where TInterface : class
        {
            // Every later resolution of TInterface receives this same object; the container never
            // builds a new one.
            _container.Configure(config => config.For<TInterface>().Singleton().Use(implementation));
        }
    }
}
