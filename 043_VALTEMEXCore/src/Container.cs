/*
 * Wraps one StructureMap container behind IContainer and hands out a single process-wide instance
 * through Current. The constructor registers both the raw StructureMap container and this wrapper,
 * so types the container builds can take either one as a dependency. The Register overloads add
 * type mappings, factories, fixed instances or whole registries, and the Resolve methods read them
 * back, giving null or default when resolution keeps failing.
 */
using StructureMap;
using System;

namespace VALTEMEX.Core
{
    public class Container : IContainer
    {
        private static readonly object LockObject = new object();
        private readonly StructureMap.Container _container;
        private static IContainer _current;

        Container()
        {
            _container = new StructureMap.Container();
            // Register the underlying StructureMap container itself
            _container.Configure(x => x.For<StructureMap.Container>().Use(_container));
            // Register our library containers
            _container.Configure(x => x.For<IContainer>().Singleton().Use(this));
        }

        public static IContainer Current
        {
            get
            {
                // thread-safe implementation of double-checked locking
                if (_current == null)
                {
                    lock (LockObject)
                    {
                        // The second check inside the lock stops a thread that was waiting for the
                        // lock from building another container after the first thread has already
                        // set it.
                        if (_current == null)
                        {
                            _current = new Container();
                        }
                    }
                }
                return _current;
            }
        }

        public bool CanResolve(Type parameterType)
        {
            return _container.Model.HasImplementationsFor(parameterType);
        }

        public bool CanResolve<T>()
        {
            return _container.Model.HasImplementationsFor<T>();
        }

        /// <summary>
        /// Makes up to three attempts and swallows each exception; after three failures it returns
        /// null, so callers see null rather than the error.
        /// </summary>
        public object Resolve(Type parameterType)
        {
            int c = 0;

            while(c < 3)
            {
                try
                {
                    return _container.GetInstance(parameterType);
                }
                catch
                {
                    // Try up to 3 times before failing.
                    c++;
                }
            }

            return null;
        }

        /// <summary>
        /// After the same three failed attempts it returns default(T), which for a value type such
        /// as int is 0, not null.
        /// </summary>
        public T Resolve<T>()
        {
            int c = 0;

            while (c < 3)
            {
                try
                {
                    return _container.GetInstance<T>();
                }
                catch
                {
                    // Try up to 3 times before failing.
                    c++;
                }
            }

            return default(T);
        }

        public void Register(Type interfaceType, Type implementationType, bool isSingleton = false)
        {
            if (isSingleton)
            {
                _container.Configure(x => x.For(interfaceType).Singleton().Use(implementationType));
            }
            else
            {
                _container.Configure(x => x.For(interfaceType).Use(implementationType));
            }
        }

        public void Register<TInterface, TImplementation>(bool isSingleton) where TImplementation : TInterface
        {
            if (isSingleton)
            {
                _container.Configure(x => x.For<TInterface>().Singleton().Use<TImplementation>());
            }
            else
            {
                _container.Configure(x => x.For<TInterface>().Use<TImplementation>());
            }
        }

        /// <summary>
        /// With isSingleton the factory runs once, during registration, and that result is kept;
        /// otherwise it runs again on each resolve.
        /// </summary>
        public void Register<TInterface>(Func<TInterface> func, bool isSingleton)
        {
            if (isSingleton)
            {
                _container.Configure(x => x.For<TInterface>().Singleton().Use(func()));
            }
            else
            {
                _container.Configure(x => x.For<TInterface>().Use(() => func()));
            }
        }

        /// <summary>
        /// The container builds the registry itself, so its constructor may take registered
        /// dependencies; the registry then adds its own registrations to this container.
        /// </summary>
        public void Register<T>() where T : IRegistry
        {
            _container.GetInstance<T>().Register(this);
        }

        public void RegisterInstance<TInterface>(TInterface implementation)
        {
            _container.Configure(x => x.For<TInterface>().Singleton().Use(implementation));
        }
    }
}
