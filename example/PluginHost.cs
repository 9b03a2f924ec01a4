using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Views;

namespace Example
{
    /// <summary>
    /// The host's part: boots the stand-in, loads the plug-in and registers its types and commands by
    /// reflection, opens a project file, and runs the commands as the menu or a batch call would.
    /// </summary>
    public class PluginHost
    {
        static PluginHost s_host;

        public Assembly Plugin { get; private set; }
        public List<IStandardCommand> Commands { get; } = new List<IStandardCommand>();
        public Engine Engine => (Engine)SystemInstances.Engine;
        public ObjectManager ObjectMgr => ComponentManager.Singleton.GetShared<ObjectManager>();
        public Project Project { get; private set; }

        /// <summary>Boots once per process and loads the plug-in beside this program.</summary>
        public static PluginHost Boot()
        {
            if (s_host != null)
                return s_host;
            var host = new PluginHost();
            host.Plugin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BravoVex.dll"));
            ComponentManager.Singleton.RegisterAssembly(host.Plugin);
            foreach (Type t in host.Plugin.GetTypes().Where(t => typeof(IStandardCommand).IsAssignableFrom(t) && !t.IsAbstract))
                host.Commands.Add((IStandardCommand)Activator.CreateInstance(t));
            // The plug-in's access point injects its services on first use.
            host.Plugin.GetType("BravoVex.APEnvironment").GetProperty("Engine").GetValue(null);
            return s_host = host;
        }

        /// <summary>Opens the project file as the primary project (the one open before is closed).</summary>
        public Project Open(string stPath)
        {
            if (Project != null)
            {
                Engine.CloseProject(Project);
                ObjectMgr.CloseProject(Project);
            }
            Project = ProjectFile.Load(stPath);
            Engine.AddProject(Project, true);
            Engine.ActiveView = new NavigatorControl();
            return Project;
        }

        /// <summary>Selects the node of the dotted name in the navigator.</summary>
        public ProjectNode Select(string stDottedName)
        {
            ProjectNode node = Project.FindByDottedName(stDottedName) ?? throw new ArgumentException("No object '" + stDottedName + "' in the project");
            Project.Select(node);
            return node;
        }

        public void Save() => ProjectFile.Save(Project, Project.Path);

        /// <summary>The commands as the menu shows them, one line each.</summary>
        public IEnumerable<string> Menu()
        {
            foreach (IStandardCommand command in Commands)
            {
                var category = (ICommandCategory)ComponentManager.Singleton.CreateInstance(command.Category);
                string stLine;
                try
                {
                    stLine = string.Format("[{0}] {1} ({2}): {3} | enabled: {4}, in context menu: {5}",
                        category?.Text, command.Name, string.Join(" ", command.BatchCommand), command.Description.Replace("\n", " "), command.Enabled, command.IsVisible(true));
                }
                catch (Exception ex)
                {
                    // A command that fails for the selection is reported as the host reports an error; the others are still listed.
                    Engine.MessageService.Error(string.Join(" ", command.BatchCommand) + ": " + ex.Message);
                    continue;
                }
                yield return stLine;
            }
        }

        public IStandardCommand Find(IEnumerable<string> words) =>
            Commands.FirstOrDefault(c => c.BatchCommand.SequenceEqual(words, StringComparer.OrdinalIgnoreCase));

        /// <summary>
        /// Runs the command with the arguments given, or else with those it creates for the selection,
        /// as a click in the context menu does. An error it throws is reported as the host reports one.
        /// </summary>
        public bool Run(IStandardCommand command, string[] arguments)
        {
            try
            {
                command.ExecuteBatch(arguments ?? command.CreateBatchArguments());
                return true;
            }
            catch (Exception ex)
            {
                Engine.MessageService.Error(ex.Message);
                return false;
            }
        }

        /// <summary>Keeps the message loop running while a form of the plug-in is open.</summary>
        public static void WaitForForms()
        {
            while (Application.OpenForms.Count > 0)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
