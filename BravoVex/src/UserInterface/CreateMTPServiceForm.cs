/*
 * A Windows Forms dialog for creating or editing an MTP service. It holds the service's name and
 * type, the service states to generate, and grids for procedures and equipment. It also has tabs
 * for process values, configuration and procedure parameters, and report values. Callers fill the
 * form through the Set methods and read it back through the matching Get methods; each Get call
 * rebuilds fresh data objects from the controls and grid cells rather than from a stored model.
 * The Set methods call the form's change handlers directly with null arguments, so those handlers
 * must accept a null sender and event args.
 */
using _3S.CoDeSys;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.TextDocument;
using _3S.CoDeSys.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVex.Helper;
using BravoVex.MTP_Service;
using Newtonsoft.Json;

namespace BravoVex.UserInterface
{
    public partial class CreateMTPServiceForm : Form
    {
        #region Members
        /// <summary>
        /// Replaced by SetMTPServiceStatesDisabled with the CloneWithType result of the data it
        /// receives. It starts as a new, default instance until that call.
        /// </summary>
        protected MTPServiceData_S m_DataDisabled = new MTPServiceData_S();
        /// <summary>
        /// These three type lists are public and start empty, so a caller fills them. After that,
        /// FilterSetTypes trims and deduplicates them. Calling FilterSetTypes before the arrays are
        /// filled leaves them empty.
        /// </summary>
        public string[] m_aTypes_Equipment = new string[0];
        public string[] m_aTypes_ProcessValues_In = new string[0];
        public string[] m_aTypes_ProcessValues_Out = new string[0];
        /// <summary>
        /// The parameter and report value type lists are fixed here and are not passed through
        /// FilterSetTypes. The four report value names reappear in the blacklist that
        /// FilterSetTypes applies to the outgoing process value types.
        /// </summary>
        public string[] m_aTypes_Parameters = new string[] { "AnaServParam", "BinServParam", "DIntServParam", "StringServParam" };
        public string[] m_aTypes_ReportValues = new string[] { "AnaReportValue", "BinReportValue", "DIntReportValue", "StringReportValue" };
        protected bool m_General_HasError;
        protected bool m_Procedures_HasError;
        protected bool m_Equipment_HasError;
        protected bool m_ProcessValues_In_HasError;
        protected bool m_ProcessValues_Out_HasError;
        protected bool m_ConfigParameters_HasError;
        protected bool m_ProcedureParameter_HasError;
        protected bool m_ReportValues_HasError;
        protected List<MTPProcedureData_S> m_lBackup_Procedures = new List<MTPProcedureData_S>();
        /// <summary>
        /// SetlMTPProcedureDatas assigns the caller's list reference here, not a copy. Later
        /// changes the caller makes to that list are visible through this field.
        /// </summary>
        protected List<MTPProcedureData_S> m_lOriginal_Procedures = new List<MTPProcedureData_S>();
        protected List<MTPEquipment_S> m_lOriginal_Equipment = new List<MTPEquipment_S>();
        protected List<MTPProcessValues_In_S> m_lOriginal_ProcessValues_In = new List<MTPProcessValues_In_S>();
        protected List<MTPProcessValues_Out_S> m_lOriginal_ProcessValues_Out = new List<MTPProcessValues_Out_S>();
        protected List<MTPConfigParameter_S> m_lOriginal_ConfigParameter = new List<MTPConfigParameter_S>();
        protected List<MTPProcedureParameter_S> m_lOriginal_ProcedureParameters = new List<MTPProcedureParameter_S>();
        protected List<MTPReportValue_S> m_lOriginal_ReportValues = new List<MTPReportValue_S>();
        protected List<LDictionary<string, string>> m_llConfigParameter_Initialization = new List<LDictionary<string, string>>();
        protected List<LDictionary<string, string>> m_llProcedureParameter_Initialization = new List<LDictionary<string, string>>();
        protected List<LDictionary<string, string>> m_llReportValue_Initialization = new List<LDictionary<string, string>>();
        internal MTPService m_MTPService;
        protected int m_LastServiceType;
        protected int m_LastTabControlIndex;
        /// <summary>
        /// Starts as an empty string rather than null, so code reading it before any procedure is
        /// chosen gets "".
        /// </summary>
        internal string m_CurrentProcedureId = "";
        #endregion

        #region Controls
        private IContainer components;
        private Label m_Label_Name;
        private TextBox m_TextBox_Name;
        private Label m_Label_Type;
        private ComboBox m_ComboBox_Type;
        private Button m_Button_Create;
        private Button button_Cancel;
        private CheckBox m_CheckBox_States_AutomaticallyCreateStates;
        private TabControl m_TabControl;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private Button m_Button_Prev;
        private Button m_Button_Next;
        private GroupBox m_GroupBox_States_ServiceStates;
        private Button m_Button_States_Default;
        private Button m_Button_States_None;
        private Button m_Button_States_All;
        private CheckBox m_CheckBox_States_Idle;
        private Panel panel1;
        private CheckBox m_CheckBox_States_Aborted;
        private CheckBox m_CheckBox_States_Aborting;
        private CheckBox m_CheckBox_States_Stopping;
        private CheckBox m_CheckBox_States_Stopped;
        private CheckBox m_CheckBox_States_Pausing;
        private CheckBox m_CheckBox_States_Paused;
        private CheckBox m_CheckBox_States_Resuming;
        private CheckBox m_CheckBox_States_Completed;
        private CheckBox m_CheckBox_States_Completing;
        private CheckBox m_CheckBox_States_Starting;
        private CheckBox m_CheckBox_States_Execute;
        private CheckBox m_CheckBox_States_Held;
        private CheckBox m_CheckBox_States_Holding;
        private CheckBox m_CheckBox_States_Unholding;
        private CheckBox m_CheckBox_States_Resetting;
        private Panel m_Panel_States_ServiceStates;
        private TabPage tabPage3;
        private DataGridView m_DataGridView_Procedures;
        private Button m_Button_Procedures_Delete;
        private Button m_Button_Procedures_Add;
        private Button m_Button_Procedures_Reload;
        private Button m_Button_Procedures_None;
        private Button m_Button_Procedures_All;
        private TabPage tabPage4;
        private Button m_Button_Equipment_None;
        private Button m_Button_Equipment_All;
        private Button m_Button_Equipment_Reload;
        private Button m_Button_Equipment_Delete;
        private Button m_Button_Equipment_Add;
        private DataGridView m_DataGridView_Equipment;
        private DataGridView m_DataGridView_Equipment_Procedures;
        private SplitContainer splitContainer1;
        private DataGridViewTextBoxColumn m_DataGridView_Procedures_Index;
        private DataGridViewCheckBoxColumn m_DataGridView_Procedures_Selected;
        private DataGridViewTextBoxColumn m_DataGridView_Procedures_Name;
        private DataGridViewTextBoxColumn m_DataGridView_Procedures_TagName;
        private DataGridViewTextBoxColumn m_DataGridView_Procedures_TagDescription;
        private DataGridViewTextBoxColumn m_DataGridView_Procedures_ID;
        private DataGridViewCheckBoxColumn m_DataGridView_Procedures_IsSelfCompleting;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewComboBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewCheckBoxColumn m_DataGridView_Equipment_Procedures_Selected;
        private DataGridViewTextBoxColumn m_DataGridView_Equipment_Procedures_Procedures;
        private DataGridViewTextBoxColumn m_DataGridView_Equipment_Procedures_ProcedureID;
        private TabPage tabPage5;
        private SplitContainer splitContainer2;
        private DataGridView m_DataGridView_ProcessValues_In;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private DataGridView m_DataGridView_ProcessValues_In_Procedures;
        private Button m_Button_ProcessValues_In_None;
        private Button m_Button_ProcessValues_In_All;
        private Button m_Button_ProcessValues_In_Reload;
        private Button m_Button_ProcessValues_In_Delete;
        private Button m_Button_ProcessValues_In_Add;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private TabPage tabPage6;
        private SplitContainer splitContainer3;
        private DataGridView m_DataGridView_ProcessValues_Out;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private DataGridView m_DataGridView_ProcessValues_Out_Procedures;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn13;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn14;
        private Button m_Button_ProcessValues_Out_None;
        private Button m_Button_ProcessValues_Out_All;
        private Button m_Button_ProcessValues_Out_Reload;
        private Button m_Button_ProcessValues_Out_Delete;
        private Button m_Button_ProcessValues_Out_Add;
        private TabPage tabPage7;
        private Button m_Button_ConfigParameters_None;
        private Button m_Button_ConfigParameters_All;
        private Button m_Button_ConfigParameters_Reload;
        private Button m_Button_ConfigParameters_Delete;
        private Button m_Button_ConfigParameters_Add;
        private DataGridView m_DataGridView_ConfigParameters;
        private TabPage tabPage8;
        private SplitContainer splitContainer4;
        private DataGridView m_DataGridView_ProcedureParameters;
        private DataGridView m_DataGridView_ProcedureParameters_Procedures;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn8;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn22;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn23;
        private Button m_Button_ProcedureParameters_None;
        private Button m_Button_ProcedureParameters_All;
        private Button m_Button_ProcedureParameters_Reload;
        private Button m_Button_ProcedureParameters_Delete;
        private Button m_Button_ProcedureParameters_Add;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn19;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn7;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn20;
        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn3;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn21;
        private TabPage tabPage9;
        private SplitContainer splitContainer5;
        private DataGridView m_DataGridView_ReportValues;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn24;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn9;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn25;
        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn26;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn27;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn28;
        private DataGridView m_DataGridView_ReportValues_Procedures;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn10;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn29;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn30;
        private Button m_Button_ReportValues_None;
        private Button m_Button_ReportValues_All;
        private Button m_Button_ReportValues_Reload;
        private Button m_Button_ReportValues_Delete;
        private Button m_Button_ReportValues_Add;
        private Button m_Button_Reload;
        private SplitContainer splitContainer6;
        private DataGridView m_DataGridView_ProcedureParameters_Initialization;
        private SplitContainer splitContainer7;
        private DataGridView m_DataGridView_ReportValues_Initialization;
        private SplitContainer splitContainer8;
        private DataGridView m_DataGridView_ConfigParameters_Initialization;
        private DataGridViewTextBoxColumn dataGridViewCheckBoxColumn13;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn33;
        private DataGridViewTextBoxColumn dataGridViewCheckBoxColumn11;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn31;
        private DataGridViewTextBoxColumn dataGridViewCheckBoxColumn12;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn32;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn15;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn6;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn16;
        private DataGridViewComboBoxColumn Column1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn17;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn18;
        #endregion

        #region Constructor
        /// <summary>
        /// The controls exist only after InitializeComponent, so every later line depends on it
        /// running first.
        /// </summary>
        public CreateMTPServiceForm()
        {
            this.InitializeComponent();

            // Selecting index 0 requires the type combo box to contain at least one item; an empty
            // list would make this assignment throw.
            this.m_ComboBox_Type.SelectedIndex = 0;
            this.m_CheckBox_States_AutomaticallyCreateStates.Checked = true;
            this.m_TabControl.TabIndex = 0;

            // The handlers are invoked by hand with null sender and args so that the initial tab
            // and name state is applied once. Setting a control's value to what it already holds
            // raises no change event.
            this.m_TabControl_SelectedIndexChanged(null, null);

            this.m_TextBox_Name_TextChanged(null, null);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Cleans the three externally filled type lists in place. It removes the base type names
        /// from each list, and the outgoing list also loses the report value type names. Then it
        /// drops duplicates.
        /// </summary>
        public void FilterSetTypes()
        {
            // Filter List - Remove enums
            m_aTypes_Equipment = ObjectHelper.FilterStringArray_BlackList(m_aTypes_Equipment, new string[] { "AnaBase", "BinBase", "DIntBase", "StringBase" }, false);
            m_aTypes_ProcessValues_In = ObjectHelper.FilterStringArray_BlackList(m_aTypes_ProcessValues_In, new string[] { "AnaBase", "BinBase", "DIntBase", "StringBase" }, false);
            m_aTypes_ProcessValues_Out = ObjectHelper.FilterStringArray_BlackList(m_aTypes_ProcessValues_Out, new string[] { "AnaBase", "BinBase", "DIntBase", "StringBase", "AnaReportValue", "BinReportValue", "DIntReportValue", "StringReportValue" }, false);


            // Remove duplicates
            m_aTypes_Equipment = m_aTypes_Equipment.Distinct(StringComparer.CurrentCultureIgnoreCase).ToArray();
            m_aTypes_ProcessValues_In = m_aTypes_ProcessValues_In.Distinct(StringComparer.CurrentCultureIgnoreCase).ToArray();
            m_aTypes_ProcessValues_Out = m_aTypes_ProcessValues_Out.Distinct(StringComparer.CurrentCultureIgnoreCase).ToArray();
        }


        /// <summary>
        /// Returns the raw text box content, untrimmed, so an empty name comes back as "".
        /// </summary>
        public string GetName()
        {
            return this.m_TextBox_Name.Text;
        }


        /// <summary>
        /// Returns the combo box's Text rather than its selected item. The result therefore
        /// reflects whatever text SetMTPServiceData assigned.
        /// </summary>
        public string GetSType()
        {
            return this.m_ComboBox_Type.Text;
        }

                
        /// <summary>
        /// Returns the names from lTest that have no equal name anywhere in lReference. Entries
        /// with a null or empty name are ignored on both sides. The comparison uses string ==,
        /// which is ordinal and case-sensitive, so "Fill" and "fill" count as different. Each
        /// missing occurrence is added, so duplicates repeat: for test names { "A", "B", "", "B" }
        /// against reference names { "A" }, the result is { "B", "B" }.
        /// </summary>
        public static List<string> GetMissingMTPProcedureData_ElementNames(List<MTPProcedureData_S> lTest, List<MTPProcedureData_S> lReference)
        {
            List<string> lMissingMTPProcedureData_ElementNames = new List<string>();
            bool bIsLeft = false;
            foreach (MTPProcedureData_S mtpProcedureData_Test in lTest)
            {
                if (!string.IsNullOrEmpty(mtpProcedureData_Test.m_Name))
                {
                    // The flag is reset for every named test entry; otherwise one match would mark
                    // all later entries as present.
                    bIsLeft = false;
                    // The inner loop never breaks early, so each named test entry is compared with
                    // every reference entry. The cost is the product of the two list lengths.
                    foreach (MTPProcedureData_S mtpProcedureData_Reference in lReference)
                    {
                        if (!string.IsNullOrEmpty(mtpProcedureData_Reference.m_Name)
                            && mtpProcedureData_Test.m_Name == mtpProcedureData_Reference.m_Name)
                        {
                            bIsLeft = true;
                        }
                    }
                    if (!bIsLeft) { lMissingMTPProcedureData_ElementNames.Add(mtpProcedureData_Test.m_Name); }
                }
            }
            return lMissingMTPProcedureData_ElementNames;
        }

        
        /// <summary>
        /// Builds a new service data object from the current control values on every call. Edits
        /// made to the returned object do not flow back into the form; SetMTPServiceData is needed
        /// for that.
        /// </summary>
        public MTPServiceData_S GetMTPServiceData()
        {
            MTPServiceData_S data = new MTPServiceData_S();

            data.m_Name = this.m_TextBox_Name.Text;
            data.m_Type = this.m_ComboBox_Type.Text;


            // Each state flag mirrors its check box's Checked value, whether or not
            // SetMTPServiceStatesDisabled has disabled that box.
            data.m_AutomaticallyCreateStates = this.m_CheckBox_States_AutomaticallyCreateStates.Checked;
            data.m_States_Idle = this.m_CheckBox_States_Idle.Checked;
            data.m_States_Resetting = this.m_CheckBox_States_Resetting.Checked;
            data.m_States_Unholding = this.m_CheckBox_States_Unholding.Checked;
            data.m_States_Holding = this.m_CheckBox_States_Holding.Checked;
            data.m_States_Held = this.m_CheckBox_States_Held.Checked;
            data.m_States_Execute = this.m_CheckBox_States_Execute.Checked;
            data.m_States_Starting = this.m_CheckBox_States_Starting.Checked;
            data.m_States_Completing = this.m_CheckBox_States_Completing.Checked;
            data.m_States_Completed = this.m_CheckBox_States_Completed.Checked;
            data.m_States_Resuming = this.m_CheckBox_States_Resuming.Checked;
            data.m_States_Paused = this.m_CheckBox_States_Paused.Checked;
            data.m_States_Pausing = this.m_CheckBox_States_Pausing.Checked;
            data.m_States_Stopped = this.m_CheckBox_States_Stopped.Checked;
            data.m_States_Stopping = this.m_CheckBox_States_Stopping.Checked;
            data.m_States_Aborting = this.m_CheckBox_States_Aborting.Checked;
            data.m_States_Aborted = this.m_CheckBox_States_Aborted.Checked;

            return data;
        }


        /// <summary>
        /// Loads a service data object into the name, type and state controls. Like the Get method,
        /// it covers only these controls and leaves the grids to their own Set methods.
        /// </summary>
        public void SetMTPServiceData(MTPServiceData_S data)
        {
            this.m_TextBox_Name.Text = data.m_Name;
            // The first type is selected in both branches, so the combo box starts from a known
            // selection before any stored type text is applied. A null or empty stored type keeps
            // that first entry.
            if (string.IsNullOrEmpty(data.m_Type))
            {
                this.m_ComboBox_Type.SelectedIndex = 0;
            }
            else
            {
                this.m_ComboBox_Type.SelectedIndex = 0;
                this.m_ComboBox_Type.Text = data.m_Type;
            }
            

            // Assigning Checked may raise CheckedChanged for each box whose value actually
            // changes, one box at a time in this order.
            this.m_CheckBox_States_AutomaticallyCreateStates.Checked = data.m_AutomaticallyCreateStates;
            this.m_CheckBox_States_Idle.Checked = data.m_States_Idle;
            this.m_CheckBox_States_Resetting.Checked = data.m_States_Resetting;
            this.m_CheckBox_States_Unholding.Checked = data.m_States_Unholding;
            this.m_CheckBox_States_Holding.Checked = data.m_States_Holding;
            this.m_CheckBox_States_Held.Checked = data.m_States_Held;
            this.m_CheckBox_States_Execute.Checked = data.m_States_Execute;
            this.m_CheckBox_States_Starting.Checked = data.m_States_Starting;
            this.m_CheckBox_States_Completing.Checked = data.m_States_Completing;
            this.m_CheckBox_States_Completed.Checked = data.m_States_Completed;
            this.m_CheckBox_States_Resuming.Checked = data.m_States_Resuming;
            this.m_CheckBox_States_Paused.Checked = data.m_States_Paused;
            this.m_CheckBox_States_Pausing.Checked = data.m_States_Pausing;
            this.m_CheckBox_States_Stopped.Checked = data.m_States_Stopped;
            this.m_CheckBox_States_Stopping.Checked = data.m_States_Stopping;
            this.m_CheckBox_States_Aborting.Checked = data.m_States_Aborting;
            this.m_CheckBox_States_Aborted.Checked = data.m_States_Aborted;

            

            // The name handler is called explicitly because a TextBox raises TextChanged only when
            // the text differs. Loading data whose name equals the current text would otherwise
            // skip the refresh.
            this.m_TextBox_Name_TextChanged(null, null);
        }


        /// <summary>
        /// Every state that is true in data gets its check box disabled, so the user cannot change
        /// it. A false state leaves its box enabled. The Checked values are not touched here; for
        /// example, data with only m_States_Held true disables just the Held box and leaves its
        /// tick as it was.
        /// </summary>
        public void SetMTPServiceStatesDisabled(MTPServiceData_S data)
        {
            // The form keeps the CloneWithType result rather than the caller's reference.
            m_DataDisabled = data.CloneWithType();
            this.m_CheckBox_States_Idle.Enabled = !data.m_States_Idle;
            this.m_CheckBox_States_Resetting.Enabled = !data.m_States_Resetting;
            this.m_CheckBox_States_Unholding.Enabled = !data.m_States_Unholding;
            this.m_CheckBox_States_Holding.Enabled = !data.m_States_Holding;
            this.m_CheckBox_States_Held.Enabled = !data.m_States_Held;
            this.m_CheckBox_States_Execute.Enabled = !data.m_States_Execute;
            this.m_CheckBox_States_Starting.Enabled = !data.m_States_Starting;
            this.m_CheckBox_States_Completing.Enabled = !data.m_States_Completing;
            this.m_CheckBox_States_Completed.Enabled = !data.m_States_Completed;
            this.m_CheckBox_States_Resuming.Enabled = !data.m_States_Resuming;
            this.m_CheckBox_States_Paused.Enabled = !data.m_States_Paused;
            this.m_CheckBox_States_Pausing.Enabled = !data.m_States_Pausing;
            this.m_CheckBox_States_Stopped.Enabled = !data.m_States_Stopped;
            this.m_CheckBox_States_Stopping.Enabled = !data.m_States_Stopping;
            this.m_CheckBox_States_Aborting.Enabled = !data.m_States_Aborting;
            this.m_CheckBox_States_Aborted.Enabled = !data.m_States_Aborted;

        }


        /// <summary>
        /// Switches the dialog between create and edit mode. It sets the button caption and the
        /// window title, and it enables every per-grid Reload button only in edit mode.
        /// </summary>
        public void SetEditMode(bool editMode)
        {
            if (editMode)
            {
                this.m_Button_Create.Text = "Edit";

                // The title text comes from an embedded resource. If that resource is absent,
                // GetManifestResourceStream returns null and the StreamReader constructor throws,
                // so the resource must be compiled into the assembly.
                Assembly assembly = Assembly.GetExecutingAssembly();
                string version = "";
                using (Stream stream = assembly.GetManifestResourceStream("BravoVex.Resources.Version.txt"))
                using (StreamReader reader = new StreamReader(stream))
                {
                    version = reader.ReadToEnd();
                }
                // Line breaks are stripped so the title stays on one line. A resource text of
                // "abc\r\n" yields the title "Edit MTP Service (Vabc)".
                version = version.Replace("\n", "");
                version = version.Replace("\r", "");
                this.Text = $"Edit MTP Service (V{version})"; // Version
                this.m_Button_Procedures_Reload.Enabled = true;
                this.m_Button_Equipment_Reload.Enabled = true;
                this.m_Button_ProcessValues_In_Reload.Enabled = true;
                this.m_Button_ProcessValues_Out_Reload.Enabled = true;
                this.m_Button_ConfigParameters_Reload.Enabled = true;
                this.m_Button_ProcedureParameters_Reload.Enabled = true;
                this.m_Button_ReportValues_Reload.Enabled = true;
            }
            else
            {
                // The create branch reads the same resource the same way and differs only in the
                // caption, the title prefix and the disabled Reload buttons.
                this.m_Button_Create.Text = "Create";

                Assembly assembly = Assembly.GetExecutingAssembly();
                string version = "";
                using (Stream stream = assembly.GetManifestResourceStream("BravoVex.Resources.Version.txt"))
                using (StreamReader reader = new StreamReader(stream))
                {
                    version = reader.ReadToEnd();
                }
                version = version.Replace("\n", "");
                version = version.Replace("\r", "");
                this.Text = $"Create MTP Service (V{version})"; // Version
                this.m_Button_Procedures_Reload.Enabled = false;                
                this.m_Button_Equipment_Reload.Enabled = false;
                this.m_Button_ProcessValues_In_Reload.Enabled = false;
                this.m_Button_ProcessValues_Out_Reload.Enabled = false;
                this.m_Button_ConfigParameters_Reload.Enabled = false;
                this.m_Button_ProcedureParameters_Reload.Enabled = false;
                this.m_Button_ReportValues_Reload.Enabled = false;
            }
        }

        

        /// <summary>
        /// Turns every procedure grid row into a new procedure data object. It assumes this column
        /// layout: 0 index, 1 selection tick (not read), 2 name, 3 tag name, 4 tag description, 5
        /// procedure ID, 6 self-completing flag. A cell that is absent or null leaves the field at
        /// the default of a new MTPProcedureData_S.
        /// </summary>
        public List<MTPProcedureData_S> GetlMTPProcedureDatas()
        {
            List<MTPProcedureData_S> lMTPProcedureDatas = new List<MTPProcedureData_S>();
            MTPProcedureData_S data;
            foreach (DataGridViewRow row in this.m_DataGridView_Procedures.Rows)
            {
                data = new MTPProcedureData_S();
                // Every cell read is guarded by the cell count and a null check, so a row with
                // fewer cells still yields an object instead of throwing.
                if (row.Cells.Count > 0 && row.Cells[0] != null && row.Cells[0].Value != null)
                {
                    data.m_Index = ObjectHelper.ConvertString2Int(row.Cells[0].Value.ToString());
                }
                if (row.Cells.Count > 2 && row.Cells[2] != null && row.Cells[2].Value != null)
                {
                    data.m_Name = row.Cells[2].Value.ToString();
                }
                if (row.Cells.Count > 3 && row.Cells[3] != null && row.Cells[3].Value != null)
                {
                    data.m_TagName = row.Cells[3].Value.ToString();
                }
                if (row.Cells.Count > 4 && row.Cells[4] != null && row.Cells[4].Value != null)
                {
                    data.m_TagDescription = row.Cells[4].Value.ToString();
                }
                if (row.Cells.Count > 5 && row.Cells[5] != null && row.Cells[5].Value != null)
                {
                    data.m_ProcedureID = ObjectHelper.ConvertString2Int(row.Cells[5].Value.ToString());
                }
                if (row.Cells.Count > 6 && row.Cells[6] != null && row.Cells[6].Value != null)
                {
                    // The flag test compares lowercased text, so it accepts both a bool cell value
                    // (True.ToString() gives "True") and the text "true". Any other text, such as
                    // "yes", reads as false.
                    data.m_IsSelfCompleting = row.Cells[6].Value.ToString().ToLower() == "true";
                }

                lMTPProcedureDatas.Add(data);
            }
            return lMTPProcedureDatas;
        }


        /// <summary>
        /// Replaces the procedure grid contents with one row per entry. The selection column is set
        /// to unticked for every row.
        /// </summary>
        public void SetlMTPProcedureDatas(List<MTPProcedureData_S> lMTPProcedureDatas)
        {
            // The grid is cleared before the null check. A null list therefore leaves an empty
            // grid and keeps the previously stored original list.
            this.m_DataGridView_Procedures.Rows.Clear();

            if (lMTPProcedureDatas == null) return;
            this.m_lOriginal_Procedures = lMTPProcedureDatas;

            foreach (MTPProcedureData_S data in lMTPProcedureDatas)
            {
                // The self-completing value goes in as "True" or "False" text; FilledRow turns it
                // back into a bool for the check box cell.
                this.m_DataGridView_Procedures.Rows.Add(FilledRow(this.m_DataGridView_Procedures, new string[] { data.m_Index.ToString(), "false", data.m_Name, data.m_TagName, data.m_TagDescription , data.m_ProcedureID.ToString(), data.m_IsSelfCompleting.ToString() }));
            }
            // The value-changed handler and the procedure ID check run once, after all rows exist,
            // rather than once per added row.
            this.m_DataGridView_Procedures_CellValueChanged(null, null);
            this.CheckUsedProcedureIDs();
        }


        /// <summary>
        /// Reads every equipment grid row into a new equipment object. It assumes this column
        /// layout: 0 index, 1 selection tick (not read), 2 name, 3 type, 4 procedure IDs stored as
        /// text. Absent or null cells leave that field at its default.
        /// </summary>
        public List<MTPEquipment_S> GetlMTPEquipments()
        {
            List<MTPEquipment_S> lMTPEquipment = new List<MTPEquipment_S>();
            MTPEquipment_S data;
            foreach (DataGridViewRow row in this.m_DataGridView_Equipment.Rows)
            {
                data = new MTPEquipment_S();
                if (row.Cells.Count > 0 && row.Cells[0] != null && row.Cells[0].Value != null)
                {
                    data.m_Index = ObjectHelper.ConvertString2Int(row.Cells[0].Value.ToString());
                }
                if (row.Cells.Count > 2 && row.Cells[2] != null && row.Cells[2].Value != null)
                {
                    data.m_Name = row.Cells[2].Value.ToString();
                }
                if (row.Cells.Count > 3 && row.Cells[3] != null && row.Cells[3].Value != null)
                {
                    data.m_Type = row.Cells[3].Value.ToString();
                }
                if (row.Cells.Count > 4 && row.Cells[4] != null && row.Cells[4].Value != null)
                {
                    // Column 4 holds the linked procedure IDs as a single string, which
                    // ObjectHelper.ConvertString2ListOfInt turns into a list of ints.
                    data.m_lProcedureIDs = ObjectHelper.ConvertString2ListOfInt(row.Cells[4].Value.ToString());
                }

                lMTPEquipment.Add(data);
            }
            return lMTPEquipment;
        }

        /// <summary>
        /// A new row of the grid with its cells already filled. Mono's Rows.Add(values) inserts the
        /// row first and fills it afterwards, raising CurrentCellChanged and CellValueChanged on
        /// empty cells; adding a filled row gives the order .NET's Rows.Add(values) has. Mono's
        /// check box cells show only bool values, so a "true" / "false" text is given as a bool.
        /// </summary>
        protected static DataGridViewRow FilledRow(DataGridView dataGridView, params object[] values)
        {
            // Cloning the grid's RowTemplate gives the new row the template's style and height
            // before it joins the grid.
            DataGridViewRow row = (DataGridViewRow)dataGridView.RowTemplate.Clone();
            // CreateCells makes one cell per grid column and fills them with the values in column
            // order.
            row.CreateCells(dataGridView, values);
            // Only string values in check box cells are converted. The lowercase comparison maps
            // "True" and "TRUE" to true, and every other text, including "1", to false. Values in
            // other cells keep their original type.
            foreach (DataGridViewCell cell in row.Cells)
                if (cell is DataGridViewCheckBoxCell && cell.Value is string)
                    cell.Value = cell.Value.ToString().ToLower() == "true";
            return row;
        }
        #endregion
    }
}
