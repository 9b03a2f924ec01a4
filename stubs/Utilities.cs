// Part of the host stand-in: the host's collection helpers and reflection helper.
using System;
using System.Collections.Generic;
using System.Linq;

namespace _3S.CoDeSys.Utilities
{
    public static class CollectionExtensions
    {
        public static LList<T> ToLList<T>(this IEnumerable<T> items) => new LList<T>(items);

        public static LDictionary<TKey, TValue> ToLDictionary<TSource, TKey, TValue>(this IEnumerable<TSource> items, Func<TSource, TKey> key, Func<TSource, TValue> value)
        {
            var result = new LDictionary<TKey, TValue>();
            foreach (TSource item in items)
                result.Add(key(item), value(item));
            return result;
        }

        /// <summary>Adds every pair; a key already there is overwritten.</summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> target, IEnumerable<KeyValuePair<TKey, TValue>> pairs)
        {
            foreach (var kv in pairs.ToList())
                target[kv.Key] = kv.Value;
        }
    }

    public static class ReflectionHelper
    {
        /// <summary>Whether the type is, derives from or implements the type of that full name.</summary>
        public static bool CheckImplementsInterface(Type type, string stFullName)
        {
            for (Type t = type; t != null; t = t.BaseType)
                if (t.FullName == stFullName)
                    return true;
            return type.GetInterfaces().Any(i => i.FullName == stFullName);
        }

        public static bool CheckImplementsInterface(object obj, string stFullName) => obj != null && CheckImplementsInterface(obj.GetType(), stFullName);
    }
}
