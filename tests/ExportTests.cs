/*
 * Runs the visualization-to-MTP export command through a plugin host opened on a sample project,
 * then opens the written zip package and checks its Manifest.aml. RunExport starts a polling timer
 * that catches the export dialog and hands it to a callback, which reads, checks, accepts or
 * cancels it while host.Run is still blocked on the command. ExportEdited and ExportPicture
 * rewrite the sample project's XML, reopen it and export it, so tests can vary frames, blocks and
 * declarations. Assertions find CAEX elements by their Name attribute through Named and Value, and
 * read logged text from host.Engine.Messages.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.Core.Objects;
using BravoVex.MTP_Export;
using Example;
using Xunit;

namespace Tests
{
    /// <summary>The export of the visualizations to an MTP package.</summary>
    public class ExportTests
    {
        /// <summary>
        /// Every manifest lookup is qualified with this namespace; unqualified names would match no
        /// element in the manifest.
        /// </summary>
        static readonly XNamespace Caex = "http://www.dke.de/CAEX";

        /// <summary>Runs the export command; when the dialog opens, hands it to onDialog (which closes it).</summary>
        static bool RunExport(PluginHost host, string[] arguments, Action<MTPForm> onDialog)
        {
            IStandardCommand command = host.Find(new[] { "visuToMTP", "createMTP" });
            // A Windows Forms timer raises Tick from the thread's message loop, so it can fire
            // while the command's dialog is showing and Run has not yet returned.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                MTPForm form = Application.OpenForms.OfType<MTPForm>().FirstOrDefault();
                // No dialog yet: the tick does nothing and the timer tries again 50 ms later.
                if (form == null)
                    return;
                // Stopping before the callback keeps a later tick from handing the same still-open
                // form to onDialog a second time.
                timer.Stop();
                onDialog(form);
            };
            timer.Start();
            // The finally disposes the timer even when Run throws or the dialog never opens, as in
            // the batch error runs, so no tick outlives the call.
            try { return host.Run(command, arguments); }
            finally { timer.Dispose(); }
        }

        /// <summary>
        /// Single throws unless the form has exactly one CheckedListBox among its direct controls,
        /// which fails the test.
        /// </summary>
        static CheckedListBox Visualizations(MTPForm form) => form.Controls.OfType<CheckedListBox>().Single();

        /// <summary>
        /// Searches all descendants, not just children, returns the first match in document order,
        /// and throws if none has that name.
        /// </summary>
        static XElement Named(XContainer parent, string stName) =>
            parent.Descendants(Caex + "InternalElement").First(e => (string)e.Attribute("Name") == stName);

        /// <summary>
        /// Only direct Attribute children are searched; a missing attribute throws, while a missing
        /// Value child yields null.
        /// </summary>
        static string Value(XElement element, string stAttribute) =>
            (string)element.Elements(Caex + "Attribute").First(a => (string)a.Attribute("Name") == stAttribute).Element(Caex + "Value");

        [Fact]
        public void ExportWritesThePackageOfTheSampleVisualization()
        {
            var host = HostFixture.OpenSample();
            host.Select("Device.Application.Visualization Manager");
            // The default output sits beside the project file; for a project file Demo.project it
            // is Manifest_Demo_Device_Application.mtp.
            string stMtp = Path.Combine(Path.GetDirectoryName(host.Project.Path), "Manifest_" + Path.GetFileNameWithoutExtension(host.Project.Path) + "_Device_Application.mtp");
            string[] listed = null;

            // Null arguments mean an interactive run: the callback records the listed
            // visualizations, checks the first and accepts.
            Assert.True(RunExport(host, null, form =>
            {
                listed = Visualizations(form).Items.Cast<string>().ToArray();
                Visualizations(form).SetItemChecked(0, true);
                form.AcceptButton.PerformClick();
            }));

            Assert.Equal(new[] { "MainVisu" }, listed);
            Assert.Contains("Information: File written to: " + stMtp, host.Engine.Messages);
            using (ZipArchive zip = ZipFile.OpenRead(stMtp))
            {
                // Sorting ordinally makes the check independent of zip entry order; ordinal order
                // puts uppercase letters before '[' and '[' before '_'.
                Assert.Equal(new[] { "CAEX_ClassModel_V3.0.xsd", "Manifest.aml", "[Content_Types].xml", "_rels/.rels" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));
                XDocument aml = XDocument.Load(zip.GetEntry("Manifest.aml").Open());

                Assert.Equal(Path.GetFileName(stMtp), (string)aml.Root.Attribute("FileName"));
                XElement module = Named(aml, Path.GetFileNameWithoutExtension(host.Project.Path));
                Assert.Equal("http://example.org/pea-demo", Value(module, "ManufacturerURI"));

                XElement instances = Named(aml, "InstanceList");
                // Only direct children of InstanceList are read, in document order, so this also
                // fixes the order of the instances.
                Assert.Equal(new[] { "V101", "TT101", "Dosing1", "MaxAmount", "Dose", "FlowIn", "PeaInfo" }, instances.Elements(Caex + "InternalElement").Select(e => Value(e, "TagName")));
                Assert.Equal("MTPDataObjectSUCLib/DataAssembly/IndicatorElement/AnaBase/AnaView/AnaMon", (string)Named(instances, "PLC_PRG_TT101_Instance").Attribute("RefBaseSystemUnitPath"));
                Assert.Contains(Named(aml, "SourceList").Descendants(Caex + "ExternalInterface"), i => (string)i.Attribute("Name") == "PLC_PRG_TT101_V");

                XElement picture = Named(Named(aml, "HMI"), "MainVisu");
                Assert.Equal(new[] { "1024", "768" }, new[] { Value(picture, "Width"), Value(picture, "Height") });
                XElement tt101 = Named(picture, "TT101");
                // The element's X, Y, Width and Height are expected to equal the frame's values in
                // the visualization.
                Assert.Equal(new[] { "300", "200", "80", "30" }, new[] { "X", "Y", "Width", "Height" }.Select(a => Value(tt101, a)));
                // The edge path is expected as two x,y points joined by a semicolon.
                Assert.Equal("95,120;205,120", Value(Named(picture, "Pipe1"), "Edgepath"));
                Assert.NotEmpty(picture.Elements(Caex + "InternalLink"));

                XElement service = Named(Named(aml, "SERVICE"), "Dosing1");
                XElement procedure = Named(service, "Dose");
                Assert.Equal("1", Value(procedure, "ProcedureID"));
                // Descendants returns nested elements in document order, so the procedure and its
                // parameters are checked in place inside the service.
                Assert.Equal(new[] { "MaxAmount", "Dose", "V101", "FlowIn" }, service.Descendants(Caex + "InternalElement").Select(e => (string)e.Attribute("Name")));
                Assert.Equal("PLC_PRG_FlowIn", (string)Named(aml, "ProcessValues").Element(Caex + "InternalElement").Attribute("Name"));
            }

            // A second export of the project goes to the path that it is given.
            string stOther = Path.ChangeExtension(stMtp, ".second.mtp");
            string stManager = host.Project.FindByDottedName("Device.Application.Visualization Manager").ObjectGuid.ToString();
            // Batch arguments are the Visualization Manager's object GUID and an output path; the
            // dialog still opens and is accepted.
            Assert.True(RunExport(host, new[] { stManager, stOther }, f => f.AcceptButton.PerformClick()));
            Assert.True(File.Exists(stOther));
        }

        /// <summary>
        /// Project XML is unqualified, and Single requires exactly one Object with that name.
        /// </summary>
        static XElement ProjectObject(XDocument project, string stName) => project.Descendants("Object").Single(o => (string)o.Attribute("Name") == stName);

        /// <summary>Edits a copy of the sample project file, exports it and returns the manifest.</summary>
        static XDocument ExportEdited(Action<XDocument> edit)
        {
            var host = HostFixture.OpenSample();
            XDocument project = XDocument.Load(host.Project.Path);
            edit(project);
            // The edited XML is saved over the opened project file and reopened, so the export
            // sees the edits.
            project.Save(host.Project.Path);
            host.Open(host.Project.Path);
            // A fresh GUID in the name gives each export its own temporary file.
            string stOut = Path.Combine(Path.GetTempPath(), "edited-" + Guid.NewGuid().ToString("N") + ".mtp");
            string stManager = host.Project.FindByDottedName("Device.Application.Visualization Manager").ObjectGuid.ToString();

            Assert.True(RunExport(host, new[] { stManager, stOut }, f => f.AcceptButton.PerformClick()));

            // Load reads the entry to the end before the using block disposes the archive.
            using (ZipArchive zip = ZipFile.OpenRead(stOut))
                return XDocument.Load(zip.GetEntry("Manifest.aml").Open());
        }

        /// <summary>Puts the frames in place of the sample picture's (Dosing1 stays), exports and returns the picture.</summary>
        static XElement ExportPicture(params (string stInstance, string stSymbol, int x, int y, int width, int height)[] frames) =>
            Named(Named(ExportEdited(project =>
            {
                XElement mainVisu = ProjectObject(project, "MainVisu");
                // Every frame other than Dosing1 is removed, so the picture holds only the given
                // frames plus the service frame.
                mainVisu.Elements("Element").Where(e => (string)e.Attribute("Name") == "Frame" && (string)e.Attribute("Instance") != "Dosing1").Remove();
                // Each frame's symbol name is prefixed with the toolkit library name, and the new
                // frames go first in the visualization.
                mainVisu.AddFirst(frames.Select(f => XElement.Parse($"<Element Name=\"Frame\" Instance=\"{f.stInstance}\" X=\"{f.x}\" Y=\"{f.y}\" Width=\"{f.width}\" Height=\"{f.height}\"><Frame><Visualization Name=\"ZalleviaPAToolkit.{f.stSymbol}\" /></Frame></Element>")));
            }), "HMI"), "MainVisu");

        [Fact]
        public void APipeThatTurnsACornerEndsOnTheNozzlesOfItsBlocks()
        {
            // Extents: Source1 spans x 40–100 and y 100–140, PipeH x 95–205 and y 115–125, PipeV x
            // 200–210 and y 120–220, and Sink1 x 200–260 and y 205–245, so each neighbour overlaps
            // the next.
            XElement picture = ExportPicture(("Source1", "hSource", 40, 100, 60, 40), ("PipeH", "hConductionLine", 95, 115, 110, 10),
                ("PipeV", "vConductionLine", 200, 120, 10, 100), ("Sink1", "hSink", 200, 205, 60, 40));

            // Maps each nozzle's interface ID to its "X,Y" text; ToDictionary throws if two
            // nozzles share an ID.
            var nozzles = picture.Descendants(Caex + "InternalElement").Where(e => e.Element(Caex + "ExternalInterface") != null)
                .ToDictionary(e => (string)e.Element(Caex + "ExternalInterface").Attribute("ID"), e => Value(e, "X") + "," + Value(e, "Y"));
            var links = picture.Elements(Caex + "InternalLink").ToList();
            // The link is expected between Sink1 and PipeH, even though PipeV lies between them.
            Assert.Contains(links, l => (string)l.Attribute("Name") == "Sink1_PipeH");
            // Both partners of every link must sit at the same coordinates; an ID that is not a
            // nozzle throws KeyNotFoundException.
            Assert.All(links, l => Assert.Equal(nozzles[(string)l.Attribute("RefPartnerSideA")], nozzles[(string)l.Attribute("RefPartnerSideB")]));
        }

        [Fact]
        public void APipeThatEndsOnTheBranchOfATIsLinkedToIt()
        {
            // Branch comes down onto Trunk, and Feed ends halfway down Branch.
            XElement picture = ExportPicture(("Trunk", "hConductionLine", 100, 115, 200, 10), ("Branch", "vConductionLine", 195, 20, 10, 105),
                ("Feed", "hConductionLine", 100, 65, 100, 10));

            // Feed spans x 100–200 at y 65–75, so its right end lies inside Branch's x range
            // 195–205 and between Branch's y 20 and 125.
            Assert.Contains("Branch_Feed", picture.Elements(Caex + "InternalLink").Select(l => (string)l.Attribute("Name")));
        }

        [Fact]
        public void AnInstanceOfABlockThatExtendsNothingIsExportedAsADataAssembly()
        {
            XDocument aml = ExportEdited(project =>
            {
                XElement prg = ProjectObject(project, "PLC_PRG");
                // Declares an H1 : Heater instance in PLC_PRG, and the added Heater block has only
                // a REAL input and extends no other block.
                prg.Element("Declaration").Value = prg.Element("Declaration").Value.Replace("VAR\n", "VAR\n    H1 : Heater;\n");
                prg.AddAfterSelf(XElement.Parse("<Object Type=\"POU\" Name=\"Heater\"><Declaration>FUNCTION_BLOCK Heater\nVAR_INPUT\n    rSet : REAL;\nEND_VAR\n</Declaration></Object>"));
                ProjectObject(project, "MainVisu").AddFirst(XElement.Parse(
                    "<Element Name=\"Frame\" Instance=\"H1\" X=\"500\" Y=\"300\" Width=\"80\" Height=\"30\"><Frame><Visualization Name=\"ZalleviaPAToolkit.hAnaMonValue\"><Parameter Name=\"UserInstance\" Value=\"PLC_PRG.H1\" /></Visualization></Frame></Element>"));
            });

            // Without a base block the instance gets the plain DataAssembly path, unlike TT101's
            // AnaMon path.
            Assert.Equal("MTPDataObjectSUCLib/DataAssembly", (string)Named(aml, "PLC_PRG_H1_Instance").Attribute("RefBaseSystemUnitPath"));
        }

        [Fact]
        public void BatchErrorsAndExportFailuresAreReported()
        {
            var host = HostFixture.OpenSample();
            ProjectNode prg = host.Project.FindByDottedName("Device.Application.PLC_PRG");
            string stOut = Path.Combine(Path.GetTempPath(), "errors-" + Guid.NewGuid().ToString("N") + ".mtp");

            // An unknown GUID and a non-visualization object both make Run return false; the
            // dialog, if it opens, is just closed.
            Assert.False(RunExport(host, new[] { Guid.NewGuid().ToString() }, f => f.Close()));
            Assert.False(RunExport(host, new[] { prg.ObjectGuid.ToString() }, f => f.Close()));
            // Exactly one error per failed run is expected, two in all.
            Assert.Equal(2, host.Engine.Messages.Count(m => m.StartsWith("Error: Error loading visualization object with GUID")
                || m.StartsWith("Error: Object not recognized as visualization element")));

            // The export requires exactly one PEA information label; a failure is reported, not thrown.
            var pou = (POUObject)prg.Object;
            // stLabel is the first declaration line naming PeaInformationLabel, with its newline,
            // so Replace removes or repeats the whole line.
            string stLabel = pou.Declaration.Split('\n').First(l => l.Contains("PeaInformationLabel")) + "\n";
            string stManager = host.Project.FindByDottedName("Device.Application.Visualization Manager").ObjectGuid.ToString();
            // One variant drops the label and the other repeats it as PeaInfo2, giving zero and
            // two labels.
            foreach (string stText in new[] { pou.Declaration.Replace(stLabel, ""), pou.Declaration.Replace(stLabel, stLabel + stLabel.Replace("PeaInfo :", "PeaInfo2 :")) })
            {
                pou.Declaration = stText;
                // Clearing the messages lets Single count only the messages of this run.
                host.Engine.Messages.Clear();
                // Run still returns true; the failure shows only as a logged error.
                Assert.True(RunExport(host, new[] { stManager, stOut }, f => f.AcceptButton.PerformClick()));
                Assert.Single(host.Engine.Messages, m => m.StartsWith("Error: Export of MTP Package failed. Reason: ") && m.Contains("\"PEAInformation\" label"));
            }
            // Neither failed export leaves a file behind.
            Assert.False(File.Exists(stOut));
        }

        [Fact]
        public void ACancelledDialogWritesNothingAndOnlyBuiltVisualizationsAreListed()
        {
            var host = HostFixture.OpenSample();
            // Including the draft in the build puts it in the dialog's list.
            host.Project.FindByDottedName("Device.Application.DraftVisu").ExcludedFromBuild = false;
            string stOut = Path.Combine(Path.GetTempPath(), "cancel-" + Guid.NewGuid().ToString("N") + ".mtp");
            string stManager = host.Project.FindByDottedName("Device.Application.Visualization Manager").ObjectGuid.ToString();
            string[] listed = null;
            bool[] checkedItems = null;

            Assert.True(RunExport(host, new[] { stManager, stOut }, form =>
            {
                CheckedListBox list = Visualizations(form);
                listed = list.Items.Cast<string>().ToArray();
                // Records each item's checked state before the dialog is cancelled.
                checkedItems = Enumerable.Range(0, list.Items.Count).Select(list.GetItemChecked).ToArray();
                form.CancelButton.PerformClick();
            }));

            // Built again, the draft is listed; its frame names an instance that is not declared, so it cannot be exported.
            Assert.Equal(new[] { "MainVisu", "DraftVisu (cannot be exported)" }, listed);
            // MainVisu starts checked and the draft, which cannot be exported, starts unchecked.
            Assert.Equal(new[] { true, false }, checkedItems);
            Assert.False(File.Exists(stOut));
            // Cancelling logs an error and writes no package.
            Assert.Contains("Error: Could not export MTP Package", host.Engine.Messages);
        }
    }
}
