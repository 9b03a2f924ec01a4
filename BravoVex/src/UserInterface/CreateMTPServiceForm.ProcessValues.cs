/*
 * Keeps the form's process-value In and Out grids and its config-parameter grid consistent while
 * the user adds, deletes, selects and edits rows. Column 1 of each main grid holds the string
 * "true" or "false" and acts as the shared selection state. The CurrentCellChanged handlers set it
 * so that only the clicked row is ticked. The CellValueChanged handlers then recompute error
 * flags, tab titles and the Create button, and rebuild the side grid from column 4 of the single
 * ticked row. Ticks made in a side grid flow back into that column 4 as ';'-joined procedure IDs.
 * Config parameters also keep a list of initialization dictionaries that must stay index-aligned
 * with the grid's rows.
 */
using _3S.CoDeSys;
using BravoVex.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Utilities;
using _3S.CoDeSys.DeviceObject;

namespace BravoVex.UserInterface
{
    public partial class CreateMTPServiceForm : Form
    {
        /// <summary>
        /// Clears the current cell of all seven grids. On the In and Out grids, a null current cell
        /// is the case that m_DataGridView_ProcessValues_In_CurrentCellChanged and its Out twin
        /// handle by unticking every row.
        /// </summary>
        protected void DeselectAllDataGridViewElements()
        {
            m_DataGridView_Procedures.CurrentCell           = null;
            m_DataGridView_Equipment.CurrentCell            = null;
            m_DataGridView_Equipment_Procedures.CurrentCell = null;

            m_DataGridView_ProcessValues_In.CurrentCell             = null;
            m_DataGridView_ProcessValues_In_Procedures.CurrentCell  = null;
            m_DataGridView_ProcessValues_Out.CurrentCell            = null;
            m_DataGridView_ProcessValues_Out_Procedures.CurrentCell = null;
        }

        /// <summary>
        /// Validates the module name on every edit. It strips disallowed characters, restores the
        /// caret, marks an empty name in red with "!!!" around the General tab title, and then
        /// refreshes the Create button.
        /// </summary>
        private void m_TextBox_Name_TextChanged(object sender, EventArgs e)
        {
            int iCursorPosition = m_TextBox_Name.SelectionStart;
            // In .NET, \w already covers letters, digits and underscore, so the pattern removes
            // every non-word character. For example, "Tank-1 A" becomes "Tank1A".
            Regex oReg = new Regex("[^\\w\\d_]");
            m_TextBox_Name.Text = oReg.Replace(m_TextBox_Name.Text, "");
            // The caret position is read before stripping and written back afterwards. Only a
            // negative reading falls back to the end of the text.
            if (iCursorPosition < 0)
            {
                m_TextBox_Name.SelectionStart = m_TextBox_Name.Text.Length;
            }
            else
            {
                m_TextBox_Name.SelectionStart = iCursorPosition;
            }

            // The flag is reset on each call, so here it reflects only whether the stripped name
            // is empty.
            m_General_HasError = false;
            if (String.IsNullOrEmpty(m_TextBox_Name.Text))
            {
                m_General_HasError = true;
                m_TextBox_Name.BackColor = System.Drawing.Color.Red;
            }
            else
            {
                m_TextBox_Name.BackColor = System.Drawing.Color.White;
            }

            if (m_General_HasError)
            {
                m_TabControl.TabPages[(int)TabControl_Tabs_E.General].Text = "!!! General !!!";
            }
            else
            {
                m_TabControl.TabPages[(int)TabControl_Tabs_E.General].Text = "General";
            }

            // Runs after m_General_HasError and the tab title already hold this edit's result.
            UpdateButton_Create();
        }

        /// <summary>
        /// Appends one input process-value row, fills that row's type drop-down, greys its
        /// procedure-ID cell and revalidates the whole grid.
        /// </summary>
        private void m_Button_ProcessValues_In_Add_Click(object sender, EventArgs e)
        {
            // Joins the ID column (5) of every procedure with ';'. For procedures 1 and 2 this
            // gives "1;2". With no procedures it stays "".
            String sProcedureIDs = "";
            if (m_DataGridView_Procedures.Rows.Count > 0)
            {
                for (int i = 0; i < m_DataGridView_Procedures.Rows.Count; i++)
                {
                    String sProcedureID = m_DataGridView_Procedures.Rows[i].Cells[5].Value.ToString();
                    if (sProcedureIDs != "")
                    {
                        sProcedureIDs += ";";
                    }
                    sProcedureIDs += sProcedureID;
                }
            }

            // Column layout: 0 holds "-1", 1 is the selection flag as "true"/"false", 2 is the
            // name, 3 is the type combo box, and 4 is the ';'-joined procedure IDs. A new value
            // starts linked to every procedure.
            m_DataGridView_ProcessValues_In.Rows.Add(FilledRow(m_DataGridView_ProcessValues_In, "-1", "false", "", "", sProcedureIDs));
            // Rows.Add appends, so the row just added is at index Count - 1.
            DataGridViewCell td = m_DataGridView_ProcessValues_In.Rows[m_DataGridView_ProcessValues_In.Rows.Count - 1].Cells[3];

            // Type choices are added to each cell rather than to the column, so every row created
            // here gets its own list of m_aTypes_ProcessValues_In items. The cell's starting value
            // is "".
            DataGridViewComboBoxCell cb = (DataGridViewComboBoxCell)td;
            if (cb != null)
            {
                cb.Items.AddRange(m_aTypes_ProcessValues_In);
            }

            // Column 4 is greyed to set it apart from the columns the user types into. Its content
            // is rewritten by m_DataGridView_ProcessValues_In_Procedures_CellValueChanged from the
            // side grid's ticks.
            DataGridViewCell td2 = m_DataGridView_ProcessValues_In.Rows[m_DataGridView_ProcessValues_In.Rows.Count - 1].Cells[4];
            if (td2 != null)
            {
                td2.Style.BackColor = System.Drawing.Color.LightGray;
            }

            // The handler ignores its sender and event arguments, so null is passed. It flags the
            // new row's empty type and refreshes the Delete button, tab title, Create button and
            // side grid.
            m_DataGridView_ProcessValues_In_CellValueChanged(null, null);
        }

        /// <summary>
        /// Deletes every ticked row. Indices are collected from bottom to top, so the list is
        /// descending, and each RemoveAt leaves the remaining indices valid. With rows 1 and 3
        /// ticked, the list is [3, 1]; row 3 goes first, and row 1 still sits at index 1.
        /// </summary>
        private void m_Button_ProcessValues_In_Delete_Click(object sender, EventArgs e)
        {
            List<int> lRowsToDelete = new List<int>();
            for (int r = m_DataGridView_ProcessValues_In.RowCount - 1; r >= 0; r--)
            {
                String sSelected = m_DataGridView_ProcessValues_In[1, r].Value.ToString();
                if (sSelected.ToLower() == "true")
                {
                    lRowsToDelete.Add(r);
                }
            }
            for (int a = 0; a < lRowsToDelete.Count; a++)
            {
                m_DataGridView_ProcessValues_In.Rows.RemoveAt(lRowsToDelete[a]);
            }

            // Revalidates after deletion. With no ticked rows left, this disables the Delete
            // button and empties the side grid.
            m_DataGridView_ProcessValues_In_CellValueChanged(null, null);
        }

        /// <summary>
        /// Ticks every row by writing the string "true" into column 1. Readers compare with
        /// ToLower, so "True" would count the same.
        /// </summary>
        private void m_Button_ProcessValues_In_All_Click(object sender, EventArgs e)
        {
            for (int r = 0; r < m_DataGridView_ProcessValues_In.RowCount; r++)
            {
                m_DataGridView_ProcessValues_In[1, r].Value = "true";
            }
        }

        /// <summary>
        /// Unticks every row. The CurrentCellChanged handler also calls this when the current cell
        /// becomes null.
        /// </summary>
        private void m_Button_ProcessValues_In_None_Click(object sender, EventArgs e)
        {
            for (int r = 0; r < m_DataGridView_ProcessValues_In.RowCount; r++)
            {
                m_DataGridView_ProcessValues_In[1, r].Value = "false";
            }
        }

        /// <summary>
        /// Hands the stored m_lOriginal_ProcessValues_In list to SetlMTPProcessValues_Ins.
        /// </summary>
        private void m_Button_ProcessValues_In_Reload_Click(object sender, EventArgs e)
        {
            SetlMTPProcessValues_Ins(m_lOriginal_ProcessValues_In);
        }

        /// <summary>
        /// Rebuilds the side grid of procedures for the one ticked input row. Each procedure row is
        /// ticked when its ID appears in that row's column 4. It leaves the side grid empty when no
        /// row, or more than one row, is ticked, or when there are no procedures.
        /// </summary>
        protected void Update_ProcessValues_In_Procedures()
        {
            // A grid without columns is not set up yet, and the Columns[1] access below would
            // throw.
            if (m_DataGridView_ProcessValues_In_Procedures.Columns.Count == 0)
            {
                return;
            }

            // The grid is cleared and the header reset before any early return, so every exit
            // below leaves an empty grid titled "Procedures: ".
            m_DataGridView_ProcessValues_In_Procedures.Rows.Clear();
            m_DataGridView_ProcessValues_In_Procedures.Columns[1].HeaderText = "Procedures: ";
            m_DataGridView_ProcessValues_In_Procedures.Columns[1].ToolTipText = "Associated Procedures for Process Value In: ";


            // iSelect stays -1 until the first ticked row. A second tick aborts the rebuild. With
            // rows 0 and 2 ticked, iSelect becomes 0 and the method returns at row 2.
            int iSelect = -1;
            for (int r = 0; r < m_DataGridView_ProcessValues_In.RowCount; r++)
            {
                String sSelected = m_DataGridView_ProcessValues_In[1, r].Value.ToString();
                if (sSelected.ToLower() == "true")
                {
                    if (iSelect < 0)
                    {
                        iSelect = r;
                    }
                    else
                    {
                        return;
                    }
                }
            }

            if (iSelect < 0)
            {
                return;
            }
            else
            {
                if (m_DataGridView_Procedures.Rows.Count == 0)
                {
                    return;
                }

                // Procedure IDs are matched as whole strings. For "1;12" the array is ["1", "12"],
                // so procedure "1" is ticked but "2" is not. An empty column 4 yields [""].
                string[] aProcIDs = m_DataGridView_ProcessValues_In.Rows[iSelect].Cells[4].Value.ToString().Split(new char[] { ';' });

                for (int i = 0; i < m_DataGridView_Procedures.Rows.Count; i++)
                {
                    String sProcedureID = m_DataGridView_Procedures.Rows[i].Cells[5].Value.ToString();
                    string sProcedureFriendlyName = String.Format("{0} ({1})", m_DataGridView_Procedures.Rows[i].Cells[2].Value, sProcedureID);
                    String sIsSelected = "false";
                    if (aProcIDs.Contains(sProcedureID))
                    {
                        sIsSelected = "true";
                    }

                    // Column 2 keeps the raw procedure ID; the handler that writes the selection
                    // back reads it from there. Column 1 is display text only, e.g. "Fill (1)".
                    m_DataGridView_ProcessValues_In_Procedures.Rows.Add(FilledRow(m_DataGridView_ProcessValues_In_Procedures, sIsSelected, sProcedureFriendlyName , sProcedureID));
                }

                // The header names the ticked process value, for example "Procedures: TankLevel".
                String sMPVName = m_DataGridView_ProcessValues_In.Rows[iSelect].Cells[2].Value.ToString();
                m_DataGridView_ProcessValues_In_Procedures.Columns[1].HeaderText = "Procedures: " + sMPVName;
                m_DataGridView_ProcessValues_In_Procedures.Columns[1].ToolTipText = "Associated Procedures for Process Value In: " + sMPVName;
            }
        }

        
        /// <summary>
        /// Validates the input grid and refreshes everything that depends on it. It enables Delete
        /// when any row is ticked, runs the uniqueness check, flags empty types, flags column-4
        /// cells that carry error text, sets the tab title, then refreshes the Create button and
        /// rebuilds the side grid.
        /// </summary>
        private void m_DataGridView_ProcessValues_In_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int i = 0;
            // After this loop, i is the first ticked row, or RowCount when none is ticked. The
            // test below relies on that.
            for (i = 0; i < m_DataGridView_ProcessValues_In.RowCount; i++)
            {
                String sSelected = m_DataGridView_ProcessValues_In[1, i].Value.ToString();
                if (sSelected.ToLower() == "true")
                {
                    break;
                }
            }
            if (i < m_DataGridView_ProcessValues_In.RowCount)
            {
                m_Button_ProcessValues_In_Delete.Enabled = true;
            }
            else
            {
                m_Button_ProcessValues_In_Delete.Enabled = false;
            }

            m_ProcessValues_In_HasError = false;
            Boolean bIsUnique = true;

            // The uniqueness result is held back and only merged into the error flag at the end.
            bIsUnique &= CheckDataGridViewColumnForUniquity(true);

            for (i = 0; i < m_DataGridView_ProcessValues_In.RowCount; i++)
            {
                // Only a type of exactly "" counts as missing. A cell whose Value is null is
                // skipped, so its ErrorText is neither set nor cleared.
                DataGridViewCell td = m_DataGridView_ProcessValues_In[3, i];
                if (td != null)
                {
                    if (td.Value != null)
                    {
                        if (td.Value.ToString() == "")
                        {
                            td.ErrorText = Resources.ErrorMTPMissingType;
                            m_ProcessValues_In_HasError = true;
                        }
                        else
                        {
                            td.ErrorText = "";
                        }
                    }
                }
            }

            // Only reads column 4's ErrorText. The first non-empty one among rows with a non-null
            // Value sets the error flag.
            for (i = 0; i < m_DataGridView_ProcessValues_In.RowCount; i++)
            {
                DataGridViewCell td = m_DataGridView_ProcessValues_In[4, i];
                if (td != null)
                {
                    if (td.Value != null)
                    {
                        if (td.ErrorText != "")
                        {
                            m_ProcessValues_In_HasError = true;
                            break;
                        }
                    }
                }
            }

            // A failed uniqueness check marks the tab with an error even when every type and
            // procedure cell is fine.
            if (m_ProcessValues_In_HasError == false)
            {
                m_ProcessValues_In_HasError |= !bIsUnique;
            }

            if (m_ProcessValues_In_HasError)
            {
                m_TabControl.TabPages[(int)TabControl_Tabs_E.ProcessValues_In].Text = "!!! Process Values In !!!";
            }
            else
            {
                m_TabControl.TabPages[(int)TabControl_Tabs_E.ProcessValues_In].Text = "Process Values In";
            }

            UpdateButton_Create();
            // Rebuilt last, so the side grid follows the ticks and names as they stand after
            // validation.
            Update_ProcessValues_In_Procedures();
        }

        /// <summary>
        /// A click on any column other than 1 makes the clicked row the only ticked row. Clicks in
        /// column 1 leave existing ticks alone, which lets several rows be ticked at once for
        /// Delete.
        /// </summary>
        private void m_DataGridView_ProcessValues_In_CurrentCellChanged(object sender, EventArgs e)
        {
            if (m_DataGridView_ProcessValues_In.CurrentCell == null)
            {
                m_Button_ProcessValues_In_None_Click(null, null);
            }
            else
            {
                if (m_DataGridView_ProcessValues_In.CurrentCell.ColumnIndex != 1)
                {
                    for (int r = 0; r < m_DataGridView_ProcessValues_In.RowCount; r++)
                    {
                        if (r == m_DataGridView_ProcessValues_In.CurrentCell.RowIndex)
                        {
                            m_DataGridView_ProcessValues_In[1, r].Value = "true";
                        }
                        else
                        {
                            m_DataGridView_ProcessValues_In[1, r].Value = "false";
                        }
                    }
                }
            }

            // The type column (3) enters edit mode as soon as it gets focus, so its drop-down
            // opens at once. All other columns, and a null cell, need a keystroke or F2.
            if (m_DataGridView_ProcessValues_In.CurrentCell != null)
            {
                if (m_DataGridView_ProcessValues_In.CurrentCell.ColumnIndex == 3)
                {
                    m_DataGridView_ProcessValues_In.EditMode = DataGridViewEditMode.EditOnEnter;
                }
                else
                {
                    m_DataGridView_ProcessValues_In.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                }
            }
            else
            {
                m_DataGridView_ProcessValues_In.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            }

            // Refreshes the side grid for the row the tick loop above may just have selected.
            Update_ProcessValues_In_Procedures();
        }

        /// <summary>
        /// Committing as soon as a selection, name or type cell turns dirty pushes the edit into
        /// the cell. CellValueChanged then runs right away instead of when the cell loses focus.
        /// </summary>
        private void m_DataGridView_ProcessValues_In_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (m_DataGridView_ProcessValues_In.CurrentCell.ColumnIndex == 1)
            {
                m_DataGridView_ProcessValues_In.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            else if (m_DataGridView_ProcessValues_In.CurrentCell.ColumnIndex == 2)
            {
                m_DataGridView_ProcessValues_In.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            else if (m_DataGridView_ProcessValues_In.CurrentCell.ColumnIndex == 3)
            {
                m_DataGridView_ProcessValues_In.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Writes the ticked procedure IDs back into column 4 of the ticked process value row.
        /// Ticking 1 and 3 gives "1;3", and ticking none gives "".
        /// </summary>
        private void m_DataGridView_ProcessValues_In_Procedures_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Without a current row, no write-back happens even if a row is ticked. Otherwise the
            // target is the first ticked row, not the current row.
            if (m_DataGridView_ProcessValues_In.CurrentRow == null)
            {
                return;
            }

            int i = -1;
            // The i < 0 term stops the scan at the first ticked row.
            for (int r = 0; r < m_DataGridView_ProcessValues_In.RowCount && i < 0; r++)
            {
                if (m_DataGridView_ProcessValues_In[1, r].Value.ToString().ToLower() == "true")
                {
                    i = r;
                }
            }
            if (i < 0)
            {
                return;
            }

            if (m_DataGridView_ProcessValues_In_Procedures.Rows == null)
            {
                return;
            }

            // With an empty side grid, column 4 of the ticked row is left as it was rather than
            // cleared.
            if (m_DataGridView_ProcessValues_In_Procedures.Rows.Count == 0)
            {
                return;
            }

            string sPrIDs = "";
            for (int j = 0; j < m_DataGridView_ProcessValues_In_Procedures.Rows.Count; j++)
            {
                // Column 2 holds the raw ID and column 0 the tick, matching the rows that
                // Update_ProcessValues_In_Procedures adds.
                string sProcedureID = m_DataGridView_ProcessValues_In_Procedures.Rows[j].Cells[2].Value.ToString();
                if (m_DataGridView_ProcessValues_In_Procedures.Rows[j].Cells[0].Value.ToString().ToLower() == "true")
                {
                    if (sPrIDs != "")
                    {
                        sPrIDs += ";";
                    }
                    sPrIDs += sProcedureID;
                }
            }

            m_DataGridView_ProcessValues_In.Rows[i].Cells[4].Value = sPrIDs;
        }

        /// <summary>
        /// Commits a checkbox toggle in column 0 at once, so the write-back to column 4 happens on
        /// each click.
        /// </summary>
        private void m_DataGridView_ProcessValues_In_Procedures_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (m_DataGridView_ProcessValues_In_Procedures.CurrentCell.ColumnIndex == 0)
            {
                m_DataGridView_ProcessValues_In_Procedures.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Routes each key press to the KeyUp filter. That method does not read its event argument,
        /// so null is passed.
        /// </summary>
        private void m_DataGridView_ProcessValues_In_KeyPress(object sender, KeyPressEventArgs e)
        {
            m_DataGridView_ProcessValues_In_KeyUp(sender, null);
        }

        /// <summary>
        /// Filters the name column while it is being edited. It strips non-word characters from the
        /// editing control's text and puts the caret back where it was.
        /// </summary>
        private void m_DataGridView_ProcessValues_In_KeyUp(object sender, KeyEventArgs e)
        {
            if (m_DataGridView_ProcessValues_In.CurrentCell == null)
            {
                return;
            }

            if (m_DataGridView_ProcessValues_In.EditingControl == null)
            {
                return;
            }

            int iColumnIndex = m_DataGridView_ProcessValues_In.CurrentCell.ColumnIndex;
            if (m_DataGridView_ProcessValues_In.EditingControl.Text == null)
            {
                m_DataGridView_Equipment.EditingControl.Text = "";
            }

            // For a combo-box editor the cast yields null, and the caret steps are skipped.
            TextBox tb = m_DataGridView_ProcessValues_In.EditingControl as TextBox;
            int iCursorPosition = -1;
            if (tb != null)
            {
                iCursorPosition = tb.SelectionStart;
            }

            // Only column 2 (the name) is filtered. For example, typing "flow rate" leaves
            // "flowrate".
            if (iColumnIndex == 2)
            {
                Regex oReg = new Regex("[^\\w\\d_]");

                m_DataGridView_ProcessValues_In.EditingControl.Text = oReg.Replace(m_DataGridView_ProcessValues_In.EditingControl.Text, "");
            }

            if (tb != null)
            {
                if (iCursorPosition < 0)
                {
                    tb.SelectionStart = tb.Text.Length;
                }
                else
                {
                    tb.SelectionStart = iCursorPosition;
                }
            }
        }

        /// <summary>
        /// The grid reuses its editing control from cell to cell, so each handler is detached
        /// before it is attached. This keeps one copy per key event instead of one more per edited
        /// cell.
        /// </summary>
        private void m_DataGridView_ProcessValues_In_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            var textBox = e.Control as DataGridViewTextBoxEditingControl;
            if (textBox != null)
            {
                textBox.KeyPress -= new KeyPressEventHandler(m_DataGridView_ProcessValues_In_KeyPress);
                textBox.KeyPress += new KeyPressEventHandler(m_DataGridView_ProcessValues_In_KeyPress);

                textBox.KeyUp -= new KeyEventHandler(m_DataGridView_ProcessValues_In_KeyUp);
                textBox.KeyUp += new KeyEventHandler(m_DataGridView_ProcessValues_In_KeyUp);
            }
            else
            {
                var cb = e.Control as DataGridViewComboBoxEditingControl;
            }
        }
        
        
        /// <summary>
        /// Output counterpart of the In add handler. It joins all procedure IDs from column 5, adds
        /// the row "-1", "false", "", "", IDs, and offers m_aTypes_ProcessValues_Out.
        /// </summary>
        private void m_Button_ProcessValues_Out_Add_Click(object sender, EventArgs e)
        {
            String sProcedureIDs = "";
            if (m_DataGridView_Procedures.Rows.Count > 0)
            {
                for (int i = 0; i < m_DataGridView_Procedures.Rows.Count; i++)
                {
                    String sProcedureID = m_DataGridView_Procedures.Rows[i].Cells[5].Value.ToString();
                    if (sProcedureIDs != "")
                    {
                        sProcedureIDs += ";";
                    }
                    sProcedureIDs += sProcedureID;
                }
            }

            m_DataGridView_ProcessValues_Out.Rows.Add(FilledRow(m_DataGridView_ProcessValues_Out, "-1", "false", "", "", sProcedureIDs));
            DataGridViewCell td = m_DataGridView_ProcessValues_Out.Rows[m_DataGridView_ProcessValues_Out.Rows.Count - 1].Cells[3];

            // The drop-down is filled for this row only, from the output type list.
            DataGridViewComboBoxCell cb = (DataGridViewComboBoxCell)td;
            if (cb != null)
            {
                cb.Items.AddRange(m_aTypes_ProcessValues_Out);
            }

            // Greys the output row's procedure-ID cell, which
            // m_DataGridView_ProcessValues_Out_Procedures_CellValueChanged maintains.
            DataGridViewCell td2 = m_DataGridView_ProcessValues_Out.Rows[m_DataGridView_ProcessValues_Out.Rows.Count - 1].Cells[4];
            if (td2 != null)
            {
                td2.Style.BackColor = System.Drawing.Color.LightGray;
            }

            // Revalidates at once, so the new row's empty type sets the "!!!" title on the Process
            // Values Out tab.
            m_DataGridView_ProcessValues_Out_CellValueChanged(null, null);
        }

        /// <summary>
        /// Deletes ticked output rows from highest index to lowest so earlier indices stay valid.
        /// With rows 0 and 2 ticked, RemoveAt(2) runs before RemoveAt(0).
        /// </summary>
        private void m_Button_ProcessValues_Out_Delete_Click(object sender, EventArgs e)
        {
            List<int> lRowsToDelete = new List<int>();
            for (int r = m_DataGridView_ProcessValues_Out.RowCount - 1; r >= 0; r--)
            {
                String sSelected = m_DataGridView_ProcessValues_Out[1, r].Value.ToString();
                if (sSelected.ToLower() == "true")
                {
                    lRowsToDelete.Add(r);
                }
            }
            for (int a = 0; a < lRowsToDelete.Count; a++)
            {
                m_DataGridView_ProcessValues_Out.Rows.RemoveAt(lRowsToDelete[a]);
            }

            m_DataGridView_ProcessValues_Out_CellValueChanged(null, null);
        }

        /// <summary>
        /// Ticks every output row through column 1.
        /// </summary>
        private void m_Button_ProcessValues_Out_All_Click(object sender, EventArgs e)
        {
            for (int r = 0; r < m_DataGridView_ProcessValues_Out.RowCount; r++)
            {
                m_DataGridView_ProcessValues_Out[1, r].Value = "true";
            }
        }

        /// <summary>
        /// Unticks every output row. It is also called when the output grid loses its current cell.
        /// </summary>
        private void m_Button_ProcessValues_Out_None_Click(object sender, EventArgs e)
        {
            for (int r = 0; r < m_DataGridView_ProcessValues_Out.RowCount; r++)
            {
                m_DataGridView_ProcessValues_Out[1, r].Value = "false";
            }
        }

        private void m_Button_ProcessValues_Out_Reload_Click(object sender, EventArgs e)
        {
            // Hands the stored m_lOriginal_ProcessValues_Out list to SetlMTPProcessValues_Outs.
            SetlMTPProcessValues_Outs(m_lOriginal_ProcessValues_Out);
        }

        /// <summary>
        /// Rebuilds the output side grid for the one ticked output row, with the same rules as the
        /// In version. It stays empty unless exactly one row is ticked and at least one procedure
        /// exists.
        /// </summary>
        protected void Update_ProcessValues_Out_Procedures()
        {
            if (m_DataGridView_ProcessValues_Out_Procedures.Columns.Count == 0)
            {
                return;
            }

            m_DataGridView_ProcessValues_Out_Procedures.Rows.Clear();
            m_DataGridView_ProcessValues_Out_Procedures.Columns[1].HeaderText = "Procedures: ";
            m_DataGridView_ProcessValues_Out_Procedures.Columns[1].ToolTipText = "Associated Procedures for Process Value Out: ";

            // A second ticked row ends the method here, leaving the grid cleared with the bare
            // "Procedures: " header.
            int iSelect = -1;
            for (int r = 0; r < m_DataGridView_ProcessValues_Out.RowCount; r++)
            {
                String sSelected = m_DataGridView_ProcessValues_Out[1, r].Value.ToString();
                if (sSelected.ToLower() == "true")
                {
                    if (iSelect < 0)
                    {
                        iSelect = r;
                    }
                    else
                    {
                        return;
                    }
                }
            }

            if (iSelect < 0)
            {
                return;
            }
            else
            {
                if (m_DataGridView_Procedures.Rows.Count == 0)
                {
                    return;
                }

                // Column 4 of the ticked output row is split on ';'. "2;3" ticks procedures "2"
                // and "3" only.
                string[] aProcIDs = m_DataGridView_ProcessValues_Out.Rows[iSelect].Cells[4].Value.ToString().Split(new char[] { ';' });

                for (int i = 0; i < m_DataGridView_Procedures.Rows.Count; i++)
                {
                    String sProcedureID = m_DataGridView_Procedures.Rows[i].Cells[5].Value.ToString();
                    string sProcedureFriendlyName = String.Format("{0} ({1})", m_DataGridView_Procedures.Rows[i].Cells[2].Value, sProcedureID);
                    String sIsSelected = "false";
                    if (aProcIDs.Contains(sProcedureID))
                    {
                        sIsSelected = "true";
                    }

                    m_DataGridView_ProcessValues_Out_Procedures.Rows.Add(FilledRow(m_DataGridView_ProcessValues_Out_Procedures, sIsSelected, sProcedureFriendlyName, sProcedureID));
                }

                // Puts the selected output value's name into the header and tooltip.
                String sMPVName = m_DataGridView_ProcessValues_Out.Rows[iSelect].Cells[2].Value.ToString();
                m_DataGridView_ProcessValues_Out_Procedures.Columns[1].HeaderText = "Procedures: " + sMPVName;
                m_DataGridView_ProcessValues_Out_Procedures.Columns[1].ToolTipText = "Associated Procedures for Process Value Out: " + sMPVName;
            }
        }


        /// <summary>
        /// Validates the output grid. It enables Delete for any ticked row, flags empty types,
        /// treats column-4 error text and a failed uniqueness check as errors, then refreshes the
        /// tab title, Create button and side grid.
        /// </summary>
        private void m_DataGridView_ProcessValues_Out_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int i = 0;
            // After the loop, i equals RowCount exactly when no output row is ticked.
            for (i = 0; i < m_DataGridView_ProcessValues_Out.RowCount; i++)
            {
                String sSelected = m_DataGridView_ProcessValues_Out[1, i].Value.ToString();
                if (sSelected.ToLower() == "true")
                {
                    break;
                }
            }
            if (i < m_DataGridView_ProcessValues_Out.RowCount)
            {
                m_Button_ProcessValues_Out_Delete.Enabled = true;
            }
            else
            {
                m_Button_ProcessValues_Out_Delete.Enabled = false;
            }

            m_ProcessValues_Out_HasError = false;
            Boolean bIsUnique = true;

            // Called with the same argument as in the input handler; its result only counts toward
            // the flag at the end.
            bIsUnique &= CheckDataGridViewColumnForUniquity(true);

            for (i = 0; i < m_DataGridView_ProcessValues_Out.RowCount; i++)
            {
                DataGridViewCell td = m_DataGridView_ProcessValues_Out[3, i];
                if (td != null)
                {
                    if (td.Value != null)
                    {
                        // A type of "" gets Resources.ErrorMTPMissingType; any other non-null
                        // value clears the cell's error text.
                        if (td.Value.ToString() == "")
                        {
                            td.ErrorText = Resources.ErrorMTPMissingType;
                            m_ProcessValues_Out_HasError = true;
                        }
                        else
                        {
                            td.ErrorText = "";
                        }
                    }
                }
            }

            // Reads column 4's error text and stops at the first non-empty one.
            for (i = 0; i < m_DataGridView_ProcessValues_Out.RowCount; i++)
            {
                DataGridViewCell td = m_DataGridView_ProcessValues_Out[4, i];
                if (td != null)
                {
                    if (td.Value != null)
                    {
                        if (td.ErrorText != "")
                        {
                            m_ProcessValues_Out_HasError = true;
                            break;
                        }
                    }
                }
            }

            // The uniqueness result is merged only when no other error was found; either way, a
            // failed check ends with the flag set.
            if (m_ProcessValues_Out_HasError == false)
            {
                m_ProcessValues_Out_HasError |= !bIsUnique;
            }

            if (m_ProcessValues_Out_HasError)
            {
                m_TabControl.TabPages[(int)TabControl_Tabs_E.ProcessValues_Out].Text = "!!! Process Values Out !!!";
            }
            else
            {
                m_TabControl.TabPages[(int)TabControl_Tabs_E.ProcessValues_Out].Text = "Process Values Out";
            }

            UpdateButton_Create();
            // Refreshes the side grid after the flags, matching the new ticks and names.
            Update_ProcessValues_Out_Procedures();
        }

        private void m_DataGridView_ProcessValues_Out_CurrentCellChanged(object sender, EventArgs e)
        {
            if (m_DataGridView_ProcessValues_Out.CurrentCell == null)
            {
                m_Button_ProcessValues_Out_None_Click(null, null);
            }
            else
            {
                // Clicking outside column 1 makes the clicked output row the sole ticked row.
                // Clicks on the checkbox column keep multi-selection.
                if (m_DataGridView_ProcessValues_Out.CurrentCell.ColumnIndex != 1)
                {
                    for (int r = 0; r < m_DataGridView_ProcessValues_Out.RowCount; r++)
                    {
                        if (r == m_DataGridView_ProcessValues_Out.CurrentCell.RowIndex)
                        {
                            m_DataGridView_ProcessValues_Out[1, r].Value = "true";
                        }
                        else
                        {
                            m_DataGridView_ProcessValues_Out[1, r].Value = "false";
                        }
                    }
                }
            }

            if (m_DataGridView_ProcessValues_Out.CurrentCell != null)
            {
                // Only the type column edits on entry; the other columns wait for a keystroke or
                // F2.
                if (m_DataGridView_ProcessValues_Out.CurrentCell.ColumnIndex == 3)
                {
                    m_DataGridView_ProcessValues_Out.EditMode = DataGridViewEditMode.EditOnEnter;
                }
                else
                {
                    m_DataGridView_ProcessValues_Out.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                }
            }
            else
            {
                m_DataGridView_ProcessValues_Out.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            }

            Update_ProcessValues_Out_Procedures();
        }

        private void m_DataGridView_ProcessValues_Out_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Forwards key presses to the KeyUp filter with a null event argument, which it does
            // not use.
            m_DataGridView_ProcessValues_Out_KeyUp(sender, null);
        }

        private void m_DataGridView_ProcessValues_Out_KeyUp(object sender, KeyEventArgs e)
        {
            if (m_DataGridView_ProcessValues_Out.CurrentCell == null)
            {
                return;
            }

            if (m_DataGridView_ProcessValues_Out.EditingControl == null)
            {
                return;
            }

            // The column index decides below whether the name filter runs.
            int iColumnIndex = m_DataGridView_ProcessValues_Out.CurrentCell.ColumnIndex;
            if (m_DataGridView_ProcessValues_Out.EditingControl.Text == null)
            {
                m_DataGridView_Equipment.EditingControl.Text = "";
            }

            TextBox tb = m_DataGridView_ProcessValues_Out.EditingControl as TextBox;
            int iCursorPosition = -1;
            if (tb != null)
            {
                iCursorPosition = tb.SelectionStart;
            }

            // Strips non-word characters from an output name while it is typed. For example,
            // "out-1" becomes "out1".
            if (iColumnIndex == 2)
            {
                Regex oReg = new Regex("[^\\w\\d_]");

                m_DataGridView_ProcessValues_Out.EditingControl.Text = oReg.Replace(m_DataGridView_ProcessValues_Out.EditingControl.Text, "");
            }

            // Restores the caret to its position before stripping, or moves it to the end when no
            // TextBox was found.
            if (tb != null)
            {
                if (iCursorPosition < 0)
                {
                    tb.SelectionStart = tb.Text.Length;
                }
                else
                {
                    tb.SelectionStart = iCursorPosition;
                }
            }
        }

        /// <summary>
        /// Detaching before attaching keeps a single KeyPress and KeyUp handler on the reused text
        /// editing control.
        /// </summary>
        private void m_DataGridView_ProcessValues_Out_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            var textBox = e.Control as DataGridViewTextBoxEditingControl;
            if (textBox != null)
            {
                textBox.KeyPress -= new KeyPressEventHandler(m_DataGridView_ProcessValues_Out_KeyPress);
                textBox.KeyPress += new KeyPressEventHandler(m_DataGridView_ProcessValues_Out_KeyPress);

                textBox.KeyUp -= new KeyEventHandler(m_DataGridView_ProcessValues_Out_KeyUp);
                textBox.KeyUp += new KeyEventHandler(m_DataGridView_ProcessValues_Out_KeyUp);
            }
            else
            {
                var cb = e.Control as DataGridViewComboBoxEditingControl;
            }
        }

        private void m_DataGridView_ProcessValues_Out_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits selection, name and type edits in the output grid as soon as the cell turns
            // dirty, so validation runs immediately.
            if (m_DataGridView_ProcessValues_Out.CurrentCell.ColumnIndex == 1)
            {
                m_DataGridView_ProcessValues_Out.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            else if (m_DataGridView_ProcessValues_Out.CurrentCell.ColumnIndex == 2)
            {
                m_DataGridView_ProcessValues_Out.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            else if (m_DataGridView_ProcessValues_Out.CurrentCell.ColumnIndex == 3)
            {
                m_DataGridView_ProcessValues_Out.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Writes the ticked procedure IDs, ';'-joined, into column 4 of the ticked output row.
        /// </summary>
        private void m_DataGridView_ProcessValues_Out_Procedures_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Returns early when the output grid has no current row. The write-back target is the
            // first ticked output row.
            if (m_DataGridView_ProcessValues_Out.CurrentRow == null)
            {
                return;
            }

            // The scan stops at the first ticked output row because of the i < 0 term.
            int i = -1;
            for (int r = 0; r < m_DataGridView_ProcessValues_Out.RowCount && i < 0; r++)
            {
                if (m_DataGridView_ProcessValues_Out[1, r].Value.ToString().ToLower() == "true")
                {
                    i = r;
                }
            }
            if (i < 0)
            {
                return;
            }

            if (m_DataGridView_ProcessValues_Out_Procedures.Rows == null)
            {
                return;
            }

            // An empty side grid leaves column 4 of the ticked output row unchanged.
            if (m_DataGridView_ProcessValues_Out_Procedures.Rows.Count == 0)
            {
                return;
            }

            string sPrIDs = "";
            for (int j = 0; j < m_DataGridView_ProcessValues_Out_Procedures.Rows.Count; j++)
            {
                // Reads the raw ID from column 2 and the tick from column 0. With procedures 1 and
                // 3 ticked, sPrIDs ends as "1;3".
                string sProcedureID = m_DataGridView_ProcessValues_Out_Procedures.Rows[j].Cells[2].Value.ToString();
                if (m_DataGridView_ProcessValues_Out_Procedures.Rows[j].Cells[0].Value.ToString().ToLower() == "true")
                {
                    if (sPrIDs != "")
                    {
                        sPrIDs += ";";
                    }
                    sPrIDs += sProcedureID;
                }
            }

            m_DataGridView_ProcessValues_Out.Rows[i].Cells[4].Value = sPrIDs;
        }

        private void m_DataGridView_ProcessValues_Out_Procedures_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits checkbox toggles in column 0 right away, so each click rewrites column 4.
            if (m_DataGridView_ProcessValues_Out_Procedures.CurrentCell.ColumnIndex == 0)
            {
                m_DataGridView_ProcessValues_Out_Procedures.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }


        /// <summary>
        /// Adds a config-parameter row "-1", "false" and four "" cells, with the parameter type
        /// drop-down in column 3. It appends a matching empty initialization dictionary at the same
        /// index as the new row.
        /// </summary>
        private void m_Button_ConfigParameters_Add_Click(object sender, EventArgs e)
        {
            m_DataGridView_ConfigParameters.Rows.Add(FilledRow(m_DataGridView_ConfigParameters, "-1", "false", "", "", "", ""));
            DataGridViewCell td = m_DataGridView_ConfigParameters.Rows[m_DataGridView_ConfigParameters.Rows.Count - 1].Cells[3];

            DataGridViewComboBoxCell cb = (DataGridViewComboBoxCell)td;
            if (cb != null)
            {
                cb.Items.AddRange(m_aTypes_Parameters);
            }

            // The dictionary ignores case under the invariant culture, so "Max" and "max" are one
            // key.
            m_llConfigParameter_Initialization.Add(new LDictionary<String, String>(StringComparer.InvariantCultureIgnoreCase));

            m_DataGridView_ConfigParameters_CellValueChanged(null, null);
        }

        /// <summary>
        /// Removes each ticked row together with the dictionary at the same index, working from the
        /// bottom up. Both lists stay aligned, and earlier indices remain valid. With rows 0 and 2
        /// of 3 ticked, index 2 is removed from both, then index 0.
        /// </summary>
        private void m_Button_ConfigParameters_Delete_Click(object sender, EventArgs e)
        {
            for (int r = m_DataGridView_ConfigParameters.RowCount - 1; r >= 0; r--)
            {
                string sSelected = m_DataGridView_ConfigParameters[1, r].Value.ToString();
                if (m_DataGridView_ConfigParameters[1, r].Value.ToString().ToLower() == "true")
                {
                    m_DataGridView_ConfigParameters.Rows.RemoveAt(r);
                    m_llConfigParameter_Initialization.RemoveAt(r);
                }
            }

            // Revalidates after the deletions, as the add handler does.
            m_DataGridView_ConfigParameters_CellValueChanged(null, null);
        }

        /// <summary>
        /// Ticks every config-parameter row through column 1.
        /// </summary>
        private void m_Button_ConfigParameters_All_Click(object sender, EventArgs e)
        {
            for (int r = 0; r < m_DataGridView_ConfigParameters.RowCount; r++)
            {
                m_DataGridView_ConfigParameters[1, r].Value = "true";
            }
        }

        /// <summary>
        /// Unticks every config-parameter row.
        /// </summary>
        private void m_Button_ConfigParameters_None_Click(object sender, EventArgs e)
        {
            for (int r = 0; r < m_DataGridView_ConfigParameters.RowCount; r++)
            {
                m_DataGridView_ConfigParameters[1, r].Value = "false";
            }
        }

        private void m_Button_ConfigParameters_Reload_Click(object sender, EventArgs e)
        {
            // Hands the stored m_lOriginal_ConfigParameter list to SetlMTPConfigParameters.
            SetlMTPConfigParameters(m_lOriginal_ConfigParameter);
        }


        /// <summary>
        /// Rebuilds the initialization grid for the current config-parameter row, not for a ticked
        /// row. Names come from GetInitializationNames_Parameter applied to the row's column 3, and
        /// values come from that row's dictionary, or "" when a name has no entry.
        /// </summary>
        protected void Update_ConfigParameters_Initialization()
        {
            if (m_DataGridView_ConfigParameters_Initialization.Columns.Count == 0)
            {
                return;
            }

            // Rows are cleared and headers set before the early returns, so a missing current row
            // leaves an empty grid.
            m_DataGridView_ConfigParameters_Initialization.Rows.Clear();
            m_DataGridView_ConfigParameters_Initialization.Columns[0].HeaderText = "Names";
            m_DataGridView_ConfigParameters_Initialization.Columns[0].ToolTipText = "Values in initialization";
            m_DataGridView_ConfigParameters_Initialization.Columns[1].HeaderText = "Values";
            m_DataGridView_ConfigParameters_Initialization.Columns[1].ToolTipText = "Elements in initialization";

            if (m_DataGridView_ConfigParameters.CurrentRow == null)
            {
                return;
            }

            int iSelect = m_DataGridView_ConfigParameters.CurrentRow.Index;
            if (iSelect < 0)
            {
                return;
            }
            // Guards against a dictionary list shorter than the grid, which would make the indexer
            // below throw.
            if (m_llConfigParameter_Initialization.Count() <= iSelect)
            {
                return;
            }

            // The type in column 3 decides which names are listed for initialization.
            string sIn = m_DataGridView_ConfigParameters.Rows[iSelect].Cells[3].Value.ToString();
            List<string> aNames = GetInitializationNames_Parameter(sIn);
            LDictionary<string, string> aExisting = m_llConfigParameter_Initialization[iSelect];
            for (int i = 0; i < aNames.Count; i++)
            {
                string sName = aNames[i];
                string sValue = "";
                // The lookup ignores case because of the dictionary's comparer. If the dictionary
                // holds "max" -> "10", the name "Max" shows "10".
                if (aExisting.ContainsKey(sName))
                {
                    sValue = aExisting[sName];
                }

                m_DataGridView_ConfigParameters_Initialization.Rows.Add(FilledRow(m_DataGridView_ConfigParameters_Initialization, sName, sValue));
            }
        }
    }
}
