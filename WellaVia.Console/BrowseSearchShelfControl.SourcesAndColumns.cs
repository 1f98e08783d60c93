/*
 * Sets up the browse and search panels of the shelf and keeps their visibility, layout, source
 * list and category filters in step with the chosen mode and source. The Initialize methods attach
 * each list box to its container and register its columns. SetBrowseShelfMode switches controls on
 * and off for the new mode, then refreshes the article count and the selected-article labels,
 * which both read the mode. The source list is rebuilt as the complete-collection entry, then disc
 * entries, then reading lists, restoring the earlier selection when it is still present. The four
 * browse-by-category columns (contributor, category, year, issue) narrow one another: each
 * unlocked column requeries from the other columns' selections and the selected disc's year range.
 */
using WellaVia.UI;
using Lucene.Net.Index;
using Lucene.Net.Search;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using System.Text;
using System.Windows.Forms;

namespace WellaVia.Console
{
  public partial class BrowseSearchShelfControl : ShelfControl
  {
    /// <summary>
    /// Each of the two Update calls below already runs UpdateSources. The lines after them rebuild
    /// the same order into the list box (complete collection first, then discs, then reading lists)
    /// and leave the selection as it is.
    /// </summary>
    private void InitializeSources()
    {
      titledContainerControlSources.AddColumnDescriptor(new ColumnDescriptor("Sources", "Sources", 4, 200));
      titledContainerControlSources.ChildControl = listBoxSources;
      UpdateDVDSources();
      UpdateReadingListSources();
      listBoxSources.BeginUpdate();
      sourcesEntryList.Clear();
      listBoxSources.Items.Clear();
      sourcesEntryList.Add(sourcesEntryCompleteCollection);
      if (sourcesEntryDVDList.Count != 0)
      {
        sourcesEntryList.AddRange(sourcesEntryDVDList.ToArray());
      }
      if (sourcesEntryReadingListList.Count != 0)
      {
        sourcesEntryList.AddRange(sourcesEntryReadingListList.ToArray());
      }
      listBoxSources.Items.AddRange(sourcesEntryList.ToArray());
      listBoxSources.EndUpdate();
    }

    private void InitializeBrowseByCategory()
    {
      // The two arrays are parallel: index i of the list box array pairs with index i of the
      // search column array. ResetCategories and LockDownSearchColumns loop over both using the
      // list box array's length, so the two must stay the same length and order.
      browseByCategoryListBoxArray = new ListBox[] { listBoxAuthor, listBoxCategory, listBoxYear, listBoxIssue };
      browseByCategorySearchColumnControlArray = new SearchColumnControl[] { searchColumnControlAuthor, searchColumnControlCategory, searchColumnControlYear, searchColumnControlIssue };
      searchColumnControlAuthor.ListBox = listBoxAuthor;
      searchColumnControlAuthor.AddColumnDescriptor(new ColumnDescriptor("Contributor", "Contributor", 2, -2));
      searchColumnControlCategory.ListBox = listBoxCategory;
      searchColumnControlCategory.AddColumnDescriptor(new ColumnDescriptor("Category", "Category", 2, -2));
      searchColumnControlYear.ListBox = listBoxYear;
      searchColumnControlYear.AddColumnDescriptor(new ColumnDescriptor("Year", "Year", 2, -2));
      searchColumnControlIssue.ListBox = listBoxIssue;
      searchColumnControlIssue.AddColumnDescriptor(new ColumnDescriptor("Issue", "Issue", 2, -2));
      // Only the Issue column gets a second descriptor, so its header also shows the cover date.
      searchColumnControlIssue.AddColumnDescriptor(coverDateSearchColumnDescriptor);
      titledContainerControlBrowseByCategoryArticles.ChildControl = listBoxBrowseByCategoryArticles;
      titledContainerControlBrowseByCategoryArticles.AddColumnDescriptor(browseByCategoryArticlesIssueColumnDescriptor);
      titledContainerControlBrowseByCategoryArticles.AddColumnDescriptor(browseByCategoryArticlesCoverDateColumnDescriptor);
      titledContainerControlBrowseByCategoryArticles.AddColumnDescriptor(browseByCategoryArticlesTitleColumnDescriptor);
      titledContainerControlBrowseByCategoryArticles.AddColumnDescriptor(browseByCategoryArticlesBylineColumnDescriptor);
      titledContainerControlBrowseByCategoryArticles.AddColumnDescriptor(browseByCategoryArticlesPageColumnDescriptor);
      titledContainerControlBrowseByCategoryArticles.AddColumnDescriptor(browseByCategoryArticlesReadArticleColumnDescriptor);
      // This call must come after the arrays above are assigned, because ResetCategories loops
      // over them.
      ResetCategories();
    }

    private void InitializeBrowseByCover()
    {
      borderContainerControlBrowseByCover.ChildControl = coversControl;
      // Any exception while the year menu is built is caught and ignored, which leaves whatever
      // items were already added.
      try
      {
        ToolStripMenuItem toolStripMenuItem;

        toolStripMenuItem = new ToolStripMenuItem();
        toolStripMenuItem.Font = this.Font;
        toolStripMenuItem.Text = "All Years";
        // The Tag is a long. The value -1 marks the all-years entry, matching this file's use of
        // -1 for "no year" or "no selection".
        toolStripMenuItem.Tag = -1L;
        toolStripMenuItem.Click += new EventHandler(toolStripMenuItemSelectYear_Click);
        contextMenuStripSelectYear.Items.Add(toolStripMenuItem);
        contextMenuStripSelectYear.Items.Add(new ToolStripSeparator());
        // After the separator, one item is added for each year in yearsList, in that list's order,
        // and each shares the same click handler.
        foreach (long year in yearsList)
        {
          toolStripMenuItem = new ToolStripMenuItem();
          toolStripMenuItem.Font = this.Font;
          toolStripMenuItem.Text = year.ToString();
          toolStripMenuItem.Tag = year;
          toolStripMenuItem.Click += new EventHandler(toolStripMenuItemSelectYear_Click);
          contextMenuStripSelectYear.Items.Add(toolStripMenuItem);
        }
      }
      catch (Exception)
      {
      }
    }

    private void InitializeBrowseByCoverZoomed()
    {
      titledContainerControlBrowseByCoverZoomedTOC.ChildControl = listBoxBrowseByCoverZoomedTOC;
      titledContainerControlBrowseByCoverZoomedTOC.AddColumnDescriptor(browseByCoverZoomedTOCTitleColumnDescriptor);
      titledContainerControlBrowseByCoverZoomedTOC.AddColumnDescriptor(browseByCoverZoomedTOCBylineColumnDescriptor);
      titledContainerControlBrowseByCoverZoomedTOC.AddColumnDescriptor(browseByCoverZoomedTOCPageColumnDescriptor);
      titledContainerControlBrowseByCoverZoomedTOC.AddColumnDescriptor(browseByCoverZoomedTOCReadArticleColumnDescriptor);
    }

    private void InitializeSearch()
    {
      // The year context menus are built before the result list is configured.
      InitializeAdvancedSearchStartEndYearContextMenus();
      titledContainerControlSearchResultsArticles.ChildControl = listBoxSearchResultsArticles;
      titledContainerControlSearchResultsArticles.AddColumnDescriptor(searchResultsArticlesIssueColumnDescriptor);
      titledContainerControlSearchResultsArticles.AddColumnDescriptor(searchResultsArticlesCoverDateColumnDescriptor);
      titledContainerControlSearchResultsArticles.AddColumnDescriptor(searchResultsArticlesTitleColumnDescriptor);
      titledContainerControlSearchResultsArticles.AddColumnDescriptor(searchResultsArticlesBylineColumnDescriptor);
      // A relevance column appears only in the search-results list, not in the category or
      // table-of-contents lists.
      titledContainerControlSearchResultsArticles.AddColumnDescriptor(searchResultsArticlesRelevanceColumnDescriptor);
      titledContainerControlSearchResultsArticles.AddColumnDescriptor(searchResultsArticlesPageColumnDescriptor);
      titledContainerControlSearchResultsArticles.AddColumnDescriptor(searchResultsArticlesReadArticleColumnDescriptor);
    }

    private void InitializeTOC()
    {
      titledContainerControlTOC.ChildControl = listBoxTOC;
      titledContainerControlTOC.AddColumnDescriptor(tocTitleColumnDescriptor);
      titledContainerControlTOC.AddColumnDescriptor(tocBylineColumnDescriptor);
      titledContainerControlTOC.AddColumnDescriptor(tocPageColumnDescriptor);
      titledContainerControlTOC.AddColumnDescriptor(tocReadArticleColumnDescriptor);
    }

    private void InitializeSelectedArticle()
    {
      borderContainerControlSelectedArticle.ChildControl = panelSelectArticle;
    }

    /// <summary>
    /// Mode transitions are checked against the old value of browseShelfMode, so they must run
    /// before the assignment below. Going from advanced to basic resets the search. Going from
    /// basic to advanced copies non-empty basic text into the all-words field.
    /// </summary>
    private void SetBrowseShelfMode(BrowseShelfMode newBrowseShelfMode)
    {
      if (browseShelfMode == BrowseShelfMode.AdvancedSearch && newBrowseShelfMode == BrowseShelfMode.BasicSearch)
      {
        // Advanced to Basic
        ResetSearch();
      }
      else if (browseShelfMode == BrowseShelfMode.BasicSearch && newBrowseShelfMode == BrowseShelfMode.AdvancedSearch && !Core.Utility.IsEmpty(searchFieldControlBasic.SearchText))
      {
        // Basic to Advanced
        searchFieldControlAllWords.SearchText = searchFieldControlBasic.SearchText;
      }
      browseShelfMode = newBrowseShelfMode;

      // In the zoomed-cover and table-of-contents modes, the sources list and the reading-list and
      // eject buttons are hidden.
      titledContainerControlSources.Visible = browseShelfMode != BrowseShelfMode.BrowseByCoverZoomed && browseShelfMode != BrowseShelfMode.TableOfContents;
      bitmapButtonWidgetAddReadingList.Visible = browseShelfMode != BrowseShelfMode.BrowseByCoverZoomed && browseShelfMode != BrowseShelfMode.TableOfContents;
      bitmapButtonWidgetDeleteReadingList.Visible = browseShelfMode != BrowseShelfMode.BrowseByCoverZoomed && browseShelfMode != BrowseShelfMode.TableOfContents;
      bitmapButtonWidgetEditReadingList.Visible = browseShelfMode != BrowseShelfMode.BrowseByCoverZoomed && browseShelfMode != BrowseShelfMode.TableOfContents;
      bitmapButtonWidgetEjectDisc.Visible = browseShelfMode != BrowseShelfMode.BrowseByCoverZoomed && browseShelfMode != BrowseShelfMode.TableOfContents;
      // The two browse buttons appear in the three browse modes. The cover button stays latched in
      // both the plain and the zoomed cover modes.
      bitmapButtonWidgetBrowseByCategory.Visible = browseShelfMode == BrowseShelfMode.BrowseByCover || browseShelfMode == BrowseShelfMode.BrowseByCoverZoomed || browseShelfMode == BrowseShelfMode.BrowseByCategory;
      bitmapButtonWidgetBrowseByCategory.Latched = browseShelfMode == BrowseShelfMode.BrowseByCategory;
      bitmapButtonWidgetBrowseByCover.Visible = browseShelfMode == BrowseShelfMode.BrowseByCover || browseShelfMode == BrowseShelfMode.BrowseByCoverZoomed || browseShelfMode == BrowseShelfMode.BrowseByCategory;
      bitmapButtonWidgetBrowseByCover.Latched = browseShelfMode == BrowseShelfMode.BrowseByCover || browseShelfMode == BrowseShelfMode.BrowseByCoverZoomed;
      // The basic and advanced search buttons appear in both search modes, and each is latched
      // only in its own mode.
      bitmapButtonWidgetBasicSearch.Visible = browseShelfMode == BrowseShelfMode.BasicSearch || browseShelfMode == BrowseShelfMode.AdvancedSearch;
      bitmapButtonWidgetBasicSearch.Latched = browseShelfMode == BrowseShelfMode.BasicSearch;
      bitmapButtonWidgetAdvancedSearch.Visible = browseShelfMode == BrowseShelfMode.BasicSearch || browseShelfMode == BrowseShelfMode.AdvancedSearch;
      bitmapButtonWidgetAdvancedSearch.Latched = browseShelfMode == BrowseShelfMode.AdvancedSearch;
      bitmapButtonWidgetResetCategories.Visible = browseShelfMode == BrowseShelfMode.BrowseByCategory;
      masterPanelBrowseByCategory.Visible = browseShelfMode == BrowseShelfMode.BrowseByCategory;
      bitmapButtonWidgetYearSelector.Visible = browseShelfMode == BrowseShelfMode.BrowseByCover;
      masterPanelBrowseByCover.Visible = browseShelfMode == BrowseShelfMode.BrowseByCover;
      masterPanelBrowseByCoverTOC.Visible = browseShelfMode == BrowseShelfMode.BrowseByCoverZoomed;
      masterPanelTOC.Visible = browseShelfMode == BrowseShelfMode.TableOfContents;
      bitmapButtonWidgetShowAllCovers.Visible = browseShelfMode == BrowseShelfMode.BrowseByCoverZoomed;
      masterPanelSearch.Visible = browseShelfMode == BrowseShelfMode.BasicSearch || browseShelfMode == BrowseShelfMode.AdvancedSearch;
      bitmapButtonWidgetResetSearch.Visible = browseShelfMode == BrowseShelfMode.BasicSearch || browseShelfMode == BrowseShelfMode.AdvancedSearch;
      bitmapButtonWidgetSearchGo.Visible = browseShelfMode == BrowseShelfMode.BasicSearch || browseShelfMode == BrowseShelfMode.AdvancedSearch;
      // Basic mode shows the single search field. Advanced mode shows the four labeled word fields
      // and the start and end year buttons.
      searchFieldControlBasic.Visible = browseShelfMode == BrowseShelfMode.BasicSearch;
      labelAllWords.Visible = browseShelfMode == BrowseShelfMode.AdvancedSearch;
      searchFieldControlAllWords.Visible = browseShelfMode == BrowseShelfMode.AdvancedSearch;
      labelExactPhrase.Visible = browseShelfMode == BrowseShelfMode.AdvancedSearch;
      searchFieldControlExactPhrase.Visible = browseShelfMode == BrowseShelfMode.AdvancedSearch;
      labelAnyWords.Visible = browseShelfMode == BrowseShelfMode.AdvancedSearch;
      searchFieldControlAnyWords.Visible = browseShelfMode == BrowseShelfMode.AdvancedSearch;
      labelWithoutWords.Visible = browseShelfMode == BrowseShelfMode.AdvancedSearch;
      searchFieldControlWithoutWords.Visible = browseShelfMode == BrowseShelfMode.AdvancedSearch;
      labelWithYearBetween.Visible = browseShelfMode == BrowseShelfMode.AdvancedSearch;
      labelYearAnd.Visible = browseShelfMode == BrowseShelfMode.AdvancedSearch;
      bitmapButtonWidgetAdvancedSearchStartYear.Visible = browseShelfMode == BrowseShelfMode.AdvancedSearch;
      bitmapButtonWidgetAdvancedSearchEndYear.Visible = browseShelfMode == BrowseShelfMode.AdvancedSearch;

      // The results list is placed just below the lowest visible search control, with 6 px side
      // margins and a 3 px bottom gap. For example, if searchFieldControlBasic.Bottom is 30 in a
      // 500x400 panel, top is 36 and the bounds become (6, 36, 488, 361).
      if (browseShelfMode == BrowseShelfMode.BasicSearch)
      {
        int top = searchFieldControlBasic.Bottom + 6;
        titledContainerControlSearchResultsArticles.Bounds = new Rectangle(6, top, masterPanelSearch.Width - 12, masterPanelSearch.Height - top - 3);
      }
      else if (browseShelfMode == BrowseShelfMode.AdvancedSearch)
      {
        int top = bitmapButtonWidgetAdvancedSearchStartYear.Bottom + 3;
        titledContainerControlSearchResultsArticles.Bounds = new Rectangle(6, top, masterPanelSearch.Width - 12, masterPanelSearch.Height - top - 3);
      }

      // The selected-article panel is hidden only in BrowseByCover mode. Otherwise its left edge
      // depends on whether the sources list is showing, and its width keeps a 164 px right margin.
      masterPanelSelectedArticle.Visible = browseShelfMode != BrowseShelfMode.BrowseByCover;
      if (browseShelfMode != BrowseShelfMode.BrowseByCover)
      {
        Rectangle newMasterPanelSelectedArticleBounds;
        if (browseShelfMode == BrowseShelfMode.BrowseByCoverZoomed || browseShelfMode == BrowseShelfMode.TableOfContents)
        {
          // With the sources list hidden, the panel starts at x = 16. For a control Width of 1000,
          // its width is 1000 - 16 - 164 = 820.
          newMasterPanelSelectedArticleBounds = new Rectangle(16, masterPanelSelectedArticle.Top, Width - 16 - 164, masterPanelSelectedArticle.Height);
        }
        else
        {
          // With the sources list visible, the panel starts at x = 305. For a control Width of
          // 1000, its width is 1000 - 305 - 164 = 531.
          newMasterPanelSelectedArticleBounds = new Rectangle(305, masterPanelSelectedArticle.Top, Width - 305 - 164, masterPanelSelectedArticle.Height);
        }
        // The bounds are assigned only when they differ from the current ones.
        if (masterPanelSelectedArticle.Bounds != newMasterPanelSelectedArticleBounds)
        {
          masterPanelSelectedArticle.Bounds = newMasterPanelSelectedArticleBounds;
        }
      }

      if (browseShelfMode == BrowseShelfMode.BrowseByCover)
      {
        coversControl.Focus();
      }

      // Both refreshes read browseShelfMode, so they run after the mode and visibility are set.
      // Invalidate followed by Update repaints at once rather than waiting for the next paint.
      UpdateArticleCount();
      UpdateSelectedArticleInformation();
      Invalidate();
      Update();
    }

    /// <summary>
    /// Returns false when no issue row has this ID. Otherwise it returns true when
    /// RuntimeInformation.GetIssueFileName yields a non-null name for the first row's year and
    /// issue name, with prompt passed through. The data table is disposed by the using block.
    /// </summary>
    public bool IssueReadyToOpen(long issueID, bool prompt)
    {
      using (WeltalixDataSet.IssuesDataTable issuesDataTable = issuesTableAdapter.GetDataByIssueID(issueID))
      {
        if (issuesDataTable.Count == 0)
        {
          return false;
        }
        else
        {
          return RuntimeInformation.GetIssueFileName(issuesDataTable[0].Year, issuesDataTable[0].IssueName, prompt) != null;
        }
      }
    }

    private void UpdateReadingListSources()
    {
      // The entries are rebuilt from scratch each time. A null array leaves no reading-list
      // entries, and UpdateSources still runs.
      ReadingListDescriptor[] readingLists = readingListManagerComponent.GetReadingLists();

      sourcesEntryReadingListList.Clear();
      if (readingLists != null)
      {
        foreach (ReadingListDescriptor readingList in readingLists)
        {
          sourcesEntryReadingListList.Add(new SourcesEntryReadingList(readingList.ReadingListID, readingList.Title));
        }
      }
      UpdateSources();
    }

    private void UpdateDVDSources()
    {
      // One entry is added for each loaded drive. Each entry carries that disc's first and last
      // year from DiscYearRange and a title built from the volume label and drive name.
      Collection<OurDriveInfo> driveCollection = RuntimeInformation.DVDManagerComponent.LoadedOurDriveInfoCollection;

      sourcesEntryDVDList.Clear();
      foreach (OurDriveInfo driveInfo in driveCollection)
      {
        long firstYear;
        long lastYear;

        RuntimeInformation.DiscYearRange(driveInfo, out firstYear, out lastYear);
        sourcesEntryDVDList.Add(new SourcesEntryDVD(driveInfo, firstYear, lastYear, RuntimeInformation.DiscDisplayTitleWithDriveName(driveInfo.VolumeLabel, driveInfo.Name)));
      }
      UpdateSources();
    }

    /// <summary>
    /// sourcesUpdateInProgress is true while the list is cleared and refilled. The previous
    /// selection is found again by Equals, and selectedSourcesEntry is replaced with the matching
    /// new instance.
    /// </summary>
    private void UpdateSources()
    {
      sourcesUpdateInProgress = true;
      sourcesEntryList.Clear();
      sourcesEntryList.Add(sourcesEntryCompleteCollection);
      if (sourcesEntryDVDList.Count != 0)
      {
        sourcesEntryList.AddRange(sourcesEntryDVDList.ToArray());
      }
      if (sourcesEntryReadingListList.Count != 0)
      {
        sourcesEntryList.AddRange(sourcesEntryReadingListList.ToArray());
      }
      listBoxSources.BeginUpdate();
      listBoxSources.Items.Clear();
      listBoxSources.Items.AddRange(sourcesEntryList.ToArray());
      listBoxSources.SelectedIndex = -1;
      // The loop stops at the first entry equal to selectedSourcesEntry. If none matches, the
      // selection stays at -1.
      for (int n = 0; listBoxSources.SelectedIndex == -1 && n < sourcesEntryList.Count; n++)
      {
        if (sourcesEntryList[n].Equals(selectedSourcesEntry))
        {
          listBoxSources.SelectedIndex = n;
          selectedSourcesEntry = sourcesEntryList[n];
        }
      }
      // The flag is cleared before the fallback below, so selecting index 0 happens with it off.
      // For example, when the selected disc is ejected, nothing matches and the
      // complete-collection entry at index 0 becomes selected.
      sourcesUpdateInProgress = false;
      listBoxSources.EndUpdate();

      if (listBoxSources.SelectedIndex == -1)
      {
        listBoxSources.SelectedIndex = 0;
      }
      listBoxSources.Invalidate();
    }

    /// <summary>
    /// Counts the items in the list that belongs to the current mode. BrowseByCover matches no
    /// branch, so it shows 0.
    /// </summary>
    private void UpdateArticleCount()
    {
      int articlesCount = 0;

      if (browseShelfMode == BrowseShelfMode.BrowseByCategory)
      {
        articlesCount = listBoxBrowseByCategoryArticles.Items.Count;
      }
      else if (browseShelfMode == BrowseShelfMode.BrowseByCoverZoomed)
      {
        articlesCount = listBoxBrowseByCoverZoomedTOC.Items.Count;
      }
      else if (browseShelfMode == BrowseShelfMode.TableOfContents)
      {
        articlesCount = listBoxTOC.Items.Count;
      }
      else if (browseShelfMode == BrowseShelfMode.BasicSearch || browseShelfMode == BrowseShelfMode.AdvancedSearch)
      {
        articlesCount = listBoxSearchResultsArticles.Items.Count;
      }
      // Only a count of exactly 1 gets the singular label. For example, 0 gives "0 Articles" and 3
      // gives "3 Articles".
      if (articlesCount == 1)
      {
        bitmapButtonWidgetArticleCount.Label = "1 Article";
      }
      else
      {
        bitmapButtonWidgetArticleCount.Label = string.Format("{0} Articles", articlesCount);
      }
    }

    private void UpdateSelectedArticleInformation()
    {
      // The row is chosen by mode. BrowseByCover leaves it null, which makes all four labels null
      // below.
      WeltalixDataSet.ArticlesRow articlesRow = null;

      if (browseShelfMode == BrowseShelfMode.BrowseByCategory)
      {
        articlesRow = selectedBrowseByCategoryArticlesRow;
      }
      else if (browseShelfMode == BrowseShelfMode.BrowseByCoverZoomed)
      {
        articlesRow = selectedBrowseByCoverZoomedTOCArticlesRow;
      }
      else if (browseShelfMode == BrowseShelfMode.TableOfContents)
      {
        articlesRow = selectedTOCArticlesRow;
      }
      else if (browseShelfMode == BrowseShelfMode.BasicSearch || browseShelfMode == BrowseShelfMode.AdvancedSearch)
      {
        articlesRow = selectedSearchResultsArticlesRow;
      }

      string articleTitle = null;
      string articleCategory = null;
      string articleInfo = null;
      string articlePages = null;

      // A detached row is treated the same as no selection.
      if (articlesRow != null && articlesRow.RowState != DataRowState.Detached)
      {
        if (!articlesRow.IsTitleNull())
        {
          articleTitle = articlesRow.Title;
        }

        // Up to three category names are joined with ", ". An ID is skipped when it is null or
        // missing from categoriesDictionary. For example, if Category0ID is unknown and the other
        // two map to A and B, the result is "A, B".
        StringBuilder articleCategoryStringBuilder = new StringBuilder();
        if (!articlesRow.IsCategory0IDNull() && categoriesDictionary.ContainsKey(articlesRow.Category0ID))
        {
          articleCategoryStringBuilder.Append(categoriesDictionary[articlesRow.Category0ID]);
        }

        if (!articlesRow.IsCategory1IDNull() && categoriesDictionary.ContainsKey(articlesRow.Category1ID))
        {
          if (articleCategoryStringBuilder.Length != 0)
          {
            articleCategoryStringBuilder.Append(", ");
          }
          articleCategoryStringBuilder.Append(categoriesDictionary[articlesRow.Category1ID]);
        }

        if (!articlesRow.IsCategory2IDNull() && categoriesDictionary.ContainsKey(articlesRow.Category2ID))
        {
          if (articleCategoryStringBuilder.Length != 0)
          {
            articleCategoryStringBuilder.Append(", ");
          }
          articleCategoryStringBuilder.Append(categoriesDictionary[articlesRow.Category2ID]);
        }

        if (articleCategoryStringBuilder.Length != 0)
        {
          articleCategory = articleCategoryStringBuilder.ToString();
        }

        // The body is trimmed and gets a trailing period unless it is empty or already ends with a
        // period or a double quote. For example, "Walk daily" becomes "Walk daily.".
        if (!articlesRow.IsTitleNull())
        {
          articleInfo = articlesRow.Body.Trim();
          if (articleInfo.Length != 0 && !articleInfo.EndsWith(".") && !articleInfo.EndsWith("\""))
          {
            articleInfo += ".";
          }
        }

        // An empty Pages value gives "Pages:". "3,5" gives "Pages: 3, 5". "7" gives "Page: 7".
        if (Core.Utility.IsEmpty(articlesRow.Pages))
        {
          articlePages = "Pages:";
        }
        else if (articlesRow.Pages.Contains(","))
        {
          articlePages = string.Format("Pages: {0}", articlesRow.Pages.Replace(",", ", "));
        }
        else
        {
          articlePages = string.Format("Page: {0}", articlesRow.Pages);
        }
      }

      labelArticleTitle.Text = articleTitle;
      labelArticleCategory.Text = articleCategory;
      labelArticleInfo.Text = articleInfo;
      labelArticlePages.Text = articlePages;
    }

    private void ResetCategories()
    {
      // browseByCategoryResetInProgress stays true while every column's search text, lock,
      // selection and enabled state are cleared in code.
      browseByCategoryResetInProgress = true;
      for (int columnIndex = 0; columnIndex < browseByCategoryListBoxArray.Length; columnIndex++)
      {
        browseByCategorySearchColumnControlArray[columnIndex].SearchText = null;
        browseByCategorySearchColumnControlArray[columnIndex].Locked = false;
        ClearListBoxSelection(browseByCategoryListBoxArray[columnIndex]);
        browseByCategoryListBoxArray[columnIndex].Enabled = true;
      }
      browseByCategoryResetInProgress = false;

      // With every column unlocked and unselected, none of the four queries is narrowed by another
      // column, only by the selected disc's year range. The results are then refreshed from the
      // cleared columns.
      using (new WaitCursor())
      {
        UpdateAuthorListBox();
        UpdateCategoryListBox();
        UpdateYearListBox();
        UpdateIssueListBox();
        UpdateBrowseByCategoryResults();
      }
    }

    // Under Mono a data-bound list goes back to its first row when -1 is set from another row.
    private static void ClearListBoxSelection(ListBox listBox)
    {
      // An index of 0 or -1 goes straight to -1.
      if (listBox.SelectedIndex > 0)
      {
        listBox.SelectedIndex = 0;
      }
      listBox.SelectedIndex = -1;
    }

    // After a user selects a particular value for searching, we lock down all other search columns to preserve that state
    private void LockDownSearchColumns(ListBox currentListBox)
    {
      // Every other column that is enabled and has a selection is disabled and marked Locked. The
      // Update list box methods return early for locked columns, so those lists and their
      // selections stay fixed. The list box passed in stays enabled.
      for (int columnIndex = 0; columnIndex < browseByCategoryListBoxArray.Length; columnIndex++)
      {
        if (browseByCategoryListBoxArray[columnIndex] != currentListBox && browseByCategoryListBoxArray[columnIndex].Enabled && browseByCategoryListBoxArray[columnIndex].SelectedIndex != -1)
        {
          browseByCategoryListBoxArray[columnIndex].Enabled = false;
          browseByCategorySearchColumnControlArray[columnIndex].Locked = true;
          browseByCategorySearchColumnControlArray[columnIndex].Invalidate();
        }
      }
    }

    private void UpdateAuthorListBox()
    {
      // A locked column is left untouched, keeping its rows and its selection.
      if (searchColumnControlAuthor.Locked)
      {
        return;
      }

      WeltalixDataSet.AuthorsRow authorsRow = SelectedAuthorsRow();
      WeltalixDataSet.CategoriesRow categoriesRow = SelectedCategoriesRow();
      WeltalixDataSet.YearsRow yearsRow = SelectedYearsRow();
      WeltalixDataSet.IssuesRow issuesRow = SelectedIssuesRow();

      // A missing selection in any column is passed on as -1.
      long authorID = authorsRow == null ? -1L : authorsRow.AuthorID;
      long categoryID = categoriesRow == null ? -1L : categoriesRow.CategoryID;
      long selectedYear = yearsRow == null ? -1L : yearsRow.Year;
      long issueID = issuesRow == null ? -1L : issuesRow.IssueID;

      long firstYear = -1L;
      long lastYear = -1L;
      long[] authorIDList = null;
      // Only a disc source narrows the query by year range. Other sources leave both years at -1.
      if (selectedSourcesEntry is SourcesEntryDVD)
      {
        SourcesEntryDVD sourcesEntryDVD = selectedSourcesEntry as SourcesEntryDVD;
        firstYear = sourcesEntryDVD.FirstYear;
        lastYear = sourcesEntryDVD.LastYear;
      }

      // The query uses the other columns' selections and this column's search text, but not the
      // selected contributor's own ID. The list is rebuilt only when BuildQuery returns true.
      if (authorsTableAdapter.BuildQuery(categoryID, selectedYear, issueID, searchColumnControlAuthor.SearchText, firstYear, lastYear, authorIDList))
      {
        browseByCategoryResetInProgress = true;
        listBoxAuthor.BeginUpdate();
        // The query fills the shared browse-by-category dataset table. The flag stays raised until
        // EndUpdate.
        authorsTableAdapter.ExecuteQuery(weltalixDataSetBrowseByCategory.Authors);
        listBoxAuthor.SelectedIndex = -1;
        ClearListBoxSelection(listBoxAuthor);
        if (authorID != -1L)
        {
          // The previous contributor is selected again if its AuthorID is still in the results.
          // Row index in the Authors table is used as the list box index, and the loop stops at
          // the first match.
          for (int index = 0; listBoxAuthor.SelectedIndex == -1 && index < weltalixDataSetBrowseByCategory.Authors.Count; index++)
          {
            if (authorID == weltalixDataSetBrowseByCategory.Authors[index].AuthorID)
            {
              listBoxAuthor.SelectedIndex = index;
            }
          }
        }
        listBoxAuthor.EndUpdate();
        browseByCategoryResetInProgress = false;
        listBoxAuthor.Invalidate();
        listBoxAuthor.Update();
      }
    }

    private void UpdateCategoryListBox()
    {
      if (searchColumnControlCategory.Locked)
      {
        return;
      }

      WeltalixDataSet.AuthorsRow authorsRow = SelectedAuthorsRow();
      WeltalixDataSet.CategoriesRow categoriesRow = SelectedCategoriesRow();
      WeltalixDataSet.YearsRow yearsRow = SelectedYearsRow();
      WeltalixDataSet.IssuesRow issuesRow = SelectedIssuesRow();

      long authorID = authorsRow == null ? -1L : authorsRow.AuthorID;
      long categoryID = categoriesRow == null ? -1L : categoriesRow.CategoryID;
      long selectedYear = yearsRow == null ? -1L : yearsRow.Year;
      long issueID = issuesRow == null ? -1L : issuesRow.IssueID;

      long firstYear = -1L;
      long lastYear = -1L;
      long[] categoryIDList = null;
      if (selectedSourcesEntry is SourcesEntryDVD)
      {
        SourcesEntryDVD sourcesEntryDVD = selectedSourcesEntry as SourcesEntryDVD;
        firstYear = sourcesEntryDVD.FirstYear;
        lastYear = sourcesEntryDVD.LastYear;
      }

      // As with contributors, the query uses the other columns' selections and this column's
      // search text, and leaves out the selected category's own ID.
      if (categoriesTableAdapter.BuildQuery(authorID, selectedYear, issueID, searchColumnControlCategory.SearchText, firstYear, lastYear, categoryIDList))
      {
        browseByCategoryResetInProgress = true;
        listBoxCategory.BeginUpdate();
        categoriesTableAdapter.ExecuteQuery(weltalixDataSetBrowseByCategory.Categories);
        listBoxCategory.SelectedIndex = -1;
        ClearListBoxSelection(listBoxCategory);
        if (categoryID != -1L)
        {
          // The previous category is selected again by CategoryID, using row index as the list box
          // index.
          for (int index = 0; listBoxCategory.SelectedIndex == -1 && index < weltalixDataSetBrowseByCategory.Categories.Count; index++)
          {
            if (categoryID == weltalixDataSetBrowseByCategory.Categories[index].CategoryID)
            {
              listBoxCategory.SelectedIndex = index;
            }
          }
        }
        listBoxCategory.EndUpdate();
        browseByCategoryResetInProgress = false;
        listBoxCategory.Invalidate();
        listBoxCategory.Update();
      }
    }

    private void UpdateYearListBox()
    {
      if (searchColumnControlYear.Locked)
      {
        return;
      }

      WeltalixDataSet.AuthorsRow authorsRow = SelectedAuthorsRow();
      WeltalixDataSet.CategoriesRow categoriesRow = SelectedCategoriesRow();
      WeltalixDataSet.YearsRow yearsRow = SelectedYearsRow();
      WeltalixDataSet.IssuesRow issuesRow = SelectedIssuesRow();

      long authorID = authorsRow == null ? -1L : authorsRow.AuthorID;
      long categoryID = categoriesRow == null ? -1L : categoriesRow.CategoryID;
      long selectedYear = yearsRow == null ? -1L : yearsRow.Year;
      long issueID = issuesRow == null ? -1L : issuesRow.IssueID;

      long firstYear = -1L;
      long lastYear = -1L;
      long[] yearList = null;
      if (selectedSourcesEntry is SourcesEntryDVD)
      {
        SourcesEntryDVD sourcesEntryDVD = selectedSourcesEntry as SourcesEntryDVD;
        firstYear = sourcesEntryDVD.FirstYear;
        lastYear = sourcesEntryDVD.LastYear;
      }

      // The query uses the contributor, category and issue selections and this column's search
      // text, and leaves out the selected year.
      if (yearsTableAdapter.BuildQuery(authorID, categoryID, issueID, searchColumnControlYear.SearchText, firstYear, lastYear, yearList))
      {
        browseByCategoryResetInProgress = true;
        listBoxYear.BeginUpdate();
        yearsTableAdapter.ExecuteQuery(weltalixDataSetBrowseByCategory.Years);
        listBoxYear.SelectedIndex = -1;
        ClearListBoxSelection(listBoxYear);
        if (selectedYear != -1L)
        {
          // The previous year is selected again by matching the Year value, not an ID, and the
          // loop stops at the first match.
          for (int index = 0; listBoxYear.SelectedIndex == -1 && index < weltalixDataSetBrowseByCategory.Years.Count; index++)
          {
            if (selectedYear == weltalixDataSetBrowseByCategory.Years[index].Year)
            {
              listBoxYear.SelectedIndex = index;
            }
          }
        }
        listBoxYear.EndUpdate();
        browseByCategoryResetInProgress = false;
        listBoxYear.Invalidate();
        listBoxYear.Update();
      }
    }
  }
}
