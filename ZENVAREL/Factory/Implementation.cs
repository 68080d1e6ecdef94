/*
 * Pairs a type found to implement TInterface with the attribute that marked it, and creates
 * instances of that type on demand through Activator.
 */
using System;

namespace ZENVAREL.Factory
{
    public class Implementation<TInterface, TAttribute>
        where TInterface : class
        where TAttribute : class
    {
        public Type Implementer
        {
            get;
            private set;
        }

        public TAttribute Attributes
        {
            get;
            private set;
        }

        public Implementation(Type type, TAttribute attr)
        {
            Implementer = (type ?? throw new ArgumentNullException(nameof(type)));
            Attributes = (attr ?? throw new ArgumentNullException(nameof(attr)));
        }

        public TInterface CreateInstance()
        {
            // Activator throws when there is no public parameterless constructor. The is-test
            // turns an object that does not implement TInterface into an
            // InvalidOperationException.
            if (!(Activator.CreateInstance(Implementer) is TInterface iface))
            {
                throw new InvalidOperationException(string.Format("Creating a {0} from {1} failed", typeof(TInterface).Name, Implementer.Name));
            }

            return iface;
        }

        public TInterface CreateInstance(params object[] Parameters)
        {
            // Activator picks the constructor whose parameters match the runtime types of
            // Parameters.
            if (!(Activator.CreateInstance(Implementer, Parameters) is TInterface iface))
            {
                throw new InvalidOperationException(string.Format("Creating a {0} from {1} failed", typeof(TInterface).Name, Implementer.Name));
            }

            return iface;
        }
    }
}
