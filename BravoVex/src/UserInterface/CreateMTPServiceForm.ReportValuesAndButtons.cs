/*
 * Event handlers for the MTP service form. Three initialization grids are kept in step with
 * per-row dictionaries in m_llConfigParameter_Initialization,
 * m_llProcedureParameter_Initialization and m_llReportValue_Initialization, each list indexed by
 * the row of its main grid. The report value grid is checked after every committed edit, its tab
 * caption is flagged on error, column 1 marks the single selected row, and the checked procedures
 * are written back into that row. Most grids commit edits from CurrentCellDirtyStateChanged, so
 * CellValueChanged and its checks run at once instead of when the user leaves the cell. The
 * buttons hand the form to m_MTPService to save or reload it, and closing the form removes its
 * entry from MTPService.M_mGuid2CreateMTPServiceForm.
 */
namespace BravoVex.UserInterface
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using _3S.CoDeSys.Utilities;

    using BravoVex.Helper;
    using BravoVex.MTP_Service;

    public partial class CreateMTPServiceForm : Form
	{
		#region TabPage - Config Parameter

        /// <summary>
        /// Rebuilds the dictionary of the current config parameter row from every row of the
        /// initialization grid, not just the edited cell. Column 0 holds the name and column 1 the
        /// value; for example a row ("VMin", "5") sets parameter["VMin"] = "5".
        /// </summary>
        private void m_DataGridView_ConfigParameters_Initialization_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // With no current row there is no dictionary to write to.
            if (this.m_DataGridView_ConfigParameters.CurrentRow == null) { return; }

            int current_row_idx = this.m_DataGridView_ConfigParameters.CurrentRow.Index;
            if (current_row_idx < 0) { return; }
            // A grid row without a matching list entry is skipped instead of indexing past the end
            // of the list.
            if (this.m_llConfigParameter_Initialization.Count <= current_row_idx) { return; }

            LDictionary<string, string> parameter = this.m_llConfigParameter_Initialization[current_row_idx];

            for (int i = 0; i < this.m_DataGridView_ConfigParameters_Initialization.Rows.Count; i++)
            {
                string spName = this.m_DataGridView_ConfigParameters_Initialization.Rows[i].Cells[0].Value.ToString();
                string spValue = "";
                if (this.m_DataGridView_ConfigParameters_Initialization.Rows[i].Cells[1].Value != null)
                {
                    spValue = this.m_DataGridView_ConfigParameters_Initialization.Rows[i].Cells[1].Value.ToString();
                }

                // A cleared or null value removes the key, so the dictionary holds only names that
                // have a value, never empty strings.
                if (spValue == "")
                {
                    parameter.Remove(spName);
                }
                else
                {
                    parameter[spName] = spValue;
                }
            }
        }

        /// <summary>
        /// Commits value edits in column 1 at once, so the handler above updates the dictionary
        /// while the row is still selected.
        /// </summary>
        private void m_DataGridView_ConfigParameters_Initialization_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (this.m_DataGridView_ConfigParameters_Initialization.CurrentCell.ColumnIndex == 1)
            {
                this.m_DataGridView_ConfigParameters_Initialization.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        #endregion

        #region TabPage - Procedure Parameter

        /// <summary>
        /// Same rebuild as for config parameters, but the dictionary comes from
        /// m_llProcedureParameter_Initialization at the current row of the procedure parameter
        /// grid.
        /// </summary>
        private void m_DataGridView_ProcedureParameters_Initialization_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (this.m_DataGridView_ProcedureParameters.CurrentRow == null) { return; }

            int current_row_idx = this.m_DataGridView_ProcedureParameters.CurrentRow.Index;
            if (current_row_idx < 0) { return; }
            if (this.m_llProcedureParameter_Initialization.Count <= current_row_idx) { return; }

            LDictionary<string, string> parameter = this.m_llProcedureParameter_Initialization[current_row_idx];

            for (int i = 0; i < this.m_DataGridView_ProcedureParameters_Initialization.Rows.Count; i++)
            {
                string spName = this.m_DataGridView_ProcedureParameters_Initialization.Rows[i].Cells[0].Value.ToString();
                string spValue = "";
                if (this.m_DataGridView_ProcedureParameters_Initialization.Rows[i].Cells[1].Value != null)
                {
                    spValue = this.m_DataGridView_ProcedureParameters_Initialization.Rows[i].Cells[1].Value.ToString();
                }

                if (spValue == "")
                {
                    parameter.Remove(spName);
                }
                else
                {
                    parameter[spName] = spValue;
                }
            }
        }

        /// <summary>
        /// Column 1 is the value column, and committing it at once runs the handler above straight
        /// away.
        /// </summary>
        private void m_DataGridView_ProcedureParameters_Initialization_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (this.m_DataGridView_ProcedureParameters_Initialization.CurrentCell.ColumnIndex == 1)
            {
                this.m_DataGridView_ProcedureParameters_Initialization.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        #endregion

        #region TabPage - Report Value

        #region m_DataGridView_ReportValues

        /// <summary>
        /// Runs on every committed edit of the report value grid, so its state is rebuilt from the
        /// whole grid each time. Column 1 holds "true" or "false" to mark the selected row, column
        /// 3 the type, column 4 cells whose error text is set outside this handler, and column 6
        /// the joined procedure IDs.
        /// </summary>
        private void m_DataGridView_ReportValues_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // i is declared outside the loop so its final value can be read afterwards. With three
            // rows and row 1 ticked the loop stops at i = 1 and Delete is enabled; with none
            // ticked i ends at 3 and Delete is disabled.
            int i = 0;

            // filter for ETS Only
            for (i = 0; i < this.m_DataGridView_ReportValues.RowCount; i++)
            {
                // ToLower lets "True" and "true" both count as ticked.
                if (this.m_DataGridView_ReportValues[1, i].Value.ToString().ToLower() == "true")
                {
                    break;
                }
            }
            m_Button_ReportValues_Delete.Enabled = (i < this.m_DataGridView_ReportValues.RowCount);

            // check for errors
            this.m_ReportValues_HasError = false;

            bool uniqueValues = true;
            // &= does not short-circuit, so both checks always run, even when the first already
            // reports duplicates.
            uniqueValues &= this.CheckDataGridViewColumnForUniquity(true);
            uniqueValues &= this.CheckDataGridViewColumnForUniquity(false);

            // Column 3 checks: a null type is skipped and leaves any old error text in place, an
            // empty string is marked as missing, and any other value clears the error.
            for (i = 0; i < this.m_DataGridView_ReportValues.RowCount; i++)
            {
                DataGridViewCell cell3 = this.m_DataGridView_ReportValues[3, i];
                if (cell3 == null) { continue; }
                if (cell3.Value == null) { continue; } // variable type?
                if (cell3.Value.ToString() == "") { cell3.ErrorText = BravoVex.Properties.Resources.ErrorMTPMissingType; this.m_ReportValues_HasError = true; continue; }
                cell3.ErrorText = ""; // variable type?
            }

            // This loop only reads error text on column 4 cells. The first non-empty text sets the
            // flag and ends the loop. Cells with a null value are skipped even if they carry an
            // error.
            for (i = 0; i < this.m_DataGridView_ReportValues.RowCount; i++)
            {
                DataGridViewCell cell3 = this.m_DataGridView_ReportValues[4, i];
                if (cell3 == null) { continue; }
                if (cell3.Value == null) { continue; }
                if (cell3.ErrorText.ToString() != "") { this.m_ReportValues_HasError = true; break; }
            }

            // Missing types, column 4 errors and failed uniqueness checks together decide the
            // single error flag.
            this.m_ReportValues_HasError = this.m_ReportValues_HasError || !uniqueValues;

            // The two ifs are exclusive, so the caption always matches the flag.
            if (this.m_ReportValues_HasError) { this.m_TabControl.TabPages[(int)TabControl_Tabs_E.ReportValue].Text = "!!! ReportValues !!!"; }
            if (!this.m_ReportValues_HasError) { this.m_TabControl.TabPages[(int)TabControl_Tabs_E.ReportValue].Text = "ReportValues"; }

            // filter initialization 
            if (this.m_DataGridView_ReportValues.CurrentRow != null)
            {
                int current_row_idx = this.m_DataGridView_ReportValues.CurrentRow.Index;
                if (current_row_idx >= 0 && this.m_llReportValue_Initialization.Count > current_row_idx)
                {
                    // Convert.ToString turns a null type into "", and "" matches no known type, so
                    // the row gets an empty list of allowed names.
                    var selected_type = Convert.ToString(this.m_DataGridView_ReportValues.Rows[current_row_idx].Cells[3].Value);

                    var names = GetInitializationNames_ReportValue(selected_type);

                    LDictionary<string, string> dict = this.m_llReportValue_Initialization[current_row_idx];
                    // Hands the current row's dictionary and the names allowed for its type to
                    // ObjectHelper.Filter_VariableValues, so a change of type is applied to the
                    // stored initialization values.
                    ObjectHelper.Filter_VariableValues(ref dict, names);
                }
            }

            // The Create button is updated after the error flag is settled. The two grid refreshes
            // then show the state just computed.
            this.UpdateButton_Create();

            this.Update_ReportValues_Procedures();
            this.Update_ReportValues_Initialization();
        }

        /// <summary>
        /// Keeps column 1 as a one-row selection marker. Moving to any cell outside column 1 ticks
        /// that row and unticks all others. Edits in column 1 are left to the user.
        /// </summary>
        private void m_DataGridView_ReportValues_CurrentCellChanged(object sender, EventArgs e)
        {
            // When no cell is current, the None button handler is reused to clear the selection.
            if (this.m_DataGridView_ReportValues.CurrentCell == null) { this.m_Button_ReportValues_None_Click(null, null); }
            else if (
                this.m_DataGridView_ReportValues.CurrentCell.ColumnIndex != 1)
            {
                for (int i = 0; i < this.m_DataGridView_ReportValues.RowCount; i++)
                {
                    if (i == this.m_DataGridView_ReportValues.CurrentCell.RowIndex)
                    {
                        // Each of these assignments can raise CellValueChanged, so the checks
                        // above may run once per row.
                        this.m_DataGridView_ReportValues[1, i].Value = "true";
                    }
                    else
                    {
                        this.m_DataGridView_ReportValues[1, i].Value = "false";
                    }
                }
            }

            // correct edit behavior
            if (this.m_DataGridView_ReportValues.CurrentCell != null &&
                this.m_DataGridView_ReportValues.CurrentCell.ColumnIndex == 3)
            {
                this.m_DataGridView_ReportValues.EditMode = DataGridViewEditMode.EditOnEnter;
            }
            else
            {
                this.m_DataGridView_ReportValues.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            }

            // The procedure and initialization grids are refreshed for the newly selected row.
            this.Update_ReportValues_Procedures();
            this.Update_ReportValues_Initialization();
        }

        // filter for Report Value variable names
        private void m_DataGridView_ReportValues_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyUp ignores its event argument, so passing null is enough and the filter runs on
            // both key press and key release.
            this.m_DataGridView_ReportValues_KeyUp(sender, null);
        }

        // filter for Report Value variable names
        private void m_DataGridView_ReportValues_KeyUp(object sender, KeyEventArgs e)
        {
            // Filtering only applies while a cell is being edited.
            if (this.m_DataGridView_ReportValues.CurrentCell == null) { return; }
            if (this.m_DataGridView_ReportValues.EditingControl == null) { return; }

            int columnIndex = this.m_DataGridView_ReportValues.CurrentCell.ColumnIndex;

            // prevent crash
            if (this.m_DataGridView_ReportValues.EditingControl.Text == null) { this.m_DataGridView_ReportValues.EditingControl.Text = ""; }

            // Assigning Text moves the caret, so its position is saved here and restored below. If
            // the control is not a TextBox the position stays -1.
            var tb = this.m_DataGridView_ReportValues.EditingControl as TextBox;
            int tbCursorPos = -1;
            if (tb != null)
            {
                tbCursorPos = tb.SelectionStart;
            }

            // Only column 2, the variable name, is filtered. Anything that is not a word character
            // is removed, so "Temp-1 x" becomes "Temp1x".
            if (columnIndex == 2)
            {
                var rgx = new System.Text.RegularExpressions.Regex(@"[^\w\d_]");
                this.m_DataGridView_ReportValues.EditingControl.Text =
                    rgx.Replace(this.m_DataGridView_ReportValues.EditingControl.Text, "");
            }

            if (tb != null)
            {
                // With no saved position the caret goes to the end of the text; otherwise it goes
                // back where it was before the replace.
                if(tbCursorPos < 0)
                {
                    tb.SelectionStart = tb.Text.Length;
                }
                else
                {
                    tb.SelectionStart = tbCursorPos;
                }
            }
        }

        // filter for Report Value variable names
        private void m_DataGridView_ReportValues_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The editing control is reused across cells and columns, so each handler is removed
            // before it is added. This keeps exactly one subscription, and KeyUp's column check
            // limits filtering to column 2.
            var dtt = e.Control as DataGridViewTextBoxEditingControl;
            if (dtt != null)
            {
                //remove an existing KeyPress just to prevent double registration
                dtt.KeyPress -= new KeyPressEventHandler(m_DataGridView_ReportValues_KeyPress);
                dtt.KeyPress += new KeyPressEventHandler(m_DataGridView_ReportValues_KeyPress);

                //remove an existing KeyUp just to prevent double registration
                dtt.KeyUp -= new KeyEventHandler(m_DataGridView_ReportValues_KeyUp);
                dtt.KeyUp += new KeyEventHandler(m_DataGridView_ReportValues_KeyUp);
            }
        }

        /// <summary>
        /// Columns 1 to 5 are committed as soon as they change, so the checks in CellValueChanged
        /// follow each edit. Column 6, the procedure list, is not committed here.
        /// </summary>
        private void m_DataGridView_ReportValues_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (this.m_DataGridView_ReportValues.CurrentCell.ColumnIndex == 1)
            {
                this.m_DataGridView_ReportValues.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }

            if (this.m_DataGridView_ReportValues.CurrentCell.ColumnIndex == 2)
            {
                this.m_DataGridView_ReportValues.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            if (this.m_DataGridView_ReportValues.CurrentCell.ColumnIndex == 3)
            {
                this.m_DataGridView_ReportValues.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            if (this.m_DataGridView_ReportValues.CurrentCell.ColumnIndex == 4)
            {
                this.m_DataGridView_ReportValues.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            if (this.m_DataGridView_ReportValues.CurrentCell.ColumnIndex == 5)
            {
                this.m_DataGridView_ReportValues.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        #endregion

        #region m_DataGridView_ReportValues_Procedures

        /// <summary>
        /// Writes the checked procedures of the procedures grid into column 6 of the ticked report
        /// value row, joined by ";". For example, checked 1 and 2 give "1;2".
        /// </summary>
        private void m_DataGridView_ReportValues_Procedures_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // The target row is the one ticked in column 1, not CurrentRow. CurrentRow only has to
            // exist, and the loop stops at the first ticked row.
            if (this.m_DataGridView_ReportValues.CurrentRow == null) { return; }

            int current_row_idx = -1;
            for (int i_Row = 0; i_Row < this.m_DataGridView_ReportValues.RowCount && current_row_idx < 0; i_Row++)
            {
                if (this.m_DataGridView_ReportValues[1, i_Row].Value.ToString().ToLower() == "true") { current_row_idx = i_Row; }
            }
            if (current_row_idx < 0) { return; }

            if (this.m_DataGridView_ReportValues_Procedures.Rows == null) { return; }
            // An empty procedures grid leaves column 6 untouched rather than clearing it.
            if (this.m_DataGridView_ReportValues_Procedures.Rows.Count == 0) { return; }

            string procedureIDs = "";
            for (int i = 0; i < this.m_DataGridView_ReportValues_Procedures.Rows.Count; i++)
            {
                // Column 2 of the procedures grid holds the ID and column 0 the checkbox.
                string procedureID = this.m_DataGridView_ReportValues_Procedures.Rows[i].Cells[2].Value.ToString();

                if (this.m_DataGridView_ReportValues_Procedures.Rows[i].Cells[0].Value.ToString().ToLower() == "true")
                {
                    if (procedureIDs != "") { procedureIDs += ";"; }
                    procedureIDs += procedureID;
                }
            }

            DataGridViewCell cell = this.m_DataGridView_ReportValues.Rows[current_row_idx].Cells[6];
            // With no procedure checked the cell is set to "" and gets an error text.
            if (procedureIDs == "")
            {
                cell.ErrorText = BravoVex.Properties.Resources.ErrorMTPServiceNoProdecureAssigned;
            }
            else
            {
                cell.ErrorText = "";
            }

            cell.Value = procedureIDs;
        }

        private void m_DataGridView_ReportValues_Procedures_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Committing the checkbox column at once makes each tick update column 6 straight
            // away.
            if (this.m_DataGridView_ReportValues_Procedures.CurrentCell.ColumnIndex == 0)
            {
                this.m_DataGridView_ReportValues_Procedures.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        #endregion

        /// <summary>
        /// Same rebuild as the parameter grids. The dictionary comes from
        /// m_llReportValue_Initialization at the current report value row, the same list the type
        /// filter in the validation handler works on.
        /// </summary>
        private void m_DataGridView_ReportValues_Initialization_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (this.m_DataGridView_ReportValues.CurrentRow == null) { return; }

            int current_row_idx = this.m_DataGridView_ReportValues.CurrentRow.Index;
            if (current_row_idx < 0) { return; }
            if (this.m_llReportValue_Initialization.Count <= current_row_idx) { return; }

            LDictionary<string, string> parameter = this.m_llReportValue_Initialization[current_row_idx];

            for (int i = 0; i < this.m_DataGridView_ReportValues_Initialization.Rows.Count; i++)
            {
                string spName = this.m_DataGridView_ReportValues_Initialization.Rows[i].Cells[0].Value.ToString();
                string spValue = "";
                if (this.m_DataGridView_ReportValues_Initialization.Rows[i].Cells[1].Value != null)
                {
                    spValue = this.m_DataGridView_ReportValues_Initialization.Rows[i].Cells[1].Value.ToString();
                }

                if (spValue == "")
                {
                    parameter.Remove(spName);
                }
                else
                {
                    parameter[spName] = spValue;
                }
            }
        }

        private void m_DataGridView_ReportValues_Initialization_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Committing column 1 at once keeps the report value dictionary current while typing.
            if (this.m_DataGridView_ReportValues_Initialization.CurrentCell.ColumnIndex == 1)
            {
                this.m_DataGridView_ReportValues_Initialization.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        #endregion

        /// <summary>
        /// Returns the initialization names for a parameter type: 19 names common to every type,
        /// then names for the type. AnaServParam and DIntServParam add the same eight, so they get
        /// 27. BinServParam adds five, giving 24, and StringServParam adds three, giving 22. Any
        /// other string, including "", gets only the common 19.
        /// </summary>
        private List<string> GetInitializationNames_Parameter(string type)
        {
            var retVal = new List<string>();

            retVal.Add("ApplyInt");
            retVal.Add("StateChannel");
            retVal.Add("StateOffAut");
            retVal.Add("StateOpAut");
            retVal.Add("StateAutAut");
            retVal.Add("SrcChannel");
            retVal.Add("SrcExtAut");
            retVal.Add("SrcIntAut");
            retVal.Add("PreventApply");
            retVal.Add("OSLevel");
            retVal.Add("Sync");
            retVal.Add("ApplyEn");
            retVal.Add("ApplyExt");
            retVal.Add("ApplyOp");
            retVal.Add("StateOffOp");
            retVal.Add("StateOpOp");
            retVal.Add("StateAutOp");
            retVal.Add("SrcExtOp");
            retVal.Add("SrcIntOp");

            if (type == "AnaServParam")
            {
                retVal.Add("VMin");
                retVal.Add("VMax");
                retVal.Add("VInt");
                retVal.Add("VUnit");
                retVal.Add("VSclMin");
                retVal.Add("VSclMax");
                retVal.Add("VExt");
                retVal.Add("VOp");
            }
            else if (type == "BinServParam")
            {
                retVal.Add("VState0");
                retVal.Add("VState1");
                retVal.Add("VInt");
                retVal.Add("VExt");
                retVal.Add("VOp");
            }
            else if (type == "DIntServParam")
            {
                retVal.Add("VMin");
                retVal.Add("VMax");
                retVal.Add("VInt");
                retVal.Add("VUnit");
                retVal.Add("VSclMin");
                retVal.Add("VSclMax");
                retVal.Add("VExt");
                retVal.Add("VOp");
            }
            else if (type == "StringServParam")
            {
                retVal.Add("VInt");
                retVal.Add("VExt");
                retVal.Add("VOp");
            }

            return retVal;
        }
        /// <summary>
        /// Returns the initialization names for a report value type, with no common part.
        /// AnaReportValue and DIntReportValue get the same 13 names, BinReportValue 7 and
        /// StringReportValue only TextIn. Any other type, including the "" a null cell gives, gets
        /// an empty list.
        /// </summary>
        private List<string> GetInitializationNames_ReportValue(string type)
        {
            var res = new List<string>();

            if (type == "AnaReportValue")
            {
                res.Add("FV");
                res.Add("VSimEn");
                res.Add("VSim");
                res.Add("FVNormMax");
                res.Add("FVNormMin");
                res.Add("VNormMax");
                res.Add("VNormMin");
                res.Add("VUnit");
                res.Add("VSclMax");
                res.Add("VSclMin");
                res.Add("FullScaleEn");
                res.Add("ValueX");
                res.Add("ValueY");
            }
            else if (type == "BinReportValue")
            {
                res.Add("FV");
                res.Add("VSimEn");
                res.Add("VSim");
                res.Add("VState0");
                res.Add("VState1");
                res.Add("VisuFVState");
                res.Add("VisuVDesc");
            }
            else if (type == "DIntReportValue")
            {
                res.Add("FV");
                res.Add("VSimEn");
                res.Add("VSim");
                res.Add("FVNormMax");
                res.Add("FVNormMin");
                res.Add("VNormMax");
                res.Add("VNormMin");
                res.Add("VUnit");
                res.Add("VSclMax");
                res.Add("VSclMin");
                res.Add("FullScaleEn");
                res.Add("ValueX");
                res.Add("ValueY");
            }
            else if (type == "StringReportValue")
            {
                res.Add("TextIn");
            }

            return res;
        }

        /// <summary>
        /// Create aborts and leaves the form open when no service is attached or the check with
        /// argument true fails. Otherwise the form is saved through the service and then closed,
        /// and the close runs the FormClosed cleanup.
        /// </summary>
        private void m_Button_Create_Click(object sender, EventArgs e)
        {
            if (this.m_MTPService == null) { return; }

            if (!this.m_MTPService.CreateMTPService_CheckOldVsCurrent(true))
            {
                return;
            }

            this.m_MTPService.CreateMTPService_Save(this);

            Close();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
		{
            // Closes without saving. The FormClosed handler still removes the form's entry.
            Close();
        }

        // reload

        private void m_Button_Reload_Click(object sender, EventArgs e)
        {
            if (this.m_MTPService == null) { return; }

            // The type combo box goes back to its first entry before the service reloads the
            // form's contents.
            this.m_ComboBox_Type.SelectedIndex = 0;

            this.m_MTPService.CreateMTPService_Reload(this);
        }

        /// <summary>
        /// Removes the entry keyed by the service's parentGUID2 from the static form map. This runs
        /// however the form was closed, including by Create and Cancel.
        /// </summary>
        private void CreateMTPServiceForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.m_MTPService == null) { return; }

            MTPService.M_mGuid2CreateMTPServiceForm.Remove(this.m_MTPService.parentGUID2);
        }

        /// <summary>
        /// The designer's components are disposed only when disposing is true, and the base Dispose
        /// always runs last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
