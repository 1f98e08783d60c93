using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using WellaVia.Core;

namespace WellaVia.Console
{
	/// <summary>
	/// Owns the dataset rows, page tables and DJVU controller for at most one open issue. Opening
	/// runs on backgroundWorker, and OpenIssueCompleted reports the outcome. After a failed open
	/// IssueIsOpen is false again.
	/// </summary>
	public class IssueManagerComponent : System.ComponentModel.Component
	{
		private WellaVia.Console.WeltalixDataSetTableAdapters.IssuesTableAdapter issuesTableAdapter;
		private WeltalixDataSet weltalixDataSet;
		private WellaVia.Console.WeltalixDataSetTableAdapters.ArticlesTableAdapter articlesTableAdapter;

		private DJVUControllerComponent djvuControllerComponent;
		private BackgroundWorker backgroundWorker;
		/// <summary>
		/// Non-null from the moment BeginOpenIssue queues the open until CloseIssue or a failed
		/// open. IssueIsOpen rests only on this field.
		/// </summary>
		private WeltalixDataSet.IssuesRow openIssuesRow = null;
		/// <summary>
		/// Null until the background open has parsed the page map, and again after CloseIssue. It
		/// runs parallel to pageTypeArray and pageCountArray, one entry per page name.
		/// </summary>
		private string[] pageNameArray = null;
		private PageType[] pageTypeArray = null;
		private int[] pageCountArray = null;
		private bool prefetchEnabled = false;

		public event EventHandler OpenIssueCompleted;

		public event EventHandler IssueClosed;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public IssueManagerComponent()
		{
			InitializeComponent();
			InitializeObject();
		}

		public IssueManagerComponent(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
			InitializeObject();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.issuesTableAdapter = new WellaVia.Console.WeltalixDataSetTableAdapters.IssuesTableAdapter();
			this.weltalixDataSet = new WellaVia.Console.WeltalixDataSet();
			this.articlesTableAdapter = new WellaVia.Console.WeltalixDataSetTableAdapters.ArticlesTableAdapter();
			this.djvuControllerComponent = new DJVUControllerComponent(this.components);
			((System.ComponentModel.ISupportInitialize)(this.weltalixDataSet)).BeginInit();
			// 
			// backgroundWorker
			// 
			this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
			this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
			// 
			// issuesTableAdapter
			// 
			this.issuesTableAdapter.ClearBeforeFill = true;
			// 
			// weltalixDataSet
			// 
			this.weltalixDataSet.DataSetName = "WeltalixDataSet";
			this.weltalixDataSet.EnforceConstraints = false;
			this.weltalixDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			// 
			// articlesTableAdapter
			// 
			this.articlesTableAdapter.ClearBeforeFill = true;
			((System.ComponentModel.ISupportInitialize)(this.weltalixDataSet)).EndInit();
		}

		#endregion

		public bool IssueIsOpen
		{
			get
			{
				return (openIssuesRow != null);
			}
		}
		
		public long OpenIssueID
		{
			get
			{
				// Callers treat -1 as "no issue open".
				return (IssueIsOpen ? openIssuesRow.IssueID : -1);
			}
		}

		public WeltalixDataSet.IssuesRow OpenIssuesRow
		{
			get
			{
				return openIssuesRow;
			}
		}
		
		public IssueDescriptor OpenIssueDescriptor
		{
			get
			{
				IssueDescriptor issueDescriptor = null;
				
				if (IssueIsOpen)
				{
					issueDescriptor = Helpers.MakeIssueDescriptor(openIssuesRow);
				}
				return issueDescriptor;
			}
		}
				
		/// <summary>
		/// PageCount is the number of pages in the issue.
		/// </summary>
		public int PageCount
		{
			get
			{
				return (IssueIsOpen ? (int)openIssuesRow.NumberOfPages : -1);
			}
		}

		/// <summary>
		/// LastPage is the highest page index.  Since page 
		/// indexes are 0-based, it would be likely that LastPage
		/// is 1 less than PageCount.
		/// </summary>
		public int LastPageIndex
		{	
			get
			{
				if (!IssueIsOpen)
				{
					return -1;
				}
				// Get the number of pages from the issue's DataSet entry.
				int numberOfPages = (int)weltalixDataSet.Issues[0].NumberOfPages;
				// NumberOfPages 12 gives 11; zero or negative gives -1.
				return (numberOfPages <= 0 ? -1 : numberOfPages - 1);
			}
		}
		/// <summary>
		/// Find the minimum page index that describes a page that
		/// contains an article.  For example, if the index describes
		/// "1-7," then the minimum page number would be 1.
		/// The returned value is a page index.
		/// </summary>
		/// <returns>
		/// Page index with smallest number, or -1 if there's an error.
		/// </returns>
		public int MinimumPageNumber()
		{
			// Returns an index, not a page number. With names "C,2,3,C" this returns 1 and
			// MaximumPageNumber returns 2. Empty or non-numeric names, such as covers, are
			// skipped.
			if (IssueIsOpen)
			{
				for (int pageIndex = 0; pageIndex < PageCount; ++pageIndex)
				{
					string pageName = PageNameForPageIndex(pageIndex);
					if (!Utility.IsEmpty(pageName) && Utility.IsNumeric(pageName))
					{
						return pageIndex;
					}
				}
			}			
			return -1;
		}
		/// <summary>
		/// Find the maximum page index that describes a page that
		/// contains an article.  For example, if the index describes
		/// "1-7,22" then the maximum page number would be 22.
		/// The returned value is a page index.
		/// </summary>
		/// <returns>
		/// Page index with largest number, or -1 if there's an error.
		/// </returns>
		public int MaximumPageNumber()
		{
			if (IssueIsOpen)
			{
				for (int pageIndex = LastPageIndex; pageIndex >= 0; --pageIndex)
				{
					string pageName = PageNameForPageIndex(pageIndex);
					if (!Utility.IsEmpty(pageName) && Utility.IsNumeric(pageName))
					{
						return pageIndex;
					}
				}
			}
			return -1;
		}
		
		public bool PrefetchEnabled
		{
			get
			{
				return prefetchEnabled;
			}

			set
			{
				prefetchEnabled = value;
			}
		}

		public bool BeginOpenIssue(string issueNumber)
		{
			// We have to find the issueID for this issue number first.
			// Into a table of its own: the open issue's row stays in weltalixDataSet.Issues.
			WeltalixDataSet.IssuesDataTable issuesDataTable = new WeltalixDataSet.IssuesDataTable();
			this.issuesTableAdapter.FillByIssueNumber(issuesDataTable, issueNumber);
			// An unknown number returns false and raises no event.
			if (issuesDataTable.Count == 0)
			{
				return false;
			}
			return BeginOpenIssue(issuesDataTable[0].IssueID);
		}
		
		public bool BeginOpenIssue(long issueID)
		{
			// Only one open runs at a time. A request while the worker is busy is refused, and the
			// current issue stays open.
			if (backgroundWorker.IsBusy)
			{
				return false;
			}
			
			// Close previously opened issue, if any.
			this.CloseIssue();

			/// We'll prefetch some pages soon, but it
			/// should be disabled until the first AsyncOpen is done.
			prefetchEnabled = false;
			
			// Make sure we have a reference to the new selection.
			this.issuesTableAdapter.FillByIssueID(this.weltalixDataSet.Issues, issueID);

			// With no matching row this returns false. The previous issue is already closed and
			// OpenIssueCompleted is not raised.
			if (weltalixDataSet.Issues.Count == 0)
			{
				return false;
			}
			
			// Set before the worker starts so the background open can read PageMap. Until the open
			// finishes, name lookups return null or -1.
			openIssuesRow = weltalixDataSet.Issues[0];
			string fileName = RuntimeInformation.GetIssueFileName(weltalixDataSet.Issues[0].Year, weltalixDataSet.Issues[0].IssueName, false);
			// AsyncOpenIssue runs off the UI thread. RunWorkerCompleted comes back on the calling
			// thread when that thread has a synchronization context.
			backgroundWorker.RunWorkerAsync(new AsyncTaskOpenIssue(issueID, fileName));
			return true;
		}

		public void CloseIssue()
		{
			// Only close if there's an issue open.
			if (IssueIsOpen)
			{
				// Cleared first, so IssueIsOpen is already false when IssueClosed handlers run.
				openIssuesRow = null;
				weltalixDataSet.Issues.Clear();
				weltalixDataSet.Articles.Clear();
				pageNameArray = null;
				djvuControllerComponent.Close();
				OnIssueClosed(EventArgs.Empty);
				GC.Collect();
			}
		}
		
		public string PageNameForPageIndex(int pageIndex)
		{
			// Null for an index out of range, before the open finishes, or when there is no page
			// map (every entry is null).
			return ((pageIndex < 0)
					|| !IssueIsOpen
					|| (pageNameArray == null)
					|| (pageIndex >= pageNameArray.Length)
					? null
					: pageNameArray[pageIndex]);
		}

		public int PageIndexForPageName(string pageName)
		{
			if (!IssueIsOpen || (pageNameArray == null))
			{
				return -1;
			}
			// Exact, case-sensitive match against the upper-cased names; the first of duplicate
			// names wins. A null name matches the first null entry, so with no page map null finds
			// index 0.
			for (int index = 0; index < pageNameArray.Length; ++index)
			{
				if (pageNameArray[index] == pageName)
				{
					return index;
				}
			}
			return -1;
		}
		
		public PageType GetPageType(int pageIndex)
		{
			return (!IssueIsOpen || (pageIndex < 0) || (pageIndex >= PageCount)
					? PageType.InvalidPage
					: pageTypeArray[pageIndex]);
		}
		
		/// <summary>
		/// Get the natural (unscaled) size of the requested page.
		/// </summary>
		public Size GetPageSize(int pageIndex)
		{
			// pageIndex > LastPageIndex is the same bound as pageIndex >= PageCount in
			// GetPageBitmap.
			return (!IssueIsOpen || (pageIndex < 0) || (pageIndex > LastPageIndex)
					? Size.Empty
					: djvuControllerComponent.GetPageSize(pageIndex));
		}

		/// <summary>
		/// GetPageBitmap creates a new DJVUPageBitmap from the currently
		/// opened DJVU issue.
		/// </summary>
		/// <param name="pageIndex">Index of page we want to render.</param>
		/// <param name="width">Width of bitmap we want to create.</param>
		/// <param name="height">Height of bitmap we want to create.</param>
		/// <param name="rotation">Angle we want to rotate page.</param>
		/// <returns>New DJVUPageBitmap containing the rendered page.</returns>
		public DJVUPageBitmap GetPageBitmap(int pageIndex, int width, int height, int rotation)
		{
			return (!IssueIsOpen || (pageIndex < 0) || (pageIndex >= PageCount)
					? null
					: djvuControllerComponent.GetPageBitmap(pageIndex, width, height, rotation));
		}

		public void Prefetch(int pageIndex)
		{
			// Does nothing until the viewer enables prefetch after the first page of a new issue
			// is shown.
			if (IssueIsOpen && prefetchEnabled)
			{
				djvuControllerComponent.Prefetch(pageIndex);
			}
		}

		protected virtual void OnOpenIssueCompleted(EventArgs e)
		{
			if (OpenIssueCompleted != null)
			{
				OpenIssueCompleted(this, e);
			}
		}

		protected virtual void OnIssueClosed(EventArgs e)
		{
			if (IssueClosed != null)
			{
				IssueClosed(this, e);
			}
		}

		private WeltalixDataSet.IssuesRow IssuesRow
		{
			get
			{
				return openIssuesRow;
			}
		}

		#region Private methods
		
		private void InitializeObject()
		{
			// Must run after InitializeComponent, which creates the adapters whose connections are
			// set here.
			this.issuesTableAdapter.Connection.ConnectionString = RuntimeInformation.ConnectionString;
			this.articlesTableAdapter.Connection.ConnectionString = RuntimeInformation.ConnectionString;
		}

		private WeltalixDataSet.ArticlesRow GetArticlesRowByArticleID(int articleID)
		{
			if (weltalixDataSet.Articles.Count == 0)
			{
				return null;
			}
			// Linear scan returning the first row with the id, or null.
			foreach (WeltalixDataSet.ArticlesRow articlesRow in weltalixDataSet.Articles)
			{
				if (articlesRow.ArticleID == articleID)
				{
					return articlesRow;
				}
			}
			return null;
		}

		/// <summary>
		/// Runs on the worker thread. Any exception or a failed controller open yields false, and
		/// the completion handler then clears openIssuesRow.
		/// </summary>
		private bool AsyncOpenIssue(AsyncTaskOpenIssue asyncTaskOpenIssue)
		{
			try
			{
				// Fill the dataset with articles
				articlesTableAdapter.FillByIssueID(weltalixDataSet.Articles, asyncTaskOpenIssue.IssueID);
				
				// Now, really open the issue file.					
				if (!djvuControllerComponent.Open (asyncTaskOpenIssue.FileName,
											  RuntimeInformation.ProductName,
											  "DJVU_LICENSE_KEY_PLACEHOLDER"))
				{
					return false;
				}
				
				// Now that the issue is opened, store its page names, and
				// determine the type of page each is.
				pageNameArray = null;
				if (!Utility.IsEmpty(openIssuesRow.PageMap))
				{
					// Names are upper-cased with every space removed, so " 4 - 5 " becomes "4-5".
					// Lookups must use that same form.
					string upperPageMap = openIssuesRow.PageMap.ToUpper().Trim();
					// Remove any spaces
					while (upperPageMap.Contains(" "))
					{
						upperPageMap = upperPageMap.Replace(" ", string.Empty);
					}
					// If we have commas, we have a list of page names
					if (upperPageMap.Contains(","))
					{
						// Empty entries from ",," are kept as empty names.
						pageNameArray = upperPageMap.Split(new char[]{','});
					}
					else	// We just have one page to set up
					{
						pageNameArray = new string[] {upperPageMap};
					}
				}
				else	// No page names: each document page is one page
				{
					// Without a page map every document page gets a null name, and each counts as
					// one page.
					pageNameArray = new string[PageCount];
				}
				
				// Figure out how many document pages this book page represents
				pageCountArray = new int[pageNameArray.Length];
				
				// Now build up page types
				pageTypeArray = new PageType[pageNameArray.Length];
				// Types depend on earlier entries, so this loop must run front to back. With names
				// "C,2,3,4-5,6,C" the types are: 0 Cover, 1 Left, 2 Right, 3 Spread (two pages), 4
				// Left because the spread's count is even, 5 Cover.
				for (int pageIndex = 0; pageIndex < pageNameArray.Length; ++pageIndex)
				{
					// Find number of pages in this page name
					pageCountArray[pageIndex] = PagesInPageName(pageNameArray[pageIndex]);
					
					// If this page needs to be handled specially due to its page number, do so.
					if (SpecialPageTypeProcessing(pageIndex))
					{
						continue;
					}

					// Spreads are decided before this point, so a spread at either end stays a
					// Spread rather than becoming a Cover.
					if ((pageIndex == 0) || (pageIndex == (pageNameArray.Length - 1)))
					{
						pageTypeArray[pageIndex] = PageType.CoverPage;
					}
					else
					if (pageTypeArray[pageIndex - 1] == PageType.LeftPage)
					{
						pageTypeArray[pageIndex] = PageType.RightPage;
					}
					else
					if (pageTypeArray[pageIndex - 1] == PageType.Spread)
					{
						// Check 2 pages back
						if (pageIndex > 1 && pageTypeArray[pageIndex - 2] == PageType.Spread)
						{
							// More than 1 spread here?
							// Check the page count in the 'grandparent'
							// page to determine what's next.
							if ((pageCountArray[pageIndex - 2] % 2) == 0)
							{
								// Two spreads in a row: the earlier spread's page count decides
								// the side.
								pageTypeArray[pageIndex] = PageType.LeftPage;
							}
							else
							{
								pageTypeArray[pageIndex] = PageType.RightPage;
							}
						}
						else
						{
							// Check the previous page count
							if ((pageCountArray[pageIndex - 1] % 2) == 0)
							{
								// An even count keeps the left/right rhythm, so the next page is
								// Left. An odd count, such as "3-5", makes it Right.
								pageTypeArray[pageIndex] = PageType.LeftPage;
							}
							else
							{
								pageTypeArray[pageIndex] = PageType.RightPage;
							}
						}
					}
					else
					{
						// After a Right page or the front cover the sequence starts again with
						// Left.
						pageTypeArray[pageIndex] = PageType.LeftPage;
					}
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Some pages disobey half-tone rules.
		/// As I find them, I add their exceptions
		/// here so that they can be trapped before
		/// their exceptions cause further disruption.
		/// </summary>
		private bool SpecialPageTypeProcessing(int pageIndex)
		{
			// Any name covering more than one page is a Spread, whatever its position.
			if (pageCountArray[pageIndex] > 1)
			{
				// We just have to deal with spreads first!
				pageTypeArray[pageIndex] = PageType.Spread;
				return true;
			}
			return false;
		}

		private int PagesInPageName(string pageName)
		{
			// A name without '-' is one page. "1-7" gives 7 and "3-4" gives 2; every range counts
			// as at least 2. A malformed or non-numeric range such as "A-B", or one that fails to
			// parse, counts as 2.
			if (pageName == null || !pageName.Contains("-"))
			{
				return 1;
			}
			string[] startEnd = pageName.Split(new char[] {'-'});
			if ((startEnd.Length == 2)
				&& Utility.IsNumeric(startEnd[0])
				&& Utility.IsNumeric(startEnd[1]))
			{
				try
				{
					int pageStart = Int32.Parse(startEnd[0]);
					int pageEnd = Int32.Parse(startEnd[1]);
	
					return Math.Max(1, pageEnd - pageStart) + 1;
				}
				catch (Exception)
				{
				}
			}
			return 2;
		}
		
		private WeltalixDataSet.ArticlesRow GetArticlesRowByIndex(int articleIndex)
		{
			// Null past the end of the Articles table.
			return (articleIndex < weltalixDataSet.Articles.Count
					? weltalixDataSet.Articles[articleIndex]
					: null);
		}
		#endregion

		#region Asynchronous work class
		/// <summary>
		/// Carries the worker's outcome in Result through DoWorkEventArgs.Result back to the
		/// completion handler.
		/// </summary>
		class AsyncTask
		{
			private bool result;

			public AsyncTask()
			{
			}
			
			public bool Result
			{
				get
				{
					return result;
				}

				set
				{
					result = value;
				}
			}
		}
		
		class AsyncTaskOpenIssue : AsyncTask
		{
			private long issueID;
			private string fileName;

			public AsyncTaskOpenIssue(long issueID, string fileName)
			{
				this.issueID = issueID;
				this.fileName = fileName;
			}
			
			public long IssueID
			{
				get
				{
					return issueID;
				}
			}

			public string FileName
			{
				get
				{
					return fileName;
				}
			}
		}
		#endregion
		
		#region Background thread methods
		private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Any other argument leaves e.Result null, which the completion handler ignores.
			AsyncTask asyncTask = e.Argument as AsyncTask;
			
			if (asyncTask != null)
			{
				if (asyncTask is AsyncTaskOpenIssue)
				{
					asyncTask.Result = AsyncOpenIssue((AsyncTaskOpenIssue)asyncTask);
				}
				e.Result = asyncTask;
			}
		}

		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// A failed open clears openIssuesRow before the event is raised, so listeners see the
			// failure as OpenIssueID == -1.
			if (e.Result is AsyncTaskOpenIssue)
			{
				AsyncTaskOpenIssue asyncTaskOpenIssue = e.Result as AsyncTaskOpenIssue;
				if (!asyncTaskOpenIssue.Result)
				{
					// Clear out last opened issue!
					openIssuesRow = null;
				}
				OnOpenIssueCompleted(EventArgs.Empty);
			}			
		}
		#endregion
	}
}
