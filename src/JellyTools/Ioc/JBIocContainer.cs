/*
 * Maps each interface type to one instance created at registration. The instance comes from the
 * implementation's parameterless constructor. Get casts the stored object back, or returns the
 * type's default when nothing was registered for it.
 */
using System;
using System.Collections.Generic;

namespace JellyTools.Ioc
{
    /// <summary>
    /// Keeps one instance per registered interface; registering again replaces the instance.
    /// </summary>
    public class JBIocContainer : IIocContainer
    {
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        public void Register<TInterface, TImplementation>() where TImplementation : TInterface
        {
            // Activator.CreateInstance needs a public parameterless constructor on
            // TImplementation.
            _instances[typeof(TInterface)] = Activator.CreateInstance<TImplementation>();
        }

        public T Get<T>()
        {
            object instance;
            if (_instances.TryGetValue(typeof(T), out instance))
            {
                return (T)instance;
            }

            return default(T);
        }
    }
}
