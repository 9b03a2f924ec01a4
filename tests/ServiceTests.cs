/*
 * Drives the create-MTP-service command and the CreateMTPServiceForm it leaves open, then checks
 * the function block, its Internal.FB_Init method and its States actions in the project. The
 * form's private controls are reached by reflection through their field names. Grid cells are
 * written and read from column 2 on. Open finds the form through the process-wide
 * Application.OpenForms with Single, so each test must close its form with Create or Cancel before
 * opening another.
 */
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
    /// <summary>An MTP service created and edited through the command and CreateMTPServiceForm.</summary>
    public class ServiceTests
    {
        /// <summary>
        /// These are the States children in the order a create writes them when no optional state
        /// is ticked; ticking Idle on edit appends IDLE after them.
        /// </summary>
        static readonly string[] s_defaultStates = { "RESETTING", "UNHOLDING", "HOLDING", "EXECUTE", "STARTING", "COMPLETING", "RESUMING", "PAUSING", "STOPPING", "ABORTING" };

        /// <summary>Runs the command for the selection, as the context menu does, and returns the form it shows.</summary>
        static CreateMTPServiceForm Open(PluginHost host, string stSelection)
        {
            host.Select(stSelection);
            // The engine messages go into the assertion text so that a failed command shows why.
            // Single then throws if no form opened or an earlier one is still open.
            Assert.True(host.Run(host.Find(new[] { "MTP_Service", "createMTPService" }), null), string.Join("\n", host.Engine.Messages));
            return Application.OpenForms.OfType<CreateMTPServiceForm>().Single();
        }

        /// <summary>
        /// GetField returns null for a name that is not a private instance field of
        /// CreateMTPServiceForm, so a wrong name ends in a NullReferenceException at GetValue.
        /// </summary>
        static T Get<T>(Form form, string stName) => (T)typeof(CreateMTPServiceForm).GetField(stName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        static void Click(Form form, string stButton) => Get<Button>(form, stButton).PerformClick();

        /// <summary>Shows the tab, clicks its Add button and types the cells from the name column on.</summary>
        static DataGridViewRow AddRow(Form form, int nTab, string stGrid, params string[] cells)
        {
            Get<TabControl>(form, "m_TabControl").SelectedIndex = nTab;
            Click(form, "m_Button_" + stGrid + "_Add");
            DataGridView grid = Get<DataGridView>(form, "m_DataGridView_" + stGrid);
            // The Add click is expected to append the new row at the bottom. cells[0] goes to
            // column 2, so "Fill", "FillTag" set column 2 to the name and column 3 to the tag.
            DataGridViewRow row = grid.Rows[grid.RowCount - 1];
            for (int i = 0; i < cells.Length; i++)
                row.Cells[2 + i].Value = cells[i];
            return row;
        }

        static string Row(Form form, string stGrid, int nRow) =>
            string.Join("|", Get<DataGridView>(form, "m_DataGridView_" + stGrid).Rows[nRow].Cells.Cast<DataGridViewCell>().Skip(2).Select(c => c.Value));

        static DeclaredObject Pou(PluginHost host, string stDottedName) => (DeclaredObject)host.Project.FindByDottedName(stDottedName).Object;

        static string Body(DeclaredObject pou) => ((ISTImplementationObject)pou.Implementation).TextDocument.Text;

        /// <summary>Creates the service Filling with the procedure Fill and the equipment Pump.</summary>
        static void CreateFilling(PluginHost host)
        {
            CreateMTPServiceForm form = Open(host, "Device.Application");
            Get<TextBox>(form, "m_TextBox_Name").Text = "Filling";
            AddRow(form, 2, "Procedures", "Fill", "FillTag");
            AddRow(form, 3, "Equipment", "Pump", "AnaDrv");
            Click(form, "m_Button_Create");
        }

        [Fact]
        public void CreateWritesTheFunctionBlockWithFBInitAndTheStateActions()
        {
            var host = HostFixture.OpenSample();
            CreateFilling(host);
            Assert.Empty(Application.OpenForms.OfType<CreateMTPServiceForm>());

            host.Save();
            // Reopening makes the asserts read what the project file gives back, not the objects
            // the form has just written.
            host.Open(host.Project.Path);
            DeclaredObject pou = Pou(host, "Device.Application.Filling");
            Assert.StartsWith("FUNCTION_BLOCK Filling EXTENDS ServiceControl\n", pou.Declaration);
            // The first procedure gets ProcedureID 1; a procedure added on edit gets 2.
            Assert.Contains("Fill : Festopatoolkit.Procedure( TagName := 'FillTag' , TagDescription := '' , ProcedureID := 1 , IsSelfCompleting := TRUE );", pou.Declaration);
            Assert.Contains("Pump : REFERENCE TO Festopatoolkit.AnaDrv;", pou.Declaration);
            Assert.Equal("SUPER^();\n", Body(pou));
            DeclaredObject fbInit = Pou(host, "Device.Application.Filling.Internal.FB_Init");
            Assert.StartsWith("METHOD PUBLIC FB_Init : BOOL", fbInit.Declaration);
            Assert.Contains("Pump : REFERENCE TO Festopatoolkit.AnaDrv;", fbInit.Declaration);
            // Expected order: one assignProcedure per procedure, then for each equipment its
            // reference assignment and assignRequiredEquipment, then each procedure's
            // assignRequiredEquipment call.
            Assert.Contains("assignProcedure(ADR(Fill));\nTHIS^.Pump REF= Pump;\nassignRequiredEquipment(ADR(Pump));\nFill.assignRequiredEquipment(ADR(Pump));", Body(fbInit));
            ProjectNode states = host.Project.FindByDottedName("Device.Application.Filling.States");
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
            CreateFilling(host);
            CreateMTPServiceForm form = Open(host, "Device.Application.Filling");
            // When opened on an existing function block, the form is in edit mode and reads back
            // the name, type and rows.
            Assert.Equal("Edit", Get<Button>(form, "m_Button_Create").Text);
            Assert.Equal("Filling", Get<TextBox>(form, "m_TextBox_Name").Text);
            Assert.Equal("ServiceControl", Get<ComboBox>(form, "m_ComboBox_Type").Text);
            Assert.Equal("Fill|FillTag||1|True", Row(form, "Procedures", 0));
            // The 1 is Fill's ProcedureID, since Fill's assignRequiredEquipment call names Pump.
            Assert.Equal("Pump|AnaDrv|1", Row(form, "Equipment", 0));
            Assert.False(Get<CheckBox>(form, "m_CheckBox_States_Execute").Enabled);
            Assert.True(Get<CheckBox>(form, "m_CheckBox_States_Idle").Enabled);

            AddRow(form, 2, "Procedures", "Drain", "DrainTag");
            Get<CheckBox>(form, "m_CheckBox_States_Idle").Checked = true;
            Get<TextBox>(form, "m_TextBox_Name").Text = "Filling2";
            Click(form, "m_Button_Create");

            // Renaming on edit replaces the old node. Drain gets id 2, and its assignProcedure
            // call is appended after the existing calls.
            Assert.Null(host.Project.FindByDottedName("Device.Application.Filling"));
            DeclaredObject pou = Pou(host, "Device.Application.Filling2");
            Assert.StartsWith("FUNCTION_BLOCK Filling2 EXTENDS ServiceControl\n", pou.Declaration);
            Assert.Contains("Drain : Festopatoolkit.Procedure( TagName := 'DrainTag' , TagDescription := '' , ProcedureID := 2 , IsSelfCompleting := TRUE );", pou.Declaration);
            Assert.EndsWith("Fill.assignRequiredEquipment(ADR(Pump));\nassignProcedure(ADR(Drain));\n", Body(Pou(host, "Device.Application.Filling2.Internal.FB_Init")));
            Assert.Equal(s_defaultStates.Concat(new[] { "IDLE" }), host.Project.FindByDottedName("Device.Application.Filling2.States").Children.Select(n => n.Name));
        }

        [Fact]
        public void ATickedProcedureIsWrittenIntoTheRowWhoseListIsShown()
        {
            var host = HostFixture.OpenSample();
            CreateMTPServiceForm form = Open(host, "Device.Application");
            AddRow(form, 2, "Procedures", "Fill", "FillTag");
            DataGridViewRow flow = AddRow(form, 4, "ProcessValues_In", "FlowIn", "AnaServParam");
            DataGridViewRow level = AddRow(form, 4, "ProcessValues_In", "LevelIn", "AnaServParam");
            // The current row is FlowIn's, while LevelIn is the one ticked row, whose list is shown.
            Get<DataGridView>(form, "m_DataGridView_ProcessValues_In").CurrentCell = flow.Cells[1];
            flow.Cells[1].Value = "false";
            level.Cells[1].Value = "true";
            DataGridView procedures = Get<DataGridView>(form, "m_DataGridView_ProcessValues_In_Procedures");
            // The list's header names the ticked row, LevelIn, not the current row.
            Assert.Equal("Procedures: LevelIn", procedures.Columns[1].HeaderText);

            // Unticking the only procedure clears column 4 of LevelIn's row, while FlowIn keeps
            // "1", Fill's id.
            procedures[0, 0].Value = "false";
            Assert.Equal("", level.Cells[4].Value);
            Assert.Equal("1", flow.Cells[4].Value);
            // Cancel closes the form, so the next Open can find exactly one.
            Click(form, "button_Cancel");
        }

        [Fact]
        public void RenamingAProcedureLeavesOneWhoseNameEndsLikeIt()
        {
            var host = HostFixture.OpenSample();
            CreateMTPServiceForm form = Open(host, "Device.Application");
            Get<TextBox>(form, "m_TextBox_Name").Text = "Filling";
            AddRow(form, 2, "Procedures", "Prefill", "PrefillTag");
            // "Prefill" ends with "Fill", so renaming Fill (row 1) to Top must leave Prefill's
            // declaration whole; a match on the name's ending would hit the wrong variable.
            AddRow(form, 2, "Procedures", "Fill", "FillTag");
            Click(form, "m_Button_Create");

            form = Open(host, "Device.Application.Filling");
            Get<DataGridView>(form, "m_DataGridView_Procedures").Rows[1].Cells[2].Value = "Top";
            Click(form, "m_Button_Create");
            string stDeclaration = Pou(host, "Device.Application.Filling").Declaration;
            Assert.Contains("Prefill : Festopatoolkit.Procedure( TagName := 'PrefillTag'", stDeclaration);
            Assert.Contains("Top : Festopatoolkit.Procedure( TagName := 'FillTag'", stDeclaration);
        }

        [Fact]
        public void TheFormsChecksBlockTheSave()
        {
            var host = HostFixture.OpenSample();
            int nObjects = host.Project.Root.Descendants().Count();
            CreateMTPServiceForm form = Open(host, "Device.Application");
            Button create = Get<Button>(form, "m_Button_Create");
            // With no name, Create is off and the General tab's title carries the "!!!" marks.
            Assert.False(create.Enabled);
            Assert.Equal("!!! General !!!", Get<TabControl>(form, "m_TabControl").TabPages[0].Text);

            Get<TextBox>(form, "m_TextBox_Name").Text = "PLC_PRG";
            AddRow(form, 2, "Procedures", "Fill", "FillTag");
            Assert.True(create.Enabled);
            DataGridViewRow twin = AddRow(form, 2, "Procedures", "fill", "DrainTag");
            // A second procedure that differs only in case marks its name cell and disables Create
            // until it is renamed. An equipment row without a type does the same on its type cell.
            Assert.Equal("MTP Service element not found", twin.Cells[2].ErrorText);
            Assert.False(create.Enabled);
            twin.Cells[2].Value = "Drain";
            DataGridViewRow pump = AddRow(form, 3, "Equipment", "Pump");
            Assert.Equal("Missing type of MTP Service", pump.Cells[3].ErrorText);
            Assert.False(create.Enabled);
            pump.Cells[3].Value = "AnaDrv";
            Assert.True(create.Enabled);

            // A name the application already holds: the function block is not created.
            create.PerformClick();
            Assert.Empty(Application.OpenForms.OfType<CreateMTPServiceForm>());
            // No service type: nothing is written either.
            form = Open(host, "Device.Application");
            Get<TextBox>(form, "m_TextBox_Name").Text = "Filling";
            AddRow(form, 2, "Procedures", "Fill", "FillTag");
            Get<ComboBox>(form, "m_ComboBox_Type").Text = "";
            Click(form, "m_Button_Create");
            // The count was taken before any form opened, so neither the taken name PLC_PRG nor
            // the empty type may have added an object. PerformClick does nothing on a disabled
            // button.
            Assert.Equal(nObjects, host.Project.Root.Descendants().Count());
        }

        [Fact]
        public void EditAsksBeforeDroppingWhatTheFunctionBlockHadWhenItWasLoaded()
        {
            var host = HostFixture.OpenSample();
            CreateFilling(host);
            CreateMTPServiceForm form = Open(host, "Device.Application.Filling");
            Get<TextBox>(form, "m_TextBox_Name").Text = "Filling2";
            var fbInitBody = (ISTImplementationObject)Pou(host, "Device.Application.Filling.Internal.FB_Init").Implementation;
            // The FB_Init body is changed after the form has loaded it, removing Fill's
            // assignProcedure call.
            fbInitBody.TextDocument.Text = fbInitBody.TextDocument.Text.Replace("assignProcedure(ADR(Fill));", "");

            string stCaption = null;
            var timer = new Timer { Interval = 50 };
            // While Click blocks in the modal loop, this UI-thread timer ticks every 50 ms. It
            // records the first modal form's caption and answers No, which closes that form.
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (box != null)
                {
                    stCaption = box.Text;
                    box.DialogResult = DialogResult.No;
                }
            };
            timer.Start();
            Click(form, "m_Button_Create");
            timer.Dispose();
            // stCaption stays null if no modal form appeared. Answering No keeps both the form and
            // the old Filling node.
            Assert.Equal("Warning: Inconsistencies in FB", stCaption);
            Assert.Contains(form, Application.OpenForms.OfType<CreateMTPServiceForm>());
            Click(form, "button_Cancel");
            Assert.Empty(Application.OpenForms.OfType<CreateMTPServiceForm>());
            Assert.NotNull(host.Project.FindByDottedName("Device.Application.Filling"));
        }

        [Fact]
        public void EditReadsHandWrittenDeclarationsAndFBInitCallsAndReloadRereadsThem()
        {
            var host = HostFixture.OpenSample();
            ProjectNode app = host.Project.FindByDottedName("Device.Application");
            var pou = new POUObject { Implementation = new STImplementationObject() };
            pou.Declaration = "FUNCTION_BLOCK Mixer EXTENDS ServiceControl IMPLEMENTS IMixer\r\nVAR_INPUT\r\n\tbEnable : BOOL; // enables the mixer\r\nEND_VAR\r\nVAR\r\n"
                + "\tMix : Festopatoolkit.Procedure(TagName := 'MixTag', TagDescription := 'Mixing', ProcedureID := 3, IsSelfCompleting := FALSE);\r\n"
                + "\t(* the second one *)\r\n\tStir : Festopatoolkit.Procedure(\r\n\t\tTagName := 'StirTag',\r\n\t\tTagDescription := 'Stirring',\r\n\t\tProcedureID := 7,\r\n\t\tIsSelfCompleting := TRUE);\r\n"
                + "\t{attribute 'symbol' := 'none'}\r\n\tMotor : REFERENCE TO Festopatoolkit.AnaDrv;\r\n"
                + "\tSpeed : Festopatoolkit.AnaServParam(TagName := 'SpeedTag', TagDescription := 'Speed') := (VSclMax := 100.0, VUnit := 1010);\r\nEND_VAR\r\n";
            var fbInit = new MethodObject { Declaration = "METHOD FB_Init : BOOL\r\n", Implementation = new STImplementationObject() };
            var body = ((ISTImplementationObject)fbInit.Implementation).TextDocument;
            // The body has a commented-out call, spaces inside parentheses and AssignProcedure
            // with a capital A. The node layout below matches the Internal.FB_Init path that
            // create writes.
            body.Text = "FB_Init := TRUE;\r\n// assignProcedure(ADR(Old));\r\nassignProcedure( ADR( Mix ) );\r\nAssignProcedure(ADR(Stir));\r\n"
                + "THIS^.Motor REF= Motor;\r\nassignRequiredEquipment(ADR(Motor));\r\nStir.assignRequiredEquipment(ADR(Motor));\r\nassignConfigParam(ADR(Speed));\r\n";
            app.AddNode(Guid.Empty, pou, "Mixer", -1).AddNode(Guid.Empty, new FolderObject(), "Internal", -1).AddNode(Guid.Empty, fbInit, "FB_Init", -1);

            CreateMTPServiceForm form = Open(host, "Device.Application.Mixer");
            Assert.Equal("ServiceControl", Get<ComboBox>(form, "m_ComboBox_Type").Text);
            Assert.Equal("Mix|MixTag|Mixing|3|False", Row(form, "Procedures", 0));
            Assert.Equal("Stir|StirTag|Stirring|7|True", Row(form, "Procedures", 1));
            // The 7 is Stir's ProcedureID, since Stir's assignRequiredEquipment call names Motor.
            // Speed's row shows only type, tag and description.
            Assert.Equal("Motor|AnaDrv|7", Row(form, "Equipment", 0));
            Assert.Equal("Speed|AnaServParam|SpeedTag|Speed", Row(form, "ConfigParameters", 0));

            // Both texts change while the form stays open, so Reload must reread them. Drain has
            // no description or IsSelfCompleting, so it reads as an empty description and True.
            pou.Declaration += "VAR\r\n\tDrain : Festopatoolkit.Procedure(TagName := 'DrainTag', ProcedureID := 9);\r\nEND_VAR\r\n";
            body.Text += "assignProcedure(ADR(Drain));\r\n";
            Click(form, "m_Button_Reload");
            Assert.Equal("Drain|DrainTag||9|True", Row(form, "Procedures", 2));
            Click(form, "button_Cancel");
        }
    }
}
