// Part of the host stand-in: visualizations, their elements and frames, the visualization manager and search, the element creators.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.TextDocument;
using _3S.CoDeSys.VisualElem;
using _3S.CoDeSys.VisualObject;

namespace _3S.CoDeSys.Core.Objects
{
    [TypeGuid("{4D3FDB8F-AB50-4c35-9D3A-D4BB9BB9A628}")]
    public class VisualManagerObject : HostObject, IVisualManagerObject { }

    public class ViewSettings : IViewSettings
    {
        public Size ClientSize { get; set; }
    }

    /// <summary>The target visualization settings: the client size of the screen.</summary>
    public class TargetVisualizationObject : HostObject, ITargetVisualizationObject
    {
        readonly ViewSettings _settings = new ViewSettings();
        public IViewSettings ViewSettings => _settings;

        public override void Load(XElement element) => _settings.ClientSize = new Size((int?)element.Attribute("Width") ?? 0, (int?)element.Attribute("Height") ?? 0);

        public override void Save(XElement element)
        {
            element.SetAttributeValue("Width", _settings.ClientSize.Width);
            element.SetAttributeValue("Height", _settings.ClientSize.Height);
        }
    }

    /// <summary>A visualization: its size, its interface text and its elements.</summary>
    [TypeGuid("{F18BEC89-9FEF-401D-9953-2F11739A6808}")]
    public class VisualObjectImpl : HostObject, IVisualObject
    {
        readonly TextDocumentObject _interface = new TextDocumentObject();
        public Size Size { get; set; }
        public ITextDocument Interface => _interface;
        public IList VisualElemList { get; } = new ArrayList();

        public override void Load(XElement element)
        {
            Size = new Size((int?)element.Attribute("Width") ?? 0, (int?)element.Attribute("Height") ?? 0);
            _interface.Text = Text(element, "Interface");
            foreach (XElement e in element.Elements("Element"))
                VisualElemList.Add(VisualElemImpl.Load(e));
        }

        public override void Save(XElement element)
        {
            element.SetAttributeValue("Width", Size.Width);
            element.SetAttributeValue("Height", Size.Height);
            SetText(element, "Interface", _interface.Text);
            foreach (VisualElemImpl elem in VisualElemList)
                element.Add(elem.Save());
        }
    }

    public class VisualElemMember : IVisualElemMember
    {
        public object Value { get; set; }
    }

    /// <summary>A parameter of a frame's visualization: its name and value.</summary>
    public class BasicTypeNode : IBasicTypeNode
    {
        public string Name { get; set; }
        public string CompletePath => Name;
        public object Value { get; set; }
        public IAttributes Attributes => null;
        public IEnumerator GetEnumerator() => Enumerable.Empty<ITypeNode>().GetEnumerator();
    }

    public class VisualFrameReferenceParameters : IVisualFrameReferenceParameters2
    {
        public List<BasicTypeNode> Nodes { get; } = new List<BasicTypeNode>();
        public IEnumerable VisualizationNode => Nodes;
    }

    public class VisualFrameReference : IVisualFrameReference
    {
        public string Visualization { get; set; }
        public VisualFrameReferenceParameters ParameterList { get; } = new VisualFrameReferenceParameters();
        public object Parameters => ParameterList;
    }

    /// <summary>A frame's contained visualizations, each with its parameters.</summary>
    public class VisualFrameInfo : IVisualFrameInfo4
    {
        public List<VisualFrameReference> References { get; } = new List<VisualFrameReference>();
        public string[] ContainedVisualizations => References.Select(r => r.Visualization).ToArray();
        public IVisualFrameReference[] ReferencedVisualizations => References.ToArray<IVisualFrameReference>();
    }

    /// <summary>A visual element: its kind, instance name, id, rectangle, named members, nested elements and frame information.</summary>
    public class VisualElemImpl : IVisualElem12
    {
        public string ElementName { get; set; }
        public string InstanceName { get; set; }
        public int Id { get; set; }
        public Rectangle Rect { get; set; }
        public Dictionary<string, object> Members { get; } = new Dictionary<string, object>();
        public List<VisualElemImpl> Nested { get; } = new List<VisualElemImpl>();
        public VisualFrameInfo Frame { get; set; }

        public IVisualFrameInfo FrameInformation => Frame;
        public IVisualElem[] NestedElements => Nested.Count == 0 ? null : Nested.ToArray<IVisualElem>();
        public void GetRect(ref Rectangle rect, bool bAbsolute, bool bWithBorder) => rect = Rect;
        public void SetRect(int nX, int nY, int nWidth, int nHeight) => Rect = new Rectangle(nX, nY, nWidth, nHeight);

        public IVisualElemMember GetVisualElemMember(string stName, bool bRecursive, object context) =>
            Members.TryGetValue(stName, out object value) ? new VisualElemMember { Value = value } : null;

        public static VisualElemImpl Load(XElement e)
        {
            var elem = new VisualElemImpl
            {
                ElementName = (string)e.Attribute("Name"),
                InstanceName = (string)e.Attribute("Instance"),
                Id = (int?)e.Attribute("Id") ?? 0,
                Rect = new Rectangle((int?)e.Attribute("X") ?? 0, (int?)e.Attribute("Y") ?? 0, (int?)e.Attribute("Width") ?? 0, (int?)e.Attribute("Height") ?? 0),
            };
            foreach (XElement m in e.Elements("Member"))
            {
                string stValue = (string)m.Attribute("Value");
                elem.Members[(string)m.Attribute("Name")] = int.TryParse(stValue, out int n) ? n : stValue;
            }
            XElement frame = e.Element("Frame");
            if (frame != null)
            {
                elem.Frame = new VisualFrameInfo();
                foreach (XElement v in frame.Elements("Visualization"))
                {
                    var reference = new VisualFrameReference { Visualization = (string)v.Attribute("Name") };
                    reference.ParameterList.Nodes.AddRange(v.Elements("Parameter").Select(p => new BasicTypeNode { Name = (string)p.Attribute("Name"), Value = (string)p.Attribute("Value") }));
                    elem.Frame.References.Add(reference);
                }
            }
            elem.Nested.AddRange(e.Elements("Element").Select(Load));
            return elem;
        }

        public XElement Save()
        {
            var e = new XElement("Element", new XAttribute("Name", ElementName ?? ""), new XAttribute("Instance", InstanceName ?? ""), new XAttribute("Id", Id),
                new XAttribute("X", Rect.X), new XAttribute("Y", Rect.Y), new XAttribute("Width", Rect.Width), new XAttribute("Height", Rect.Height));
            foreach (var kv in Members)
                e.Add(new XElement("Member", new XAttribute("Name", kv.Key), new XAttribute("Value", kv.Value)));
            if (Frame != null)
                e.Add(new XElement("Frame", Frame.References.Select(r => new XElement("Visualization", new XAttribute("Name", r.Visualization),
                    r.ParameterList.Nodes.Select(p => new XElement("Parameter", new XAttribute("Name", p.Name), new XAttribute("Value", p.Value ?? "")))))));
            foreach (VisualElemImpl nested in Nested)
                e.Add(nested.Save());
            return e;
        }
    }

    /// <summary>Collects a frame's contained visualizations and their parameters, then creates the frame element with them.</summary>
    public class FrameCreator : IFrameCreator
    {
        readonly VisualFrameInfo _frame = new VisualFrameInfo();

        public IVisualElem CreateVisualElement(string stName) => new VisualElemImpl { ElementName = "Frame", InstanceName = stName, Frame = _frame };

        public void SetContainedVisualizations(string[] visualizations, int nProjectHandle, Guid applicationGuid)
        {
            _frame.References.Clear();
            _frame.References.AddRange(visualizations.Select(v => new VisualFrameReference { Visualization = v }));
        }

        public void SetVisualizationParameter(string stVisualization, string stParameter, string stValue)
        {
            VisualFrameReference reference = _frame.References.First(r => r.Visualization == stVisualization);
            reference.ParameterList.Nodes.RemoveAll(p => p.Name == stParameter);
            reference.ParameterList.Nodes.Add(new BasicTypeNode { Name = stParameter, Value = stValue });
        }
    }

    [TypeGuid("{c089b9cc-f170-4570-8ec0-f6acf1116d4c}")]
    public class VisualElemCreatorFactory : IVisualElemCreatorFactory
    {
        /// <summary>The creator of an element type; the stand-in knows the frame ("VisuFbFrame").</summary>
        public object CreateInstance(string stElementType) => stElementType == "VisuFbFrame" ? new FrameCreator() : null;
    }

    /// <summary>Finds a visualization by its name, possibly qualified by a library or folder ("Lib.Visu").</summary>
    [TypeGuid("{E45135BE-7B83-4d53-99D7-9685403410C6}")]
    public class VisualObjectSearchAlgorithms : IVisualObjectSearchAlgorithms2
    {
        public bool FindVisualization(string stVisualization, int nProjectHandle, Guid applicationGuid, out int nProjectHandleFound, out Guid visualizationGuid)
        {
            var objectMgr = ComponentManager.Singleton.GetShared<ObjectManager>();
            Project project = objectMgr.GetProject(nProjectHandle);
            var visus = project.Root.Descendants().Where(n => n.Object is IVisualObject).ToList();
            string stLast = stVisualization.Split('.').Last();
            ProjectNode found = visus.FirstOrDefault(n => string.Equals(n.Name, stVisualization, StringComparison.OrdinalIgnoreCase))
                ?? visus.FirstOrDefault(n => objectMgr.GetDottedFullName(nProjectHandle, n.ObjectGuid).EndsWith("." + stVisualization, StringComparison.OrdinalIgnoreCase))
                ?? visus.FirstOrDefault(n => string.Equals(n.Name, stLast, StringComparison.OrdinalIgnoreCase));
            nProjectHandleFound = nProjectHandle;
            visualizationGuid = found?.ObjectGuid ?? Guid.Empty;
            return found != null;
        }
    }
}
