// Part of the host stand-in: the objects a project holds (device, application, folder, POUs, GVLs, symbol configuration).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using _3S.CoDeSys.ApplicationObject;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.GVLObject;
using _3S.CoDeSys.ImplementationObject;
using _3S.CoDeSys.InterfaceObject;
using _3S.CoDeSys.MethodObject;
using _3S.CoDeSys.POUObject;
using _3S.CoDeSys.STObject;
using _3S.CoDeSys.SymbolConfigObject;
using _3S.CoDeSys.TextDocument;
using _3S.CoDeSys.VarDeclObject;

namespace _3S.CoDeSys.Core.Objects
{
    /// <summary>An object whose content the project file holds.</summary>
    public interface IStoredObject
    {
        void Load(XElement element);
        void Save(XElement element);
    }

    /// <summary>The common part of the host's own objects: any name but a blank one, any parent and child.</summary>
    public abstract class HostObject : IObject, IStoredObject
    {
        public IMetaObject MetaObject { get; set; }
        public Guid Namespace => Guid.Empty;
        public IUniqueIdGenerator UniqueIdGenerator => null;
        public IEmbeddedObject[] EmbeddedObjects => null;
        public bool CanRename => true;
        /// <summary>
        /// Every parent and child is accepted here. CODESYS objects refuse placements that do not
        /// fit their kind.
        /// </summary>
        public virtual bool AcceptsParentObject(IObject parentObject) => true;
        public virtual bool AcceptsChildObject(Type childObjectType) => true;
        /// <summary>
        /// Any non-blank name passes here. CODESYS refuses a POU name that is not a valid IEC
        /// identifier.
        /// </summary>
        public bool CheckName(string stName) => !string.IsNullOrWhiteSpace(stName);
        public int CheckRelationships(IObject parentObject, IObject[] childObjects) => 0;
        public string GetContentString(ref long nPosition, ref int nLength, bool bWord) => string.Empty;
        public string GetPositionText(long nPosition) => string.Empty;
        public virtual void HandleRenamed() { }
        public virtual void Load(XElement element) { }
        public virtual void Save(XElement element) { }

        /// <summary>The nearest object of type T above this one, or null.</summary>
        protected ProjectNode FindAncestor<T>()
        {
            for (ProjectNode node = (MetaObject as ProjectNode)?.Parent; node != null; node = node.Parent)
                if (node.Object is T)
                    return node;
            return null;
        }

        protected static string Text(XElement element, string stName) => element.Element(stName)?.Value ?? string.Empty;

        protected static void SetText(XElement element, string stName, string stText)
        {
            if (!string.IsNullOrEmpty(stText))
                element.Add(new XElement(stName, new XCData(stText)));
        }
    }

    public class TextDocumentObject : ITextDocument
    {
        public string Text { get; set; } = string.Empty;
    }

    public class TextVarDeclObject : ITextVarDeclObject
    {
        public ITextDocument TextDocument { get; } = new TextDocumentObject();
    }

    [TypeGuid("{3B83B776-FB25-43b8-99F2-3C507C9143FC}")]
    public class STImplementationObject : ISTImplementationObject
    {
        public ITextDocument TextDocument { get; } = new TextDocumentObject();
    }

    public class DeviceInfo : IDeviceInfo
    {
        public string Name { get; set; } = string.Empty;
    }

    public class DeviceObject : HostObject, IDeviceObject3
    {
        readonly DeviceInfo _info = new DeviceInfo();
        public IDeviceInfo DeviceInfo => _info;
        public override void Load(XElement element) => _info.Name = (string)element.Attribute("DeviceName") ?? string.Empty;
        public override void Save(XElement element) => element.SetAttributeValue("DeviceName", _info.Name);
    }

    public class ApplicationObjectImpl : HostObject, IApplicationObject
    {
        /// <summary>The device the application runs on: the nearest device above it.</summary>
        public Guid DeviceGuid => FindAncestor<IDeviceObject>()?.ObjectGuid ?? Guid.Empty;
    }

    [TypeGuid("{738BEA1E-99BB-4f04-90BB-A7A567E74E3A}")]
    public class FolderObject : HostObject, IFolderObject { }

    /// <summary>An object with a declaration text and, where it has one, an ST implementation.</summary>
    public abstract class DeclaredObject : HostObject
    {
        public object Interface { get; } = new TextVarDeclObject();
        public object Implementation { get; set; }

        public string Declaration
        {
            get { return ((ITextVarDeclObject)Interface).TextDocument.Text; }
            set { ((ITextVarDeclObject)Interface).TextDocument.Text = value; }
        }

        public override void Load(XElement element)
        {
            Declaration = Text(element, "Declaration");
            if (element.Element("Implementation") != null && Implementation == null)
                Implementation = new STImplementationObject();
            if (Implementation is ISTImplementationObject st)
                st.TextDocument.Text = Text(element, "Implementation");
        }

        /// <summary>The declaration follows the object's new name: the name after the POU keyword (and the access modifiers) is replaced.</summary>
        public override void HandleRenamed() => Declaration = s_header.Replace(Declaration, m => m.Groups[1].Value + MetaObject.Name, 1);

        static readonly System.Text.RegularExpressions.Regex s_header = new System.Text.RegularExpressions.Regex(
            @"^(\s*(?:FUNCTION_BLOCK|PROGRAM|FUNCTION|METHOD|INTERFACE)(?:\s+(?:PUBLIC|PRIVATE|PROTECTED|INTERNAL|FINAL|ABSTRACT))*\s+)\w+",
            System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);

        public override void Save(XElement element)
        {
            SetText(element, "Declaration", Declaration);
            if (Implementation is ISTImplementationObject st)
                element.Add(new XElement("Implementation", new XCData(st.TextDocument.Text)));
        }
    }

    [TypeGuid("{6F9DAC99-8DE1-4efc-8465-68AC443B7D08}")]
    public class POUObject : DeclaredObject, IPOUObject { }

    [TypeGuid("{f8a58466-d7f6-439f-bbb8-d4600e41d099}")]
    public class MethodObject : DeclaredObject, IPOUMethodObject { }

    [TypeGuid("{ffbfa93a-b94d-45fc-a329-229860183b1d}")]
    public class GVLObject : DeclaredObject, IGVLObject { }

    public class InterfaceObjectImpl : DeclaredObject, IInterfaceObject { }

    public class SymbolConfigVariable : ISymbolConfigVariable
    {
        public string Name { get; set; }
    }

    public class SymbolConfigSignature : ISymbolConfigSignature
    {
        public string Name { get; set; }
        public List<SymbolConfigVariable> VariableList { get; } = new List<SymbolConfigVariable>();
        public ISymbolConfigVariable[] Variables => VariableList.ToArray<ISymbolConfigVariable>();
    }

    /// <summary>The symbol configuration: the selected signatures (programs, GVLs) and types with their selected variables.</summary>
    public class SymbolConfigObjectImpl : HostObject, ISymbolConfigObject
    {
        public List<SymbolConfigSignature> Signatures { get; } = new List<SymbolConfigSignature>();
        public List<SymbolConfigSignature> Types { get; } = new List<SymbolConfigSignature>();
        public ISymbolConfigSignature[] SelectedSignatures => Signatures.ToArray<ISymbolConfigSignature>();
        public ISymbolConfigSignature[] SelectedTypes => Types.ToArray<ISymbolConfigSignature>();

        public override void Load(XElement element)
        {
            Load(element, "Signature", Signatures);
            Load(element, "Type", Types);
        }

        static void Load(XElement element, string stName, List<SymbolConfigSignature> list)
        {
            foreach (XElement e in element.Elements(stName))
            {
                var sig = new SymbolConfigSignature { Name = (string)e.Attribute("Name") };
                sig.VariableList.AddRange(e.Elements("Variable").Select(v => new SymbolConfigVariable { Name = (string)v.Attribute("Name") }));
                list.Add(sig);
            }
        }

        public override void Save(XElement element)
        {
            foreach (var pair in new[] { Tuple.Create("Signature", Signatures), Tuple.Create("Type", Types) })
                foreach (SymbolConfigSignature sig in pair.Item2)
                    element.Add(new XElement(pair.Item1, new XAttribute("Name", sig.Name),
                        sig.VariableList.Select(v => new XElement("Variable", new XAttribute("Name", v.Name)))));
        }
    }
}
