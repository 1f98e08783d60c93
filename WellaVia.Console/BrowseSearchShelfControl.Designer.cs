using WellaVia.UI;

namespace WellaVia.Console {
	public partial class BrowseSearchShelfControl : ShelfControl {
		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.splitContainerTOC = new System.Windows.Forms.SplitContainer();
			this.masterPanelBrowseByCoverTOC = new WellaVia.UI.MasterPanel();
			this.coverDisplayControlBrowseByCoverZoomedTOC = new WellaVia.Console.CoverDisplayControl();
			this.titledContainerControlBrowseByCoverZoomedTOC = new WellaVia.Console.TitledContainerControl();
			this.listBoxBrowseByCoverZoomedTOC = new System.Windows.Forms.ListBox();
			this.articlesBindingSourceBrowseByCoverZoomedTOC = new System.Windows.Forms.BindingSource(this.components);
			this.weltalixDataSetBrowseByCoverZoomed = new WellaVia.Console.WeltalixDataSet();
			this.masterPanelTOC = new WellaVia.UI.MasterPanel();
			this.coverDisplayControlTOC = new WellaVia.Console.CoverDisplayControl();
			this.titledContainerControlTOC = new WellaVia.Console.TitledContainerControl();
			this.listBoxTOC = new System.Windows.Forms.ListBox();
			this.articlesBindingSourceTOC = new System.Windows.Forms.BindingSource(this.components);
			this.weltalixDataSetTOC = new WellaVia.Console.WeltalixDataSet();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.titledContainerControlSources = new WellaVia.Console.TitledContainerControl();
			this.listBoxSources = new System.Windows.Forms.ListBox();
			this.masterPanelBrowseByCategory = new WellaVia.UI.MasterPanel();
			this.splitContainerBrowseByCategory = new System.Windows.Forms.SplitContainer();
			this.searchColumnControlAuthor = new WellaVia.Console.SearchColumnControl();
			this.listBoxAuthor = new System.Windows.Forms.ListBox();
			this.authorsBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.weltalixDataSetBrowseByCategory = new WellaVia.Console.WeltalixDataSet();
			this.searchColumnControlCategory = new WellaVia.Console.SearchColumnControl();
			this.listBoxCategory = new System.Windows.Forms.ListBox();
			this.categoriesBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.searchColumnControlYear = new WellaVia.Console.SearchColumnControl();
			this.listBoxYear = new System.Windows.Forms.ListBox();
			this.yearsBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.searchColumnControlIssue = new WellaVia.Console.SearchColumnControl();
			this.listBoxIssue = new System.Windows.Forms.ListBox();
			this.issuesBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.titledContainerControlBrowseByCategoryArticles = new WellaVia.Console.TitledContainerControl();
			this.listBoxBrowseByCategoryArticles = new System.Windows.Forms.ListBox();
			this.articlesBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.masterPanelBrowseByCover = new WellaVia.UI.MasterPanel();
			this.borderContainerControlBrowseByCover = new WellaVia.Console.BorderContainerControl();
			this.coversControl = new WellaVia.Console.CoversControl();
			this.weltalixDataSetBrowseByCover = new WellaVia.Console.WeltalixDataSet();
			this.contextMenuStripSelectYear = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.masterPanelSearch = new WellaVia.UI.MasterPanel();
			this.searchFieldControlBasic = new WellaVia.Console.SearchFieldControl();
			this.labelAllWords = new System.Windows.Forms.Label();
			this.searchFieldControlAllWords = new WellaVia.Console.SearchFieldControl();
			this.labelExactPhrase = new System.Windows.Forms.Label();
			this.searchFieldControlExactPhrase = new WellaVia.Console.SearchFieldControl();
			this.labelAnyWords = new System.Windows.Forms.Label();
			this.searchFieldControlAnyWords = new WellaVia.Console.SearchFieldControl();
			this.labelWithoutWords = new System.Windows.Forms.Label();
			this.searchFieldControlWithoutWords = new WellaVia.Console.SearchFieldControl();
			this.labelWithYearBetween = new System.Windows.Forms.Label();
			this.labelYearAnd = new System.Windows.Forms.Label();
			this.titledContainerControlSearchResultsArticles = new WellaVia.Console.TitledContainerControl();
			this.listBoxSearchResultsArticles = new System.Windows.Forms.ListBox();
			this.contextMenuStripAdvancedSearchStartYear = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.contextMenuStripAdvancedSearchEndYear = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.weltalixDataSetSearchResults = new WellaVia.Console.WeltalixDataSet();
			this.backgroundWorkerSearch = new System.ComponentModel.BackgroundWorker();
			this.masterPanelSelectedArticle = new WellaVia.UI.MasterPanel();
			this.borderContainerControlSelectedArticle = new WellaVia.Console.BorderContainerControl();
			this.panelSelectArticle = new System.Windows.Forms.Panel();
			this.labelArticleTitle = new System.Windows.Forms.Label();
			this.labelArticleCategory = new System.Windows.Forms.Label();
			this.labelArticleInfo = new System.Windows.Forms.Label();
			this.labelArticlePages = new System.Windows.Forms.Label();
			this.authorsTableAdapter = new WellaVia.Console.WeltalixDataSetTableAdapters.AuthorsTableAdapter();
			this.categoriesTableAdapter = new WellaVia.Console.WeltalixDataSetTableAdapters.CategoriesTableAdapter();
			this.yearsTableAdapter = new WellaVia.Console.WeltalixDataSetTableAdapters.YearsTableAdapter();
			this.issuesTableAdapter = new WellaVia.Console.WeltalixDataSetTableAdapters.IssuesTableAdapter();
			this.articlesTableAdapter = new WellaVia.Console.WeltalixDataSetTableAdapters.ArticlesTableAdapter();
			this.readingListManagerComponent = new WellaVia.Console.ReadingListManagerComponent(this.components);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerTOC)).BeginInit();
			this.splitContainerTOC.Panel1.SuspendLayout();
			this.splitContainerTOC.Panel2.SuspendLayout();
			this.splitContainerTOC.SuspendLayout();
			this.masterPanelBrowseByCoverTOC.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.articlesBindingSourceBrowseByCoverZoomedTOC)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.weltalixDataSetBrowseByCoverZoomed)).BeginInit();
			this.masterPanelTOC.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.articlesBindingSourceTOC)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.weltalixDataSetTOC)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.masterPanelBrowseByCategory.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerBrowseByCategory)).BeginInit();
			this.splitContainerBrowseByCategory.Panel1.SuspendLayout();
			this.splitContainerBrowseByCategory.Panel2.SuspendLayout();
			this.splitContainerBrowseByCategory.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.authorsBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.weltalixDataSetBrowseByCategory)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.categoriesBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.yearsBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.issuesBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.articlesBindingSource)).BeginInit();
			this.masterPanelBrowseByCover.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.weltalixDataSetBrowseByCover)).BeginInit();
			this.masterPanelSearch.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.weltalixDataSetSearchResults)).BeginInit();
			this.masterPanelSelectedArticle.SuspendLayout();
			this.panelSelectArticle.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainerTOC
			// 
			this.splitContainerTOC.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainerTOC.BackColor = System.Drawing.Color.Transparent;
			this.splitContainerTOC.Location = new System.Drawing.Point(16, 56);
			this.splitContainerTOC.Name = "splitContainerTOC";
			// 
			// splitContainerTOC.Panel1
			// 
			this.splitContainerTOC.Panel1.Controls.Add(this.masterPanelBrowseByCoverTOC);
			this.splitContainerTOC.Panel1.Controls.Add(this.masterPanelTOC);
			this.splitContainerTOC.Panel1.Controls.Add(this.splitContainer1);
			this.splitContainerTOC.Panel2Collapsed = true;
			this.splitContainerTOC.Size = new System.Drawing.Size(968, 467);
			// 
			// masterPanelBrowseByCoverTOC
			// 
			this.masterPanelBrowseByCoverTOC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
			this.masterPanelBrowseByCoverTOC.Controls.Add(this.titledContainerControlBrowseByCoverZoomedTOC);
			this.masterPanelBrowseByCoverTOC.Controls.Add(this.coverDisplayControlBrowseByCoverZoomedTOC);
			this.masterPanelBrowseByCoverTOC.Dock = System.Windows.Forms.DockStyle.Fill;
			this.masterPanelBrowseByCoverTOC.Location = new System.Drawing.Point(0, 0);
			this.masterPanelBrowseByCoverTOC.Name = "masterPanelBrowseByCoverTOC";
			this.masterPanelBrowseByCoverTOC.Size = new System.Drawing.Size(968, 467);
			// 
			// coverDisplayControlBrowseByCoverZoomedTOC
			// 
			this.coverDisplayControlBrowseByCoverZoomedTOC.Dock = System.Windows.Forms.DockStyle.Left;
			this.coverDisplayControlBrowseByCoverZoomedTOC.Location = new System.Drawing.Point(0, 0);
			this.coverDisplayControlBrowseByCoverZoomedTOC.Name = "coverDisplayControlBrowseByCoverZoomedTOC";
			this.coverDisplayControlBrowseByCoverZoomedTOC.Size = new System.Drawing.Size(330, 467);
			this.coverDisplayControlBrowseByCoverZoomedTOC.OpenIssue += new WellaVia.Console.OpenIssueEventHandler(this.coverDisplayControlBrowseByCoverZoomedTOC_OpenIssue);
			// 
			// titledContainerControlBrowseByCoverZoomedTOC
			// 
			this.titledContainerControlBrowseByCoverZoomedTOC.Dock = System.Windows.Forms.DockStyle.Fill;
			this.titledContainerControlBrowseByCoverZoomedTOC.Location = new System.Drawing.Point(330, 0);
			this.titledContainerControlBrowseByCoverZoomedTOC.Name = "titledContainerControlBrowseByCoverZoomedTOC";
			this.titledContainerControlBrowseByCoverZoomedTOC.Size = new System.Drawing.Size(638, 467);
			// 
			// listBoxBrowseByCoverZoomedTOC
			// 
			this.listBoxBrowseByCoverZoomedTOC.BackColor = System.Drawing.SystemColors.Window;
			this.listBoxBrowseByCoverZoomedTOC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listBoxBrowseByCoverZoomedTOC.DataSource = this.articlesBindingSourceBrowseByCoverZoomedTOC;
			this.listBoxBrowseByCoverZoomedTOC.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.listBoxBrowseByCoverZoomedTOC.FormattingEnabled = true;
			this.listBoxBrowseByCoverZoomedTOC.IntegralHeight = false;
			this.listBoxBrowseByCoverZoomedTOC.Name = "listBoxBrowseByCoverZoomedTOC";
			this.listBoxBrowseByCoverZoomedTOC.Click += new System.EventHandler(this.listBoxBrowseByCoverZoomedTOC_Click);
			this.listBoxBrowseByCoverZoomedTOC.DoubleClick += new System.EventHandler(this.listBoxBrowseByCoverZoomedTOC_DoubleClick);
			this.listBoxBrowseByCoverZoomedTOC.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxBrowseByCoverZoomedTOC_DrawItem);
			this.listBoxBrowseByCoverZoomedTOC.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBoxBrowseByCoverZoomedTOC_MeasureItem);
			this.listBoxBrowseByCoverZoomedTOC.SelectedIndexChanged += new System.EventHandler(this.listBoxBrowseByCoverZoomedTOC_SelectedIndexChanged);
			// 
			// articlesBindingSourceBrowseByCoverZoomedTOC
			// 
			this.articlesBindingSourceBrowseByCoverZoomedTOC.DataMember = "Articles";
			this.articlesBindingSourceBrowseByCoverZoomedTOC.DataSource = this.weltalixDataSetBrowseByCoverZoomed;
			// 
			// weltalixDataSetBrowseByCoverZoomed
			// 
			this.weltalixDataSetBrowseByCoverZoomed.EnforceConstraints = false;
			// 
			// masterPanelTOC
			// 
			this.masterPanelTOC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
			this.masterPanelTOC.Controls.Add(this.titledContainerControlTOC);
			this.masterPanelTOC.Controls.Add(this.coverDisplayControlTOC);
			this.masterPanelTOC.Dock = System.Windows.Forms.DockStyle.Fill;
			this.masterPanelTOC.Location = new System.Drawing.Point(0, 0);
			this.masterPanelTOC.Name = "masterPanelTOC";
			this.masterPanelTOC.Size = new System.Drawing.Size(968, 467);
			// 
			// coverDisplayControlTOC
			// 
			this.coverDisplayControlTOC.Dock = System.Windows.Forms.DockStyle.Left;
			this.coverDisplayControlTOC.Location = new System.Drawing.Point(0, 0);
			this.coverDisplayControlTOC.Name = "coverDisplayControlTOC";
			this.coverDisplayControlTOC.Size = new System.Drawing.Size(330, 467);
			// 
			// titledContainerControlTOC
			// 
			this.titledContainerControlTOC.Dock = System.Windows.Forms.DockStyle.Fill;
			this.titledContainerControlTOC.Location = new System.Drawing.Point(330, 0);
			this.titledContainerControlTOC.Name = "titledContainerControlTOC";
			this.titledContainerControlTOC.Size = new System.Drawing.Size(638, 467);
			// 
			// listBoxTOC
			// 
			this.listBoxTOC.BackColor = System.Drawing.SystemColors.Window;
			this.listBoxTOC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listBoxTOC.DataSource = this.articlesBindingSourceTOC;
			this.listBoxTOC.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.listBoxTOC.FormattingEnabled = true;
			this.listBoxTOC.IntegralHeight = false;
			this.listBoxTOC.Name = "listBoxTOC";
			this.listBoxTOC.Click += new System.EventHandler(this.listBoxTOC_Click);
			this.listBoxTOC.DoubleClick += new System.EventHandler(this.listBoxTOC_DoubleClick);
			this.listBoxTOC.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxTOC_DrawItem);
			this.listBoxTOC.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBoxTOC_MeasureItem);
			this.listBoxTOC.SelectedIndexChanged += new System.EventHandler(this.listBoxTOC_SelectedIndexChanged);
			// 
			// articlesBindingSourceTOC
			// 
			this.articlesBindingSourceTOC.DataMember = "Articles";
			this.articlesBindingSourceTOC.DataSource = this.weltalixDataSetTOC;
			// 
			// weltalixDataSetTOC
			// 
			this.weltalixDataSetTOC.EnforceConstraints = false;
			// 
			// splitContainer1
			// 
			this.splitContainer1.BackColor = System.Drawing.Color.Transparent;
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.IsSplitterFixed = true;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.titledContainerControlSources);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.masterPanelBrowseByCategory);
			this.splitContainer1.Panel2.Controls.Add(this.masterPanelBrowseByCover);
			this.splitContainer1.Panel2.Controls.Add(this.masterPanelSearch);
			this.splitContainer1.Size = new System.Drawing.Size(968, 467);
			this.splitContainer1.SplitterDistance = 267;
			this.splitContainer1.SplitterWidth = 22;
			// 
			// titledContainerControlSources
			// 
			this.titledContainerControlSources.Dock = System.Windows.Forms.DockStyle.Fill;
			this.titledContainerControlSources.Location = new System.Drawing.Point(0, 0);
			this.titledContainerControlSources.Name = "titledContainerControlSources";
			this.titledContainerControlSources.Size = new System.Drawing.Size(267, 467);
			// 
			// listBoxSources
			// 
			this.listBoxSources.BackColor = System.Drawing.SystemColors.Window;
			this.listBoxSources.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listBoxSources.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.listBoxSources.FormattingEnabled = true;
			this.listBoxSources.IntegralHeight = false;
			this.listBoxSources.Name = "listBoxSources";
			this.listBoxSources.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxSources_DrawItem);
			this.listBoxSources.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxSources_KeyDown);
			this.listBoxSources.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBoxSources_MeasureItem);
			this.listBoxSources.SelectedIndexChanged += new System.EventHandler(this.listBoxSources_SelectedIndexChanged);
			// 
			// masterPanelBrowseByCategory
			// 
			this.masterPanelBrowseByCategory.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
			this.masterPanelBrowseByCategory.Controls.Add(this.splitContainerBrowseByCategory);
			this.masterPanelBrowseByCategory.Dock = System.Windows.Forms.DockStyle.Fill;
			this.masterPanelBrowseByCategory.Location = new System.Drawing.Point(0, 0);
			this.masterPanelBrowseByCategory.Name = "masterPanelBrowseByCategory";
			this.masterPanelBrowseByCategory.Size = new System.Drawing.Size(679, 467);
			// 
			// splitContainerBrowseByCategory
			// 
			this.splitContainerBrowseByCategory.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerBrowseByCategory.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainerBrowseByCategory.Location = new System.Drawing.Point(0, 0);
			this.splitContainerBrowseByCategory.Name = "splitContainerBrowseByCategory";
			this.splitContainerBrowseByCategory.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainerBrowseByCategory.Panel1
			// 
			this.splitContainerBrowseByCategory.Panel1.Controls.Add(this.searchColumnControlAuthor);
			this.splitContainerBrowseByCategory.Panel1.Controls.Add(this.searchColumnControlCategory);
			this.splitContainerBrowseByCategory.Panel1.Controls.Add(this.searchColumnControlYear);
			this.splitContainerBrowseByCategory.Panel1.Controls.Add(this.searchColumnControlIssue);
			// 
			// splitContainerBrowseByCategory.Panel2
			// 
			this.splitContainerBrowseByCategory.Panel2.Controls.Add(this.titledContainerControlBrowseByCategoryArticles);
			this.splitContainerBrowseByCategory.Size = new System.Drawing.Size(679, 467);
			this.splitContainerBrowseByCategory.SplitterDistance = 200;
			this.splitContainerBrowseByCategory.SplitterWidth = 6;
			// 
			// searchColumnControlAuthor
			// 
			this.searchColumnControlAuthor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.searchColumnControlAuthor.Location = new System.Drawing.Point(0, 0);
			this.searchColumnControlAuthor.Name = "searchColumnControlAuthor";
			this.searchColumnControlAuthor.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.searchColumnControlAuthor.Size = new System.Drawing.Size(277, 200);
			this.searchColumnControlAuthor.SearchTextChanged += new System.EventHandler(this.searchColumnControlAuthor_SearchTextChanged);
			// 
			// listBoxAuthor
			// 
			this.listBoxAuthor.BackColor = System.Drawing.SystemColors.Window;
			this.listBoxAuthor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listBoxAuthor.DataSource = this.authorsBindingSource;
			this.listBoxAuthor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.listBoxAuthor.FormattingEnabled = true;
			this.listBoxAuthor.IntegralHeight = false;
			this.listBoxAuthor.Name = "listBoxAuthor";
			this.listBoxAuthor.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxAuthor_DrawItem);
			this.listBoxAuthor.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBoxAuthor_MeasureItem);
			this.listBoxAuthor.SelectedIndexChanged += new System.EventHandler(this.listBoxAuthor_SelectedIndexChanged);
			// 
			// authorsBindingSource
			// 
			this.authorsBindingSource.DataMember = "Authors";
			this.authorsBindingSource.DataSource = this.weltalixDataSetBrowseByCategory;
			// 
			// weltalixDataSetBrowseByCategory
			// 
			this.weltalixDataSetBrowseByCategory.EnforceConstraints = false;
			// 
			// searchColumnControlCategory
			// 
			this.searchColumnControlCategory.Dock = System.Windows.Forms.DockStyle.Right;
			this.searchColumnControlCategory.Location = new System.Drawing.Point(283, 0);
			this.searchColumnControlCategory.Name = "searchColumnControlCategory";
			this.searchColumnControlCategory.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.searchColumnControlCategory.Size = new System.Drawing.Size(176, 200);
			this.searchColumnControlCategory.SearchTextChanged += new System.EventHandler(this.searchColumnControlCategory_SearchTextChanged);
			// 
			// listBoxCategory
			// 
			this.listBoxCategory.BackColor = System.Drawing.SystemColors.Window;
			this.listBoxCategory.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listBoxCategory.DataSource = this.categoriesBindingSource;
			this.listBoxCategory.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.listBoxCategory.FormattingEnabled = true;
			this.listBoxCategory.IntegralHeight = false;
			this.listBoxCategory.Name = "listBoxCategory";
			this.listBoxCategory.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxCategory_DrawItem);
			this.listBoxCategory.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBoxCategory_MeasureItem);
			this.listBoxCategory.SelectedIndexChanged += new System.EventHandler(this.listBoxCategory_SelectedIndexChanged);
			// 
			// categoriesBindingSource
			// 
			this.categoriesBindingSource.DataMember = "Categories";
			this.categoriesBindingSource.DataSource = this.weltalixDataSetBrowseByCategory;
			// 
			// searchColumnControlYear
			// 
			this.searchColumnControlYear.Dock = System.Windows.Forms.DockStyle.Right;
			this.searchColumnControlYear.Location = new System.Drawing.Point(459, 0);
			this.searchColumnControlYear.Name = "searchColumnControlYear";
			this.searchColumnControlYear.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.searchColumnControlYear.Size = new System.Drawing.Size(70, 200);
			this.searchColumnControlYear.SearchTextChanged += new System.EventHandler(this.searchColumnControlYear_SearchTextChanged);
			// 
			// listBoxYear
			// 
			this.listBoxYear.BackColor = System.Drawing.SystemColors.Window;
			this.listBoxYear.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listBoxYear.DataSource = this.yearsBindingSource;
			this.listBoxYear.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.listBoxYear.FormattingEnabled = true;
			this.listBoxYear.IntegralHeight = false;
			this.listBoxYear.Name = "listBoxYear";
			this.listBoxYear.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxYear_DrawItem);
			this.listBoxYear.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBoxYear_MeasureItem);
			this.listBoxYear.SelectedIndexChanged += new System.EventHandler(this.listBoxYear_SelectedIndexChanged);
			// 
			// yearsBindingSource
			// 
			this.yearsBindingSource.DataMember = "Years";
			this.yearsBindingSource.DataSource = this.weltalixDataSetBrowseByCategory;
			// 
			// searchColumnControlIssue
			// 
			this.searchColumnControlIssue.Dock = System.Windows.Forms.DockStyle.Right;
			this.searchColumnControlIssue.Location = new System.Drawing.Point(529, 0);
			this.searchColumnControlIssue.Name = "searchColumnControlIssue";
			this.searchColumnControlIssue.Size = new System.Drawing.Size(150, 200);
			this.searchColumnControlIssue.SearchTextChanged += new System.EventHandler(this.searchColumnControlIssue_SearchTextChanged);
			// 
			// listBoxIssue
			// 
			this.listBoxIssue.BackColor = System.Drawing.SystemColors.Window;
			this.listBoxIssue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listBoxIssue.DataSource = this.issuesBindingSource;
			this.listBoxIssue.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.listBoxIssue.FormattingEnabled = true;
			this.listBoxIssue.IntegralHeight = false;
			this.listBoxIssue.Name = "listBoxIssue";
			this.listBoxIssue.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxIssue_DrawItem);
			this.listBoxIssue.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBoxIssue_MeasureItem);
			this.listBoxIssue.SelectedIndexChanged += new System.EventHandler(this.listBoxIssue_SelectedIndexChanged);
			this.listBoxIssue.SizeChanged += new System.EventHandler(this.listBoxIssue_SizeChanged);
			// 
			// issuesBindingSource
			// 
			this.issuesBindingSource.DataMember = "Issues";
			this.issuesBindingSource.DataSource = this.weltalixDataSetBrowseByCategory;
			// 
			// titledContainerControlBrowseByCategoryArticles
			// 
			this.titledContainerControlBrowseByCategoryArticles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.titledContainerControlBrowseByCategoryArticles.Location = new System.Drawing.Point(0, 0);
			this.titledContainerControlBrowseByCategoryArticles.Name = "titledContainerControlBrowseByCategoryArticles";
			this.titledContainerControlBrowseByCategoryArticles.Size = new System.Drawing.Size(679, 261);
			// 
			// listBoxBrowseByCategoryArticles
			// 
			this.listBoxBrowseByCategoryArticles.BackColor = System.Drawing.SystemColors.Window;
			this.listBoxBrowseByCategoryArticles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listBoxBrowseByCategoryArticles.DataSource = this.articlesBindingSource;
			this.listBoxBrowseByCategoryArticles.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.listBoxBrowseByCategoryArticles.FormattingEnabled = true;
			this.listBoxBrowseByCategoryArticles.IntegralHeight = false;
			this.listBoxBrowseByCategoryArticles.Name = "listBoxBrowseByCategoryArticles";
			this.listBoxBrowseByCategoryArticles.Click += new System.EventHandler(this.listBoxBrowseByCategoryArticles_Click);
			this.listBoxBrowseByCategoryArticles.DoubleClick += new System.EventHandler(this.listBoxBrowseByCategoryArticles_DoubleClick);
			this.listBoxBrowseByCategoryArticles.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxBrowseByCategoryArticles_DrawItem);
			this.listBoxBrowseByCategoryArticles.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBoxBrowseByCategoryArticles_MeasureItem);
			this.listBoxBrowseByCategoryArticles.SelectedIndexChanged += new System.EventHandler(this.listBoxBrowseByCategoryArticles_SelectedIndexChanged);
			this.listBoxBrowseByCategoryArticles.SizeChanged += new System.EventHandler(this.listBoxBrowseByCategoryArticles_SizeChanged);
			// 
			// articlesBindingSource
			// 
			this.articlesBindingSource.DataMember = "Articles";
			this.articlesBindingSource.DataSource = this.weltalixDataSetBrowseByCategory;
			// 
			// masterPanelBrowseByCover
			// 
			this.masterPanelBrowseByCover.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
			this.masterPanelBrowseByCover.Controls.Add(this.borderContainerControlBrowseByCover);
			this.masterPanelBrowseByCover.Dock = System.Windows.Forms.DockStyle.Fill;
			this.masterPanelBrowseByCover.Location = new System.Drawing.Point(0, 0);
			this.masterPanelBrowseByCover.Name = "masterPanelBrowseByCover";
			this.masterPanelBrowseByCover.Size = new System.Drawing.Size(679, 467);
			// 
			// borderContainerControlBrowseByCover
			// 
			this.borderContainerControlBrowseByCover.Dock = System.Windows.Forms.DockStyle.Fill;
			this.borderContainerControlBrowseByCover.Location = new System.Drawing.Point(0, 0);
			this.borderContainerControlBrowseByCover.Name = "borderContainerControlBrowseByCover";
			this.borderContainerControlBrowseByCover.Size = new System.Drawing.Size(679, 467);
			// 
			// coversControl
			// 
			this.coversControl.BackColor = System.Drawing.Color.White;
			this.coversControl.Name = "coversControl";
			this.coversControl.CoverClicked += new WellaVia.Console.CoverClickedEventHandler(this.coversControl_CoverClicked);
			// 
			// weltalixDataSetBrowseByCover
			// 
			this.weltalixDataSetBrowseByCover.EnforceConstraints = false;
			// 
			// contextMenuStripSelectYear
			// 
			this.contextMenuStripSelectYear.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.contextMenuStripSelectYear.Name = "contextMenuStripSelectYear";
			this.contextMenuStripSelectYear.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripSelectYear_Opening);
			this.contextMenuStripSelectYear.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuStripSelectYear_Closing);
			// 
			// masterPanelSearch
			// 
			this.masterPanelSearch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
			this.masterPanelSearch.Controls.Add(this.searchFieldControlBasic);
			this.masterPanelSearch.Controls.Add(this.labelAllWords);
			this.masterPanelSearch.Controls.Add(this.searchFieldControlAllWords);
			this.masterPanelSearch.Controls.Add(this.labelExactPhrase);
			this.masterPanelSearch.Controls.Add(this.searchFieldControlExactPhrase);
			this.masterPanelSearch.Controls.Add(this.labelAnyWords);
			this.masterPanelSearch.Controls.Add(this.searchFieldControlAnyWords);
			this.masterPanelSearch.Controls.Add(this.labelWithoutWords);
			this.masterPanelSearch.Controls.Add(this.searchFieldControlWithoutWords);
			this.masterPanelSearch.Controls.Add(this.labelWithYearBetween);
			this.masterPanelSearch.Controls.Add(this.labelYearAnd);
			this.masterPanelSearch.Controls.Add(this.titledContainerControlSearchResultsArticles);
			this.masterPanelSearch.Dock = System.Windows.Forms.DockStyle.Fill;
			this.masterPanelSearch.Location = new System.Drawing.Point(0, 0);
			this.masterPanelSearch.Name = "masterPanelSearch";
			this.masterPanelSearch.Size = new System.Drawing.Size(679, 467);
			// 
			// searchFieldControlBasic
			// 
			this.searchFieldControlBasic.Location = new System.Drawing.Point(6, 0);
			this.searchFieldControlBasic.Name = "searchFieldControlBasic";
			this.searchFieldControlBasic.Size = new System.Drawing.Size(600, 24);
			this.searchFieldControlBasic.PerformSearch += new System.EventHandler(this.searchFieldControlBasic_PerformSearch);
			// 
			// labelAllWords
			// 
			this.labelAllWords.Location = new System.Drawing.Point(6, 0);
			this.labelAllWords.Name = "labelAllWords";
			this.labelAllWords.Size = new System.Drawing.Size(124, 24);
			this.labelAllWords.Text = "All of these words:";
			this.labelAllWords.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// searchFieldControlAllWords
			// 
			this.searchFieldControlAllWords.Location = new System.Drawing.Point(136, 0);
			this.searchFieldControlAllWords.Name = "searchFieldControlAllWords";
			this.searchFieldControlAllWords.Size = new System.Drawing.Size(470, 24);
			this.searchFieldControlAllWords.PerformSearch += new System.EventHandler(this.searchFieldControlAllWords_PerformSearch);
			// 
			// labelExactPhrase
			// 
			this.labelExactPhrase.Location = new System.Drawing.Point(6, 29);
			this.labelExactPhrase.Name = "labelExactPhrase";
			this.labelExactPhrase.Size = new System.Drawing.Size(124, 24);
			this.labelExactPhrase.Text = "This exact phrase:";
			this.labelExactPhrase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// searchFieldControlExactPhrase
			// 
			this.searchFieldControlExactPhrase.Location = new System.Drawing.Point(136, 29);
			this.searchFieldControlExactPhrase.Name = "searchFieldControlExactPhrase";
			this.searchFieldControlExactPhrase.Size = new System.Drawing.Size(470, 24);
			this.searchFieldControlExactPhrase.PerformSearch += new System.EventHandler(this.searchFieldControlExactPhrase_PerformSearch);
			// 
			// labelAnyWords
			// 
			this.labelAnyWords.Location = new System.Drawing.Point(6, 58);
			this.labelAnyWords.Name = "labelAnyWords";
			this.labelAnyWords.Size = new System.Drawing.Size(124, 24);
			this.labelAnyWords.Text = "Any of these words:";
			this.labelAnyWords.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// searchFieldControlAnyWords
			// 
			this.searchFieldControlAnyWords.Location = new System.Drawing.Point(136, 58);
			this.searchFieldControlAnyWords.Name = "searchFieldControlAnyWords";
			this.searchFieldControlAnyWords.Size = new System.Drawing.Size(470, 24);
			this.searchFieldControlAnyWords.PerformSearch += new System.EventHandler(this.searchFieldControlAnyWords_PerformSearch);
			// 
			// labelWithoutWords
			// 
			this.labelWithoutWords.Location = new System.Drawing.Point(6, 87);
			this.labelWithoutWords.Name = "labelWithoutWords";
			this.labelWithoutWords.Size = new System.Drawing.Size(124, 24);
			this.labelWithoutWords.Text = "None of these words:";
			this.labelWithoutWords.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// searchFieldControlWithoutWords
			// 
			this.searchFieldControlWithoutWords.Location = new System.Drawing.Point(136, 87);
			this.searchFieldControlWithoutWords.Name = "searchFieldControlWithoutWords";
			this.searchFieldControlWithoutWords.Size = new System.Drawing.Size(470, 24);
			this.searchFieldControlWithoutWords.PerformSearch += new System.EventHandler(this.searchFieldControlWithoutWords_PerformSearch);
			// 
			// labelWithYearBetween
			// 
			this.labelWithYearBetween.Location = new System.Drawing.Point(6, 115);
			this.labelWithYearBetween.Name = "labelWithYearBetween";
			this.labelWithYearBetween.Size = new System.Drawing.Size(124, 24);
			this.labelWithYearBetween.Text = "Published between:";
			this.labelWithYearBetween.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelYearAnd
			// 
			this.labelYearAnd.Location = new System.Drawing.Point(232, 115);
			this.labelYearAnd.Name = "labelYearAnd";
			this.labelYearAnd.Size = new System.Drawing.Size(26, 24);
			this.labelYearAnd.Text = "and";
			this.labelYearAnd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// titledContainerControlSearchResultsArticles
			// 
			this.titledContainerControlSearchResultsArticles.Location = new System.Drawing.Point(6, 30);
			this.titledContainerControlSearchResultsArticles.Name = "titledContainerControlSearchResultsArticles";
			this.titledContainerControlSearchResultsArticles.Size = new System.Drawing.Size(667, 434);
			// 
			// listBoxSearchResultsArticles
			// 
			this.listBoxSearchResultsArticles.BackColor = System.Drawing.SystemColors.Window;
			this.listBoxSearchResultsArticles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listBoxSearchResultsArticles.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.listBoxSearchResultsArticles.FormattingEnabled = true;
			this.listBoxSearchResultsArticles.IntegralHeight = false;
			this.listBoxSearchResultsArticles.Name = "listBoxSearchResultsArticles";
			this.listBoxSearchResultsArticles.Click += new System.EventHandler(this.listBoxSearchResultsArticles_Click);
			this.listBoxSearchResultsArticles.DoubleClick += new System.EventHandler(this.listBoxSearchResultsArticles_DoubleClick);
			this.listBoxSearchResultsArticles.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxSearchResultsArticles_DrawItem);
			this.listBoxSearchResultsArticles.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBoxSearchResultsArticles_MeasureItem);
			this.listBoxSearchResultsArticles.SelectedIndexChanged += new System.EventHandler(this.listBoxSearchResultsArticles_SelectedIndexChanged);
			this.listBoxSearchResultsArticles.SizeChanged += new System.EventHandler(this.listBoxSearchResultsArticles_SizeChanged);
			// 
			// contextMenuStripAdvancedSearchStartYear
			// 
			this.contextMenuStripAdvancedSearchStartYear.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.contextMenuStripAdvancedSearchStartYear.Name = "contextMenuStripAdvancedSearchStartYear";
			this.contextMenuStripAdvancedSearchStartYear.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripAdvancedSearchStartYear_Opening);
			this.contextMenuStripAdvancedSearchStartYear.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuStripAdvancedSearchStartYear_Closing);
			// 
			// contextMenuStripAdvancedSearchEndYear
			// 
			this.contextMenuStripAdvancedSearchEndYear.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.contextMenuStripAdvancedSearchEndYear.Name = "contextMenuStripAdvancedSearchEndYear";
			this.contextMenuStripAdvancedSearchEndYear.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripAdvancedSearchEndYear_Opening);
			this.contextMenuStripAdvancedSearchEndYear.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuStripAdvancedSearchEndYear_Closing);
			// 
			// weltalixDataSetSearchResults
			// 
			this.weltalixDataSetSearchResults.EnforceConstraints = false;
			// 
			// backgroundWorkerSearch
			// 
			this.backgroundWorkerSearch.WorkerSupportsCancellation = true;
			this.backgroundWorkerSearch.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerSearch_DoWork);
			this.backgroundWorkerSearch.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerSearch_RunWorkerCompleted);
			// 
			// masterPanelSelectedArticle
			// 
			this.masterPanelSelectedArticle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.masterPanelSelectedArticle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
			this.masterPanelSelectedArticle.Controls.Add(this.borderContainerControlSelectedArticle);
			this.masterPanelSelectedArticle.Location = new System.Drawing.Point(305, 529);
			this.masterPanelSelectedArticle.Name = "masterPanelSelectedArticle";
			this.masterPanelSelectedArticle.Size = new System.Drawing.Size(531, 80);
			// 
			// borderContainerControlSelectedArticle
			// 
			this.borderContainerControlSelectedArticle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.borderContainerControlSelectedArticle.Location = new System.Drawing.Point(0, 0);
			this.borderContainerControlSelectedArticle.Name = "borderContainerControlSelectedArticle";
			this.borderContainerControlSelectedArticle.Size = new System.Drawing.Size(531, 80);
			// 
			// panelSelectArticle
			// 
			this.panelSelectArticle.BackColor = System.Drawing.Color.White;
			this.panelSelectArticle.Controls.Add(this.labelArticleInfo);
			this.panelSelectArticle.Controls.Add(this.labelArticlePages);
			this.panelSelectArticle.Controls.Add(this.labelArticleCategory);
			this.panelSelectArticle.Controls.Add(this.labelArticleTitle);
			this.panelSelectArticle.Name = "panelSelectArticle";
			this.panelSelectArticle.Padding = new System.Windows.Forms.Padding(5, 3, 5, 2);
			this.panelSelectArticle.Size = new System.Drawing.Size(531, 80);
			// 
			// labelArticleTitle
			// 
			this.labelArticleTitle.AutoEllipsis = true;
			this.labelArticleTitle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.labelArticleTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelArticleTitle.Location = new System.Drawing.Point(5, 3);
			this.labelArticleTitle.Name = "labelArticleTitle";
			this.labelArticleTitle.Size = new System.Drawing.Size(521, 15);
			// 
			// labelArticleCategory
			// 
			this.labelArticleCategory.AutoEllipsis = true;
			this.labelArticleCategory.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(71)))), ((int)(((byte)(106)))), ((int)(((byte)(139)))));
			this.labelArticleCategory.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelArticleCategory.Location = new System.Drawing.Point(5, 18);
			this.labelArticleCategory.Name = "labelArticleCategory";
			this.labelArticleCategory.Size = new System.Drawing.Size(521, 14);
			// 
			// labelArticleInfo
			// 
			this.labelArticleInfo.AutoEllipsis = true;
			this.labelArticleInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelArticleInfo.Location = new System.Drawing.Point(5, 32);
			this.labelArticleInfo.Name = "labelArticleInfo";
			this.labelArticleInfo.Size = new System.Drawing.Size(521, 32);
			// 
			// labelArticlePages
			// 
			this.labelArticlePages.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.labelArticlePages.Location = new System.Drawing.Point(5, 64);
			this.labelArticlePages.Name = "labelArticlePages";
			this.labelArticlePages.Size = new System.Drawing.Size(521, 14);
			// 
			// BrowseSearchShelfControl
			// 
			this.Controls.Add(this.splitContainerTOC);
			this.Controls.Add(this.masterPanelSelectedArticle);
			this.Name = "BrowseSearchShelfControl";
			this.Size = new System.Drawing.Size(1000, 630);
			this.splitContainerTOC.Panel1.ResumeLayout(false);
			this.splitContainerTOC.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerTOC)).EndInit();
			this.splitContainerTOC.ResumeLayout(false);
			this.masterPanelBrowseByCoverTOC.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.articlesBindingSourceBrowseByCoverZoomedTOC)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.weltalixDataSetBrowseByCoverZoomed)).EndInit();
			this.masterPanelTOC.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.articlesBindingSourceTOC)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.weltalixDataSetTOC)).EndInit();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.masterPanelBrowseByCategory.ResumeLayout(false);
			this.splitContainerBrowseByCategory.Panel1.ResumeLayout(false);
			this.splitContainerBrowseByCategory.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerBrowseByCategory)).EndInit();
			this.splitContainerBrowseByCategory.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.authorsBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.weltalixDataSetBrowseByCategory)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.categoriesBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.yearsBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.issuesBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.articlesBindingSource)).EndInit();
			this.masterPanelBrowseByCover.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.weltalixDataSetBrowseByCover)).EndInit();
			this.masterPanelSearch.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.weltalixDataSetSearchResults)).EndInit();
			this.masterPanelSelectedArticle.ResumeLayout(false);
			this.panelSelectArticle.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
