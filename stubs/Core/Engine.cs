// Part of the host stand-in: the engine with its projects, messages, frame and resources.
using System;
using System.Collections.Generic;
using System.Resources;
using _3S.CoDeSys.Core.Views;

namespace _3S.CoDeSys.Core
{
    public static class SystemInstances
    {
        public static IEngine3 Engine => Components.ComponentManager.Singleton.GetShared<IEngine3>();

        public static Objects.IObjectManager ObjectMgr => Components.ComponentManager.Singleton.GetShared<Objects.IObjectManager>();
    }

    public interface IEngine
    {
        IProjectManager Projects { get; }
        IResourceManager ResourceManager { get; }
        IMessageService MessageService { get; }
        IFrame Frame { get; }
    }

    public interface IEngine3 : IEngine { }

    public interface IResourceManager
    {
        string GetString(Type type, string stKey);
    }

    public interface IMessageService
    {
        void Error(string stMessage);
        void Information(string stMessage);
    }

    public interface IProjectManager
    {
        IProject PrimaryProject { get; }
        IProject[] Projects { get; }
        IProject GetProjectByHandle(int nHandle);
    }

    public interface IProject
    {
        int Handle { get; }
        string Path { get; }
        string Id { get; }
        ISVNode[] SelectedSVNodes { get; }
        Guid ActiveApplication { get; }
    }

    public interface ISVNode
    {
        int ProjectHandle { get; }
        Guid ObjectGuid { get; }
        Type ObjectType { get; }
        string Name { get; }
        ISVNode[] Children { get; }
    }

    public interface IFrame
    {
        IView ActiveView { get; }
    }

    /// <summary>The stand-in's engine: holds the open projects, the messages and the active view.</summary>
    [Components.TypeGuid("{6f1c2a9e-3b7d-4e25-9a61-0c8d4b2e7f13}")]
    public class Engine : IEngine3, IProjectManager, IResourceManager, IMessageService, IFrame
    {
        readonly List<IProject> _projects = new List<IProject>();
        readonly Dictionary<Type, ResourceManager> _resources = new Dictionary<Type, ResourceManager>();

        public List<string> Messages { get; } = new List<string>();
        public IProject PrimaryProject { get; set; }
        public IView ActiveView { get; set; }

        public IProjectManager Projects => this;
        public IResourceManager ResourceManager => this;
        public IMessageService MessageService => this;
        public IFrame Frame => this;

        public void AddProject(IProject project, bool bPrimary)
        {
            _projects.Add(project);
            if (bPrimary)
                PrimaryProject = project;
        }

        public void CloseProject(IProject project)
        {
            _projects.Remove(project);
            if (PrimaryProject == project)
                PrimaryProject = null;
        }

        IProject[] IProjectManager.Projects => _projects.ToArray();

        public IProject GetProjectByHandle(int nHandle) => _projects.Find(p => p.Handle == nHandle);

        /// <summary>Reads the resources named after the type from the type's assembly.</summary>
        public string GetString(Type type, string stKey)
        {
            if (!_resources.TryGetValue(type, out ResourceManager rm))
                _resources[type] = rm = new ResourceManager(type.FullName, type.Assembly);
            return rm.GetString(stKey);
        }

        public void Error(string stMessage) => Add("Error", stMessage);
        public void Information(string stMessage) => Add("Information", stMessage);

        void Add(string stKind, string stMessage)
        {
            string st = stKind + ": " + stMessage;
            Messages.Add(st);
            Console.WriteLine(st);
        }
    }
}

namespace _3S.CoDeSys.Core.Views
{
    public interface IView { }

    /// <summary>The project navigator, the view that has the focus while the user works in the project tree.</summary>
    public class NavigatorControl : IView { }
}
