using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using WellaVia.Console;
using WellaVia.Tests.Data;
using WellaVia.Tests.UI;
using Xunit;

namespace WellaVia.Tests.Viewer
{
	/// <summary>
	/// The viewer over issue 101 of the test archive: a DjVu file of six pages "C1,1,2,3-4,5,C4" whose page i is a grey
	/// of 40 * (i + 1) with a black block in its top-left corner.
	/// </summary>
	[Collection("Archive")]
	public class ViewerTests
	{
		/// <summary>
		/// Polls every 10 ms for up to 30 s; the final assert reports a timeout as a failure
		/// instead of hanging.
		/// </summary>
		private static void WaitFor(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!condition() && DateTime.Now < end)
			{
				Thread.Sleep(10);
			}
			Assert.True(condition());
		}

		private static IssueManagerComponent OpenIssue101()
		{
			// A plain SynchronizationContext posts to the thread pool, so completion events arrive
			// without a message loop; the flag is then polled.
			SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
			IssueManagerComponent issueManagerComponent = new IssueManagerComponent();
			bool completed = false;
			issueManagerComponent.OpenIssueCompleted += delegate { completed = true; };
			Assert.True(issueManagerComponent.BeginOpenIssue("101"));
			WaitFor(delegate { return completed; });
			return issueManagerComponent;
		}

		/// <summary>
		/// The pages are grey, so the green channel alone gives the grey level.
		/// </summary>
		private static int Grey(Bitmap bitmap, int x, int y)
		{
			return bitmap.GetPixel(x, y).G;
		}

		[Fact]
		public void OpeningAnIssueReadsItsPagesFromThePageMapAndTheFile()
		{
			using (IssueManagerComponent issueManagerComponent = OpenIssue101())
			{
				Assert.True(issueManagerComponent.IssueIsOpen);
				Assert.Equal(6, issueManagerComponent.PageCount);
				Assert.Equal(5, issueManagerComponent.LastPageIndex);
				Assert.Equal("3-4", issueManagerComponent.PageNameForPageIndex(3));
				Assert.Equal(4, issueManagerComponent.PageIndexForPageName("5"));
				Assert.Equal(1, issueManagerComponent.MinimumPageNumber());
				Assert.Equal(4, issueManagerComponent.MaximumPageNumber());
				PageType[] pageTypes = new PageType[6];
				for (int i = 0; i < 6; i++)
				{
					pageTypes[i] = issueManagerComponent.GetPageType(i);
				}
				// Entries starting with C are covers and "3-4" is a spread; the numbered pages
				// alternate left and right: 1 left, 2 right, 5 left.
				Assert.Equal(new PageType[] { PageType.CoverPage, PageType.LeftPage, PageType.RightPage, PageType.Spread, PageType.LeftPage, PageType.CoverPage }, pageTypes);
				// An index past the last page gives InvalidPage and an empty size.
				Assert.Equal(PageType.InvalidPage, issueManagerComponent.GetPageType(6));
				Assert.Equal(new Size(120, 80), issueManagerComponent.GetPageSize(3));
				Assert.Equal(Size.Empty, issueManagerComponent.GetPageSize(6));

				// A failed open of an unknown issue leaves the open issue as it was.
				Assert.False(issueManagerComponent.BeginOpenIssue("999"));
				Assert.Equal(1, issueManagerComponent.OpenIssueID);
				Assert.Equal(5, issueManagerComponent.LastPageIndex);

				issueManagerComponent.CloseIssue();
				Assert.False(issueManagerComponent.IssueIsOpen);
				Assert.Null(issueManagerComponent.PageNameForPageIndex(0));
			}
		}

		[Fact]
		public void APageMapWithSpacesAfterItsCommasGivesThePlainPageNames()
		{
			// The spaces after the commas are dropped from the page names.
			SetPageMap101("C1, 1, 2, 3-4, 5, C4");
			try
			{
				using (IssueManagerComponent issueManagerComponent = OpenIssue101())
				{
					Assert.Equal("3-4", issueManagerComponent.PageNameForPageIndex(3));
					Assert.Equal(4, issueManagerComponent.PageIndexForPageName("5"));
					Assert.Equal(PageType.Spread, issueManagerComponent.GetPageType(3));
					Assert.Equal(4, issueManagerComponent.MaximumPageNumber());
				}
			}
			finally
			{
				// Restored because every test in the "Archive" collection reads the same archive.
				SetPageMap101(ArchiveFixture.ISSUE_101_PAGE_MAP);
			}
		}

		[Theory]
		[InlineData("", null, PageType.CoverPage)]
		[InlineData("C1-C2,1,2,3-4,5,C4", "C1-C2", PageType.Spread)]
		public void AnIssueWithoutAPageMapOrOpeningOnASpreadOpensWithItsPagesLaidOut(string pageMap, string firstPageName, PageType firstPageType)
		{
			SetPageMap101(pageMap);
			try
			{
				using (IssueManagerComponent issueManagerComponent = OpenIssue101())
				{
					Assert.True(issueManagerComponent.IssueIsOpen);
					Assert.Equal(firstPageName, issueManagerComponent.PageNameForPageIndex(0));
					Assert.Equal(firstPageType, issueManagerComponent.GetPageType(0));
					Assert.Equal(PageType.LeftPage, issueManagerComponent.GetPageType(1));
				}
			}
			finally
			{
				SetPageMap101(ArchiveFixture.ISSUE_101_PAGE_MAP);
			}
		}

		private static void SetPageMap101(string pageMap)
		{
			using (SqliteConnection connection = new SqliteConnection(RuntimeInformation.ConnectionString))
			using (SqliteCommand command = new SqliteCommand("UPDATE Issues SET PageMap = @pageMap WHERE IssueID = 1", connection))
			{
				connection.Open();
				command.Parameters.AddWithValue("@pageMap", pageMap);
				command.ExecuteNonQuery();
			}
		}

		[Fact]
		public void APageNumberClickedInTheScrollingPageListGoesToThatPage()
		{
			List<string> pageNumbers = new List<string>();
			for (int i = 1; i <= 40; i++)
			{
				pageNumbers.Add(i.ToString());
			}
			WeltalixDataSet.ArticlesDataTable articles = new WeltalixDataSet.ArticlesDataTable();
			// Forty page numbers, far more than a 300-pixel widget shows at once, so the list
			// scrolls.
			articles.Rows.Add(10L, 1L, "Moon Rockets", null, String.Join(",", pageNumbers.ToArray()));

			using (TestMasterControl control = new TestMasterControl())
			{
				ArticleNavigatorWidget articleNavigatorWidget = new ArticleNavigatorWidget();
				articleNavigatorWidget.PreviousPageEnabledBitmap = GradientImages.PreviousArticlePageEnabled;
				articleNavigatorWidget.NextPageEnabledBitmap = GradientImages.NextArticlePageEnabled;
				articleNavigatorWidget.Font = control.Font;
				articleNavigatorWidget.Size = new Size(300, 24);
				control.Size = new Size(300, 24);
				control.Widgets.Add(articleNavigatorWidget);
				articleNavigatorWidget.ArticleManager = new ArticleManager(articles[0]);
				articleNavigatorWidget.SetCurrentPages("1", null);
				List<string> navigated = new List<string>();
				articleNavigatorWidget.ArticleNavigate += delegate(object sender, ArticleNavigateEventArgs e) { navigated.Add(e.PageNumber); };
				// Painted for its side effect: the rectangles read below come from this paint.
				control.PaintedColorAt(0, 0);

				// Page 3 where it is drawn: its place in the page list, shifted into the list's viewport.
				Rectangle viewport = (Rectangle)typeof(ArticleNavigatorWidget).GetField("scrollingPageNumbersViewportRectangle", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(articleNavigatorWidget);
				// Index 2 is page "3"; its rectangle is relative to the page list, so the
				// viewport's X is added.
				Rectangle page3 = ((Rectangle[])typeof(ArticleNavigatorWidget).GetField("pageNumberRectangles", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(articleNavigatorWidget))[2];
				Assert.False(viewport.IsEmpty);
				// 12 is the vertical middle of the 24-pixel widget.
				control.Press(viewport.X + page3.X + page3.Width / 2, 12);

				Assert.Equal(new string[] { "3" }, navigated.ToArray());
			}
		}

		[Theory]
		[InlineData(0, 60, 80, 5, 5, 55, 5)]
		[InlineData(90, 80, 60, 75, 5, 5, 5)]
		[InlineData(270, 80, 60, 5, 55, 75, 5)]
		public void PageBitmapsHaveTheAskedSizeAndRotation(int rotation, int width, int height, int blockX, int blockY, int pageX, int pageY)
		{
			using (IssueManagerComponent issueManagerComponent = OpenIssue101())
			using (DJVUPageBitmap pageBitmap = issueManagerComponent.GetPageBitmap(1, width, height, rotation))
			{
				Assert.Equal(new Size(width, height), pageBitmap.Bitmap.Size);
				// Page index 1 is a grey of 80, so the block reads below 30 and the page above 60.
				Assert.True(Grey(pageBitmap.Bitmap, blockX, blockY) < 30);
				Assert.True(Grey(pageBitmap.Bitmap, pageX, pageY) > 60);
				// Index 6 is past the last page, so there is no bitmap.
				Assert.Null(issueManagerComponent.GetPageBitmap(6, width, height, rotation));
			}
		}

		[Fact]
		public void PagesStepBySpreadsInBookletModeAndOneByOneInSinglePageMode()
		{
			using (IssueViewerControl issueViewerControl = new IssueViewerControl())
			{
				bool opened = false;
				issueViewerControl.OpenIssueSuccess += delegate { opened = true; };
				issueViewerControl.Size = new Size(800, 600);
				SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
				issueViewerControl.BeginOpenIssue("101");
				WaitFor(delegate { return opened; });

				List<string> shown = new List<string>();
				shown.Add(issueViewerControl.DisplayPageNumber);
				for (int i = 0; i < 4; i++)
				{
					issueViewerControl.IncrementCurrentPage();
					shown.Add(issueViewerControl.DisplayPageNumber);
				}
				for (int i = 0; i < 4; i++)
				{
					issueViewerControl.DecrementCurrentPage();
					shown.Add(issueViewerControl.DisplayPageNumber);
				}
				// Four steps forward then four back; in booklet mode the shown name joins the
				// facing pages, as "1-2", while the cover C1 and the spread "3-4" show alone.
				Assert.Equal("C1 1-2 3-4 5-C4 C4 5-C4 3-4 1-2 C1", String.Join(" ", shown.ToArray()));

				issueViewerControl.IssueViewerMode = IssueViewerMode.SinglePage;
				// From C1 at index 0, PageDown and Right each move one page, reaching "2" at index
				// 2.
				issueViewerControl.ProcessKeyDown(new KeyEventArgs(Keys.PageDown));
				issueViewerControl.ProcessKeyDown(new KeyEventArgs(Keys.Right));
				Assert.Equal("2", issueViewerControl.DisplayPageNumber);
				issueViewerControl.GoToLastPage();
				// A step past the last page stays on it.
				issueViewerControl.IncrementCurrentPage();
				Assert.Equal("C4", issueViewerControl.DisplayPageNumber);
				// LoadPage takes a page name; "3-4" is at index 3.
				issueViewerControl.LoadPage("3-4");
				Assert.Equal(3, issueViewerControl.CurrentPageIndex);
			}
		}

		[Fact]
		public void AnIssueWhoseFileIsMissingFailsToOpen()
		{
			using (IssueViewerControl issueViewerControl = new IssueViewerControl())
			{
				bool failed = false;
				issueViewerControl.OpenIssueFailed += delegate { failed = true; };
				SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
				issueViewerControl.BeginOpenIssue("102");
				WaitFor(delegate { return failed; });
				Assert.False(issueViewerControl.IssueIsOpen);
			}
		}

		[Fact]
		public void RotationAndFixedScalesNeedSinglePageModeAndBookletModeFitsTheFrame()
		{
			using (IssueViewerControl issueViewerControl = new IssueViewerControl())
			{
				// A rotation forces single-page mode, and booklet mode puts back rotation 0 and
				// fit-frame scale; a fixed scale forces single-page mode again, and leaving
				// booklet mode then gives fit-height.
				issueViewerControl.IssueViewerRotation = IssueViewerRotation.Rotation90;
				Assert.Equal(IssueViewerMode.SinglePage, issueViewerControl.IssueViewerMode);
				issueViewerControl.IssueViewerMode = IssueViewerMode.Booklet;
				Assert.Equal(IssueViewerRotation.Rotation0, issueViewerControl.IssueViewerRotation);
				Assert.Equal(IssueViewerScale.ScaleFitFrame, issueViewerControl.IssueViewerScale);
				issueViewerControl.IssueViewerScale = IssueViewerScale.Scale150;
				Assert.Equal(IssueViewerMode.SinglePage, issueViewerControl.IssueViewerMode);
				issueViewerControl.IssueViewerMode = IssueViewerMode.Booklet;
				issueViewerControl.IssueViewerMode = IssueViewerMode.SinglePage;
				Assert.Equal(IssueViewerScale.ScaleFitHeight, issueViewerControl.IssueViewerScale);
			}
		}

		[Theory]
		[InlineData(PrintRange.AllPages, 0, 0, new int[] { 1, 2, 3, 4 })]
		[InlineData(PrintRange.SomePages, 3, 4, new int[] { 2, 3 })]
		public void PrintingDrawsEachPageOfTheRangeFromTheIssue(PrintRange printRange, int fromPage, int toPage, int[] pageIndexes)
		{
			using (IssueManagerComponent issueManagerComponent = OpenIssue101())
			{
				IssuePrintDocument issuePrintDocument = new IssuePrintDocument(0, 0, issueManagerComponent.MinimumPageNumber(), issueManagerComponent.MaximumPageNumber(), issueManagerComponent);
				// Renders each printed page into an image rather than sending it to a printer.
				PreviewPrintController previewPrintController = new PreviewPrintController();
				issuePrintDocument.PrintController = previewPrintController;
				issuePrintDocument.PrinterSettings.PrintRange = printRange;
				issuePrintDocument.PrinterSettings.FromPage = fromPage;
				issuePrintDocument.PrinterSettings.ToPage = toPage;

				issuePrintDocument.Print();

				PreviewPageInfo[] pages = previewPrintController.GetPreviewPageInfo();
				Assert.Equal(pageIndexes.Length, pages.Length);
				for (int i = 0; i < pages.Length; i++)
				{
					Bitmap page = (Bitmap)pages[i].Image;
					// A printed page's centre reads 40 * (index + 1), give or take 10, which shows
					// which page was drawn.
					Assert.InRange(Grey(page, page.Width / 2, page.Height / 2), 40 * (pageIndexes[i] + 1) - 10, 40 * (pageIndexes[i] + 1) + 10);
				}
			}
		}
	}
}
