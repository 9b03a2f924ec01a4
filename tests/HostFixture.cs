using System;
using System.IO;
using _3S.CoDeSys.Core;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Boots the stand-in with the plug-in and opens a fresh copy of the sample project.</summary>
    static class HostFixture
    {
        public static PluginHost OpenSample()
        {
            PluginHost host = PluginHost.Boot();
            string stPath = Path.Combine(Path.GetTempPath(), "sample-" + Guid.NewGuid().ToString("N") + ".project.xml");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sample.project.xml"), stPath);
            host.Open(stPath);
            host.Engine.Messages.Clear();
            return host;
        }
    }
}
