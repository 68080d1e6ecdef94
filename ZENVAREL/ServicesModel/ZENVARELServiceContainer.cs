/*
 * A component container that also acts as a service provider. Lookups go first to an inner
 * ServiceContainer, which holds the services added here and, when built with a parent, falls back
 * to that parent. After that they go to the base Container, which answers for IContainer itself.
 * Components added here are sited by the container, so a lookup through a component's site reaches
 * the same chain.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;

namespace ZENVAREL.ServicesModel
{
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class ZENVARELServiceContainer : Container, IServiceProvider
    {
        private System.ComponentModel.Design.ServiceContainer m_Services = new System.ComponentModel.Design.ServiceContainer();

        public ZENVARELServiceContainer()
        {
            m_Services = new ServiceContainer();

            AddMyServices();
        }

        /// <summary>
        /// Construct a new instance of a service container with the provided parent.
        /// </summary>
        public ZENVARELServiceContainer(IServiceProvider Parent)
            : this()
        {
            // After the chained constructor has run, its inner container is replaced by one that
            // falls back to Parent, and the self-registration is repeated on the new one.
            m_Services = new ServiceContainer(Parent);

            AddMyServices();
        }

        private void AddMyServices()
        {
            // Requests for IServiceProvider resolve to this container rather than to the inner
            // one.
            m_Services.AddService(typeof(IServiceProvider), this);
        }

        public T GetService<T>()
        {
            return (T)(GetService(typeof(T)));
        }

        protected override object GetService(Type service)
        {
            var result = m_Services.GetService(service);

            if (result != null)
                return result;

            return base.GetService(service);
        }

        object System.IServiceProvider.GetService(Type serviceType)
        {
            return this.GetService(serviceType);
        }

        public void AddService(Type ServiceType, object oInstance, bool bAddToParent = false)
        {
            if (oInstance == null)
                throw new ArgumentNullException(nameof(oInstance));

            // Rejects an instance that is not of ServiceType, such as a string offered as an
            // IDisposable service.
            if (!ServiceType.IsAssignableFrom(oInstance.GetType()))
            {
                throw new ArgumentOutOfRangeException(nameof(oInstance), string.Format("Object can't be assigned to {0}", ServiceType));
            }

            m_Services.AddService(ServiceType, oInstance, bAddToParent);
        }

        public void AddService(Type ServiceType, Func<IServiceContainer, Type, object> Creator,
            bool bAddToParent = false)
        {
            if (Creator == null)
                throw new ArgumentNullException(nameof(Creator));

            // The creator is wrapped as a ServiceCreatorCallback and called on demand with the
            // requested type and the inner ServiceContainer, not this object.
            m_Services.AddService(ServiceType, new ServiceCreatorCallback(Creator), bAddToParent);
        }

        public void RemoveService(Type dataType, bool bRemoveFromParents)
        {
            m_Services.RemoveService(dataType, bRemoveFromParents);
        }

        public override void Add(IComponent component)
        {
            base.Add(component);
        }

        public override void Add(IComponent component, string name)
        {
            base.Add(component, name);
        }
    }
}
