// Part of the host stand-in: the attributes that mark the host's released types and the components.
using System;

namespace _3S.CoDeSys.Core.Components
{
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class ReleasedInterfaceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum)]
    public sealed class ReleasedClassAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Delegate)]
    public sealed class ReleasedDelegateAttribute : Attribute { }
}
