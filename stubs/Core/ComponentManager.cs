// Part of the host stand-in: the component registry (classes by their [TypeGuid]) and the dependency injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.Core.Components
{
    public class ComponentManager
    {
        static ComponentManager s_singleton;
        readonly Dictionary<Guid, Type> _types = new Dictionary<Guid, Type>();
        readonly Dictionary<Type, object> _shared = new Dictionary<Type, object>();

        public static ComponentManager Singleton
        {
            get
            {
                if (s_singleton == null)
                {
                    s_singleton = new ComponentManager();
                    s_singleton.RegisterAssembly(typeof(ComponentManager).Assembly);
                }
                return s_singleton;
            }
        }

        /// <summary>The host's installation folder.</summary>
        public string RootFolder => AppDomain.CurrentDomain.BaseDirectory;

        public IEnumerable<Type> Types => _types.Values;

        /// <summary>Registers every class of the assembly that carries a [TypeGuid].</summary>
        public void RegisterAssembly(Assembly assembly)
        {
            foreach (Type t in assembly.GetTypes())
            {
                var attr = t.GetCustomAttribute<TypeGuidAttribute>(false);
                if (attr != null && t.IsClass && !t.IsAbstract)
                    _types[attr.Guid] = t;
            }
        }

        public Type GetType(Guid typeGuid) => _types.TryGetValue(typeGuid, out Type t) ? t : null;

        /// <summary>A new instance of the class registered under the GUID, or null when none is.</summary>
        public object CreateInstance(Guid typeGuid)
        {
            Type t = GetType(typeGuid);
            return t == null ? null : Activator.CreateInstance(t, true);
        }

        /// <summary>The one shared instance of the registered class that implements the interface, or null.</summary>
        public object GetSharedInstance(Type interfaceType)
        {
            Type t = _types.Values.FirstOrDefault(interfaceType.IsAssignableFrom);
            if (t == null)
                return null;
            if (!_shared.TryGetValue(t, out object o))
                _shared[t] = o = Activator.CreateInstance(t, true);
            return o;
        }

        /// <summary>The shared instance of a registered class under its own type.</summary>
        public T GetShared<T>() where T : class => (T)GetSharedInstance(typeof(T));
    }
}

namespace _3S.CoDeSys.Core.ComponentModel
{
    /// <summary>
    /// Fills the provider properties that a class declares with [InjectSingleInstance] / [InjectSpecificInstance].
    /// A provider of a service the stand-in does not have gives null.
    /// </summary>
    public class ComponentModel
    {
        public static ComponentModel Singleton { get; } = new ComponentModel();

        public void InjectDependencies(object target, Type type)
        {
            foreach (PropertyInfo pi in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var single = pi.GetCustomAttribute<InjectSingleInstanceAttribute>();
                var specific = pi.GetCustomAttribute<InjectSpecificInstanceAttribute>();
                if (single == null && specific == null)
                    continue;
                Type valueType = pi.PropertyType.GetGenericArguments()[0];
                Func<object> create = specific != null
                    ? () => ComponentManager.Singleton.CreateInstance(specific.Guid)
                    : () => ComponentManager.Singleton.GetSharedInstance(valueType);
                Type providerType = typeof(Provider<>).MakeGenericType(valueType);
                pi.SetValue(target, Activator.CreateInstance(providerType, create));
            }
            (target as IDependencyInjectable)?.InjectionComplete();
        }

        class Provider<T> : ISharedSingleInstanceProvider<T>, ISingleInstanceProvider<T>
        {
            readonly Func<object> _create;
            T _value;
            bool _bCreated;

            public Provider(Func<object> create) { _create = create; }

            public T Value
            {
                get
                {
                    if (!_bCreated)
                    {
                        _value = (T)_create();
                        _bCreated = true;
                    }
                    return _value;
                }
            }

            public T Create() => (T)_create();
        }
    }
}
