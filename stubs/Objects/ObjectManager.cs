// Part of the host stand-in: the object manager with the projects and their object trees.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.Core.Objects
{
    /// <summary>An open project: its file, its object tree and its selection.</summary>
    public class Project : IProject, IStructuredView
    {
        internal readonly Dictionary<Guid, ProjectNode> Nodes = new Dictionary<Guid, ProjectNode>();

        public Project(int nHandle, string stPath)
        {
            Handle = nHandle;
            Path = stPath;
            Root = new ProjectNode(this, Guid.Empty, null, null);
        }

        public int Handle { get; }
        public string Path { get; set; }
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public string Profile { get; set; } = "HostStandIn";
        public ProjectNode Root { get; }
        public ISVNode[] SelectedSVNodes { get; set; } = new ISVNode[0];

        /// <summary>The application set active, else the first application of the tree.</summary>
        public Guid ActiveApplication
        {
            get
            {
                if (_activeApplication != Guid.Empty)
                    return _activeApplication;
                var app = Nodes.Values.FirstOrDefault(n => n.Object is ApplicationObject.IApplicationObject);
                return app == null ? Guid.Empty : app.ObjectGuid;
            }
            set { _activeApplication = value; }
        }
        Guid _activeApplication;

        public ProjectNode GetNode(Guid objectGuid)
        {
            if (!Nodes.TryGetValue(objectGuid, out ProjectNode node))
                throw new ArgumentException("The project holds no object " + objectGuid);
            return node;
        }

        ISVNode IStructuredView.GetNode(Guid objectGuid) => Nodes.TryGetValue(objectGuid, out ProjectNode node) ? node : null;

        /// <summary>The node of a dotted name such as "Device.Application.POU", or null.</summary>
        public ProjectNode FindByDottedName(string stDottedName)
        {
            ProjectNode node = Root;
            foreach (string stName in stDottedName.Split('.'))
            {
                node = node.ChildNodes.FirstOrDefault(n => string.Equals(n.Name, stName, StringComparison.OrdinalIgnoreCase));
                if (node == null)
                    return null;
            }
            return node;
        }

        public void Select(params ProjectNode[] nodes) => SelectedSVNodes = nodes;
    }

    /// <summary>
    /// One object in the tree: its meta object, its node in the project structure and in the structured view.
    /// The root node (Guid.Empty, no object) stands for the project itself.
    /// </summary>
    public class ProjectNode : IMetaObject, IPSNode, ISVNode
    {
        internal readonly List<ProjectNode> ChildNodes = new List<ProjectNode>();

        internal ProjectNode(Project project, Guid objectGuid, ProjectNode parent, IObject obj)
        {
            Project = project;
            ObjectGuid = objectGuid;
            Parent = parent;
            Object = obj;
        }

        public Project Project { get; }
        public ProjectNode Parent { get; private set; }
        public int ProjectHandle => Project.Handle;
        public Guid ObjectGuid { get; }
        public Guid ParentObjectGuid => Parent == null ? Guid.Empty : Parent.ObjectGuid;
        public string Name { get; internal set; }
        public Type ObjectType => Object?.GetType();
        public Guid[] SubObjectGuids => ChildNodes.Select(n => n.ObjectGuid).ToArray();
        public IObject Object { get; }
        public bool IsToModify { get; internal set; }
        public bool ExcludedFromBuild { get; set; }

        /// <summary>Data that the plug-in attaches to the object (such as per-visualization settings).</summary>
        public List<GenericObject2> Properties { get; } = new List<GenericObject2>();

        public bool IsFolder => Object is IFolderObject;
        public IPSNode ParentNode => Parent;
        public IPSNode[] GetNodes() => ChildNodes.ToArray<IPSNode>();
        public ISVNode[] Children => ChildNodes.ToArray<ISVNode>();
        public string GetName(bool bWithNamespace) => Name;

        /// <summary>Inserts an object below this one, as the host does: the object and its parent must accept each other.</summary>
        public IPSNode AddNode(Guid objectGuid, IObject obj, string stName, int nIndex)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (!obj.CheckName(stName))
                throw new ArgumentException("Invalid object name '" + stName + "'");
            if (!obj.AcceptsParentObject(Object) || (Object != null && !Object.AcceptsChildObject(obj.GetType())))
                throw new InvalidOperationException("'" + stName + "' (" + obj.GetType().Name + ") cannot be inserted below '" + (Name ?? "the project") + "'");
            if (ChildNodes.Any(n => string.Equals(n.Name, stName, StringComparison.OrdinalIgnoreCase)))
                throw new InvalidOperationException("An object named '" + stName + "' already exists below '" + (Name ?? "the project") + "'");
            if (objectGuid == Guid.Empty)
                objectGuid = Guid.NewGuid();
            if (Project.Nodes.ContainsKey(objectGuid))
                throw new InvalidOperationException("An object with the guid " + objectGuid + " already exists");

            var node = new ProjectNode(Project, objectGuid, this, obj) { Name = stName };
            if (nIndex < 0 || nIndex > ChildNodes.Count)
                ChildNodes.Add(node);
            else
                ChildNodes.Insert(nIndex, node);
            Project.Nodes[objectGuid] = node;
            obj.MetaObject = node;
            return node;
        }

        public IPSNode FindNode(Guid objectGuid, bool bRecursive)
        {
            if (objectGuid == ObjectGuid)
                return this;
            foreach (ProjectNode child in ChildNodes)
            {
                if (child.ObjectGuid == objectGuid)
                    return child;
                IPSNode found = bRecursive ? child.FindNode(objectGuid, true) : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Every node below this one, not this node itself.</summary>
        public IEnumerable<ProjectNode> Descendants()
        {
            foreach (ProjectNode child in ChildNodes)
            {
                yield return child;
                foreach (ProjectNode n in child.Descendants())
                    yield return n;
            }
        }

        public override string ToString() => Name;
    }

    /// <summary>The stand-in's object manager: every project the engine opens, with its tree.</summary>
    [TypeGuid("{3d3b6c52-8a0e-4f8f-b2a4-5c1e9a7d2f61}")]
    public class ObjectManager : IObjectManager18
    {
        readonly Dictionary<int, Project> _projects = new Dictionary<int, Project>();
        int _nNextHandle = 1;

        public Project CreateProject(string stPath)
        {
            var project = new Project(_nNextHandle++, stPath);
            _projects[project.Handle] = project;
            return project;
        }

        public void CloseProject(Project project) => _projects.Remove(project.Handle);

        public Project GetProject(int nProjectHandle)
        {
            if (!_projects.TryGetValue(nProjectHandle, out Project project))
                throw new ArgumentException("No project with the handle " + nProjectHandle);
            return project;
        }

        ProjectNode Node(int nProjectHandle, Guid objectGuid) => GetProject(nProjectHandle).GetNode(objectGuid);

        public IMetaObject GetObjectToRead(int nProjectHandle, Guid objectGuid) => Node(nProjectHandle, objectGuid);

        public IMetaObject GetObjectToModify(int nProjectHandle, Guid objectGuid)
        {
            ProjectNode node = Node(nProjectHandle, objectGuid);
            node.IsToModify = true;
            return node;
        }

        public IMetaObject GetObjectToModify(IMetaObject metaObject) => GetObjectToModify(metaObject.ProjectHandle, metaObject.ObjectGuid);

        /// <summary>
        /// bCommit and tag are ignored in this stub, and only the modify flag is cleared; the
        /// host's SetObject stores the modified object back into the project.
        /// </summary>
        public void SetObject(IMetaObject metaObject, bool bCommit, object tag) => ((ProjectNode)metaObject).IsToModify = false;

        public IMetaObjectStub GetMetaObjectStub(int nProjectHandle, Guid objectGuid) => Node(nProjectHandle, objectGuid);

        public bool ExistsObject(int nProjectHandle, Guid objectGuid) => GetProject(nProjectHandle).Nodes.ContainsKey(objectGuid);

        public Guid[] GetAllObjects(int nProjectHandle) => GetProject(nProjectHandle).Root.Descendants().Select(n => n.ObjectGuid).ToArray();

        public IPSNode GetProjectStructure(int nProjectHandle) => GetProject(nProjectHandle).Root;

        public IStructuredView GetStructuredView(int nProjectHandle, Guid viewGuid) => GetProject(nProjectHandle);

        public string GetDottedFullName(int nProjectHandle, Guid objectGuid)
        {
            var names = new List<string>();
            for (ProjectNode node = Node(nProjectHandle, objectGuid); node != null && node.Parent != null; node = node.Parent)
                names.Insert(0, node.Name);
            return string.Join(".", names);
        }

        /// <summary>
        /// The name unchanged when no object in the parent's naming scope has it, else the first free "name_N".
        /// A folder opens no scope: the scope is the nearest object above that is no folder, with everything
        /// below it reached through folders.
        /// </summary>
        public string GetUniqueName(int nProjectHandle, Guid parentGuid, Guid objectTypeGuid, string stName, out Guid existingGuid)
        {
            ProjectNode parent = parentGuid == Guid.Empty ? GetProject(nProjectHandle).Root : Node(nProjectHandle, parentGuid);
            while (parent.IsFolder && parent.Parent != null)
                parent = parent.Parent;
            Func<ProjectNode, IEnumerable<ProjectNode>> scope = null;
            scope = node => node.ChildNodes.SelectMany(n => n.IsFolder ? new[] { n }.Concat(scope(n)) : new[] { n });
            Func<string, ProjectNode> find = st => scope(parent).FirstOrDefault(n => string.Equals(n.Name, st, StringComparison.OrdinalIgnoreCase));
            ProjectNode existing = find(stName);
            existingGuid = existing == null ? Guid.Empty : existing.ObjectGuid;
            if (existing == null)
                return stName;
            int n = 1;
            while (find(stName + "_" + n) != null)
                n++;
            return stName + "_" + n;
        }

        public void RenameObject(int nProjectHandle, Guid objectGuid, string stNewName)
        {
            ProjectNode node = Node(nProjectHandle, objectGuid);
            if (!node.Object.CheckName(stNewName))
                throw new ArgumentException("Invalid object name '" + stNewName + "'");
            if (node.Parent.ChildNodes.Any(n => n != node && string.Equals(n.Name, stNewName, StringComparison.OrdinalIgnoreCase)))
                throw new InvalidOperationException("An object named '" + stNewName + "' already exists");
            node.Name = stNewName;
            node.Object.HandleRenamed();
        }

        public void GetProfile(int nProjectHandle, out Profile profile, out string stVersion)
        {
            Project project = GetProject(nProjectHandle);
            profile = new Profile { Name = project.Profile };
            stVersion = project.Profile;
        }
    }
}
