// Part of the host stand-in: the PLCopen XML import (function blocks with their actions, folders) and the action object it creates.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.STObject;

namespace _3S.CoDeSys.Core.Objects
{
    /// <summary>An action of a POU: its body in its language (an SFC body is kept as its PLCopen XML).</summary>
    public class ActionObject : HostObject
    {
        public string Language { get; set; } = "ST";
        public string Body { get; set; } = string.Empty;

        public override void Load(XElement element)
        {
            Language = (string)element.Attribute("Language") ?? "ST";
            Body = Text(element, "Body");
        }

        public override void Save(XElement element)
        {
            element.SetAttributeValue("Language", Language);
            SetText(element, "Body", Body);
        }
    }
}

namespace _3S.CoDeSys.PLCopenXML
{
    /// <summary>An entry of the file's project structure: an object (POU, action) or a folder, with the entries below it.</summary>
    public class PLCopenXMLImportObject : IPLCopenXMLImportObject
    {
        internal PLCopenXMLImportObject(XElement entry)
        {
            Entry = entry;
            Children = entry.Elements().Where(e => e.Name.LocalName == "Object" || e.Name.LocalName == "Folder")
                .Select(e => new PLCopenXMLImportObject(e)).ToArray<IPLCopenXMLImportObject>();
        }

        internal XElement Entry { get; }
        internal string Name => (string)Entry.Attribute("Name") ?? string.Empty;
        internal string ObjectId => (string)Entry.Attribute("ObjectId");
        internal bool IsFolder => Entry.Name.LocalName == "Folder";
        public IPLCopenXMLImportObject[] Children { get; }
    }

    /// <summary>An opened PLCopen XML document: its POUs and the top entries of its project structure.</summary>
    public class PLCopenXMLFile : IPLCopenXMLFile
    {
        internal PLCopenXMLFile(XDocument document)
        {
            Document = document;
            XElement structure = document.Descendants().FirstOrDefault(e => e.Name.LocalName == "ProjectStructure");
            Objects = structure == null ? new IPLCopenXMLImportObject[0]
                : new PLCopenXMLImportObject(structure).Children;
        }

        internal XDocument Document { get; }
        public IPLCopenXMLImportObject[] Objects { get; }

        /// <summary>The element (pou, action) whose addData names the object id, or null.</summary>
        internal XElement FindById(string stObjectId) =>
            Document.Descendants().Where(e => e.Name.LocalName == "ObjectId" && e.Value.Trim() == stObjectId)
                .Select(e => e.Ancestors().FirstOrDefault(a => a.Name.LocalName == "pou" || a.Name.LocalName == "action"))
                .FirstOrDefault(e => e != null);
    }

    /// <summary>Imports the given entries of a file below a parent object, each as one new object (its children are separate entries).</summary>
    [TypeGuid("{6a91e8fb-0a23-4085-93d7-2079acc8df8a}")]
    public class PLCopenXMLImportService : IPLCopenXMLImportService3
    {
        public IPLCopenXMLFile Open(Stream stream) => new PLCopenXMLFile(XDocument.Load(stream));

        public void Import(int nProjectHandle, Guid parentGuid, IPLCopenXMLFile file, IPLCopenXMLImportObject[] objects, bool bAskUser, bool bReplace, IPLCopenXMLImportReporter reporter)
        {
            var xmlFile = (PLCopenXMLFile)file;
            Project project = ComponentManager.Singleton.GetShared<Core.Objects.ObjectManager>().GetProject(nProjectHandle);
            ProjectNode parent = parentGuid == Guid.Empty ? project.Root : project.GetNode(parentGuid);
            foreach (PLCopenXMLImportObject entry in objects.Cast<PLCopenXMLImportObject>())
            {
                if (reporter.Aborting)
                    return;
                IObject obj = entry.IsFolder ? new FolderObject() : CreateObject(xmlFile.FindById(entry.ObjectId));
                if (obj == null)
                {
                    reporter.ReportSkipped(entry.Name);
                    continue;
                }
                Guid guid;
                if (!Guid.TryParse(entry.ObjectId, out guid) || project.Nodes.ContainsKey(guid))
                    guid = Guid.NewGuid();
                try
                {
                    reporter.ReportAdded(nProjectHandle, parent.AddNode(guid, obj, entry.Name, -1).ObjectGuid);
                }
                catch (Exception ex)
                {
                    reporter.ReportError(ex.Message);
                }
            }
        }

        /// <summary>The object a pou (a function block with its declaration and ST body) or an action element describes.</summary>
        static IObject CreateObject(XElement element)
        {
            if (element == null)
                return null;
            XElement body = element.Elements().FirstOrDefault(e => e.Name.LocalName == "body")?.Elements().FirstOrDefault();
            if (element.Name.LocalName == "action")
                return new ActionObject
                {
                    Language = body?.Name.LocalName ?? "ST",
                    Body = body == null ? string.Empty : body.Name.LocalName == "ST" ? body.Value : body.ToString(),
                };
            if ((string)element.Attribute("pouType") != "functionBlock")
                return null;
            var pou = new Core.Objects.POUObject { Declaration = Declaration((string)element.Attribute("name"), element.Elements().FirstOrDefault(e => e.Name.LocalName == "interface")) };
            if (body != null && body.Name.LocalName == "ST")
            {
                var st = new STImplementationObject();
                st.TextDocument.Text = body.Value;
                pou.Implementation = st;
            }
            return pou;
        }

        static readonly Dictionary<string, string> s_sections = new Dictionary<string, string>
        {
            { "inputVars", "VAR_INPUT" }, { "inOutVars", "VAR_IN_OUT" }, { "outputVars", "VAR_OUTPUT" }, { "localVars", "VAR" }, { "tempVars", "VAR_TEMP" },
        };

        /// <summary>The declaration text of a function block from its PLCopen interface.</summary>
        static string Declaration(string stName, XElement iface)
        {
            var sb = new StringBuilder("FUNCTION_BLOCK " + stName + "\n");
            foreach (XElement section in iface?.Elements().Where(e => s_sections.ContainsKey(e.Name.LocalName)) ?? Enumerable.Empty<XElement>())
            {
                sb.Append(s_sections[section.Name.LocalName]).Append((string)section.Attribute("constant") == "true" ? " CONSTANT\n" : "\n");
                foreach (XElement variable in section.Elements().Where(e => e.Name.LocalName == "variable"))
                {
                    XElement initial = variable.Descendants().FirstOrDefault(e => e.Name.LocalName == "simpleValue");
                    sb.Append("    ").Append((string)variable.Attribute("name")).Append(" : ")
                        .Append(TypeText(variable.Elements().First(e => e.Name.LocalName == "type").Elements().First()))
                        .Append(initial == null ? "" : " := " + (string)initial.Attribute("value")).Append(";\n");
                }
                sb.Append("END_VAR\n");
            }
            return sb.ToString();
        }

        static string TypeText(XElement type)
        {
            XElement baseType = type.Elements().FirstOrDefault(e => e.Name.LocalName == "baseType")?.Elements().First();
            switch (type.Name.LocalName)
            {
                case "derived": return (string)type.Attribute("name");
                case "pointer": return "POINTER TO " + TypeText(baseType);
                case "array":
                    XElement dim = type.Elements().First(e => e.Name.LocalName == "dimension");
                    return "ARRAY[" + (string)dim.Attribute("lower") + ".." + (string)dim.Attribute("upper") + "] OF " + TypeText(baseType);
                default: return type.Name.LocalName;
            }
        }
    }
}
