/*
 * Handles the reading-list and disc buttons on the sources list, and the owner-drawn lists of the
 * browse-by-category view. A reading list is renamed in place: SelectAndEditReadingList lays a
 * reused TextBox over the list row and sets editingReadingList and editSourcesEntryReadingList.
 * Enter or loss of focus then goes through SaveEditReadingList, and Escape goes through
 * CancelEditReadingList. The author, category, year and issue lists all draw striped rows, and
 * while a list is disabled its other rows are dimmed and its selected row gets a ">" mark. Picking
 * a row in one of them refreshes the other three and the article results, unless the control is
 * not yet initialized or a reset is running. The article list draws each field into a column
 * rectangle looked up by name, so clicks and painting follow the same column layout.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using WellaVia.Core;

namespace WellaVia.Console
{
    public partial class BrowseSearchShelfControl : WellaVia.UI.ShelfControl
    {
        /// <summary>
        /// Starts an in-place rename of the reading list with the given ID by showing an edit box
        /// over its row in listBoxSources. The entry is looked up by ID in
        /// sourcesEntryReadingListList, and then the same object is located in the list box. If no
        /// entry has that ID, an info message is shown and no edit begins. The matching entry stays
        /// in editSourcesEntryReadingList until SaveEditReadingList or CancelEditReadingList clears
        /// it.
        /// </summary>
        void SelectAndEditReadingList(long readingListID)
        {
            // Cleared first so that, when no entry matches, the null check below sees null rather
            // than an entry left over from an earlier edit.
            editSourcesEntryReadingList = null;

            // Stops at the first match, so if two entries share an ID, only the earlier one is
            // edited.
            foreach (SourcesEntryReadingList sourcesEntryReadingList in sourcesEntryReadingListList)
            {
                if (sourcesEntryReadingList.ReadingListID == readingListID)
                {
                    editSourcesEntryReadingList = sourcesEntryReadingList;
                    break;
                }
            }

            if (editSourcesEntryReadingList == null)
            {
                MessageForm.Show(this, "WellaVia - Add Reading List",
                    "The reading list could not be found.", MessageFormIcon.Info, MessageFormButtons.OK);
                return;
            }

            // IndexOf looks for the same entry object in the list box items, so the box is placed
            // over the row that displays it.
            int index = listBoxSources.Items.IndexOf(editSourcesEntryReadingList);

            // If the row is not fully inside the visible client area, the list is scrolled so the
            // row becomes the top item. The rectangle is then read again, because scrolling moves
            // it.
            Rectangle re = listBoxSources.GetItemRectangle(index);
            if (!listBoxSources.ClientRectangle.Contains(re))
            {
                listBoxSources.TopIndex = index;
                re = listBoxSources.GetItemRectangle(index);
            }
            // Converts the row rectangle from list-box coordinates to this control's coordinates
            // through screen coordinates, because the edit box is a child of this control and not
            // of the list box.
            re = listBoxSources.RectangleToScreen(re);
            re = this.RectangleToClient(re);

            // The edit box is created once, on the first rename, and is hidden and reused after
            // that. This keeps the LostFocus and KeyDown handlers attached exactly once.
            if (textBoxEditReadingList == null)
            {
                textBoxEditReadingList = new TextBox();
                // Caps a typed name at 85 characters; text set from code can still be longer.
                textBoxEditReadingList.MaxLength = 85;
                textBoxEditReadingList.Font = listBoxSources.Font;
                textBoxEditReadingList.BorderStyle = BorderStyle.FixedSingle;
                textBoxEditReadingList.Visible = false;
                textBoxEditReadingList.LostFocus += new EventHandler(textBoxEditReadingList_LostFocus);
                textBoxEditReadingList.KeyDown += new KeyEventHandler(textBoxEditReadingList_KeyDown);
                this.Controls.Add(textBoxEditReadingList);
            }

            textBoxEditReadingList.Text = editSourcesEntryReadingList.Title;
            // Leaves 24 pixels at the left of the row and is one pixel narrower than the rest,
            // i.e. X = row X + 24 and width = row width - 23. Example: a row at X 0, width 200
            // gives a box at X 24, width 177. The box is centred vertically using
            // Utility.CenterMinZero of the box and row heights, plus one pixel.
            textBoxEditReadingList.Bounds = new Rectangle(re.X + 24,
                re.Y + Utility.CenterMinZero(textBoxEditReadingList.Height, re.Height) + 1, re.Width - 23, textBoxEditReadingList.Height);
            textBoxEditReadingList.Visible = true;
            textBoxEditReadingList.BringToFront();
            textBoxEditReadingList.Focus();
            
            // The flag is set only after the box has focus, so focus changes during setup do not
            // reach SaveEditReadingList with the flag already on. The list is then repainted at
            // once, while the mouse is captured by this control until the edit ends.
            editingReadingList = true;
            listBoxSources.Invalidate();
            listBoxSources.Update();
            this.Capture = true;
        }

        /// <summary>
        /// Moving focus anywhere else commits the rename. The same path also catches the LostFocus
        /// raised when Save or Cancel hides the box; by then the flag is off, so that call returns
        /// at once.
        /// </summary>
        private void textBoxEditReadingList_LostFocus(object sender, EventArgs e)
        {
            SaveEditReadingList();
        }

        /// <summary>
        /// Escape discards the typed text and Return commits it; all other keys reach the text box
        /// as usual.
        /// </summary>
        private void textBoxEditReadingList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                CancelEditReadingList();
                return;
            }

            if (e.KeyCode == Keys.Return)
            {
                SaveEditReadingList();
            }
        }

        /// <summary>
        /// Ends an edit without renaming. It does nothing when no edit is active.
        /// </summary>
        private void CancelEditReadingList()
        {
            if (editingReadingList)
            {
                this.Capture = false;
                // The flag is cleared before the box is hidden. Hiding the box can raise
                // LostFocus, and with the flag already false, that SaveEditReadingList call
                // returns without saving.
                editingReadingList = false;
                textBoxEditReadingList.Visible = false;
                editSourcesEntryReadingList = null;
                listBoxSources.Invalidate();
            }
        }

        /// <summary>
        /// Commits the rename and rebuilds the reading-list entries. Calls while no edit is active
        /// return at once, so Enter, the later focus loss and the box being hidden run the save
        /// only once.
        /// </summary>
        private void SaveEditReadingList()
        {
            if (!editingReadingList)
            {
                return;
            }
            // Turned off before anything below can move focus (hiding the box, the message box,
            // focusing the list), so that nested LostFocus calls stop at the first check.
            editingReadingList = false;
            if (editSourcesEntryReadingList == null)
            {
                return;
            }
            this.Capture = false;
            textBoxEditReadingList.Visible = false;
            // Surrounding spaces are dropped before the empty check and before saving, so "
            // Poetry  " is stored as "Poetry".
            string text = textBoxEditReadingList.Text.Trim();

            // Repaints the list immediately so the row no longer looks like it is being edited
            // before any message box appears.
            listBoxSources.Invalidate();
            listBoxSources.Update();

            // An empty or blank name ends the edit after this message, with no rename and no
            // return to editing.
            if (Utility.IsEmpty(text))
            {
                MessageForm.Show(this, "WellaVia - Edit Reading List",
                    "A reading list must have a name.", MessageFormIcon.Info, MessageFormButtons.OK);

                return;
            }

            // Renames the list in readingListManagerComponent by ID, then rebuilds the list
            // entries so the new title appears.
            readingListManagerComponent.RenameReadingList(editSourcesEntryReadingList.ReadingListID, text);
            UpdateReadingListSources();

            editSourcesEntryReadingList = null;
            // Focus goes back to the sources list once the box is hidden.
            listBoxSources.Focus();
        }

        /// <summary>
        /// Deletes the selected reading list after the user confirms. A selection that is not a
        /// reading list, or no selection at all, only shows a prompt.
        /// </summary>
        private void bitmapButtonWidgetDeleteReadingList_Click(object sender, EventArgs e)
        {
            SourcesEntryReadingList sourcesEntryReadingList = null;
            if (listBoxSources.SelectedIndex != -1)
            {
                sourcesEntryReadingList = listBoxSources.Items[listBoxSources.SelectedIndex] as SourcesEntryReadingList;
            }
            if (sourcesEntryReadingList == null)
            {
                MessageForm.Show(this, "WellaVia - Delete Reading List",
                    "Please select the reading list to delete.", MessageFormIcon.Info, MessageFormButtons.OK);
                return;
            }
            // Scrolls the selected row to the top when it is not fully visible, so the user can
            // see which list the confirmation is about.
            Rectangle re = listBoxSources.GetItemRectangle(listBoxSources.SelectedIndex);
            if (!listBoxSources.ClientRectangle.Contains(re))
            {
                listBoxSources.TopIndex = listBoxSources.SelectedIndex;
            }
            if (sourcesEntryReadingList != null)
            {
                if (MessageForm.Show(this, "WellaVia - Delete Reading List",
                    String.Format("Are you sure you would like to delete reading list '{0}'?", sourcesEntryReadingList.Title),
                    MessageFormIcon.Question, MessageFormButtons.OKAndCancel) == DialogResult.Cancel)
                {
                    return;
                }
                // Before the row is removed, the selection moves to the next row, or to the
                // previous row when the deleted row is last. Example: deleting row 4 of 5 selects
                // row 5, while deleting row 5 of 5 selects row 4. BeginUpdate and EndUpdate hold
                // back painting until the removal is done.
                listBoxSources.BeginUpdate();
                if (listBoxSources.SelectedIndex < listBoxSources.Items.Count - 1)
                {
                    listBoxSources.SelectedIndex = listBoxSources.SelectedIndex + 1;
                }
                else
                {
                    listBoxSources.SelectedIndex = listBoxSources.SelectedIndex - 1;
                }
                listBoxSources.Items.Remove(sourcesEntryReadingList);
                listBoxSources.EndUpdate();
                // The list-box item is removed before the stored list is deleted by ID. The
                // reading-list entries are then rebuilt.
                readingListManagerComponent.DeleteReadingList(sourcesEntryReadingList.ReadingListID);
            }
            UpdateReadingListSources();
        }

        /// <summary>
        /// Starts an in-place rename of the selected row, but only when that row is a reading list.
        /// </summary>
        private void bitmapButtonWidgetEditReadingList_Click(object sender, EventArgs e)
        {
            SourcesEntryReadingList sourcesEntryReadingList = null;
            if (listBoxSources.SelectedIndex != -1)
            {
                sourcesEntryReadingList = listBoxSources.Items[listBoxSources.SelectedIndex] as SourcesEntryReadingList;
            }
            if (sourcesEntryReadingList == null)
            {
                MessageForm.Show(this, "WellaVia - edit Reading List",
                    "Please select the reading list to edit.", MessageFormIcon.Info, MessageFormButtons.OK);
                return;
            }
            SelectAndEditReadingList(sourcesEntryReadingList.ReadingListID);
        }

        /// <summary>
        /// Ejects a loaded disc and removes its entry from the sources list. Nothing happens,
        /// without any message, when no ejector is available.
        /// </summary>
        private void bitmapButtonWidgetEjectDisc_Click(object sender, EventArgs e)
        {
            Collection<OurDriveInfo> ourDriveInfoCollection = RuntimeInformation.DVDManagerComponent.LoadedOurDriveInfoCollection;
            // Shows a message and stops when there is no drive collection or it is empty.
            if (ourDriveInfoCollection == null || ourDriveInfoCollection.Count == 0)
            {
                MessageForm.Show(this, "WellaVia - Eject Disc",
                 "There is not a loaded disc to eject.", MessageFormIcon.Info, MessageFormButtons.OK);
                return;
            }

            if (ejector == null)
            {
                return;
            }
            SourcesEntryDVD sourcesEntryDVD = null;
            // With exactly one loaded drive and one disc entry, that disc is ejected whatever is
            // selected. In every other case the selected row must be a disc entry.
            if (ourDriveInfoCollection.Count == 1 && sourcesEntryDVDList.Count == 1)
            {
                sourcesEntryDVD = sourcesEntryDVDList[0];
            }
            else
            {
                if (listBoxSources.SelectedIndex != -1)
                {
                    sourcesEntryDVD = listBoxSources.Items[listBoxSources.SelectedIndex] as SourcesEntryDVD;
                }
                if (sourcesEntryDVD == null)
                {
                    MessageForm.Show(this, "WellaVia - Eject",
                     "Please select the disc to eject.", MessageFormIcon.Info, MessageFormButtons.OK);
                    return;
                }
            }
            // If the disc entry is the selected row, selection first moves to row 0. The entry is
            // taken out of the list only when some row is selected; the eject below then runs by
            // the entry's name in every case.
            if (listBoxSources.SelectedIndex != -1)
            {
                if (listBoxSources.Items[listBoxSources.SelectedIndex] == sourcesEntryDVD)
                {
                    listBoxSources.SelectedIndex = 0;
                }
                listBoxSources.Items.Remove(sourcesEntryDVD);
            }
            ejector.Eject(sourcesEntryDVD.Name);
        }

        /// <summary>
        /// These buttons only set BrowseShelfMode; any switching of views follows from that
        /// property.
        /// </summary>
        private void bitmapButtonWidgetBrowseByCategory_Click(object sender, EventArgs e)
        {
            this.BrowseShelfMode = BrowseShelfMode.BrowseByCategory;
        }

        private void bitmapButtonWidgetBrowseByCover_Click(object sender, EventArgs e)
        {
            this.BrowseShelfMode = BrowseShelfMode.BrowseByCover;
        }

        private void bitmapButtonWidgetResetCategories_Click(object sender, EventArgs e)
        {
            ResetCategories();
        }

        /// <summary>
        /// Owner-draws one author row. The background is drawn first, then the author text after it
        /// has been cleaned up.
        /// </summary>
        private void listBoxAuthor_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Selected rows and even-numbered rows get the normal background, and odd unselected
            // rows get a light grey stripe. For index -1, -1 % 2 is -1 in C#, so the stripe branch
            // paints the empty area.
            if ((e.State & DrawItemState.Selected) != 0 || e.Index % 2 == 0)
            {
                e.DrawBackground();
            }
            else
            {
                using (SolidBrush stripeBrush = new SolidBrush(Color.FromArgb(240, 240, 241)))
                {
                    e.Graphics.FillRectangle(stripeBrush, e.Bounds);
                }
            }

            // Index -1 means there is no item to draw, so only the background is painted.
            if (e.Index == -1)
            {
                return;
            }

            DataRowView drv = listBoxAuthor.Items[e.Index] as DataRowView;
            if (drv != null)
            {
                WeltalixDataSet.AuthorsRow authorsRow = drv.Row as WeltalixDataSet.AuthorsRow;
                // Rows detached from their table, and blank authors, are drawn as background only.
                if (authorsRow != null && authorsRow.RowState != DataRowState.Detached && !Utility.IsEmpty(authorsRow.Author))
                {
                    string author = authorsRow.Author.Trim();
                    // Runs of spaces are shrunk to one space. Then one trailing comma and one
                    // leading comma are removed. Example: "Smith,  John," becomes "Smith, John".
                    while (author.Contains("  "))
                    {
                        author = author.Replace("  ", " ");
                    }
                    if (author.EndsWith(","))
                    {
                        author = author.Substring(0, author.Length - 1);
                    }
                    if (author.StartsWith(","))
                    {
                        author = author.Substring(1);
                    }
                    // While the list is enabled, every row uses the normal text colour. While it
                    // is disabled, other rows are drawn at alpha 128 and the selected row is drawn
                    // at full colour with a ">" prefix, so the chosen value stands out.
                    Color foreColor;
                    if (listBoxAuthor.Enabled)
                    {
                        foreColor = e.ForeColor;
                    }
                    else
                    {
                        if (e.Index != listBoxAuthor.SelectedIndex)
                        {
                            foreColor = Color.FromArgb(128, e.ForeColor);
                        }
                        else
                        {
                            author = ">" + author;
                            foreColor = e.ForeColor;
                        }
                    }
                    using (SolidBrush brush = new SolidBrush(foreColor))
                    {
                        e.Graphics.DrawString(author, e.Font, brush, e.Bounds, leftTextStringFormat);
                    }
                }
            }
        }
        /// <summary>
        /// Each row is the font height plus 2 pixels.
        /// </summary>
        private void listBoxAuthor_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = listBoxAuthor.Font.Height + 2;
        }

        /// <summary>
        /// A new author selection narrows the other columns. It is skipped until the control is
        /// initialized, during a category reset (so that resetting the lists does not start a
        /// cascade), and when the selection is cleared.
        /// </summary>
        private void listBoxAuthor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized || browseByCategoryResetInProgress)
            {
                return;
            }

            if (listBoxAuthor.SelectedIndex == -1)
            {
                return;
            }

            // LockDownSearchColumns is given this list first. Then the category, year and issue
            // lists and the results are rebuilt under a wait cursor. This list itself is not
            // rebuilt, so the selection made here is kept.
            LockDownSearchColumns(listBoxAuthor);
            using (new WellaVia.UI.WaitCursor())
            {
                UpdateCategoryListBox();
                UpdateYearListBox();
                UpdateIssueListBox();
                UpdateBrowseByCategoryResults();
            }
        }

        /// <summary>
        /// Draws a category row the same way as an author row: striping, detached or blank rows
        /// skipped, spaces collapsed, and dimming or "&gt;" while disabled. Commas are not trimmed
        /// here.
        /// </summary>
        private void listBoxCategory_DrawItem(object sender, DrawItemEventArgs e)
        {
            if ((e.State & DrawItemState.Selected) != 0 || e.Index % 2 == 0)
            {
                e.DrawBackground();
            }
            else
            {
                using (SolidBrush stripeBrush = new SolidBrush(Color.FromArgb(240, 240, 241)))
                {
                    e.Graphics.FillRectangle(stripeBrush, e.Bounds);
                }
            }

            if (e.Index == -1)
            {
                return;
            }

            DataRowView drv = listBoxCategory.Items[e.Index] as DataRowView;
            if (drv != null)
            {
                WeltalixDataSet.CategoriesRow categoriesRow = drv.Row as WeltalixDataSet.CategoriesRow;
                if (categoriesRow != null && categoriesRow.RowState != DataRowState.Detached && !Utility.IsEmpty(categoriesRow.Category))
                {
                    string category = categoriesRow.Category.Trim();
                    while (category.Contains("  "))
                    {
                        category = category.Replace("  ", " ");
                    }
                    Color foreColor;
                    if (listBoxCategory.Enabled)
                    {
                        foreColor = e.ForeColor;
                    }
                    else
                    {
                        if (e.Index != listBoxCategory.SelectedIndex)
                        {
                            foreColor = Color.FromArgb(128, e.ForeColor);
                        }
                        else
                        {
                            category = ">" + category;
                            foreColor = e.ForeColor;
                        }
                    }
                    using (SolidBrush brush = new SolidBrush(foreColor))
                    {
                        e.Graphics.DrawString(category, e.Font, brush, e.Bounds, leftTextStringFormat);
                    }
                }
            }
        }
        private void listBoxCategory_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = listBoxCategory.Font.Height + 2;
        }

        /// <summary>
        /// Same flow as the author handler, except that the author, year and issue lists are
        /// rebuilt and this one is kept.
        /// </summary>
        private void listBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized || browseByCategoryResetInProgress)
            {
                return;
            }

            if (listBoxCategory.SelectedIndex == -1)
            {
                return;
            }

            LockDownSearchColumns(listBoxCategory);
            using (new WellaVia.UI.WaitCursor())
            {
                UpdateAuthorListBox();
                UpdateYearListBox();
                UpdateIssueListBox();
                UpdateBrowseByCategoryResults();
            }
        }

        /// <summary>
        /// Draws a year row as the year number's ToString() text, with the same striping and
        /// disabled-state marking as the other column lists.
        /// </summary>
        private void listBoxYear_DrawItem(object sender, DrawItemEventArgs e)
        {
            if ((e.State & DrawItemState.Selected) != 0 || e.Index % 2 == 0)
            {
                e.DrawBackground();
            }
            else
            {
                using (SolidBrush stripeBrush = new SolidBrush(Color.FromArgb(240, 240, 241)))
                {
                    e.Graphics.FillRectangle(stripeBrush, e.Bounds);
                }
            }

            if (e.Index == -1)
            {
                return;
            }

            DataRowView drv = listBoxYear.Items[e.Index] as DataRowView;
            if (drv != null)
            {
                WeltalixDataSet.YearsRow yearsRow = drv.Row as WeltalixDataSet.YearsRow;
                if (yearsRow != null && yearsRow.RowState != DataRowState.Detached)
                {
                    string year = yearsRow.Year.ToString();
                    Color foreColor;
                    if (!listBoxYear.Enabled)
                    {
                        if (e.Index != listBoxYear.SelectedIndex)
                        {
                            foreColor = Color.FromArgb(128, e.ForeColor);
                        }
                        else
                        {
                            year = ">" + year;
                            foreColor = e.ForeColor;
                        }
                    }
                    else
                    {
                        foreColor = e.ForeColor;
                    }
                    using (SolidBrush brush = new SolidBrush(foreColor))
                    {
                        e.Graphics.DrawString(year, e.Font, brush, e.Bounds, leftTextStringFormat);
                    }
                }
            }
        }
        private void listBoxYear_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = listBoxYear.Font.Height + 2;
        }

        /// <summary>
        /// Same flow as the author handler, except that the author, category and issue lists are
        /// rebuilt and this one is kept.
        /// </summary>
        private void listBoxYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized || browseByCategoryResetInProgress)
            {
                return;
            }

            if (listBoxYear.SelectedIndex == -1)
            {
                return;
            }

            LockDownSearchColumns(listBoxYear);
            using (new WellaVia.UI.WaitCursor())
            {
                UpdateAuthorListBox();
                UpdateCategoryListBox();
                UpdateIssueListBox();
                UpdateBrowseByCategoryResults();
            }
        }

        /// <summary>
        /// Draws an issue row: the zero-padded issue number on the left, and the cover month and
        /// year in a 70-pixel area at the right edge. As it draws, it also keeps the cover-date
        /// header column of searchColumnControlIssue lined up with that area.
        /// </summary>
        private void listBoxIssue_DrawItem(object sender, DrawItemEventArgs e)
        {
            if ((e.State & DrawItemState.Selected) != 0 || e.Index % 2 == 0)
            {
                e.DrawBackground();
            }
            else
            {
                using (SolidBrush stripeBrush = new SolidBrush(Color.FromArgb(240, 240, 241)))
                {
                    e.Graphics.FillRectangle(stripeBrush, e.Bounds);
                }
            }

            if (e.Index == -1)
            {
                return;
            }

            DataRowView drv = listBoxIssue.Items[e.Index] as DataRowView;
            if (drv != null)
            {
                WeltalixDataSet.IssuesRow issuesRow = drv.Row as WeltalixDataSet.IssuesRow;
                if (issuesRow != null)
                {
                    string coverDate = issuesRow.CoverDate;
                    string year = string.Empty;
                    string month = string.Empty;
                    // Month and year stay empty unless the cover date, after trimming and
                    // collapsing spaces, has the form "dddd-dd-dd". A 21-character value is cut to
                    // its first 10 characters before this check. Example: "2004-03-15" gives year
                    // "2004" and month GetAbbreviatedMonth(2).
                    if (!Utility.IsEmpty(coverDate))
                    {
                        coverDate = coverDate.Trim();
                        while (coverDate.Contains("  "))
                        {
                            coverDate = coverDate.Replace("  ", " ");
                        }
                        if (coverDate.Length == 21)
                        {
                            coverDate = coverDate.Substring(0, 10);
                        }
                        string[] coverDateElements;
                        if (coverDate.Length == 10 && coverDate[4] == '-' && coverDate[7] == '-')
                        {
                            coverDateElements = coverDate.Split('-');
                            if (coverDateElements.Length == 3 &&
                                Utility.IsNumeric(coverDateElements[0]) &&
                                Utility.IsNumeric(coverDateElements[1]) &&
                                Utility.IsNumeric(coverDateElements[2]))
                            {
                                // One leading zero is removed, so "03" becomes "3". IsNumeric was
                                // already checked, so int.Parse receives a numeric part.
                                string monthNumber = coverDateElements[1];
                                if (monthNumber.StartsWith("0"))
                                {
                                    monthNumber = monthNumber.Substring(1);
                                }
                                string dayNumber = coverDateElements[2];
                                if (dayNumber.StartsWith("0"))
                                {
                                    dayNumber = dayNumber.Substring(1);
                                }
                                int monthNumberAsInt = int.Parse(monthNumber);

                                // Month numbers outside 1 to 12 leave the month blank, but the
                                // year is still shown. GetAbbreviatedMonth takes a zero-based
                                // index, hence the -1.
                                if (monthNumberAsInt >= 1 && monthNumberAsInt <= 12)
                                {
                                    month = Helpers.GetAbbreviatedMonth(monthNumberAsInt - 1);
                                }
                                year = coverDateElements[0];
                            }
                        }
                    }
                    string issue = issuesRow.IssueNumber;
                    // A numeric "a/b" pair is padded to four digits on each side, so "12/13"
                    // becomes "0012-0013". A single number is padded the same way, so "7" becomes
                    // "0007". If parsing fails, the raw text is drawn, and other text is drawn
                    // unchanged.
                    if (issue.Contains("/"))
                    {
                        string[] issueElements = issue.Split('/');
                        if (issueElements.Length == 2 && Utility.IsNumeric(issueElements[0]) && Utility.IsNumeric(issueElements[1]))
                        {
                            try
                            {
                                int issueNumberHigh = int.Parse(issueElements[0]);
                                int issueNumberLow = int.Parse(issueElements[1]);
                                issue = string.Format("{0:0000}-{1:0000}", issueNumberHigh, issueNumberLow);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    else if (Utility.IsNumeric(issue))
                    {
                        try
                        {
                            int issueNumberOnly = int.Parse(issue);
                            issue = string.Format("{0:0000}", issueNumberOnly);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // Same disabled-state rule as the other columns: other rows are dimmed, and
                    // the selected row gets ">" before the issue number.
                    Color foreColor;
                    if (!listBoxIssue.Enabled)
                    {
                        if (e.Index != listBoxIssue.SelectedIndex)
                        {
                            foreColor = Color.FromArgb(128, e.ForeColor);
                        }
                        else
                        {
                            issue = ">" + issue;
                            foreColor = e.ForeColor;
                        }
                    }
                    else
                    {
                        foreColor = e.ForeColor;
                    }
                    using (SolidBrush brush = new SolidBrush(foreColor))
                    {
                        e.Graphics.DrawString(issue, e.Font, brush, e.Bounds, leftTextStringFormat);
                        // The cover-date column starts 72 pixels left of the row's right edge.
                        // When that position differs from the header descriptor's Offset, the
                        // header is updated and repainted at once, so its column follows the list
                        // when it is resized.
                        int rightBound = e.Bounds.Right - 72;
                        if (coverDateSearchColumnDescriptor.Offset != rightBound)
                        {
                            coverDateSearchColumnDescriptor.Offset = rightBound;
                            searchColumnControlIssue.Invalidate();
                            searchColumnControlIssue.Update();
                        }
                        // Both strings share the 70-pixel area at the right edge: the year is
                        // right-aligned and the month left-aligned. Example: a row ending at x 300
                        // puts the area at 230 to 300, and the header offset at 228.
                        e.Graphics.DrawString(year, e.Font, brush, new Rectangle(e.Bounds.Right - 70, e.Bounds.Y, 70, e.Bounds.Height), rightTextStringFormat);
                        e.Graphics.DrawString(month, e.Font, brush, new Rectangle(e.Bounds.Right - 70, e.Bounds.Y, 70, e.Bounds.Height), leftTextStringFormat);
                    }
                }
            }
        }
        private void listBoxIssue_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = listBoxIssue.Font.Height + 2;
        }

        /// <summary>
        /// Same flow as the author handler, except that the author, category and year lists are
        /// rebuilt and this one is kept.
        /// </summary>
        private void listBoxIssue_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized || browseByCategoryResetInProgress)
            {
                return;
            }

            if (listBoxIssue.SelectedIndex == -1)
            {
                return;
            }

            LockDownSearchColumns(listBoxIssue);
            using (new WellaVia.UI.WaitCursor())
            {
                UpdateAuthorListBox();
                UpdateCategoryListBox();
                UpdateYearListBox();
                UpdateBrowseByCategoryResults();
            }
        }
        /// <summary>
        /// Issue rows are laid out from the right edge, so a width change needs a full, immediate
        /// repaint. Without it, old text would remain at the previous positions.
        /// </summary>
        private void listBoxIssue_SizeChanged(object sender, EventArgs e)
        {
            listBoxIssue.Invalidate();
            listBoxIssue.Update();
        }

        /// <summary>
        /// A single click opens the selected article only when the mouse is inside the ReadArticle
        /// column of that row. Control.MousePosition is in screen coordinates, so it is converted
        /// to list coordinates before the test.
        /// </summary>
        private void listBoxBrowseByCategoryArticles_Click(object sender, EventArgs e)
        {
            if (listBoxBrowseByCategoryArticles.SelectedIndex != -1)
            {
                Rectangle reSelected = listBoxBrowseByCategoryArticles.GetItemRectangle(listBoxBrowseByCategoryArticles.SelectedIndex);
                // The column rectangle comes from the same named layout that DrawItem uses for the
                // glyph, so the hit area matches the drawn icon.
                Rectangle reReadArticle = titledContainerControlBrowseByCategoryArticles.CalculateColumnRectangle("ReadArticle", reSelected.Y, reSelected.Height);
                if (reReadArticle.Contains(listBoxBrowseByCategoryArticles.PointToClient(Control.MousePosition)))
                {
                    Action_ReadSelectedBrowseByCategoryArticle();
                }
            }
        }

        /// <summary>
        /// A double-click anywhere on the selected row opens it. A double-click below the last row,
        /// where the selection keeps an earlier row, does nothing.
        /// </summary>
        private void listBoxBrowseByCategoryArticles_DoubleClick(object sender, EventArgs e)
        {
            if (listBoxBrowseByCategoryArticles.SelectedIndex != -1)
            {
                if (listBoxBrowseByCategoryArticles.GetItemRectangle(listBoxBrowseByCategoryArticles.SelectedIndex).Contains(listBoxBrowseByCategoryArticles.PointToClient(Control.MousePosition)))
                {
                    Action_ReadSelectedBrowseByCategoryArticle();
                }
            }
        }

        /// <summary>
        /// Draws an article row by asking the titled container for each named column's rectangle:
        /// Issue, CoverDate, Title, Byline, Page and ReadArticle. The row layout therefore follows
        /// the container's columns.
        /// </summary>
        private void listBoxBrowseByCategoryArticles_DrawItem(object sender, DrawItemEventArgs e)
        {
            if ((e.State & DrawItemState.Selected) != 0 || e.Index % 2 == 0)
            {
                e.DrawBackground();
            }
            else
            {
                using (SolidBrush stripeBrush = new SolidBrush(Color.FromArgb(240, 240, 241)))
                {
                    e.Graphics.FillRectangle(stripeBrush, e.Bounds);
                }
            }

            if (e.Index == -1)
            {
                return;
            }

            DataRowView drv = listBoxBrowseByCategoryArticles.Items[e.Index] as DataRowView;
            if (drv != null)
            {
                WeltalixDataSet.ArticlesRow articlesRow = drv.Row as WeltalixDataSet.ArticlesRow;
                if (articlesRow != null && articlesRow.RowState != DataRowState.Detached)
                {
                    // The issue number uses the same padding as the issue list, so "12/13" becomes
                    // "0012-0013" and "7" becomes "0007".
                    string issueNumber = articlesRow.IssueNumber;
                    if (issueNumber.Contains("/"))
                    {
                        string[] issueElements = issueNumber.Split('/');
                        if (issueElements.Length == 2 && Utility.IsNumeric(issueElements[0]) && Utility.IsNumeric(issueElements[1]))
                        {
                            try
                            {
                                int issueNumberHigh = int.Parse(issueElements[0]);
                                int issueNumberLow = int.Parse(issueElements[1]);
                                issueNumber = string.Format("{0:0000}-{1:0000}", issueNumberHigh, issueNumberLow);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    else if (Utility.IsNumeric(issueNumber))
                    {
                        try
                        {
                            int issueNumberOnly = int.Parse(issueNumber);
                            issueNumber = string.Format("{0:0000}", issueNumberOnly);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    string year = string.Empty;
                    string month = string.Empty;
                    // A null cover date leaves the month and year blank. Otherwise the month is
                    // drawn left-aligned and the year right-aligned in the same CoverDate column.
                    if (!articlesRow.IsCoverDateNull())
                    {
                        year = string.Format("{0:yyyy}", articlesRow.CoverDate);
                        month = Helpers.GetAbbreviatedMonth(articlesRow.CoverDate.Month - 1);
                    }
                    using (SolidBrush brush = new SolidBrush(e.ForeColor))
                    {
                        Rectangle issueRectangle = titledContainerControlBrowseByCategoryArticles.CalculateColumnRectangle("Issue", e.Bounds.Y, e.Bounds.Height);
                        e.Graphics.DrawString(issueNumber, e.Font, brush, issueRectangle, leftTextStringFormat);

                        Rectangle coverDateRectangle = titledContainerControlBrowseByCategoryArticles.CalculateColumnRectangle("CoverDate", e.Bounds.Y, e.Bounds.Height);
                        e.Graphics.DrawString(month, e.Font, brush, coverDateRectangle, leftTextStringFormat);
                        e.Graphics.DrawString(year, e.Font, brush, coverDateRectangle, rightTextStringFormat);

                        if (!articlesRow.IsTitleNull())
                        {
                            // The ID is padded to eight digits, and when the digit at index 5 is
                            // '7', the title gets a "[Photo]" prefix. Example: ID 1234756 becomes
                            // "01234756", whose index 5 is '7'.
                            string articleIDAsString = string.Format("{0:00000000}", articlesRow.ArticleID);
                            string title;
                            if (articleIDAsString[5] == '7')
                            {
                                title = string.Format("[Photo] {0}", articlesRow.Title);
                            }
                            else
                            {
                                title = articlesRow.Title;
                            }
                            Rectangle titleRectangle = titledContainerControlBrowseByCategoryArticles.CalculateColumnRectangle("Title", e.Bounds.Y, e.Bounds.Height);
                            e.Graphics.DrawString(title, e.Font, brush, titleRectangle, leftTextStringFormat);
                        }

                        if (!articlesRow.IsBylineNull())
                        {
                            Rectangle bylineRectangle = titledContainerControlBrowseByCategoryArticles.CalculateColumnRectangle("Byline", e.Bounds.Y, e.Bounds.Height);
                            e.Graphics.DrawString(articlesRow.Byline, e.Font, brush, bylineRectangle, leftTextStringFormat);
                        }

                        if (!articlesRow.IsPagesNull())
                        {
                            string pages = articlesRow.Pages;
                            // Only the part before the first comma is shown, so "12,14,20" is
                            // drawn as "12".
                            if (pages.Contains(","))
                            {
                                pages = pages.Split(',')[0];
                            }
                            Rectangle pageRectangle = titledContainerControlBrowseByCategoryArticles.CalculateColumnRectangle("Page", e.Bounds.Y, e.Bounds.Height);
                            e.Graphics.DrawString(pages, e.Font, brush, pageRectangle, leftTextStringFormat);
                        }

                        Rectangle readArticleRectangle = titledContainerControlBrowseByCategoryArticles.CalculateColumnRectangle("ReadArticle", e.Bounds.Y, e.Bounds.Height);
                        // The read-article glyph is drawn at its own size, placed with
                        // Utility.CenterMinZero on both axes within the ReadArticle column.
                        e.Graphics.DrawImageUnscaled(glyphReadArticleBitmap, readArticleRectangle.X + Utility.CenterMinZero(glyphReadArticleBitmap.Width, readArticleRectangle.Width), readArticleRectangle.Y + Utility.CenterMinZero(glyphReadArticleBitmap.Height, readArticleRectangle.Height));
                    }
                }
            }
        }
        private void listBoxBrowseByCategoryArticles_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = listBoxBrowseByCategoryArticles.Font.Height + 2;
        }

        /// <summary>
        /// Records the selected article row, or null when nothing is selected or the item is not a
        /// row view. It then refreshes the article details from that field.
        /// </summary>
        private void listBoxBrowseByCategoryArticles_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectedBrowseByCategoryArticlesRow = null;
            if (listBoxBrowseByCategoryArticles.SelectedIndex != -1)
            {
                DataRowView drv = listBoxBrowseByCategoryArticles.Items[listBoxBrowseByCategoryArticles.SelectedIndex] as DataRowView;
                if (drv != null)
                {
                    selectedBrowseByCategoryArticlesRow = drv.Row as WeltalixDataSet.ArticlesRow;
                }
            }
            UpdateSelectedArticleInformation();
        }
        /// <summary>
        /// Column rectangles depend on the list width, so the whole list is repainted at once after
        /// a resize.
        /// </summary>
        private void listBoxBrowseByCategoryArticles_SizeChanged(object sender, EventArgs e)
        {
            listBoxBrowseByCategoryArticles.Invalidate();
            listBoxBrowseByCategoryArticles.Update();
        }

        /// <summary>
        /// Typing in a column's search box rebuilds only that column's list. Like the selection
        /// handlers, it does nothing before initialization and during a reset.
        /// </summary>
        private void searchColumnControlAuthor_SearchTextChanged(object sender, EventArgs e)
        {
            if (!initialized || browseByCategoryResetInProgress)
            {
                return;
            }

            UpdateAuthorListBox();
        }

        private void searchColumnControlCategory_SearchTextChanged(object sender, EventArgs e)
        {
            if (!initialized || browseByCategoryResetInProgress)
            {
                return;
            }

            UpdateCategoryListBox();
        }

        private void searchColumnControlYear_SearchTextChanged(object sender, EventArgs e)
        {
            if (!initialized || browseByCategoryResetInProgress)
            {
                return;
            }

            UpdateYearListBox();
        }

        private void searchColumnControlIssue_SearchTextChanged(object sender, EventArgs e)
        {
            if (!initialized || browseByCategoryResetInProgress)
            {
                return;
            }

            UpdateIssueListBox();
        }

        /// <summary>
        /// The Read Article button opens the article chosen in the current view. Modes not listed
        /// here, such as plain browse by cover, do nothing.
        /// </summary>
        private void bitmapButtonWidgetReadArticle_Click(object sender, EventArgs e)
        {
            if (browseShelfMode == BrowseShelfMode.BrowseByCategory)
            {
                Action_ReadSelectedBrowseByCategoryArticle();
                return;
            }
            if (browseShelfMode == BrowseShelfMode.BrowseByCoverZoomed)
            {
                Action_ReadSelectedBrowseByCoverZoomedTOCArticle();
                return;
            }
            // Basic and advanced search share one results list, so both read from it.
            if (browseShelfMode == BrowseShelfMode.BasicSearch ||
                browseShelfMode == BrowseShelfMode.AdvancedSearch)
            {
                Action_ReadSelectedSearchResultsArticle();
                return;
            }
            if (browseShelfMode == BrowseShelfMode.TableOfContents)
            {
                Action_ReadSelectedTOCArticle();
                return;
            }
        }
    }
}
