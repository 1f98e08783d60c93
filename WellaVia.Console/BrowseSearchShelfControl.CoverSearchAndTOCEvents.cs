/*
 * Handles the events behind the shelf's reading-list button, cover browsing, three owner-drawn
 * article lists (the zoomed cover's table of contents, search results and the table of contents),
 * the search fields and the year pickers, and it also holds the layout rectangles and the
 * control's one-time setup. Each list's SelectedIndexChanged handler stores the chosen ArticlesRow
 * in a per-mode field, and the reading-list button reads whichever field matches the current
 * BrowseShelfMode. Click and double-click handlers hit-test the mouse against the selected row and
 * then call the matching Action_Read method. All three DrawItem handlers use the StringFormats and
 * the read-article glyph that InitializeObject prepares, so InitializeObject has to run before any
 * row is painted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WellaVia.Core;
using WellaVia.UI;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers;
using Lucene.Net.Search;

namespace WellaVia.Console
{
    public partial class BrowseSearchShelfControl : ShelfControl
    {
        /// <summary>
        /// Adds the article selected in the current view to a reading list that the user picks in a
        /// dialog. It stops with an info message when no article is selected or when no reading
        /// lists exist.
        /// </summary>
        private void bitmapButtonWidgetAddArticleToReadingList_Click(object sender, EventArgs e)
        {
            WeltalixDataSet.ArticlesRow articlesRow = null;

            // Each browse mode keeps its own selection field, so the current mode decides which
            // row counts as selected. BasicSearch and AdvancedSearch share the search-results
            // field.
            if (this.browseShelfMode == BrowseShelfMode.BrowseByCategory)
            {
                articlesRow = this.selectedBrowseByCategoryArticlesRow;
            }
            else if (this.browseShelfMode == BrowseShelfMode.BrowseByCoverZoomed)
            {
                articlesRow = this.selectedBrowseByCoverZoomedTOCArticlesRow;
            }
            else if (this.browseShelfMode == BrowseShelfMode.TableOfContents)
            {
                articlesRow = this.selectedTOCArticlesRow;
            }
            else if (this.browseShelfMode == BrowseShelfMode.BasicSearch || this.browseShelfMode == BrowseShelfMode.AdvancedSearch)
            {
                articlesRow = this.selectedSearchResultsArticlesRow;
            }

            // This also catches any mode not listed above, such as BrowseByCover, because
            // articlesRow keeps its initial null there.
            if (articlesRow == null)
            {
                MessageForm.Show(this, "WellaVia - Add Article to Reading List", "There is not article selected. Please select an article.", MessageFormIcon.Info, MessageFormButtons.OK);
                return;
            }

            ReadingListDescriptor[] readingListDescriptors = this.readingListManagerComponent.GetReadingLists();

            // A null array and an empty array are both treated as having no reading lists.
            if (readingListDescriptors == null || readingListDescriptors.Length == 0)
            {
                MessageForm.Show(this, "WellaVia - Add Article to Reading List", "There are no reading lists. Please add a reading list by clicking on the 'Add Reading List' button below the Sources window.", MessageFormIcon.Info, MessageFormButtons.OK);
                return;
            }

            // The using block disposes the dialog once the choice has been read from it.
            using (SelectReadingListForm selectReadingListForm = new SelectReadingListForm(readingListDescriptors))
            {
                DialogResult result = selectReadingListForm.ShowDialog(this);

                // Only Cancel aborts. Any other dialog result goes on to read ReadingListID from
                // the dialog.
                if (result == DialogResult.Cancel)
                {
                    return;
                }

                long readingListID = selectReadingListForm.ReadingListID;

                this.readingListManagerComponent.AddArticleToReadingList(readingListID, articlesRow.ArticleID);

                // After the article is added, the browse-by-category results are refreshed,
                // whichever mode the article was picked from.
                this.UpdateBrowseByCategoryResults();
            }
        }

        private void bitmapButtonWidgetShowAllCovers_Click(object sender, EventArgs e)
        {
            // Goes through the BrowseShelfMode property rather than the field, unlike the reads in
            // the reading-list handler.
            this.BrowseShelfMode = BrowseShelfMode.BrowseByCover;
        }

        private void coversControl_CoverClicked(object sender, CoverClickedEventArgs e)
        {
            // The clicked cover's issue is stored and the zoomed table of contents is refreshed
            // before the mode switches to BrowseByCoverZoomed.
            this.browseByCoverZoomedIssueDescriptor = e.CoverDescriptor.IssueDescriptor;

            this.UpdateBrowseByCoverZoomedTOC();
            this.BrowseShelfMode = BrowseShelfMode.BrowseByCoverZoomed;
        }

        private void coverDisplayControlBrowseByCoverZoomedTOC_OpenIssue(object sender, OpenIssueEventArgs e)
        {
            // Passes the cover display's OpenIssue event arguments unchanged to this control's
            // OnOpenIssue.
            this.OnOpenIssue(e);
        }

        private void listBoxBrowseByCoverZoomedTOC_Click(object sender, EventArgs e)
        {
            // A single click opens the article only when the pointer is inside the ReadArticle
            // column of the selected row. Clicks elsewhere on the row just select it.
            if (this.listBoxBrowseByCoverZoomedTOC.SelectedIndex != -1)
            {
                Rectangle bounds = this.listBoxBrowseByCoverZoomedTOC.GetItemRectangle(this.listBoxBrowseByCoverZoomedTOC.SelectedIndex);
                Rectangle readArticleBounds = this.titledContainerControlBrowseByCoverZoomedTOC.CalculateColumnRectangle("ReadArticle", bounds.Y, bounds.Height);

                // Control.MousePosition is in screen coordinates, so it is converted to list-box
                // client coordinates before being compared with the item rectangles.
                if (readArticleBounds.Contains(this.listBoxBrowseByCoverZoomedTOC.PointToClient(Control.MousePosition)))
                {
                    this.Action_ReadSelectedBrowseByCoverZoomedTOCArticle();
                }
            }
        }

        private void listBoxBrowseByCoverZoomedTOC_DoubleClick(object sender, EventArgs e)
        {
            if (this.listBoxBrowseByCoverZoomedTOC.SelectedIndex != -1)
            {
                // A double-click opens the selected article only if the pointer is inside that
                // row's rectangle. A double-click on blank space below the last item leaves the
                // previous selection in place but does nothing.
                Rectangle bounds = this.listBoxBrowseByCoverZoomedTOC.GetItemRectangle(this.listBoxBrowseByCoverZoomedTOC.SelectedIndex);

                if (bounds.Contains(this.listBoxBrowseByCoverZoomedTOC.PointToClient(Control.MousePosition)))
                {
                    this.Action_ReadSelectedBrowseByCoverZoomedTOCArticle();
                }
            }
        }

        private void listBoxBrowseByCoverZoomedTOC_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Always Draw The Background, So That We Have A Selection Image, And Alt. Row Colors

            if ((e.State & DrawItemState.Selected) != 0 || e.Index % 2 == 0)
            {
                // Selected rows and even-indexed rows get the list's standard background. Odd
                // unselected rows get a light grey fill, which gives alternating row colors.
                e.DrawBackground();
            }
            else
            {
                // In C#, -1 % 2 is -1, so an unselected draw call with Index -1 takes this branch
                // and gets the grey fill before the early return below.
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(240, 240, 241)))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }
            }

            // The background is painted before this check, so an item-less draw call still clears
            // its rectangle.
            if (e.Index == -1)
            {
                return;
            }

            // Items in this list are DataRowViews from a bound data source. Anything else is
            // skipped without drawing text.
            DataRowView dataRowView = this.listBoxBrowseByCoverZoomedTOC.Items[e.Index] as DataRowView;

            if (dataRowView != null)
            {
                WeltalixDataSet.ArticlesRow articlesRow = dataRowView.Row as WeltalixDataSet.ArticlesRow;

                // Detached rows are skipped so that removed rows are not drawn.
                if (articlesRow != null && articlesRow.RowState != DataRowState.Detached)
                {
                    using (SolidBrush brush = new SolidBrush(e.ForeColor))
                    {
                        // Draw Title

                        if (!articlesRow.IsTitleNull())
                        {
                            // The ArticleID is zero-padded to eight digits and the sixth character
                            // (index 5) is tested. For example, 123 becomes "00000123", and index
                            // 5 is '1', so no "[Photo]" prefix is added. An ID with more than
                            // eight digits is not padded, so index 5 then falls on a different
                            // digit.
                            string articleID = string.Format("{0:00000000}", articlesRow.ArticleID);

                            string displayTitle;

                            if (articleID[5] == '7')
                            {
                                displayTitle = string.Format("[Photo] {0}", articlesRow.Title);
                            }
                            else
                            {
                                displayTitle = articlesRow.Title;
                            }

                            Rectangle titleBounds = this.titledContainerControlBrowseByCoverZoomedTOC.CalculateColumnRectangle("Title", e.Bounds.Y, e.Bounds.Height);
                            e.Graphics.DrawString(displayTitle, e.Font, brush, titleBounds, leftTextStringFormat);
                        }

                        // Draw Byline

                        if (!articlesRow.IsBylineNull())
                        {
                            Rectangle bylineBounds = this.titledContainerControlBrowseByCoverZoomedTOC.CalculateColumnRectangle("Byline", e.Bounds.Y, e.Bounds.Height);
                            e.Graphics.DrawString(articlesRow.Byline, e.Font, brush, bylineBounds, leftTextStringFormat);
                        }

                        // Draw Page

                        if (!articlesRow.IsPagesNull())
                        {
                            string page = articlesRow.Pages;

                            // Only the first entry of a comma-separated page list is shown. For
                            // example, "12,14" is drawn as "12".
                            if (page.Contains(","))
                            {
                                page = page.Split(',')[0];
                            }

                            Rectangle pageBounds = this.titledContainerControlBrowseByCoverZoomedTOC.CalculateColumnRectangle("Page", e.Bounds.Y, e.Bounds.Height);
                            e.Graphics.DrawString(page, e.Font, brush, pageBounds, leftTextStringFormat);
                        }

                        // Draw The ReadArticle Glyph

                        Rectangle readArticleBounds = this.titledContainerControlBrowseByCoverZoomedTOC.CalculateColumnRectangle("ReadArticle", e.Bounds.Y, e.Bounds.Height);
                        // The glyph is drawn at its natural size, offset inside the ReadArticle
                        // column by Utility.CenterMinZero of the bitmap and column sizes on each
                        // axis.
                        e.Graphics.DrawImageUnscaled(this.glyphReadArticleBitmap, readArticleBounds.X + Utility.CenterMinZero(this.glyphReadArticleBitmap.Width, readArticleBounds.Width), readArticleBounds.Y + Utility.CenterMinZero(this.glyphReadArticleBitmap.Height, readArticleBounds.Height));
                    }
                }
            }
        }

        private void listBoxBrowseByCoverZoomedTOC_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Every row is the font height plus two pixels. For example, a 13-pixel font gives
            // 15-pixel rows.
            e.ItemHeight = this.listBoxBrowseByCoverZoomedTOC.Font.Height + 2;
        }

        private void listBoxBrowseByCoverZoomedTOC_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selection is cleared first, so a deselection or a non-DataRowView item leaves
            // the field null instead of stale.
            this.selectedBrowseByCoverZoomedTOCArticlesRow = null;

            if (this.listBoxBrowseByCoverZoomedTOC.SelectedIndex != -1)
            {
                DataRowView dataRowView = this.listBoxBrowseByCoverZoomedTOC.Items[this.listBoxBrowseByCoverZoomedTOC.SelectedIndex] as DataRowView;

                if (dataRowView != null)
                {
                    this.selectedBrowseByCoverZoomedTOCArticlesRow = dataRowView.Row as WeltalixDataSet.ArticlesRow;
                }
            }

            // The selected-article panel is updated on every change, including when the selection
            // is cleared.
            this.UpdateSelectedArticleInformation();
        }

        private void searchFieldControlBasic_PerformSearch(object sender, EventArgs e)
        {
            // Searches from the basic field run only when its text is non-empty according to
            // Utility.IsEmpty. The four advanced-field handlers below apply the same test to their
            // own field before searching.
            if (!Utility.IsEmpty(this.searchFieldControlBasic.SearchText))
            {
                this.Action_PerformSearch();
            }
        }

        private void searchFieldControlAllWords_PerformSearch(object sender, EventArgs e)
        {
            // Only this field's own text is tested, not the other advanced fields.
            if (!Utility.IsEmpty(this.searchFieldControlAllWords.SearchText))
            {
                this.Action_PerformSearch();
            }
        }

        private void searchFieldControlExactPhrase_PerformSearch(object sender, EventArgs e)
        {
            if (!Utility.IsEmpty(this.searchFieldControlExactPhrase.SearchText))
            {
                this.Action_PerformSearch();
            }
        }

        private void searchFieldControlAnyWords_PerformSearch(object sender, EventArgs e)
        {
            if (!Utility.IsEmpty(this.searchFieldControlAnyWords.SearchText))
            {
                this.Action_PerformSearch();
            }
        }

        private void searchFieldControlWithoutWords_PerformSearch(object sender, EventArgs e)
        {
            if (!Utility.IsEmpty(this.searchFieldControlWithoutWords.SearchText))
            {
                this.Action_PerformSearch();
            }
        }

        private void contextMenuStripAdvancedSearchStartYear_Opening(object sender, CancelEventArgs e)
        {
            // The year button stays latched while its menu is open and is released when the menu
            // closes.
            this.bitmapButtonWidgetAdvancedSearchStartYear.Latched = true;
        }

        private void contextMenuStripAdvancedSearchStartYear_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            this.bitmapButtonWidgetAdvancedSearchStartYear.Latched = false;
        }

        private void contextMenuStripAdvancedSearchEndYear_Opening(object sender, CancelEventArgs e)
        {
            // Keeps the end-year button latched for as long as its menu is open, the same way as
            // the start-year pair above.
            this.bitmapButtonWidgetAdvancedSearchEndYear.Latched = true;
        }

        private void contextMenuStripAdvancedSearchEndYear_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            this.bitmapButtonWidgetAdvancedSearchEndYear.Latched = false;
        }

        private void bitmapButtonWidgetAdvancedSearchStartYear_Click(object sender, EventArgs e)
        {
            // The menu opens just under the button's bottom-left corner, 2 pixels right and 1
            // pixel up. The button's Left and Bottom are taken as coordinates within
            // masterPanelSearch and converted to screen coordinates for Show.
            this.contextMenuStripAdvancedSearchStartYear.Show(this.masterPanelSearch.PointToScreen(new Point(this.bitmapButtonWidgetAdvancedSearchStartYear.Left + 2, this.bitmapButtonWidgetAdvancedSearchStartYear.Bottom - 1)), ToolStripDropDownDirection.BelowRight);
        }

        private void bitmapButtonWidgetAdvancedSearchEndYear_Click(object sender, EventArgs e)
        {
            this.contextMenuStripAdvancedSearchEndYear.Show(this.masterPanelSearch.PointToScreen(new Point(this.bitmapButtonWidgetAdvancedSearchEndYear.Left + 2, this.bitmapButtonWidgetAdvancedSearchEndYear.Bottom - 1)), ToolStripDropDownDirection.BelowRight);
        }

        private void bitmapButtonWidgetSearchGo_Click(object sender, EventArgs e)
        {
            // The Go button searches without the empty-text test that the Enter handlers in each
            // field apply.
            this.Action_PerformSearch();
        }

        private void listBoxSearchResultsArticles_Click(object sender, EventArgs e)
        {
            // Uses the same hit test as the zoomed table of contents, against this list's own
            // column layout.
            if (this.listBoxSearchResultsArticles.SelectedIndex != -1)
            {
                Rectangle bounds = this.listBoxSearchResultsArticles.GetItemRectangle(this.listBoxSearchResultsArticles.SelectedIndex);
                Rectangle readArticleBounds = this.titledContainerControlSearchResultsArticles.CalculateColumnRectangle("ReadArticle", bounds.Y, bounds.Height);

                if (readArticleBounds.Contains(this.listBoxSearchResultsArticles.PointToClient(Control.MousePosition)))
                {
                    this.Action_ReadSelectedSearchResultsArticle();
                }
            }
        }

        private void listBoxSearchResultsArticles_DoubleClick(object sender, EventArgs e)
        {
            if (this.listBoxSearchResultsArticles.SelectedIndex != -1)
            {
                Rectangle bounds = this.listBoxSearchResultsArticles.GetItemRectangle(this.listBoxSearchResultsArticles.SelectedIndex);

                // As with the other lists, a double-click away from the selected row's rectangle
                // is ignored.
                if (bounds.Contains(this.listBoxSearchResultsArticles.PointToClient(Control.MousePosition)))
                {
                    this.Action_ReadSelectedSearchResultsArticle();
                }
            }
        }

        private void listBoxSearchResultsArticles_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The selection state is computed once because it controls both the background and
            // which relevance bitmap is used.
            bool isSelected = (e.State & DrawItemState.Selected) != 0;

            Color backColor;

            // Always Draw The Background, So That We Have A Selection Image, And Alt. Row Colors

            if (isSelected || e.Index % 2 == 0)
            {
                backColor = this.listBoxSearchResultsArticles.BackColor;
                e.DrawBackground();
            }
            else
            {
                backColor = Color.FromArgb(240, 240, 241);

                using (SolidBrush brush = new SolidBrush(backColor))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }
            }

            if (e.Index == -1)
            {
                return;
            }

            // Search-result items are FullTextResult objects, each carrying an ArticlesRow and a
            // Score.
            FullTextResult fullTextResult = this.listBoxSearchResultsArticles.Items[e.Index] as FullTextResult;

            if (fullTextResult != null)
            {
                WeltalixDataSet.ArticlesRow articlesRow = fullTextResult.ArticlesRow;

                if (articlesRow != null && articlesRow.RowState != DataRowState.Detached)
                {
                    // Reformat Issue To Be 4 Digits

                    string issueNumber = articlesRow.IssueNumber;

                    // A two-part issue number such as "3/4" becomes "0003-0004". A plain number
                    // such as "27" becomes "0027". Anything else, including a slashed value that
                    // does not split into exactly two numeric parts, is drawn as stored.
                    if (issueNumber.Contains("/"))
                    {
                        string[] parts = issueNumber.Split('/');

                        if (parts.Length == 2 && Utility.IsNumeric(parts[0]) && Utility.IsNumeric(parts[1]))
                        {
                            // If parsing throws, for example on a value too large for int, the
                            // exception is swallowed and issueNumber keeps its unformatted text.
                            try
                            {
                                int part0 = int.Parse(parts[0]);
                                int part1 = int.Parse(parts[1]);

                                issueNumber = string.Format("{0:0000}-{1:0000}", part0, part1);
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
                            // Same rule as above: a failed parse leaves the original text.
                            int issue = int.Parse(issueNumber);

                            issueNumber = string.Format("{0:0000}", issue);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Refomat CoverDate As Year And Abbreviated Month

                    string year = string.Empty;
                    // When CoverDate is null, both strings stay empty and the CoverDate column
                    // draws nothing.
                    string month = string.Empty;

                    if (!articlesRow.IsCoverDateNull())
                    {
                        year = string.Format("{0:yyyy}", articlesRow.CoverDate);
                        // The month is passed to Helpers.GetAbbreviatedMonth as Month minus one.
                        // For example, March gives 2.
                        month = Helpers.GetAbbreviatedMonth(articlesRow.CoverDate.Month - 1);
                    }

                    using (SolidBrush brush = new SolidBrush(e.ForeColor))
                    {
                        // Draw Issue Number & CoverDate

                        Rectangle issueNumberBounds = this.titledContainerControlSearchResultsArticles.CalculateColumnRectangle("Issue", e.Bounds.Y, e.Bounds.Height);
                        e.Graphics.DrawString(issueNumber, e.Font, brush, issueNumberBounds, leftTextStringFormat);

                        Rectangle coverDateBounds = this.titledContainerControlSearchResultsArticles.CalculateColumnRectangle("CoverDate", e.Bounds.Y, e.Bounds.Height);

                        // Month and year share one rectangle, with the month left-aligned and the
                        // year right-aligned at its far edge.
                        e.Graphics.DrawString(month, e.Font, brush, coverDateBounds, leftTextStringFormat);
                        e.Graphics.DrawString(year, e.Font, brush, coverDateBounds, rightTextStringFormat);

                        // Draw Title

                        if (!articlesRow.IsTitleNull())
                        {
                            string articleID = string.Format("{0:00000000}", articlesRow.ArticleID);

                            string displayTitle;

                            if (articleID[5] == '7')
                            {
                                displayTitle = string.Format("[Photo] {0}", articlesRow.Title);
                            }
                            else
                            {
                                displayTitle = articlesRow.Title;
                            }

                            Rectangle titleBounds = this.titledContainerControlSearchResultsArticles.CalculateColumnRectangle("Title", e.Bounds.Y, e.Bounds.Height);
                            e.Graphics.DrawString(displayTitle, e.Font, brush, titleBounds, leftTextStringFormat);
                        }

                        // Draw Byline

                        if (!articlesRow.IsBylineNull())
                        {
                            Rectangle bylineBounds = this.titledContainerControlSearchResultsArticles.CalculateColumnRectangle("Byline", e.Bounds.Y, e.Bounds.Height);
                            e.Graphics.DrawString(articlesRow.Byline, e.Font, brush, bylineBounds, leftTextStringFormat);
                        }

                        // Draw Relevance Bars

                        Rectangle relevanceBarsBounds = this.titledContainerControlSearchResultsArticles.CalculateColumnRectangle("Relevance", e.Bounds.Y, e.Bounds.Height);
                        // Selected rows use a separate relevance bitmap so the bars stay visible
                        // against the selection background.
                        Bitmap relevanceBarsBitmap = isSelected ? this.scoreSelectedBitmap : this.scoreUnselectedBitmap;

                        // The graphics state is saved so that the clip set for the relevance bars
                        // can be undone by EndContainer before the page and glyph are drawn.
                        GraphicsContainer container = e.Graphics.BeginContainer();
                        // The clip width is the score times the column width. For example, a score
                        // of 0.5 in an 80-pixel column shows the left 40 pixels of the bitmap, and
                        // a score of 0 clips it away entirely. The bitmap is centered vertically
                        // in the column.
                        Rectangle scoreBounds = new Rectangle(relevanceBarsBounds.X, relevanceBarsBounds.Y + Utility.CenterMinZero(relevanceBarsBitmap.Height, relevanceBarsBounds.Height), (int)(fullTextResult.Score * relevanceBarsBounds.Width), relevanceBarsBitmap.Height);
                        e.Graphics.SetClip(scoreBounds);
                        e.Graphics.DrawImageUnscaled(relevanceBarsBitmap, scoreBounds.Location);
                        // Restores the earlier clip. Without this, the page text and glyph drawn
                        // next would be clipped to the relevance bar.
                        e.Graphics.EndContainer(container);

                        // Draw Page

                        if (!articlesRow.IsPagesNull())
                        {
                            string page = articlesRow.Pages;

                            if (page.Contains(","))
                            {
                                page = page.Split(',')[0];
                            }

                            Rectangle pageBounds = this.titledContainerControlSearchResultsArticles.CalculateColumnRectangle("Page", e.Bounds.Y, e.Bounds.Height);
                            e.Graphics.DrawString(page, e.Font, brush, pageBounds, leftTextStringFormat);
                        }

                        // Draw The ReadArticle Glyph

                        Rectangle readArticleBounds = this.titledContainerControlSearchResultsArticles.CalculateColumnRectangle("ReadArticle", e.Bounds.Y, e.Bounds.Height);
                        e.Graphics.DrawImageUnscaled(this.glyphReadArticleBitmap, readArticleBounds.X + Utility.CenterMinZero(this.glyphReadArticleBitmap.Width, readArticleBounds.Width), readArticleBounds.Y + Utility.CenterMinZero(this.glyphReadArticleBitmap.Height, readArticleBounds.Height));
                    }
                }
            }
        }

        private void listBoxSearchResultsArticles_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Uses the same row height rule as the other two lists: font height plus two pixels.
            e.ItemHeight = this.listBoxSearchResultsArticles.Font.Height + 2;
        }

        private void listBoxSearchResultsArticles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cleared first, as in the table-of-contents handlers, so a deselection does not leave
            // a stale search result selected.
            this.selectedSearchResultsArticlesRow = null;

            if (this.listBoxSearchResultsArticles.SelectedIndex != -1)
            {
                FullTextResult fullTextResult = this.listBoxSearchResultsArticles.Items[this.listBoxSearchResultsArticles.SelectedIndex] as FullTextResult;

                if (fullTextResult != null)
                {
                    this.selectedSearchResultsArticlesRow = fullTextResult.ArticlesRow;
                }
            }

            this.UpdateSelectedArticleInformation();
        }

        private void listBoxSearchResultsArticles_SizeChanged(object sender, EventArgs e)
        {
            // Invalidate followed by Update repaints the whole list right away after a resize,
            // rather than leaving it to the next paint message.
            this.listBoxSearchResultsArticles.Invalidate();
            this.listBoxSearchResultsArticles.Update();
        }

        private void bitmapButtonWidgetResetSearch_Click(object sender, EventArgs e)
        {
            // The reset button does nothing itself and leaves all the work to ResetSearch.
            this.ResetSearch();
        }

        private void listBoxTOC_Click(object sender, EventArgs e)
        {
            // Same ReadArticle-column hit test as the other lists, using the table of contents'
            // own column layout.
            if (this.listBoxTOC.SelectedIndex != -1)
            {
                Rectangle bounds = this.listBoxTOC.GetItemRectangle(this.listBoxTOC.SelectedIndex);
                Rectangle readArticleBounds = this.titledContainerControlTOC.CalculateColumnRectangle("ReadArticle", bounds.Y, bounds.Height);

                if (readArticleBounds.Contains(this.listBoxTOC.PointToClient(Control.MousePosition)))
                {
                    this.Action_ReadSelectedTOCArticle();
                }
            }
        }

        private void listBoxTOC_DoubleClick(object sender, EventArgs e)
        {
            if (this.listBoxTOC.SelectedIndex != -1)
            {
                Rectangle bounds = this.listBoxTOC.GetItemRectangle(this.listBoxTOC.SelectedIndex);

                if (bounds.Contains(this.listBoxTOC.PointToClient(Control.MousePosition)))
                {
                    this.Action_ReadSelectedTOCArticle();
                }
            }
        }

        private void listBoxTOC_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Always Draw The Background, So That We Have A Selection Image, And Alt. Row Colors

            if ((e.State & DrawItemState.Selected) != 0 || e.Index % 2 == 0)
            {
                // Same alternating background rule as the other two lists, including the grey fill
                // for an unselected Index of -1.
                e.DrawBackground();
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(240, 240, 241)))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }
            }

            if (e.Index == -1)
            {
                return;
            }

            // The table-of-contents list is bound to DataRowViews in the same way as the zoomed
            // table of contents.
            DataRowView dataRowView = this.listBoxTOC.Items[e.Index] as DataRowView;

            if (dataRowView != null)
            {
                WeltalixDataSet.ArticlesRow articlesRow = dataRowView.Row as WeltalixDataSet.ArticlesRow;

                if (articlesRow != null && articlesRow.RowState != DataRowState.Detached)
                {
                    using (SolidBrush brush = new SolidBrush(e.ForeColor))
                    {
                        // Draw Title

                        if (!articlesRow.IsTitleNull())
                        {
                            // Same eight-digit padding and sixth-character test as in the other
                            // two lists.
                            string articleID = string.Format("{0:00000000}", articlesRow.ArticleID);

                            string displayTitle;

                            if (articleID[5] == '7')
                            {
                                displayTitle = string.Format("[Photo] {0}", articlesRow.Title);
                            }
                            else
                            {
                                displayTitle = articlesRow.Title;
                            }

                            Rectangle titleBounds = this.titledContainerControlTOC.CalculateColumnRectangle("Title", e.Bounds.Y, e.Bounds.Height);
                            e.Graphics.DrawString(displayTitle, e.Font, brush, titleBounds, leftTextStringFormat);
                        }

                        // Draw Byline

                        if (!articlesRow.IsBylineNull())
                        {
                            Rectangle bylineBounds = this.titledContainerControlTOC.CalculateColumnRectangle("Byline", e.Bounds.Y, e.Bounds.Height);
                            e.Graphics.DrawString(articlesRow.Byline, e.Font, brush, bylineBounds, leftTextStringFormat);
                        }

                        // Draw Page

                        if (!articlesRow.IsPagesNull())
                        {
                            string page = articlesRow.Pages;

                            // Only the first page before any comma is drawn, as in the other
                            // lists.
                            if (page.Contains(","))
                            {
                                page = page.Split(',')[0];
                            }

                            Rectangle pageBounds = this.titledContainerControlTOC.CalculateColumnRectangle("Page", e.Bounds.Y, e.Bounds.Height);
                            e.Graphics.DrawString(page, e.Font, brush, pageBounds, leftTextStringFormat);
                        }

                        // Draw The ReadArticle Glyph

                        Rectangle readArticleBounds = this.titledContainerControlTOC.CalculateColumnRectangle("ReadArticle", e.Bounds.Y, e.Bounds.Height);
                        e.Graphics.DrawImageUnscaled(this.glyphReadArticleBitmap, readArticleBounds.X + Utility.CenterMinZero(this.glyphReadArticleBitmap.Width, readArticleBounds.Width), readArticleBounds.Y + Utility.CenterMinZero(this.glyphReadArticleBitmap.Height, readArticleBounds.Height));
                    }
                }
            }
        }

        private void listBoxTOC_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Row height is the font height plus two pixels, matching the other lists.
            e.ItemHeight = this.listBoxTOC.Font.Height + 2;
        }

        private void listBoxTOC_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reset first so that only a valid DataRowView row can become the selected
            // table-of-contents article.
            this.selectedTOCArticlesRow = null;

            if (this.listBoxTOC.SelectedIndex != -1)
            {
                DataRowView dataRowView = this.listBoxTOC.Items[this.listBoxTOC.SelectedIndex] as DataRowView;

                if (dataRowView != null)
                {
                    this.selectedTOCArticlesRow = dataRowView.Row as WeltalixDataSet.ArticlesRow;
                }
            }

            this.UpdateSelectedArticleInformation();
        }

        /// <summary>
        /// The sources area is a fixed 279-pixel-wide column starting at (10, 20), with a 10-pixel
        /// bottom margin. For example, a control 600 pixels high gives a height of 570.
        /// </summary>
        private Rectangle SourcesRectangle
        {
            get
            {
                int x = 10;
                int y = 20;
                int width = 279;
                int height = this.Height - y - 10;

                return new Rectangle(x, y, width, height);
            }
        }

        /// <summary>
        /// The tab area starts 10 pixels to the right of the sources area, at x = 299, and keeps a
        /// 10-pixel right margin. For example, a control 1000 pixels wide gives a width of 691.
        /// </summary>
        private Rectangle TabRectangle
        {
            get
            {
                int x = this.SourcesRectangle.Right + 10;
                int y = 20;
                int width = this.Width - x - 10;
                int height = this.Height - y - 10;

                return new Rectangle(x, y, width, height);
            }
        }

        /// <summary>
        /// Spans the whole width with 10-pixel side margins, leaving no room for the sources
        /// column. For example, a width of 1000 gives 980.
        /// </summary>
        private Rectangle WholeShelfTabRectangle
        {
            get
            {
                int x = 10;
                int y = 20;
                int width = this.Width - x - 10;
                int height = this.Height - y - 10;

                return new Rectangle(x, y, width, height);
            }
        }

        /// <summary>
        /// Runs the control's one-time setup: shelf border bitmaps, text formats, database
        /// connections, cached categories and years, then each sub-view's initializer, and finally
        /// the initialized flag.
        /// </summary>
        private void InitializeObject()
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;

            this.BitmapLeftTile = GradientImages.ShelfLeftTile;
            this.BitmapTopTile = GradientImages.ShelfTopTile;
            this.BitmapRightTile = GradientImages.ShelfRightTile;
            this.BitmapBottomTile = GradientImages.ShelfBottomTile;

            this.BitmapTopLeftCorner = GradientImages.ShelfTopLeftCorner;
            this.BitmapTopRightCorner = GradientImages.ShelfTopRightCorner;
            this.BitmapBottomLeftCorner = GradientImages.ShelfBottomLeftCorner;
            this.BitmapBottomRightCorner = GradientImages.ShelfBottomRightCorner;

            // These formats are used by every DrawItem handler. Text is vertically centered on one
            // line and cut with an ellipsis when it overflows its column.
            this.leftTextStringFormat = new StringFormat();
            this.leftTextStringFormat.Alignment = StringAlignment.Near;
            this.leftTextStringFormat.LineAlignment = StringAlignment.Center;
            this.leftTextStringFormat.Trimming = StringTrimming.EllipsisCharacter;
            this.leftTextStringFormat.FormatFlags = StringFormatFlags.NoWrap;

            // The same settings aligned to the far edge, used here only for the year in the
            // CoverDate column.
            this.rightTextStringFormat = new StringFormat();
            this.rightTextStringFormat.Alignment = StringAlignment.Far;
            this.rightTextStringFormat.LineAlignment = StringAlignment.Center;
            this.rightTextStringFormat.Trimming = StringTrimming.EllipsisCharacter;
            this.rightTextStringFormat.FormatFlags = StringFormatFlags.NoWrap;

            // The connection strings are set before the GetData calls below, which query through
            // these adapters.
            this.authorsTableAdapter.Connection.ConnectionString = RuntimeInformation.ConnectionString;
            this.categoriesTableAdapter.Connection.ConnectionString = RuntimeInformation.ConnectionString;
            this.yearsTableAdapter.Connection.ConnectionString = RuntimeInformation.ConnectionString;
            this.issuesTableAdapter.Connection.ConnectionString = RuntimeInformation.ConnectionString;
            this.articlesTableAdapter.Connection.ConnectionString = RuntimeInformation.ConnectionString;

            using (WeltalixDataSet.CategoriesDataTable categoriesDataTable = this.categoriesTableAdapter.GetData())
            {
                foreach (WeltalixDataSet.CategoriesRow categoriesRow in categoriesDataTable)
                {
                    // For duplicate CategoryIDs, the first category name read is kept and later
                    // ones are ignored.
                    if (!this.categoriesDictionary.ContainsKey(categoriesRow.CategoryID))
                    {
                        this.categoriesDictionary[categoriesRow.CategoryID] = categoriesRow.Category;
                    }
                }
            }

            using (WeltalixDataSet.YearsDataTable yearsDataTable = this.yearsTableAdapter.GetData())
            {
                foreach (WeltalixDataSet.YearsRow yearsRow in yearsDataTable)
                {
                    // Years are added in the order the query returns them, with no check for
                    // duplicates.
                    this.yearsList.Add(yearsRow.Year);
                }
            }

            // The sub-view initializers run after the categories and years have been cached,
            // starting with CreateWidgets.
            this.CreateWidgets();
            this.InitializeSources();
            this.InitializeBrowseByCategory();
            this.InitializeBrowseByCover();
            this.InitializeBrowseByCoverZoomed();
            this.InitializeSearch();
            this.InitializeTOC();
            this.InitializeSelectedArticle();

            // The drive-change event is subscribed only when not in hard-disk mode.
            if (!RuntimeInformation.HardDiskMode)
            {
                RuntimeInformation.DVDManagerComponent.LoadedOurDriveInfoCollectionChanged += new EventHandler(this.DVDManagerComponent_LoadedDriveInfoCollectionChanged);
            }

            // The flag is set last, so it becomes true only after every initializer above has
            // returned without throwing.
            this.initialized = true;
        }
    }
}
