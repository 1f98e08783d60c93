/*
 * Draws a one-row strip with an article's title, previous and next buttons and the article's
 * clickable page numbers, and raises ArticleNavigate with the page number a click picks. Setting
 * ArticleManager or calling SetCurrentPages resets lastLayoutSize. OnPaint then runs DoLayout,
 * which measures the strings and picks either a fixed layout or a scrolling one with ellipsis
 * zones, and DoPaint draws from the rectangles it stored. Mouse handlers keep mousePosition,
 * mouseInside and mouseDown for the pressed look, and holding the button on an ellipsis runs a 60
 * ms timer that shifts scrollingPageNumberOffset by 3 pixels per tick. Until an ArticleManager is
 * set, the mouse is ignored and only a prompt is painted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using WellaVia.Core;

namespace WellaVia.Console
{
	public class ArticleNavigatorWidget : WellaVia.UI.Widget
	{
		#region Component Designer methods

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The timers created in InitializeComponent belong to components, so disposing the
			// container also disposes them.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing)
			{
				// The four StringFormat objects come from InitializeObject, which both
				// constructors run, so they are non-null here.
				stringFormatArticleTitle.Dispose();
				stringFormatLeft.Dispose();
				stringFormatCenter.Dispose();
				stringFormatRight.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Both timers are created stopped. OnMouseDown starts one when the press lands on an
		/// ellipsis, and OnMouseUp or OnMouseLeave stops it. At 60 ms per tick and 3 pixels per
		/// step, the strip scrolls about 50 pixels a second.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timerScrollForward = new System.Windows.Forms.Timer(this.components);
			this.timerScrollBackward = new System.Windows.Forms.Timer(this.components);

			{
				timerScrollForward.Interval		= 60;
				timerScrollForward.Tick			+= new EventHandler(timerScrollForward_Tick);

				timerScrollBackward.Interval	= 60;
				timerScrollBackward.Tick		+= new EventHandler(timerScrollBackward_Tick);
			}
		}
		#endregion

		#region Constructors

		public ArticleNavigatorWidget()
		{
			// Both must run before the first paint or Dispose, since those use the timers and the
			// StringFormats.
			InitializeComponent();
			InitializeObject();
		}

		/// <summary>
		/// Adding the widget to the container lets the container dispose it along with its other
		/// components.
		/// </summary>
		public ArticleNavigatorWidget(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);

			InitializeComponent();
			InitializeObject();
		}

		#endregion

		#region Public properties
		
		/// <summary>
		/// Changing any of the three background slices repaints at once; OnPaint draws them only
		/// when all three are set.
		/// </summary>
		public Bitmap LeftBackgroundBitmap
		{
			get { return leftBackgroundBitmap; }
			set
			{
				leftBackgroundBitmap	= value;
				Invalidate();
			}
		}

		public Bitmap MiddleBackgroundBitmap
		{
			get { return middleBackgroundBitmap; }
			set
			{
				middleBackgroundBitmap	= value;
				Invalidate();
			}
		}

		public Bitmap RightBackgroundBitmap
		{
			get { return rightBackgroundBitmap; }
			set
			{
				rightBackgroundBitmap	= value;
				Invalidate();
			}
		}

		public Bitmap PreviousPageDisabledBitmap
		{
			get { return previousPageDisabledBitmap; }
			set { previousPageDisabledBitmap = value; }
		}

		/// <summary>
		/// The button bitmaps do not invalidate. DoLayout reads the Enabled widths and heights to
		/// place the buttons, so the Enabled bitmaps must be set before an ArticleManager is
		/// painted.
		/// </summary>
		public Bitmap PreviousPageEnabledBitmap
		{
			get { return previousPageEnabledBitmap; }
			set { previousPageEnabledBitmap = value; }
		}

		/// <summary>
		/// Drawn instead of the Enabled image while the button is held down with the pointer over
		/// it.
		/// </summary>
		public Bitmap PreviousPagePressedBitmap
		{
			get { return previousPagePressedBitmap; }
			set { previousPagePressedBitmap = value; }
		}

		public Bitmap NextPageDisabledBitmap
		{
			get { return nextPageDisabledBitmap; }
			set { nextPageDisabledBitmap = value; }
		}

		public Bitmap NextPageEnabledBitmap
		{
			get { return nextPageEnabledBitmap; }
			set { nextPageEnabledBitmap = value; }
		}

		public Bitmap NextPagePressedBitmap
		{
			get { return nextPagePressedBitmap; }
			set { nextPagePressedBitmap = value; }
		}

		/// <summary>
		/// Used for the title, the ellipses, the prompts and the current pages; DimTextColor is
		/// used for the other page numbers.
		/// </summary>
		public Color BrightTextColor
		{
			get { return brightTextColor; }
			set
			{
				brightTextColor = value;
				Invalidate();
			}
		}

		public Color DimTextColor
		{
			get { return dimTextColor; }
			set
			{
				dimTextColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Chooses which prompt OnPaint shows while no ArticleManager is set.
		/// </summary>
		public bool IssueIsOpen
		{
			get { return issueIsOpen; }
			set
			{
				issueIsOpen = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Clearing lastLayoutSize forces DoLayout to measure and place everything again on the
		/// next paint; null returns the widget to its prompt state.
		/// </summary>
		public ArticleManager ArticleManager
		{
			get { return articleManager; }
			set
			{
				articleManager	= value;
				lastLayoutSize	= Size.Empty;
				Invalidate();
			}
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Both current pages are cleared first, so with no ArticleManager they stay null. The
		/// pages stored here paint bright, cannot be clicked as page numbers, and are the starting
		/// points for PreviousPage and NextPage.
		/// </summary>
		public void SetCurrentPages(string firstPageNumber, string secondPageNumber)
		{
			currentFirstPageNumber	= null;
			currentSecondPageNumber	= null;

			if (articleManager == null)
			{
				return;
			}

			currentFirstPageNumber	= firstPageNumber;
			currentSecondPageNumber	= secondPageNumber;

			lastLayoutSize			= Size.Empty;
			Invalidate();
		}
		#endregion

		#region Events
		
		public event ArticleNavigateEventHandler ArticleNavigate;

		/// <summary>
		/// Raises the event only when a handler is attached.
		/// </summary>
		protected virtual void OnArticleNavigate(ArticleNavigateEventArgs e)
		{
			if (ArticleNavigate != null)
			{
				ArticleNavigate(this, e);
			}
		}
		#endregion

		#region Overridden methods

		/// <summary>
		/// Hit-testing checks the previous button, then the next button, then the page numbers,
		/// using the rectangles from the last DoLayout.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);

			if (!ArticleLoaded)
			{
				return;
			}

			if (previousPageRectangle.Contains(e.Location))
			{
				// A null result, when no current page is in the article or the first page is
				// already shown, raises nothing.
				string previousPageNumber	= PreviousPage();

				if (!Utility.IsEmpty(previousPageNumber))
				{
					OnArticleNavigate(new ArticleNavigateEventArgs(previousPageNumber));
				}
			}
			else if (nextPageRectangle.Contains(e.Location))
			{
				string nextPageNumber		= NextPage();

				if (!Utility.IsEmpty(nextPageNumber))
				{
					OnArticleNavigate(new ArticleNavigateEventArgs(nextPageNumber));
				}
			}
			else
			{
				if (scrollingPageNumbers && scrollingPageNumbersViewportRectangle.Contains(e.Location))
				{
					Point	mouseLocation	= e.Location;

					// Page-number rectangles start at x 0 inside the scrolling strip, so the click
					// is shifted into strip coordinates. With the viewport at x 120, an offset of
					// -30 and a click at x 150, the test point is 150 - (120 - 30) = 60.
					mouseLocation.Offset(-(scrollingPageNumbersViewportRectangle.X + scrollingPageNumberOffset), 0);

					for (int i = 0; i < pageNumberRectangles.Length; i++)
					{
						// Clicking a page already shown does nothing; the first match wins and
						// ends the handler.
						if (pageNumberRectangles[i].Contains(mouseLocation) &&
							articleManager.PageNumberArray[i] != currentFirstPageNumber &&
							articleManager.PageNumberArray[i] != currentSecondPageNumber)
						{
							OnArticleNavigate(new ArticleNavigateEventArgs(articleManager.PageNumberArray[i]));

							return;
						}
					}
				}
				else
				{
					// In the fixed layout the rectangles are already in widget coordinates.
					for (int i = 0; i < pageNumberRectangles.Length; i++)
					{
						if (pageNumberRectangles[i].Contains(e.Location) &&
							articleManager.PageNumberArray[i] != currentFirstPageNumber &&
							articleManager.PageNumberArray[i] != currentSecondPageNumber)
						{
							OnArticleNavigate(new ArticleNavigateEventArgs(articleManager.PageNumberArray[i]));

							return;
						}
					}
				}
			}
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			if (!ArticleLoaded)
			{
				return;
			}

			base.OnMouseEnter(e);
			
			mousePosition		= new Point(e.X, e.Y);
			mouseInside			= true;
			
			Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if (!ArticleLoaded)
			{
				return;
			}

			base.OnMouseLeave(e);

			// Clearing the mouse state drops any pressed look, and stopping the timers ends
			// scrolling when the pointer leaves while the button is down.
			mousePosition		= Point.Empty;
			mouseInside			= false;

			Invalidate();

			if (Scrolling)
			{
				timerScrollBackward.Stop();
				timerScrollForward.Stop();
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!ArticleLoaded)
			{
				return;
			}

			base.OnMouseDown(e);
			
			mousePosition		= new Point(e.X, e.Y);
			mouseDown			= true;

			Invalidate();

			// A press on an ellipsis starts scrolling: backward moves the strip right to show
			// earlier pages, and forward moves it left to show later ones.
			if (backwardEllipsisRectangle.Contains(e.Location))
			{
				timerScrollBackward.Start();
			}
			else if (forwardEllipsisRectangle.Contains(e.Location))
			{
				timerScrollForward.Start();
			}

			// Update paints synchronously, so the pressed look appears before the handler returns.
			Update();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!ArticleLoaded)
			{
				return;
			}

			base.OnMouseUp(e);

			mousePosition		= new Point(e.X, e.Y);
			mouseDown			= false;

			Invalidate();

			// A press starts at most one timer, so stopping whichever is enabled ends scrolling.
			if (timerScrollBackward.Enabled)
			{
				timerScrollBackward.Stop();
			}
			else if (timerScrollForward.Enabled)
			{
				timerScrollForward.Stop();
			}

			Update();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!ArticleLoaded)
			{
				return;
			}

			base.OnMouseMove(e);

			mousePosition		= new Point(e.X, e.Y);		
			// mouseInside is recomputed from the position on each move, so a press dragged off a
			// button loses its pressed look.
			mouseInside			= ClientRectangle.Contains(e.X, e.Y);

			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Three-slice background: the left and right bitmaps are drawn at their own size at
			// the ends, and the middle bitmap is tiled between them with the last tile cut short.
			// With Width 300, left and right 20 wide and middle 50 wide, tiles start at 20, 70,
			// 120, 170, 220 and 270, and the last is only 10 pixels wide.
			if (leftBackgroundBitmap != null && middleBackgroundBitmap != null && rightBackgroundBitmap != null)
			{
				e.Graphics.DrawImageUnscaled(leftBackgroundBitmap, 0, 0);

				int	rightBitmapLeft	= Width - rightBackgroundBitmap.Width;
				int	startX			= leftBackgroundBitmap.Width;

				while (startX < rightBitmapLeft)
				{
					// Source and destination both use amount as the width, so the last tile is
					// cropped rather than squeezed.
					int amount	= Math.Min(middleBackgroundBitmap.Width, rightBitmapLeft - startX);

					e.Graphics.DrawImage(	middleBackgroundBitmap,
											new Rectangle(startX, 0, amount, middleBackgroundBitmap.Height),
											new Rectangle(0, 0, amount, middleBackgroundBitmap.Height),
											GraphicsUnit.Pixel);

					startX		+= middleBackgroundBitmap.Width;
				}

				e.Graphics.DrawImageUnscaled(rightBackgroundBitmap, Width - rightBackgroundBitmap.Width, 0);
			}

			// With no ArticleManager, the prompt is left-aligned when an issue is open and
			// right-aligned when not.
			if (!ArticleLoaded)
			{
				if (IssueIsOpen)
				{
					using (SolidBrush brightTextBrush = new SolidBrush(brightTextColor))
					{
						e.Graphics.DrawString(	"<-- Select an article to read",
												Font,
												brightTextBrush,
												new Rectangle(4, 1, Width - 8, Height - 2),
												stringFormatLeft);
					}
				}
				else
				{
					using (SolidBrush brightTextBrush = new SolidBrush(brightTextColor))
					{
						e.Graphics.DrawString(	"Browse or search for an issue to open -->",
												Font,
												brightTextBrush,
												new Rectangle(4, 1, Width - 8, Height - 2),
												stringFormatRight);
					}
				}
			}
			else
			{
				// Layout needs a Graphics to measure strings, so it runs from paint rather than
				// from resize.
				DoLayout(e.Graphics);

				using (SolidBrush brightTextBrush = new SolidBrush(brightTextColor))
				{
					using (SolidBrush dimTextBrush = new SolidBrush(dimTextColor))
					{
						DoPaint(e.Graphics, brightTextBrush, dimTextBrush);
					}
				}
			}
		}
		#endregion

		#region Private properties

		private bool ArticleLoaded
		{
			get { return (articleManager != null); }
		}

		private bool Scrolling
		{
			get
			{
				return timerScrollBackward.Enabled || timerScrollForward.Enabled;
			}
		}

		/// <summary>
		/// Right edge of the last page-number rectangle, which is the total strip width while the
		/// rectangles still start at 0; returns 0 when none exist.
		/// </summary>
		private int ScrollingPageNumbersWidth
		{
			get
			{
				if (pageNumberRectangles == null || pageNumberRectangles.Length == 0)
				{
					return 0;
				}
				else
				{
					return pageNumberRectangles[pageNumberRectangles.Length - 1].Right;
				}
			}
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// Each tick moves the strip and repaints at once, so scrolling stays smooth while the
		/// button is held.
		/// </summary>
		private void timerScrollBackward_Tick(object sender, System.EventArgs e)
		{
			IncrementScrollingPageNumbersOffset();
			Invalidate();
			Update();
		}

		private void timerScrollForward_Tick(object sender, System.EventArgs e)
		{
			DecrementScrollingPageNumbersOffset();
			Invalidate();
			Update();
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Title text is trimmed with an ellipsis so a long title can be cut to fit; the other
		/// formats never wrap and differ only in horizontal alignment.
		/// </summary>
		private void InitializeObject()
		{
			stringFormatArticleTitle				= new StringFormat();

			stringFormatArticleTitle.LineAlignment	= StringAlignment.Center;
			stringFormatArticleTitle.Alignment		= StringAlignment.Near;
			stringFormatArticleTitle.FormatFlags	= StringFormatFlags.NoWrap;
			stringFormatArticleTitle.Trimming		= StringTrimming.EllipsisCharacter;

			stringFormatLeft						= new StringFormat();

			stringFormatLeft.LineAlignment			= StringAlignment.Center;
			stringFormatLeft.Alignment				= StringAlignment.Near;
			stringFormatLeft.FormatFlags			= StringFormatFlags.NoWrap;

			stringFormatCenter						= new StringFormat();

			stringFormatCenter.LineAlignment		= StringAlignment.Center;
			stringFormatCenter.Alignment			= StringAlignment.Center;
			stringFormatCenter.FormatFlags			= StringFormatFlags.NoWrap;

			stringFormatRight						= new StringFormat();

			stringFormatRight.LineAlignment			= StringAlignment.Center;
			stringFormatRight.Alignment				= StringAlignment.Far;
			stringFormatRight.FormatFlags			= StringFormatFlags.NoWrap;
		}

		private void DoLayout(Graphics graphics)
		{
			// Skips measuring when the size equals lastLayoutSize; the setters reset that field to
			// Size.Empty to force a fresh layout.
			if (Size == lastLayoutSize)
			{
				return;
			}

			// The ellipsis width depends only on Font, so it is measured once; 2 pixels of padding
			// are added, as for the title and page numbers.
			if (ellipsisWidth == 0)
			{
				ellipsisWidth								= (int) Math.Round(graphics.MeasureString("...", Font).Width, 0) + 2;
			}

			int	titleWidth;

			if (Utility.IsEmpty(articleManager.Title))
			{
				titleWidth								= 0;
			}
			else
			{
				SizeF	titleSizeF							= graphics.MeasureString(articleManager.Title, Font);

				titleWidth								= (int) Math.Round(titleSizeF.Width, 0) + 2;
			}

			// Width the scrolling layout needs besides the page numbers: both buttons plus two
			// ellipsis zones.
			int	articleBitmapWidths						=	previousPageEnabledBitmap.Width +
															ellipsisWidth + ellipsisWidth +
															nextPageEnabledBitmap.Width;

			int	pageNumberWidth							= 0;

			pageNumberRectangles						= new Rectangle[articleManager.PageNumberArray.Length];
			pageNumberVisibleStates						= new bool[articleManager.PageNumberArray.Length];

			// Page-number rectangles are first laid end to end from x 0, and pageNumberWidth ends
			// as their total width. Each rectangle spans the height less a pixel at top and
			// bottom.
			for (int i = 0; i < articleManager.PageNumberArray.Length; i++)
			{
				int	width								=	(int) Math.Round(graphics.MeasureString(	articleManager.PageNumberArray[i],
																													Font).Width) + 2;

				pageNumberRectangles[i]					= new Rectangle(pageNumberWidth, 1, width, Height - 2);

				pageNumberWidth							+= width;
			}

			int	halfWidth								= Width / 2 - 4;

			// First choice: the whole title, both buttons and all page numbers, with 4-pixel gaps,
			// fit within the 4-pixel margins.
			if (titleWidth + 4 +
				previousPageEnabledBitmap.Width + 4 +
				pageNumberWidth + 4 +
				nextPageEnabledBitmap.Width <= Width - 8)
			{
				articleTitleRectangle					= new Rectangle(4, 1, titleWidth, Height - 2);

				DoFullPageNavigatorLayout();
			}
			else
			{
				// Otherwise the title is capped at half the width. For Width 400, halfWidth is
				// 196, so a 250-pixel title gets 196 pixels and is trimmed with an ellipsis.
				articleTitleRectangle					= new Rectangle(4, 1,
																		Math.Min(titleWidth, halfWidth),
																		Height - 2);

				// If the buttons, ellipsis zones and page numbers fit right of the capped title,
				// all page numbers are still shown without scrolling. If not, the scrolling layout
				// takes the space from the title's right edge plus 4 to Width - 4.
				if (articleBitmapWidths + pageNumberWidth <= Width - 8 - articleTitleRectangle.Right)
				{
					DoFullPageNavigatorLayout();
				}
				else
				{
					int	left							= articleTitleRectangle.Right + 4;

					DoPartialPageNavigatorLayout(left, (Width - 4) - left);
				}
			}
		}

		/// <summary>
		/// Lays the strip out from the right edge leftward: the next button sits at Width - 4, the
		/// page numbers end 2 pixels left of it, and the previous button sits just left of the
		/// first page number. A single-page article gets no buttons, and its one page number ends
		/// at Width - 4. The ellipsis rectangles are emptied so DoPaint and the mouse handlers skip
		/// them.
		/// </summary>
		private void DoFullPageNavigatorLayout()
		{
			int	right;

			if (articleManager.PageNumberArray.Length == 1)
			{
				nextPageRectangle			= Rectangle.Empty;
				right						= Width - 4;
			}
			else
			{
				nextPageRectangle			= new Rectangle(Width - 4 - nextPageEnabledBitmap.Width,
															Utility.CenterMinZero(nextPageEnabledBitmap.Height, Height),
															nextPageEnabledBitmap.Width,
															nextPageEnabledBitmap.Height);

				right						= nextPageRectangle.Left - 2;
			}

			forwardEllipsisRectangle		= Rectangle.Empty;

			// Walking backward, each rectangle's X is set so the rectangles stay adjacent and
			// right-aligned.
			for (int i = pageNumberRectangles.Length - 1; i >= 0; i--)
			{
				right						-= pageNumberRectangles[i].Width;

				pageNumberRectangles[i].X	= right;
			}

			backwardEllipsisRectangle		= Rectangle.Empty;

			if (articleManager.PageNumberArray.Length == 1)
			{
				previousPageRectangle		= Rectangle.Empty;
			}
			else
			{
				previousPageRectangle		= new Rectangle(right - previousPageEnabledBitmap.Width,
															Utility.CenterMinZero(previousPageEnabledBitmap.Height, Height),
															previousPageEnabledBitmap.Width,
															previousPageEnabledBitmap.Height);
			}

			scrollingPageNumbers			= false;
		}

		/// <summary>
		/// Places the previous button at x and the next button flush with x + width, each with an
		/// ellipsis zone on its inner side, and leaves the space between as the viewport for the
		/// page-number strip. The page-number rectangles keep their x-from-0 positions from
		/// DoLayout; DoPaint and OnMouseClick add the viewport X and scrollingPageNumberOffset to
		/// them.
		/// </summary>
		private void DoPartialPageNavigatorLayout(int x, int width)
		{
			previousPageRectangle					= new Rectangle(x,
																	Utility.CenterMinZero(previousPageEnabledBitmap.Height, Height),
																	previousPageEnabledBitmap.Width,
																	previousPageEnabledBitmap.Height);

			backwardEllipsisRectangle				= new Rectangle(previousPageRectangle.Right, 1, ellipsisWidth, Height - 2);
			
			nextPageRectangle						= new Rectangle(x + width - nextPageEnabledBitmap.Width,
																	Utility.CenterMinZero(nextPageEnabledBitmap.Height, Height),
																	nextPageEnabledBitmap.Width,
																	nextPageEnabledBitmap.Height);

			forwardEllipsisRectangle				= new Rectangle(nextPageRectangle.Left - ellipsisWidth, 1, ellipsisWidth, Height - 2);

			scrollingPageNumbersViewportRectangle	= new Rectangle(backwardEllipsisRectangle.Right, 1,
																	forwardEllipsisRectangle.Left - backwardEllipsisRectangle.Right, Height - 2);

			// The strip's full width, from 0 to the last page number's right edge;
			// DecrementScrollingPageNumbersOffset uses it to limit scrolling. This needs at least
			// one page number.
			scrollingPageNumbersRectangle			= new Rectangle(0, 1,
																	pageNumberRectangles[pageNumberRectangles.Length - 1].Right, Height - 2);

			scrollingPageNumbers					= true;
		}

		private void DoPaint(Graphics graphics, Brush brightTextBrush, Brush dimTextBrush)
		{
			// Nothing is drawn until the widget has a ContainerControl.
			if (ContainerControl == null)
			{
				return;
			}

			graphics.DrawString(articleManager.Title,
								Font,
								brightTextBrush,
								articleTitleRectangle,
								stringFormatArticleTitle);

			if (!previousPageRectangle.IsEmpty)
			{
				Bitmap bitmap;

				// The pressed bitmap is used only while the button is down and the last known
				// pointer position is over the button.
				if (mouseInside && previousPageRectangle.Contains(mousePosition) && mouseDown)
				{
					bitmap			= previousPagePressedBitmap;
				}
				else
				{
					bitmap			= previousPageEnabledBitmap;
				}

				graphics.DrawImageUnscaled(bitmap, previousPageRectangle.Location);
			}

			if (!backwardEllipsisRectangle.IsEmpty)
			{
				Rectangle	actual	= backwardEllipsisRectangle;

				if (mouseInside && actual.Contains(mousePosition) && mouseDown)
				{
					// A held press nudges the text 1 pixel right and down to look pressed.
					actual.Offset(1, 1);
				}

				graphics.DrawString(	"...",
										Font,
										brightTextBrush,
										actual,
										stringFormatLeft);
			}

			if (scrollingPageNumbers)
			{
				// The container saves the graphics state, so the viewport clip is dropped at
				// EndContainer and does not clip the ellipsis and next button drawn afterwards.
				System.Drawing.Drawing2D.GraphicsContainer container = graphics.BeginContainer();

				graphics.SetClip(scrollingPageNumbersViewportRectangle);

				for (int i = 0; i < articleManager.PageNumberArray.Length; i++)
				{
					Rectangle	actual		= pageNumberRectangles[i];

					// Shifted the same way OnMouseClick shifts clicks back, so drawing and
					// hit-testing agree.
					actual.Offset(scrollingPageNumbersViewportRectangle.X + scrollingPageNumberOffset, 0);

					// Page numbers wholly outside the viewport are skipped; partly visible ones
					// are drawn and cut by the clip.
					if (actual.IntersectsWith(scrollingPageNumbersViewportRectangle))
					{
						// There is no pressed nudge while a timer runs, since the press is then on
						// an ellipsis.
						if (!Scrolling && mouseInside && actual.Contains(mousePosition) && mouseDown)
						{
							actual.Offset(1, 1);
						}

						Brush	textBrush;

						// Strings are compared by value; the current pages are drawn bright and
						// the rest dim.
						if (articleManager.PageNumberArray[i] == currentFirstPageNumber || articleManager.PageNumberArray[i] == currentSecondPageNumber)
						{
							textBrush				= brightTextBrush;
						}
						else
						{
							textBrush				= dimTextBrush;
						}

						graphics.DrawString(articleManager.PageNumberArray[i], Font, textBrush, actual, stringFormatCenter);
					}
				}

				graphics.EndContainer(container);
			}
			else
			{
				for (int i = 0; i < pageNumberRectangles.Length; i++)
				{
					Rectangle	actual		= pageNumberRectangles[i];

					if (mouseInside && actual.Contains(mousePosition) && mouseDown)
					{
						actual.Offset(1, 1);
					}

					Brush	textBrush;

					if (articleManager.PageNumberArray[i] == currentFirstPageNumber || articleManager.PageNumberArray[i] == currentSecondPageNumber)
					{
						textBrush				= brightTextBrush;
					}
					else
					{
						textBrush				= dimTextBrush;
					}

					graphics.DrawString(articleManager.PageNumberArray[i], Font, textBrush, actual, stringFormatCenter);
				}
			}

			if (!forwardEllipsisRectangle.IsEmpty)
			{
				Rectangle	actual		= forwardEllipsisRectangle;

				if (mouseInside && actual.Contains(mousePosition) && mouseDown)
				{
					actual.Offset(1, 1);
				}

				graphics.DrawString(	"...",
										Font,
										brightTextBrush,
										actual,
										stringFormatRight);
			}

			if (!nextPageRectangle.IsEmpty)
			{
				Rectangle	actual		= nextPageRectangle;

				if (scrollingPageNumbers)
				{
					actual.Offset(scrollingPageNumbersViewportRectangle.X + scrollingPageNumberOffset, 0);
				}

				Bitmap		bitmap;

				if (mouseInside && nextPageRectangle.Contains(mousePosition) && mouseDown)
				{
					bitmap			= nextPagePressedBitmap;
				}
				else
				{
					bitmap			= nextPageEnabledBitmap;
				}

				graphics.DrawImageUnscaled(bitmap, nextPageRectangle.Location);
			}
		}

		private void IncrementScrollingPageNumbersOffset()
		{
			// The offset is 0 when the strip's first page number sits at the viewport's left edge,
			// and it grows negative as the strip scrolls; stepping back by 3 pixels stops at 0.
			scrollingPageNumberOffset	= Math.Min(0, scrollingPageNumberOffset + 3);
		}

		private void DecrementScrollingPageNumbersOffset()
		{
			// The lower bound puts the strip's right edge at the viewport's right edge: a viewport
			// 100 wide and a strip 250 wide allow offsets down to -150.
			scrollingPageNumberOffset	= Math.Max(	scrollingPageNumbersViewportRectangle.Width - scrollingPageNumbersRectangle.Width,
													scrollingPageNumberOffset - 3);
		}

		/// <summary>
		/// Steps back from the left page of the spread, using currentFirstPageNumber if it belongs
		/// to the article and otherwise currentSecondPageNumber. It returns null when neither page
		/// belongs, when the page is not in PageNumberArray, or when it is already the first. An
		/// empty currentFirstPageNumber returns null even when the second page is set.
		/// </summary>
		private string PreviousPage()
		{
			if (Utility.IsEmpty(currentFirstPageNumber)	||
				articleManager.PageNumberArray == null	||
				articleManager.PageNumberArray.Length == 0)
			{
				return null;
			}

			string currentPageNumber		= null;

			if (!Utility.IsEmpty(currentFirstPageNumber) && articleManager.IsArticlePageNumber(currentFirstPageNumber))
			{
				currentPageNumber			= currentFirstPageNumber;
			}
			else if (!Utility.IsEmpty(currentSecondPageNumber) && articleManager.IsArticlePageNumber(currentSecondPageNumber))
			{
				currentPageNumber			= currentSecondPageNumber;
			}

			if (currentPageNumber == null)
			{
				return null;
			}

			int		index		= IndexOfPage(currentPageNumber);

			if (index == -1 || index == 0)
			{
				return null;
			}

			return articleManager.PageNumberArray[index - 1];
		}

		/// <summary>
		/// Steps forward from the right page of the spread, preferring currentSecondPageNumber, and
		/// returns null at the last page. With pages 4, 5 and 6 and the spread 4 and 5, the result
		/// is 6.
		/// </summary>
		private string NextPage()
		{
			if (Utility.IsEmpty(currentFirstPageNumber)	||
				articleManager.PageNumberArray == null	||
				articleManager.PageNumberArray.Length == 0)
			{
				return null;
			}

			string currentPageNumber		= null;

			if (!Utility.IsEmpty(currentSecondPageNumber) && articleManager.IsArticlePageNumber(currentSecondPageNumber))
			{
				currentPageNumber			= currentSecondPageNumber;
			}
			else if (!Utility.IsEmpty(currentFirstPageNumber) && articleManager.IsArticlePageNumber(currentFirstPageNumber))
			{
				currentPageNumber			= currentFirstPageNumber;
			}

			if (currentPageNumber == null)
			{
				return null;
			}

			int		index		= IndexOfPage(currentPageNumber);

			if (index == -1 || index == articleManager.PageNumberArray.Length - 1)
			{
				return null;
			}

			return articleManager.PageNumberArray[index + 1];
		}

		/// <summary>
		/// Linear search by string value that returns the first match's index, or -1 when there is
		/// no manager, no array or no match.
		/// </summary>
		private int IndexOfPage(string pageNumber)
		{
			if (articleManager == null || articleManager.PageNumberArray == null)
			{
				return -1;
			}

			for (int i = 0; i < articleManager.PageNumberArray.Length; i++)
			{
				if (articleManager.PageNumberArray[i] == pageNumber)
				{
					return i;
			    }
			}

			return -1;
		}
		#endregion

		#region Private data members

		private System.ComponentModel.IContainer	components;	 // required designer variable.
		
		private System.Windows.Forms.Timer			timerScrollForward;
		private System.Windows.Forms.Timer			timerScrollBackward;

		private Bitmap								leftBackgroundBitmap;
		private Bitmap								middleBackgroundBitmap;
		private Bitmap								rightBackgroundBitmap;
		private Bitmap								previousPageDisabledBitmap;
		private Bitmap								previousPageEnabledBitmap;
		private Bitmap								previousPagePressedBitmap;
		private Bitmap								nextPageDisabledBitmap;
		private Bitmap								nextPageEnabledBitmap;
		private Bitmap								nextPagePressedBitmap;

		private Color								brightTextColor;
		private Color								dimTextColor;

		private bool								issueIsOpen;
		private	ArticleManager						articleManager;
		/// <summary>
		/// Pages currently shown, set by SetCurrentPages; either may be null.
		/// </summary>
		private	string								currentFirstPageNumber;
		private	string								currentSecondPageNumber;

		private Rectangle							articleTitleRectangle;

		private Rectangle							previousPageRectangle;
		private Rectangle							backwardEllipsisRectangle;
		/// <summary>
		/// Parallel to ArticleManager.PageNumberArray: index i is the hit and draw box of page
		/// number i.
		/// </summary>
		private Rectangle[]							pageNumberRectangles;
		private bool[]								pageNumberVisibleStates;
		private Rectangle							forwardEllipsisRectangle;
		private Rectangle							nextPageRectangle;

		private	StringFormat						stringFormatArticleTitle;
		private	StringFormat						stringFormatLeft;
		private	StringFormat						stringFormatCenter;
		private	StringFormat						stringFormatRight;

		private bool								mouseInside;
		private Point								mousePosition;
		private bool								mouseDown;

		/// <summary>
		/// 0 until first measured in DoLayout.
		/// </summary>
		private int									ellipsisWidth;
		/// <summary>
		/// True when the last layout chose the scrolling form; the viewport, strip and offset
		/// fields matter only then.
		/// </summary>
		private bool								scrollingPageNumbers;
		private Rectangle							scrollingPageNumbersViewportRectangle;
		private Rectangle							scrollingPageNumbersRectangle;
		/// <summary>
		/// Horizontal shift of the page-number strip inside the viewport, kept by the scroll
		/// methods between the strip-fits bound and 0.
		/// </summary>
		private int									scrollingPageNumberOffset;

		private Size								lastLayoutSize	= Size.Empty;
		#endregion
	}
}
