/*
 * A WinForms shelf control that switches between category browsing, cover browsing, basic and
 * advanced search, a zoomed cover view and a table of contents, beside a sources list that also
 * holds reading lists. The browseShelfMode value drives both OnPaint, which picks the bitmap
 * frames to draw, and OnLayout, which places the search results container in the two search modes.
 * OnLoad runs the sources, category, article-count, selected-article and cover refreshes in that
 * order. A change of sources selection then refreshes the four filter list boxes and the category
 * results. A shared editingReadingList flag changes mouse handling, sources drawing and CanClose,
 * and the Close, OpenArticle and OpenIssue events pass user actions to the host.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using WellaVia.Core;
using WellaVia.UI;

namespace WellaVia.Console
{
    public partial class BrowseSearchShelfControl : ShelfControl
    {
        #region Private Fields
        
        /// <summary>
        /// Ejector set by the host through the Ejector property. It is stored here and handed back
        /// unchanged by the getter.
        /// </summary>
        private IEjector ejector;

        /// <summary>
        /// Each group below holds references to the GradientImages bitmaps, taken once when the
        /// control is built. The single-button group has one entry per visual state: disabled,
        /// enabled, latched, pressed and selected.
        /// </summary>
        private Bitmap singleButtonDisabledBitmap = GradientImages.SingleButtonDisabled;
        private Bitmap singleButtonEnabledBitmap = GradientImages.SingleButtonEnabled;
        private Bitmap singleButtonLatchedBitmap = GradientImages.SingleButtonLatched;
        private Bitmap singleButtonPressedBitmap = GradientImages.SingleButtonPressed;
        private Bitmap singleButtonSelectedBitmap = GradientImages.SingleButtonSelected;

        /// <summary>
        /// Left and right halves of the wide two-part button. OnLayout adds the widths of the two
        /// enabled halves to centre the mode-switch button pairs.
        /// </summary>
        private Bitmap wideDoubleButtonLeftDisabledBitmap = GradientImages.WideDoubleButtonLeftDisabled;
        private Bitmap wideDoubleButtonLeftEnabledBitmap = GradientImages.WideDoubleButtonLeftEnabled;
        private Bitmap wideDoubleButtonLeftLatchedBitmap = GradientImages.WideDoubleButtonLeftLatched;
        private Bitmap wideDoubleButtonLeftPressedBitmap = GradientImages.WideDoubleButtonLeftPressed;
        private Bitmap wideDoubleButtonLeftSelectedBitmap = GradientImages.WideDoubleButtonLeftSelected;

        private Bitmap wideDoubleButtonRightDisabledBitmap = GradientImages.WideDoubleButtonRightDisabled;
        private Bitmap wideDoubleButtonRightEnabledBitmap = GradientImages.WideDoubleButtonRightEnabled;
        private Bitmap wideDoubleButtonRightLatchedBitmap = GradientImages.WideDoubleButtonRightLatched;
        private Bitmap wideDoubleButtonRightPressedBitmap = GradientImages.WideDoubleButtonRightPressed;
        private Bitmap wideDoubleButtonRightSelectedBitmap = GradientImages.WideDoubleButtonRightSelected;

        /// <summary>
        /// Nine-slice pieces for the plain panel frame. OnPaint passes them to
        /// UIHelper.PaintBitmapFrame for the sources panel, and for the whole shelf in
        /// table-of-contents mode.
        /// </summary>
        private Bitmap panelTopLeftCornerBitmap = GradientImages.PanelTopLeftCorner;
        private Bitmap panelTopTileBitmap = GradientImages.PanelTopTile;
        private Bitmap panelTopRightCornerBitmap = GradientImages.PanelTopRightCorner;
        private Bitmap panelLeftTileBitmap = GradientImages.PanelLeftTile;
        private Bitmap panelRightTileBitmap = GradientImages.PanelRightTile;
        private Bitmap panelBottomLeftCornerBitmap = GradientImages.PanelBottomLeftCorner;
        private Bitmap panelBottomTileBitmap = GradientImages.PanelBottomTile;
        private Bitmap panelBottomRightCornerBitmap = GradientImages.PanelBottomRightCorner;

        /// <summary>
        /// Frame pieces for the tab panel. OnPaint uses them for the right-hand tab area in the
        /// four split modes, and for the whole shelf in the zoomed cover mode.
        /// </summary>
        private Bitmap tabPanelTopLeftCornerEnabledBitmap = GradientImages.TabPanelTopLeftCornerEnabled;
        private Bitmap tabPanelTopTileEnabledBitmap = GradientImages.TabPanelTopTileEnabled;
        private Bitmap tabPanelTopRightCornerEnabledBitmap = GradientImages.TabPanelTopRightCornerEnabled;
        private Bitmap tabPanelLeftTileEnabledBitmap = GradientImages.TabPanelLeftTileEnabled;
        private Bitmap tabPanelRightTileEnabledBitmap = GradientImages.TabPanelRightTileEnabled;
        private Bitmap tabPanelBottomLeftCornerEnabledBitmap = GradientImages.TabPanelBottomLeftCornerEnabled;
        private Bitmap tabPanelBottomTileEnabledBitmap = GradientImages.TabPanelBottomTileEnabled;
        private Bitmap tabPanelBottomRightCornerEnabledBitmap = GradientImages.TabPanelBottomRightCornerEnabled;

        private Bitmap glyphReadArticleBitmap = GradientImages.GlyphReadArticle;
        private Bitmap scoreSelectedBitmap = GradientImages.ScoreSelected;
        private Bitmap scoreUnselectedBitmap = GradientImages.ScoreUnselected;
        
        /// <summary>
        /// Current display mode, read by the getter, OnLayout and OnPaint. The property setter does
        /// not write this field itself; it forwards to SetBrowseShelfMode.
        /// </summary>
        private BrowseShelfMode browseShelfMode;

        /// <summary>
        /// Source collections, one for each entry type: complete collection, DVD, reading list and
        /// general. They start empty.
        /// </summary>
        private SourcesEntryCompleteCollection sourcesEntryCompleteCollection = new SourcesEntryCompleteCollection();
        private List<SourcesEntryDVD> sourcesEntryDVDList = new List<SourcesEntryDVD>();
        private List<SourcesEntryReadingList> sourcesEntryReadingListList = new List<SourcesEntryReadingList>();
        private List<SourcesEntry> sourcesEntryList = new List<SourcesEntry>();
        private Dictionary<long, string> categoriesDictionary = new Dictionary<long, string>();
        private List<long> yearsList = new List<long>();
        /// <summary>
        /// Source entry under the list box selection, or null when nothing is selected or the item
        /// is not a SourcesEntry. The F2 handler reads it to decide whether a rename can start.
        /// </summary>
        private SourcesEntry selectedSourcesEntry;
        
        private ColumnDescriptor coverDateSearchColumnDescriptor = new ColumnDescriptor("CoverDate", "Cover Date", -68, -2);
        
        /// <summary>
        /// Column layout for the category-browse article list. The search-results set further down
        /// has the same issue, cover date, title, byline, page and read-article columns, plus a
        /// relevance column.
        /// </summary>
        private ColumnDescriptor browseByCategoryArticlesIssueColumnDescriptor = new ColumnDescriptor("Issue", "Issue", 4, 60);
        private ColumnDescriptor browseByCategoryArticlesCoverDateColumnDescriptor = new ColumnDescriptor("CoverDate", "Cover Date", 64, 72);
        private ColumnDescriptor browseByCategoryArticlesTitleColumnDescriptor = new ColumnDescriptor("Title", "Title", 140, -280);
        private ColumnDescriptor browseByCategoryArticlesBylineColumnDescriptor = new ColumnDescriptor("Byline", "Byline", -280, 200);
        private ColumnDescriptor browseByCategoryArticlesPageColumnDescriptor = new ColumnDescriptor("Page", "Page", -78, 30);
        private ColumnDescriptor browseByCategoryArticlesReadArticleColumnDescriptor = new ColumnDescriptor("ReadArticle", string.Empty, -40, 15);

        private StringFormat leftTextStringFormat;
        private StringFormat rightTextStringFormat;

        /// <summary>
        /// Arrays that group the category-browse list boxes and their search column controls, so
        /// they can be handled together.
        /// </summary>
        private ListBox[] browseByCategoryListBoxArray;

        private SearchColumnControl[] browseByCategorySearchColumnControlArray;

        private WeltalixDataSet.ArticlesRow selectedBrowseByCategoryArticlesRow;
        /// <summary>
        /// Guard flags for refreshes in progress. listBoxSources_SelectedIndexChanged returns early
        /// while sourcesUpdateInProgress is true, so repopulating the sources list does not set off
        /// the filter cascade for every item change.
        /// </summary>
        private bool browseByCategoryResetInProgress;
        private bool sourcesUpdateInProgress;
        
        /// <summary>
        /// Column layout for the table-of-contents article list. It starts with the title and has
        /// no issue or cover date columns.
        /// </summary>
        private ColumnDescriptor tocTitleColumnDescriptor = new ColumnDescriptor("Title", "Title", 4, -280);
        private ColumnDescriptor tocBylineColumnDescriptor = new ColumnDescriptor("Byline", "Byline", -280, 200);
        private ColumnDescriptor tocPageColumnDescriptor = new ColumnDescriptor("Page", "Page", -78, 30);
        private ColumnDescriptor tocReadArticleColumnDescriptor = new ColumnDescriptor("ReadArticle", string.Empty, -40, 15);

        private WeltalixDataSet.ArticlesRow selectedTOCArticlesRow;

        /// <summary>
        /// Column layout for the article list shown in the zoomed cover view. Its values match the
        /// table-of-contents set, but it is kept as separate instances.
        /// </summary>
        private ColumnDescriptor browseByCoverZoomedTOCTitleColumnDescriptor = new ColumnDescriptor("Title", "Title", 4, -280);
        private ColumnDescriptor browseByCoverZoomedTOCBylineColumnDescriptor = new ColumnDescriptor("Byline", "Byline", -280, 200);
        private ColumnDescriptor browseByCoverZoomedTOCPageColumnDescriptor = new ColumnDescriptor("Page", "Page", -78, 30);
        private ColumnDescriptor browseByCoverZoomedTOCReadArticleColumnDescriptor = new ColumnDescriptor("ReadArticle", string.Empty, -40, 15);

        private WeltalixDataSet.ArticlesRow selectedBrowseByCoverZoomedTOCArticlesRow;

        private ColumnDescriptor searchResultsArticlesIssueColumnDescriptor = new ColumnDescriptor("Issue", "Issue", 4, 60);
        private ColumnDescriptor searchResultsArticlesCoverDateColumnDescriptor = new ColumnDescriptor("CoverDate", "Cover Date", 64, 72);
        private ColumnDescriptor searchResultsArticlesTitleColumnDescriptor = new ColumnDescriptor("Title", "Title", 140, -380);
        private ColumnDescriptor searchResultsArticlesBylineColumnDescriptor = new ColumnDescriptor("Byline", "Byline", -380, 200);
        private ColumnDescriptor searchResultsArticlesRelevanceColumnDescriptor = new ColumnDescriptor("Relevance", "Relevance", -180, 100);
        private ColumnDescriptor searchResultsArticlesPageColumnDescriptor = new ColumnDescriptor("Page", "Page", -78, 30);
        private ColumnDescriptor searchResultsArticlesReadArticleColumnDescriptor = new ColumnDescriptor("ReadArticle", string.Empty, -40, 15);

        private WeltalixDataSet.ArticlesRow selectedSearchResultsArticlesRow;
        /// <summary>
        /// Full-text search engine and the results array it fills, used together with the
        /// search-results column set and selected row.
        /// </summary>
        private FullTextResult[] fullTextResults;

        /// <summary>
        /// Year range bounds for advanced search. Both start at -1.
        /// </summary>
        private long advancedSearchStartYear = -1;
        private long advancedSearchEndYear = -1;
        
        private FullTextSearch fullTextSearch = new FullTextSearch();

        /// <summary>
        /// Issue shown in the table of contents. The OpenIssueDescriptor setter stores it and
        /// refreshes the TOC right away.
        /// </summary>
        private IssueDescriptor openIssueDescriptor;

        private IssueDescriptor browseByCoverZoomedIssueDescriptor;
        /// <summary>
        /// Year used to filter the cover view. The year menu item handler sets it before it calls
        /// UpdateCovers.
        /// </summary>
        private long browseByCoverYear;

        /// <summary>
        /// Gate for OnLayout and listBoxSources_SelectedIndexChanged. While it is false, both
        /// return early, so no layout or filter refresh runs on controls that are only half set up.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Backing delegates for the Close, OpenArticle and OpenIssue events. They are null until a
        /// handler subscribes, which is why each On method checks them first.
        /// </summary>
        private EventHandler close;
        private OpenArticleEventHandler openArticle;
        private OpenIssueEventHandler openIssue;

        private TextBox textBoxEditReadingList;
        /// <summary>
        /// Reading-list rename state: the text box in use, whether an edit is active, and the list
        /// being renamed. While editingReadingList is true, OnMouseDown cancels the edit on clicks
        /// outside the box, the sources list draws no selection highlight, and CanClose returns
        /// false.
        /// </summary>
        private bool editingReadingList;
        private SourcesEntryReadingList editSourcesEntryReadingList;
        
        #endregion

        #region Designer Fields

        private BitmapButtonWidget bitmapButtonWidgetClose;
        private BitmapButtonWidget bitmapButtonWidgetBrowseByCategory;
        private BitmapButtonWidget bitmapButtonWidgetBrowseByCover;
        private BitmapButtonWidget bitmapButtonWidgetBasicSearch;
        private BitmapButtonWidget bitmapButtonWidgetAdvancedSearch;
        private BitmapButtonWidget bitmapButtonWidgetAddReadingList;
        private BitmapButtonWidget bitmapButtonWidgetDeleteReadingList;
        private BitmapButtonWidget bitmapButtonWidgetEditReadingList;
        private BitmapButtonWidget bitmapButtonWidgetEjectDisc;
        private BitmapButtonWidget bitmapButtonWidgetImportReadingList;
        private BitmapButtonWidget bitmapButtonWidgetEmailReadingList;
        private BitmapButtonWidget bitmapButtonWidgetResetCategories;
        private BitmapButtonWidget bitmapButtonWidgetYearSelector;
        private BitmapButtonWidget bitmapButtonWidgetShowAllCovers;
        private BitmapButtonWidget bitmapButtonWidgetSearchGo;
        private BitmapButtonWidget bitmapButtonWidgetResetSearch;
        private BitmapButtonWidget bitmapButtonWidgetAdvancedSearchStartYear;
        private BitmapButtonWidget bitmapButtonWidgetAdvancedSearchEndYear;
        private BitmapButtonWidget bitmapButtonWidgetArticleCount;
        private BitmapButtonWidget bitmapButtonWidgetReadArticle;
        private BitmapButtonWidget bitmapButtonWidgetAddArticleToReadingList;

        /// <summary>
        /// Designer container for components that need disposing with the control.
        /// </summary>
        private IContainer components;
        private MasterPanel masterPanelBrowseByCategory;
        private BindingSource authorsBindingSource;
        private WeltalixDataSet weltalixDataSetBrowseByCategory;
        private WeltalixDataSetTableAdapters.AuthorsTableAdapter authorsTableAdapter;
        private BindingSource yearsBindingSource;
        private BindingSource categoriesBindingSource;
        private WeltalixDataSetTableAdapters.CategoriesTableAdapter categoriesTableAdapter;
        private WeltalixDataSetTableAdapters.YearsTableAdapter yearsTableAdapter;
        private BindingSource issuesBindingSource;
        private WeltalixDataSetTableAdapters.IssuesTableAdapter issuesTableAdapter;
        private ImageList imageListSources;
        private SearchColumnControl searchColumnControlAuthor;
        private SearchColumnControl searchColumnControlCategory;
        private SearchColumnControl searchColumnControlYear;
        private SearchColumnControl searchColumnControlIssue;
        private ListBox listBoxAuthor;
        private ListBox listBoxCategory;
        private ListBox listBoxYear;
        private ListBox listBoxIssue;
        private ListBox listBoxBrowseByCategoryArticles;
        private TitledContainerControl titledContainerControlSources;
        private TitledContainerControl titledContainerControlBrowseByCategoryArticles;
        private BorderContainerControl borderContainerControlSelectedArticle;
        private Panel panelSelectArticle;
        private Label labelArticleTitle;
        private Label labelArticleInfo;
        private Label labelArticleCategory;
        private SplitContainer splitContainerBrowseByCategory;
        private MasterPanel masterPanelBrowseByCover;
        private BorderContainerControl borderContainerControlBrowseByCover;
        private ContextMenuStrip contextMenuStripSelectYear;
        private MasterPanel masterPanelSearch;
        private ListBox listBoxSearchResultsArticles;
        private TitledContainerControl titledContainerControlSearchResultsArticles;
        private MasterPanel masterPanelSelectedArticle;
        private MasterPanel masterPanelBrowseByCoverTOC;
        private SearchFieldControl searchFieldControlBasic;
        private SearchFieldControl searchFieldControlAllWords;
        private Label labelAllWords;
        private Label labelWithoutWords;
        private SearchFieldControl searchFieldControlWithoutWords;
        private Label labelAnyWords;
        private SearchFieldControl searchFieldControlAnyWords;
        private Label labelExactPhrase;
        private SearchFieldControl searchFieldControlExactPhrase;
        private BindingSource articlesBindingSource;
        private WeltalixDataSetTableAdapters.ArticlesTableAdapter articlesTableAdapter;
        private WeltalixDataSet weltalixDataSetBrowseByCover;
        private CoversControl coversControl;
        private SplitContainer splitContainer1;
        private ListBox listBoxSources;
        private Label labelWithYearBetween;
        private Label labelYearAnd;
        private ContextMenuStrip contextMenuStripAdvancedSearchStartYear;
        private ContextMenuStrip contextMenuStripAdvancedSearchEndYear;
        private ListBox listBoxBrowseByCoverZoomedTOC;
        private CoverDisplayControl coverDisplayControlBrowseByCoverZoomedTOC;
        private TitledContainerControl titledContainerControlBrowseByCoverZoomedTOC;
        private SplitContainer splitContainerBrowseByCoverZoomed;
        private WeltalixDataSet weltalixDataSetTOC;
        private MasterPanel masterPanelTOC;
        private SplitContainer splitContainerTOC;
        private CoverDisplayControl coverDisplayControlTOC;
        private ListBox listBoxTOC;
        private TitledContainerControl titledContainerControlTOC;
        private BindingSource articlesBindingSourceTOC;
        private WeltalixDataSet weltalixDataSetBrowseByCoverZoomed;
        private BindingSource articlesBindingSourceBrowseByCoverZoomedTOC;
        private WeltalixDataSet weltalixDataSetSearch;
        private BackgroundWorker backgroundWorkerSearch;
        private WeltalixDataSet weltalixDataSetSearchResults;
        private BindingSource articlesBindingSourceSearchResults;
        private ReadingListManagerComponent readingListManagerComponent;
        private Label labelArticlePages;

        #endregion
        
        #region Public Constructors
        
        /// <summary>
        /// Builds the designer controls, turns on ResizeRedraw, then runs InitializeObject.
        /// ResizeRedraw makes any resize repaint the whole control, so the bitmap frames, whose
        /// size depends on the control's bounds, are redrawn at the new size instead of leaving
        /// stale edges.
        /// </summary>
        public BrowseSearchShelfControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Add any initialization after the InitializeComponent() call.
            SetStyle(ControlStyles.ResizeRedraw, true);

            // Runs after InitializeComponent, so every designer field is already built when
            // InitializeObject uses it.
            InitializeObject();
        }
        
        #endregion

        #region Public Properties

        //
        // Run-Time Properties
        //

        public IEjector Ejector
        {
            get { return this.ejector; }
            set { this.ejector = value; }
        }

        /// <summary>
        /// Changing the mode goes through SetBrowseShelfMode. Assigning the current mode again does
        /// nothing, so the mode buttons can set it again with no extra work.
        /// </summary>
        public BrowseShelfMode BrowseShelfMode
        {
            get { return this.browseShelfMode; }
            set
            {
                if (browseShelfMode != value)
                {
                    SetBrowseShelfMode(value);
                }
            }
        }

        public IssueDescriptor OpenIssueDescriptor
        {
            get { return openIssueDescriptor; }
            // The setter refreshes the table of contents on every assignment, even when the same
            // descriptor is assigned again.
            set
            {
                openIssueDescriptor = value;

                UpdateTOC();
            }
        }
                
        #endregion

        #region Public Events
        
        // OnClose
        public event EventHandler Close
        {
            // The event accessors lock on the control instance, so adding and removing handlers
            // from different threads do not lose each other's changes to the delegate.
            add
            {
                lock (this)
                {
                    close += value;
                }
            }
            remove
            {
                lock (this)
                {
                    close -= value;
                }
            }
        }
        /// <summary>
        /// Raises Close only when at least one handler is attached. The close button click handler
        /// calls it with EventArgs.Empty.
        /// </summary>
        protected virtual void OnClose(EventArgs e)
        {
            if (close != null)
            {
                // Invokes the delegates.
                close(this, e);
            }
        }

        // OnOpenArticle
        public event OpenArticleEventHandler OpenArticle
        {
			add
			{
				lock ( this )
				{
					this.openArticle += value;
				}
			}
			remove
			{
				lock ( this )
				{
					this.openArticle -= value;
				}
			}
        }
        /// <summary>
        /// Raises OpenArticle with the caller's arguments when a handler is attached. Nothing
        /// happens when there are no subscribers.
        /// </summary>
        protected virtual void OnOpenArticle(OpenArticleEventArgs e)
        {
            if (this.openArticle != null)
            {
                this.openArticle(this, e);
            }
        }

        // OnOpenIssue
        public event OpenIssueEventHandler OpenIssue
        {
			add
			{
				lock ( this )
				{
					this.openIssue += value;
				}
			}
			remove
			{
				lock ( this )
				{
					this.openIssue -= value;
				}
			}
        }
        /// <summary>
        /// Raises OpenIssue with the caller's arguments when a handler is attached. Nothing happens
        /// when there are no subscribers.
        /// </summary>
        protected virtual void OnOpenIssue(OpenIssueEventArgs e)
        {
            if (this.openIssue != null)
            {
                this.openIssue(this, e);
            }
        }

        #endregion
        
        #region Protected Methods

        /// <summary>
        /// While a reading-list name is being edited, a mouse-down on the control outside the edit
        /// box's Bounds cancels the edit. A click inside the box leaves the edit running.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (editingReadingList)
            {
                if (!textBoxEditReadingList.Bounds.Contains(e.X, e.Y))
                {
                    CancelEditReadingList();
                }
            }

            // The base handler runs after the cancel check, so normal mouse-down handling and
            // MouseDown subscribers still see the click.
            base.OnMouseDown(e);
        }

        /// <summary>
        /// The base layout runs first. Nothing else happens until initialized is set, because the
        /// widgets used below may not be ready yet.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            if (!initialized)
            {
                return;
            }

            int h;

            // Centres each pair of mode-switch buttons. For example, with a width of 800 and
            // halves 100 wide each, w is 200, so the left button starts at 300 and its partner
            // starts where the left one ends.
            int w = this.wideDoubleButtonLeftEnabledBitmap.Width + this.wideDoubleButtonRightEnabledBitmap.Width;
            bitmapButtonWidgetBrowseByCategory.Left = this.Width / 2 - w / 2;
            bitmapButtonWidgetBrowseByCover.Left = bitmapButtonWidgetBrowseByCategory.Right;
            bitmapButtonWidgetBasicSearch.Left = this.Width / 2 - w / 2;
            bitmapButtonWidgetAdvancedSearch.Left = bitmapButtonWidgetBasicSearch.Right;

            // Only the two search modes change layout here. The results container fills the search
            // panel 6 pixels in from each side and stops 3 pixels above the bottom; its top
            // follows whichever input row is visible.
            switch (browseShelfMode)
            {
                case BrowseShelfMode.BasicSearch:
                    {
                        // Basic search: for example, if the field's bottom is 44 and the panel is
                        // 600 by 400, h is 50 and the results box becomes (6, 50, 588, 347).
                        h = searchFieldControlBasic.Bottom + 6;
                        titledContainerControlSearchResultsArticles.Bounds = new Rectangle(
                            6,
                            h,
                            masterPanelSearch.Width - 12,
                            masterPanelSearch.Height - h - 3);
                    }
                    break;
                case BrowseShelfMode.AdvancedSearch:
                    {
                        // Advanced search: the results start 3 pixels below the year range
                        // buttons, the lowest row of advanced inputs.
                        h = bitmapButtonWidgetAdvancedSearchStartYear.Bottom + 3;
                        titledContainerControlSearchResultsArticles.Bounds = new Rectangle(
                            6,
                            h,
                            masterPanelSearch.Width - 12,
                            masterPanelSearch.Height - h - 3);
                    }
                    break;
            }
        }

        /// <summary>
        /// At design time none of the data refreshes run, so the designer can show the control
        /// without loading sources.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (this.DesignMode == true)
            {
                return;
            }

            // Update list of sources
            UpdateSources();

            // Update browse-by-category panel
            ResetCategories();

            // Update article count
            UpdateArticleCount();

            // Update selected article panel
            UpdateSelectedArticleInformation();

            // Update browse-by-cover panel
            ResetCovers();
        }
        
        /// <summary>
        /// Only calls the base method. The frames are painted in OnPaint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }

        /// <summary>
        /// Paints the bitmap frames for the current mode, all filled with the same light grey. The
        /// four split modes draw a plain panel around the sources area and a tab panel around the
        /// tab area. Zoomed cover mode draws one tab-style frame over the whole shelf, and
        /// table-of-contents mode draws one plain frame over it. Any other mode gets no frame.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            switch (browseShelfMode)
            {
                case BrowseShelfMode.BrowseByCategory:
                case BrowseShelfMode.BrowseByCover:
                case BrowseShelfMode.BasicSearch:
                case BrowseShelfMode.AdvancedSearch:
                {
                    // Left panel.
                    UIHelper.PaintBitmapFrame(
                        this.SourcesRectangle,
                        Color.FromArgb(238, 238, 238),
                        this.panelTopLeftCornerBitmap,
                        this.panelTopTileBitmap,
                        this.panelTopRightCornerBitmap,
                        this.panelLeftTileBitmap,
                        this.panelRightTileBitmap,
                        this.panelBottomLeftCornerBitmap,
                        this.panelBottomTileBitmap,
                        this.panelBottomRightCornerBitmap,
                        e.Graphics);

                    // Right panel.
                    UIHelper.PaintBitmapFrame(
                        this.TabRectangle,
                        Color.FromArgb(238, 238, 238),
                        this.tabPanelTopLeftCornerEnabledBitmap,
                        this.tabPanelTopTileEnabledBitmap,
                        this.tabPanelTopRightCornerEnabledBitmap,
                        this.tabPanelLeftTileEnabledBitmap,
                        this.tabPanelRightTileEnabledBitmap,
                        this.tabPanelBottomLeftCornerEnabledBitmap,
                        this.tabPanelBottomTileEnabledBitmap,
                        this.tabPanelBottomRightCornerEnabledBitmap,
                        e.Graphics);

                    break;
                }
                case BrowseShelfMode.BrowseByCoverZoomed:
                {
                    // Complete panel.
                    UIHelper.PaintBitmapFrame(
                        this.WholeShelfTabRectangle,
                        Color.FromArgb(238, 238, 238),
                        this.tabPanelTopLeftCornerEnabledBitmap,
                        this.tabPanelTopTileEnabledBitmap,
                        this.tabPanelTopRightCornerEnabledBitmap,
                        this.tabPanelLeftTileEnabledBitmap,
                        this.tabPanelRightTileEnabledBitmap,
                        this.tabPanelBottomLeftCornerEnabledBitmap,
                        this.tabPanelBottomTileEnabledBitmap,
                        this.tabPanelBottomRightCornerEnabledBitmap,
                        e.Graphics);

                    break;
                }
                case BrowseShelfMode.TableOfContents:
                {
                    // Complete panel.
                    UIHelper.PaintBitmapFrame(
                        this.WholeShelfTabRectangle,
                        Color.FromArgb(238, 238, 238),
                        this.panelTopLeftCornerBitmap,
                        this.panelTopTileBitmap,
                        this.panelTopRightCornerBitmap,
                        this.panelLeftTileBitmap,
                        this.panelRightTileBitmap,
                        this.panelBottomLeftCornerBitmap,
                        this.panelBottomTileBitmap,
                        this.panelBottomRightCornerBitmap,
                        e.Graphics);

                    break;
                }
            }

            // The base paint runs after the frames, so Paint subscribers draw on top of them.
            base.OnPaint(e);
        }
        
        #endregion

        #region Private Methods

        //
        // Event Handlers
        // 

        #region bitmapButtonWidgetClose

        private void bitmapButtonWidgetClose_Click(object sender, EventArgs e)
        {
            OnClose(EventArgs.Empty);
        }

        #endregion
        
        #region bitmapButtonWidgetBasicSearch, bitmapButtonWidgetAdvancedSearch

        private void bitmapButtonWidgetBasicSearch_Click(object sender, EventArgs e)
        {
            // Goes through the property, so clicking the button of the mode already shown does
            // nothing.
            BrowseShelfMode = BrowseShelfMode.BasicSearch;
        }

        private void bitmapButtonWidgetAdvancedSearch_Click(object sender, EventArgs e)
        {
            BrowseShelfMode = BrowseShelfMode.AdvancedSearch;
        }

        #endregion

        #region bitmapButtonWidgetYearSelector, contextMenuStripSelectYear

        private void bitmapButtonWidgetYearSelector_Click(object sender, EventArgs e)
        {
            // Opens the year menu below and to the left of a point 2 pixels in from the button's
            // right edge and 1 pixel up from its bottom, so the menu lines up with the button's
            // lower-right corner.
            contextMenuStripSelectYear.Show(
                this.PointToScreen(new Point(bitmapButtonWidgetYearSelector.Right - 2, bitmapButtonWidgetYearSelector.Bottom - 1)),
                ToolStripDropDownDirection.BelowLeft);
        }

        private void contextMenuStripSelectYear_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The button stays latched while the menu is open and is released in the Closing
            // handler, whichever way the menu closes.
            bitmapButtonWidgetYearSelector.Latched = true;
        }

        private void contextMenuStripSelectYear_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            bitmapButtonWidgetYearSelector.Latched = false;
        }

        /// <summary>
        /// Each year menu item carries its year in Tag. The cast unboxes it, so a Tag that is not a
        /// boxed long throws InvalidCastException. That error, and any error from UpdateCovers, is
        /// shown in a message box instead of being passed on.
        /// </summary>
        private void toolStripMenuItemSelectYear_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
            if (toolStripMenuItem != null)
            {
                try
                {
                    // The year is stored before UpdateCovers runs, so it stays changed even if the
                    // refresh then fails.
                    this.browseByCoverYear = (long)toolStripMenuItem.Tag;

                    UpdateCovers();
                }
                catch (Exception exception)
                {
                    MessageForm.Show(this, RuntimeInformation.ProductTitle, exception.Message, MessageFormIcon.Error, MessageFormButtons.OK);
                }
            }
        }

        #endregion

        #region DVDManagerComponent
        
        /// <summary>
        /// The drive list can change on a thread other than the UI thread. In that case BeginInvoke
        /// queues UpdateDVDSources on the UI thread without blocking the caller; on the UI thread
        /// it runs at once.
        /// </summary>
        private void DVDManagerComponent_LoadedDriveInfoCollectionChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoParamDelegate(UpdateDVDSources));
            }
            else
            {
                UpdateDVDSources();
            }
        }

        #endregion
        
        #region listBoxSources

        /// <summary>
        /// Owner-draws one sources row. The normal selection highlight appears only when no rename
        /// is in progress; otherwise rows alternate white and very light grey by index parity, so
        /// even rows are white.
        /// </summary>
        private void listBoxSources_DrawItem(object sender, DrawItemEventArgs e)
        {
            if ((editingReadingList == false) && ((e.State & DrawItemState.Selected) == DrawItemState.Selected))
            {
                e.DrawBackground();
            }
            else
            {
                Color color = (e.Index % 2) == 0 ? Color.White : Color.FromArgb(240, 240, 241);
                using (SolidBrush solidBrush = new SolidBrush(color))
                {
                    e.Graphics.FillRectangle(solidBrush, e.Bounds);
                }
            }

            // Items that are not SourcesEntry objects get only the background. Entries get their
            // icon at (2, 2) inside the row and their title in the space from 22 pixels in to 2
            // pixels before the right edge.
            SourcesEntry sourcesEntry = this.listBoxSources.Items[e.Index] as SourcesEntry;
            if (sourcesEntry != null)
            {
                e.Graphics.DrawImageUnscaled(sourcesEntry.Bitmap, e.Bounds.X + 2, e.Bounds.Y + 2);

                Rectangle rectangle = new Rectangle(e.Bounds.X + 22, e.Bounds.Y, e.Bounds.Width - 24, e.Bounds.Height);

                using (SolidBrush solidBrush = new SolidBrush(e.ForeColor))
                {
                    e.Graphics.DrawString(sourcesEntry.Title, e.Font, solidBrush, rectangle, leftTextStringFormat);
                }
            }
        }

        /// <summary>
        /// F2 starts renaming only when the current entry is a reading list. It uses the cached
        /// selectedSourcesEntry rather than reading the list box again.
        /// </summary>
        private void listBoxSources_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.F2) && (selectedSourcesEntry is SourcesEntryReadingList))
            {
                SourcesEntryReadingList sourcesEntryReadingList = (SourcesEntryReadingList)selectedSourcesEntry;

                SelectAndEditReadingList(sourcesEntryReadingList.ReadingListID);
            }
        }
        
        /// <summary>
        /// Row height is at least 24 pixels, or the font height plus 2 if that is larger. A
        /// 15-pixel font gives 24, and a 25-pixel font gives 27.
        /// </summary>
        private void listBoxSources_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = Math.Max(24, this.listBoxSources.Font.Height + 2);
        }

        private void listBoxSources_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns early before setup is done and while the sources list is being repopulated,
            // so the filters are not refreshed again for each intermediate change.
            if (!initialized || sourcesUpdateInProgress)
            {
                return;
            }

            if (listBoxSources.SelectedIndex == -1)
            {
                this.selectedSourcesEntry = null;
            }
            else
            {
                // The 'as' cast makes selectedSourcesEntry null for any item that is not a
                // SourcesEntry, just as when nothing is selected.
                this.selectedSourcesEntry = this.listBoxSources.Items[this.listBoxSources.SelectedIndex] as SourcesEntry;
            }

            // The author, category, year and issue lists are rebuilt before the category results
            // are recomputed, all under one wait cursor.
            using (new WaitCursor())
            {
                UpdateAuthorListBox();
                UpdateCategoryListBox();
                UpdateYearListBox();
                UpdateIssueListBox();

                UpdateBrowseByCategoryResults();
            }
        }

        #endregion

        #region bitmapButtonWidgetAddReadingList

        /// <summary>
        /// CreateReadingList returns -1 on failure, and the user gets an information message. On
        /// success the sources list is rebuilt first, so the new reading list is already an item
        /// when SelectAndEditReadingList looks for it by ID to select it and start the rename.
        /// </summary>
        private void bitmapButtonWidgetAddReadingList_Click(object sender, EventArgs e)
        {
            // Add a new reading list
            long readingListID = readingListManagerComponent.CreateReadingList();
            if (readingListID == -1)
            {
                MessageForm.Show(
                    this,
                    "WellaVia - Add Reading List",
                    "The reading list could not be created.",
                    MessageFormIcon.Info,
                    MessageFormButtons.OK);
            }
            else
            {
                // Refresh sources to include new reading list
                UpdateReadingListSources();

                // Select the reading list and edit its name
                SelectAndEditReadingList(readingListID);
            }
        }

        #endregion

        #endregion
        
        #region Public Methods

        /// <summary>
        /// The host should ask this before closing. It returns false while a reading-list name edit
        /// is open, so a pending rename is not dropped.
        /// </summary>
        public bool CanClose
        {
            get { return !editingReadingList; }
        }

        #endregion
    }
}
