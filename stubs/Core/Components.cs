// Part of the host stand-in: component attributes, serialization attributes and the component model.
using System;

namespace _3S.CoDeSys.Core.Components
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
    public sealed class TypeGuidAttribute : Attribute
    {
        public TypeGuidAttribute(string stGuid) { Guid = new Guid(stGuid); }
        public Guid Guid { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class StorageVersionAttribute : Attribute
    {
        public StorageVersionAttribute(string stVersion) { Version = stVersion; }
        public string Version { get; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class DefaultSerializationAttribute : Attribute
    {
        public DefaultSerializationAttribute(string stName) { Name = stName; }
        public string Name { get; }
    }

    public enum DuplicationMethod { Shallow, Deep }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class DefaultDuplicationAttribute : Attribute
    {
        public DefaultDuplicationAttribute(DuplicationMethod method) { Method = method; }
        public DuplicationMethod Method { get; }
    }
}

namespace _3S.CoDeSys.Core.Storage
{
    /// <summary>An object that the host can store.</summary>
    public interface IArchivable { }
}
