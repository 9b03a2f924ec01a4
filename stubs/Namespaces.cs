// Part of the host stand-in: namespaces that the plug-in only imports (a namespace of another assembly needs a type to exist).
namespace _3S.CoDeSys.LogicObject { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.LogicalView { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.LogicalView.Extensibility { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.ObjectManager { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.VisualElement { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.VisualElementRepository { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.VisualElemRepositoryObject { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.PlcLogic { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.IECCheckObject { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.DeclarationEditor { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.ApplicationManager { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.ApplicationObject.BitChannel { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.Components { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.Core.Utility { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.Core.Object { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.Core.Controls { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.Core.Application { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
namespace _3S.CoDeSys.LanguageModel { /// <summary>Marks a namespace the plug-in imports.</summary>
    public static class NamespaceMarker { } }
