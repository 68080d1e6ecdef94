/*
 * A process-wide, thread-safe registry of service instances keyed by type. Its static members
 * forward to one shared instance. Registration takes the write lock and rejects a second instance
 * for the same type; lookups take the read lock and return null when nothing is registered.
 * Optionally, Require and Expect wrap a lookup with a callback and differ in what they do when the
 * service is missing. Dispose disposes every registered service that implements IDisposable.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Collections;

namespace ZENVAREL.ServicesModel
{
    public class AppServices : IAppServiceContainer, System.IServiceProvider, IDisposable
    {
        /// <summary>
        /// Shared by Services, Container and every static member; instances made with the public
        /// constructor are separate registries.
        /// </summary>
        static readonly AppServices m_Instance = new AppServices();

        /// <summary>
        /// With NoRecursion, a thread holding this lock must not enter it again, so no lock-taking
        /// member may be called from inside a locked section.
        /// </summary>
        readonly ReaderWriterLockSlim m_Lock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        readonly ServiceCollection<object> m_RegisteredServices = new ServiceCollection<object>();

        private bool m_bDisposed;

        /// <summary>
        /// Gets the instance of IServiceProvider used
        /// </summary>
        public static System.IServiceProvider Services
        {
            get
            {
                return m_Instance;
            }
        }

        /// <summary>
        /// Gets the instance of IAppServiceContainer used
        /// </summary>
        public static IAppServiceContainer Container
        {
            get
            {
                return m_Instance;
            }
        }

        public AppServices()
        {
        }

        public static void Register<T>(T instance)
        {
            m_Instance.RegisterService<T>(instance);
        }

        public void RegisterService<T>(T instance)
        {
            if (instance == null)
                throw new ArgumentNullException(nameof(instance));

            // The key is the static type argument, not the instance's runtime type:
            // Register<IFoo>(foo) is found by GetService<IFoo>() but not by GetService<Foo>().
            Type serviceType = typeof(T);

            try
            {
                m_Lock.EnterWriteLock();

                // Throws rather than replacing, so the first registration for a type stays in
                // force.
                if (m_RegisteredServices.ContainsKey(serviceType))
                {
                    throw new ArgumentException(serviceType.FullName + " is already present");
                }

                m_RegisteredServices[serviceType] = instance;
            }
            finally
            {
                m_Lock.ExitWriteLock();
            }
        }

        public static T GetService<T>()
        {
            var oValue = m_Instance.GetService(typeof(T));

            // A missing service becomes default(T) rather than an invalid cast.
            if (oValue == null)
                return default(T);

            return (T)oValue;
        }

        /// <summary>
        /// Retrieves an instance of the specified service or NULL
        /// </summary>
        public object GetService(Type serviceType)
        {
            try
            {
                m_Lock.EnterReadLock();

                if (m_RegisteredServices.TryGetValue(serviceType, out var value))
                {
                    return value;
                }
            }
            finally
            {
                m_Lock.ExitReadLock();
            }

            return null;
        }

        /// <summary>
        /// If the service is available, it will be provided to the given method
        /// </summary>
        public static bool Optionally<T>(Action<T> action)
        {
            var i = AppServices.m_Instance.GetService(typeof(T));

            if (i != null)
            {
                action((T)i);

                return true;
            }

            return false;
        }

        public static TResult Optionally<T,TResult>(TResult Default, Func<T,TResult> fn)
        {
            var svc = AppServices.m_Instance.GetService(typeof(T));

            if(svc != null)
            {
                // Default is returned only when the service is absent; fn's own result is returned
                // as is, even when it is null.
                return fn((T)svc);
            }

            return Default;
        }

        public static void Require<IService>(Action<IService> action)
        {
            IService i = GetService<IService>();

            if (i == null)
            {
                throw new InvalidOperationException(string.Format("Failed to retrieve service {0}",
                    typeof(IService)));
            }

            action(i);
        }

        /// <summary>
        /// If the service is available, it will be provided to the given method
        /// </summary>
        public static void Expect<IService>(Action<IService> action)
        {
            IService i = GetService<IService>();

            action(i); // it doesn't matter if i is null or not
        }

        sealed class ServiceCollection<T> : Dictionary<Type, T>
        {
            /// <summary>
            /// Keys compare by type equivalence, so embedded interop types that the runtime treats
            /// as equivalent find the same entry even when they come from different assemblies.
            /// </summary>
            static EmbeddedTypeAwareTypeComparer serviceTypeComparer = new EmbeddedTypeAwareTypeComparer();

            public ServiceCollection()
                : base(serviceTypeComparer)
            {
            }

            sealed class EmbeddedTypeAwareTypeComparer : IEqualityComparer<Type>
            {
                public bool Equals(Type x, Type y)
                {
                    return x.IsEquivalentTo(y);
                }

                public int GetHashCode(Type obj)
                {
                    // Hashing by full name lets distinct but equivalent Type objects land in the
                    // same bucket, where Equals then decides.
                    return obj.FullName.GetHashCode();
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing. Services are disposed only when
            // disposing is true, and they stay in the registry afterwards.
            if (!m_bDisposed)
            {
                if (disposing)
                {
                    try
                    {
                        m_Lock.EnterWriteLock();

                        foreach (var svc in this.m_RegisteredServices.Values)
                        {
                            if (svc is IDisposable d)
                            {
                                d.Dispose();
                            }
                        }
                    }
                    finally
                    {
                        this.m_Lock.ExitWriteLock();
                    }
                }

                m_bDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
