/*
 * Drives the config parameter, procedure parameter and report value grids of the service creation
 * form. On config and procedure parameter grids, each edit ends in a validation pass. That pass
 * flags empty types, non-unique names and, for procedure parameters, default-value errors, marks
 * the tab title with "!!!", then refreshes the create button and the side grids. Column 1 of each
 * grid holds a tick flag stored as the text "true" or "false". Choosing a cell outside that column
 * ticks only that row, and a procedure checklist side grid is filled only while exactly one row is
 * ticked. Each row's initialization dictionary lives in a parallel list at the same index as the
 * grid row, so adding and deleting update both together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using BravoVex.Helper;

using _3S.CoDeSys.Core.Controls;
using _3S.CoDeSys.Utilities;

namespace BravoVex.UserInterface
{
    public partial class CreateMTPServiceForm : Form
    {
        #region Config Parameters
        /// <summary>
        /// Ignores sender and e and rescans every row, so it can be called directly with null
        /// arguments as well as from the grid event.
        /// </summary>
        private void m_DataGridView_ConfigParameters_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int i_Row = 0;

            // The loop stops at the first ticked row; if it runs to the end, i_Row equals
            // RowCount, nothing is ticked and Delete is disabled. With ticks
            // "false","true","false" it stops at 1 and Delete is enabled.
            for (i_Row = 0; i_Row < m_DataGridView_ConfigParameters.RowCount; i_Row++)
            {
                if (m_DataGridView_ConfigParameters[1, i_Row].Value.ToString().ToLower() == "true")
                {
                    break;
                }
            }

            if (i_Row >= m_DataGridView_ConfigParameters.RowCount)
            {
                m_Button_ConfigParameters_Delete.Enabled = false;
            }
            else
            {
                m_Button_ConfigParameters_Delete.Enabled = true;
            }

            // The flag is cleared before all checks so a corrected error disappears on the next
            // pass; every check below can only set it, never clear it.
            m_ConfigParameters_HasError = false;

            // Both uniqueness results must be true for the names to count as unique; &= keeps an
            // earlier false from being overwritten by a later true.
            bool b_NameIsUnique = true;
            b_NameIsUnique &= CheckDataGridViewColumnForUniquity(true);
            b_NameIsUnique &= CheckDataGridViewColumnForUniquity(false);

            for (i_Row = 0; i_Row < m_DataGridView_ConfigParameters.RowCount; i_Row++)
            {
                // Column 3 is the type. An empty string counts as a missing type and is flagged; a
                // null value is skipped, neither flagged nor cleared.
                DataGridViewCell cell = m_DataGridView_ConfigParameters[3, i_Row];
                if (cell != null && cell.Value != null)
                {
                    if (cell.Value.ToString() == "")
                    {
                        cell.ErrorText = Properties.Resources.ErrorMTPMissingType;
                        m_ConfigParameters_HasError = true;
                    }
                    else
                    {
                        cell.ErrorText = "";
                    }
                }
            }

            // Name duplicates are folded into the type errors only here, so the tab title below
            // reflects both kinds.
            m_ConfigParameters_HasError |= !b_NameIsUnique;

            if(m_ConfigParameters_HasError == true)
            {
                // The "!!!" tab title is the form-wide sign of an error in this grid; the flag
                // itself is left set for other code to read.
                m_TabControl.TabPages[(int)TabControl_Tabs_E.ConfigParameter].Text = "!!! Config Parameters !!!";
            }
            else
            {
                m_TabControl.TabPages[(int)TabControl_Tabs_E.ConfigParameter].Text = "Config Parameters";
            }

            // For the current row, prunes the stored initialization entries down to the names
            // valid for its present type, so changing the type drops values for elements the new
            // type lacks. The index check keeps grid row and parallel list in step before either
            // is read.
            if(m_DataGridView_ConfigParameters.CurrentRow != null)
            {
                int index = m_DataGridView_ConfigParameters.CurrentRow.Index;
                if(index >= 0 && m_llConfigParameter_Initialization.Count > index)
                {
                    string t_CurrentType = m_DataGridView_ConfigParameters.Rows[index].Cells[3].Value.ToString();
                    var vlT_Initialization = GetInitializationNames_Parameter(t_CurrentType);

                    var lT_Initialization = m_llConfigParameter_Initialization[index];

                    ObjectHelper.Filter_VariableValues(ref lT_Initialization, vlT_Initialization);
                }
            }

            // The create button and the initialization side grid are refreshed last, after the
            // error flag and the pruned dictionary are final.
            this.UpdateButton_Create();
            this.Update_ConfigParameters_Initialization();
        }

        /// <summary>
        /// Keeps the tick column following the selection. Selecting a cell in any column but 1
        /// ticks that row alone; clicking in column 1 leaves the other ticks, which is how several
        /// rows get ticked for deletion.
        /// </summary>
        private void m_DataGridView_ConfigParameters_CurrentCellChanged(object sender, EventArgs e)
        {
            if (m_DataGridView_ConfigParameters.CurrentCell == null)
            {
                // With no current cell, every row is unticked through the None button handler.
                m_Button_ConfigParameters_None_Click(null, null);
            }
            else if (m_DataGridView_ConfigParameters.CurrentCell.ColumnIndex != 1)
            {
                for (int z = 0; z < m_DataGridView_ConfigParameters.RowCount; z++)
                {
                    if (z == m_DataGridView_ConfigParameters.CurrentCell.RowIndex)
                    {
                        m_DataGridView_ConfigParameters[1, z].Value = "true";
                    }
                    else
                    {
                        m_DataGridView_ConfigParameters[1, z].Value = "false";
                    }
                }
            }

            // The type column opens its editor on entry, so one click reaches the type choice;
            // other columns need a keystroke or F2, so clicking a row only selects it.
            if (m_DataGridView_ConfigParameters.CurrentCell != null && m_DataGridView_ConfigParameters.CurrentCell.ColumnIndex == 3)
            {
                m_DataGridView_ConfigParameters.EditMode = DataGridViewEditMode.EditOnEnter;
            }
            else
            {
                m_DataGridView_ConfigParameters.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            }

            this.Update_ConfigParameters_Initialization();
        }

        /// <summary>
        /// Routes each key press to the KeyUp filter with null args, which KeyUp never reads, so
        /// the name is cleaned while typing as well as on key release.
        /// </summary>
        private void m_DataGridView_ConfigParameters_KeyPress(object sender, KeyPressEventArgs e)
        {
            m_DataGridView_ConfigParameters_KeyUp(sender, null);
        }

        /// <summary>
        /// Strips characters from the name column while it is being edited and puts the caret back.
        /// Returns early when no cell is current or no editor is open.
        /// </summary>
        private void m_DataGridView_ConfigParameters_KeyUp(object sender, KeyEventArgs e)
        {
            if (m_DataGridView_ConfigParameters.CurrentCell == null)
            {
                return;
            }
            if (m_DataGridView_ConfigParameters.EditingControl == null)
            {
                return;
            }

            int cell = m_DataGridView_ConfigParameters.CurrentCell.ColumnIndex;

            if (m_DataGridView_ConfigParameters.EditingControl.Text == null)
            {
                m_DataGridView_ConfigParameters.EditingControl.Text = "";
            }

            // The caret position is saved before the text is replaced, because assigning Text
            // moves the caret; -1 means no position was read and sends the caret to the end.
            var editingControl = (TextBox)m_DataGridView_ConfigParameters.EditingControl;
            int selectionStart = -1;
            if (editingControl != null)
            {
                selectionStart = editingControl.SelectionStart;
            }

            if (cell == 2)
            {
                // Removes every character that is not a regex word character; \w already covers
                // digits and '_'. Typing "my var-1" leaves "myvar1".
                Regex rgx = new Regex("[^\\w\\d_]");
                m_DataGridView_ConfigParameters.EditingControl.Text = rgx.Replace(m_DataGridView_ConfigParameters.EditingControl.Text, "");
            }
            if (editingControl != null)
            {
                // The saved index is restored unchanged, not shifted for characters that were
                // removed.
                if (selectionStart < 0)
                {
                    editingControl.SelectionStart = editingControl.Text.Length;
                }
                else
                {
                    editingControl.SelectionStart = selectionStart;
                }
            }
        }

        /// <summary>
        /// The same editing control can be shown again for later cells, so each handler is removed
        /// before it is added. That keeps one subscription and the filter runs once per key. Only
        /// text box editors get the handlers.
        /// </summary>
        private void m_DataGridView_ConfigParameters_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            var edit = e.Control as DataGridViewTextBoxEditingControl;
            if (edit != null)
            {
                edit.KeyPress -= m_DataGridView_ConfigParameters_KeyPress;
                edit.KeyPress += m_DataGridView_ConfigParameters_KeyPress;

                edit.KeyUp -= m_DataGridView_ConfigParameters_KeyUp;
                edit.KeyUp += m_DataGridView_ConfigParameters_KeyUp;
            }
        }

        /// <summary>
        /// Commits edits in the tick, name and type columns as soon as the cell becomes dirty, so
        /// CellValueChanged and the validation pass run at once instead of when the cell is left.
        /// Cells in any other column are not committed here.
        /// </summary>
        private void m_DataGridView_ConfigParameters_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if(m_DataGridView_ConfigParameters.CurrentCell.ColumnIndex == 1)    // is this the checkbox column?
            {
                m_DataGridView_ConfigParameters.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            else if(m_DataGridView_ConfigParameters.CurrentCell.ColumnIndex == 2)    // is this the Name column?
            {
                m_DataGridView_ConfigParameters.CommitEdit(DataGridViewDataErrorContexts.Commit);

            }
            else if (m_DataGridView_ConfigParameters.CurrentCell.ColumnIndex == 3)    // is this the Type column?
            {
                m_DataGridView_ConfigParameters.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        #endregion Config Parameters

        #region Procedure Parameters
        /// <summary>
        /// Adds one blank parameter row, gives its type cell the list of parameter types, and
        /// appends a matching empty initialization dictionary at the same index.
        /// </summary>
        private void m_Button_ProcedureParameters_Add_Click(object sender, EventArgs e)
        {
            string t_AssociatedProcedures = "";
            string[] temp;
            if (m_DataGridView_Procedures.Rows.Count > 0)
            {
                // A new parameter starts assigned to every procedure. IDs from column 5
                // of the procedure grid are joined with ';', so 1 and 2 give
                // "1;2". With no procedures the list stays empty.
                for(int i_Proc = 0; i_Proc < m_DataGridView_Procedures.Rows.Count; i_Proc++)
                {
                    string t_ProcedureID = m_DataGridView_Procedures.Rows[i_Proc].Cells[5].Value.ToString();
                    if(t_AssociatedProcedures != "")
                    {
                        t_AssociatedProcedures += ";";
                    }
                    t_AssociatedProcedures += t_ProcedureID;
                }
            }
            // Column 0 starts at "-1", column 1 is the tick flag as text, 2 the name, 3 the type,
            // 4 the default value, 5 the comment and 6 the ';'-joined procedure IDs.
            temp = new String[] { "-1", "false", "", "", "", "", t_AssociatedProcedures };
            m_DataGridView_ProcedureParameters.Rows.Add(FilledRow(m_DataGridView_ProcedureParameters, temp));

            // The type column is a combo box whose items are filled per row from
            // m_aTypes_Parameters, so this runs only after the row exists.
            DataGridViewCell cell = m_DataGridView_ProcedureParameters.Rows[m_DataGridView_ProcedureParameters.Rows.Count - 1].Cells[3];
            var DVComboBoxCell = (DataGridViewComboBoxCell)cell;
            if (DVComboBoxCell != null)
            {
                DVComboBoxCell.Items.AddRange(m_aTypes_Parameters);
            }

            cell = m_DataGridView_ProcedureParameters.Rows[m_DataGridView_ProcedureParameters.Rows.Count - 1].Cells[6];
            if (cell != null)
            {
                // Column 6 is shown gray; its text is written from the procedure checklist side
                // grid.
                cell.Style.BackColor = System.Drawing.Color.LightGray;
            }

            // The dictionary is case-insensitive, so "Min" and "min" are one entry. It is appended
            // at the new row's index, which reads through CurrentRow.Index rely on.
            m_llProcedureParameter_Initialization.Add(new LDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase));

            // Runs validation at once so the new row's empty type is flagged and the tab title
            // updated.
            m_DataGridView_ProcedureParameters_CellValueChanged(null, null);
        }

        /// <summary>
        /// Deletes every ticked row. Indices are collected bottom-up, so removing them in list
        /// order never shifts an index still waiting: with rows 1 and 3 ticked, row 3 goes first,
        /// then row 1. The same index leaves the initialization list, keeping both aligned.
        /// </summary>
        private void m_Button_ProcedureParameters_Delete_Click(object sender, EventArgs e)
        {
            List<int> lDeleteRows = new List<int>();
            for (int i_Row = m_DataGridView_ProcedureParameters.RowCount - 1; i_Row >= 0; i_Row--)
            {
                if (m_DataGridView_ProcedureParameters[1, i_Row].Value.ToString().ToLower() == "true")
                {
                    lDeleteRows.Add(i_Row);
                }
            }

            for (int z = 0; z < lDeleteRows.Count; z++)
            {
                m_DataGridView_ProcedureParameters.Rows.RemoveAt(lDeleteRows[z]);
                m_llProcedureParameter_Initialization.RemoveAt(lDeleteRows[z]);
            }

            m_DataGridView_ProcedureParameters_CellValueChanged(null, null);
        }

        /// <summary>
        /// Ticks every row by writing the text "true", the form the other handlers compare against
        /// after ToLower; the None handler writes "false".
        /// </summary>
        private void m_Button_ProcedureParameters_All_Click(object sender, EventArgs e)
        {
            for (int i_Row = 0; i_Row < m_DataGridView_ProcedureParameters.RowCount; i_Row++)
            {
                m_DataGridView_ProcedureParameters[1, i_Row].Value = "true";
            }
        }

        private void m_Button_ProcedureParameters_None_Click(object sender, EventArgs e)
        {
            for (int i_Row = 0; i_Row < m_DataGridView_ProcedureParameters.RowCount; i_Row++)
            {
                m_DataGridView_ProcedureParameters[1, i_Row].Value = "false";
            }
        }

        /// <summary>
        /// Replaces the grid content by passing the list held in m_lOriginal_ProcedureParameters to
        /// SetlMTPProcedureParameters.
        /// </summary>
        private void m_Button_ProcedureParameters_Reload_Click(object sender, EventArgs e)
        {
            SetlMTPProcedureParameters(m_lOriginal_ProcedureParameters);
        }

        /// <summary>
        /// Rebuilds the procedure checklist for the single ticked parameter row: one line per
        /// procedure, ticked when its ID appears in the parameter's ';'-joined list in column 6.
        /// </summary>
        protected void Update_ProcedureParameters_Procedures()
        {
            // Returns while the grid has no columns yet, since the header writes below use column
            // 1.
            if (m_DataGridView_ProcedureParameters_Procedures.Columns.Count == 0)
            {
                return;
            }

            // Rows and header are reset before any early return, so with zero or several ticked
            // rows, or no procedures, the checklist stays empty under a bare header.
            m_DataGridView_ProcedureParameters_Procedures.Rows.Clear();
            m_DataGridView_ProcedureParameters_Procedures.Columns[1].HeaderText = "Procedures: ";
            m_DataGridView_ProcedureParameters_Procedures.Columns[1].ToolTipText = "Associated Procedures for ProcedureParameter: ";

            int index = -1;
            // index takes the first ticked row and a second one ends the method, so the checklist
            // needs exactly one tick; ticks "false","true","true" return at row 2.
            for (int i_Row = 0; i_Row < m_DataGridView_ProcedureParameters.RowCount; i_Row++)
            {
                if (m_DataGridView_ProcedureParameters[1, i_Row].Value.ToString().ToLower() == "true")
                {
                    if (index < 0)
                    {
                        index = i_Row;
                    }
                    else
                    {
                        return;
                    }
                }
            }

            if (index < 0)
            {
                return;
            }

            if (m_DataGridView_Procedures.Rows.Count == 0)
            {
                return;
            }
            // An empty assignment splits into one empty string. That matches no procedure unless a
            // procedure ID is itself empty.
            string[] aProcedures = m_DataGridView_ProcedureParameters.Rows[index].Cells[6].Value.ToString().Split(new char[] { ';' });

            for (int i_Row = 0; i_Row < m_DataGridView_Procedures.Rows.Count; i_Row++)
            {
                string t_ProcedureID = m_DataGridView_Procedures.Rows[i_Row].Cells[5].Value.ToString();
                // Shows "Name (ID)", for example "Fill (1)". The bare ID
                // goes into column 2 for writing the selection back.
                string t_ShowString = string.Format("{0} ({1})", m_DataGridView_Procedures.Rows[i_Row].Cells[2].Value, t_ProcedureID);
                string t_isUse = "false";

                // Matches whole IDs from the split list: "1;12" ticks procedures 1 and 12 but not
                // 2.
                if (aProcedures.Contains(t_ProcedureID))
                {
                    t_isUse = "true";
                }

                // Each checklist row holds tick, display text and bare ID in that column order;
                // the write-back handler reads columns 0 and 2.
                m_DataGridView_ProcedureParameters_Procedures.Rows.Add(FilledRow(m_DataGridView_ProcedureParameters_Procedures, new String[] { t_isUse, t_ShowString, t_ProcedureID }));
            }

            // The parameter's name is added to header and tooltip only after the list is filled.
            string t_Name = m_DataGridView_ProcedureParameters.Rows[index].Cells[2].Value.ToString();
            m_DataGridView_ProcedureParameters_Procedures.Columns[1].HeaderText = "Procedures: " + t_Name;
            m_DataGridView_ProcedureParameters_Procedures.Columns[1].ToolTipText = "Associated Procedures for ProcedureParameter: " + t_Name;

        }

        /// <summary>
        /// Fills the initialization side grid for the current row: one line per name
        /// GetInitializationNames_Parameter returns for the row's type, valued from the row's
        /// dictionary or "" when no entry exists.
        /// </summary>
        protected void Update_ProcedureParameters_Initialization()
        {
            if (m_DataGridView_ProcedureParameters_Initialization.Columns.Count == 0)
            {
                return;
            }

            // Cleared first so each early return below leaves an empty grid rather than a stale
            // one.
            m_DataGridView_ProcedureParameters_Initialization.Rows.Clear();
            m_DataGridView_ProcedureParameters_Initialization.Columns[0].HeaderText = "Names";
            m_DataGridView_ProcedureParameters_Initialization.Columns[0].ToolTipText = "Values in initialization";
            m_DataGridView_ProcedureParameters_Initialization.Columns[1].HeaderText = "Values";
            m_DataGridView_ProcedureParameters_Initialization.Columns[1].ToolTipText = "Elements in initialization";

            // Uses CurrentRow, not the ticked row the checklist uses; the two agree after clicking
            // a cell outside column 1.
            if (m_DataGridView_ProcedureParameters.CurrentRow == null)
            {
                return;
            }

            int index = m_DataGridView_ProcedureParameters.CurrentRow.Index;
            if (index < 0)
            {
                return;
            }
            // Stops when the grid row has no matching dictionary in the parallel list.
            if(m_llProcedureParameter_Initialization.Count <= index)
            {
                return;
            }

            string t_CurrentType = m_DataGridView_ProcedureParameters.Rows[index].Cells[3].Value.ToString();
            var vlT_Initialization = GetInitializationNames_Parameter(t_CurrentType);

            var lT_Initialization = m_llProcedureParameter_Initialization[index];

            // Row order and count follow the type's name list, not the dictionary; stored names
            // the type lacks are not shown.
            for (int i_Row = 0; i_Row < vlT_Initialization.Count; i_Row++)
            {
                string t_EntryName = vlT_Initialization[i_Row];

                string t_EntryValue = "";
                if(lT_Initialization.ContainsKey(t_EntryName))
                {
                    t_EntryValue = lT_Initialization[t_EntryName];
                }

                m_DataGridView_ProcedureParameters_Initialization.Rows.Add(FilledRow(m_DataGridView_ProcedureParameters_Initialization, new String[] { t_EntryName, t_EntryValue }));
            }
        }

        /// <summary>
        /// Validates procedure parameters with the same steps as the config grid plus a
        /// default-value check, then refreshes both side grids.
        /// </summary>
        private void m_DataGridView_ProcedureParameters_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int i_Row = 0;

            for (i_Row = 0; i_Row < m_DataGridView_ProcedureParameters.RowCount; i_Row++)
            {
                if(m_DataGridView_ProcedureParameters[1, i_Row].Value.ToString().ToLower() == "true")
                {
                    break;
                }
            }

            if (i_Row >= m_DataGridView_ProcedureParameters.RowCount)
            {
                m_Button_ProcedureParameters_Delete.Enabled = false;
            }
            else
            {
                m_Button_ProcedureParameters_Delete.Enabled = true;
            }

            m_ProcedureParameter_HasError = false;

            bool b_NameIsUnique = true;
            b_NameIsUnique &= CheckDataGridViewColumnForUniquity(true);
            b_NameIsUnique &= CheckDataGridViewColumnForUniquity(false);

            for (i_Row = 0; i_Row < m_DataGridView_ProcedureParameters.RowCount; i_Row++)
            {
                DataGridViewCell cell = m_DataGridView_ProcedureParameters[3, i_Row];
                if(cell != null && cell.Value != null)
                {
                    if (cell.Value.ToString() == "")
                    {
                        cell.ErrorText = Properties.Resources.ErrorMTPMissingType;
                        m_ProcedureParameter_HasError = true;
                    }
                    else
                    {
                        cell.ErrorText = "";
                    }
                }
            }

            // Column 4 holds the default value. Its ErrorText is set outside this method; any
            // non-empty text counts as an error, and the first one found ends the scan.
            for (i_Row = 0; i_Row < m_DataGridView_ProcedureParameters.RowCount; i_Row++)
            {
                DataGridViewCell cell = m_DataGridView_ProcedureParameters[4, i_Row];
                if (cell != null && cell.Value != null)
                {
                    if (cell.ErrorText != "")
                    {
                        m_ProcedureParameter_HasError = true;
                        break;
                    }
                }
            }

            m_ProcedureParameter_HasError |= !b_NameIsUnique;

            if (m_ProcedureParameter_HasError == true)
            {
                m_TabControl.TabPages[(int)TabControl_Tabs_E.ProcedureParameter].Text = "!!! ProcedureParameters !!!";
            }
            else
            {
                m_TabControl.TabPages[(int)TabControl_Tabs_E.ProcedureParameter].Text = "ProcedureParameters";
            }

            // Prunes the current row's initialization entries to the names of its present type, as
            // for config parameters.
            if (m_DataGridView_ProcedureParameters.CurrentRow != null)
            {
                int index = m_DataGridView_ProcedureParameters.CurrentRow.Index;
                if (index >= 0 && m_llProcedureParameter_Initialization.Count > index)
                {
                    string t_CurrentType = m_DataGridView_ProcedureParameters.Rows[index].Cells[3].Value.ToString();
                    var vlT_Initialization = GetInitializationNames_Parameter(t_CurrentType);

                    var lT_Initialization = m_llProcedureParameter_Initialization[index];

                    ObjectHelper.Filter_VariableValues(ref lT_Initialization, vlT_Initialization);
                }
            }


            // The checklist is rebuilt after validation, so a tick or name change shows at once in
            // the side grid's contents and header.
            this.UpdateButton_Create();
            this.Update_ProcedureParameters_Procedures();
            this.Update_ProcedureParameters_Initialization();
        }

        /// <summary>
        /// Same tick-follows-selection and edit-mode rules as the config grid, then refreshes both
        /// side grids because the ticked and current rows may have changed.
        /// </summary>
        private void m_DataGridView_ProcedureParameters_CurrentCellChanged(object sender, EventArgs e)
        {
            if(m_DataGridView_ProcedureParameters.CurrentCell == null)
            {
                m_Button_ProcedureParameters_None_Click(null, null);
            }
            else if (m_DataGridView_ProcedureParameters.CurrentCell.ColumnIndex != 1)
            {
                for(int z = 0; z < m_DataGridView_ProcedureParameters.RowCount; z++)
                {
                    if(z == m_DataGridView_ProcedureParameters.CurrentCell.RowIndex)
                    {
                        m_DataGridView_ProcedureParameters[1, z].Value = "true";
                    }
                    else
                    {
                        m_DataGridView_ProcedureParameters[1, z].Value = "false";
                    }
                }
            }

            if(m_DataGridView_ProcedureParameters.CurrentCell != null && m_DataGridView_ProcedureParameters.CurrentCell.ColumnIndex == 3)
            {
                m_DataGridView_ProcedureParameters.EditMode = DataGridViewEditMode.EditOnEnter;
            }
            else
            {
                m_DataGridView_ProcedureParameters.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            }

            Update_ProcedureParameters_Procedures();
            Update_ProcedureParameters_Initialization();
        }

        private void m_DataGridView_ProcedureParameters_KeyPress(object sender, KeyPressEventArgs e)
        {
            m_DataGridView_ProcedureParameters_KeyUp(sender, null);
        }

        /// <summary>
        /// Same filter as the config grid: in the name column only regex word characters survive,
        /// and the caret returns to its saved index.
        /// </summary>
        private void m_DataGridView_ProcedureParameters_KeyUp(object sender, KeyEventArgs e)
        {
            if (m_DataGridView_ProcedureParameters.CurrentCell == null)
            {
                return;
            }
            if (m_DataGridView_ProcedureParameters.EditingControl == null)
            {
                return;
            }

            int cell = m_DataGridView_ProcedureParameters.CurrentCell.ColumnIndex;

            if (m_DataGridView_ProcedureParameters.EditingControl.Text == null)
            {
                m_DataGridView_ProcedureParameters.EditingControl.Text = "";
            }

            var editingControl = (TextBox)m_DataGridView_ProcedureParameters.EditingControl;
            int selectionStart = -1;
            if (editingControl != null)
            {
                selectionStart = editingControl.SelectionStart;
            }

            if (cell == 2)
            {
                Regex rgx = new Regex("[^\\w\\d_]");
                m_DataGridView_ProcedureParameters.EditingControl.Text = rgx.Replace(m_DataGridView_ProcedureParameters.EditingControl.Text, "");
            }

            if (editingControl != null)
            {
                if (selectionStart < 0)
                {
                    editingControl.SelectionStart = editingControl.Text.Length;
                }
                else
                {
                    editingControl.SelectionStart = selectionStart;
                }
            }
        }

        /// <summary>
        /// Hooks the name filter onto each text box editor exactly once, as for config parameters.
        /// </summary>
        private void m_DataGridView_ProcedureParameters_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            var edit = e.Control as DataGridViewTextBoxEditingControl;
            if (edit != null)
            {
                edit.KeyPress -= m_DataGridView_ProcedureParameters_KeyPress;
                edit.KeyPress += m_DataGridView_ProcedureParameters_KeyPress;

                edit.KeyUp -= m_DataGridView_ProcedureParameters_KeyUp;
                edit.KeyUp += m_DataGridView_ProcedureParameters_KeyUp;
            }
        }

        /// <summary>
        /// Commits at once in the tick, name, type, default value and comment columns, so each
        /// change revalidates immediately; column 6 is not in this list.
        /// </summary>
        private void m_DataGridView_ProcedureParameters_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if(m_DataGridView_ProcedureParameters.CurrentCell.ColumnIndex == 1)    // is this the checkbox column?
            {
                m_DataGridView_ProcedureParameters.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            else if(m_DataGridView_ProcedureParameters.CurrentCell.ColumnIndex == 2)    // is this the Name column?
            {
                m_DataGridView_ProcedureParameters.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            else if(m_DataGridView_ProcedureParameters.CurrentCell.ColumnIndex == 3)    // is this the Type column?
            {
                m_DataGridView_ProcedureParameters.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            else if (m_DataGridView_ProcedureParameters.CurrentCell.ColumnIndex == 4)    // is this the default value column?
            {
                m_DataGridView_ProcedureParameters.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            else if (m_DataGridView_ProcedureParameters.CurrentCell.ColumnIndex == 5)    // is this the comment column?
            {
                m_DataGridView_ProcedureParameters.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void m_DataGridView_ProcedureParameters_Procedures_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Writes back to the single ticked parameter row, the row the checklist was built for.
            if (m_DataGridView_ProcedureParameters.CurrentRow == null)
            {
                return;
            }

            // Same single-tick search as the checklist builder. With none or several ticked rows
            // nothing is written; the checklist is empty in those cases anyway.
            int index = -1;
            for (int i_Row = 0; i_Row < m_DataGridView_ProcedureParameters.RowCount; i_Row++)
            {
                if (m_DataGridView_ProcedureParameters[1, i_Row].Value.ToString().ToLower() == "true")
                {
                    if (index < 0)
                    {
                        index = i_Row;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            if (index < 0)
            {
                return;
            }

            if(m_DataGridView_ProcedureParameters_Procedures.Rows == null)
            {
                return;
            }

            // An empty checklist has nothing to write back; stopping here keeps the existing
            // assignment rather than clearing it.
            if (m_DataGridView_ProcedureParameters_Procedures.Rows.Count == 0)
            {
                return;
            }

            // Rebuilds the assignment from the ticked checklist rows in procedure-grid order,
            // joined with ';'. Ticking 1 and 2 gives "1;2".
            string t_ProcedureIDs = "";
            for (int i_Row = 0; i_Row < m_DataGridView_ProcedureParameters_Procedures.Rows.Count; i_Row++)
            {
                string t_ProcedureID = m_DataGridView_ProcedureParameters_Procedures.Rows[i_Row].Cells[2].Value.ToString();
                if (m_DataGridView_ProcedureParameters_Procedures.Rows[i_Row].Cells[0].Value.ToString().ToLower() == "true")
                {
                    if(t_ProcedureIDs != "")
                    {
                        t_ProcedureIDs += ";";
                    }
                    t_ProcedureIDs += t_ProcedureID;
                }
            }

            // ErrorText is set before Value. An empty assignment is still stored, as "", and
            // flagged on the cell with ErrorMTPServiceNoProdecureAssigned.
            DataGridViewCell cell = m_DataGridView_ProcedureParameters.Rows[index].Cells[6];

            if (t_ProcedureIDs == "")
            {
                cell.ErrorText = Properties.Resources.ErrorMTPServiceNoProdecureAssigned;
            }
            else
            {
                cell.ErrorText = "";
            }
            // Assigning Value raises the parameter grid's CellValueChanged event, which reruns its
            // validation.
            cell.Value = t_ProcedureIDs;
        }

        /// <summary>
        /// Commits a checklist tick at once, so column 6 of the parameter updates on every click
        /// instead of when the checklist cell loses focus.
        /// </summary>
        private void m_DataGridView_ProcedureParameters_Procedures_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (m_DataGridView_ProcedureParameters_Procedures.CurrentCell.ColumnIndex == 0)    // is this the checkbox column?
            {
                m_DataGridView_ProcedureParameters_Procedures.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        #endregion

        #region Report Values

        /// <summary>
        /// Adds a report value row as for a procedure parameter: assigned to every procedure, type
        /// choices from m_aTypes_ReportValues, and an empty case-insensitive initialization
        /// dictionary at the same index.
        /// </summary>
        private void m_Button_ReportValues_Add_Click(object sender, EventArgs e)
        {
            string t_AssociatedProcedures = "";
            string[] temp;
            if (m_DataGridView_Procedures.Rows.Count > 0)
            {
                for (int i_Proc = 0; i_Proc < m_DataGridView_Procedures.Rows.Count; i_Proc++)
                {
                    string t_ProcedureID = m_DataGridView_Procedures.Rows[i_Proc].Cells[5].Value.ToString();
                    if (t_AssociatedProcedures != "")
                    {
                        t_AssociatedProcedures += ";";
                    }
                    t_AssociatedProcedures += t_ProcedureID;
                }
            }
            // Same seven-column layout as a procedure parameter row, with the ';'-joined procedure
            // IDs in column 6.
            temp = new String[] { "-1", "false", "", "", "", "", t_AssociatedProcedures };
            m_DataGridView_ReportValues.Rows.Add(FilledRow(m_DataGridView_ReportValues, temp));

            DataGridViewCell cell = m_DataGridView_ReportValues.Rows[m_DataGridView_ReportValues.Rows.Count - 1].Cells[3];
            var DVComboBoxCell = (DataGridViewComboBoxCell)cell;
            if (DVComboBoxCell != null)
            {
                DVComboBoxCell.Items.AddRange(m_aTypes_ReportValues);
            }

            cell = m_DataGridView_ReportValues.Rows[m_DataGridView_ReportValues.Rows.Count - 1].Cells[6];
            if (cell != null)
            {
                cell.Style.BackColor = System.Drawing.Color.LightGray;
            }

            // Appended at the new row's index so the grid and m_llReportValue_Initialization stay
            // aligned.
            m_llReportValue_Initialization.Add(new LDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase));

            m_DataGridView_ReportValues_CellValueChanged(null, null);
        }

        /// <summary>
        /// Deletes ticked rows bottom-up as for procedure parameters, removing each index from the
        /// grid and from m_llReportValue_Initialization together.
        /// </summary>
        private void m_Button_ReportValues_Delete_Click(object sender, EventArgs e)
        {
            List<int> lDeleteRows = new List<int>();
            for (int i_Row = m_DataGridView_ReportValues.RowCount - 1; i_Row >= 0; i_Row--)
            {
                if (m_DataGridView_ReportValues[1, i_Row].Value.ToString().ToLower() == "true")
                {
                    lDeleteRows.Add(i_Row);
                }
            }

            for (int z = 0; z < lDeleteRows.Count; z++)
            {
                m_DataGridView_ReportValues.Rows.RemoveAt(lDeleteRows[z]);
                m_llReportValue_Initialization.RemoveAt(lDeleteRows[z]);
            }

            m_DataGridView_ReportValues_CellValueChanged(null, null);
        }

        /// <summary>
        /// Ticks every report value row with the text "true"; the None handler below writes
        /// "false".
        /// </summary>
        private void m_Button_ReportValues_All_Click(object sender, EventArgs e)
        {
            for (int i_Row = 0; i_Row < m_DataGridView_ReportValues.RowCount; i_Row++)
            {
                m_DataGridView_ReportValues[1, i_Row].Value = "true";
            }
        }

        private void m_Button_ReportValues_None_Click(object sender, EventArgs e)
        {
            for (int i_Row = 0; i_Row < m_DataGridView_ReportValues.RowCount; i_Row++)
            {
                m_DataGridView_ReportValues[1, i_Row].Value = "false";
            }
        }

        /// <summary>
        /// Replaces the grid content by passing the list held in m_lOriginal_ReportValues to
        /// SetlMTPReportValues.
        /// </summary>
        private void m_Button_ReportValues_Reload_Click(object sender, EventArgs e)
        {
            SetlMTPReportValues(m_lOriginal_ReportValues);
        }

        /// <summary>
        /// Builds the report value procedure checklist as for procedure parameters: only with
        /// exactly one ticked row and at least one procedure, ticking those whose IDs appear in
        /// column 6.
        /// </summary>
        protected void Update_ReportValues_Procedures()
        {
            if (m_DataGridView_ReportValues_Procedures.Columns.Count == 0)
            {
                return;
            }

            m_DataGridView_ReportValues_Procedures.Rows.Clear();
            m_DataGridView_ReportValues_Procedures.Columns[1].HeaderText = "Procedures: ";
            m_DataGridView_ReportValues_Procedures.Columns[1].ToolTipText = "Associated Procedures for ReportValue: ";

            int index = -1;
            for (int i_Row = 0; i_Row < m_DataGridView_ReportValues.RowCount; i_Row++)
            {
                if (m_DataGridView_ReportValues[1, i_Row].Value.ToString().ToLower() == "true")
                {
                    if (index < 0)
                    {
                        index = i_Row;
                    }
                    else
                    {
                        return;
                    }
                }
            }

            if (index < 0)
            {
                return;
            }

            if (m_DataGridView_Procedures.Rows.Count == 0)
            {
                return;
            }
            // An empty column 6 splits into a single empty string, so no procedure row is ticked
            // unless its ID is empty too.
            string[] aProcedures = m_DataGridView_ReportValues.Rows[index].Cells[6].Value.ToString().Split(new char[] { ';' });

            for (int i_Row = 0; i_Row < m_DataGridView_Procedures.Rows.Count; i_Row++)
            {
                string t_ProcedureID = m_DataGridView_Procedures.Rows[i_Row].Cells[5].Value.ToString();
                string t_ShowString = string.Format("{0} ({1})", m_DataGridView_Procedures.Rows[i_Row].Cells[2].Value, t_ProcedureID);
                string t_isUse = "false";

                if (aProcedures.Contains(t_ProcedureID))
                {
                    t_isUse = "true";
                }

                m_DataGridView_ReportValues_Procedures.Rows.Add(FilledRow(m_DataGridView_ReportValues_Procedures, new String[] { t_isUse, t_ShowString, t_ProcedureID }));
            }

            // The header and tooltip name the report value only once the checklist is filled;
            // early returns leave the bare text set above.
            string t_Name = m_DataGridView_ReportValues.Rows[index].Cells[2].Value.ToString();
            m_DataGridView_ReportValues_Procedures.Columns[1].HeaderText = "Procedures: " + t_Name;
            m_DataGridView_ReportValues_Procedures.Columns[1].ToolTipText = "Associated Procedures for ReportValue: " + t_Name;
        }

        /// <summary>
        /// Fills the report value initialization side grid for the current row, with names from
        /// GetInitializationNames_ReportValue instead of the parameter lookup.
        /// </summary>
        protected void Update_ReportValues_Initialization()
        {
            if (m_DataGridView_ReportValues_Initialization.Columns.Count == 0)
            {
                return;
            }

            m_DataGridView_ReportValues_Initialization.Rows.Clear();
            m_DataGridView_ReportValues_Initialization.Columns[0].HeaderText = "Names";
            m_DataGridView_ReportValues_Initialization.Columns[0].ToolTipText = "Values in initialization";
            m_DataGridView_ReportValues_Initialization.Columns[1].HeaderText = "Values";
            m_DataGridView_ReportValues_Initialization.Columns[1].ToolTipText = "Elements in initialization";

            // Each early return leaves the grid cleared, since rows were removed above.
            if (m_DataGridView_ReportValues.CurrentRow == null)
            {
                return;
            }

            int index = m_DataGridView_ReportValues.CurrentRow.Index;
            if (index < 0)
            {
                return;
            }
            if (m_llReportValue_Initialization.Count <= index)
            {
                return;
            }

            string t_CurrentType = m_DataGridView_ReportValues.Rows[index].Cells[3].Value.ToString();
            var vlT_Initialization = GetInitializationNames_ReportValue(t_CurrentType);

            var lT_Initialization = m_llReportValue_Initialization[index];

            // Lines follow the type's name list; a name with no stored entry shows an empty value.
            for (int i_Row = 0; i_Row < vlT_Initialization.Count; i_Row++)
            {
                string t_EntryName = vlT_Initialization[i_Row];

                string t_EntryValue = "";
                if (lT_Initialization.ContainsKey(t_EntryName))
                {
                    t_EntryValue = lT_Initialization[t_EntryName];
                }

                m_DataGridView_ReportValues_Initialization.Rows.Add(FilledRow(m_DataGridView_ReportValues_Initialization, new String[] { t_EntryName, t_EntryValue }));
            }
        }

        #endregion
    }
}
