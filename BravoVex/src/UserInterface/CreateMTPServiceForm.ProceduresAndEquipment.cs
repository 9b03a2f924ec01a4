/*
 * Validates and keeps in sync the Procedures and Equipment tabs of the service-creation form.
 * Every row holds a "true"/"false" string tick in column 1. Edit events commit checkbox clicks at
 * once and strip disallowed characters while typing. Each change then reruns checks that set cell
 * error texts, the tab title and a per-tab error flag, and UpdateButton_Create combines those
 * flags. Procedure IDs in procedure column 5 are referenced by semicolon-separated lists in column
 * 4 of the equipment and both process-value grids: ChangeUsedProcedureIDs rewrites those lists,
 * and CheckUsedProcedureIDs flags references to IDs that no longer exist. A side grid shows and
 * edits the procedure list of the single ticked equipment row.
 */
namespace BravoVex.UserInterface
{
    public partial class CreateMTPServiceForm : System.Windows.Forms.Form
    {
        private void m_Button_Procedures_Delete_Click(object sender, System.EventArgs e)
        {
            // Collects the indices of ticked rows. Before its row goes, each deleted procedure's
            // ID is dropped from every equipment and process-value reference list by passing an
            // empty new ID to ChangeUsedProcedureIDs.
            System.Collections.Generic.List<int> li = new System.Collections.Generic.List<int>();
            // Walks from the last row upward, so the index list ends up in descending order.
            for (int liIndex = m_DataGridView_Procedures.RowCount - 1; liIndex >= 0; liIndex--)
            {
                // Expects column 1 of every row to hold a non-null value; the tick is compared as
                // text, so "True" and "true" both count.
                if ((m_DataGridView_Procedures[1, liIndex].Value.ToString().ToLower() == "true"))
                {
                    li.Add(liIndex);
                    string lsUsedId = m_DataGridView_Procedures[5, liIndex].Value.ToString();
                    ChangeUsedProcedureIDs(lsUsedId, "");
                }
            }
            // Indices are removed highest first, so removing one row never shifts the rows still
            // to be removed. For example, ticked rows 1 and 3 are stored as [3, 1]; removing 3
            // leaves row 1 where it was.
            for (int liIndex2 = 0; liIndex2 < li.Count; liIndex2++)
            {
                m_DataGridView_Procedures.Rows.RemoveAt(li[liIndex2]);
            }
            // Called with null arguments to rerun the whole procedure validation after rows are
            // gone; the handler never reads its arguments.
            m_DataGridView_Procedures_CellValueChanged(null, null);
            // Re-flags any remaining references to IDs that no longer exist in the procedure grid.
            CheckUsedProcedureIDs();
        }

        private void m_Button_Procedures_Reload_Click(object sender, System.EventArgs e)
        {
            // Hands the stored original procedure list back to SetlMTPProcedureDatas.
            SetlMTPProcedureDatas(m_lOriginal_Procedures);
        }

        /// <summary>
        /// Ticks every row. Column 1 holds strings, so "true" is written rather than a bool,
        /// matching the string comparisons used elsewhere.
        /// </summary>
        private void m_Button_Procedures_All_Click(object sender, System.EventArgs e)
        {
            for (int liIndex = 0; liIndex < m_DataGridView_Procedures.RowCount; liIndex++)
            {
                m_DataGridView_Procedures[1, liIndex].Value = "true";
            }
        }

        /// <summary>
        /// Clears every tick, again as the string "false".
        /// </summary>
        private void m_Button_Procedures_None_Click(object sender, System.EventArgs e)
        {
            for (int liIndex = 0; liIndex < m_DataGridView_Procedures.RowCount; liIndex++)
            {
                m_DataGridView_Procedures[1, liIndex].Value = "false";
            }
        }

        /// <summary>
        /// Pools one column from several grids into one case-insensitive map, so a value must be
        /// unique across all these tabs together, not just within its own grid. With checkName true
        /// the column is the name; otherwise it is each grid's TagName column. Every cell of a
        /// duplicated group is flagged, not just the later ones.
        /// </summary>
        protected bool CheckDataGridViewColumnForUniquity(bool checkName)
        {
            bool lbValid = true;
            // The comparer and the ToLower keys both fold case, so "Pump" and "pump" land in the
            // same group.
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.Windows.Forms.DataGridViewCell>> ldValue2Cells = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.Windows.Forms.DataGridViewCell>>(System.StringComparer.InvariantCultureIgnoreCase);
            if (checkName)
            {
                // With checkName true, column 2 of seven grids is pooled, so the same name on the
                // Equipment and Procedures tabs is reported as a duplicate.
                GetDataGridViewColumnForUniquity(m_DataGridView_ConfigParameters, 2, ref ldValue2Cells);
                GetDataGridViewColumnForUniquity(m_DataGridView_Equipment, 2, ref ldValue2Cells);
                GetDataGridViewColumnForUniquity(m_DataGridView_ProcedureParameters, 2, ref ldValue2Cells);
                GetDataGridViewColumnForUniquity(m_DataGridView_Procedures, 2, ref ldValue2Cells);
                GetDataGridViewColumnForUniquity(m_DataGridView_ProcessValues_In, 2, ref ldValue2Cells);
                GetDataGridViewColumnForUniquity(m_DataGridView_ProcessValues_Out, 2, ref ldValue2Cells);
                GetDataGridViewColumnForUniquity(m_DataGridView_ReportValues, 2, ref ldValue2Cells);
            }
            else
            {
                // Procedures uses column 3 for this pass, while the other three grids use column
                // 4; Equipment and the process-value grids take no part in it.
                GetDataGridViewColumnForUniquity(m_DataGridView_ConfigParameters, 4, ref ldValue2Cells);
                GetDataGridViewColumnForUniquity(m_DataGridView_ProcedureParameters, 4, ref ldValue2Cells);
                GetDataGridViewColumnForUniquity(m_DataGridView_Procedures, 3, ref ldValue2Cells);
                GetDataGridViewColumnForUniquity(m_DataGridView_ReportValues, 4, ref ldValue2Cells);
            }
            // Each group is a set of cells sharing one value. A group fails if it has more than
            // one cell or if its value is empty, so a single blank cell is flagged too. For
            // example, names "A", "a" and "" give two failing groups: both "A" cells and the blank
            // cell.
            foreach (System.Collections.Generic.List<System.Windows.Forms.DataGridViewCell> lcCells in ldValue2Cells.Values)
            {
                if ((lcCells.Count > 1) || (lcCells[0].Value.ToString() == ""))
                {
                    foreach (System.Windows.Forms.DataGridViewCell lcCell in lcCells)
                    {
                        lcCell.ErrorText = Properties.Resources.ErrorMTPServiceInvalidElement;
                    }
                    lbValid = false;
                }
                else
                {
                    // Cells of a passing group get their error text cleared. This can erase an
                    // error another check set on the same cell earlier, so any check that must
                    // survive has to run after this one.
                    foreach (System.Windows.Forms.DataGridViewCell lcCell in lcCells)
                    {
                        lcCell.ErrorText = "";
                    }
                }
            }
            return lbValid;
        }

        /// <summary>
        /// Adds each non-null cell of the given column to the map under its lowercased text. A null
        /// value is first replaced by an empty string in the grid itself, which lets the later
        /// ToString calls run and puts every blank cell in the "" group.
        /// </summary>
        protected void GetDataGridViewColumnForUniquity(System.Windows.Forms.DataGridView dataGridView, int column, ref System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.Windows.Forms.DataGridViewCell>> rdValue2Cells)
        {
            int liRowIndex = 0;
            for (liRowIndex = 0; liRowIndex < dataGridView.RowCount; liRowIndex++)
            {
                System.Windows.Forms.DataGridViewCell lcCell = dataGridView[column, liRowIndex];
                if (!(lcCell == null))
                {
                    if (lcCell.Value == null)
                    {
                        lcCell.Value = "";
                    }
                    string lsValue = lcCell.Value.ToString().ToLower();
                    if (!rdValue2Cells.ContainsKey(lsValue))
                    {
                        rdValue2Cells[lsValue] = new System.Collections.Generic.List<System.Windows.Forms.DataGridViewCell>();
                    }
                    rdValue2Cells[lsValue].Add(lcCell);
                }
            }
        }

        /// <summary>
        /// Same rule as the pooled overload, limited to one column of one grid. Duplicates and
        /// blanks are flagged, unique values have their error text cleared, and the result is false
        /// if any group failed.
        /// </summary>
        protected bool CheckDataGridViewColumnForUniquity(System.Windows.Forms.DataGridView dataGridView, int column)
        {
            bool lbValid = true;
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.Windows.Forms.DataGridViewCell>> ldValue2Cells = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.Windows.Forms.DataGridViewCell>>(System.StringComparer.InvariantCultureIgnoreCase);
            int liRowIndex = 0;
            for (liRowIndex = 0; liRowIndex < dataGridView.RowCount; liRowIndex++)
            {
                System.Windows.Forms.DataGridViewCell lcCell = dataGridView[column, liRowIndex];
                if (!(lcCell == null))
                {
                    if (lcCell.Value == null)
                    {
                        // Writes an empty string into a null cell so it joins the "" group and is
                        // flagged as blank.
                        lcCell.Value = "";
                    }
                    string lsValue = lcCell.Value.ToString().ToLower();
                    if (!ldValue2Cells.ContainsKey(lsValue))
                    {
                        ldValue2Cells[lsValue] = new System.Collections.Generic.List<System.Windows.Forms.DataGridViewCell>();
                    }
                    ldValue2Cells[lsValue].Add(lcCell);
                }
            }
            foreach (System.Collections.Generic.List<System.Windows.Forms.DataGridViewCell> lcCells in ldValue2Cells.Values)
            {
                if ((lcCells.Count > 1) || (lcCells[0].Value.ToString() == ""))
                {
                    foreach (System.Windows.Forms.DataGridViewCell lcCell in lcCells)
                    {
                        lcCell.ErrorText = Properties.Resources.ErrorMTPServiceInvalidElement;
                    }
                    lbValid = false;
                }
                else
                {
                    foreach (System.Windows.Forms.DataGridViewCell lcCell in lcCells)
                    {
                        lcCell.ErrorText = "";
                    }
                }
            }
            return lbValid;
        }

        /// <summary>
        /// Returns true as soon as one non-null cell in the column carries error text; cells with a
        /// null value are ignored even if flagged.
        /// </summary>
        protected bool CheckDataGridViewColumnForErrorText(System.Windows.Forms.DataGridView dataGridView, int column)
        {
            for (int liRowIndex = 0; liRowIndex < dataGridView.RowCount; liRowIndex++)
            {
                System.Windows.Forms.DataGridViewCell lcCell = dataGridView[column, liRowIndex];
                if ((!(lcCell == null) && (!(lcCell.Value == null) && !(lcCell.ErrorText == ""))))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reruns after any procedure edit, and is also called with null arguments from other
        /// handlers.
        /// </summary>
        private void m_DataGridView_Procedures_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Rename propagation: m_CurrentProcedureId holds the ID the current row had when focus
            // entered it. If the row's ID now differs, every reference list is rewritten. For
            // example, changing ID 2 to 5 turns an equipment list "1;2" into "1;5".
            if ((!(m_DataGridView_Procedures.CurrentCell == null)))
            {
                string lsId = m_DataGridView_Procedures[5, m_DataGridView_Procedures.CurrentCell.RowIndex].Value.ToString();
                if ((lsId != m_CurrentProcedureId))
                {
                    ChangeUsedProcedureIDs(m_CurrentProcedureId, lsId);
                }
            }
            int liRowIndex = 0;
            // Stops at the first ticked row; the loop index only equals RowCount when no row is
            // ticked, which disables Delete.
            for (liRowIndex = 0; liRowIndex < m_DataGridView_Procedures.RowCount; liRowIndex++)
            {
                if ((m_DataGridView_Procedures[1, liRowIndex].Value.ToString().ToLower() == "true"))
                {
                    break;
                }
            }
            m_Button_Procedures_Delete.Enabled = (liRowIndex < m_DataGridView_Procedures.RowCount);
            // Three uniqueness passes run in turn: names across all tabs, the second pooled
            // column, then procedure IDs within this grid. &= makes sure each pass runs and sets
            // its error texts even after an earlier one failed.
            m_Procedures_HasError = false;
            bool lbValid = true;
            lbValid &= CheckDataGridViewColumnForUniquity(true);
            lbValid &= CheckDataGridViewColumnForUniquity(false);
            lbValid &= CheckDataGridViewColumnForUniquity(m_DataGridView_Procedures, 5);
            // Runs after the uniqueness passes on purpose, since a passing uniqueness group clears
            // error text. A non-empty ID the helper turns into zero or less, such as "0", would
            // otherwise lose its error.
            for (liRowIndex = 0; liRowIndex < m_DataGridView_Procedures.RowCount; liRowIndex++)
            {
                System.Windows.Forms.DataGridViewCell lcCell = m_DataGridView_Procedures[5, liRowIndex];
                if ((!(lcCell == null) && !(lcCell.Value == null) && !(lcCell.Value.ToString() == "") && Helper.ObjectHelper.ConvertString2Int(lcCell.Value.ToString()) <= 0))
                {
                    lcCell.ErrorText = Properties.Resources.ErrorMTPServiceInvalieProcessID;
                    m_Procedures_HasError = true;
                }
            }
            m_Procedures_HasError |= !lbValid;
            // An empty procedure list is itself an error, so the service cannot be created without
            // at least one procedure.
            if ((m_DataGridView_Procedures.Rows.Count == 0))
            {
                m_Procedures_HasError = true;
            }
            // The tab title is the visible marker of errors on a tab that is not showing.
            if (m_Procedures_HasError)
            {
                m_TabControl.TabPages[(int)TabControl_Tabs_E.Procedures].Text = "!!! Procedures !!!";
            }
            else
            {
                m_TabControl.TabPages[(int)TabControl_Tabs_E.Procedures].Text = "Procedures";
            }
            // The Create button is refreshed before reference checks, which only touch error texts
            // on the other grids and not the flags.
            UpdateButton_Create();
            CheckUsedProcedureIDs();
        }

        /// <summary>
        /// Create is enabled only when all eight per-tab error flags are false; each flag is kept
        /// by its own tab's validation handler.
        /// </summary>
        protected void UpdateButton_Create()
        {
            m_Button_Create.Enabled = !m_General_HasError;
            m_Button_Create.Enabled &= !m_Procedures_HasError;
            m_Button_Create.Enabled &= !m_Equipment_HasError;
            m_Button_Create.Enabled &= !m_ProcessValues_In_HasError;
            m_Button_Create.Enabled &= !m_ProcessValues_Out_HasError;
            m_Button_Create.Enabled &= !m_ConfigParameters_HasError;
            m_Button_Create.Enabled &= !m_ProcedureParameter_HasError;
            m_Button_Create.Enabled &= !m_ReportValues_HasError;
        }

        /// <summary>
        /// Never sets Cancel, so every edit is accepted here and checking happens after the value
        /// changes.
        /// </summary>
        private void m_DataGridView_Procedures_CellValidating(object sender, System.Windows.Forms.DataGridViewCellValidatingEventArgs e)
        {
        }

        private void m_DataGridView_Procedures_CurrentCellDirtyStateChanged(object sender, System.EventArgs e)
        {
            // Commits a checkbox click straight away so CellValueChanged fires on the click, not
            // only when the cell loses focus. Other columns commit in the normal way.
            if ((m_DataGridView_Procedures.CurrentCell.ColumnIndex == 1))
            {
                m_DataGridView_Procedures.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Filters on both key press and key release, so a character is removed even while the key
        /// is held. The null event arguments are never read.
        /// </summary>
        private void m_DataGridView_Procedures_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            m_DataGridView_Procedures_KeyUp(sender, null);
        }

        private void m_DataGridView_Procedures_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Filtering only applies while a cell is being edited; with no editing control there
            // is no text to clean.
            if ((m_DataGridView_Procedures.CurrentCell == null))
            {
                return;
            }
            if ((m_DataGridView_Procedures.EditingControl == null))
            {
                return;
            }
            // Uses the column that has focus to choose which character filter applies.
            int liColumnIndex = m_DataGridView_Procedures.CurrentCell.ColumnIndex;
            if ((m_DataGridView_Procedures.EditingControl.Text == null))
            {
                m_DataGridView_Procedures.EditingControl.Text = "";
            }
            // The caret position is saved because assigning Text moves the caret, which would
            // otherwise jump while typing.
            System.Windows.Forms.TextBox lTextbox = ((System.Windows.Forms.TextBox)(m_DataGridView_Procedures.EditingControl));
            int liSelectionStart = -1;
            if ((!(lTextbox == null)))
            {
                liSelectionStart = lTextbox.SelectionStart;
            }
            // Name column: only word characters (letters, digits and underscore) are kept, so
            // "Tank-1 A" becomes "Tank1A".
            if ((liColumnIndex == 2))
            {
                System.Text.RegularExpressions.Regex lRegex = new System.Text.RegularExpressions.Regex("[^\\w\\d_]");
                m_DataGridView_Procedures.EditingControl.Text = lRegex.Replace(m_DataGridView_Procedures.EditingControl.Text, "");
            }
            // ID column: only digits are kept, so "1a2" becomes "12". A value such as "0" can
            // still be typed and is caught by the positive-ID check.
            if ((liColumnIndex == 5))
            {
                System.Text.RegularExpressions.Regex lRegex = new System.Text.RegularExpressions.Regex("[^\\d]");
                m_DataGridView_Procedures.EditingControl.Text = lRegex.Replace(m_DataGridView_Procedures.EditingControl.Text, "");
            }
            // Puts the caret back where it was before the text was replaced.
            if ((!(lTextbox == null)))
            {
                if ((liSelectionStart < 0))
                {
                    lTextbox.SelectionStart = lTextbox.Text.Length;
                }
                else
                {
                    lTextbox.SelectionStart = liSelectionStart;
                }
            }
        }

        /// <summary>
        /// The grid reuses its editing text box across cells, so each handler is removed before
        /// being added again; otherwise every cell edit would attach one more copy and filter the
        /// text repeatedly.
        /// </summary>
        private void m_DataGridView_Procedures_EditingControlShowing(object sender, System.Windows.Forms.DataGridViewEditingControlShowingEventArgs e)
        {
            System.Windows.Forms.DataGridViewTextBoxEditingControl lTextbox = e.Control as System.Windows.Forms.DataGridViewTextBoxEditingControl;
            if ((!(lTextbox == null)))
            {
                lTextbox.KeyPress -= m_DataGridView_Procedures_KeyPress;
                lTextbox.KeyPress += m_DataGridView_Procedures_KeyPress;
                lTextbox.KeyUp -= m_DataGridView_Procedures_KeyUp;
                lTextbox.KeyUp += m_DataGridView_Procedures_KeyUp;
            }
        }

        /// <summary>
        /// Rebuilds the side grid from scratch. It stays empty, with a plain header, unless exactly
        /// one equipment row is ticked and at least one procedure exists.
        /// </summary>
        protected void Update_Equipment_Procedures()
        {
            // With no columns defined yet the grid cannot be filled, so nothing is done.
            if ((m_DataGridView_Equipment_Procedures.Columns.Count == 0))
            {
                return;
            }
            m_DataGridView_Equipment_Procedures.Rows.Clear();
            m_DataGridView_Equipment_Procedures.Columns[1].HeaderText = "Procedures: ";
            m_DataGridView_Equipment_Procedures.Columns[1].ToolTipText = "Associated Procedures for Equipment: ";
            int liSelectedEquipment = -1;
            for (int liRowIndex = 0; liRowIndex < m_DataGridView_Equipment.RowCount; liRowIndex++)
            {
                // Scans all ticks; a second ticked row returns at once, since one side grid cannot
                // show two equipment lists.
                if ((m_DataGridView_Equipment[1, liRowIndex].Value.ToString().ToLower() == "true"))
                {
                    if ((liSelectedEquipment < 0))
                    {
                        liSelectedEquipment = liRowIndex;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            if ((liSelectedEquipment < 0))
            {
                return;
            }
            if ((m_DataGridView_Procedures.Rows.Count == 0))
            {
                return;
            }
            // The ticked equipment's column 4 list, split on semicolons, decides which procedure
            // rows start ticked.
            string[] lsSelectedProceduresIDs = m_DataGridView_Equipment.Rows[liSelectedEquipment].Cells[4].Value.ToString().Split(';');
            // One side-grid row per procedure, in procedure grid order. Each row has the tick, a
            // display text of name and ID, and the bare ID. For example, equipment list "1;3" and
            // a procedure named Fill with ID 3 gives ["true", "Fill (3)", "3"].
            for (int liRowIndex = 0; liRowIndex < m_DataGridView_Procedures.Rows.Count; liRowIndex++)
            {
                string lsProcedureID = m_DataGridView_Procedures.Rows[liRowIndex].Cells[5].Value.ToString();
                string lsProcedureDisplay = string.Format("{0} ({1})", m_DataGridView_Procedures.Rows[liRowIndex].Cells[2].Value, lsProcedureID);
                string lsChecked = "false";
                if (System.Linq.Enumerable.Contains(lsSelectedProceduresIDs, lsProcedureID))
                {
                    lsChecked = "true";
                }
                string[] arr = {
                    lsChecked,
                    lsProcedureDisplay,
                    lsProcedureID
                };
                m_DataGridView_Equipment_Procedures.Rows.Add(FilledRow(m_DataGridView_Equipment_Procedures, arr));
            }
            // The header then names the equipment the list belongs to, using its column 2 value.
            string lsEquipmentID = m_DataGridView_Equipment.Rows[liSelectedEquipment].Cells[2].Value.ToString();
            m_DataGridView_Equipment_Procedures.Columns[1].HeaderText = ("Procedures: " + lsEquipmentID);
            m_DataGridView_Equipment_Procedures.Columns[1].ToolTipText = ("Associated Procedures for Equipment: " + lsEquipmentID);
        }

        /// <summary>
        /// Reruns after any equipment edit, and is also called with null arguments after rows are
        /// added or removed.
        /// </summary>
        private void m_DataGridView_Equipment_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            int liRowIndex = 0;
            for (liRowIndex = 0; liRowIndex < m_DataGridView_Equipment.RowCount; liRowIndex++)
            {
                if ((m_DataGridView_Equipment[1, liRowIndex].Value.ToString().ToLower() == "true"))
                {
                    break;
                }
            }
            // Delete is enabled only when at least one row is ticked, the same rule as on the
            // Procedures tab.
            m_Button_Equipment_Delete.Enabled = (liRowIndex < m_DataGridView_Equipment.RowCount);
            m_Equipment_HasError = false;
            bool lbValid = true;
            // Only the pooled name check runs here, since Equipment takes part only in the name
            // pass.
            lbValid &= CheckDataGridViewColumnForUniquity(true);
            // Every row must have a type chosen in column 3; a blank type is flagged and its error
            // cleared once one is set.
            for (liRowIndex = 0; liRowIndex < m_DataGridView_Equipment.RowCount; liRowIndex++)
            {
                System.Windows.Forms.DataGridViewCell lcCell = m_DataGridView_Equipment[3, liRowIndex];
                if ((!(lcCell == null) && !(lcCell.Value == null)))
                {
                    if ((lcCell.Value.ToString() == ""))
                    {
                        lcCell.ErrorText = Properties.Resources.ErrorMTPMissingType;
                        m_Equipment_HasError = true;
                    }
                    else
                    {
                        lcCell.ErrorText = "";
                    }
                }
            }
            // Column 4 errors are not computed here but read as left by CheckUsedProcedureIDs and
            // the side-grid handler, so those must run first for this flag to be current.
            for (liRowIndex = 0; liRowIndex < m_DataGridView_Equipment.RowCount; liRowIndex++)
            {
                System.Windows.Forms.DataGridViewCell lcCell = m_DataGridView_Equipment[4, liRowIndex];
                if ((!(lcCell == null) && (!(lcCell.Value == null) && !(lcCell.ErrorText == ""))))
                {
                    m_Equipment_HasError = true;
                    break;
                }
            }
            m_Equipment_HasError |= !lbValid;
            if (m_Equipment_HasError)
            {
                m_TabControl.TabPages[(int)TabControl_Tabs_E.Equipment].Text = "!!! Equipment !!!";
            }
            else
            {
                m_TabControl.TabPages[(int)TabControl_Tabs_E.Equipment].Text = "Equipment";
            }
            UpdateButton_Create();
            // Refreshes the side grid, since ticks or the selected row may have changed.
            Update_Equipment_Procedures();
        }

        /// <summary>
        /// Equipment counterpart of the procedure key handlers; only the name column is filtered
        /// here.
        /// </summary>
        private void m_DataGridView_Equipment_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            m_DataGridView_Equipment_KeyUp(sender, null);
        }

        private void m_DataGridView_Equipment_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if ((m_DataGridView_Equipment.CurrentCell == null))
            {
                return;
            }
            if ((m_DataGridView_Equipment.EditingControl == null))
            {
                return;
            }
            int liColumnIndex = m_DataGridView_Equipment.CurrentCell.ColumnIndex;
            if ((m_DataGridView_Equipment.EditingControl.Text == null))
            {
                m_DataGridView_Equipment.EditingControl.Text = "";
            }
            System.Windows.Forms.TextBox lTextbox = ((System.Windows.Forms.TextBox)(m_DataGridView_Equipment.EditingControl));
            int liSelectionStart = -1;
            if ((!(lTextbox == null)))
            {
                liSelectionStart = lTextbox.SelectionStart;
            }
            // Keeps only word characters in the name, as on the Procedures tab.
            if ((liColumnIndex == 2))
            {
                System.Text.RegularExpressions.Regex lRegex = new System.Text.RegularExpressions.Regex("[^\\w\\d_]");
                m_DataGridView_Equipment.EditingControl.Text = lRegex.Replace(m_DataGridView_Equipment.EditingControl.Text, "");
            }
            if ((!(lTextbox == null)))
            {
                if ((liSelectionStart < 0))
                {
                    lTextbox.SelectionStart = lTextbox.Text.Length;
                }
                else
                {
                    lTextbox.SelectionStart = liSelectionStart;
                }
            }
        }

        private void m_DataGridView_Equipment_EditingControlShowing(object sender, System.Windows.Forms.DataGridViewEditingControlShowingEventArgs e)
        {
            System.Windows.Forms.DataGridViewTextBoxEditingControl lTextbox = e.Control as System.Windows.Forms.DataGridViewTextBoxEditingControl;
            if ((!(lTextbox == null)))
            {
                lTextbox.KeyPress -= m_DataGridView_Equipment_KeyPress;
                lTextbox.KeyPress += m_DataGridView_Equipment_KeyPress;
                lTextbox.KeyUp -= m_DataGridView_Equipment_KeyUp;
                lTextbox.KeyUp += m_DataGridView_Equipment_KeyUp;
            }
        }

        /// <summary>
        /// Checkbox, name and type edits are committed at once, so CellValueChanged reruns the
        /// equipment checks without waiting for the cell to lose focus. The type combo box in
        /// particular reports its choice straight away.
        /// </summary>
        private void m_DataGridView_Equipment_CurrentCellDirtyStateChanged(object sender, System.EventArgs e)
        {
            if ((m_DataGridView_Equipment.CurrentCell.ColumnIndex == 1))
            {
                m_DataGridView_Equipment.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
            }
            else
            {
                if ((m_DataGridView_Equipment.CurrentCell.ColumnIndex == 2))
                {
                    m_DataGridView_Equipment.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
                }
                else
                {
                    if ((m_DataGridView_Equipment.CurrentCell.ColumnIndex == 3))
                    {
                        m_DataGridView_Equipment.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the side grid's ticks back into column 4 of the first ticked equipment row.
        /// </summary>
        private void m_DataGridView_Equipment_Procedures_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Nothing is written back unless an equipment row has focus, a row is ticked and the
            // side grid has rows.
            if ((m_DataGridView_Equipment.CurrentRow == null))
            {
                return;
            }
            int liCurrentRow = -1;
            for (int liRowIndex = 0; liRowIndex < m_DataGridView_Equipment.RowCount && liCurrentRow < 0; liRowIndex++)
            {
                if ((m_DataGridView_Equipment[1, liRowIndex].Value.ToString().ToLower() == "true"))
                {
                    liCurrentRow = liRowIndex;
                }
            }
            if ((liCurrentRow < 0))
            {
                return;
            }
            if ((m_DataGridView_Equipment_Procedures.Rows == null))
            {
                return;
            }
            if ((m_DataGridView_Equipment_Procedures.Rows.Count == 0))
            {
                return;
            }
            // Rebuilds the ticked equipment's list from the ticked rows, in procedure grid order.
            // For example, ticking IDs 1 and 3 gives "1;3".
            string newProcedureIDs = "";
            for (int liRow = 0; liRow < m_DataGridView_Equipment_Procedures.Rows.Count; liRow++)
            {
                string newProcedureID = m_DataGridView_Equipment_Procedures.Rows[liRow].Cells[2].Value.ToString();
                if ((m_DataGridView_Equipment_Procedures.Rows[liRow].Cells[0].Value.ToString().ToLower() == "true"))
                {
                    if ((newProcedureIDs != ""))
                    {
                        newProcedureIDs += ";";
                    }
                    newProcedureIDs += newProcedureID;
                }
            }
            // An empty result is flagged on the equipment cell as having no procedure assigned,
            // and the empty string is still stored.
            System.Windows.Forms.DataGridViewCell lcCell = m_DataGridView_Equipment.Rows[liCurrentRow].Cells[4];
            if ((newProcedureIDs == ""))
            {
                lcCell.ErrorText = Properties.Resources.ErrorMTPServiceNoProdecureAssigned;
            }
            else
            {
                lcCell.ErrorText = "";
            }
            lcCell.Value = newProcedureIDs;
        }

        private void m_DataGridView_Equipment_Procedures_CurrentCellDirtyStateChanged(object sender, System.EventArgs e)
        {
            // Commits side-grid ticks at once so each click updates the equipment's list
            // immediately.
            if ((m_DataGridView_Equipment_Procedures.CurrentCell.ColumnIndex == 0))
            {
                m_DataGridView_Equipment_Procedures.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Builds the new row's reference list from every current procedure ID. For example,
        /// procedures with IDs 1, 2 and 4 give "1;2;4".
        /// </summary>
        private void m_Button_Equipment_Add_Click(object sender, System.EventArgs e)
        {
            string lsUsed = "";
            if ((m_DataGridView_Procedures.Rows.Count > 0))
            {
                for (int liProcedure = 0; liProcedure < m_DataGridView_Procedures.Rows.Count; liProcedure++)
                {
                    string lsUsedID = m_DataGridView_Procedures.Rows[liProcedure].Cells[5].Value.ToString();
                    if ((lsUsed != ""))
                    {
                        lsUsed += ";";
                    }
                    lsUsed += lsUsedID;
                }
            }
            // Column values of the new row: "-1", unticked, empty name, empty type, and the full
            // procedure list.
            string[] arr = {
                "-1",
                "false",
                "",
                "",
                lsUsed
            };
            m_DataGridView_Equipment.Rows.Add(FilledRow(m_DataGridView_Equipment, arr));
            System.Windows.Forms.DataGridViewCell cell = m_DataGridView_Equipment.Rows[(m_DataGridView_Equipment.Rows.Count - 1)].Cells[3];
            // The type cell is filled with the allowed equipment types from m_aTypes_Equipment.
            System.Windows.Forms.DataGridViewComboBoxCell ldgvcbTemp = ((System.Windows.Forms.DataGridViewComboBoxCell)(cell));
            if ((ldgvcbTemp != null))
            {
                ldgvcbTemp.Items.AddRange(m_aTypes_Equipment);
            }
            // Column 4 is shaded light gray, since its value is edited through the side grid.
            cell = m_DataGridView_Equipment.Rows[(m_DataGridView_Equipment.Rows.Count - 1)].Cells[4];
            if ((cell != null))
            {
                cell.Style.BackColor = System.Drawing.Color.LightGray;
            }
            // Revalidation flags the blank name and the missing type of the new row at once.
            m_DataGridView_Equipment_CellValueChanged(null, null);
        }

        /// <summary>
        /// Removes ticked rows in descending index order, for the same reason as procedure
        /// deletion. Procedure references are not changed, because the lists live on the equipment
        /// rows themselves.
        /// </summary>
        private void m_Button_Equipment_Delete_Click(object sender, System.EventArgs e)
        {
            System.Collections.Generic.List<int> li = new System.Collections.Generic.List<int>();
            for (int liIndex = m_DataGridView_Equipment.RowCount - 1; liIndex >= 0; liIndex--)
            {
                if ((m_DataGridView_Equipment[1, liIndex].Value.ToString().ToLower() == "true"))
                {
                    li.Add(liIndex);
                }
            }
            for (int liIndex2 = 0; liIndex2 < li.Count; liIndex2++)
            {
                m_DataGridView_Equipment.Rows.RemoveAt(li[liIndex2]);
            }
            m_DataGridView_Equipment_CellValueChanged(null, null);
        }

        /// <summary>
        /// Sets every tick in column 1 as the string "true".
        /// </summary>
        private void m_Button_Equipment_All_Click(object sender, System.EventArgs e)
        {
            for (int liIndex = 0; liIndex < m_DataGridView_Equipment.RowCount; liIndex++)
            {
                m_DataGridView_Equipment[1, liIndex].Value = "true";
            }
        }

        /// <summary>
        /// Clears every tick as the string "false"; also used when the equipment grid loses its
        /// current cell.
        /// </summary>
        private void m_Button_Equipment_None_Click(object sender, System.EventArgs e)
        {
            for (int liIndex = 0; liIndex < m_DataGridView_Equipment.RowCount; liIndex++)
            {
                m_DataGridView_Equipment[1, liIndex].Value = "false";
            }
        }

        /// <summary>
        /// Hands the stored original equipment list back to SetlMTPEquipments.
        /// </summary>
        private void m_Button_Equipment_Reload_Click(object sender, System.EventArgs e)
        {
            SetlMTPEquipments(m_lOriginal_Equipment);
        }

        /// <summary>
        /// Focus and ticks are tied together: clicking any column other than the checkbox ticks
        /// that row alone, so the side grid always follows the clicked row. Clicking the checkbox
        /// column leaves the ticks to the user.
        /// </summary>
        private void m_DataGridView_Equipment_CurrentCellChanged(object sender, System.EventArgs e)
        {
            if ((m_DataGridView_Equipment.CurrentCell == null))
            {
                m_Button_Equipment_None_Click(null, null);
            }
            else if ((!(m_DataGridView_Equipment.CurrentCell.ColumnIndex == 1)))
            {
                for (int liRow = 0; liRow < m_DataGridView_Equipment.RowCount; liRow++)
                {
                    if ((liRow == m_DataGridView_Equipment.CurrentCell.RowIndex))
                    {
                        m_DataGridView_Equipment[1, liRow].Value = "true";
                    }
                    else
                    {
                        m_DataGridView_Equipment[1, liRow].Value = "false";
                    }
                }
            }
            // Type cells open for editing on entry so the drop-down needs one click; other cells
            // wait for a key or F2.
            if (((m_DataGridView_Equipment.CurrentCell != null) && (m_DataGridView_Equipment.CurrentCell.ColumnIndex == 3)))
            {
                m_DataGridView_Equipment.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            }
            else
            {
                m_DataGridView_Equipment.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystrokeOrF2;
            }
            Update_Equipment_Procedures();
        }

        /// <summary>
        /// Flags every reference to a procedure ID that is not in the procedure grid. Matching is
        /// exact and case-sensitive.
        /// </summary>
        protected void CheckUsedProcedureIDs()
        {
            System.Collections.Generic.List<string> usedIds = new System.Collections.Generic.List<string>();
            if ((m_DataGridView_Procedures.Rows.Count > 0))
            {
                for (int liProcedure = 0; liProcedure < m_DataGridView_Procedures.Rows.Count; liProcedure++)
                {
                    string lsUsedID = m_DataGridView_Procedures.Rows[liProcedure].Cells[5].Value.ToString();
                    usedIds.Add(lsUsedID);
                }
            }
            // An equipment list is split even when empty, giving one empty entry, so an equipment
            // with no procedures is flagged unless some procedure has an empty ID. For example,
            // with procedure IDs 1 and 2, "1;3" is flagged and "1;2" is not.
            for (int liEquipments = (m_DataGridView_Equipment.RowCount - 1); (liEquipments >= 0); liEquipments--)
            {
                // Error text is cleared first, so a row whose references are all valid loses an
                // earlier flag.
                m_DataGridView_Equipment.Rows[liEquipments].Cells[4].ErrorText = "";
                string[] usedIds2 = m_DataGridView_Equipment.Rows[liEquipments].Cells[4].Value.ToString().Split(';');
                foreach (string lsUsedID in usedIds2)
                {
                    if ((!usedIds.Contains(lsUsedID)))
                    {
                        m_DataGridView_Equipment.Rows[liEquipments].Cells[4].ErrorText = Properties.Resources.ErrorMTPServiceUndefinedProcedureID;
                        break;
                    }
                }
            }
            // Process-value rows with an empty list are skipped, so an input or output with no
            // procedures is allowed.
            for (int liIORow = (m_DataGridView_ProcessValues_In.RowCount - 1); (liIORow >= 0); liIORow--)
            {
                m_DataGridView_ProcessValues_In.Rows[liIORow].Cells[4].ErrorText = "";
                string lsProcedures = m_DataGridView_ProcessValues_In.Rows[liIORow].Cells[4].Value.ToString();
                if (!string.IsNullOrEmpty(lsProcedures))
                {
                    string[] lsProceduresArr = lsProcedures.Split(';');
                    foreach (string lsUsedID in lsProceduresArr)
                    {
                        if ((!usedIds.Contains(lsUsedID)))
                        {
                            m_DataGridView_ProcessValues_In.Rows[liIORow].Cells[4].ErrorText = Properties.Resources.ErrorMTPServiceUndefinedProcedureID;
                            break;
                        }
                    }
                }
            }
            for (int liIORow = (m_DataGridView_ProcessValues_Out.RowCount - 1); (liIORow >= 0); liIORow--)
            {
                m_DataGridView_ProcessValues_Out.Rows[liIORow].Cells[4].ErrorText = "";
                string lsProcedures = m_DataGridView_ProcessValues_Out.Rows[liIORow].Cells[4].Value.ToString();
                if (!string.IsNullOrEmpty(lsProcedures))
                {
                    string[] lsProceduresArr = lsProcedures.Split(';');
                    foreach (string lsUsedID in lsProceduresArr)
                    {
                        if ((!usedIds.Contains(lsUsedID)))
                        {
                            m_DataGridView_ProcessValues_Out.Rows[liIORow].Cells[4].ErrorText = Properties.Resources.ErrorMTPServiceUndefinedProcedureID;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites every reference list, replacing oldId with newId, or dropping it when newId is
        /// empty. A separator is added only before an entry that will actually be written. For
        /// example, "2;3" with oldId "2" and newId "" gives "3", and "1;2;3" with newId "7" gives
        /// "1;7;3".
        /// </summary>
        protected void ChangeUsedProcedureIDs(string oldId, string newId)
        {
            for (int liEquipments = (m_DataGridView_Equipment.RowCount - 1); (liEquipments >= 0); liEquipments--)
            {
                m_DataGridView_Equipment.Rows[liEquipments].Cells[4].ErrorText = "";
                string[] usedProcedureIds = m_DataGridView_Equipment.Rows[liEquipments].Cells[4].Value.ToString().Split(';');
                string updatedIds = "";
                foreach (string usedProcedureId in usedProcedureIds)
                {
                    if ((updatedIds != "") && ((usedProcedureId != oldId) || (newId != "")))
                    {
                        updatedIds += ";";
                    }
                    if ((usedProcedureId == oldId))
                    {
                        if ((newId != ""))
                        {
                            updatedIds += newId;
                        }
                    }
                    else
                    {
                        updatedIds += usedProcedureId;
                    }
                }
                // The equipment cell is always rewritten, even when its list was empty.
                m_DataGridView_Equipment.Rows[liEquipments].Cells[4].Value = updatedIds;
            }
            for (int liIORow = (m_DataGridView_ProcessValues_In.RowCount - 1); (liIORow >= 0); liIORow--)
            {
                m_DataGridView_ProcessValues_In.Rows[liIORow].Cells[4].ErrorText = "";
                string lsProcedures = m_DataGridView_ProcessValues_In.Rows[liIORow].Cells[4].Value.ToString();
                // Process-value cells with an empty list are left unchanged.
                if (!string.IsNullOrEmpty(lsProcedures))
                {
                    string[] lsProceduresArr = lsProcedures.Split(';');
                    string lsProceduresUpdated = "";
                    foreach (string lsUsedID in lsProceduresArr)
                    {
                        if ((lsProceduresUpdated != "") && ((lsUsedID != oldId) || (newId != "")))
                        {
                            lsProceduresUpdated += ";";
                        }
                        if ((lsUsedID == oldId))
                        {
                            if ((newId != ""))
                            {
                                lsProceduresUpdated += newId;
                            }
                        }
                        else
                        {
                            lsProceduresUpdated += lsUsedID;
                        }
                    }
                    m_DataGridView_ProcessValues_In.Rows[liIORow].Cells[4].Value = lsProceduresUpdated;
                }
            }
            for (int liIORow = (m_DataGridView_ProcessValues_Out.RowCount - 1); (liIORow >= 0); liIORow--)
            {
                m_DataGridView_ProcessValues_Out.Rows[liIORow].Cells[4].ErrorText = "";
                string lsProcedures = m_DataGridView_ProcessValues_Out.Rows[liIORow].Cells[4].Value.ToString();
                if (!string.IsNullOrEmpty(lsProcedures))
                {
                    string[] lsProceduresArr = lsProcedures.Split(';');
                    string lsProceduresUpdated = "";
                    foreach (string lsUsedID in lsProceduresArr)
                    {
                        if ((lsProceduresUpdated != "") && ((lsUsedID != oldId) || (newId != "")))
                        {
                            lsProceduresUpdated += ";";
                        }
                        if ((lsUsedID == oldId))
                        {
                            if ((newId != ""))
                            {
                                lsProceduresUpdated += newId;
                            }
                        }
                        else
                        {
                            lsProceduresUpdated += lsUsedID;
                        }
                    }
                    m_DataGridView_ProcessValues_Out.Rows[liIORow].Cells[4].Value = lsProceduresUpdated;
                }
            }
        }

        /// <summary>
        /// Remembers the ID of the row gaining focus, so a later edit of that row's ID can be
        /// recognised as a rename in CellValueChanged.
        /// </summary>
        private void m_DataGridView_Procedures_CurrentCellChanged(object sender, System.EventArgs e)
        {
            if ((m_DataGridView_Procedures.CurrentCell == null))
            {
                m_CurrentProcedureId = "";
                // With no current cell, the remembered ID is cleared and all ticks removed.
                m_Button_Procedures_None_Click(null, null);
            }
            else if ((m_DataGridView_Procedures.CurrentCell.ColumnIndex == 1))
            {
                // A click on the checkbox column only records the ID and leaves the ticks alone.
                m_CurrentProcedureId = m_DataGridView_Procedures[5, m_DataGridView_Procedures.CurrentCell.RowIndex].Value.ToString();
            }
            else
            {
                m_CurrentProcedureId = m_DataGridView_Procedures[5, m_DataGridView_Procedures.CurrentCell.RowIndex].Value.ToString();
                // Any other column ticks the clicked row alone, as on the Equipment tab.
                for (int liRow = 0; liRow < m_DataGridView_Procedures.RowCount; liRow++)
                {
                    if ((liRow == m_DataGridView_Procedures.CurrentCell.RowIndex))
                    {
                        m_DataGridView_Procedures[1, liRow].Value = "true";
                    }
                    else
                    {
                        m_DataGridView_Procedures[1, liRow].Value = "false";
                    }
                }
            }
        }

        /// <summary>
        /// For any service type other than ServiceControl, makes sure procedure ID "1" appears in
        /// every reference list, keeping all other entries. For example, "" becomes "1", "2"
        /// becomes "2;1" and "1;2" is unchanged.
        /// </summary>
        public void UpdateReferencedProceduresToSimpleService()
        {
            if ((m_ComboBox_Type.SelectedIndex == (int)ServiceTypes_E.ServiceControl))
            {
                return;
            }
            // Error texts are cleared in each list, whether or not "1" had to be added.
            for (int liEquipments = (m_DataGridView_Equipment.RowCount - 1); (liEquipments >= 0); liEquipments--)
            {
                m_DataGridView_Equipment.Rows[liEquipments].Cells[4].ErrorText = "";
                string usedProcedureIds = m_DataGridView_Equipment.Rows[liEquipments].Cells[4].Value.ToString();
                if (!System.Linq.Enumerable.Contains(usedProcedureIds.Split(';'), "1"))
                {
                    if ((usedProcedureIds != ""))
                    {
                        usedProcedureIds += ";";
                    }
                    usedProcedureIds += "1";
                    m_DataGridView_Equipment.Rows[liEquipments].Cells[4].Value = usedProcedureIds;
                }
            }
            for (int liIORow = (m_DataGridView_ProcessValues_In.RowCount - 1); (liIORow >= 0); liIORow--)
            {
                m_DataGridView_ProcessValues_In.Rows[liIORow].Cells[4].ErrorText = "";
                string lsProcedures = m_DataGridView_ProcessValues_In.Rows[liIORow].Cells[4].Value.ToString();
                // Unlike the other process-value loops, empty lists are not skipped here: an input
                // with no procedures also gets "1".
                if (!System.Linq.Enumerable.Contains(lsProcedures.Split(';'), "1"))
                {
                    if ((lsProcedures != ""))
                    {
                        lsProcedures += ";";
                    }
                    lsProcedures += "1";
                    m_DataGridView_ProcessValues_In.Rows[liIORow].Cells[4].Value = lsProcedures;
                }
            }
            for (int liIORow = (m_DataGridView_ProcessValues_Out.RowCount - 1); (liIORow >= 0); liIORow--)
            {
                m_DataGridView_ProcessValues_Out.Rows[liIORow].Cells[4].ErrorText = "";
                string lsProcedures = m_DataGridView_ProcessValues_Out.Rows[liIORow].Cells[4].Value.ToString();
                if (!System.Linq.Enumerable.Contains(lsProcedures.Split(';'), "1"))
                {
                    if ((lsProcedures != ""))
                    {
                        lsProcedures += ";";
                    }
                    lsProcedures += "1";
                    m_DataGridView_ProcessValues_Out.Rows[liIORow].Cells[4].Value = lsProcedures;
                }
            }
        }
    }
}
