// Part of the host stand-in: the project file, plain XML holding the object tree, loaded and saved by the stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.Core.Objects
{
    public static class ProjectFile
    {
        /// <summary>The file's names of the host's own object types.</summary>
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>
        {
            { "Device", typeof(DeviceObject) },
            { "Application", typeof(ApplicationObjectImpl) },
            { "Folder", typeof(FolderObject) },
            { "POU", typeof(POUObject) },
            { "Method", typeof(MethodObject) },
            { "Action", typeof(ActionObject) },
            { "GVL", typeof(GVLObject) },
            { "Interface", typeof(InterfaceObjectImpl) },
            { "SymbolConfiguration", typeof(SymbolConfigObjectImpl) },
            { "VisualizationManager", typeof(VisualManagerObject) },
            { "TargetVisualization", typeof(TargetVisualizationObject) },
            { "Visualization", typeof(VisualObjectImpl) },
        };

        static ObjectManager ObjectMgr => ComponentManager.Singleton.GetShared<ObjectManager>();

        /// <summary>Opens the file as a new project; each object is inserted as the host inserts it, and one it refuses is reported and left out.</summary>
        public static Project Load(string stPath)
        {
            XElement root = XDocument.Load(stPath).Root;
            Project project = ObjectMgr.CreateProject(System.IO.Path.GetFullPath(stPath));
            project.Id = (string)root.Attribute("Id") ?? project.Id;
            project.Profile = (string)root.Attribute("Profile") ?? project.Profile;
            LoadChildren(project.Root, root);
            return project;
        }

        static void LoadChildren(ProjectNode parent, XElement element)
        {
            foreach (XElement e in element.Elements("Object"))
            {
                string stType = (string)e.Attribute("Type");
                string stName = (string)e.Attribute("Name");
                Type type = s_types.TryGetValue(stType, out Type t) ? t : ComponentManager.Singleton.Types.FirstOrDefault(x => x.FullName == stType);
                if (type == null)
                {
                    SystemInstances.Engine.MessageService.Error("Project file: unknown object type '" + stType + "' of '" + stName + "'");
                    continue;
                }
                var obj = (IObject)Activator.CreateInstance(type, true);
                (obj as IStoredObject)?.Load(e);
                LoadFields(obj, e);
                ProjectNode node;
                try
                {
                    Guid guid = e.Attribute("Guid") == null ? Guid.NewGuid() : new Guid((string)e.Attribute("Guid"));
                    node = (ProjectNode)parent.AddNode(guid, obj, stName, -1);
                }
                catch (Exception ex)
                {
                    SystemInstances.Engine.MessageService.Error("Project file: " + ex.Message);
                    continue;
                }
                node.ExcludedFromBuild = (bool?)e.Attribute("ExcludeFromBuild") ?? false;
                foreach (XElement p in e.Elements("Property"))
                {
                    Type propertyType = ComponentManager.Singleton.Types.FirstOrDefault(x => x.FullName == (string)p.Attribute("Type"));
                    if (propertyType == null)
                    {
                        SystemInstances.Engine.MessageService.Error("Project file: unknown property type '" + (string)p.Attribute("Type") + "' of '" + stName + "'");
                        continue;
                    }
                    var property = (GenericObject2)Activator.CreateInstance(propertyType, true);
                    LoadFields(property, p);
                    node.Properties.Add(property);
                }
                LoadChildren(node, e);
            }
        }

        static void LoadFields(object obj, XElement e)
        {
            if (obj is GenericObject2 generic)
                foreach (XElement field in e.Elements("Field"))
                    generic.SetSerializedValue((string)field.Attribute("Name"), field.Value);
        }

        static void SaveFields(object obj, XElement e)
        {
            if (obj is GenericObject2 generic)
                foreach (var kv in generic.GetSerializedValues())
                    e.Add(new XElement("Field", new XAttribute("Name", kv.Key), Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture)));
        }

        public static void Save(Project project, string stPath)
        {
            var root = new XElement("Project", new XAttribute("Id", project.Id), new XAttribute("Profile", project.Profile));
            SaveChildren(project.Root, root);
            new XDocument(root).Save(stPath);
        }

        static void SaveChildren(ProjectNode parent, XElement element)
        {
            foreach (ProjectNode node in parent.ChildNodes)
            {
                Type type = node.Object.GetType();
                string stType = s_types.FirstOrDefault(kv => kv.Value == type).Key ?? type.FullName;
                var e = new XElement("Object", new XAttribute("Type", stType), new XAttribute("Name", node.Name), new XAttribute("Guid", node.ObjectGuid));
                if (node.ExcludedFromBuild)
                    e.SetAttributeValue("ExcludeFromBuild", true);
                (node.Object as IStoredObject)?.Save(e);
                SaveFields(node.Object, e);
                foreach (GenericObject2 property in node.Properties)
                {
                    var p = new XElement("Property", new XAttribute("Type", property.GetType().FullName));
                    SaveFields(property, p);
                    e.Add(p);
                }
                SaveChildren(node, e);
                element.Add(e);
            }
        }
    }
}
