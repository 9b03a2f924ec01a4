/*
 * Moves service data between typed lists and the form's data grids, one Set/Get pair per kind of
 * item (equipment, process values in and out, configuration parameters, procedure parameters,
 * report values). Each Set clears its grid, keeps the caller's list reference, adds one row per
 * item through FilledRow, then runs that grid's CellValueChanged handler and
 * CheckUsedProcedureIDs. Each Get walks the grid rows back into new items, reading cells by fixed
 * column positions that match the Set arrays. Parameter and report rows also keep an
 * initialization dictionary in a separate list that must stay aligned with the grid rows by index.
 * The remaining handlers drive tab navigation, the state check boxes, switching the service type,
 * and adding a procedure with the lowest free ID.
 */
using _3S.CoDeSys.Utilities;
using BravoVex.Helper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BravoVex.UserInterface
{
    public partial class CreateMTPServiceForm : Form
    {
        /// <summary>
        /// Rebuilds the equipment grid from the given list. Column order is index, a "false" cell,
        /// name, type and procedure IDs. GetlMTPProcessValues_Ins and its siblings read rows back
        /// by these same positions, so the array layout and the read-back indices must change
        /// together.
        /// </summary>
        public void SetlMTPEquipments( List<MTPEquipment_S> lMTPEquipments )
        {
            // The grid is cleared before the null check, so a null list leaves the grid empty
            // rather than showing the old rows.
            m_DataGridView_Equipment.Rows.Clear();

            // On null the stored original list is not replaced, and neither the value-changed
            // handler nor CheckUsedProcedureIDs runs.
            if ( lMTPEquipments == null )
                return;

            // Keeps the caller's list object itself, not a new list built from it.
            m_lOriginal_Equipment       = lMTPEquipments;

            foreach ( var MTPEquipment in lMTPEquipments )
            {
                string sType = MTPEquipment.m_Type;
                // A type not in m_aTypes_Equipment is written as an empty string, so the combo
                // cell only holds a value from the items added to it below or nothing.
                if ( !m_aTypes_Equipment.Contains( sType ) )
                    sType = "";

                // Procedure IDs go through ObjectHelper.ConvertListOfInt2String; the Get methods
                // turn the cell text back with ConvertString2ListOfInt, so the two must stay
                // inverse.
                string[] aEquipmentEntry = { MTPEquipment.m_Index.ToString(),
                                             "false",
                                             MTPEquipment.m_Name,
                                             sType,
                                             ObjectHelper.ConvertListOfInt2String(MTPEquipment.m_lProcedureIDs) };

                m_DataGridView_Equipment.Rows.Add(FilledRow(m_DataGridView_Equipment, aEquipmentEntry));

                // The row just added is always the last one, so Rows.Count - 1 addresses it. The
                // "as" cast yields null when column 3 is not a combo column, and the items are
                // then skipped.
                var val = m_DataGridView_Equipment.Rows[m_DataGridView_Equipment.Rows.Count - 1].Cells[3] as DataGridViewComboBoxCell;
                if ( val != null )
                    val.Items.AddRange( m_aTypes_Equipment );

                // Column 4 holds the procedure IDs for this grid; its background is set per cell,
                // not per column.
                var val1 = m_DataGridView_Equipment.Rows[m_DataGridView_Equipment.Rows.Count - 1].Cells[4];
                if ( val1 != null )
                    val1.Style.BackColor = Color.LightGray;
            }

            // The handler is called directly with null sender and event args, so it has to work
            // without either.
            m_DataGridView_Equipment_CellValueChanged( null, null );
            // Runs once after all rows exist, so the ID check sees the whole list and not a partly
            // filled grid.
            CheckUsedProcedureIDs();
        }

        /// <summary>
        /// Builds one item per grid row in row order. A cell that is missing or has a null value
        /// leaves the matching field at whatever the new item starts with. Column 1, the "false"
        /// cell written by the Set method, is never read back.
        /// </summary>
        public List<MTPProcessValues_In_S> GetlMTPProcessValues_Ins()
        {
            List<MTPProcessValues_In_S> lMTPProcessValues_Ins       = new List<MTPProcessValues_In_S>();

            foreach (DataGridViewRow row in m_DataGridView_ProcessValues_In.Rows)
            {
                MTPProcessValues_In_S MTPProcessValues_In           = new MTPProcessValues_In_S();
                
                // The index text goes through ObjectHelper.ConvertString2Int, so the result for
                // non-numeric text depends on that helper.
                if ( row.Cells.Count > 0 && row.Cells[0] != null && row.Cells[0].Value != null )
                    MTPProcessValues_In.m_Index = ObjectHelper.ConvertString2Int( row.Cells[0].Value.ToString() );

                if ( row.Cells.Count > 2 && row.Cells[2] != null && row.Cells[2].Value != null )
                    MTPProcessValues_In.m_Name = row.Cells[2].Value.ToString();

                if ( row.Cells.Count > 3 && row.Cells[3] != null && row.Cells[3].Value != null )
                    MTPProcessValues_In.m_Type = row.Cells[3].Value.ToString();

                // Cell text such as the one written by ConvertListOfInt2String is parsed back into
                // a list of IDs.
                if ( row.Cells.Count > 4 && row.Cells[4] != null && row.Cells[4].Value != null )
                    MTPProcessValues_In.m_lProcedureIDs = ObjectHelper.ConvertString2ListOfInt( row.Cells[4].Value.ToString() );

                lMTPProcessValues_Ins.Add( MTPProcessValues_In );
            }

            return lMTPProcessValues_Ins;
        }
        
        /// <summary>
        /// Same pattern as SetlMTPEquipments, for input process values. Types are checked against
        /// m_aTypes_ProcessValues_In, and procedure IDs sit in column 4.
        /// </summary>
        public void SetlMTPProcessValues_Ins( List<MTPProcessValues_In_S> lMTPProcessValues_Ins )
        {
            m_DataGridView_ProcessValues_In.Rows.Clear();

            if ( lMTPProcessValues_Ins == null )
                return;

            // As with equipment, the reference is stored only when the list is not null.
            m_lOriginal_ProcessValues_In = lMTPProcessValues_Ins;

            foreach ( var MTPProcessValues_In in lMTPProcessValues_Ins )
            {
                string sType = MTPProcessValues_In.m_Type;
                if ( !m_aTypes_ProcessValues_In.Contains( sType ) )
                    sType = "";

                // Column layout matches what GetlMTPProcessValues_Ins reads: 0 index, 2 name, 3
                // type, 4 procedure IDs.
                string[] aProcessValues_InEntry = { MTPProcessValues_In.m_Index.ToString(),
                                                    "false",
                                                    MTPProcessValues_In.m_Name,
                                                    sType,
                                                    ObjectHelper.ConvertListOfInt2String(MTPProcessValues_In.m_lProcedureIDs) };

                m_DataGridView_ProcessValues_In.Rows.Add(FilledRow(m_DataGridView_ProcessValues_In, aProcessValues_InEntry));

                var val = m_DataGridView_ProcessValues_In.Rows[m_DataGridView_ProcessValues_In.Rows.Count - 1].Cells[3] as DataGridViewComboBoxCell;
                if ( val != null )
                    val.Items.AddRange( m_aTypes_ProcessValues_In );

                var val1 = m_DataGridView_ProcessValues_In.Rows[m_DataGridView_ProcessValues_In.Rows.Count - 1].Cells[4];
                if ( val1 != null )
                    val1.Style.BackColor = Color.LightGray;
            }

            // Called directly with null arguments after loading, like the equipment grid.
            m_DataGridView_ProcessValues_In_CellValueChanged( null, null );
            CheckUsedProcedureIDs();
        }

        /// <summary>
        /// Mirror of GetlMTPProcessValues_Ins for the output grid, with the same column positions
        /// and the same handling of empty cells.
        /// </summary>
        public List<MTPProcessValues_Out_S> GetlMTPProcessValues_Outs()
        {
            List<MTPProcessValues_Out_S> lMTPProcessValues_Outs         = new List<MTPProcessValues_Out_S>();

            foreach (DataGridViewRow row in m_DataGridView_ProcessValues_Out.Rows)
            {
                MTPProcessValues_Out_S MTPProcessValues_Out             = new MTPProcessValues_Out_S();

                if ( row.Cells.Count > 0 && row.Cells[0] != null && row.Cells[0].Value != null )
                    MTPProcessValues_Out.m_Index = ObjectHelper.ConvertString2Int( row.Cells[0].Value.ToString() );

                if ( row.Cells.Count > 2 && row.Cells[2] != null && row.Cells[2].Value != null )
                    MTPProcessValues_Out.m_Name = row.Cells[2].Value.ToString();

                if ( row.Cells.Count > 3 && row.Cells[3] != null && row.Cells[3].Value != null )
                    MTPProcessValues_Out.m_Type = row.Cells[3].Value.ToString();

                if ( row.Cells.Count > 4 && row.Cells[4] != null && row.Cells[4].Value != null )
                    MTPProcessValues_Out.m_lProcedureIDs = ObjectHelper.ConvertString2ListOfInt( row.Cells[4].Value.ToString() );

                lMTPProcessValues_Outs.Add( MTPProcessValues_Out );
            }

            return lMTPProcessValues_Outs;
        }
        
        /// <summary>
        /// Same pattern as the input process values, for the output grid, with
        /// m_aTypes_ProcessValues_Out as the allowed types.
        /// </summary>
        public void SetlMTPProcessValues_Outs( List<MTPProcessValues_Out_S> lMTPProcessValues_Outs )
        {
            m_DataGridView_ProcessValues_Out.Rows.Clear();

            if ( lMTPProcessValues_Outs == null )
                return;

            m_lOriginal_ProcessValues_Out = lMTPProcessValues_Outs;

            foreach ( var MTPProcessValues_Out in lMTPProcessValues_Outs )
            {
                // An unknown type becomes an empty string before the row is built.
                string sType = MTPProcessValues_Out.m_Type;
                if ( !m_aTypes_ProcessValues_Out.Contains( sType ) )
                    sType = "";

                string[] aProcessValues_OutEntry = { MTPProcessValues_Out.m_Index.ToString(),
                                                     "false",
                                                     MTPProcessValues_Out.m_Name,
                                                     sType,
                                                     ObjectHelper.ConvertListOfInt2String(MTPProcessValues_Out.m_lProcedureIDs) };

                m_DataGridView_ProcessValues_Out.Rows.Add(FilledRow(m_DataGridView_ProcessValues_Out, aProcessValues_OutEntry));

                var val = m_DataGridView_ProcessValues_Out.Rows[m_DataGridView_ProcessValues_Out.Rows.Count - 1].Cells[3] as DataGridViewComboBoxCell;
                if ( val != null )
                    val.Items.AddRange( m_aTypes_ProcessValues_Out );

                var val1 = m_DataGridView_ProcessValues_Out.Rows[m_DataGridView_ProcessValues_Out.Rows.Count - 1].Cells[4];
                if ( val1 != null )
                    val1.Style.BackColor = Color.LightGray;
            }

            // Runs only after every row has been added.
            m_DataGridView_ProcessValues_Out_CellValueChanged( null, null );
            CheckUsedProcedureIDs();
        }
        
        /// <summary>
        /// Configuration parameters have six text columns and no procedure-ID column. The
        /// initialization dictionary is not a grid cell; it is taken from
        /// m_llConfigParameter_Initialization at the row's index.
        /// </summary>
        public List<MTPConfigParameter_S> GetlMTPConfigParameters()
        {
            List<MTPConfigParameter_S> lMTPConfigParameters             = new List<MTPConfigParameter_S>();

            foreach (DataGridViewRow row in m_DataGridView_ConfigParameters.Rows)
            {
                MTPConfigParameter_S MTPConfigParameter              = new MTPConfigParameter_S();

                if ( row.Cells.Count > 0 && row.Cells[0] != null && row.Cells[0].Value != null )
                    MTPConfigParameter.m_Index = ObjectHelper.ConvertString2Int( row.Cells[0].Value.ToString() );
                
                if ( row.Cells.Count > 2 && row.Cells[2] != null && row.Cells[2].Value != null )
                    MTPConfigParameter.m_Name = row.Cells[2].Value.ToString();

                if ( row.Cells.Count > 3 && row.Cells[3] != null && row.Cells[3].Value != null )
                    MTPConfigParameter.m_Type = row.Cells[3].Value.ToString();

                if ( row.Cells.Count > 4 && row.Cells[4] != null && row.Cells[4].Value != null )
                    MTPConfigParameter.m_TagName = row.Cells[4].Value.ToString();

                if ( row.Cells.Count > 5 && row.Cells[5] != null && row.Cells[5].Value != null )
                    MTPConfigParameter.m_TagDescription = row.Cells[5].Value.ToString();
                
                // Relies on m_llConfigParameter_Initialization having an entry for every row
                // index. Rows added to the grid without a matching entry would make this lookup go
                // out of range. Keys of the new LDictionary are compared case-insensitively under
                // the invariant culture.
                MTPConfigParameter.m_Initialization                  = new LDictionary<string, string>( m_llConfigParameter_Initialization[row.Index], StringComparer.InvariantCultureIgnoreCase );

                lMTPConfigParameters.Add( MTPConfigParameter );
            }

            return lMTPConfigParameters;
        }

        /// <summary>
        /// Fills the configuration grid and, in step with it, the parallel list of initialization
        /// dictionaries: one dictionary per row, in the same order.
        /// </summary>
        public void SetlMTPConfigParameters( List<MTPConfigParameter_S> lMTPConfigParameters )
        {
            m_DataGridView_ConfigParameters.Rows.Clear();
            // Both are cleared together so that list position N keeps matching grid row N.
            m_llConfigParameter_Initialization.Clear();
            
            // On null both the grid and the dictionary list stay empty, and the handler is not
            // run.
            if ( lMTPConfigParameters == null )
                return;

            m_lOriginal_ConfigParameter = lMTPConfigParameters;

            foreach ( var MTPConfigParameter in lMTPConfigParameters )
            {
                // Unlike the other Set methods, the type goes into the row exactly as stored, with
                // no check against an allowed list.
                string[] aConfigParameterEntry = { MTPConfigParameter.m_Index.ToString(), "false", MTPConfigParameter.m_Name, MTPConfigParameter.m_Type, MTPConfigParameter.m_TagName, MTPConfigParameter.m_TagDescription };
                m_DataGridView_ConfigParameters.Rows.Add(FilledRow(m_DataGridView_ConfigParameters, aConfigParameterEntry));

                var val = m_DataGridView_ConfigParameters.Rows[m_DataGridView_ConfigParameters.Rows.Count - 1].Cells[3] as DataGridViewComboBoxCell;
                if ( val != null )
                    val.Items.AddRange( m_aTypes_Parameters );

                // Added right after its row, so its position equals that row's index as read by
                // GetlMTPConfigParameters.
                m_llConfigParameter_Initialization.Add( new LDictionary<string, string>( MTPConfigParameter.m_Initialization, StringComparer.InvariantCultureIgnoreCase ) );
            }

            // Called with null arguments once all rows and dictionaries are in place.
            m_DataGridView_ConfigParameters_CellValueChanged( null, null );
            CheckUsedProcedureIDs();
        }
        
        /// <summary>
        /// Seven columns: 0 index, 2 name, 3 type, 4 tag name, 5 tag description, 6 procedure IDs.
        /// The initialization dictionary comes from the parallel list by row index.
        /// </summary>
        public List<MTPProcedureParameter_S> GetlMTPProcedureParameters()
        {
            List<MTPProcedureParameter_S> lMTPProcedureParameters = new List<MTPProcedureParameter_S>();

            foreach (DataGridViewRow row in m_DataGridView_ProcedureParameters.Rows)
            {
                MTPProcedureParameter_S MTPProcedureParameter           = new MTPProcedureParameter_S();
                
                if ( row.Cells.Count > 0 && row.Cells[0] != null && row.Cells[0].Value != null )
                    MTPProcedureParameter.m_Index = ObjectHelper.ConvertString2Int( row.Cells[0].Value.ToString() );

                if ( row.Cells.Count > 2 && row.Cells[2] != null && row.Cells[2].Value != null )
                    MTPProcedureParameter.m_Name = row.Cells[2].Value.ToString();

                if ( row.Cells.Count > 3 && row.Cells[3] != null && row.Cells[3].Value != null )
                    MTPProcedureParameter.m_Type = row.Cells[3].Value.ToString();

                if ( row.Cells.Count > 4 && row.Cells[4] != null && row.Cells[4].Value != null )
                    MTPProcedureParameter.m_TagName = row.Cells[4].Value.ToString();

                if ( row.Cells.Count > 5 && row.Cells[5] != null && row.Cells[5].Value != null )
                    MTPProcedureParameter.m_TagDescription = row.Cells[5].Value.ToString();

                // Here the procedure IDs are in column 6, not column 4 as in the equipment and
                // process-value grids.
                if ( row.Cells.Count > 6 && row.Cells[6] != null && row.Cells[6].Value != null )
                    MTPProcedureParameter.m_lProcedureIDs = ObjectHelper.ConvertString2ListOfInt( row.Cells[6].Value.ToString() );

                // Same alignment rule as for configuration parameters:
                // m_llProcedureParameter_Initialization needs an entry at every row index.
                MTPProcedureParameter.m_Initialization                  = new LDictionary<string, string>( m_llProcedureParameter_Initialization[row.Index], StringComparer.InvariantCultureIgnoreCase );

                lMTPProcedureParameters.Add( MTPProcedureParameter );
            }

            return lMTPProcedureParameters;
        }
        
        /// <summary>
        /// Rebuilds the procedure-parameter grid and its parallel list of initialization
        /// dictionaries, one per row in the same order.
        /// </summary>
        public void SetlMTPProcedureParameters( List<MTPProcedureParameter_S> lMTPProcedureParameters )
        {
            m_DataGridView_ProcedureParameters.Rows.Clear();
            // Cleared together with the grid to keep list positions equal to row indices.
            m_llProcedureParameter_Initialization.Clear();

            if ( lMTPProcedureParameters == null )
                return;

            m_lOriginal_ProcedureParameters = lMTPProcedureParameters;

            foreach ( var MTPProcedureParameter in lMTPProcedureParameters )
            {
                // Allowed types come from m_aTypes_Parameters, the same array the configuration
                // grid's combo cells use.
                string sType = MTPProcedureParameter.m_Type;
                if ( !m_aTypes_Parameters.Contains( sType ) )
                    sType = "";

                string[] aProcedureParameterEntry = { MTPProcedureParameter.m_Index.ToString(), "false", MTPProcedureParameter.m_Name, sType, MTPProcedureParameter.m_TagName, MTPProcedureParameter.m_TagDescription, ObjectHelper.ConvertListOfInt2String(MTPProcedureParameter.m_lProcedureIDs) };
                m_DataGridView_ProcedureParameters.Rows.Add(FilledRow(m_DataGridView_ProcedureParameters, aProcedureParameterEntry));

                var val = m_DataGridView_ProcedureParameters.Rows[m_DataGridView_ProcedureParameters.Rows.Count - 1].Cells[3] as DataGridViewComboBoxCell;
                if ( val != null )
                    val.Items.AddRange( m_aTypes_Parameters );

                // Column 6 is the procedure-ID column in this grid, so that cell is shaded rather
                // than column 4.
                var val1 = m_DataGridView_ProcedureParameters.Rows[m_DataGridView_ProcedureParameters.Rows.Count - 1].Cells[6];
                if ( val1 != null )
                    val1.Style.BackColor = Color.LightGray;

                // Added right after the row, so its position matches the row's index.
                m_llProcedureParameter_Initialization.Add( new LDictionary<string, string>( MTPProcedureParameter.m_Initialization, StringComparer.InvariantCultureIgnoreCase ) );
            }

            m_DataGridView_ProcedureParameters_CellValueChanged( null, null );
            CheckUsedProcedureIDs();
        }
        
        /// <summary>
        /// Same seven-column layout as procedure parameters. The initialization comes from
        /// m_llReportValue_Initialization at the row's index.
        /// </summary>
        public List<MTPReportValue_S> GetlMTPReportValues()
        {
            List<MTPReportValue_S> lMTPReportValues                 = new List<MTPReportValue_S>();

            foreach (DataGridViewRow row in m_DataGridView_ReportValues.Rows)
            {
                MTPReportValue_S MTPReportValue                     = new MTPReportValue_S();

                if ( row.Cells.Count > 0 && row.Cells[0] != null && row.Cells[0].Value != null )
                    MTPReportValue.m_Index = ObjectHelper.ConvertString2Int( row.Cells[0].Value.ToString() );

                if ( row.Cells.Count > 2 && row.Cells[2] != null && row.Cells[2].Value != null )
                    MTPReportValue.m_Name = row.Cells[2].Value.ToString();

                if ( row.Cells.Count > 3 && row.Cells[3] != null && row.Cells[3].Value != null )
                    MTPReportValue.m_Type = row.Cells[3].Value.ToString();

                if ( row.Cells.Count > 4 && row.Cells[4] != null && row.Cells[4].Value != null )
                    MTPReportValue.m_TagName = row.Cells[4].Value.ToString();

                if ( row.Cells.Count > 5 && row.Cells[5] != null && row.Cells[5].Value != null )
                    MTPReportValue.m_TagDescription = row.Cells[5].Value.ToString();

                if ( row.Cells.Count > 6 && row.Cells[6] != null && row.Cells[6].Value != null )
                    MTPReportValue.m_lProcedureIDs = ObjectHelper.ConvertString2ListOfInt( row.Cells[6].Value.ToString() );
                
                // Needs an entry in m_llReportValue_Initialization for every row index.
                MTPReportValue.m_Initialization                     = new LDictionary<string, string>( m_llReportValue_Initialization[row.Index], StringComparer.InvariantCultureIgnoreCase );

                lMTPReportValues.Add( MTPReportValue );
            }

            return lMTPReportValues;
        }
        
        /// <summary>
        /// Rebuilds the report-value grid and its parallel initialization list. Types are checked
        /// against m_aTypes_ReportValues.
        /// </summary>
        public void SetlMTPReportValues( List<MTPReportValue_S> lMTPReportValues )
        {
            m_DataGridView_ReportValues.Rows.Clear();
            // Cleared with the grid so the list and the rows stay aligned by index.
            m_llReportValue_Initialization.Clear();

            if ( lMTPReportValues == null )
                return;

            m_lOriginal_ReportValues = lMTPReportValues;

            foreach ( var MTPReportValue in lMTPReportValues )
            {
                string sType = MTPReportValue.m_Type;
                if ( !m_aTypes_ReportValues.Contains( sType ) )
                    sType = "";

                // Procedure IDs go into column 6, matching what GetlMTPReportValues reads.
                string[] aReportValueEntry = { MTPReportValue.m_Index.ToString(), "false", MTPReportValue.m_Name, sType, MTPReportValue.m_TagName, MTPReportValue.m_TagDescription, ObjectHelper.ConvertListOfInt2String(MTPReportValue.m_lProcedureIDs) };
                m_DataGridView_ReportValues.Rows.Add(FilledRow(m_DataGridView_ReportValues, aReportValueEntry));

                var val = m_DataGridView_ReportValues.Rows[m_DataGridView_ReportValues.Rows.Count - 1].Cells[3] as DataGridViewComboBoxCell;
                if ( val != null )
                    val.Items.AddRange( m_aTypes_ReportValues );

                var val1 = m_DataGridView_ReportValues.Rows[m_DataGridView_ReportValues.Rows.Count - 1].Cells[6];
                if ( val1 != null )
                    val1.Style.BackColor = Color.LightGray;

                // One dictionary per row, appended in row order.
                m_llReportValue_Initialization.Add( new LDictionary<string, string>( MTPReportValue.m_Initialization, StringComparer.InvariantCultureIgnoreCase ) );
            }

            m_DataGridView_ReportValues_CellValueChanged( null, null );
            CheckUsedProcedureIDs();
        }

        /// <summary>
        /// Moves one tab back and does nothing on the first tab.
        /// </summary>
        private void m_Button_Prev_Click( object sender, EventArgs e )
        {
            if ( m_TabControl.SelectedIndex > 0 )
                m_TabControl.SelectedIndex--;
        }
        
        /// <summary>
        /// Moves one tab forward and does nothing on the last tab. Both buttons rely on
        /// m_TabControl_SelectedIndexChanged to run the per-tab updates.
        /// </summary>
        private void m_Button_Next_Click( object sender, EventArgs e )
        {
            if ( m_TabControl.SelectedIndex < m_TabControl.TabCount - 1 )
                m_TabControl.SelectedIndex++;
        }

        /// <summary>
        /// Checks all 16 state boxes.
        /// </summary>
        private void m_Button_States_All_Click( object sender, EventArgs e )
        {
            m_CheckBox_States_Idle.Checked              = true;
            m_CheckBox_States_Resetting.Checked         = true;
            m_CheckBox_States_Unholding.Checked         = true;
            m_CheckBox_States_Holding.Checked           = true;
            m_CheckBox_States_Held.Checked              = true;
            m_CheckBox_States_Execute.Checked           = true;
            m_CheckBox_States_Starting.Checked          = true;
            m_CheckBox_States_Completing.Checked        = true;
            m_CheckBox_States_Completed.Checked         = true;
            m_CheckBox_States_Resuming.Checked          = true;
            m_CheckBox_States_Paused.Checked            = true;
            m_CheckBox_States_Pausing.Checked           = true;
            m_CheckBox_States_Stopped.Checked           = true;
            m_CheckBox_States_Stopping.Checked          = true;
            m_CheckBox_States_Aborting.Checked          = true;
            m_CheckBox_States_Aborted.Checked           = true;
        }
        
        /// <summary>
        /// Each box takes its value from m_DataDisabled, so a state set to true there stays checked
        /// even under "none".
        /// </summary>
        private void m_Button_States_None_Click( object sender, EventArgs e )
        {
            m_CheckBox_States_Idle.Checked              = m_DataDisabled.m_States_Idle;
            m_CheckBox_States_Resetting.Checked         = m_DataDisabled.m_States_Resetting;
            m_CheckBox_States_Unholding.Checked         = m_DataDisabled.m_States_Unholding;
            m_CheckBox_States_Holding.Checked           = m_DataDisabled.m_States_Holding;
            m_CheckBox_States_Held.Checked              = m_DataDisabled.m_States_Held;
            m_CheckBox_States_Execute.Checked           = m_DataDisabled.m_States_Execute;
            m_CheckBox_States_Starting.Checked          = m_DataDisabled.m_States_Starting;
            m_CheckBox_States_Completing.Checked        = m_DataDisabled.m_States_Completing;
            m_CheckBox_States_Completed.Checked         = m_DataDisabled.m_States_Completed;
            m_CheckBox_States_Resuming.Checked          = m_DataDisabled.m_States_Resuming;
            m_CheckBox_States_Paused.Checked            = m_DataDisabled.m_States_Paused;
            m_CheckBox_States_Pausing.Checked           = m_DataDisabled.m_States_Pausing;
            m_CheckBox_States_Stopped.Checked           = m_DataDisabled.m_States_Stopped;
            m_CheckBox_States_Stopping.Checked          = m_DataDisabled.m_States_Stopping;
            m_CheckBox_States_Aborting.Checked          = m_DataDisabled.m_States_Aborting;
            m_CheckBox_States_Aborted.Checked           = m_DataDisabled.m_States_Aborted;
        }

        /// <summary>
        /// Ten states are always checked, because true ORed with anything is true: Resetting,
        /// Unholding, Holding, Execute, Starting, Completing, Resuming, Pausing, Stopping and
        /// Aborting. The other six (Idle, Held, Completed, Paused, Stopped, Aborted) follow
        /// m_DataDisabled, as in the "none" handler.
        /// </summary>
        public void m_Button_States_Default_Click(object sender, EventArgs e)
        {
            // Fixed at true, so every "bDefault |" line below always yields true.
            bool bDefault                               = true;

            m_CheckBox_States_Idle.Checked              = m_DataDisabled.m_States_Idle;
            m_CheckBox_States_Resetting.Checked         = bDefault | m_DataDisabled.m_States_Resetting;
            m_CheckBox_States_Unholding.Checked         = bDefault | m_DataDisabled.m_States_Unholding;
            m_CheckBox_States_Holding.Checked           = bDefault | m_DataDisabled.m_States_Holding;
            m_CheckBox_States_Held.Checked              = m_DataDisabled.m_States_Held;
            m_CheckBox_States_Execute.Checked           = bDefault | m_DataDisabled.m_States_Execute;
            m_CheckBox_States_Starting.Checked          = bDefault | m_DataDisabled.m_States_Starting;
            m_CheckBox_States_Completing.Checked        = bDefault | m_DataDisabled.m_States_Completing;
            m_CheckBox_States_Completed.Checked         = m_DataDisabled.m_States_Completed;
            m_CheckBox_States_Resuming.Checked          = bDefault | m_DataDisabled.m_States_Resuming;
            m_CheckBox_States_Paused.Checked            = m_DataDisabled.m_States_Paused;
            m_CheckBox_States_Pausing.Checked           = bDefault | m_DataDisabled.m_States_Pausing;
            m_CheckBox_States_Stopped.Checked           = m_DataDisabled.m_States_Stopped;
            m_CheckBox_States_Stopping.Checked          = bDefault | m_DataDisabled.m_States_Stopping;
            m_CheckBox_States_Aborting.Checked          = bDefault | m_DataDisabled.m_States_Aborting;
            m_CheckBox_States_Aborted.Checked           = m_DataDisabled.m_States_Aborted;
        }

        /// <summary>
        /// Turns Prev off on the first tab and Next off on the last. For example, with 5 tabs,
        /// index 4 turns off Next.
        /// </summary>
        private void m_TabControl_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( m_TabControl.SelectedIndex == 0 )
                m_Button_Prev.Enabled = false;
            else
                m_Button_Prev.Enabled = true;

            if ( m_TabControl.SelectedIndex == ( m_TabControl.TabCount - 1 ) )
                m_Button_Next.Enabled = false;
            else
                m_Button_Next.Enabled = true;

            // All seven update methods run on every tab change, whichever tab was left or entered.
            Update_Equipment_Procedures();
            Update_ConfigParameters_Initialization();
            Update_ProcedureParameters_Procedures();
            Update_ProcedureParameters_Initialization();
            Update_ProcessValues_In_Procedures();
            Update_ProcessValues_Out_Procedures();
            Update_ReportValues_Procedures();

            // Stores the index after the updates have run.
            m_LastTabControlIndex = m_TabControl.SelectedIndex;
        }
        
        /// <summary>
        /// Switches the procedure setup when the service type changes. The combo's selected index
        /// is cast straight to ServiceTypes_E, so the item order in the combo must match the enum
        /// order.
        /// </summary>
        private void m_ComboBox_Type_SelectedIndexChanged( object sender, EventArgs e )
        {
            int iSelectedIndex = m_ComboBox_Type.SelectedIndex;

            // Selecting the same type again does nothing except store the index below.
            if ( iSelectedIndex != m_LastServiceType )
            {
                // Handles the type being left. Only a full ServiceControl keeps its procedures,
                // because the simple types replace them with one default procedure.
                switch ( (ServiceTypes_E)m_LastServiceType )
                {
                    case ServiceTypes_E.ServiceControl:
                        // Must run before the second switch, which overwrites the procedure grid
                        // through SetlMTPProcedureDatas.
                        m_lBackup_Procedures = GetlMTPProcedureDatas();
                        break;
                    case ServiceTypes_E.SimpleContinuousServiceControl:
                        break;
                    case ServiceTypes_E.SimpleSelfCompletingServiceControl:
                        break;
                }

                // Handles the type being entered. An index with no matching case, such as -1,
                // changes nothing here, but the handlers below still run.
                switch ( (ServiceTypes_E)iSelectedIndex )
                {
                    case ServiceTypes_E.ServiceControl:
                        // Restores the procedures saved the last time ServiceControl was left. For
                        // example, ServiceControl, then SimpleContinuous, then ServiceControl
                        // brings back the list from before the first switch, because moving
                        // between the two simple types never touches the backup.
                        SetlMTPProcedureDatas( m_lBackup_Procedures );
                        m_TabControl.TabPages[(int)TabControl_Tabs_E.Procedures].Enabled = true;
                        m_DataGridView_Equipment_Procedures.Enabled = true;
                        m_DataGridView_ProcessValues_In_Procedures.Enabled = true;
                        m_DataGridView_ProcessValues_Out_Procedures.Enabled = true;
                        m_DataGridView_ProcedureParameters_Procedures.Enabled = true;
                        m_DataGridView_ReportValues_Procedures.Enabled = true;
                        break;
                    case ServiceTypes_E.SimpleContinuousServiceControl:
                        // Deselection and procedure-reference updates run before the procedure
                        // list is replaced with the single default entry.
                        DeselectAllDataGridViewElements();
                        UpdateReferencedProceduresToSimpleService();
                        // A simple service has exactly one procedure, with ID 1. This case sets it
                        // as not self-completing.
                        var mtpProcedureData = new MTPProcedureData_S()
                        {
                            m_Name = "DefaultProcedure",
                            m_TagName = "Default",
                            m_TagDescription = "",
                            m_ProcedureID = 1,
                            m_IsSelfCompleting = false,
                        };
                        var sProcedureList = new List<MTPProcedureData_S>();
                        sProcedureList.Add( mtpProcedureData );
                        SetlMTPProcedureDatas( sProcedureList );
                        // The Procedures tab and every per-grid procedure sub-grid are disabled,
                        // so the single default procedure cannot be edited. The ServiceControl
                        // case turns them back on.
                        m_TabControl.TabPages[(int)TabControl_Tabs_E.Procedures].Enabled = false;
                        m_DataGridView_Equipment_Procedures.Enabled = false;
                        m_DataGridView_ProcessValues_In_Procedures.Enabled = false;
                        m_DataGridView_ProcessValues_Out_Procedures.Enabled = false;
                        m_DataGridView_ProcedureParameters_Procedures.Enabled = false;
                        m_DataGridView_ReportValues_Procedures.Enabled = false;
                        break;
                    case ServiceTypes_E.SimpleSelfCompletingServiceControl:
                        DeselectAllDataGridViewElements();
                        UpdateReferencedProceduresToSimpleService();
                        // Same as the continuous case, except the default procedure is
                        // self-completing.
                        var mtpProcedureData1 = new MTPProcedureData_S()
                        {
                            m_Name = "DefaultProcedure",
                            m_TagName = "Default",
                            m_TagDescription = "",
                            m_ProcedureID = 1,
                            m_IsSelfCompleting = true,
                        };
                        var sProcedureList1 = new List<MTPProcedureData_S>();
                        sProcedureList1.Add( mtpProcedureData1 );
                        SetlMTPProcedureDatas( sProcedureList1 );
                        m_TabControl.TabPages[(int)TabControl_Tabs_E.Procedures].Enabled = false;
                        m_DataGridView_Equipment_Procedures.Enabled = false;
                        m_DataGridView_ProcessValues_In_Procedures.Enabled = false;
                        m_DataGridView_ProcessValues_Out_Procedures.Enabled = false;
                        m_DataGridView_ProcedureParameters_Procedures.Enabled = false;
                        m_DataGridView_ReportValues_Procedures.Enabled = false;
                        break;
                }

                // Every grid's handler is run with null arguments, then the ID check, because the
                // set of procedures they refer to has just changed.
                m_DataGridView_Procedures_CellValueChanged( null, null );
                m_DataGridView_Equipment_CellValueChanged( null, null );
                m_DataGridView_ProcessValues_In_CellValueChanged( null, null );
                m_DataGridView_ProcessValues_Out_CellValueChanged( null, null );
                m_DataGridView_ProcedureParameters_CellValueChanged( null, null );
                m_DataGridView_ReportValues_CellValueChanged( null, null );
                CheckUsedProcedureIDs();
            }

            // Stored even when nothing changed, so the next call compares against the current
            // selection.
            m_LastServiceType = iSelectedIndex;
        }

        /// <summary>
        /// Adds a procedure row with the lowest procedure ID not yet in column 5. For example, with
        /// IDs 1, 2 and 4 in use, ID 3 is chosen. If all IDs 1 to 10000 are taken, the loop ends
        /// with iProcedureID at 10001.
        /// </summary>
        private void m_Button_Procedures_Add_Click( object sender, EventArgs e )
        {
            int iProcedureID            = 1;
            int iRow                    = 0;

            // The outer loop stops at the first ID that no row matches.
            for ( iProcedureID = 1; iProcedureID <= 10000; iProcedureID++ )
            {
                for ( iRow = 0; iRow < m_DataGridView_Procedures.RowCount; iRow++ )
                {
                    // Compares by text, so "3" matches only a cell whose value prints exactly as
                    // "3".
                    if ( m_DataGridView_Procedures[5, iRow].Value.ToString() == iProcedureID.ToString() )
                        break;
                }
                // Reaching the end of the rows without the inner break means no row holds this ID,
                // so it is free.
                if ( iRow >= m_DataGridView_Procedures.RowCount )
                    break;
            }

            // New row: index "-1", the "false" cell, empty name, tag name and tag description, the
            // chosen ID in column 5, and "true" in column 6.
            string[] aEquipmentEntry = { "-1", "false", "", "", "", iProcedureID.ToString(), "true" };

            m_DataGridView_Procedures.Rows.Add(FilledRow(m_DataGridView_Procedures, aEquipmentEntry));

            // Run directly with null arguments, as after the other grid changes in this file.
            m_DataGridView_Procedures_CellValueChanged( null, null );
        }
    }
}
