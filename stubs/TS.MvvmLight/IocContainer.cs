// Stand-in for the maker's MvvmLight fork (TS.MvvmLight): a container that keeps one instance per registered type.
using System;
using System.Collections.Generic;

namespace TS.MvvmLight
{
    public class IocContainer
    {
        public static readonly IocContainer Default = new IocContainer();

        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        public void Register<T>() where T : class, new()
        {
            lock (_instances)
            {
                if (!_instances.ContainsKey(typeof(T)))
                    _instances[typeof(T)] = new T();
            }
        }

        public T GetInstance<T>() where T : class
        {
            lock (_instances)
            {
                return _instances.TryGetValue(typeof(T), out object instance) ? (T)instance : null;
            }
        }
    }
}
