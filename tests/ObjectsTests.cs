using System;
using System.Drawing;
using System.IO;
using System.Linq;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.VisualObject;
using BravoVex.MTPManager;
using BravoVex.MTPManagerEditor;
using Xunit;

namespace Tests
{
    /// <summary>The test visualization command and the MTP manager, display and configuration objects.</summary>
    public class ObjectsTests
    {
        static ProjectNode Node(Example.PluginHost host, string stName) => host.Project.FindByDottedName(stName);

        [Fact]
        public void TestVisualizationCommandCreatesTheThreeToolkitFrames()
        {
            var host = HostFixture.OpenSample();
            host.Select("Device.Application.Visualization Manager");
            Assert.True(host.Run(host.Find(new[] { "visuFromMTP", "parseMTP" }), null));

            var visu = (IVisualObject)Node(host, "Device.Application.Visualization").Object;
            var frames = visu.VisualElemList.Cast<VisualElemImpl>().ToList();
            // Three frames are expected in this order. Single throws unless frames[2] contains
            // exactly one visualization, which must sit at X 10, Y 410 with a size of 150 by 150.
            Assert.Equal(new[] { "TestFrame", "TestFrame2", "TestFrame3" }, frames.Select(f => f.InstanceName));
            Assert.Equal("ZalleviaPAToolkit.hHeatExchanger", frames[2].Frame.ContainedVisualizations.Single());
            Assert.Equal(new Rectangle(10, 410, 150, 150), frames[2].Rect);
            Assert.Equal("TagName", frames[0].Frame.References[0].ParameterList.Nodes.Single(p => p.Name == "TagName").Value);

            // Given an argument array instead of null, the same command must return false and log
            // a message starting with "Error:".
            Assert.False(host.Run(host.Find(new[] { "visuFromMTP", "parseMTP" }), new[] { "0b0e8a50-0d51-4c3a-9a3e-1f2b3c4d5e03" }));
            Assert.Contains(host.Engine.Messages, m => m.StartsWith("Error:"));
        }

        [Fact]
        public void ManagerGoesOnceBelowAnApplicationAndTakesOnlyDisplays()
        {
            var host = HostFixture.OpenSample();
            ProjectNode app = Node(host, "Device.Application"), manager = Node(host, "Device.Application.MTP Manager");
            // A second manager in the application, a manager under Device, a folder inside the
            // manager and a display outside it each throw InvalidOperationException. A
            // whitespace-only name throws ArgumentException instead.
            Assert.Throws<InvalidOperationException>(() => app.AddNode(Guid.Empty, new MTPManagerObject(), "Second", -1));
            Assert.Throws<InvalidOperationException>(() => Node(host, "Device").AddNode(Guid.Empty, new MTPManagerObject(), "Manager", -1));
            Assert.Throws<InvalidOperationException>(() => manager.AddNode(Guid.Empty, new FolderObject(), "Folder", -1));
            Assert.Throws<InvalidOperationException>(() => app.AddNode(Guid.Empty, new DisplayObject(), "Display", -1));
            Assert.Throws<ArgumentException>(() => manager.AddNode(Guid.Empty, new DisplayObject(), "  ", -1));
            Assert.NotNull(manager.AddNode(Guid.Empty, new DisplayObject(), "Display2", -1));
        }

        [Fact]
        public void DisplaySizeReachesTheTargetVisualizationOnlyWhenActivated()
        {
            var host = HostFixture.OpenSample();
            var display = (DisplayObject)Node(host, "Device.Application.MTP Manager.Display").Object;
            var target = (ITargetVisualizationObject)Node(host, "Device.Application.Visualization Manager.TargetVisu").Object;

            display.SetDataMaskSize(640, 480, host.Project.Handle);
            // While the display is not activated, the size is only stored (WidthDataMask 640) and
            // the target keeps 1024 by 768. Activating pushes the stored 640 by 480, and later
            // calls go straight through.
            Assert.Equal(new Size(1024, 768), target.ViewSettings.ClientSize);
            Assert.Equal(640, display.WidthDataMask);

            display.Activated = true;
            Assert.Equal(new Size(640, 480), target.ViewSettings.ClientSize);
            display.SetDataMaskSize(320, 240, host.Project.Handle);
            Assert.Equal(new Size(320, 240), target.ViewSettings.ClientSize);
        }

        [Fact]
        public void ConfigurationAnswersItsVisualizationName()
        {
            var host = HostFixture.OpenSample();
            var config = (MTPConfiguration)Node(host, "Device.Application.MainVisu").Properties.Single();
            // The name comes from the node that carries the configuration as its one property; a
            // configuration created with new and attached to no node throws.
            Assert.Equal("MainVisu", config.GetVisualizationName());
            Assert.Throws<InvalidOperationException>(() => new MTPConfiguration().GetVisualizationName());
        }

        [Fact]
        public void ProjectFileRoundTripsTheObjectsAndLeavesOutARefusedOne()
        {
            var host = HostFixture.OpenSample();
            var display = (DisplayObject)Node(host, "Device.Application.MTP Manager.Display").Object;
            display.Activated = true;
            ((MTPManagerObject)Node(host, "Device.Application.MTP Manager").Object).VisuPropertyChanged = true;
            ((MTPConfiguration)Node(host, "Device.Application.MainVisu").Properties.Single()).Id = 7;
            host.Save();
            // This inserts a second manager as the last child of the object indented four spaces,
            // Application, so loading must refuse it. If the saved indentation or "\n" line ends
            // differ, Replace changes nothing and only the message check fails.
            File.WriteAllText(host.Project.Path, File.ReadAllText(host.Project.Path).Replace("</Object>\n    </Object>\n  </Object>\n</Project>",
                "</Object>\n      <Object Type=\"BravoVex.MTPManager.MTPManagerObject\" Name=\"Second\" />\n    </Object>\n  </Object>\n</Project>"));

            host.Open(host.Project.Path);
            Assert.True(((DisplayObject)Node(host, "Device.Application.MTP Manager.Display").Object).Activated);
            // This test never sets 800; the value checks a width carried through save and load.
            Assert.Equal(800, ((DisplayObject)Node(host, "Device.Application.MTP Manager.Display").Object).WidthDataMask);
            Assert.True(((MTPManagerObject)Node(host, "Device.Application.MTP Manager").Object).VisuPropertyChanged);
            Assert.Equal(7, ((MTPConfiguration)Node(host, "Device.Application.MainVisu").Properties.Single()).Id);
            Assert.Null(Node(host, "Device.Application.Second"));
            Assert.Contains(host.Engine.Messages, m => m.Contains("Second"));
        }
    }
}
