// Replacement for StrangeIoC's injection extension (strange.extensions.injector.api/impl: injection binder, bindings,
// injector, cross-context bindings): written from the game's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.framework.api;
using strange.extensions.injector.impl;

namespace strange.extensions.injector.api
{
    public interface IInjectionBinding : IBinding
    {
        bool isCrossContext { get; }
        IInjectionBinding To<T>();
        IInjectionBinding To(Type type);
        IInjectionBinding ToValue(object value);
        IInjectionBinding ToSingleton();
        IInjectionBinding ToName(object name);
        IInjectionBinding CrossContext();
    }

    public interface IInjector
    {
        /// <summary>Fills the [Inject] members of target, then calls its [PostConstruct] methods.</summary>
        object Inject(object target);
        /// <summary>As Inject; values in extras are used first for members (and constructor parameters) of their exact type.</summary>
        object Inject(object target, IDictionary<Type, object> extras);
        /// <summary>Creates type through its [Construct] constructor (else the one with the fewest parameters), then injects it.</summary>
        object Instantiate(Type type, IDictionary<Type, object> extras);
    }

    public interface IInjectionBinder : IBinder
    {
        IInjector injector { get; }
        IInjectionBinding Bind<T>();
        IInjectionBinding Bind(Type key);
        IInjectionBinding GetBinding<T>();
        IInjectionBinding GetBinding<T>(object name);
        IInjectionBinding GetBinding(Type key, object name);
        void Unbind<T>();
        void Unbind<T>(object name);
        void Unbind(Type key, object name);
        T GetInstance<T>();
        T GetInstance<T>(object name);
        object GetInstance(Type key);
        object GetInstance(Type key, object name);
    }

    /// <summary>An injection binder that also looks in the binder shared by every context.</summary>
    public interface ICrossContextInjectionBinder : IInjectionBinder
    {
        IInjectionBinder CrossContextBinder { get; set; }
    }

    public class InjectionException : Exception
    {
        public InjectionException(string message) : base(message)
        {
        }
    }
}

namespace strange.extensions.injector.impl
{
    using strange.extensions.injector.api;

    public class InjectionBinding : IInjectionBinding
    {
        internal InjectionBinder owner;
        internal Type valueType;
        internal object value;
        internal bool hasValue;
        internal bool isSingleton;
        internal bool toInject = true;
        internal InjectionBinding shadowed;

        public InjectionBinding(InjectionBinder owner, Type key)
        {
            this.owner = owner;
            this.key = key;
        }

        public object key { get; private set; }
        public object name { get; internal set; }
        public bool isCrossContext { get; private set; }

        public IInjectionBinding To<T>()
        {
            return To(typeof(T));
        }

        public IInjectionBinding To(Type type)
        {
            valueType = type;
            return this;
        }

        public IInjectionBinding ToValue(object o)
        {
            value = o;
            hasValue = true;
            toInject = true;
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            isSingleton = true;
            return this;
        }

        public IInjectionBinding ToName(object n)
        {
            // a named binding doesn't replace the unnamed one it displaced when bound
            InjectionBinder current = owner;
            current.Remove(this);
            if (shadowed != null)
            {
                current.Add(shadowed);
                shadowed = null;
            }
            name = n;
            current.Add(this);
            return this;
        }

        public IInjectionBinding CrossContext()
        {
            if (!isCrossContext && owner.CrossContextBinder is InjectionBinder cross)
            {
                isCrossContext = true;
                owner.Remove(this);
                cross.Add(this);
            }
            return this;
        }
    }

    public class InjectionBinder : ICrossContextInjectionBinder
    {
        private static readonly object NoName = new object();
        private readonly Dictionary<Type, Dictionary<object, InjectionBinding>> _bindings = new Dictionary<Type, Dictionary<object, InjectionBinding>>();

        public InjectionBinder()
        {
            injector = new Injector(this);
        }

        public IInjector injector { get; private set; }
        public IInjectionBinder CrossContextBinder { get; set; }

        public IInjectionBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        public IInjectionBinding Bind(Type key)
        {
            var binding = new InjectionBinding(this, key);
            Add(binding);
            return binding;
        }

        internal void Add(InjectionBinding binding)
        {
            Type key = (Type)binding.key;
            if (!_bindings.TryGetValue(key, out var byName))
            {
                byName = new Dictionary<object, InjectionBinding>();
                _bindings[key] = byName;
            }
            byName.TryGetValue(binding.name ?? NoName, out binding.shadowed);
            byName[binding.name ?? NoName] = binding;
            binding.owner = this;
        }

        internal void Remove(InjectionBinding binding)
        {
            if (_bindings.TryGetValue((Type)binding.key, out var byName)
                && byName.TryGetValue(binding.name ?? NoName, out var found) && found == binding)
            {
                byName.Remove(binding.name ?? NoName);
            }
        }

        private InjectionBinding GetOwnBinding(Type key, object name)
        {
            if (_bindings.TryGetValue(key, out var byName) && byName.TryGetValue(name ?? NoName, out var binding))
            {
                return binding;
            }
            return null;
        }

        public IInjectionBinding GetBinding<T>()
        {
            return GetBinding(typeof(T), null);
        }

        public IInjectionBinding GetBinding<T>(object name)
        {
            return GetBinding(typeof(T), name);
        }

        public IInjectionBinding GetBinding(Type key, object name)
        {
            IInjectionBinding binding = GetOwnBinding(key, name);
            if (binding == null && CrossContextBinder != null)
            {
                binding = CrossContextBinder.GetBinding(key, name);
            }
            return binding;
        }

        public void Unbind<T>()
        {
            Unbind(typeof(T), null);
        }

        public void Unbind<T>(object name)
        {
            Unbind(typeof(T), name);
        }

        public void Unbind(Type key, object name)
        {
            IInjectionBinding binding = GetBinding(key, name);
            if (binding != null && binding.isCrossContext && CrossContextBinder != null)
            {
                CrossContextBinder.Unbind(key, name);
            }
            if (_bindings.TryGetValue(key, out var byName))
            {
                byName.Remove(name ?? NoName);
            }
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T), null);
        }

        public T GetInstance<T>(object name)
        {
            return (T)GetInstance(typeof(T), name);
        }

        public object GetInstance(Type key)
        {
            return GetInstance(key, null);
        }

        public object GetInstance(Type key, object name)
        {
            var binding = GetBinding(key, name) as InjectionBinding;
            if (binding == null)
            {
                throw new InjectionException("InjectionBinder has no binding for:\n\tkey: " + key + "\nname: " + name);
            }
            return ((Injector)injector).GetInstance(binding);
        }
    }

    /// <summary>Creates and fills objects from the bindings of its binder (and of the binder's cross-context binder).</summary>
    public class Injector : IInjector
    {
        private class TypeInfo
        {
            public ConstructorInfo Constructor;
            public readonly List<KeyValuePair<MemberInfo, Inject>> Members = new List<KeyValuePair<MemberInfo, Inject>>();
            public readonly List<MethodInfo> PostConstructs = new List<MethodInfo>();
        }

        private static readonly Dictionary<Type, TypeInfo> Infos = new Dictionary<Type, TypeInfo>();
        private readonly InjectionBinder _binder;

        public Injector(InjectionBinder binder)
        {
            _binder = binder;
        }

        internal object GetInstance(InjectionBinding binding)
        {
            if (binding.hasValue)
            {
                if (binding.toInject)
                {
                    binding.toInject = false;
                    Inject(binding.value, null);
                }
                return binding.value;
            }
            Type type = binding.valueType ?? (Type)binding.key;
            if (!binding.isSingleton)
            {
                // No depth limit applies to nested creation here, unlike StrangeIoC's injector,
                // which throws an InjectionException on a circular dependency.
                return Instantiate(type, null);
            }
            // a singleton keeps its instance as the binding's value, stored before injection so cycles end
            object instance = Create(type, null);
            binding.value = instance;
            binding.hasValue = true;
            binding.toInject = false;
            Inject(instance, null);
            return instance;
        }

        public object Instantiate(Type type, IDictionary<Type, object> extras)
        {
            return Inject(Create(type, extras), extras);
        }

        public object Inject(object target)
        {
            return Inject(target, null);
        }

        /// <summary>
        /// StrangeIoC's injector has no extras argument like this; there a view reaches its
        /// mediators through a temporary binding in the injection binder.
        /// </summary>
        public object Inject(object target, IDictionary<Type, object> extras)
        {
            if (target == null)
            {
                return null;
            }
            TypeInfo info = GetInfo(target.GetType());
            foreach (var member in info.Members)
            {
                var property = member.Key as PropertyInfo;
                Type memberType = property != null ? property.PropertyType : ((FieldInfo)member.Key).FieldType;
                object value = Resolve(memberType, member.Value.name, extras);
                if (property != null)
                {
                    property.SetValue(target, value, null);
                }
                else
                {
                    ((FieldInfo)member.Key).SetValue(target, value);
                }
            }
            foreach (MethodInfo method in info.PostConstructs)
            {
                method.Invoke(target, null);
            }
            return target;
        }

        private object Resolve(Type type, object name, IDictionary<Type, object> extras)
        {
            if (name == null && extras != null && extras.TryGetValue(type, out var extra))
            {
                return extra;
            }
            return _binder.GetInstance(type, name);
        }

        private object Create(Type type, IDictionary<Type, object> extras)
        {
            if (type.IsInterface || type.IsAbstract)
            {
                throw new InjectionException("InjectionBinder can't instantiate the interface or abstract class " + type);
            }
            ConstructorInfo constructor = GetInfo(type).Constructor;
            if (constructor == null)
            {
                return Activator.CreateInstance(type);
            }
            ParameterInfo[] parameters = constructor.GetParameters();
            var args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                args[i] = Resolve(parameters[i].ParameterType, null, extras);
            }
            return constructor.Invoke(args);
        }

        private static TypeInfo GetInfo(Type type)
        {
            lock (Infos)
            {
                if (Infos.TryGetValue(type, out var info))
                {
                    return info;
                }
                info = new TypeInfo();
                ConstructorInfo[] constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance);
                info.Constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(Construct), true))
                    ?? constructors.OrderBy(c => c.GetParameters().Length).FirstOrDefault();

                var levels = new List<Type>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    levels.Insert(0, t);
                }
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var seenMethods = new HashSet<MethodInfo>();
                foreach (Type level in levels)
                {
                    // Non-public [Inject] properties are filled here as well, whereas StrangeIoC
                    // throws when an injection setter is not public.
                    foreach (PropertyInfo property in level.GetProperties(flags))
                    {
                        var attribute = property.GetCustomAttribute<Inject>(true);
                        if (attribute != null && property.GetSetMethod(true) != null)
                        {
                            info.Members.Add(new KeyValuePair<MemberInfo, Inject>(property, attribute));
                        }
                    }
                    foreach (FieldInfo field in level.GetFields(flags))
                    {
                        var attribute = field.GetCustomAttribute<Inject>(true);
                        if (attribute != null)
                        {
                            info.Members.Add(new KeyValuePair<MemberInfo, Inject>(field, attribute));
                        }
                    }
                    foreach (MethodInfo method in level.GetMethods(flags))
                    {
                        if (method.IsDefined(typeof(PostConstruct), true) && method.GetParameters().Length == 0
                            && seenMethods.Add(method.GetBaseDefinition()))
                        {
                            info.PostConstructs.Add(method);
                        }
                    }
                }
                Infos[type] = info;
                return info;
            }
        }
    }
}
