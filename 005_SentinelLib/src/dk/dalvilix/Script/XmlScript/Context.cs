/*
 * Context is a Hashtable of script values plus services keyed by Type. SubContext keeps its
 * declared local keys itself and sends all other keys, and all service lookups, to its parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace dk.dalvilix.Script.XmlScript
{
    /// <summary>The values and services a command's scripts run with.</summary>
    public class Context : Hashtable
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void AddService(Type type, object service)
        {
            services[type] = service;
        }

        public T GetService<T>()
        {
            // An unregistered type gives default(T). A registered object that is not a T throws
            // InvalidCastException.
            return services.TryGetValue(typeof(T), out object service) ? (T)service : default(T);
        }
    }

    /// <summary>A context of its own for the local keys; every other key is read and written in the parent.</summary>
    public class SubContext : Hashtable
    {
        private readonly IDictionary parent;
        private readonly HashSet<object> localKeys;

        public SubContext(IDictionary parent, object[] localKeys)
        {
            this.parent = parent;
            this.localKeys = new HashSet<object>(localKeys);
        }

        public override object this[object key]
        {
            // A declared local key that has never been set reads as null here, even when the
            // parent has that key.
            get { return localKeys.Contains(key) ? base[key] : parent[key]; }
            set
            {
                if (localKeys.Contains(key))
                    base[key] = value;
                else
                    parent[key] = value;
            }
        }

        public override bool ContainsKey(object key)
        {
            return localKeys.Contains(key) ? base.ContainsKey(key) : parent.Contains(key);
        }

        public T GetService<T>()
        {
            // Lookups go up a chain of SubContexts to the nearest Context; any other parent type
            // gives default(T).
            return parent is Context c ? c.GetService<T>() : parent is SubContext s ? s.GetService<T>() : default(T);
        }

        public override ICollection Keys
        {
            // Declared local keys that were never set are not listed, and parent keys shadowed by
            // a local key are left out.
            get { return base.Keys.Cast<object>().Concat(parent.Keys.Cast<object>().Where(k => !localKeys.Contains(k))).ToList(); }
        }
    }
}
