// Part of the host stand-in: declarations of the host's interfaces that the plug-in names, with the members it calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.LanguageModel;

namespace _3S.CoDeSys.Core.ComponentModel
{
    public interface IDependencyInjectable { void InjectionComplete(); }
    public interface ISharedSingleInstanceProvider<T> { T Value { get; } }
    public interface ISingleInstanceProvider<T> { T Create(); }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class InjectSingleInstanceAttribute : Attribute
    {
        public bool Shared { get; set; }
        public bool Optional { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class InjectSpecificInstanceAttribute : Attribute
    {
        public InjectSpecificInstanceAttribute(string stGuid) { Guid = new Guid(stGuid); }
        public Guid Guid { get; }
        public bool Shared { get; set; }
        public bool Optional { get; set; }
    }
}

namespace _3S.CoDeSys.Core.Commands
{
    public interface ICommandCategory
    {
        string Text { get; }
        string Description { get; }
    }

    public interface ICommand
    {
        Guid Category { get; }
        string Name { get; }
        string Description { get; }
        string ToolTipText { get; }
        Icon SmallIcon { get; }
        Icon LargeIcon { get; }
        bool Enabled { get; }
        string[] BatchCommand { get; }
        string[] CreateBatchArguments();
        void ExecuteBatch(string[] arguments);
        void AddedToUI();
    }

    public class BatchTooFewArgumentsException : ArgumentException
    {
        public BatchTooFewArgumentsException(string[] batchCommand, int nGiven, int nExpected)
            : base(string.Format("{0}: {1} argument(s) given, at least {2} expected.", string.Join(" ", batchCommand), nGiven, nExpected)) { }
    }

    public class BatchWrongArgumentTypeException : ArgumentException
    {
        public BatchWrongArgumentTypeException(string[] batchCommand, int nArgument, string stExpectedType)
            : base(string.Format("{0}: argument {1} must be a {2}.", string.Join(" ", batchCommand), nArgument, stExpectedType)) { }
    }

    public interface IStandardCommand : ICommand
    {
        bool IsVisible(bool bContextMenu);
    }
}

namespace _3S.CoDeSys.Core.Online
{
    public interface IOnlineManager9 { }
    public interface IOnlineApplicationObject { }
}

namespace _3S.CoDeSys.Core.LanguageModel
{
    public interface ILanguageModelManager21
    {
        IPreCompileContext GetPrecompileContext(Guid applicationGuid);
    }
    public interface ILanguageModelManager22 : ILanguageModelManager21
    {
        ISignature6 GetSignatureForPrecompileID(int nSignatureId);
    }
    public interface ILanguageModelManager26 : ILanguageModelManager22
    {
        bool IsExcludedFromBuild(int nProjectHandle, Guid objectGuid);
    }

    /// <summary>The kind of a POU.</summary>
    public enum Operator { Program, FunctionBlock, Function, GVL, Interface, Method, DUT }

    public interface ISignature
    {
        string OrgName { get; }
        Operator POUType { get; }
        string GetAttributeValue(string stAttribute);
    }
    public interface ISignature6 : ISignature
    {
        IVariable[] All { get; }
        IExpression BaseExpression { get; }
        bool HasAttribute(string stAttribute);
        int PrecompileBaseSignatureId { get; }
    }
    public interface IType { }
    public interface IUserdefType : IType { int SignatureId { get; } }
    public interface IVariable
    {
        string Name { get; }
        string OrgName { get; }
        IType Type { get; }
        IExpression Initial { get; }
    }
    public interface IPrecompileScope
    {
        ISignature LocalSignature { get; }
        bool FindDeclaration(string stIdent, out IVariable variable, out ISignature signature, out IPrecompileScope scope);
        ISignature FindSignatureGlobal(IQualifiedNameExpression qne);
        ISignature FindSignatureGlobal(string stIdent);
        ISignature FindSignatureLocal(string stIdent);
        IIdentifierInfo[] GetAllDeclarations();
        IPrecompileScope GlobalScope();
        IPrecompileScope NewLocalScope(string stName);
        IPrecompileScope NewLocalScope(ISignature sign);
    }
    public interface IPreCompileContext
    {
        ISignature[] AllSignatures { get; }
        IPrecompileScope CreatePrecompileScope(Guid objectGuid);
    }
    public interface IExpression { }
    public interface IQualifiedNameExpression : IExpression { }
    public interface IIdentifierInfo { }
}

namespace _3S.CoDeSys.Core
{
    public interface IObjectPointer
    {
        IObject Object { get; }
    }
}

namespace _3S.CoDeSys.Core.Objects
{
    public interface IObject
    {
        IMetaObject MetaObject { get; set; }
        Guid Namespace { get; }
        IUniqueIdGenerator UniqueIdGenerator { get; }
        IEmbeddedObject[] EmbeddedObjects { get; }
        bool CanRename { get; }
        bool AcceptsParentObject(IObject parentObject);
        bool AcceptsChildObject(Type childObjectType);
        bool CheckName(string stName);
        int CheckRelationships(IObject parentObject, IObject[] childObjects);
        string GetContentString(ref long nPosition, ref int nLength, bool bWord);
        string GetPositionText(long nPosition);
        void HandleRenamed();
    }
    public interface IMetaObjectStub
    {
        int ProjectHandle { get; }
        Guid ObjectGuid { get; }
        Guid ParentObjectGuid { get; }
        string Name { get; }
        Type ObjectType { get; }
        Guid[] SubObjectGuids { get; }
    }
    public interface IMetaObject : IMetaObjectStub, _3S.CoDeSys.Core.IObjectPointer
    {
        bool IsToModify { get; }
    }
    public interface IPSNode
    {
        Guid ObjectGuid { get; }
        Type ObjectType { get; }
        bool IsFolder { get; }
        IPSNode ParentNode { get; }
        IPSNode[] GetNodes();
        string GetName(bool bWithNamespace);
        IPSNode AddNode(Guid objectGuid, IObject obj, string stName, int nIndex);
        IPSNode FindNode(Guid objectGuid, bool bRecursive);
    }
    public interface IPSNodeWithSubObjects : IPSNode { }
    public interface IEmbeddedObject { }
    public interface IUniqueIdGenerator { }
    public interface IGenericObject { }
    public interface IStructuredView
    {
        ISVNode GetNode(Guid objectGuid);
    }
    /// <summary>The project profile (the host version that wrote the project).</summary>
    public class Profile
    {
        public string Name { get; set; }
    }
    public interface IObjectManager
    {
        IMetaObject GetObjectToModify(int nProjectHandle, Guid objectGuid);
        IMetaObject GetObjectToModify(IMetaObject metaObject);
        IMetaObject GetObjectToRead(int nProjectHandle, Guid objectGuid);
        Guid[] GetAllObjects(int nProjectHandle);
        IMetaObjectStub GetMetaObjectStub(int nProjectHandle, Guid objectGuid);
        void RenameObject(int nProjectHandle, Guid objectGuid, string stNewName);
        void SetObject(IMetaObject metaObject, bool bCommit, object tag);
        string GetUniqueName(int nProjectHandle, Guid parentGuid, Guid objectTypeGuid, string stName, out Guid existingGuid);
        IPSNode GetProjectStructure(int nProjectHandle);
    }
    public interface IObjectManager8 : IObjectManager
    {
        bool ExistsObject(int nProjectHandle, Guid objectGuid);
        string GetDottedFullName(int nProjectHandle, Guid objectGuid);
        void GetProfile(int nProjectHandle, out Profile profile, out string stVersion);
        IStructuredView GetStructuredView(int nProjectHandle, Guid viewGuid);
    }
    public interface IObjectManager18 : IObjectManager8 { }
    public interface IFolderObject : IObject { }
    public interface IUndoManager { }
}

namespace _3S.CoDeSys.DeviceObject
{
    public interface IDeviceManager { }
    public interface IDeviceInfo { string Name { get; } }
    public interface IDeviceObject : IObject { IDeviceInfo DeviceInfo { get; } }
    public interface IDeviceObject3 : IDeviceObject { }
}

namespace _3S.CoDeSys.ImagePool { public interface IImagePoolSearcher { } }
namespace _3S.CoDeSys.TextList { public interface IGlobalTextListSearcher { } }
namespace _3S.CoDeSys.VisualStyles { public interface IStyleUtilities2 { } }
namespace _3S.CoDeSys.LanguageModelUtilities { public interface ILanguageModelUtilities { } }
namespace _3S.CoDeSys.ObjectManagerUtilities { public interface IObjectManagerUtilities { } }
namespace _3S.CoDeSys.VisualElemRepository.Profiles { public interface IVisualizationProfileManager5 { } }

namespace _3S.CoDeSys.VisualElem
{
    public interface IVisualElem
    {
        string ElementName { get; }
        string InstanceName { get; }
        IVisualFrameInfo FrameInformation { get; }
        void GetRect(ref Rectangle rect, bool bAbsolute, bool bWithBorder);
        void SetRect(int nX, int nY, int nWidth, int nHeight);
    }
    public interface IVisualElem5 : IVisualElem { IVisualElem[] NestedElements { get; } }
    public interface IVisualElem6 : IVisualElem5 { new int Id { get; set; } }
    public interface IVisualElem7 : IVisualElem6 { }
    public interface IVisualElem12 : IVisualElem7
    {
        IVisualElemMember GetVisualElemMember(string stName, bool bRecursive, object context);
    }
    public interface IVisualElemMember { object Value { get; } }
    public interface IVisualElemCreatorFactory { object CreateInstance(string stElementType); }
    public interface IFrameCreator
    {
        IVisualElem CreateVisualElement(string stName);
        void SetContainedVisualizations(string[] visualizations, int nProjectHandle, Guid applicationGuid);
        void SetVisualizationParameter(string stVisualization, string stParameter, string stValue);
    }
    public interface IAttributes { bool HasAttribute(string stAttribute); }
    public interface ITypeNode : System.Collections.IEnumerable
    {
        string Name { get; }
        string CompletePath { get; }
        IAttributes Attributes { get; }
    }
    public interface IBasicTypeNode : ITypeNode { object Value { get; } }
    public interface IVisualFrameInfo { string[] ContainedVisualizations { get; } }
    public interface IVisualFrameReference
    {
        string Visualization { get; }
        object Parameters { get; }
    }
    public interface IVisualFrameInfo4 : IVisualFrameInfo { IVisualFrameReference[] ReferencedVisualizations { get; } }
    public interface IVisualFrameReferenceParameters2 { System.Collections.IEnumerable VisualizationNode { get; } }
}

namespace _3S.CoDeSys.VisualObject
{
    public interface IVisualObject : IObject
    {
        Size Size { get; }
        global::_3S.CoDeSys.TextDocument.ITextDocument Interface { get; }
        System.Collections.IList VisualElemList { get; }
    }
    public interface IVisualManagerObject : IObject { }
    public interface IVisualObjectSearchAlgorithms2
    {
        bool FindVisualization(string stVisualization, int nProjectHandle, Guid applicationGuid, out int nProjectHandleFound, out Guid visualizationGuid);
    }
    public interface IViewSettings { Size ClientSize { get; set; } }
    public interface ITargetVisualizationObject : IObject { IViewSettings ViewSettings { get; } }
}

namespace _3S.CoDeSys.SymbolConfigObject
{
    public interface ISymbolConfigObject : IObject
    {
        ISymbolConfigSignature[] SelectedSignatures { get; }
        ISymbolConfigSignature[] SelectedTypes { get; }
    }
    public interface ISymbolConfigVariable { string Name { get; } }
    public interface ISymbolConfigSignature
    {
        string Name { get; }
        ISymbolConfigVariable[] Variables { get; }
    }
}

namespace _3S.CoDeSys.PLCopenXML
{
    public interface IPLCopenXMLExportObject
    {
        bool MarkedForExport { get; set; }
        IPLCopenXMLExportObject[] Children { get; }
    }
    public interface IPLCopenXMLImportObject { IPLCopenXMLImportObject[] Children { get; } }
    public interface IPLCopenXMLFile { IPLCopenXMLImportObject[] Objects { get; } }
    public interface IPLCopenXMLImportService3
    {
        IPLCopenXMLFile Open(System.IO.Stream stream);
        void Import(int nProjectHandle, Guid parentGuid, IPLCopenXMLFile file, IPLCopenXMLImportObject[] objects, bool bAskUser, bool bReplace, IPLCopenXMLImportReporter reporter);
    }
    public interface IPLCopenXMLExportService
    {
        IPLCopenXMLExportObject CreateExportObject(int nProjectHandle, Guid objectGuid);
        void Export(int nProjectHandle, IEnumerable<IPLCopenXMLExportObject> objects, System.IO.Stream stream, IPLCopenXMLExportReporter reporter);
    }
    public interface IPLCopenXMLExportReporter
    {
        void ReportError(int nProjectHandle, Guid objectGuid, string stMessage);
        void ReportWarning(int nProjectHandle, Guid objectGuid, string stMessage);
    }
    public enum ConflictResolve { ConflictResolve_Replace, ConflictResolve_Skip }
    public interface IPLCopenXMLImportReporter
    {
        bool Aborting { get; }
        void ReportAdded(int nProjectHandle, Guid objectGuid);
        void ReportError(string stMessage);
        void ReportReplaced(int nProjectHandle, Guid objectGuid);
        void ReportSkipped(string stObjectName);
        void ReportWarning(string stMessage);
        ConflictResolve ResolveConflict(int nProjectHandle, Guid objectGuid);
    }
}

namespace _3S.CoDeSys.ApplicationObject { public interface IApplicationObject : IObject { Guid DeviceGuid { get; } } }
namespace _3S.CoDeSys.PlcLogicObject { public interface IPlcLogicObject : IObject { } }
namespace _3S.CoDeSys.POUObject
{
    public interface IPOUObject : IObject
    {
        object Interface { get; }
        object Implementation { get; set; }
    }
}
namespace _3S.CoDeSys.MethodObject
{
    public interface IPOUMethodObject : IObject
    {
        object Interface { get; }
        object Implementation { get; set; }
    }
}
namespace _3S.CoDeSys.VarDeclObject { public interface ITextVarDeclObject { global::_3S.CoDeSys.TextDocument.ITextDocument TextDocument { get; } } }
namespace _3S.CoDeSys.ImplementationObject { public interface IImplementationObject { } }
namespace _3S.CoDeSys.STObject { public interface ISTImplementationObject : _3S.CoDeSys.ImplementationObject.IImplementationObject { global::_3S.CoDeSys.TextDocument.ITextDocument TextDocument { get; } } }
namespace _3S.CoDeSys.GVLObject { public interface IGVLObject : IObject { object Interface { get; } } }
namespace _3S.CoDeSys.InterfaceObject { public interface IInterfaceObject : IObject { object Interface { get; } } }

namespace _3S.CoDeSys.Utilities
{
    public class LList<T> : List<T>
    {
        public LList() { }
        public LList(IEnumerable<T> items) : base(items) { }
        public LList(int nCapacity) : base(nCapacity) { }
    }
    public class LDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public LDictionary() { }
        public LDictionary(IEqualityComparer<TKey> comparer) : base(comparer) { }
        public LDictionary(IDictionary<TKey, TValue> items) : base(items) { }
        public LDictionary(IDictionary<TKey, TValue> items, IEqualityComparer<TKey> comparer) : base(items, comparer) { }
    }
    public class LHashSet<T> : HashSet<T>
    {
        public LHashSet() { }
        public LHashSet(IEnumerable<T> items) : base(items) { }
    }
    public class Set<T> : HashSet<T> { }
}

namespace _3S.CoDeSys.Core { }
namespace _3S.CoDeSys { }

namespace _3S.CoDeSys.TextDocument { public interface ITextDocument { string Text { get; set; } } }
