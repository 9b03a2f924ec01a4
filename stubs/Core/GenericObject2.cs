// Part of the host stand-in: the base of the plug-in's own object types, stored and cloned by their marked fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Storage;

namespace _3S.CoDeSys.Core.Objects
{
    public abstract class GenericObject2 : ICloneable, IComparable, IGenericObject, IArchivable
    {
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(GenericObject2); t = t.BaseType)
                foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return fi;
        }

        /// <summary>The values of the fields marked [DefaultSerialization], by their stored names.</summary>
        public IEnumerable<KeyValuePair<string, object>> GetSerializedValues()
        {
            foreach (FieldInfo fi in Fields(GetType()))
            {
                var attr = fi.GetCustomAttribute<DefaultSerializationAttribute>();
                if (attr != null)
                    yield return new KeyValuePair<string, object>(attr.Name, fi.GetValue(this));
            }
        }

        /// <summary>Sets the field stored under the name; the text is converted to the field's type.</summary>
        public void SetSerializedValue(string stName, string stValue)
        {
            foreach (FieldInfo fi in Fields(GetType()))
            {
                var attr = fi.GetCustomAttribute<DefaultSerializationAttribute>();
                if (attr == null || attr.Name != stName)
                    continue;
                Type t = fi.FieldType;
                object value = t == typeof(Guid) ? new Guid(stValue)
                    : t.IsEnum ? Enum.Parse(t, stValue)
                    : Convert.ChangeType(stValue, t, System.Globalization.CultureInfo.InvariantCulture);
                fi.SetValue(this, value);
            }
        }

        /// <summary>A new object of the same type with the [DefaultDuplication] fields copied (deep ones cloned).</summary>
        public virtual object Clone()
        {
            object copy = Activator.CreateInstance(GetType(), true);
            foreach (FieldInfo fi in Fields(GetType()))
            {
                var attr = fi.GetCustomAttribute<DefaultDuplicationAttribute>();
                if (attr == null)
                    continue;
                object value = fi.GetValue(this);
                if (attr.Method == DuplicationMethod.Deep && value is ICloneable cloneable)
                    value = cloneable.Clone();
                fi.SetValue(copy, value);
            }
            return copy;
        }

        /// <summary>0 when the other object is of the same type with equal stored values, else nonzero.</summary>
        public virtual int CompareTo(object obj)
        {
            if (obj == null || obj.GetType() != GetType())
                return 1;
            var other = ((GenericObject2)obj).GetSerializedValues().GetEnumerator();
            foreach (var kv in GetSerializedValues())
            {
                other.MoveNext();
                int n = Comparer<object>.Default.Compare(kv.Value?.ToString(), other.Current.Value?.ToString());
                if (n != 0)
                    return n;
            }
            return 0;
        }
    }
}
