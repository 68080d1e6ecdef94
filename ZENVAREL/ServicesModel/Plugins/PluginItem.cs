/*
 * Pairs a plugin's implementing type with the PluginAttribute that declared it, and holds at most
 * one instance. Both the type and the attribute must be non-null.
 */
using System;

namespace ZENVAREL.ServicesModel.Plugins
{
    /// <summary>
    /// Represents a single plugin entry
    /// </summary>
    public class PluginItem 
    {
        public Type Implementation { get; private set; }
        public PluginAttribute Attribute { get; private set; }
        public object Instance { get; private set; }
        public PluginItem(Type tImplementation, PluginAttribute attrib )
        {
            if (tImplementation == null)
                throw new ArgumentNullException("tImplementation");
            Implementation = tImplementation;
            if (attrib == null)
                throw new ArgumentNullException("attrib");
            Attribute = attrib;
        }
        /// <summary>
        /// Returns null when no instance exists yet, or when the instance does not implement T.
        /// </summary>
        public T GetInstance<T>() where T : class
        {
            return Instance as T;
        }
        /// <summary>
        /// Creates the instance through the type's public parameterless constructor only while
        /// Instance is null, so repeated calls keep the first instance.
        /// </summary>
        internal void Create(string strTriggerPoint = null)
        {
            if (Instance == null )
                Instance = Activator.CreateInstance(Implementation );
        }
        public override string ToString()
        {
            return Implementation.ToString();
        }
    }
}
