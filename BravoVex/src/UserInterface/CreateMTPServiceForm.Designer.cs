namespace BravoVex.UserInterface
{
    partial class CreateMTPServiceForm
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_Label_Name = new System.Windows.Forms.Label();
            this.m_TextBox_Name = new System.Windows.Forms.TextBox();
            this.m_Label_Type = new System.Windows.Forms.Label();
            this.m_ComboBox_Type = new System.Windows.Forms.ComboBox();
            this.m_Button_Create = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.m_CheckBox_States_AutomaticallyCreateStates = new System.Windows.Forms.CheckBox();
            this.m_TabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.m_GroupBox_States_ServiceStates = new System.Windows.Forms.GroupBox();
            this.m_Panel_States_ServiceStates = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_CheckBox_States_Aborted = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_States_Aborting = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_States_Stopping = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_States_Stopped = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_States_Pausing = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_States_Paused = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_States_Resuming = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_States_Completed = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_States_Completing = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_States_Starting = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_States_Execute = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_States_Held = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_States_Holding = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_States_Unholding = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_States_Resetting = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_States_Idle = new System.Windows.Forms.CheckBox();
            this.m_Button_States_Default = new System.Windows.Forms.Button();
            this.m_Button_States_None = new System.Windows.Forms.Button();
            this.m_Button_States_All = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.m_Button_Procedures_None = new System.Windows.Forms.Button();
            this.m_Button_Procedures_All = new System.Windows.Forms.Button();
            this.m_Button_Procedures_Reload = new System.Windows.Forms.Button();
            this.m_Button_Procedures_Delete = new System.Windows.Forms.Button();
            this.m_Button_Procedures_Add = new System.Windows.Forms.Button();
            this.m_DataGridView_Procedures = new System.Windows.Forms.DataGridView();
            this.m_DataGridView_Procedures_Index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_DataGridView_Procedures_Selected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.m_DataGridView_Procedures_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_DataGridView_Procedures_TagName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_DataGridView_Procedures_TagDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_DataGridView_Procedures_ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_DataGridView_Procedures_IsSelfCompleting = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_DataGridView_Equipment = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_DataGridView_Equipment_Procedures = new System.Windows.Forms.DataGridView();
            this.m_DataGridView_Equipment_Procedures_Selected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.m_DataGridView_Equipment_Procedures_Procedures = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_DataGridView_Equipment_Procedures_ProcedureID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_Button_Equipment_None = new System.Windows.Forms.Button();
            this.m_Button_Equipment_All = new System.Windows.Forms.Button();
            this.m_Button_Equipment_Reload = new System.Windows.Forms.Button();
            this.m_Button_Equipment_Delete = new System.Windows.Forms.Button();
            this.m_Button_Equipment_Add = new System.Windows.Forms.Button();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.m_DataGridView_ProcessValues_In = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn2 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_DataGridView_ProcessValues_In_Procedures = new System.Windows.Forms.DataGridView();
            this.dataGridViewCheckBoxColumn3 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_Button_ProcessValues_In_None = new System.Windows.Forms.Button();
            this.m_Button_ProcessValues_In_All = new System.Windows.Forms.Button();
            this.m_Button_ProcessValues_In_Reload = new System.Windows.Forms.Button();
            this.m_Button_ProcessValues_In_Delete = new System.Windows.Forms.Button();
            this.m_Button_ProcessValues_In_Add = new System.Windows.Forms.Button();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.m_DataGridView_ProcessValues_Out = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn4 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewComboBoxColumn2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_DataGridView_ProcessValues_Out_Procedures = new System.Windows.Forms.DataGridView();
            this.dataGridViewCheckBoxColumn5 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn14 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_Button_ProcessValues_Out_None = new System.Windows.Forms.Button();
            this.m_Button_ProcessValues_Out_All = new System.Windows.Forms.Button();
            this.m_Button_ProcessValues_Out_Reload = new System.Windows.Forms.Button();
            this.m_Button_ProcessValues_Out_Delete = new System.Windows.Forms.Button();
            this.m_Button_ProcessValues_Out_Add = new System.Windows.Forms.Button();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.splitContainer8 = new System.Windows.Forms.SplitContainer();
            this.m_DataGridView_ConfigParameters = new System.Windows.Forms.DataGridView();
            this.m_DataGridView_ConfigParameters_Initialization = new System.Windows.Forms.DataGridView();
            this.m_Button_ConfigParameters_None = new System.Windows.Forms.Button();
            this.m_Button_ConfigParameters_All = new System.Windows.Forms.Button();
            this.m_Button_ConfigParameters_Reload = new System.Windows.Forms.Button();
            this.m_Button_ConfigParameters_Delete = new System.Windows.Forms.Button();
            this.m_Button_ConfigParameters_Add = new System.Windows.Forms.Button();
            this.tabPage8 = new System.Windows.Forms.TabPage();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.m_DataGridView_ProcedureParameters = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn19 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn7 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn20 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewComboBoxColumn3 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn21 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.splitContainer6 = new System.Windows.Forms.SplitContainer();
            this.m_DataGridView_ProcedureParameters_Procedures = new System.Windows.Forms.DataGridView();
            this.dataGridViewCheckBoxColumn8 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn22 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn23 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_DataGridView_ProcedureParameters_Initialization = new System.Windows.Forms.DataGridView();
            this.m_Button_ProcedureParameters_None = new System.Windows.Forms.Button();
            this.m_Button_ProcedureParameters_All = new System.Windows.Forms.Button();
            this.m_Button_ProcedureParameters_Reload = new System.Windows.Forms.Button();
            this.m_Button_ProcedureParameters_Delete = new System.Windows.Forms.Button();
            this.m_Button_ProcedureParameters_Add = new System.Windows.Forms.Button();
            this.tabPage9 = new System.Windows.Forms.TabPage();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.m_DataGridView_ReportValues = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn24 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn9 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn25 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewComboBoxColumn4 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewTextBoxColumn26 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn27 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn28 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.splitContainer7 = new System.Windows.Forms.SplitContainer();
            this.m_DataGridView_ReportValues_Procedures = new System.Windows.Forms.DataGridView();
            this.dataGridViewCheckBoxColumn10 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn29 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn30 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_DataGridView_ReportValues_Initialization = new System.Windows.Forms.DataGridView();
            this.m_Button_ReportValues_None = new System.Windows.Forms.Button();
            this.m_Button_ReportValues_All = new System.Windows.Forms.Button();
            this.m_Button_ReportValues_Reload = new System.Windows.Forms.Button();
            this.m_Button_ReportValues_Delete = new System.Windows.Forms.Button();
            this.m_Button_ReportValues_Add = new System.Windows.Forms.Button();
            this.m_Button_Prev = new System.Windows.Forms.Button();
            this.m_Button_Next = new System.Windows.Forms.Button();
            this.m_Button_Reload = new System.Windows.Forms.Button();
            this.dataGridViewCheckBoxColumn13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn33 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn31 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn32 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn15 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn6 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn16 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewTextBoxColumn17 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn18 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_TabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.m_GroupBox_States_ServiceStates.SuspendLayout();
            this.m_Panel_States_ServiceStates.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_Procedures)).BeginInit();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_Equipment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_Equipment_Procedures)).BeginInit();
            this.tabPage5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ProcessValues_In)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ProcessValues_In_Procedures)).BeginInit();
            this.tabPage6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ProcessValues_Out)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ProcessValues_Out_Procedures)).BeginInit();
            this.tabPage7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer8)).BeginInit();
            this.splitContainer8.Panel1.SuspendLayout();
            this.splitContainer8.Panel2.SuspendLayout();
            this.splitContainer8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ConfigParameters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ConfigParameters_Initialization)).BeginInit();
            this.tabPage8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ProcedureParameters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer6)).BeginInit();
            this.splitContainer6.Panel1.SuspendLayout();
            this.splitContainer6.Panel2.SuspendLayout();
            this.splitContainer6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ProcedureParameters_Procedures)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ProcedureParameters_Initialization)).BeginInit();
            this.tabPage9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).BeginInit();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ReportValues)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer7)).BeginInit();
            this.splitContainer7.Panel1.SuspendLayout();
            this.splitContainer7.Panel2.SuspendLayout();
            this.splitContainer7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ReportValues_Procedures)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ReportValues_Initialization)).BeginInit();
            this.SuspendLayout();
            // 
            // m_Label_Name
            // 
            this.m_Label_Name.AutoSize = true;
            this.m_Label_Name.Location = new System.Drawing.Point(6, 9);
            this.m_Label_Name.Name = "m_Label_Name";
            this.m_Label_Name.Size = new System.Drawing.Size(38, 13);
            this.m_Label_Name.TabIndex = 0;
            this.m_Label_Name.Text = "Name:";
            // 
            // m_TextBox_Name
            // 
            this.m_TextBox_Name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_TextBox_Name.Location = new System.Drawing.Point(50, 6);
            this.m_TextBox_Name.Name = "m_TextBox_Name";
            this.m_TextBox_Name.Size = new System.Drawing.Size(668, 20);
            this.m_TextBox_Name.TabIndex = 1;
            this.m_TextBox_Name.TextChanged += new System.EventHandler(this.m_TextBox_Name_TextChanged);
            // 
            // m_Label_Type
            // 
            this.m_Label_Type.AutoSize = true;
            this.m_Label_Type.Location = new System.Drawing.Point(6, 35);
            this.m_Label_Type.Name = "m_Label_Type";
            this.m_Label_Type.Size = new System.Drawing.Size(34, 13);
            this.m_Label_Type.TabIndex = 2;
            this.m_Label_Type.Text = "Type:";
            // 
            // m_ComboBox_Type
            // 
            this.m_ComboBox_Type.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ComboBox_Type.FormattingEnabled = true;
            this.m_ComboBox_Type.Items.AddRange(new object[] {
            "ServiceControl",
            "SimpleContinuousServiceControl",
            "SimpleSelfCompletingServiceControl"});
            this.m_ComboBox_Type.Location = new System.Drawing.Point(50, 32);
            this.m_ComboBox_Type.Name = "m_ComboBox_Type";
            this.m_ComboBox_Type.Size = new System.Drawing.Size(668, 21);
            this.m_ComboBox_Type.TabIndex = 3;
            this.m_ComboBox_Type.SelectedIndexChanged += new System.EventHandler(this.m_ComboBox_Type_SelectedIndexChanged);
            // 
            // m_Button_Create
            // 
            this.m_Button_Create.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Button_Create.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_Button_Create.Location = new System.Drawing.Point(616, 526);
            this.m_Button_Create.Name = "m_Button_Create";
            this.m_Button_Create.Size = new System.Drawing.Size(75, 23);
            this.m_Button_Create.TabIndex = 4;
            this.m_Button_Create.Text = "Create";
            this.m_Button_Create.UseVisualStyleBackColor = true;
            this.m_Button_Create.Click += new System.EventHandler(this.m_Button_Create_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(697, 526);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 4;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // m_CheckBox_States_AutomaticallyCreateStates
            // 
            this.m_CheckBox_States_AutomaticallyCreateStates.AutoSize = true;
            this.m_CheckBox_States_AutomaticallyCreateStates.Location = new System.Drawing.Point(7, 6);
            this.m_CheckBox_States_AutomaticallyCreateStates.Name = "m_CheckBox_States_AutomaticallyCreateStates";
            this.m_CheckBox_States_AutomaticallyCreateStates.Size = new System.Drawing.Size(154, 17);
            this.m_CheckBox_States_AutomaticallyCreateStates.TabIndex = 0;
            this.m_CheckBox_States_AutomaticallyCreateStates.Text = "Automatically create States";
            this.m_CheckBox_States_AutomaticallyCreateStates.UseVisualStyleBackColor = true;
            // 
            // m_TabControl
            // 
            this.m_TabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_TabControl.Controls.Add(this.tabPage1);
            this.m_TabControl.Controls.Add(this.tabPage2);
            this.m_TabControl.Controls.Add(this.tabPage3);
            this.m_TabControl.Controls.Add(this.tabPage4);
            this.m_TabControl.Controls.Add(this.tabPage5);
            this.m_TabControl.Controls.Add(this.tabPage6);
            this.m_TabControl.Controls.Add(this.tabPage7);
            this.m_TabControl.Controls.Add(this.tabPage8);
            this.m_TabControl.Controls.Add(this.tabPage9);
            this.m_TabControl.Location = new System.Drawing.Point(12, 12);
            this.m_TabControl.Name = "m_TabControl";
            this.m_TabControl.SelectedIndex = 0;
            this.m_TabControl.Size = new System.Drawing.Size(760, 508);
            this.m_TabControl.TabIndex = 6;
            this.m_TabControl.SelectedIndexChanged += new System.EventHandler(this.m_TabControl_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.m_TextBox_Name);
            this.tabPage1.Controls.Add(this.m_ComboBox_Type);
            this.tabPage1.Controls.Add(this.m_Label_Name);
            this.tabPage1.Controls.Add(this.m_Label_Type);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(752, 482);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.m_GroupBox_States_ServiceStates);
            this.tabPage2.Controls.Add(this.m_Button_States_Default);
            this.tabPage2.Controls.Add(this.m_Button_States_None);
            this.tabPage2.Controls.Add(this.m_Button_States_All);
            this.tabPage2.Controls.Add(this.m_CheckBox_States_AutomaticallyCreateStates);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(752, 482);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "States";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // m_GroupBox_States_ServiceStates
            // 
            this.m_GroupBox_States_ServiceStates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_GroupBox_States_ServiceStates.Controls.Add(this.m_Panel_States_ServiceStates);
            this.m_GroupBox_States_ServiceStates.Location = new System.Drawing.Point(7, 30);
            this.m_GroupBox_States_ServiceStates.Name = "m_GroupBox_States_ServiceStates";
            this.m_GroupBox_States_ServiceStates.Size = new System.Drawing.Size(717, 408);
            this.m_GroupBox_States_ServiceStates.TabIndex = 1;
            this.m_GroupBox_States_ServiceStates.TabStop = false;
            this.m_GroupBox_States_ServiceStates.Text = "Service States";
            // 
            // m_Panel_States_ServiceStates
            // 
            this.m_Panel_States_ServiceStates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Panel_States_ServiceStates.AutoScroll = true;
            this.m_Panel_States_ServiceStates.Controls.Add(this.panel1);
            this.m_Panel_States_ServiceStates.Location = new System.Drawing.Point(6, 19);
            this.m_Panel_States_ServiceStates.Name = "m_Panel_States_ServiceStates";
            this.m_Panel_States_ServiceStates.Size = new System.Drawing.Size(705, 383);
            this.m_Panel_States_ServiceStates.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BackgroundImage = global::BravoVex.Properties.Resources.ServiceStates;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.panel1.Controls.Add(this.m_CheckBox_States_Aborted);
            this.panel1.Controls.Add(this.m_CheckBox_States_Aborting);
            this.panel1.Controls.Add(this.m_CheckBox_States_Stopping);
            this.panel1.Controls.Add(this.m_CheckBox_States_Stopped);
            this.panel1.Controls.Add(this.m_CheckBox_States_Pausing);
            this.panel1.Controls.Add(this.m_CheckBox_States_Paused);
            this.panel1.Controls.Add(this.m_CheckBox_States_Resuming);
            this.panel1.Controls.Add(this.m_CheckBox_States_Completed);
            this.panel1.Controls.Add(this.m_CheckBox_States_Completing);
            this.panel1.Controls.Add(this.m_CheckBox_States_Starting);
            this.panel1.Controls.Add(this.m_CheckBox_States_Execute);
            this.panel1.Controls.Add(this.m_CheckBox_States_Held);
            this.panel1.Controls.Add(this.m_CheckBox_States_Holding);
            this.panel1.Controls.Add(this.m_CheckBox_States_Unholding);
            this.panel1.Controls.Add(this.m_CheckBox_States_Resetting);
            this.panel1.Controls.Add(this.m_CheckBox_States_Idle);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(700, 380);
            this.panel1.TabIndex = 0;
            // 
            // m_CheckBox_States_Aborted
            // 
            this.m_CheckBox_States_Aborted.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_CheckBox_States_Aborted.Location = new System.Drawing.Point(235, 316);
            this.m_CheckBox_States_Aborted.Name = "m_CheckBox_States_Aborted";
            this.m_CheckBox_States_Aborted.Size = new System.Drawing.Size(92, 40);
            this.m_CheckBox_States_Aborted.TabIndex = 1;
            this.m_CheckBox_States_Aborted.Text = "                  ";
            this.m_CheckBox_States_Aborted.UseVisualStyleBackColor = true;
            // 
            // m_CheckBox_States_Aborting
            // 
            this.m_CheckBox_States_Aborting.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_CheckBox_States_Aborting.Location = new System.Drawing.Point(413, 316);
            this.m_CheckBox_States_Aborting.Name = "m_CheckBox_States_Aborting";
            this.m_CheckBox_States_Aborting.Size = new System.Drawing.Size(92, 40);
            this.m_CheckBox_States_Aborting.TabIndex = 1;
            this.m_CheckBox_States_Aborting.Text = "                  ";
            this.m_CheckBox_States_Aborting.UseVisualStyleBackColor = true;
            // 
            // m_CheckBox_States_Stopping
            // 
            this.m_CheckBox_States_Stopping.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_CheckBox_States_Stopping.Location = new System.Drawing.Point(413, 257);
            this.m_CheckBox_States_Stopping.Name = "m_CheckBox_States_Stopping";
            this.m_CheckBox_States_Stopping.Size = new System.Drawing.Size(92, 40);
            this.m_CheckBox_States_Stopping.TabIndex = 1;
            this.m_CheckBox_States_Stopping.Text = "                  ";
            this.m_CheckBox_States_Stopping.UseVisualStyleBackColor = true;
            // 
            // m_CheckBox_States_Stopped
            // 
            this.m_CheckBox_States_Stopped.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_CheckBox_States_Stopped.Location = new System.Drawing.Point(235, 257);
            this.m_CheckBox_States_Stopped.Name = "m_CheckBox_States_Stopped";
            this.m_CheckBox_States_Stopped.Size = new System.Drawing.Size(92, 40);
            this.m_CheckBox_States_Stopped.TabIndex = 1;
            this.m_CheckBox_States_Stopped.Text = "                  ";
            this.m_CheckBox_States_Stopped.UseVisualStyleBackColor = true;
            // 
            // m_CheckBox_States_Pausing
            // 
            this.m_CheckBox_States_Pausing.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_CheckBox_States_Pausing.Location = new System.Drawing.Point(452, 23);
            this.m_CheckBox_States_Pausing.Name = "m_CheckBox_States_Pausing";
            this.m_CheckBox_States_Pausing.Size = new System.Drawing.Size(92, 40);
            this.m_CheckBox_States_Pausing.TabIndex = 1;
            this.m_CheckBox_States_Pausing.Text = "                ";
            this.m_CheckBox_States_Pausing.UseVisualStyleBackColor = true;
            // 
            // m_CheckBox_States_Paused
            // 
            this.m_CheckBox_States_Paused.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_CheckBox_States_Paused.Location = new System.Drawing.Point(313, 23);
            this.m_CheckBox_States_Paused.Name = "m_CheckBox_States_Paused";
            this.m_CheckBox_States_Paused.Size = new System.Drawing.Size(92, 40);
            this.m_CheckBox_States_Paused.TabIndex = 1;
            this.m_CheckBox_States_Paused.Text = "              ";
            this.m_CheckBox_States_Paused.UseVisualStyleBackColor = true;
            // 
            // m_CheckBox_States_Resuming
            // 
            this.m_CheckBox_States_Resuming.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_CheckBox_States_Resuming.Location = new System.Drawing.Point(165, 23);
            this.m_CheckBox_States_Resuming.Name = "m_CheckBox_States_Resuming";
            this.m_CheckBox_States_Resuming.Size = new System.Drawing.Size(92, 40);
            this.m_CheckBox_States_Resuming.TabIndex = 1;
            this.m_CheckBox_States_Resuming.Text = "                  ";
            this.m_CheckBox_States_Resuming.UseVisualStyleBackColor = true;
            // 
            // m_CheckBox_States_Completed
            // 
            this.m_CheckBox_States_Completed.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_CheckBox_States_Completed.Location = new System.Drawing.Point(584, 98);
            this.m_CheckBox_States_Completed.Name = "m_CheckBox_States_Completed";
            this.m_CheckBox_States_Completed.Size = new System.Drawing.Size(92, 40);
            this.m_CheckBox_States_Completed.TabIndex = 1;
            this.m_CheckBox_States_Completed.Text = "                      ";
            this.m_CheckBox_States_Completed.UseVisualStyleBackColor = true;
            // 
            // m_CheckBox_States_Completing
            // 
            this.m_CheckBox_States_Completing.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_CheckBox_States_Completing.Location = new System.Drawing.Point(452, 98);
            this.m_CheckBox_States_Completing.Name = "m_CheckBox_States_Completing";
            this.m_CheckBox_States_Completing.Size = new System.Drawing.Size(92, 40);
            this.m_CheckBox_States_Completing.TabIndex = 1;
            this.m_CheckBox_States_Completing.Text = "                      ";
            this.m_CheckBox_States_Completing.UseVisualStyleBackColor = true;
            // 
            // m_CheckBox_States_Starting
            // 
            this.m_CheckBox_States_Starting.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_CheckBox_States_Starting.Location = new System.Drawing.Point(165, 98);
            this.m_CheckBox_States_Starting.Name = "m_CheckBox_States_Starting";
            this.m_CheckBox_States_Starting.Size = new System.Drawing.Size(92, 40);
            this.m_CheckBox_States_Starting.TabIndex = 1;
            this.m_CheckBox_States_Starting.Text = "                 ";
            this.m_CheckBox_States_Starting.UseVisualStyleBackColor = true;
            // 
            // m_CheckBox_States_Execute
            // 
            this.m_CheckBox_States_Execute.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_CheckBox_States_Execute.Location = new System.Drawing.Point(313, 111);
            this.m_CheckBox_States_Execute.Name = "m_CheckBox_States_Execute";
            this.m_CheckBox_States_Execute.Size = new System.Drawing.Size(92, 40);
            this.m_CheckBox_States_Execute.TabIndex = 1;
            this.m_CheckBox_States_Execute.Text = "               ";
            this.m_CheckBox_States_Execute.UseVisualStyleBackColor = true;
            // 
            // m_CheckBox_States_Held
            // 
            this.m_CheckBox_States_Held.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_CheckBox_States_Held.Location = new System.Drawing.Point(313, 194);
            this.m_CheckBox_States_Held.Name = "m_CheckBox_States_Held";
            this.m_CheckBox_States_Held.Size = new System.Drawing.Size(92, 40);
            this.m_CheckBox_States_Held.TabIndex = 1;
            this.m_CheckBox_States_Held.Text = "          ";
            this.m_CheckBox_States_Held.UseVisualStyleBackColor = true;
            // 
            // m_CheckBox_States_Holding
            // 
            this.m_CheckBox_States_Holding.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_CheckBox_States_Holding.Location = new System.Drawing.Point(452, 194);
            this.m_CheckBox_States_Holding.Name = "m_CheckBox_States_Holding";
            this.m_CheckBox_States_Holding.Size = new System.Drawing.Size(92, 40);
            this.m_CheckBox_States_Holding.TabIndex = 1;
            this.m_CheckBox_States_Holding.Text = "               ";
            this.m_CheckBox_States_Holding.UseVisualStyleBackColor = true;
            // 
            // m_CheckBox_States_Unholding
            // 
            this.m_CheckBox_States_Unholding.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_CheckBox_States_Unholding.Location = new System.Drawing.Point(165, 194);
            this.m_CheckBox_States_Unholding.Name = "m_CheckBox_States_Unholding";
            this.m_CheckBox_States_Unholding.Size = new System.Drawing.Size(92, 40);
            this.m_CheckBox_States_Unholding.TabIndex = 1;
            this.m_CheckBox_States_Unholding.Text = "                    ";
            this.m_CheckBox_States_Unholding.UseVisualStyleBackColor = true;
            // 
            // m_CheckBox_States_Resetting
            // 
            this.m_CheckBox_States_Resetting.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_CheckBox_States_Resetting.Location = new System.Drawing.Point(29, 180);
            this.m_CheckBox_States_Resetting.Name = "m_CheckBox_States_Resetting";
            this.m_CheckBox_States_Resetting.Size = new System.Drawing.Size(92, 40);
            this.m_CheckBox_States_Resetting.TabIndex = 1;
            this.m_CheckBox_States_Resetting.Text = "                    ";
            this.m_CheckBox_States_Resetting.UseVisualStyleBackColor = true;
            // 
            // m_CheckBox_States_Idle
            // 
            this.m_CheckBox_States_Idle.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_CheckBox_States_Idle.Location = new System.Drawing.Point(29, 98);
            this.m_CheckBox_States_Idle.Name = "m_CheckBox_States_Idle";
            this.m_CheckBox_States_Idle.Size = new System.Drawing.Size(92, 40);
            this.m_CheckBox_States_Idle.TabIndex = 0;
            this.m_CheckBox_States_Idle.UseVisualStyleBackColor = true;
            // 
            // m_Button_States_Default
            // 
            this.m_Button_States_Default.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_Button_States_Default.Location = new System.Drawing.Point(169, 444);
            this.m_Button_States_Default.Name = "m_Button_States_Default";
            this.m_Button_States_Default.Size = new System.Drawing.Size(75, 23);
            this.m_Button_States_Default.TabIndex = 7;
            this.m_Button_States_Default.Text = "Default";
            this.m_Button_States_Default.UseVisualStyleBackColor = true;
            this.m_Button_States_Default.Click += new System.EventHandler(this.m_Button_States_Default_Click);
            // 
            // m_Button_States_None
            // 
            this.m_Button_States_None.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_Button_States_None.Location = new System.Drawing.Point(88, 444);
            this.m_Button_States_None.Name = "m_Button_States_None";
            this.m_Button_States_None.Size = new System.Drawing.Size(75, 23);
            this.m_Button_States_None.TabIndex = 7;
            this.m_Button_States_None.Text = "None";
            this.m_Button_States_None.UseVisualStyleBackColor = true;
            this.m_Button_States_None.Click += new System.EventHandler(this.m_Button_States_None_Click);
            // 
            // m_Button_States_All
            // 
            this.m_Button_States_All.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_Button_States_All.Location = new System.Drawing.Point(7, 444);
            this.m_Button_States_All.Name = "m_Button_States_All";
            this.m_Button_States_All.Size = new System.Drawing.Size(75, 23);
            this.m_Button_States_All.TabIndex = 7;
            this.m_Button_States_All.Text = "All";
            this.m_Button_States_All.UseVisualStyleBackColor = true;
            this.m_Button_States_All.Click += new System.EventHandler(this.m_Button_States_All_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.m_Button_Procedures_None);
            this.tabPage3.Controls.Add(this.m_Button_Procedures_All);
            this.tabPage3.Controls.Add(this.m_Button_Procedures_Reload);
            this.tabPage3.Controls.Add(this.m_Button_Procedures_Delete);
            this.tabPage3.Controls.Add(this.m_Button_Procedures_Add);
            this.tabPage3.Controls.Add(this.m_DataGridView_Procedures);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(6);
            this.tabPage3.Size = new System.Drawing.Size(752, 482);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Procedures";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // m_Button_Procedures_None
            // 
            this.m_Button_Procedures_None.Location = new System.Drawing.Point(252, 7);
            this.m_Button_Procedures_None.Name = "m_Button_Procedures_None";
            this.m_Button_Procedures_None.Size = new System.Drawing.Size(75, 23);
            this.m_Button_Procedures_None.TabIndex = 3;
            this.m_Button_Procedures_None.Text = "None";
            this.m_Button_Procedures_None.UseVisualStyleBackColor = true;
            this.m_Button_Procedures_None.Click += new System.EventHandler(this.m_Button_Procedures_None_Click);
            // 
            // m_Button_Procedures_All
            // 
            this.m_Button_Procedures_All.Location = new System.Drawing.Point(170, 7);
            this.m_Button_Procedures_All.Name = "m_Button_Procedures_All";
            this.m_Button_Procedures_All.Size = new System.Drawing.Size(75, 23);
            this.m_Button_Procedures_All.TabIndex = 2;
            this.m_Button_Procedures_All.Text = "All";
            this.m_Button_Procedures_All.UseVisualStyleBackColor = true;
            this.m_Button_Procedures_All.Click += new System.EventHandler(this.m_Button_Procedures_All_Click);
            // 
            // m_Button_Procedures_Reload
            // 
            this.m_Button_Procedures_Reload.Location = new System.Drawing.Point(333, 6);
            this.m_Button_Procedures_Reload.Name = "m_Button_Procedures_Reload";
            this.m_Button_Procedures_Reload.Size = new System.Drawing.Size(75, 23);
            this.m_Button_Procedures_Reload.TabIndex = 1;
            this.m_Button_Procedures_Reload.Text = "Revert";
            this.m_Button_Procedures_Reload.UseVisualStyleBackColor = true;
            this.m_Button_Procedures_Reload.Click += new System.EventHandler(this.m_Button_Procedures_Reload_Click);
            // 
            // m_Button_Procedures_Delete
            // 
            this.m_Button_Procedures_Delete.Enabled = false;
            this.m_Button_Procedures_Delete.Location = new System.Drawing.Point(88, 6);
            this.m_Button_Procedures_Delete.Name = "m_Button_Procedures_Delete";
            this.m_Button_Procedures_Delete.Size = new System.Drawing.Size(75, 23);
            this.m_Button_Procedures_Delete.TabIndex = 1;
            this.m_Button_Procedures_Delete.Text = "Delete";
            this.m_Button_Procedures_Delete.UseVisualStyleBackColor = true;
            this.m_Button_Procedures_Delete.Click += new System.EventHandler(this.m_Button_Procedures_Delete_Click);
            // 
            // m_Button_Procedures_Add
            // 
            this.m_Button_Procedures_Add.Location = new System.Drawing.Point(7, 7);
            this.m_Button_Procedures_Add.Name = "m_Button_Procedures_Add";
            this.m_Button_Procedures_Add.Size = new System.Drawing.Size(75, 23);
            this.m_Button_Procedures_Add.TabIndex = 1;
            this.m_Button_Procedures_Add.Text = "Add";
            this.m_Button_Procedures_Add.UseVisualStyleBackColor = true;
            this.m_Button_Procedures_Add.Click += new System.EventHandler(this.m_Button_Procedures_Add_Click);
            // 
            // m_DataGridView_Procedures
            // 
            this.m_DataGridView_Procedures.AllowUserToAddRows = false;
            this.m_DataGridView_Procedures.AllowUserToDeleteRows = false;
            this.m_DataGridView_Procedures.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_DataGridView_Procedures.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridView_Procedures.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_DataGridView_Procedures_Index,
            this.m_DataGridView_Procedures_Selected,
            this.m_DataGridView_Procedures_Name,
            this.m_DataGridView_Procedures_TagName,
            this.m_DataGridView_Procedures_TagDescription,
            this.m_DataGridView_Procedures_ID,
            this.m_DataGridView_Procedures_IsSelfCompleting});
            this.m_DataGridView_Procedures.Location = new System.Drawing.Point(7, 36);
            this.m_DataGridView_Procedures.MultiSelect = false;
            this.m_DataGridView_Procedures.Name = "m_DataGridView_Procedures";
            this.m_DataGridView_Procedures.RowHeadersVisible = false;
            this.m_DataGridView_Procedures.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView_Procedures.Size = new System.Drawing.Size(736, 437);
            this.m_DataGridView_Procedures.TabIndex = 0;
            this.m_DataGridView_Procedures.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.m_DataGridView_Procedures_CellValidating);
            this.m_DataGridView_Procedures.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_Procedures_CellValueChanged);
            this.m_DataGridView_Procedures.CurrentCellChanged += new System.EventHandler(this.m_DataGridView_Procedures_CurrentCellChanged);
            this.m_DataGridView_Procedures.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_DataGridView_Procedures_CurrentCellDirtyStateChanged);
            this.m_DataGridView_Procedures.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.m_DataGridView_Procedures_EditingControlShowing);
            // 
            // m_DataGridView_Procedures_Index
            // 
            this.m_DataGridView_Procedures_Index.HeaderText = "Index";
            this.m_DataGridView_Procedures_Index.Name = "m_DataGridView_Procedures_Index";
            this.m_DataGridView_Procedures_Index.ReadOnly = true;
            this.m_DataGridView_Procedures_Index.Visible = false;
            // 
            // m_DataGridView_Procedures_Selected
            // 
            this.m_DataGridView_Procedures_Selected.HeaderText = "";
            this.m_DataGridView_Procedures_Selected.Name = "m_DataGridView_Procedures_Selected";
            this.m_DataGridView_Procedures_Selected.Width = 24;
            // 
            // m_DataGridView_Procedures_Name
            // 
            this.m_DataGridView_Procedures_Name.HeaderText = "Variable Name";
            this.m_DataGridView_Procedures_Name.Name = "m_DataGridView_Procedures_Name";
            this.m_DataGridView_Procedures_Name.ToolTipText = "Name of the variable";
            this.m_DataGridView_Procedures_Name.Width = 180;
            // 
            // m_DataGridView_Procedures_TagName
            // 
            this.m_DataGridView_Procedures_TagName.HeaderText = "TagName";
            this.m_DataGridView_Procedures_TagName.Name = "m_DataGridView_Procedures_TagName";
            this.m_DataGridView_Procedures_TagName.Width = 180;
            // 
            // m_DataGridView_Procedures_TagDescription
            // 
            this.m_DataGridView_Procedures_TagDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_DataGridView_Procedures_TagDescription.HeaderText = "TagDescription";
            this.m_DataGridView_Procedures_TagDescription.Name = "m_DataGridView_Procedures_TagDescription";
            // 
            // m_DataGridView_Procedures_ID
            // 
            this.m_DataGridView_Procedures_ID.HeaderText = "ID";
            this.m_DataGridView_Procedures_ID.Name = "m_DataGridView_Procedures_ID";
            this.m_DataGridView_Procedures_ID.Width = 50;
            // 
            // m_DataGridView_Procedures_IsSelfCompleting
            // 
            this.m_DataGridView_Procedures_IsSelfCompleting.HeaderText = "IsSelfCompleting";
            this.m_DataGridView_Procedures_IsSelfCompleting.Name = "m_DataGridView_Procedures_IsSelfCompleting";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.splitContainer1);
            this.tabPage4.Controls.Add(this.m_Button_Equipment_None);
            this.tabPage4.Controls.Add(this.m_Button_Equipment_All);
            this.tabPage4.Controls.Add(this.m_Button_Equipment_Reload);
            this.tabPage4.Controls.Add(this.m_Button_Equipment_Delete);
            this.tabPage4.Controls.Add(this.m_Button_Equipment_Add);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(752, 482);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Equipment";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(7, 36);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.m_DataGridView_Equipment);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.m_DataGridView_Equipment_Procedures);
            this.splitContainer1.Size = new System.Drawing.Size(736, 437);
            this.splitContainer1.SplitterDistance = 515;
            this.splitContainer1.TabIndex = 11;
            // 
            // m_DataGridView_Equipment
            // 
            this.m_DataGridView_Equipment.AllowUserToAddRows = false;
            this.m_DataGridView_Equipment.AllowUserToDeleteRows = false;
            this.m_DataGridView_Equipment.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridView_Equipment.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewCheckBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn5});
            this.m_DataGridView_Equipment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridView_Equipment.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridView_Equipment.MultiSelect = false;
            this.m_DataGridView_Equipment.Name = "m_DataGridView_Equipment";
            this.m_DataGridView_Equipment.RowHeadersVisible = false;
            this.m_DataGridView_Equipment.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView_Equipment.Size = new System.Drawing.Size(515, 437);
            this.m_DataGridView_Equipment.TabIndex = 4;
            this.m_DataGridView_Equipment.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_Equipment_CellValueChanged);
            this.m_DataGridView_Equipment.CurrentCellChanged += new System.EventHandler(this.m_DataGridView_Equipment_CurrentCellChanged);
            this.m_DataGridView_Equipment.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_DataGridView_Equipment_CurrentCellDirtyStateChanged);
            this.m_DataGridView_Equipment.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.m_DataGridView_Equipment_EditingControlShowing);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Index";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Visible = false;
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.HeaderText = "";
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            this.dataGridViewCheckBoxColumn1.Width = 24;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Variable Name";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ToolTipText = "Name of the variable";
            this.dataGridViewTextBoxColumn2.Width = 180;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn3.HeaderText = "Type";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn3.Sorted = true;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.HeaderText = "Procedures";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.ToolTipText = "Associated Procedures";
            this.dataGridViewTextBoxColumn5.Width = 110;
            // 
            // m_DataGridView_Equipment_Procedures
            // 
            this.m_DataGridView_Equipment_Procedures.AllowUserToAddRows = false;
            this.m_DataGridView_Equipment_Procedures.AllowUserToDeleteRows = false;
            this.m_DataGridView_Equipment_Procedures.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridView_Equipment_Procedures.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_DataGridView_Equipment_Procedures_Selected,
            this.m_DataGridView_Equipment_Procedures_Procedures,
            this.m_DataGridView_Equipment_Procedures_ProcedureID});
            this.m_DataGridView_Equipment_Procedures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridView_Equipment_Procedures.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridView_Equipment_Procedures.MultiSelect = false;
            this.m_DataGridView_Equipment_Procedures.Name = "m_DataGridView_Equipment_Procedures";
            this.m_DataGridView_Equipment_Procedures.RowHeadersVisible = false;
            this.m_DataGridView_Equipment_Procedures.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView_Equipment_Procedures.Size = new System.Drawing.Size(217, 437);
            this.m_DataGridView_Equipment_Procedures.TabIndex = 10;
            this.m_DataGridView_Equipment_Procedures.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_Equipment_Procedures_CellValueChanged);
            this.m_DataGridView_Equipment_Procedures.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_DataGridView_Equipment_Procedures_CurrentCellDirtyStateChanged);
            // 
            // m_DataGridView_Equipment_Procedures_Selected
            // 
            this.m_DataGridView_Equipment_Procedures_Selected.HeaderText = "";
            this.m_DataGridView_Equipment_Procedures_Selected.Name = "m_DataGridView_Equipment_Procedures_Selected";
            this.m_DataGridView_Equipment_Procedures_Selected.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.m_DataGridView_Equipment_Procedures_Selected.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.m_DataGridView_Equipment_Procedures_Selected.Width = 24;
            // 
            // m_DataGridView_Equipment_Procedures_Procedures
            // 
            this.m_DataGridView_Equipment_Procedures_Procedures.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_DataGridView_Equipment_Procedures_Procedures.HeaderText = "Procedures: ";
            this.m_DataGridView_Equipment_Procedures_Procedures.Name = "m_DataGridView_Equipment_Procedures_Procedures";
            this.m_DataGridView_Equipment_Procedures_Procedures.ReadOnly = true;
            this.m_DataGridView_Equipment_Procedures_Procedures.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.m_DataGridView_Equipment_Procedures_Procedures.ToolTipText = "Associated Procedures for Equipment: ";
            // 
            // m_DataGridView_Equipment_Procedures_ProcedureID
            // 
            this.m_DataGridView_Equipment_Procedures_ProcedureID.HeaderText = "ID";
            this.m_DataGridView_Equipment_Procedures_ProcedureID.Name = "m_DataGridView_Equipment_Procedures_ProcedureID";
            this.m_DataGridView_Equipment_Procedures_ProcedureID.Visible = false;
            // 
            // m_Button_Equipment_None
            // 
            this.m_Button_Equipment_None.Location = new System.Drawing.Point(252, 7);
            this.m_Button_Equipment_None.Name = "m_Button_Equipment_None";
            this.m_Button_Equipment_None.Size = new System.Drawing.Size(75, 23);
            this.m_Button_Equipment_None.TabIndex = 9;
            this.m_Button_Equipment_None.Text = "None";
            this.m_Button_Equipment_None.UseVisualStyleBackColor = true;
            this.m_Button_Equipment_None.Click += new System.EventHandler(this.m_Button_Equipment_None_Click);
            // 
            // m_Button_Equipment_All
            // 
            this.m_Button_Equipment_All.Location = new System.Drawing.Point(170, 7);
            this.m_Button_Equipment_All.Name = "m_Button_Equipment_All";
            this.m_Button_Equipment_All.Size = new System.Drawing.Size(75, 23);
            this.m_Button_Equipment_All.TabIndex = 8;
            this.m_Button_Equipment_All.Text = "All";
            this.m_Button_Equipment_All.UseVisualStyleBackColor = true;
            this.m_Button_Equipment_All.Click += new System.EventHandler(this.m_Button_Equipment_All_Click);
            // 
            // m_Button_Equipment_Reload
            // 
            this.m_Button_Equipment_Reload.Location = new System.Drawing.Point(333, 6);
            this.m_Button_Equipment_Reload.Name = "m_Button_Equipment_Reload";
            this.m_Button_Equipment_Reload.Size = new System.Drawing.Size(75, 23);
            this.m_Button_Equipment_Reload.TabIndex = 5;
            this.m_Button_Equipment_Reload.Text = "Revert";
            this.m_Button_Equipment_Reload.UseVisualStyleBackColor = true;
            this.m_Button_Equipment_Reload.Click += new System.EventHandler(this.m_Button_Equipment_Reload_Click);
            // 
            // m_Button_Equipment_Delete
            // 
            this.m_Button_Equipment_Delete.Enabled = false;
            this.m_Button_Equipment_Delete.Location = new System.Drawing.Point(88, 6);
            this.m_Button_Equipment_Delete.Name = "m_Button_Equipment_Delete";
            this.m_Button_Equipment_Delete.Size = new System.Drawing.Size(75, 23);
            this.m_Button_Equipment_Delete.TabIndex = 6;
            this.m_Button_Equipment_Delete.Text = "Delete";
            this.m_Button_Equipment_Delete.UseVisualStyleBackColor = true;
            this.m_Button_Equipment_Delete.Click += new System.EventHandler(this.m_Button_Equipment_Delete_Click);
            // 
            // m_Button_Equipment_Add
            // 
            this.m_Button_Equipment_Add.Location = new System.Drawing.Point(7, 7);
            this.m_Button_Equipment_Add.Name = "m_Button_Equipment_Add";
            this.m_Button_Equipment_Add.Size = new System.Drawing.Size(75, 23);
            this.m_Button_Equipment_Add.TabIndex = 7;
            this.m_Button_Equipment_Add.Text = "Add";
            this.m_Button_Equipment_Add.UseVisualStyleBackColor = true;
            this.m_Button_Equipment_Add.Click += new System.EventHandler(this.m_Button_Equipment_Add_Click);
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.splitContainer2);
            this.tabPage5.Controls.Add(this.m_Button_ProcessValues_In_None);
            this.tabPage5.Controls.Add(this.m_Button_ProcessValues_In_All);
            this.tabPage5.Controls.Add(this.m_Button_ProcessValues_In_Reload);
            this.tabPage5.Controls.Add(this.m_Button_ProcessValues_In_Delete);
            this.tabPage5.Controls.Add(this.m_Button_ProcessValues_In_Add);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(752, 482);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Process Values In";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer2.Location = new System.Drawing.Point(7, 36);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.m_DataGridView_ProcessValues_In);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.m_DataGridView_ProcessValues_In_Procedures);
            this.splitContainer2.Size = new System.Drawing.Size(736, 437);
            this.splitContainer2.SplitterDistance = 515;
            this.splitContainer2.TabIndex = 17;
            // 
            // m_DataGridView_ProcessValues_In
            // 
            this.m_DataGridView_ProcessValues_In.AllowUserToAddRows = false;
            this.m_DataGridView_ProcessValues_In.AllowUserToDeleteRows = false;
            this.m_DataGridView_ProcessValues_In.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridView_ProcessValues_In.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn4,
            this.dataGridViewCheckBoxColumn2,
            this.dataGridViewTextBoxColumn6,
            this.dataGridViewComboBoxColumn1,
            this.dataGridViewTextBoxColumn7});
            this.m_DataGridView_ProcessValues_In.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridView_ProcessValues_In.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridView_ProcessValues_In.MultiSelect = false;
            this.m_DataGridView_ProcessValues_In.Name = "m_DataGridView_ProcessValues_In";
            this.m_DataGridView_ProcessValues_In.RowHeadersVisible = false;
            this.m_DataGridView_ProcessValues_In.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView_ProcessValues_In.Size = new System.Drawing.Size(515, 437);
            this.m_DataGridView_ProcessValues_In.TabIndex = 4;
            this.m_DataGridView_ProcessValues_In.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_ProcessValues_In_CellValueChanged);
            this.m_DataGridView_ProcessValues_In.CurrentCellChanged += new System.EventHandler(this.m_DataGridView_ProcessValues_In_CurrentCellChanged);
            this.m_DataGridView_ProcessValues_In.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_DataGridView_ProcessValues_In_CurrentCellDirtyStateChanged);
            this.m_DataGridView_ProcessValues_In.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.m_DataGridView_ProcessValues_In_EditingControlShowing);
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.HeaderText = "Index";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.Visible = false;
            // 
            // dataGridViewCheckBoxColumn2
            // 
            this.dataGridViewCheckBoxColumn2.HeaderText = "";
            this.dataGridViewCheckBoxColumn2.Name = "dataGridViewCheckBoxColumn2";
            this.dataGridViewCheckBoxColumn2.Width = 24;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.HeaderText = "Variable Name";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ToolTipText = "Name of the variable";
            this.dataGridViewTextBoxColumn6.Width = 180;
            // 
            // dataGridViewComboBoxColumn1
            // 
            this.dataGridViewComboBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewComboBoxColumn1.HeaderText = "Type";
            this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
            this.dataGridViewComboBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewComboBoxColumn1.Sorted = true;
            this.dataGridViewComboBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.HeaderText = "Procedures";
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ReadOnly = true;
            this.dataGridViewTextBoxColumn7.ToolTipText = "Associated Procedures";
            this.dataGridViewTextBoxColumn7.Width = 110;
            // 
            // m_DataGridView_ProcessValues_In_Procedures
            // 
            this.m_DataGridView_ProcessValues_In_Procedures.AllowUserToAddRows = false;
            this.m_DataGridView_ProcessValues_In_Procedures.AllowUserToDeleteRows = false;
            this.m_DataGridView_ProcessValues_In_Procedures.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridView_ProcessValues_In_Procedures.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn3,
            this.dataGridViewTextBoxColumn8,
            this.dataGridViewTextBoxColumn9});
            this.m_DataGridView_ProcessValues_In_Procedures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridView_ProcessValues_In_Procedures.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridView_ProcessValues_In_Procedures.MultiSelect = false;
            this.m_DataGridView_ProcessValues_In_Procedures.Name = "m_DataGridView_ProcessValues_In_Procedures";
            this.m_DataGridView_ProcessValues_In_Procedures.RowHeadersVisible = false;
            this.m_DataGridView_ProcessValues_In_Procedures.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView_ProcessValues_In_Procedures.Size = new System.Drawing.Size(217, 437);
            this.m_DataGridView_ProcessValues_In_Procedures.TabIndex = 10;
            this.m_DataGridView_ProcessValues_In_Procedures.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_ProcessValues_In_Procedures_CellValueChanged);
            this.m_DataGridView_ProcessValues_In_Procedures.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_DataGridView_ProcessValues_In_Procedures_CurrentCellDirtyStateChanged);
            // 
            // dataGridViewCheckBoxColumn3
            // 
            this.dataGridViewCheckBoxColumn3.HeaderText = "";
            this.dataGridViewCheckBoxColumn3.Name = "dataGridViewCheckBoxColumn3";
            this.dataGridViewCheckBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewCheckBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dataGridViewCheckBoxColumn3.Width = 24;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn8.HeaderText = "Procedures: ";
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.ReadOnly = true;
            this.dataGridViewTextBoxColumn8.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn8.ToolTipText = "Associated Procedures for Process Value In: ";
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.HeaderText = "ID";
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.Visible = false;
            // 
            // m_Button_ProcessValues_In_None
            // 
            this.m_Button_ProcessValues_In_None.Location = new System.Drawing.Point(252, 7);
            this.m_Button_ProcessValues_In_None.Name = "m_Button_ProcessValues_In_None";
            this.m_Button_ProcessValues_In_None.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ProcessValues_In_None.TabIndex = 16;
            this.m_Button_ProcessValues_In_None.Text = "None";
            this.m_Button_ProcessValues_In_None.UseVisualStyleBackColor = true;
            this.m_Button_ProcessValues_In_None.Click += new System.EventHandler(this.m_Button_ProcessValues_In_None_Click);
            // 
            // m_Button_ProcessValues_In_All
            // 
            this.m_Button_ProcessValues_In_All.Location = new System.Drawing.Point(170, 7);
            this.m_Button_ProcessValues_In_All.Name = "m_Button_ProcessValues_In_All";
            this.m_Button_ProcessValues_In_All.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ProcessValues_In_All.TabIndex = 15;
            this.m_Button_ProcessValues_In_All.Text = "All";
            this.m_Button_ProcessValues_In_All.UseVisualStyleBackColor = true;
            this.m_Button_ProcessValues_In_All.Click += new System.EventHandler(this.m_Button_ProcessValues_In_All_Click);
            // 
            // m_Button_ProcessValues_In_Reload
            // 
            this.m_Button_ProcessValues_In_Reload.Location = new System.Drawing.Point(333, 6);
            this.m_Button_ProcessValues_In_Reload.Name = "m_Button_ProcessValues_In_Reload";
            this.m_Button_ProcessValues_In_Reload.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ProcessValues_In_Reload.TabIndex = 12;
            this.m_Button_ProcessValues_In_Reload.Text = "Revert";
            this.m_Button_ProcessValues_In_Reload.UseVisualStyleBackColor = true;
            this.m_Button_ProcessValues_In_Reload.Click += new System.EventHandler(this.m_Button_ProcessValues_In_Reload_Click);
            // 
            // m_Button_ProcessValues_In_Delete
            // 
            this.m_Button_ProcessValues_In_Delete.Enabled = false;
            this.m_Button_ProcessValues_In_Delete.Location = new System.Drawing.Point(88, 6);
            this.m_Button_ProcessValues_In_Delete.Name = "m_Button_ProcessValues_In_Delete";
            this.m_Button_ProcessValues_In_Delete.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ProcessValues_In_Delete.TabIndex = 13;
            this.m_Button_ProcessValues_In_Delete.Text = "Delete";
            this.m_Button_ProcessValues_In_Delete.UseVisualStyleBackColor = true;
            this.m_Button_ProcessValues_In_Delete.Click += new System.EventHandler(this.m_Button_ProcessValues_In_Delete_Click);
            // 
            // m_Button_ProcessValues_In_Add
            // 
            this.m_Button_ProcessValues_In_Add.Location = new System.Drawing.Point(7, 7);
            this.m_Button_ProcessValues_In_Add.Name = "m_Button_ProcessValues_In_Add";
            this.m_Button_ProcessValues_In_Add.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ProcessValues_In_Add.TabIndex = 14;
            this.m_Button_ProcessValues_In_Add.Text = "Add";
            this.m_Button_ProcessValues_In_Add.UseVisualStyleBackColor = true;
            this.m_Button_ProcessValues_In_Add.Click += new System.EventHandler(this.m_Button_ProcessValues_In_Add_Click);
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.splitContainer3);
            this.tabPage6.Controls.Add(this.m_Button_ProcessValues_Out_None);
            this.tabPage6.Controls.Add(this.m_Button_ProcessValues_Out_All);
            this.tabPage6.Controls.Add(this.m_Button_ProcessValues_Out_Reload);
            this.tabPage6.Controls.Add(this.m_Button_ProcessValues_Out_Delete);
            this.tabPage6.Controls.Add(this.m_Button_ProcessValues_Out_Add);
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.Size = new System.Drawing.Size(752, 482);
            this.tabPage6.TabIndex = 5;
            this.tabPage6.Text = "Process Values Out";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer3.Location = new System.Drawing.Point(7, 36);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.m_DataGridView_ProcessValues_Out);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.m_DataGridView_ProcessValues_Out_Procedures);
            this.splitContainer3.Size = new System.Drawing.Size(736, 437);
            this.splitContainer3.SplitterDistance = 514;
            this.splitContainer3.TabIndex = 23;
            // 
            // m_DataGridView_ProcessValues_Out
            // 
            this.m_DataGridView_ProcessValues_Out.AllowUserToAddRows = false;
            this.m_DataGridView_ProcessValues_Out.AllowUserToDeleteRows = false;
            this.m_DataGridView_ProcessValues_Out.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridView_ProcessValues_Out.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn10,
            this.dataGridViewCheckBoxColumn4,
            this.dataGridViewTextBoxColumn11,
            this.dataGridViewComboBoxColumn2,
            this.dataGridViewTextBoxColumn12});
            this.m_DataGridView_ProcessValues_Out.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridView_ProcessValues_Out.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridView_ProcessValues_Out.MultiSelect = false;
            this.m_DataGridView_ProcessValues_Out.Name = "m_DataGridView_ProcessValues_Out";
            this.m_DataGridView_ProcessValues_Out.RowHeadersVisible = false;
            this.m_DataGridView_ProcessValues_Out.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView_ProcessValues_Out.Size = new System.Drawing.Size(514, 437);
            this.m_DataGridView_ProcessValues_Out.TabIndex = 4;
            this.m_DataGridView_ProcessValues_Out.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_ProcessValues_Out_CellValueChanged);
            this.m_DataGridView_ProcessValues_Out.CurrentCellChanged += new System.EventHandler(this.m_DataGridView_ProcessValues_Out_CurrentCellChanged);
            this.m_DataGridView_ProcessValues_Out.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_DataGridView_ProcessValues_Out_CurrentCellDirtyStateChanged);
            this.m_DataGridView_ProcessValues_Out.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.m_DataGridView_ProcessValues_Out_EditingControlShowing);
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.HeaderText = "Index";
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.ReadOnly = true;
            this.dataGridViewTextBoxColumn10.Visible = false;
            // 
            // dataGridViewCheckBoxColumn4
            // 
            this.dataGridViewCheckBoxColumn4.HeaderText = "";
            this.dataGridViewCheckBoxColumn4.Name = "dataGridViewCheckBoxColumn4";
            this.dataGridViewCheckBoxColumn4.Width = 24;
            // 
            // dataGridViewTextBoxColumn11
            // 
            this.dataGridViewTextBoxColumn11.HeaderText = "Variable Name";
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            this.dataGridViewTextBoxColumn11.ToolTipText = "Name of the variable";
            this.dataGridViewTextBoxColumn11.Width = 180;
            // 
            // dataGridViewComboBoxColumn2
            // 
            this.dataGridViewComboBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewComboBoxColumn2.HeaderText = "Type";
            this.dataGridViewComboBoxColumn2.Name = "dataGridViewComboBoxColumn2";
            this.dataGridViewComboBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewComboBoxColumn2.Sorted = true;
            this.dataGridViewComboBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewTextBoxColumn12
            // 
            this.dataGridViewTextBoxColumn12.HeaderText = "Procedures";
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            this.dataGridViewTextBoxColumn12.ReadOnly = true;
            this.dataGridViewTextBoxColumn12.ToolTipText = "Associated Procedures";
            this.dataGridViewTextBoxColumn12.Width = 110;
            // 
            // m_DataGridView_ProcessValues_Out_Procedures
            // 
            this.m_DataGridView_ProcessValues_Out_Procedures.AllowUserToAddRows = false;
            this.m_DataGridView_ProcessValues_Out_Procedures.AllowUserToDeleteRows = false;
            this.m_DataGridView_ProcessValues_Out_Procedures.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridView_ProcessValues_Out_Procedures.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn5,
            this.dataGridViewTextBoxColumn13,
            this.dataGridViewTextBoxColumn14});
            this.m_DataGridView_ProcessValues_Out_Procedures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridView_ProcessValues_Out_Procedures.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridView_ProcessValues_Out_Procedures.MultiSelect = false;
            this.m_DataGridView_ProcessValues_Out_Procedures.Name = "m_DataGridView_ProcessValues_Out_Procedures";
            this.m_DataGridView_ProcessValues_Out_Procedures.RowHeadersVisible = false;
            this.m_DataGridView_ProcessValues_Out_Procedures.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView_ProcessValues_Out_Procedures.Size = new System.Drawing.Size(218, 437);
            this.m_DataGridView_ProcessValues_Out_Procedures.TabIndex = 10;
            this.m_DataGridView_ProcessValues_Out_Procedures.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_ProcessValues_Out_Procedures_CellValueChanged);
            this.m_DataGridView_ProcessValues_Out_Procedures.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_DataGridView_ProcessValues_Out_Procedures_CurrentCellDirtyStateChanged);
            // 
            // dataGridViewCheckBoxColumn5
            // 
            this.dataGridViewCheckBoxColumn5.HeaderText = "";
            this.dataGridViewCheckBoxColumn5.Name = "dataGridViewCheckBoxColumn5";
            this.dataGridViewCheckBoxColumn5.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewCheckBoxColumn5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dataGridViewCheckBoxColumn5.Width = 24;
            // 
            // dataGridViewTextBoxColumn13
            // 
            this.dataGridViewTextBoxColumn13.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn13.HeaderText = "Procedures: ";
            this.dataGridViewTextBoxColumn13.Name = "dataGridViewTextBoxColumn13";
            this.dataGridViewTextBoxColumn13.ReadOnly = true;
            this.dataGridViewTextBoxColumn13.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn13.ToolTipText = "Associated Procedures for Process Value Out: ";
            // 
            // dataGridViewTextBoxColumn14
            // 
            this.dataGridViewTextBoxColumn14.HeaderText = "ID";
            this.dataGridViewTextBoxColumn14.Name = "dataGridViewTextBoxColumn14";
            this.dataGridViewTextBoxColumn14.Visible = false;
            // 
            // m_Button_ProcessValues_Out_None
            // 
            this.m_Button_ProcessValues_Out_None.Location = new System.Drawing.Point(252, 7);
            this.m_Button_ProcessValues_Out_None.Name = "m_Button_ProcessValues_Out_None";
            this.m_Button_ProcessValues_Out_None.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ProcessValues_Out_None.TabIndex = 22;
            this.m_Button_ProcessValues_Out_None.Text = "None";
            this.m_Button_ProcessValues_Out_None.UseVisualStyleBackColor = true;
            this.m_Button_ProcessValues_Out_None.Click += new System.EventHandler(this.m_Button_ProcessValues_Out_None_Click);
            // 
            // m_Button_ProcessValues_Out_All
            // 
            this.m_Button_ProcessValues_Out_All.Location = new System.Drawing.Point(170, 7);
            this.m_Button_ProcessValues_Out_All.Name = "m_Button_ProcessValues_Out_All";
            this.m_Button_ProcessValues_Out_All.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ProcessValues_Out_All.TabIndex = 21;
            this.m_Button_ProcessValues_Out_All.Text = "All";
            this.m_Button_ProcessValues_Out_All.UseVisualStyleBackColor = true;
            this.m_Button_ProcessValues_Out_All.Click += new System.EventHandler(this.m_Button_ProcessValues_Out_All_Click);
            // 
            // m_Button_ProcessValues_Out_Reload
            // 
            this.m_Button_ProcessValues_Out_Reload.Location = new System.Drawing.Point(333, 6);
            this.m_Button_ProcessValues_Out_Reload.Name = "m_Button_ProcessValues_Out_Reload";
            this.m_Button_ProcessValues_Out_Reload.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ProcessValues_Out_Reload.TabIndex = 18;
            this.m_Button_ProcessValues_Out_Reload.Text = "Revert";
            this.m_Button_ProcessValues_Out_Reload.UseVisualStyleBackColor = true;
            this.m_Button_ProcessValues_Out_Reload.Click += new System.EventHandler(this.m_Button_ProcessValues_Out_Reload_Click);
            // 
            // m_Button_ProcessValues_Out_Delete
            // 
            this.m_Button_ProcessValues_Out_Delete.Enabled = false;
            this.m_Button_ProcessValues_Out_Delete.Location = new System.Drawing.Point(88, 6);
            this.m_Button_ProcessValues_Out_Delete.Name = "m_Button_ProcessValues_Out_Delete";
            this.m_Button_ProcessValues_Out_Delete.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ProcessValues_Out_Delete.TabIndex = 19;
            this.m_Button_ProcessValues_Out_Delete.Text = "Delete";
            this.m_Button_ProcessValues_Out_Delete.UseVisualStyleBackColor = true;
            this.m_Button_ProcessValues_Out_Delete.Click += new System.EventHandler(this.m_Button_ProcessValues_Out_Delete_Click);
            // 
            // m_Button_ProcessValues_Out_Add
            // 
            this.m_Button_ProcessValues_Out_Add.Location = new System.Drawing.Point(7, 7);
            this.m_Button_ProcessValues_Out_Add.Name = "m_Button_ProcessValues_Out_Add";
            this.m_Button_ProcessValues_Out_Add.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ProcessValues_Out_Add.TabIndex = 20;
            this.m_Button_ProcessValues_Out_Add.Text = "Add";
            this.m_Button_ProcessValues_Out_Add.UseVisualStyleBackColor = true;
            this.m_Button_ProcessValues_Out_Add.Click += new System.EventHandler(this.m_Button_ProcessValues_Out_Add_Click);
            // 
            // tabPage7
            // 
            this.tabPage7.Controls.Add(this.splitContainer8);
            this.tabPage7.Controls.Add(this.m_Button_ConfigParameters_None);
            this.tabPage7.Controls.Add(this.m_Button_ConfigParameters_All);
            this.tabPage7.Controls.Add(this.m_Button_ConfigParameters_Reload);
            this.tabPage7.Controls.Add(this.m_Button_ConfigParameters_Delete);
            this.tabPage7.Controls.Add(this.m_Button_ConfigParameters_Add);
            this.tabPage7.Location = new System.Drawing.Point(4, 22);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage7.Size = new System.Drawing.Size(752, 482);
            this.tabPage7.TabIndex = 6;
            this.tabPage7.Text = "Config Parameters";
            this.tabPage7.UseVisualStyleBackColor = true;
            // 
            // splitContainer8
            // 
            this.splitContainer8.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer8.Location = new System.Drawing.Point(8, 36);
            this.splitContainer8.Name = "splitContainer8";
            // 
            // splitContainer8.Panel1
            // 
            this.splitContainer8.Panel1.Controls.Add(this.m_DataGridView_ConfigParameters);
            // 
            // splitContainer8.Panel2
            // 
            this.splitContainer8.Panel2.Controls.Add(this.m_DataGridView_ConfigParameters_Initialization);
            this.splitContainer8.Size = new System.Drawing.Size(738, 440);
            this.splitContainer8.SplitterDistance = 514;
            this.splitContainer8.TabIndex = 10;
            // 
            // m_DataGridView_ConfigParameters
            // 
            this.m_DataGridView_ConfigParameters.AllowUserToAddRows = false;
            this.m_DataGridView_ConfigParameters.AllowUserToDeleteRows = false;
            this.m_DataGridView_ConfigParameters.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridView_ConfigParameters.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn15,
            this.dataGridViewCheckBoxColumn6,
            this.dataGridViewTextBoxColumn16,
            this.Column1,
            this.dataGridViewTextBoxColumn17,
            this.dataGridViewTextBoxColumn18});
            this.m_DataGridView_ConfigParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridView_ConfigParameters.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridView_ConfigParameters.MultiSelect = false;
            this.m_DataGridView_ConfigParameters.Name = "m_DataGridView_ConfigParameters";
            this.m_DataGridView_ConfigParameters.RowHeadersVisible = false;
            this.m_DataGridView_ConfigParameters.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView_ConfigParameters.Size = new System.Drawing.Size(514, 440);
            this.m_DataGridView_ConfigParameters.TabIndex = 4;
            this.m_DataGridView_ConfigParameters.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_ConfigParameters_CellValueChanged);
            this.m_DataGridView_ConfigParameters.CurrentCellChanged += new System.EventHandler(this.m_DataGridView_ConfigParameters_CurrentCellChanged);
            this.m_DataGridView_ConfigParameters.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_DataGridView_ConfigParameters_CurrentCellDirtyStateChanged);
            this.m_DataGridView_ConfigParameters.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.m_DataGridView_ConfigParameters_EditingControlShowing);
            // 
            // m_DataGridView_ConfigParameters_Initialization
            // 
            this.m_DataGridView_ConfigParameters_Initialization.AllowUserToAddRows = false;
            this.m_DataGridView_ConfigParameters_Initialization.AllowUserToDeleteRows = false;
            this.m_DataGridView_ConfigParameters_Initialization.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridView_ConfigParameters_Initialization.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn13,
            this.dataGridViewTextBoxColumn33});
            this.m_DataGridView_ConfigParameters_Initialization.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridView_ConfigParameters_Initialization.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridView_ConfigParameters_Initialization.MultiSelect = false;
            this.m_DataGridView_ConfigParameters_Initialization.Name = "m_DataGridView_ConfigParameters_Initialization";
            this.m_DataGridView_ConfigParameters_Initialization.RowHeadersVisible = false;
            this.m_DataGridView_ConfigParameters_Initialization.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView_ConfigParameters_Initialization.Size = new System.Drawing.Size(220, 440);
            this.m_DataGridView_ConfigParameters_Initialization.TabIndex = 12;
            this.m_DataGridView_ConfigParameters_Initialization.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_ConfigParameters_Initialization_CellValueChanged);
            this.m_DataGridView_ConfigParameters_Initialization.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_DataGridView_ConfigParameters_Initialization_CurrentCellDirtyStateChanged);
            // 
            // m_Button_ConfigParameters_None
            // 
            this.m_Button_ConfigParameters_None.Location = new System.Drawing.Point(253, 8);
            this.m_Button_ConfigParameters_None.Name = "m_Button_ConfigParameters_None";
            this.m_Button_ConfigParameters_None.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ConfigParameters_None.TabIndex = 9;
            this.m_Button_ConfigParameters_None.Text = "None";
            this.m_Button_ConfigParameters_None.UseVisualStyleBackColor = true;
            this.m_Button_ConfigParameters_None.Click += new System.EventHandler(this.m_Button_ConfigParameters_None_Click);
            // 
            // m_Button_ConfigParameters_All
            // 
            this.m_Button_ConfigParameters_All.Location = new System.Drawing.Point(171, 8);
            this.m_Button_ConfigParameters_All.Name = "m_Button_ConfigParameters_All";
            this.m_Button_ConfigParameters_All.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ConfigParameters_All.TabIndex = 8;
            this.m_Button_ConfigParameters_All.Text = "All";
            this.m_Button_ConfigParameters_All.UseVisualStyleBackColor = true;
            this.m_Button_ConfigParameters_All.Click += new System.EventHandler(this.m_Button_ConfigParameters_All_Click);
            // 
            // m_Button_ConfigParameters_Reload
            // 
            this.m_Button_ConfigParameters_Reload.Location = new System.Drawing.Point(334, 7);
            this.m_Button_ConfigParameters_Reload.Name = "m_Button_ConfigParameters_Reload";
            this.m_Button_ConfigParameters_Reload.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ConfigParameters_Reload.TabIndex = 5;
            this.m_Button_ConfigParameters_Reload.Text = "Revert";
            this.m_Button_ConfigParameters_Reload.UseVisualStyleBackColor = true;
            this.m_Button_ConfigParameters_Reload.Click += new System.EventHandler(this.m_Button_ConfigParameters_Reload_Click);
            // 
            // m_Button_ConfigParameters_Delete
            // 
            this.m_Button_ConfigParameters_Delete.Enabled = false;
            this.m_Button_ConfigParameters_Delete.Location = new System.Drawing.Point(89, 7);
            this.m_Button_ConfigParameters_Delete.Name = "m_Button_ConfigParameters_Delete";
            this.m_Button_ConfigParameters_Delete.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ConfigParameters_Delete.TabIndex = 6;
            this.m_Button_ConfigParameters_Delete.Text = "Delete";
            this.m_Button_ConfigParameters_Delete.UseVisualStyleBackColor = true;
            this.m_Button_ConfigParameters_Delete.Click += new System.EventHandler(this.m_Button_ConfigParameters_Delete_Click);
            // 
            // m_Button_ConfigParameters_Add
            // 
            this.m_Button_ConfigParameters_Add.Location = new System.Drawing.Point(8, 8);
            this.m_Button_ConfigParameters_Add.Name = "m_Button_ConfigParameters_Add";
            this.m_Button_ConfigParameters_Add.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ConfigParameters_Add.TabIndex = 7;
            this.m_Button_ConfigParameters_Add.Text = "Add";
            this.m_Button_ConfigParameters_Add.UseVisualStyleBackColor = true;
            this.m_Button_ConfigParameters_Add.Click += new System.EventHandler(this.m_Button_ConfigParameters_Add_Click);
            // 
            // tabPage8
            // 
            this.tabPage8.Controls.Add(this.splitContainer4);
            this.tabPage8.Controls.Add(this.m_Button_ProcedureParameters_None);
            this.tabPage8.Controls.Add(this.m_Button_ProcedureParameters_All);
            this.tabPage8.Controls.Add(this.m_Button_ProcedureParameters_Reload);
            this.tabPage8.Controls.Add(this.m_Button_ProcedureParameters_Delete);
            this.tabPage8.Controls.Add(this.m_Button_ProcedureParameters_Add);
            this.tabPage8.Location = new System.Drawing.Point(4, 22);
            this.tabPage8.Name = "tabPage8";
            this.tabPage8.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage8.Size = new System.Drawing.Size(752, 482);
            this.tabPage8.TabIndex = 7;
            this.tabPage8.Text = "Procedure Parameters";
            this.tabPage8.UseVisualStyleBackColor = true;
            // 
            // splitContainer4
            // 
            this.splitContainer4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer4.Location = new System.Drawing.Point(7, 36);
            this.splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.m_DataGridView_ProcedureParameters);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.splitContainer6);
            this.splitContainer4.Size = new System.Drawing.Size(736, 437);
            this.splitContainer4.SplitterDistance = 514;
            this.splitContainer4.TabIndex = 29;
            // 
            // m_DataGridView_ProcedureParameters
            // 
            this.m_DataGridView_ProcedureParameters.AllowUserToAddRows = false;
            this.m_DataGridView_ProcedureParameters.AllowUserToDeleteRows = false;
            this.m_DataGridView_ProcedureParameters.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridView_ProcedureParameters.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn19,
            this.dataGridViewCheckBoxColumn7,
            this.dataGridViewTextBoxColumn20,
            this.dataGridViewComboBoxColumn3,
            this.Column2,
            this.Column3,
            this.dataGridViewTextBoxColumn21});
            this.m_DataGridView_ProcedureParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridView_ProcedureParameters.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridView_ProcedureParameters.MultiSelect = false;
            this.m_DataGridView_ProcedureParameters.Name = "m_DataGridView_ProcedureParameters";
            this.m_DataGridView_ProcedureParameters.RowHeadersVisible = false;
            this.m_DataGridView_ProcedureParameters.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView_ProcedureParameters.Size = new System.Drawing.Size(514, 437);
            this.m_DataGridView_ProcedureParameters.TabIndex = 4;
            this.m_DataGridView_ProcedureParameters.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_ProcedureParameters_CellValueChanged);
            this.m_DataGridView_ProcedureParameters.CurrentCellChanged += new System.EventHandler(this.m_DataGridView_ProcedureParameters_CurrentCellChanged);
            this.m_DataGridView_ProcedureParameters.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_DataGridView_ProcedureParameters_CurrentCellDirtyStateChanged);
            this.m_DataGridView_ProcedureParameters.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.m_DataGridView_ProcedureParameters_EditingControlShowing);
            // 
            // dataGridViewTextBoxColumn19
            // 
            this.dataGridViewTextBoxColumn19.HeaderText = "Index";
            this.dataGridViewTextBoxColumn19.Name = "dataGridViewTextBoxColumn19";
            this.dataGridViewTextBoxColumn19.ReadOnly = true;
            this.dataGridViewTextBoxColumn19.Visible = false;
            // 
            // dataGridViewCheckBoxColumn7
            // 
            this.dataGridViewCheckBoxColumn7.HeaderText = "";
            this.dataGridViewCheckBoxColumn7.Name = "dataGridViewCheckBoxColumn7";
            this.dataGridViewCheckBoxColumn7.Width = 24;
            // 
            // dataGridViewTextBoxColumn20
            // 
            this.dataGridViewTextBoxColumn20.HeaderText = "Variable Name";
            this.dataGridViewTextBoxColumn20.Name = "dataGridViewTextBoxColumn20";
            this.dataGridViewTextBoxColumn20.ToolTipText = "Name of the variable";
            // 
            // dataGridViewComboBoxColumn3
            // 
            this.dataGridViewComboBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewComboBoxColumn3.HeaderText = "Type";
            this.dataGridViewComboBoxColumn3.Name = "dataGridViewComboBoxColumn3";
            this.dataGridViewComboBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewComboBoxColumn3.Sorted = true;
            this.dataGridViewComboBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "TagName";
            this.Column2.Name = "Column2";
            // 
            // Column3
            // 
            this.Column3.HeaderText = "TagDescription";
            this.Column3.Name = "Column3";
            // 
            // dataGridViewTextBoxColumn21
            // 
            this.dataGridViewTextBoxColumn21.HeaderText = "Procedures";
            this.dataGridViewTextBoxColumn21.Name = "dataGridViewTextBoxColumn21";
            this.dataGridViewTextBoxColumn21.ReadOnly = true;
            this.dataGridViewTextBoxColumn21.ToolTipText = "Associated Procedures";
            // 
            // splitContainer6
            // 
            this.splitContainer6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer6.Location = new System.Drawing.Point(0, 0);
            this.splitContainer6.Name = "splitContainer6";
            this.splitContainer6.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer6.Panel1
            // 
            this.splitContainer6.Panel1.Controls.Add(this.m_DataGridView_ProcedureParameters_Procedures);
            // 
            // splitContainer6.Panel2
            // 
            this.splitContainer6.Panel2.Controls.Add(this.m_DataGridView_ProcedureParameters_Initialization);
            this.splitContainer6.Size = new System.Drawing.Size(218, 437);
            this.splitContainer6.SplitterDistance = 218;
            this.splitContainer6.TabIndex = 12;
            // 
            // m_DataGridView_ProcedureParameters_Procedures
            // 
            this.m_DataGridView_ProcedureParameters_Procedures.AllowUserToAddRows = false;
            this.m_DataGridView_ProcedureParameters_Procedures.AllowUserToDeleteRows = false;
            this.m_DataGridView_ProcedureParameters_Procedures.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridView_ProcedureParameters_Procedures.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn8,
            this.dataGridViewTextBoxColumn22,
            this.dataGridViewTextBoxColumn23});
            this.m_DataGridView_ProcedureParameters_Procedures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridView_ProcedureParameters_Procedures.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridView_ProcedureParameters_Procedures.MultiSelect = false;
            this.m_DataGridView_ProcedureParameters_Procedures.Name = "m_DataGridView_ProcedureParameters_Procedures";
            this.m_DataGridView_ProcedureParameters_Procedures.RowHeadersVisible = false;
            this.m_DataGridView_ProcedureParameters_Procedures.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView_ProcedureParameters_Procedures.Size = new System.Drawing.Size(218, 218);
            this.m_DataGridView_ProcedureParameters_Procedures.TabIndex = 10;
            this.m_DataGridView_ProcedureParameters_Procedures.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_ProcedureParameters_Procedures_CellValueChanged);
            this.m_DataGridView_ProcedureParameters_Procedures.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_DataGridView_ProcedureParameters_Procedures_CurrentCellDirtyStateChanged);
            // 
            // dataGridViewCheckBoxColumn8
            // 
            this.dataGridViewCheckBoxColumn8.HeaderText = "";
            this.dataGridViewCheckBoxColumn8.Name = "dataGridViewCheckBoxColumn8";
            this.dataGridViewCheckBoxColumn8.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewCheckBoxColumn8.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dataGridViewCheckBoxColumn8.Width = 24;
            // 
            // dataGridViewTextBoxColumn22
            // 
            this.dataGridViewTextBoxColumn22.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn22.HeaderText = "Procedures: ";
            this.dataGridViewTextBoxColumn22.Name = "dataGridViewTextBoxColumn22";
            this.dataGridViewTextBoxColumn22.ReadOnly = true;
            this.dataGridViewTextBoxColumn22.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn22.ToolTipText = "Associated Procedures for Process Value Out: ";
            // 
            // dataGridViewTextBoxColumn23
            // 
            this.dataGridViewTextBoxColumn23.HeaderText = "ID";
            this.dataGridViewTextBoxColumn23.Name = "dataGridViewTextBoxColumn23";
            this.dataGridViewTextBoxColumn23.Visible = false;
            // 
            // m_DataGridView_ProcedureParameters_Initialization
            // 
            this.m_DataGridView_ProcedureParameters_Initialization.AllowUserToAddRows = false;
            this.m_DataGridView_ProcedureParameters_Initialization.AllowUserToDeleteRows = false;
            this.m_DataGridView_ProcedureParameters_Initialization.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridView_ProcedureParameters_Initialization.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn11,
            this.dataGridViewTextBoxColumn31});
            this.m_DataGridView_ProcedureParameters_Initialization.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridView_ProcedureParameters_Initialization.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridView_ProcedureParameters_Initialization.MultiSelect = false;
            this.m_DataGridView_ProcedureParameters_Initialization.Name = "m_DataGridView_ProcedureParameters_Initialization";
            this.m_DataGridView_ProcedureParameters_Initialization.RowHeadersVisible = false;
            this.m_DataGridView_ProcedureParameters_Initialization.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView_ProcedureParameters_Initialization.Size = new System.Drawing.Size(218, 215);
            this.m_DataGridView_ProcedureParameters_Initialization.TabIndex = 11;
            this.m_DataGridView_ProcedureParameters_Initialization.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_ProcedureParameters_Initialization_CellValueChanged);
            this.m_DataGridView_ProcedureParameters_Initialization.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_DataGridView_ProcedureParameters_Initialization_CurrentCellDirtyStateChanged);
            // 
            // m_Button_ProcedureParameters_None
            // 
            this.m_Button_ProcedureParameters_None.Location = new System.Drawing.Point(252, 7);
            this.m_Button_ProcedureParameters_None.Name = "m_Button_ProcedureParameters_None";
            this.m_Button_ProcedureParameters_None.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ProcedureParameters_None.TabIndex = 28;
            this.m_Button_ProcedureParameters_None.Text = "None";
            this.m_Button_ProcedureParameters_None.UseVisualStyleBackColor = true;
            this.m_Button_ProcedureParameters_None.Click += new System.EventHandler(this.m_Button_ProcedureParameters_None_Click);
            // 
            // m_Button_ProcedureParameters_All
            // 
            this.m_Button_ProcedureParameters_All.Location = new System.Drawing.Point(170, 7);
            this.m_Button_ProcedureParameters_All.Name = "m_Button_ProcedureParameters_All";
            this.m_Button_ProcedureParameters_All.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ProcedureParameters_All.TabIndex = 27;
            this.m_Button_ProcedureParameters_All.Text = "All";
            this.m_Button_ProcedureParameters_All.UseVisualStyleBackColor = true;
            this.m_Button_ProcedureParameters_All.Click += new System.EventHandler(this.m_Button_ProcedureParameters_All_Click);
            // 
            // m_Button_ProcedureParameters_Reload
            // 
            this.m_Button_ProcedureParameters_Reload.Location = new System.Drawing.Point(333, 6);
            this.m_Button_ProcedureParameters_Reload.Name = "m_Button_ProcedureParameters_Reload";
            this.m_Button_ProcedureParameters_Reload.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ProcedureParameters_Reload.TabIndex = 24;
            this.m_Button_ProcedureParameters_Reload.Text = "Revert";
            this.m_Button_ProcedureParameters_Reload.UseVisualStyleBackColor = true;
            this.m_Button_ProcedureParameters_Reload.Click += new System.EventHandler(this.m_Button_ProcedureParameters_Reload_Click);
            // 
            // m_Button_ProcedureParameters_Delete
            // 
            this.m_Button_ProcedureParameters_Delete.Enabled = false;
            this.m_Button_ProcedureParameters_Delete.Location = new System.Drawing.Point(88, 6);
            this.m_Button_ProcedureParameters_Delete.Name = "m_Button_ProcedureParameters_Delete";
            this.m_Button_ProcedureParameters_Delete.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ProcedureParameters_Delete.TabIndex = 25;
            this.m_Button_ProcedureParameters_Delete.Text = "Delete";
            this.m_Button_ProcedureParameters_Delete.UseVisualStyleBackColor = true;
            this.m_Button_ProcedureParameters_Delete.Click += new System.EventHandler(this.m_Button_ProcedureParameters_Delete_Click);
            // 
            // m_Button_ProcedureParameters_Add
            // 
            this.m_Button_ProcedureParameters_Add.Location = new System.Drawing.Point(7, 7);
            this.m_Button_ProcedureParameters_Add.Name = "m_Button_ProcedureParameters_Add";
            this.m_Button_ProcedureParameters_Add.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ProcedureParameters_Add.TabIndex = 26;
            this.m_Button_ProcedureParameters_Add.Text = "Add";
            this.m_Button_ProcedureParameters_Add.UseVisualStyleBackColor = true;
            this.m_Button_ProcedureParameters_Add.Click += new System.EventHandler(this.m_Button_ProcedureParameters_Add_Click);
            // 
            // tabPage9
            // 
            this.tabPage9.Controls.Add(this.splitContainer5);
            this.tabPage9.Controls.Add(this.m_Button_ReportValues_None);
            this.tabPage9.Controls.Add(this.m_Button_ReportValues_All);
            this.tabPage9.Controls.Add(this.m_Button_ReportValues_Reload);
            this.tabPage9.Controls.Add(this.m_Button_ReportValues_Delete);
            this.tabPage9.Controls.Add(this.m_Button_ReportValues_Add);
            this.tabPage9.Location = new System.Drawing.Point(4, 22);
            this.tabPage9.Name = "tabPage9";
            this.tabPage9.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage9.Size = new System.Drawing.Size(752, 482);
            this.tabPage9.TabIndex = 8;
            this.tabPage9.Text = "Report Values";
            this.tabPage9.UseVisualStyleBackColor = true;
            // 
            // splitContainer5
            // 
            this.splitContainer5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer5.Location = new System.Drawing.Point(7, 36);
            this.splitContainer5.Name = "splitContainer5";
            // 
            // splitContainer5.Panel1
            // 
            this.splitContainer5.Panel1.Controls.Add(this.m_DataGridView_ReportValues);
            // 
            // splitContainer5.Panel2
            // 
            this.splitContainer5.Panel2.Controls.Add(this.splitContainer7);
            this.splitContainer5.Size = new System.Drawing.Size(736, 437);
            this.splitContainer5.SplitterDistance = 514;
            this.splitContainer5.TabIndex = 35;
            // 
            // m_DataGridView_ReportValues
            // 
            this.m_DataGridView_ReportValues.AllowUserToAddRows = false;
            this.m_DataGridView_ReportValues.AllowUserToDeleteRows = false;
            this.m_DataGridView_ReportValues.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridView_ReportValues.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn24,
            this.dataGridViewCheckBoxColumn9,
            this.dataGridViewTextBoxColumn25,
            this.dataGridViewComboBoxColumn4,
            this.dataGridViewTextBoxColumn26,
            this.dataGridViewTextBoxColumn27,
            this.dataGridViewTextBoxColumn28});
            this.m_DataGridView_ReportValues.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridView_ReportValues.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridView_ReportValues.MultiSelect = false;
            this.m_DataGridView_ReportValues.Name = "m_DataGridView_ReportValues";
            this.m_DataGridView_ReportValues.RowHeadersVisible = false;
            this.m_DataGridView_ReportValues.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView_ReportValues.Size = new System.Drawing.Size(514, 437);
            this.m_DataGridView_ReportValues.TabIndex = 4;
            this.m_DataGridView_ReportValues.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_ReportValues_CellValueChanged);
            this.m_DataGridView_ReportValues.CurrentCellChanged += new System.EventHandler(this.m_DataGridView_ReportValues_CurrentCellChanged);
            this.m_DataGridView_ReportValues.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_DataGridView_ReportValues_CurrentCellDirtyStateChanged);
            this.m_DataGridView_ReportValues.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.m_DataGridView_ReportValues_EditingControlShowing);
            // 
            // dataGridViewTextBoxColumn24
            // 
            this.dataGridViewTextBoxColumn24.HeaderText = "Index";
            this.dataGridViewTextBoxColumn24.Name = "dataGridViewTextBoxColumn24";
            this.dataGridViewTextBoxColumn24.ReadOnly = true;
            this.dataGridViewTextBoxColumn24.Visible = false;
            // 
            // dataGridViewCheckBoxColumn9
            // 
            this.dataGridViewCheckBoxColumn9.HeaderText = "";
            this.dataGridViewCheckBoxColumn9.Name = "dataGridViewCheckBoxColumn9";
            this.dataGridViewCheckBoxColumn9.Width = 24;
            // 
            // dataGridViewTextBoxColumn25
            // 
            this.dataGridViewTextBoxColumn25.HeaderText = "Variable Name";
            this.dataGridViewTextBoxColumn25.Name = "dataGridViewTextBoxColumn25";
            this.dataGridViewTextBoxColumn25.ToolTipText = "Name of the variable";
            // 
            // dataGridViewComboBoxColumn4
            // 
            this.dataGridViewComboBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewComboBoxColumn4.HeaderText = "Type";
            this.dataGridViewComboBoxColumn4.Name = "dataGridViewComboBoxColumn4";
            this.dataGridViewComboBoxColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewComboBoxColumn4.Sorted = true;
            this.dataGridViewComboBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewTextBoxColumn26
            // 
            this.dataGridViewTextBoxColumn26.HeaderText = "TagName";
            this.dataGridViewTextBoxColumn26.Name = "dataGridViewTextBoxColumn26";
            // 
            // dataGridViewTextBoxColumn27
            // 
            this.dataGridViewTextBoxColumn27.HeaderText = "TagDescription";
            this.dataGridViewTextBoxColumn27.Name = "dataGridViewTextBoxColumn27";
            // 
            // dataGridViewTextBoxColumn28
            // 
            this.dataGridViewTextBoxColumn28.HeaderText = "Procedures";
            this.dataGridViewTextBoxColumn28.Name = "dataGridViewTextBoxColumn28";
            this.dataGridViewTextBoxColumn28.ReadOnly = true;
            this.dataGridViewTextBoxColumn28.ToolTipText = "Associated Procedures";
            // 
            // splitContainer7
            // 
            this.splitContainer7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer7.Location = new System.Drawing.Point(0, 0);
            this.splitContainer7.Name = "splitContainer7";
            this.splitContainer7.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer7.Panel1
            // 
            this.splitContainer7.Panel1.Controls.Add(this.m_DataGridView_ReportValues_Procedures);
            // 
            // splitContainer7.Panel2
            // 
            this.splitContainer7.Panel2.Controls.Add(this.m_DataGridView_ReportValues_Initialization);
            this.splitContainer7.Size = new System.Drawing.Size(218, 437);
            this.splitContainer7.SplitterDistance = 218;
            this.splitContainer7.TabIndex = 13;
            // 
            // m_DataGridView_ReportValues_Procedures
            // 
            this.m_DataGridView_ReportValues_Procedures.AllowUserToAddRows = false;
            this.m_DataGridView_ReportValues_Procedures.AllowUserToDeleteRows = false;
            this.m_DataGridView_ReportValues_Procedures.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridView_ReportValues_Procedures.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn10,
            this.dataGridViewTextBoxColumn29,
            this.dataGridViewTextBoxColumn30});
            this.m_DataGridView_ReportValues_Procedures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridView_ReportValues_Procedures.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridView_ReportValues_Procedures.MultiSelect = false;
            this.m_DataGridView_ReportValues_Procedures.Name = "m_DataGridView_ReportValues_Procedures";
            this.m_DataGridView_ReportValues_Procedures.RowHeadersVisible = false;
            this.m_DataGridView_ReportValues_Procedures.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView_ReportValues_Procedures.Size = new System.Drawing.Size(218, 218);
            this.m_DataGridView_ReportValues_Procedures.TabIndex = 10;
            this.m_DataGridView_ReportValues_Procedures.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_ReportValues_Procedures_CellValueChanged);
            this.m_DataGridView_ReportValues_Procedures.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_DataGridView_ReportValues_Procedures_CurrentCellDirtyStateChanged);
            // 
            // dataGridViewCheckBoxColumn10
            // 
            this.dataGridViewCheckBoxColumn10.HeaderText = "";
            this.dataGridViewCheckBoxColumn10.Name = "dataGridViewCheckBoxColumn10";
            this.dataGridViewCheckBoxColumn10.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewCheckBoxColumn10.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dataGridViewCheckBoxColumn10.Width = 24;
            // 
            // dataGridViewTextBoxColumn29
            // 
            this.dataGridViewTextBoxColumn29.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn29.HeaderText = "Procedures: ";
            this.dataGridViewTextBoxColumn29.Name = "dataGridViewTextBoxColumn29";
            this.dataGridViewTextBoxColumn29.ReadOnly = true;
            this.dataGridViewTextBoxColumn29.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn29.ToolTipText = "Associated Procedures for Process Value Out: ";
            // 
            // dataGridViewTextBoxColumn30
            // 
            this.dataGridViewTextBoxColumn30.HeaderText = "ID";
            this.dataGridViewTextBoxColumn30.Name = "dataGridViewTextBoxColumn30";
            this.dataGridViewTextBoxColumn30.Visible = false;
            // 
            // m_DataGridView_ReportValues_Initialization
            // 
            this.m_DataGridView_ReportValues_Initialization.AllowUserToAddRows = false;
            this.m_DataGridView_ReportValues_Initialization.AllowUserToDeleteRows = false;
            this.m_DataGridView_ReportValues_Initialization.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridView_ReportValues_Initialization.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn12,
            this.dataGridViewTextBoxColumn32});
            this.m_DataGridView_ReportValues_Initialization.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridView_ReportValues_Initialization.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridView_ReportValues_Initialization.MultiSelect = false;
            this.m_DataGridView_ReportValues_Initialization.Name = "m_DataGridView_ReportValues_Initialization";
            this.m_DataGridView_ReportValues_Initialization.RowHeadersVisible = false;
            this.m_DataGridView_ReportValues_Initialization.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView_ReportValues_Initialization.Size = new System.Drawing.Size(218, 215);
            this.m_DataGridView_ReportValues_Initialization.TabIndex = 12;
            this.m_DataGridView_ReportValues_Initialization.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_ReportValues_Initialization_CellValueChanged);
            this.m_DataGridView_ReportValues_Initialization.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_DataGridView_ReportValues_Initialization_CurrentCellDirtyStateChanged);
            // 
            // m_Button_ReportValues_None
            // 
            this.m_Button_ReportValues_None.Location = new System.Drawing.Point(252, 7);
            this.m_Button_ReportValues_None.Name = "m_Button_ReportValues_None";
            this.m_Button_ReportValues_None.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ReportValues_None.TabIndex = 34;
            this.m_Button_ReportValues_None.Text = "None";
            this.m_Button_ReportValues_None.UseVisualStyleBackColor = true;
            this.m_Button_ReportValues_None.Click += new System.EventHandler(this.m_Button_ReportValues_None_Click);
            // 
            // m_Button_ReportValues_All
            // 
            this.m_Button_ReportValues_All.Location = new System.Drawing.Point(170, 7);
            this.m_Button_ReportValues_All.Name = "m_Button_ReportValues_All";
            this.m_Button_ReportValues_All.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ReportValues_All.TabIndex = 33;
            this.m_Button_ReportValues_All.Text = "All";
            this.m_Button_ReportValues_All.UseVisualStyleBackColor = true;
            this.m_Button_ReportValues_All.Click += new System.EventHandler(this.m_Button_ReportValues_All_Click);
            // 
            // m_Button_ReportValues_Reload
            // 
            this.m_Button_ReportValues_Reload.Location = new System.Drawing.Point(333, 6);
            this.m_Button_ReportValues_Reload.Name = "m_Button_ReportValues_Reload";
            this.m_Button_ReportValues_Reload.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ReportValues_Reload.TabIndex = 30;
            this.m_Button_ReportValues_Reload.Text = "Revert";
            this.m_Button_ReportValues_Reload.UseVisualStyleBackColor = true;
            this.m_Button_ReportValues_Reload.Click += new System.EventHandler(this.m_Button_ReportValues_Reload_Click);
            // 
            // m_Button_ReportValues_Delete
            // 
            this.m_Button_ReportValues_Delete.Enabled = false;
            this.m_Button_ReportValues_Delete.Location = new System.Drawing.Point(88, 6);
            this.m_Button_ReportValues_Delete.Name = "m_Button_ReportValues_Delete";
            this.m_Button_ReportValues_Delete.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ReportValues_Delete.TabIndex = 31;
            this.m_Button_ReportValues_Delete.Text = "Delete";
            this.m_Button_ReportValues_Delete.UseVisualStyleBackColor = true;
            this.m_Button_ReportValues_Delete.Click += new System.EventHandler(this.m_Button_ReportValues_Delete_Click);
            // 
            // m_Button_ReportValues_Add
            // 
            this.m_Button_ReportValues_Add.Location = new System.Drawing.Point(7, 7);
            this.m_Button_ReportValues_Add.Name = "m_Button_ReportValues_Add";
            this.m_Button_ReportValues_Add.Size = new System.Drawing.Size(75, 23);
            this.m_Button_ReportValues_Add.TabIndex = 32;
            this.m_Button_ReportValues_Add.Text = "Add";
            this.m_Button_ReportValues_Add.UseVisualStyleBackColor = true;
            this.m_Button_ReportValues_Add.Click += new System.EventHandler(this.m_Button_ReportValues_Add_Click);
            // 
            // m_Button_Prev
            // 
            this.m_Button_Prev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_Button_Prev.Location = new System.Drawing.Point(104, 526);
            this.m_Button_Prev.Name = "m_Button_Prev";
            this.m_Button_Prev.Size = new System.Drawing.Size(75, 23);
            this.m_Button_Prev.TabIndex = 7;
            this.m_Button_Prev.Text = "Prev";
            this.m_Button_Prev.UseVisualStyleBackColor = true;
            this.m_Button_Prev.Visible = false;
            this.m_Button_Prev.Click += new System.EventHandler(this.m_Button_Prev_Click);
            // 
            // m_Button_Next
            // 
            this.m_Button_Next.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_Button_Next.Location = new System.Drawing.Point(185, 526);
            this.m_Button_Next.Name = "m_Button_Next";
            this.m_Button_Next.Size = new System.Drawing.Size(75, 23);
            this.m_Button_Next.TabIndex = 7;
            this.m_Button_Next.Text = "Next";
            this.m_Button_Next.UseVisualStyleBackColor = true;
            this.m_Button_Next.Visible = false;
            this.m_Button_Next.Click += new System.EventHandler(this.m_Button_Next_Click);
            // 
            // m_Button_Reload
            // 
            this.m_Button_Reload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_Button_Reload.Location = new System.Drawing.Point(23, 526);
            this.m_Button_Reload.Name = "m_Button_Reload";
            this.m_Button_Reload.Size = new System.Drawing.Size(75, 23);
            this.m_Button_Reload.TabIndex = 8;
            this.m_Button_Reload.Text = "Reload";
            this.m_Button_Reload.UseVisualStyleBackColor = true;
            this.m_Button_Reload.Click += new System.EventHandler(this.m_Button_Reload_Click);
            // 
            // dataGridViewCheckBoxColumn13
            // 
            this.dataGridViewCheckBoxColumn13.HeaderText = "Name";
            this.dataGridViewCheckBoxColumn13.Name = "dataGridViewCheckBoxColumn13";
            this.dataGridViewCheckBoxColumn13.ReadOnly = true;
            this.dataGridViewCheckBoxColumn13.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewCheckBoxColumn13.ToolTipText = "Elements in initialization";
            // 
            // dataGridViewTextBoxColumn33
            // 
            this.dataGridViewTextBoxColumn33.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn33.HeaderText = "Value";
            this.dataGridViewTextBoxColumn33.Name = "dataGridViewTextBoxColumn33";
            this.dataGridViewTextBoxColumn33.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn33.ToolTipText = "Values in initialization";
            // 
            // dataGridViewCheckBoxColumn11
            // 
            this.dataGridViewCheckBoxColumn11.HeaderText = "Name";
            this.dataGridViewCheckBoxColumn11.Name = "dataGridViewCheckBoxColumn11";
            this.dataGridViewCheckBoxColumn11.ReadOnly = true;
            this.dataGridViewCheckBoxColumn11.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewCheckBoxColumn11.ToolTipText = "Elements in initialization";
            // 
            // dataGridViewTextBoxColumn31
            // 
            this.dataGridViewTextBoxColumn31.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn31.HeaderText = "Value";
            this.dataGridViewTextBoxColumn31.Name = "dataGridViewTextBoxColumn31";
            this.dataGridViewTextBoxColumn31.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn31.ToolTipText = "Values in initialization";
            // 
            // dataGridViewCheckBoxColumn12
            // 
            this.dataGridViewCheckBoxColumn12.HeaderText = "Name";
            this.dataGridViewCheckBoxColumn12.Name = "dataGridViewCheckBoxColumn12";
            this.dataGridViewCheckBoxColumn12.ReadOnly = true;
            this.dataGridViewCheckBoxColumn12.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewCheckBoxColumn12.ToolTipText = "Elements in initialization";
            // 
            // dataGridViewTextBoxColumn32
            // 
            this.dataGridViewTextBoxColumn32.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn32.HeaderText = "Value";
            this.dataGridViewTextBoxColumn32.Name = "dataGridViewTextBoxColumn32";
            this.dataGridViewTextBoxColumn32.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn32.ToolTipText = "Values in initialization";
            // 
            // dataGridViewTextBoxColumn15
            // 
            this.dataGridViewTextBoxColumn15.HeaderText = "Index";
            this.dataGridViewTextBoxColumn15.Name = "dataGridViewTextBoxColumn15";
            this.dataGridViewTextBoxColumn15.ReadOnly = true;
            this.dataGridViewTextBoxColumn15.Visible = false;
            // 
            // dataGridViewCheckBoxColumn6
            // 
            this.dataGridViewCheckBoxColumn6.HeaderText = "";
            this.dataGridViewCheckBoxColumn6.Name = "dataGridViewCheckBoxColumn6";
            this.dataGridViewCheckBoxColumn6.Width = 24;
            // 
            // dataGridViewTextBoxColumn16
            // 
            this.dataGridViewTextBoxColumn16.HeaderText = "Variable Name";
            this.dataGridViewTextBoxColumn16.Name = "dataGridViewTextBoxColumn16";
            this.dataGridViewTextBoxColumn16.ToolTipText = "Name of the variable";
            this.dataGridViewTextBoxColumn16.Width = 130;
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Type";
            this.Column1.Name = "Column1";
            this.Column1.Sorted = true;
            // 
            // dataGridViewTextBoxColumn17
            // 
            this.dataGridViewTextBoxColumn17.HeaderText = "TagName";
            this.dataGridViewTextBoxColumn17.Name = "dataGridViewTextBoxColumn17";
            this.dataGridViewTextBoxColumn17.Width = 130;
            // 
            // dataGridViewTextBoxColumn18
            // 
            this.dataGridViewTextBoxColumn18.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn18.HeaderText = "TagDescription";
            this.dataGridViewTextBoxColumn18.Name = "dataGridViewTextBoxColumn18";
            // 
            // CreateMTPServiceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.m_Button_Reload);
            this.Controls.Add(this.m_Button_Next);
            this.Controls.Add(this.m_Button_Prev);
            this.Controls.Add(this.m_TabControl);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.m_Button_Create);
            this.Name = "CreateMTPServiceForm";
            this.Text = "Create MTP Service";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CreateMTPServiceForm_FormClosed);
            this.m_TabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.m_GroupBox_States_ServiceStates.ResumeLayout(false);
            this.m_Panel_States_ServiceStates.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_Procedures)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_Equipment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_Equipment_Procedures)).EndInit();
            this.tabPage5.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ProcessValues_In)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ProcessValues_In_Procedures)).EndInit();
            this.tabPage6.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ProcessValues_Out)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ProcessValues_Out_Procedures)).EndInit();
            this.tabPage7.ResumeLayout(false);
            this.splitContainer8.Panel1.ResumeLayout(false);
            this.splitContainer8.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer8)).EndInit();
            this.splitContainer8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ConfigParameters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ConfigParameters_Initialization)).EndInit();
            this.tabPage8.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
            this.splitContainer4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ProcedureParameters)).EndInit();
            this.splitContainer6.Panel1.ResumeLayout(false);
            this.splitContainer6.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer6)).EndInit();
            this.splitContainer6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ProcedureParameters_Procedures)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ProcedureParameters_Initialization)).EndInit();
            this.tabPage9.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).EndInit();
            this.splitContainer5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ReportValues)).EndInit();
            this.splitContainer7.Panel1.ResumeLayout(false);
            this.splitContainer7.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer7)).EndInit();
            this.splitContainer7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ReportValues_Procedures)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView_ReportValues_Initialization)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
