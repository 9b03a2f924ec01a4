using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.STObject;
using BravoVex.UserInterface;
using Example;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 2 and 3: an MTP service created and edited through the command and CreateMTPServiceForm.</summary>
    public class ServiceTests
    {
        static readonly string[] s_defaultStates = { "RESETTING", "UNHOLDING", "HOLDING", "EXECUTE", "STARTING", "COMPLETING", "RESUMING", "PAUSING", "STOPPING", "ABORTING" };

        /// <summary>Runs the command for the selection, as the context menu does, and answers the form it shows.</summary>
        static CreateMTPServiceForm Open(PluginHost host, string stSelection)
        {
            host.Select(stSelection);
            Assert.True(host.Run(host.Find(new[] { "MTP_Service", "createMTPService" }), null), string.Join("\n", host.Engine.Messages));
            return Application.OpenForms.OfType<CreateMTPServiceForm>().Single();
        }

        static T Get<T>(Form form, string stName) => (T)typeof(CreateMTPServiceForm).GetField(stName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        static void Click(Form form, string stButton) => Get<Button>(form, stButton).PerformClick();

        /// <summary>Shows the tab, clicks its Add button and types the cells from the name column on.</summary>
        static DataGridViewRow AddRow(Form form, int nTab, string stGrid, params string[] cells)
        {
            Get<TabControl>(form, "m_TabControl").SelectedIndex = nTab;
            Click(form, "m_Button_" + stGrid + "_Add");
            DataGridView grid = Get<DataGridView>(form, "m_DataGridView_" + stGrid);
            DataGridViewRow row = grid.Rows[grid.RowCount - 1];
            for (int i = 0; i < cells.Length; i++)
                row.Cells[2 + i].Value = cells[i];
            return row;
        }

        static string Row(Form form, string stGrid, int nRow) =>
            string.Join("|", Get<DataGridView>(form, "m_DataGridView_" + stGrid).Rows[nRow].Cells.Cast<DataGridViewCell>().Skip(2).Select(c => c.Value));

        static DeclaredObject Pou(PluginHost host, string stDottedName) => (DeclaredObject)host.Project.FindByDottedName(stDottedName).Object;

        static string Body(DeclaredObject pou) => ((ISTImplementationObject)pou.Implementation).TextDocument.Text;

        /// <summary>Creates the service Dosing with the procedure Fill and the equipment Pump.</summary>
        static void CreateDosing(PluginHost host)
        {
            CreateMTPServiceForm form = Open(host, "Device.Application");
            Get<TextBox>(form, "m_TextBox_Name").Text = "Dosing";
            AddRow(form, 2, "Procedures", "Fill", "FillTag");
            AddRow(form, 3, "Equipment", "Pump", "AnaDrv");
            Click(form, "m_Button_Create");
        }

        [Fact]
        public void CreateWritesTheFunctionBlockWithFBInitAndTheStateActions()
        {
            var host = HostFixture.OpenSample();
            CreateDosing(host);
            Assert.Empty(Application.OpenForms.OfType<CreateMTPServiceForm>());

            host.Save();
            host.Open(host.Project.Path);
            DeclaredObject pou = Pou(host, "Device.Application.Dosing");
            Assert.StartsWith("FUNCTION_BLOCK Dosing EXTENDS ServiceControl\n", pou.Declaration);
            Assert.Contains("Fill : Festopatoolkit.Procedure( TagName := 'FillTag' , TagDescription := '' , ProcedureID := 1 , IsSelfCompleting := TRUE );", pou.Declaration);
            Assert.Contains("Pump : REFERENCE TO Festopatoolkit.AnaDrv;", pou.Declaration);
            Assert.Equal("SUPER^();\n", Body(pou));
            DeclaredObject fbInit = Pou(host, "Device.Application.Dosing.Internal.FB_Init");
            Assert.StartsWith("METHOD PUBLIC FB_Init : BOOL", fbInit.Declaration);
            Assert.Contains("Pump : REFERENCE TO Festopatoolkit.AnaDrv;", fbInit.Declaration);
            Assert.Contains("assignProcedure(ADR(Fill));\nTHIS^.Pump REF= Pump;\nassignRequiredEquipment(ADR(Pump));\nFill.assignRequiredEquipment(ADR(Pump));", Body(fbInit));
            ProjectNode states = host.Project.FindByDottedName("Device.Application.Dosing.States");
            Assert.Equal(s_defaultStates, states.Children.Select(n => n.Name));
            foreach (ProjectNode node in states.Children.Cast<ProjectNode>())
            {
                var action = (ActionObject)node.Object;
                Assert.Equal("SFC", action.Language);
                Assert.Contains("initialStep=\"true\" name=\"Init_" + node.Name + "\"", action.Body);
            }
        }

        [Fact]
        public void EditLoadsTheElementsBackAndWritesTheChanges()
        {
            var host = HostFixture.OpenSample();
            CreateDosing(host);
            CreateMTPServiceForm form = Open(host, "Device.Application.Dosing");
            Assert.Equal("Edit", Get<Button>(form, "m_Button_Create").Text);
            Assert.Equal("Dosing", Get<TextBox>(form, "m_TextBox_Name").Text);
            Assert.Equal("ServiceControl", Get<ComboBox>(form, "m_ComboBox_Type").Text);
            Assert.Equal("Fill|FillTag||1|True", Row(form, "Procedures", 0));
            Assert.Equal("Pump|AnaDrv|1", Row(form, "Equipment", 0));
            Assert.False(Get<CheckBox>(form, "m_CheckBox_States_Execute").Enabled);
            Assert.True(Get<CheckBox>(form, "m_CheckBox_States_Idle").Enabled);

            AddRow(form, 2, "Procedures", "Drain", "DrainTag");
            Get<CheckBox>(form, "m_CheckBox_States_Idle").Checked = true;
            Get<TextBox>(form, "m_TextBox_Name").Text = "Dosing2";
            Click(form, "m_Button_Create");

            Assert.Null(host.Project.FindByDottedName("Device.Application.Dosing"));
            DeclaredObject pou = Pou(host, "Device.Application.Dosing2");
            Assert.StartsWith("FUNCTION_BLOCK Dosing2 EXTENDS ServiceControl\n", pou.Declaration);
            Assert.Contains("Drain : Festopatoolkit.Procedure( TagName := 'DrainTag' , TagDescription := '' , ProcedureID := 2 , IsSelfCompleting := TRUE );", pou.Declaration);
            Assert.EndsWith("Fill.assignRequiredEquipment(ADR(Pump));\nassignProcedure(ADR(Drain));\n", Body(Pou(host, "Device.Application.Dosing2.Internal.FB_Init")));
            Assert.Equal(s_defaultStates.Concat(new[] { "IDLE" }), host.Project.FindByDottedName("Device.Application.Dosing2.States").Children.Select(n => n.Name));
        }
    }
}
