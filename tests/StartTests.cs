/*
 * Tests that open a sample project through the host fixture, find the plug-in's three commands by
 * their two-part names, and check how the menu and the commands' names, enabled and visible states
 * change with the selection. A second test runs the export command with a bad argument and checks
 * the reported error. It then saves the project, reopens it and compares the tree before and
 * after.
 */
using System.Linq;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.Core.Objects;
using Xunit;

namespace Tests
{
    /// <summary>The plug-in's commands as the menu shows them for the selection.</summary>
    public class StartTests
    {
        [Fact]
        public void MenuShowsTheCommandsForTheSelection()
        {
            var host = HostFixture.OpenSample();
            IStandardCommand create = host.Find(new[] { "MTP_Service", "createMTPService" });
            IStandardCommand export = host.Find(new[] { "visuToMTP", "createMTP" });
            IStandardCommand import = host.Find(new[] { "visuFromMTP", "parseMTP" });
            // A count of exactly three means no command other than the three found above is
            // registered.
            Assert.Equal(3, host.Commands.Count);

            // Nothing selected: all three are listed, the create command under its create name.
            var menu = host.Menu().ToList();
            Assert.Equal(3, menu.Count);
            Assert.Contains(menu, l => l.Contains("Create new MTP Service (MTP_Service createMTPService)"));
            Assert.Contains(menu, l => l.Contains("(visuFromMTP parseMTP)"));
            Assert.Contains(menu, l => l.Contains("(visuToMTP createMTP)"));
            Assert.DoesNotContain(host.Engine.Messages, m => m.StartsWith("Error:"));

            // With the application selected, create is enabled and visible, export is enabled but
            // hidden, import is disabled, and every menu line carries the "[MTP] " prefix.
            host.Select("Device.Application");
            Assert.Equal("Create new MTP Service", create.Name);
            Assert.True(create.Enabled && create.IsVisible(true));
            Assert.True(export.Enabled);
            Assert.False(export.IsVisible(true));
            Assert.False(import.Enabled);
            Assert.All(host.Menu(), line => Assert.StartsWith("[MTP] ", line));

            host.Select("Device.Application.PLC_PRG");
            // The same command object reports a different name once a program under the
            // application is selected, so Name has to be read after each Select.
            Assert.Equal("Edit Selected MTP Service", create.Name);

            // Under the visualization manager the visibility is reversed: export is shown, and
            // create is neither enabled nor visible.
            host.Select("Device.Application.Visualization Manager");
            Assert.True(export.IsVisible(true));
            Assert.False(create.Enabled || create.IsVisible(true));
        }

        [Fact]
        public void ABatchErrorIsReportedAndTheProjectFileRoundTrips()
        {
            var host = HostFixture.OpenSample();
            // Run returns false for an argument without a GUID, and the failure is read from the
            // engine's messages, where it starts with "Error:".
            Assert.False(host.Run(host.Find(new[] { "visuToMTP", "createMTP" }), new[] { "no guid" }));
            Assert.Contains(host.Engine.Messages, m => m.StartsWith("Error:") && m.Contains("GUID"));

            host.Save();
            // Each node becomes a "name|type" string in Descendants order, so the comparison after
            // reopening catches renamed, retyped, missing or reordered nodes.
            var before = host.Project.Root.Descendants().Select(n => n.Name + "|" + n.ObjectType.Name).ToList();
            host.Open(host.Project.Path);
            Assert.Equal(before, host.Project.Root.Descendants().Select(n => n.Name + "|" + n.ObjectType.Name));
        }
    }
}
