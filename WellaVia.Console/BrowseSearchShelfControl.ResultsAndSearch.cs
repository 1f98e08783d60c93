/*
 * Drives the browse, cover, table-of-contents and full-text search views of the shelf control. The
 * code reads the selections in the author, category, year and issue list boxes and turns them into
 * filters for the issues and articles table adapters. It then refills the bound datasets and keeps
 * the previous selection wherever that row still exists. Each view has a helper that maps the list
 * box's selected item back to a typed row, and an action that opens that row's article and then
 * closes the shelf. Search builds a basic or advanced full-text query on the UI thread and runs it
 * and the article lookup on a background worker. On completion it pairs each hit with its article
 * row and drops hits that found none.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using WellaVia.Core;
using System.Collections.Generic;
using WellaVia.UI;
using WellaVia.Console.WeltalixDataSetTableAdapters;
using System.Windows.Forms.VisualStyles;

using Lucene.Net.Documents;
using Lucene.Net.Search;
using Lucene.Net.Analysis.Standard;

namespace WellaVia.Console
{
    public partial class BrowseSearchShelfControl : ShelfControl
    {
        /// <summary>
        /// Rebuilds the issue list from the current author, category, year and source selections
        /// plus the issue search text, then reselects the previously selected issue by ID if it is
        /// still among the results.
        /// </summary>
        private void UpdateIssueListBox()
        {
            if (searchColumnControlIssue.Locked == true)
            {
                // Don't update if we are in the editing mode.
                return;
            }
            
            WeltalixDataSet.AuthorsRow authorsRow = SelectedAuthorsRow();
            WeltalixDataSet.CategoriesRow categoriesRow = SelectedCategoriesRow();
            WeltalixDataSet.YearsRow yearsRow = SelectedYearsRow();
            WeltalixDataSet.IssuesRow issuesRow = SelectedIssuesRow();

            // -1 stands for "nothing selected" in each of these four values, and that convention
            // is what BuildQuery receives.
            long authorID = (authorsRow == null) ? -1 : authorsRow.AuthorID;
            long categoryID = (categoriesRow == null) ? -1 : categoriesRow.CategoryID;
            long year = (yearsRow == null) ? -1 : yearsRow.Year;
            long issueID = (issuesRow == null) ? -1 : issuesRow.IssueID;
            string searchText = searchColumnControlIssue.SearchText;
            IssueSearchColumn issueSearchColumn = IssueSearchColumn.None;

            // The search text is classified. A parsable date becomes a cover-date pattern, and a
            // short number becomes an issue number. Anything else keeps column None and the text
            // unchanged.
            if (!Utility.IsEmpty(searchText))
            {
                try
                {
                    // DateTime.Parse throws on text it cannot read, and the catch below is the
                    // path for non-dates. It uses the current culture, so whether text like
                    // "3/4/1990" counts as a date, and which day it means, depends on the machine
                    // settings.
                    DateTime dateTime = DateTime.Parse(searchText);

                    issueSearchColumn = IssueSearchColumn.CoverDate;
                    // The date is rewritten in year-month-day form wrapped in percent signs, so a
                    // text parsed as 4 March 1990 becomes "%1990-03-04%".
                    searchText = string.Format("%{0:yyyy-MM-dd}%", dateTime);
                }
                catch (Exception)
                {
                    // Only numeric text of at most four characters that does not end in "0" is
                    // taken as an issue number. For example, "0042" qualifies, while "120" and
                    // "12345" fall through with column None.
                    if (Utility.IsNumeric(searchText) == true
                        && searchText.Length <= 4
                        && !searchText.EndsWith("0"))
                    {
                        // Leading zeros are stripped, so "0042" becomes "42". Because the last
                        // character is known not to be "0", this loop can never empty the string.
                        while (searchText.StartsWith("0"))
                        {
                            searchText = searchText.Substring(1);
                        }

                        issueSearchColumn = IssueSearchColumn.IssueNumber;
                    }
                }
            }

            long firstYear = -1;
            long lastYear = -1;
            long[] issueIDList = null;

            // Only a DVD source narrows by year range; every other source leaves both years at -1,
            // and issueIDList stays null on this path.
            if (selectedSourcesEntry is SourcesEntryDVD)
            {
                SourcesEntryDVD sourcesEntryDVD = selectedSourcesEntry as SourcesEntryDVD;

                firstYear = sourcesEntryDVD.FirstYear;
                lastYear = sourcesEntryDVD.LastYear;
            }

            // When BuildQuery returns false nothing is refreshed, and the list box keeps its
            // previous contents and selection.
            if (issuesTableAdapter.BuildQuery(authorID, categoryID, year, searchText, issueSearchColumn, firstYear, lastYear, issueIDList) == true)
            {
                // The flag is held true for the whole refill, clear and reselect sequence, and is
                // lowered only after EndUpdate.
                browseByCategoryResetInProgress = true;
                listBoxIssue.BeginUpdate();
                issuesTableAdapter.ExecuteQuery(weltalixDataSetBrowseByCategory.Issues);
                // The selection is reset before the reselect loop so that the loop's SelectedIndex
                // == -1 test starts out true.
                listBoxIssue.SelectedIndex = -1;
                ClearListBoxSelection(listBoxIssue);

                if (issueID != -1)
                {
                    // The loop stops at the first matching IssueID, because setting SelectedIndex
                    // makes its condition false. The row index i in the Issues table is used
                    // directly as the list box index.
                    for (int i = 0; listBoxIssue.SelectedIndex == -1 && i < weltalixDataSetBrowseByCategory.Issues.Count; i++)
                    {
                        if (issueID == weltalixDataSetBrowseByCategory.Issues[i].IssueID)
                        {
                            listBoxIssue.SelectedIndex = i;
                        }
                    }
                }

                listBoxIssue.EndUpdate();
                browseByCategoryResetInProgress = false;
                // Invalidate followed by Update forces an immediate repaint rather than waiting
                // for the next paint message.
                listBoxIssue.Invalidate();
                listBoxIssue.Update();
            }
        }

        /// <summary>
        /// Refills the browse-by-category article list from the author, category, year, issue and
        /// source filters. It then restores the selected article by ID and refreshes the count and
        /// detail displays.
        /// </summary>
        private void UpdateBrowseByCategoryResults()
        {
            WeltalixDataSet.AuthorsRow authorsRow = SelectedAuthorsRow();
            WeltalixDataSet.CategoriesRow categoriesRow = SelectedCategoriesRow();
            WeltalixDataSet.YearsRow yearsRow = SelectedYearsRow();
            WeltalixDataSet.IssuesRow issuesRow = SelectedIssuesRow();

            long authorID = (authorsRow == null) ? -1 : authorsRow.AuthorID;
            long categoryID = (categoriesRow == null) ? -1 : categoriesRow.CategoryID;
            long year = (yearsRow == null) ? -1 : yearsRow.Year;
            long issueID = (issuesRow == null) ? -1 : issuesRow.IssueID;

            // With no filter at all and either no source or the complete collection, the article
            // table is emptied instead of queried. The view stays blank until the user narrows the
            // choice.
            if (authorID == -1
                && categoryID == -1
                && year == -1
                && issueID == -1
                && (selectedSourcesEntry == null || selectedSourcesEntry is SourcesEntryCompleteCollection))
            {
                weltalixDataSetBrowseByCategory.Articles.Clear();

                selectedBrowseByCategoryArticlesRow = null;
            }
            else
            {
                // The selected article's ID is read before the query so the selection can be found
                // again by ID in the refilled table.
                long articleID = (selectedBrowseByCategoryArticlesRow == null) ? -1 : selectedBrowseByCategoryArticlesRow.ArticleID;
                long firstYear = -1;
                long lastYear = -1;
                long[] articleIDList = null;

                if (selectedSourcesEntry is SourcesEntryDVD)
                {
                    SourcesEntryDVD sourcesEntryDVD = selectedSourcesEntry as SourcesEntryDVD;

                    firstYear = sourcesEntryDVD.FirstYear;
                    lastYear = sourcesEntryDVD.LastYear;
                }
                else if (selectedSourcesEntry is SourcesEntryReadingList)
                {
                    // A reading-list source becomes an explicit list of article IDs, one per
                    // entry, in entry order.
                    SourcesEntryReadingList sourcesEntryReadingList = selectedSourcesEntry as SourcesEntryReadingList;
                    ReadingListEntryDescriptor[] readingListEntryDescriptorList = readingListManagerComponent.GetReadingListEntries(sourcesEntryReadingList.ReadingListID);

                    if (readingListEntryDescriptorList != null && readingListEntryDescriptorList.Length > 0)
                    {
                        articleIDList = new long[readingListEntryDescriptorList.Length];

                        for (int i = 0; i < readingListEntryDescriptorList.Length; i++)
                        {
                            articleIDList[i] = readingListEntryDescriptorList[i].ArticleID;
                        }
                    }

                    // An empty or missing reading list still yields a non-null list holding the
                    // single value 0. The query therefore gets an ID list rather than the null
                    // that the other sources pass.
                    if (articleIDList == null)
                    {
                        articleIDList = new long[] { 0 };
                    }
                }

                // BeginUpdate comes before the query so the refill and the reselection appear as
                // one change.
                listBoxBrowseByCategoryArticles.BeginUpdate();
                articlesTableAdapter.BuildQuery(authorID, categoryID, year, issueID, firstYear, lastYear, articleIDList);
                articlesTableAdapter.ExecuteQuery(weltalixDataSetBrowseByCategory.Articles);

                // With no prior selection, or when the prior article is absent from the new
                // results, both the list box and the cached row end up unselected. Otherwise both
                // point at the same row index.
                if (articleID == -1)
                {
                    listBoxBrowseByCategoryArticles.SelectedIndex = -1;
                    selectedBrowseByCategoryArticlesRow = null;
                }
                else
                {
                    int selectedArticlesRowIndex = -1;

                    for (int i = 0; selectedArticlesRowIndex == -1 && i < weltalixDataSetBrowseByCategory.Articles.Count; i++)
                    {
                        if (weltalixDataSetBrowseByCategory.Articles[i].ArticleID == articleID)
                        {
                            selectedArticlesRowIndex = i;
                        }
                    }

                    if (selectedArticlesRowIndex == -1)
                    {
                        listBoxBrowseByCategoryArticles.SelectedIndex = -1;
                        selectedBrowseByCategoryArticlesRow = null;
                    }
                    else
                    {
                        listBoxBrowseByCategoryArticles.SelectedIndex = selectedArticlesRowIndex;
                        selectedBrowseByCategoryArticlesRow = weltalixDataSetBrowseByCategory.Articles[selectedArticlesRowIndex];
                    }
                }

                listBoxBrowseByCategoryArticles.EndUpdate();
                listBoxBrowseByCategoryArticles.Invalidate();
                listBoxBrowseByCategoryArticles.Update();
            }

            // Both refreshes run on every path, including the cleared one.
            UpdateArticleCount();
            UpdateSelectedArticleInformation();
        }

        /// <summary>
        /// Each Selected...Row helper maps a list box's selected item back to its typed row. It
        /// returns null when nothing is selected, when the item is not a DataRowView, or when the
        /// item's row is of another type.
        /// </summary>
        private WeltalixDataSet.AuthorsRow SelectedAuthorsRow()
        {
            if (listBoxAuthor.SelectedIndex == -1)
            {
                return null;
            }

            // The as casts turn an unexpected item or row type into null rather than an exception.
            DataRowView dataRowView = listBoxAuthor.Items[listBoxAuthor.SelectedIndex] as DataRowView;
            if (dataRowView == null)
            {
                return null;
            }

            WeltalixDataSet.AuthorsRow authorsRow = dataRowView.Row as WeltalixDataSet.AuthorsRow;
            if (authorsRow == null)
            {
                return null;
            }

            return authorsRow;
        }

        private WeltalixDataSet.CategoriesRow SelectedCategoriesRow()
        {
            if (listBoxCategory.SelectedIndex == -1)
            {
                return null;
            }

            DataRowView dataRowView = listBoxCategory.Items[listBoxCategory.SelectedIndex] as DataRowView;
            if (dataRowView == null)
            {
                return null;
            }

            WeltalixDataSet.CategoriesRow categoriesRow = dataRowView.Row as WeltalixDataSet.CategoriesRow;
            if (categoriesRow == null)
            {
                return null;
            }

            return categoriesRow;
        }

        private WeltalixDataSet.YearsRow SelectedYearsRow()
        {
            if (listBoxYear.SelectedIndex == -1)
            {
                return null;
            }

            DataRowView dataRowView = listBoxYear.Items[listBoxYear.SelectedIndex] as DataRowView;
            if (dataRowView == null)
            {
                return null;
            }

            WeltalixDataSet.YearsRow yearsRow = dataRowView.Row as WeltalixDataSet.YearsRow;
            if (yearsRow == null)
            {
                return null;
            }

            return yearsRow;
        }

        private WeltalixDataSet.IssuesRow SelectedIssuesRow()
        {
            if (listBoxIssue.SelectedIndex == -1)
            {
                return null;
            }

            DataRowView dataRowView = listBoxIssue.Items[listBoxIssue.SelectedIndex] as DataRowView;
            if (dataRowView == null)
            {
                return null;
            }

            WeltalixDataSet.IssuesRow issuesRow = dataRowView.Row as WeltalixDataSet.IssuesRow;
            if (issuesRow == null)
            {
                return null;
            }

            return issuesRow;
        }

        /// <summary>
        /// Reads the live list box selection, unlike the cached selectedBrowseByCategoryArticlesRow
        /// field that UpdateBrowseByCategoryResults maintains.
        /// </summary>
        private WeltalixDataSet.ArticlesRow SelectedBrowseByCategoryArticlesRow()
        {
            if (listBoxBrowseByCategoryArticles.SelectedIndex == -1)
            {
                return null;
            }

            DataRowView dataRowView = listBoxBrowseByCategoryArticles.Items[listBoxBrowseByCategoryArticles.SelectedIndex] as DataRowView;
            if (dataRowView == null)
            {
                return null;
            }

            WeltalixDataSet.ArticlesRow articlesRow = dataRowView.Row as WeltalixDataSet.ArticlesRow;
            if (articlesRow == null)
            {
                return null;
            }

            return articlesRow;
        }

        /// <summary>
        /// With no selection, an info message is shown and nothing opens. Otherwise
        /// IssueReadyToOpen is asked, with true, whether the article's issue can be opened. Only
        /// then are the open-article event and the close event raised, in that order.
        /// </summary>
        private void Action_ReadSelectedBrowseByCategoryArticle()
        {
            WeltalixDataSet.ArticlesRow articlesRow = SelectedBrowseByCategoryArticlesRow();
            if (articlesRow == null)
            {
                MessageForm.Show(this, RuntimeInformation.ProductTitle, "Please select an article to read.", MessageFormIcon.Info, MessageFormButtons.OK);
                return;
            }

            if (IssueReadyToOpen(articlesRow.IssueID, true) == false)
            {
                return;
            }

            OnOpenArticle(new OpenArticleEventArgs(new ArticleManager(articlesRow)));
            OnClose(EventArgs.Empty);
        }

        /// <summary>
        /// -1 in browseByCoverYear means all years, so resetting and rebuilding shows every issue.
        /// </summary>
        public void ResetCovers()
        {
            browseByCoverYear = -1;

            UpdateCovers();
        }

        /// <summary>
        /// Rebuilds the cover grid. It clears the grid, queries issues for the chosen year or for
        /// all years, adds one cover per issue with its thumbnail, and then updates the year button
        /// label.
        /// </summary>
        public void UpdateCovers()
        {
            coversControl.BeginUpdate();
            coversControl.ClearCovers();

            if (browseByCoverYear == -1)
            {
                issuesTableAdapter.BuildQuery();
            }
            else
            {
                issuesTableAdapter.BuildQuery(browseByCoverYear);
            }

            issuesTableAdapter.ExecuteQuery(weltalixDataSetBrowseByCover.Issues);

            foreach (WeltalixDataSet.IssuesRow issuesRow in weltalixDataSetBrowseByCover.Issues)
            {
                // The thumbnail group name is the issue name lower-cased with ".djvu" removed,
                // then cut according to its length. Names of 15 or 24 characters keep their first
                // 6, names of 29 keep their first 11, and any other length is used whole. For
                // example, a 15-character "abcdef123456789" becomes "abcdef".
                string thumbnailGroupFilename = issuesRow.IssueName.ToLower();
                thumbnailGroupFilename = thumbnailGroupFilename.Replace(".djvu", string.Empty);

                if (thumbnailGroupFilename.Length == 15
                    || thumbnailGroupFilename.Length == 24)
                {
                    thumbnailGroupFilename = thumbnailGroupFilename.Substring(0, 6);
                }
                else if (thumbnailGroupFilename.Length == 29)
                {
                    thumbnailGroupFilename = thumbnailGroupFilename.Substring(0, 11);
                }

                // Covers are added in query row order, each pairing an issue descriptor with the
                // thumbnail fetched under that group name.
                coversControl.AddCover(new CoverDescriptor(Helpers.MakeIssueDescriptor(issuesRow), RuntimeInformation.ThumbnailManager.Get(thumbnailGroupFilename)));
            }

            coversControl.EndUpdate();
            // The label is refreshed here so it always matches the year the query just used.
            UpdateYearSelectorUI();
        }

        /// <summary>
        /// The button shows "All Years" for the -1 value and the year number otherwise.
        /// </summary>
        public void UpdateYearSelectorUI()
        {
            if (browseByCoverYear == -1)
            {
                bitmapButtonWidgetYearSelector.Label = "All Years";
            }
            else
            {
                bitmapButtonWidgetYearSelector.Label = browseByCoverYear.ToString();
            }
        }

        #region Browse By Cover Zoomed TOC

        /// <summary>
        /// Shows the article list for the zoomed cover's issue. The cover display gets the same
        /// descriptor, and a null descriptor empties the list instead of querying.
        /// </summary>
        private void UpdateBrowseByCoverZoomedTOC()
        {
            listBoxBrowseByCoverZoomedTOC.BeginUpdate();

            coverDisplayControlBrowseByCoverZoomedTOC.IssueDescriptor = browseByCoverZoomedIssueDescriptor;

            if (browseByCoverZoomedIssueDescriptor == null)
            {
                weltalixDataSetBrowseByCoverZoomed.Articles.Clear();
            }
            else
            {
                articlesTableAdapter.BuildQuery(browseByCoverZoomedIssueDescriptor.IssueID);
                articlesTableAdapter.ExecuteQuery(weltalixDataSetBrowseByCoverZoomed.Articles);
            }

            listBoxBrowseByCoverZoomedTOC.EndUpdate();
        }

        private WeltalixDataSet.ArticlesRow SelectedBrowseByCoverZoomedTOCArticlesRow()
        {
            if (listBoxBrowseByCoverZoomedTOC.SelectedIndex == -1)
            {
                return null;
            }

            DataRowView dataRowView = listBoxBrowseByCoverZoomedTOC.Items[listBoxBrowseByCoverZoomedTOC.SelectedIndex] as DataRowView;
            if (dataRowView == null)
            {
                return null;
            }

            WeltalixDataSet.ArticlesRow articlesRow = dataRowView.Row as WeltalixDataSet.ArticlesRow;
            if (articlesRow == null)
            {
                return null;
            }

            return articlesRow;
        }

        /// <summary>
        /// Same open sequence as the browse-by-category action, driven by the zoomed
        /// table-of-contents list.
        /// </summary>
        private void Action_ReadSelectedBrowseByCoverZoomedTOCArticle()
        {
            WeltalixDataSet.ArticlesRow articlesRow = SelectedBrowseByCoverZoomedTOCArticlesRow();
            if (articlesRow == null)
            {
                MessageForm.Show(this, RuntimeInformation.ProductTitle, "Please select an article to read.", MessageFormIcon.Info, MessageFormButtons.OK);
                return;
            }

            if (IssueReadyToOpen(articlesRow.IssueID, true) == false)
            {
                return;
            }

            OnOpenArticle(new OpenArticleEventArgs(new ArticleManager(articlesRow)));
            OnClose(EventArgs.Empty);
        }

        #endregion

        #region TOC

        /// <summary>
        /// Works like the zoomed view, but uses openIssueDescriptor and the TOC dataset. Separate
        /// datasets let the TOC, zoomed TOC and browse lists hold different article rows while
        /// sharing one articlesTableAdapter.
        /// </summary>
        private void UpdateTOC()
        {
            listBoxTOC.BeginUpdate();

            coverDisplayControlTOC.IssueDescriptor = openIssueDescriptor;

            if (openIssueDescriptor == null)
            {
                weltalixDataSetTOC.Articles.Clear();
            }
            else
            {
                articlesTableAdapter.BuildQuery(openIssueDescriptor.IssueID);
                articlesTableAdapter.ExecuteQuery(weltalixDataSetTOC.Articles);
            }

            listBoxTOC.EndUpdate();
        }

        private WeltalixDataSet.ArticlesRow SelectedTOCArticlesRow()
        {
            if (listBoxTOC.SelectedIndex == -1)
            {
                return null;
            }

            DataRowView dataRowView = listBoxTOC.Items[listBoxTOC.SelectedIndex] as DataRowView;
            if (dataRowView == null)
            {
                return null;
            }

            WeltalixDataSet.ArticlesRow articlesRow = dataRowView.Row as WeltalixDataSet.ArticlesRow;
            if (articlesRow == null)
            {
                return null;
            }

            return articlesRow;
        }

        private void Action_ReadSelectedTOCArticle()
        {
            WeltalixDataSet.ArticlesRow articlesRow = SelectedTOCArticlesRow();
            if (articlesRow == null)
            {
                MessageForm.Show(this, RuntimeInformation.ProductTitle, "Please select an article to read.", MessageFormIcon.Info, MessageFormButtons.OK);
                return;
            }

            if (IssueReadyToOpen(articlesRow.IssueID, true) == false)
            {
                return;
            }

            OnOpenArticle(new OpenArticleEventArgs(new ArticleManager(articlesRow)));
            OnClose(EventArgs.Empty);
        }

        #endregion

        #region Search

        /// <summary>
        /// Clears all five search fields, restores the full year range, drops previous full-text
        /// results and empties the results list, then refreshes the count and detail panes.
        /// </summary>
        private void ResetSearch()
        {
            searchFieldControlBasic.SearchText = null;
            searchFieldControlAllWords.SearchText = null;
            searchFieldControlExactPhrase.SearchText = null;
            searchFieldControlAnyWords.SearchText = null;
            searchFieldControlWithoutWords.SearchText = null;

            // The start year takes the last entry of yearsList and the end year the first, so
            // yearsList must hold at least one year.
            advancedSearchStartYear = yearsList[yearsList.Count - 1];
            advancedSearchEndYear = yearsList[0];
            UpdateAdvancedSearchStartEndYearUI();

            fullTextResults = null;

            listBoxSearchResultsArticles.BeginUpdate();
            listBoxSearchResultsArticles.Items.Clear();
            listBoxSearchResultsArticles.EndUpdate();

            UpdateArticleCount();
            UpdateSelectedArticleInformation();
        }

        /// <summary>
        /// Builds the two year menus with one item per year, in yearsList order. Each item's Tag
        /// holds the year as a boxed long, which the click handlers and the enablement passes unbox
        /// with a (long) cast.
        /// </summary>
        private void InitializeAdvancedSearchStartEndYearContextMenus()
        {
            foreach (long year in yearsList)
            {
                ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Text = year.ToString();
                toolStripMenuItem.Tag = year;
                toolStripMenuItem.Click += new EventHandler(toolStripMenuItemAdvancedSearchStartYear_Click);
                contextMenuStripAdvancedSearchStartYear.Items.Add(toolStripMenuItem);

                toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Text = year.ToString();
                toolStripMenuItem.Tag = year;
                toolStripMenuItem.Click += new EventHandler(toolStripMenuItemAdvancedSearchEndYear_Click);
                contextMenuStripAdvancedSearchEndYear.Items.Add(toolStripMenuItem);
            }

            advancedSearchStartYear = yearsList[yearsList.Count - 1];
            advancedSearchEndYear = yearsList[0];
            UpdateAdvancedSearchStartEndYearUI();
        }

        /// <summary>
        /// Enables only start years no later than the current end year, and pulls the start year
        /// down if it lies beyond the end. For example, a start of 1995 with the end changed to
        /// 1990 becomes 1990.
        /// </summary>
        private void UpdateAdvancedSearchStartYearContextMenu()
        {
            foreach (ToolStripMenuItem toolStripMenuItem in contextMenuStripAdvancedSearchStartYear.Items)
            {
                long year = (long)toolStripMenuItem.Tag;

                toolStripMenuItem.Enabled = year <= advancedSearchEndYear;
            }

            if (advancedSearchStartYear > advancedSearchEndYear)
            {
                advancedSearchStartYear = advancedSearchEndYear;
            }

            UpdateAdvancedSearchStartEndYearUI();
        }

        /// <summary>
        /// Mirrors the start-year pass: end years before the start are disabled, and an end year
        /// before the start is raised to it.
        /// </summary>
        private void UpdateAdvancedSearchEndYearContextMenu()
        {
            foreach (ToolStripMenuItem toolStripMenuItem in contextMenuStripAdvancedSearchEndYear.Items)
            {
                long year = (long)toolStripMenuItem.Tag;

                toolStripMenuItem.Enabled = year >= advancedSearchStartYear;
            }

            if (advancedSearchEndYear < advancedSearchStartYear)
            {
                advancedSearchEndYear = advancedSearchStartYear;
            }

            UpdateAdvancedSearchStartEndYearUI();
        }

        /// <summary>
        /// Picking a start year refreshes only the end menu, since only the end side can become
        /// inconsistent with the new start.
        /// </summary>
        private void toolStripMenuItemAdvancedSearchStartYear_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
            if (toolStripMenuItem != null)
            {
                advancedSearchStartYear = (long)(toolStripMenuItem.Tag);
                UpdateAdvancedSearchEndYearContextMenu();
            }
        }

        /// <summary>
        /// Picking an end year refreshes only the start menu, which may clamp the start year down.
        /// </summary>
        private void toolStripMenuItemAdvancedSearchEndYear_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
            if (toolStripMenuItem != null)
            {
                advancedSearchEndYear = (long)(toolStripMenuItem.Tag);
                UpdateAdvancedSearchStartYearContextMenu();
            }
        }

        private void UpdateAdvancedSearchStartEndYearUI()
        {
            bitmapButtonWidgetAdvancedSearchStartYear.Label = advancedSearchStartYear.ToString();
            bitmapButtonWidgetAdvancedSearchEndYear.Label = advancedSearchEndYear.ToString();
        }

        /// <summary>
        /// Runs a full-text search, and is ignored while a previous search is still busy. The
        /// results list is cleared first, then the query is built for the current mode. Any other
        /// mode returns without searching.
        /// </summary>
        private void Action_PerformSearch()
        {
            if (backgroundWorkerSearch.IsBusy == true)
            {
                return;
            }

            listBoxSearchResultsArticles.BeginUpdate();
            listBoxSearchResultsArticles.Items.Clear();
            listBoxSearchResultsArticles.EndUpdate();

            bool valid;

            if (browseShelfMode == BrowseShelfMode.BasicSearch)
            {
                valid = fullTextSearch.BuildBasicQuery(searchFieldControlBasic.SearchText);
            }
            else if (browseShelfMode == BrowseShelfMode.AdvancedSearch)
            {
                valid = fullTextSearch.BuildAdvancedQuery(
                    searchFieldControlAllWords.SearchText,
                    searchFieldControlExactPhrase.SearchText,
                    searchFieldControlAnyWords.SearchText,
                    searchFieldControlWithoutWords.SearchText);
            }
            else
            {
                return;
            }

            // An invalid query shows an error, and no progress dialog is opened.
            if (!valid)
            {
                MessageForm.Show(this, "WellaVia", "One or more search terms is invalid.", MessageFormIcon.Error, MessageFormButtons.OK);
                return;
            }            

            // The worker is handed to a modal dialog with a Cancel button. DoWork and
            // RunWorkerCompleted below do the querying and the list filling.
            using (MessageForm messageForm = new MessageForm("Search", "Searching...", MessageFormIcon.Info, MessageFormButtons.Cancel, backgroundWorkerSearch))
            {
                messageForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Runs on a worker thread and touches no list box. It executes the full-text query,
        /// collects distinct article IDs in hit order, and loads the matching article rows, within
        /// the advanced search year range, into the search results dataset.
        /// </summary>
        private void backgroundWorkerSearch_DoWork(object sender, DoWorkEventArgs e)
        {
            weltalixDataSetSearchResults.Articles.Clear();

            // A null result leaves fullTextResults null, which RunWorkerCompleted treats as no
            // results, and the cleared table stays empty.
            fullTextResults = fullTextSearch.ExecuteQuery();

            if (fullTextResults == null)
            {
                return;
            }

            List<long> list = new List<long>();

            // Repeated article IDs are skipped with List.Contains, which scans the list each time.
            // For example, hits for articles 7, 3 and 7 give the ID list {7, 3}.
            foreach (FullTextResult fullTextResult in fullTextResults)
            {
                if (!list.Contains(fullTextResult.ArticleID))
                    list.Add(fullTextResult.ArticleID);
            }

            // Author, category, year and issue are all -1, so only the year range and the ID list
            // narrow this query.
            articlesTableAdapter.BuildQuery(-1, -1, -1, -1, advancedSearchStartYear, advancedSearchEndYear, list.ToArray());
            articlesTableAdapter.ExecuteQuery(weltalixDataSetSearchResults.Articles);
        }

        /// <summary>
        /// Runs after the worker finishes. It links each hit to its article row by ID, keeps only
        /// the hits that found a row, in hit order, and shows them.
        /// </summary>
        private void backgroundWorkerSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (fullTextResults != null)
            {
                Dictionary<long, FullTextResult> map = new Dictionary<long, FullTextResult>();

                foreach (FullTextResult fullTextResult in fullTextResults)
                {
                    // For a repeated ID only the first hit enters the map, so a later hit with the
                    // same ID gets no row from the loop below.
                    if (map.ContainsKey(fullTextResult.ArticleID))
                    {
                        System.Console.WriteLine("What!");
                    }
                    else
                    {
                        map.Add(fullTextResult.ArticleID, fullTextResult);
                    }
                }

                foreach (WeltalixDataSet.ArticlesRow articlesRow in weltalixDataSetSearchResults.Articles)
                {
                    if (map.ContainsKey(articlesRow.ArticleID))
                    {
                        map[articlesRow.ArticleID].ArticlesRow = articlesRow;
                    }
                }

                // Hits whose article did not come back from the query are dropped. For example,
                // ten hits with three unmatched leave seven in the list.
                List<FullTextResult> list = new List<FullTextResult>();

                foreach (FullTextResult fullTextResult in fullTextResults)
                {
                    if (fullTextResult.ArticlesRow != null)
                    {
                        list.Add(fullTextResult);
                    }
                }

                fullTextResults = list.ToArray();

                listBoxSearchResultsArticles.BeginUpdate();
                // The list box holds FullTextResult objects rather than DataRowView items, which
                // is why the selection helper reads ArticlesRow from the item.
                listBoxSearchResultsArticles.Items.AddRange(fullTextResults);
                listBoxSearchResultsArticles.SelectedIndex = -1;
                listBoxSearchResultsArticles.EndUpdate();
            }

            // The count is refreshed whether or not there were results.
            UpdateArticleCount();
        }

        private void PerformSearchInternal()
        {
        }

        /// <summary>
        /// Returns null when nothing is selected or the selected item is not a FullTextResult;
        /// otherwise it returns that result's linked row.
        /// </summary>
        private WeltalixDataSet.ArticlesRow SelectedSearchResultsArticlesRow()
        {
            if (listBoxSearchResultsArticles.SelectedIndex == -1)
            {
                return null;
            }

            FullTextResult fullTextResult = listBoxSearchResultsArticles.Items[listBoxSearchResultsArticles.SelectedIndex] as FullTextResult;
            if (fullTextResult == null)
            {
                return null;
            }

            return fullTextResult.ArticlesRow;
        }

        /// <summary>
        /// Same open sequence as the other read actions, driven by the search results list.
        /// </summary>
        private void Action_ReadSelectedSearchResultsArticle()
        {
            WeltalixDataSet.ArticlesRow articlesRow = SelectedSearchResultsArticlesRow();
            if (articlesRow == null)
            {
                MessageForm.Show(this, RuntimeInformation.ProductTitle, "Please select an article to read.", MessageFormIcon.Info, MessageFormButtons.OK);
                return;
            }

            if (IssueReadyToOpen(articlesRow.IssueID, true) == false)
            {
                return;
            }

            OnOpenArticle(new OpenArticleEventArgs(new ArticleManager(articlesRow)));
            OnClose(EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The component container is released only when disposing is true, so the finalizer
            // path leaves managed objects alone; base.Dispose runs in either case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
