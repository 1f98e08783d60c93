/*
 * Displays an open issue's pages as a WinForms control. It opens issues through its own
 * IssueManagerComponent and keeps a current page index plus a viewing mode, scale and rotation. It
 * holds a list of Page objects for the visible page or facing pair. Navigation, keys, mouse and
 * property setters all lead into SetCurrentPageIndex or the mode and scale setters, which call
 * Reload to dispose and rebuild pageList, lay out frames with RecalculatePageFrames and reload
 * images with ResizePages. Opening is asynchronous: BeginOpenIssue shows a loading label and the
 * OpenIssueCompleted handler picks the start page, while a drive-change event from
 * RuntimeInformation can close the issue. OnPaint draws a gradient background, a tiled top bar,
 * the clipped pages and a shadow around a visible shelf control.
 */
namespace WellaVia.Console {
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Printing;
	using System.Drawing.Text;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;

	using WellaVia.Core;
	using WellaVia.UI;

	public class IssueViewerControl : WellaVia.UI.MasterControl {
		/// <summary>
		/// Pixels by which the top bar tile reaches into the client area. OnPaint draws the tile
		/// shifted up by its height minus this amount, and both the page clip rectangle and the
		/// layout frame start this many pixels lower.
		/// </summary>
		private int topBarEncroachment = 0;

		private IssueManagerComponent issueManagerComponent;
		private IssueViewerRotation issueViewerRotation = IssueViewerRotation.Rotation0;
		/// <summary>
		/// Page name to show once the asynchronous open finishes; the completion handler uses index
		/// 0 when looking this name up gives a negative index.
		/// </summary>
		private string loadPageNumber = null;
		/// <summary>
		/// Zero-based index the view is anchored on; in Booklet mode it may be either page of a
		/// facing pair, and Reload finds the partner from the page types.
		/// </summary>
		private int currentPageIndex = 0;
		private Bitmap bitmapTopBarTile = GradientImages.TopBarTile;

		/// <summary>
		/// Shadow pieces drawn around the shelf control in OnPaint: a top right corner, a right
		/// edge tile repeated downward, a bottom right corner, a bottom edge tile repeated across
		/// and a bottom left corner.
		/// </summary>
		private Bitmap bitmapPageShadowTopRight = GradientImages.PageShadowTopRight;
		private Bitmap bitmapPageShadowBottomRight = GradientImages.PageShadowBottomRight;
		private Bitmap bitmapPageShadowRightFill = GradientImages.PageShadowRightFill;
		private Bitmap bitmapPageShadowBottomLeft = GradientImages.PageShadowBottomLeft;
		private Bitmap bitmapPageShadowBottomFill = GradientImages.PageShadowBottomFill;

		private IssueViewerMode issueViewerMode = IssueViewerMode.Booklet;
		private IssueViewerScale issueViewerScale = IssueViewerScale.ScaleFitFrame;
		/// <summary>
		/// Pages on screen in left-to-right order, zero to two entries; each is disposed whenever
		/// the list is rebuilt, on close and on dispose.
		/// </summary>
		private List<Page> pageList = new List<Page>();
		private PrintDialog printDialog;

		/// <summary>
		/// Drag state for panning: OnMouseDown sets repositionMode from the scale, and lastLocation
		/// holds the pointer position of the previous mouse event so each move shifts by the
		/// difference.
		/// </summary>
		private Point lastLocation = new Point();
		private IssueViewerControl.RepositionMode repositionMode = IssueViewerControl.RepositionMode.None;

		private WellaVia.UI.ShelfControl shelfControl = null;

		public event EventHandler OpenIssueSuccess;
		public event EventHandler OpenIssueFailed;
		public event EventHandler IssueClosed;
		
		public event EventHandler CurrentPageIndexChanged;
		public event EventHandler IssueViewerModeChanged;
		public event EventHandler IssueViewerRotationChanged;
		public event EventHandler IssueViewerScaleChanged;
		public event EventHandler IssueViewerScaleFactorChanged;

		public IssueViewerControl() {
			InitializeComponent();
			InitializeObject();
		}

		public int TopBarEncroachment {
			get {
				return topBarEncroachment;
			}
			set {
				topBarEncroachment = value;
			}
		}
		public int PageCount {
			get {
				return issueManagerComponent.PageCount;
			}
		}

		public int CurrentPageIndex {
			get {
				return currentPageIndex;
			}
		}

		/// <summary>
		/// Joins the names of the two shown pages as "first-second", for example 12 and 13 give
		/// "12-13". With only a first name it returns that name, and with no open issue or no first
		/// name it returns null.
		/// </summary>
		public string DisplayPageNumber {
			get {
				// NOTE: If no issue is open, stop here.
				if(issueManagerComponent.OpenIssueID == -1)
					return null;

				string pageNumber1 = FirstPageNumber;
				string pageNumber2 = SecondPageNumber;

				if(!Utility.IsEmpty(pageNumber1) && !Utility.IsEmpty(pageNumber2))
					return string.Format("{0}-{1}", pageNumber1, pageNumber2);

				if(!Utility.IsEmpty(pageNumber1))
					return pageNumber1;

				return null;
			}
		}

		public string FirstPageNumber {
			get {
				if(issueManagerComponent.OpenIssueID == -1)
					return null;

				if(pageList.Count > 0)
					return issueManagerComponent.PageNameForPageIndex(pageList[0].PageIndex);

				return null;
			}
		}

		/// <summary>
		/// Non-null only when a second page is shown, which happens only for a Booklet facing pair.
		/// </summary>
		public string SecondPageNumber {
			get {
				if(pageList.Count > 1)
					return issueManagerComponent.PageNameForPageIndex(pageList[1].PageIndex);

				return null;
			}
		}

		/// <summary>
		/// Setting the mode reloads the view and raises the change events only when the value
		/// differs.
		/// </summary>
		public IssueViewerMode IssueViewerMode {
			get {
				return issueViewerMode;
			}
			set {
				SetIssueViewerMode(value, true);
			}
		}

		/// <summary>
		/// Setting a fixed percentage or fit width/height scale also moves the view into SinglePage
		/// mode.
		/// </summary>
		public IssueViewerScale IssueViewerScale {
			get {
				return issueViewerScale;
			}
			set {
				SetIssueViewerScale(value, true);
			}
		}

		public IssueViewerRotation IssueViewerRotation {
			get {
				return issueViewerRotation;
			}
			// Any rotation change forces SinglePage mode before the reload; SetIssueViewerMode
			// puts rotation back to Rotation0 on the way into Booklet. Both the mode and rotation
			// events fire, even if the mode was already SinglePage.
			set {
				if(issueViewerRotation != value) {
					issueViewerMode = IssueViewerMode.SinglePage;
					issueViewerRotation = value;
					Reload();

					OnIssueViewerModeChanged(EventArgs.Empty);
					OnIssueViewerRotationChanged(EventArgs.Empty);
				}
			}
		}

		public WellaVia.UI.ShelfControl ShelfControl {
			get {
				return shelfControl;
			}
			// Repaints because OnPaint reads the shelf's visibility and height to decide whether
			// to draw the shelf shadow and which flag to pass to each page.
			set {
				shelfControl = value;
				Invalidate();
			}
		}

		public bool IssueIsOpen {
			get {
				return issueManagerComponent.IssueIsOpen;
			}
		}

		public long OpenIssueID {
			get {
				return issueManagerComponent.OpenIssueID;
			}
		}

		public IssueDescriptor OpenIssueDescriptor {
			get {
				return issueManagerComponent.OpenIssueDescriptor;
			}
		}

		/// <summary>
		/// Closes any open issue first and clears the pending page name so none carries over from
		/// an earlier call. The call returns before loading ends; OpenIssueSuccess or
		/// OpenIssueFailed reports the outcome.
		/// </summary>
		public void BeginOpenIssue(string issueNumber) {
			CloseIssue();
			loadPageNumber = null;
			labelLoadingIssue.Visible = true;

			issueManagerComponent.BeginOpenIssue(issueNumber);
		}

		public void BeginOpenIssue(long issueID) {
			BeginOpenIssue(issueID, null);
		}

		/// <summary>
		/// The page name is kept until issueManagerComponent raises OpenIssueCompleted, where it
		/// selects the start page.
		/// </summary>
		public void BeginOpenIssue(long issueID, string pageNumber) {
			CloseIssue();

			loadPageNumber = pageNumber;
			labelLoadingIssue.Visible = true;

			issueManagerComponent.BeginOpenIssue(issueID);
		}



		/// <summary>
		/// Disposes and drops the shown pages, then closes the issue in the manager. Invalidate
		/// plus Update repaint at once, so the empty background shows before the method returns.
		/// </summary>
		public void CloseIssue() {
			foreach(Page page in pageList)
				page.Dispose();
			pageList.Clear();

			issueManagerComponent.CloseIssue();
			Invalidate();
			Update();
		}

		public void GoToFirstPage() {
			if(IssueIsOpen)
				LoadPage(0);
		}

		public void GoToLastPage() {
			if(IssueIsOpen)
				LoadPage(issueManagerComponent.LastPageIndex);
		}

		/// <summary>
		/// In Booklet mode a left page starts a facing pair, so the next view is two pages on; from
		/// any other page type one step is enough. Example: on left page 4 the next index is 6, on
		/// right page 5 it is 6. LoadPage clamps a result past the last page.
		/// </summary>
		public void IncrementCurrentPage() {
			if(IssueIsOpen) {
				switch(issueViewerMode) {
				case IssueViewerMode.SinglePage:
					if(currentPageIndex < issueManagerComponent.LastPageIndex)
						LoadPage(currentPageIndex + 1);
					break;

				case IssueViewerMode.Booklet:

					PageType pageType = issueManagerComponent.GetPageType(currentPageIndex);
					if(pageType == PageType.LeftPage)
						LoadPage(currentPageIndex + 2);
					else
						LoadPage(currentPageIndex + 1);

					break;
				}
			}
		}

		public void DecrementCurrentPage() {
			if(IssueIsOpen) {
				switch(issueViewerMode) {
				case IssueViewerMode.SinglePage:
					if(currentPageIndex > 0)
						LoadPage(currentPageIndex - 1);
					break;

				case IssueViewerMode.Booklet:
					// Index 0 has nothing before it. Otherwise, a right page whose neighbour is a
					// left page is stepped past together with that partner. Example: current 5
					// (right) with 4 (left) goes to 3, while current 4 goes to 3 as well.
					if(currentPageIndex != 0) {
						PageType pageType = issueManagerComponent.GetPageType(currentPageIndex);
						PageType pageType2 = issueManagerComponent.GetPageType(currentPageIndex - 1);
						if(pageType == PageType.RightPage && pageType2 == PageType.LeftPage)
							LoadPage(currentPageIndex - 2);
						else
							LoadPage(currentPageIndex - 1);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Scrolling applies only in SinglePage mode; a repaint is requested in every case, the
		/// same as in the three methods below.
		/// </summary>
		public void ScrollPage() {
			if(IssueIsOpen) {
				if(issueViewerMode == IssueViewerMode.SinglePage) {
					foreach(Page page in pageList)
						page.ScrollPage();
				}
			}
			Invalidate();
		}

		public void ScrollToTop() {
			if(IssueIsOpen) {
				if(issueViewerMode == IssueViewerMode.SinglePage) {
					foreach(Page page in pageList)
						page.ScrollToTop();
				}
			}
			Invalidate();
		}

		public void ScrollToBottom() {
			if(IssueIsOpen) {
				if(issueViewerMode == IssueViewerMode.SinglePage) {
					foreach(Page page in pageList)
						page.ScrollToBottom();
				}
			}
			Invalidate();
		}

		/// <summary>
		/// Moves every shown page by delta pixels. Callers pass the pointer movement during a drag,
		/// a wheel amount or a fixed 20 pixel step from the arrow keys.
		/// </summary>
		public void ShiftDelta(Point delta) {
			if(IssueIsOpen) {
				if(issueViewerMode == IssueViewerMode.SinglePage) {
					foreach(Page page in pageList)
						page.ShiftDelta(delta);
				}
			}
			Invalidate();
		}

		/// <summary>
		/// Resolves a printed page name to an index; an unknown name, reported as -1, leaves the
		/// view unchanged.
		/// </summary>
		public void LoadPage(string pageNumber) {
			if(IssueIsOpen) {
				int pageIndex = issueManagerComponent.PageIndexForPageName(pageNumber);
				if(pageIndex != -1)
					LoadPage(pageIndex);
			}
		}

		/// <summary>
		/// Clamps into 0..LastPageIndex, so -3 becomes 0 and LastPageIndex + 1 becomes
		/// LastPageIndex. SetCurrentPageIndex then rebuilds the view and raises
		/// CurrentPageIndexChanged even when the index is unchanged.
		/// </summary>
		public void LoadPage(int pageIndex) {
			if(IssueIsOpen) {
				// NOTE: Constrict page index.
				if(pageIndex > issueManagerComponent.LastPageIndex)
					pageIndex = issueManagerComponent.LastPageIndex;
				else if(pageIndex < 0)
					pageIndex = 0;

				SetCurrentPageIndex(pageIndex);
			}
		}

		/// <summary>
		/// Rebuilds pageList from currentPageIndex, mode, rotation and scale. It then lays out
		/// frames, reloads page images and asks the manager to prefetch around the current index,
		/// all under a wait cursor.
		/// </summary>
		private void Reload() {
			if(!IssueIsOpen) 
				return;

			using(new WaitCursor()) {
				foreach(Page page in pageList)
					page.Dispose();
				pageList.Clear();

				PageType pageType = issueManagerComponent.GetPageType(currentPageIndex);
				// Booklet mode pairs pages unless the current page is a cover or spread, which
				// stand alone. A right page is shown after its left neighbour, and any other page
				// type before its right neighbour, unless that neighbour is a spread. Example:
				// right page 7 gives pages 6 and 7; left page 8 gives 8 and 9.
				if(issueViewerMode == IssueViewerMode.Booklet && pageType != PageType.CoverPage && pageType != PageType.Spread) {
					if(pageType == PageType.RightPage) {
						if(issueManagerComponent.GetPageType(currentPageIndex - 1) != PageType.Spread)
							pageList.Add(new Page(issueManagerComponent, currentPageIndex - 1, issueViewerRotation, issueViewerScale));
						pageList.Add(new Page(issueManagerComponent, currentPageIndex, issueViewerRotation, issueViewerScale));
					} else {
						pageList.Add(new Page(issueManagerComponent, currentPageIndex, issueViewerRotation, issueViewerScale));
						if(issueManagerComponent.GetPageType(currentPageIndex + 1) != PageType.Spread)
							pageList.Add(new Page(issueManagerComponent, currentPageIndex + 1, issueViewerRotation, issueViewerScale));
					}
				} else 
					pageList.Add(new Page(issueManagerComponent, currentPageIndex, issueViewerRotation, issueViewerScale));

				// Layout runs first and sets DPI, alignment and frame on each new Page;
				// ResizePages then pushes rotation and scale and reloads each page.
				RecalculatePageFrames();
				ResizePages();
				Invalidate();

				issueManagerComponent.Prefetch(currentPageIndex);
			}
		}

		/// <summary>
		/// Copies the control's rotation and scale onto every shown page and reloads it; frames are
		/// not recomputed here.
		/// </summary>
		public void ResizePages() {
			if(IssueIsOpen) {
				using(new WaitCursor()) {
					foreach(Page page in pageList) {
						page.IssueViewerRotation = issueViewerRotation;
						page.IssueViewerScale = issueViewerScale;
						page.ReloadPage();
					}

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Treats every key as input, so arrow keys reach OnKeyDown instead of moving focus.
		/// </summary>
		protected override bool IsInputKey(Keys keyData) {
			return true;
		}

		protected override void OnLayout(LayoutEventArgs e) {
			base.OnLayout(e);
			// Repositions the loading label on each layout pass with Utility.CenterMinZero, using
			// the label's size and the control's size.
			labelLoadingIssue.Location = new Point(Utility.CenterMinZero(labelLoadingIssue.Width, Width), Utility.CenterMinZero(labelLoadingIssue.Height, Height));
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			if(IssueIsOpen) {
				switch(e.Button) {
				case MouseButtons.Left:
					switch(issueViewerMode) {
					case IssueViewerMode.SinglePage:
						// Drag axes follow the scale: none for fit frame or fit height, vertical
						// only for fit width, both for the percentage scales. Capture keeps mouse
						// events coming while the button is held, even outside the control.
						if(issueViewerScale == IssueViewerScale.ScaleFitFrame ||
							issueViewerScale == IssueViewerScale.ScaleFitHeight) 
							repositionMode = IssueViewerControl.RepositionMode.None;
						else if(issueViewerScale == IssueViewerScale.ScaleFitWidth)
							repositionMode = IssueViewerControl.RepositionMode.Vertical;
						else
							repositionMode = IssueViewerControl.RepositionMode.HorizontalVertical;
						if(repositionMode != IssueViewerControl.RepositionMode.None) {
							Capture = true;
							lastLocation = new Point(e.X, e.Y);
						}
						break;

					case IssueViewerMode.Booklet:
						// Clicking a page in Booklet view opens that page at fit width. Mode and
						// scale change without reloading, so SetCurrentPageIndex performs the
						// single Reload. The loop stops at the first page whose frame contains the
						// point.
						for(int i = 0; i != pageList.Count; ++i) {
							if(pageList[i].GraphicFrame.Contains(e.X, e.Y)) {
								SetIssueViewerMode(IssueViewerMode.SinglePage, false);
								SetIssueViewerScale(IssueViewerScale.ScaleFitWidth, false);
								SetCurrentPageIndex(pageList[i].PageIndex);
								break;
							}
						}
						break;
					}
					break;

				case MouseButtons.Right:
					// Right click steps forward; right click with Control held steps back.
					if(Control.ModifierKeys == Keys.Control)
						DecrementCurrentPage();
					else
						IncrementCurrentPage();
					break;
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			// Applies the movement left over since the last move event, then ends the drag and
			// releases capture.
			if(repositionMode != IssueViewerControl.RepositionMode.None) {
				if(repositionMode == IssueViewerControl.RepositionMode.HorizontalVertical)
					ShiftDelta(new Point(e.X - lastLocation.X, e.Y - lastLocation.Y));
				else if(repositionMode == IssueViewerControl.RepositionMode.Vertical)
					ShiftDelta(new Point(0, e.Y - lastLocation.Y));
				repositionMode = IssueViewerControl.RepositionMode.None;
				Capture = false;
			}
			base.OnMouseUp(e);
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			// Each move shifts by the distance since the previous event, not since mouse down, so
			// lastLocation is updated after every shift. Example: pointer y going from 100 to 130
			// shifts by (0, 30).
			if(repositionMode != IssueViewerControl.RepositionMode.None) {
				if(repositionMode == IssueViewerControl.RepositionMode.Vertical) {
					ShiftDelta(new Point(0, e.Y - lastLocation.Y));
				} else if(repositionMode == IssueViewerControl.RepositionMode.HorizontalVertical) {
					ShiftDelta(new Point(e.X - lastLocation.X, e.Y - lastLocation.Y));
				}
				lastLocation = new Point(e.X, e.Y);
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e) {			
			// Converts the wheel delta to notches and moves 50 pixels per notch. With
			// MouseWheelScrollDelta at 120, one notch of +120 gives 1.0 and a shift of (0, 50);
			// with Control held the shift is horizontal.
			double deltaScale = (double) e.Delta / SystemInformation.MouseWheelScrollDelta;
			double scrollDelta = 50;

			if(Control.ModifierKeys == Keys.Control) 
				ShiftDelta(new Point((int) (deltaScale * scrollDelta), 0));
			else
				ShiftDelta(new Point(0, (int) (deltaScale * scrollDelta)));

			base.OnMouseWheel(e);
		}

		protected override void OnDoubleClick(EventArgs e) {
			base.OnDoubleClick(e);
			if(IssueIsOpen) {
				// Double click goes from the fit-width page that a booklet click opens back to
				// Booklet mode; other single-page scales ignore it.
				if(issueViewerMode == IssueViewerMode.SinglePage && issueViewerScale == IssueViewerScale.ScaleFitWidth) 
					SetIssueViewerMode(IssueViewerMode.Booklet, true);
			}
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			ProcessKeyDown(e);
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Being public, it also serves callers that forward key events. e.Handled becomes true for
		/// a matched key and false otherwise, and is left alone when no issue is open.
		/// </summary>
		public void ProcessKeyDown(System.Windows.Forms.KeyEventArgs e) {
			if(IssueIsOpen) {
				bool handled = true;

				switch(e.KeyData) {
				case Keys.PageUp:
				case Keys.Left:
					DecrementCurrentPage();
					break;

				case Keys.PageDown:
				case Keys.Right:
					IncrementCurrentPage();
					break;

				case Keys.Up:
					ShiftDelta(new Point(0, 20));
					break;

				case Keys.Down:
					ShiftDelta(new Point(0, -20));
					break;

				case Keys.Home:
					ScrollToTop();
					break;

				case Keys.End:
					ScrollToBottom();
					break;

				// In SinglePage mode Z cycles fit height, 75, 100, 150, 200, 250, 300, then back
				// to 75; fit width and fit frame are not in the cycle and stay as they are. In
				// Booklet mode Z jumps to 100, which SetIssueViewerScale turns into SinglePage
				// mode.
				case Keys.Z:
					if(issueViewerMode == IssueViewerMode.Booklet)
						SetIssueViewerScale(IssueViewerScale.Scale100, true);
					else
						switch(issueViewerScale) {
						case IssueViewerScale.ScaleFitHeight:
							SetIssueViewerScale(IssueViewerScale.Scale75, true);
							break;

						case IssueViewerScale.Scale75:
							SetIssueViewerScale(IssueViewerScale.Scale100, true);
							break;

						case IssueViewerScale.Scale100:
							SetIssueViewerScale(IssueViewerScale.Scale150, true);
							break;

						case IssueViewerScale.Scale150:
							SetIssueViewerScale(IssueViewerScale.Scale200, true);
							break;

						case IssueViewerScale.Scale200:
							SetIssueViewerScale(IssueViewerScale.Scale250, true);
							break;

						case IssueViewerScale.Scale250:
							SetIssueViewerScale(IssueViewerScale.Scale300, true);
							break;

						case IssueViewerScale.Scale300:
							SetIssueViewerScale(IssueViewerScale.Scale75, true);
							break;
						}
					break;

				case Keys.Space:
					switch(issueViewerMode) {
					case IssueViewerMode.SinglePage:
						ScrollPage();
						break;

					case IssueViewerMode.Booklet:
						IncrementCurrentPage();
						break;
					}
					break;

				case Keys.Print:
					Print();
					break;

				case Keys.P:
					if(e.Modifiers == Keys.Control)
						Print();
					break;

				case Keys.F:
					SetIssueViewerMode(IssueViewerMode.Booklet, true);
					break;

				case Keys.H:
					SetIssueViewerMode(IssueViewerMode.SinglePage, false);
					SetIssueViewerScale(IssueViewerScale.ScaleFitHeight, true);
					break;

				// These cases switch to SinglePage without reloading and leave the Reload to the
				// scale setter, so the page list is rebuilt once.
				case Keys.R:
				case Keys.W:
					SetIssueViewerMode(IssueViewerMode.SinglePage, false);
					SetIssueViewerScale(IssueViewerScale.ScaleFitWidth, true);
					break;

				case Keys.D0:
				case Keys.NumPad0:
					SetIssueViewerMode(IssueViewerMode.SinglePage, false);
					SetIssueViewerScale(IssueViewerScale.Scale75, true);
					break;

				case Keys.D1:
				case Keys.NumPad1:
					SetIssueViewerMode(IssueViewerMode.SinglePage, false);
					SetIssueViewerScale(IssueViewerScale.Scale100, true);
					break;

				case Keys.D2:
				case Keys.NumPad2:
					SetIssueViewerMode(IssueViewerMode.SinglePage, false);
					SetIssueViewerScale(IssueViewerScale.Scale200, true);
					break;

				case Keys.D3:
				case Keys.NumPad3:
					SetIssueViewerMode(IssueViewerMode.SinglePage, false);
					SetIssueViewerScale(IssueViewerScale.Scale300, true);
					break;

				default:
					handled = false;
					break;
				}

				e.Handled = handled;
			}
		}

		protected override void OnPaintBackground(PaintEventArgs paintEvent) {
			base.OnPaintBackground(paintEvent);
		}

		protected override void OnPaint(PaintEventArgs paintEvent) {
			base.OnPaint(paintEvent);
			// Fills the whole client area with a vertical grey gradient on each paint; with the
			// Opaque style set in InitializeObject, no background is erased beforehand.
			using(LinearGradientBrush bgBrush = new LinearGradientBrush(ClientRectangle, Color.FromArgb(131, 132, 136), Color.FromArgb(232, 232, 234), LinearGradientMode.Vertical)) {
				paintEvent.Graphics.FillRectangle(bgBrush, ClientRectangle);
			}

			// NOTE: Paint TopBarTile.
			for(int i = 0; i < Width; i += bitmapTopBarTile.Width) {
				// Tiles the top bar across the width and crops the last tile. Each tile sits so
				// only its bottom topBarEncroachment pixels fall inside the control: a tile 40
				// high with encroachment 10 spans y -30 to 10.
				int width = Math.Min(bitmapTopBarTile.Width, Width - i);
				paintEvent.Graphics.DrawImage(
					bitmapTopBarTile,
					new Rectangle(
						i,
						-bitmapTopBarTile.Height + topBarEncroachment,
						width,
						bitmapTopBarTile.Height),
					new Rectangle(
						0,
						0,
						width,
						bitmapTopBarTile.Height),
					GraphicsUnit.Pixel
				);
			}

			// NOTE: Special Case - Is the shelf peeking out?
			bool shelfExists = shelfControl != null && ShelfControl.Visible && shelfControl.Height > 20;

			// NOTE: Paint Page Contents.	
			if(pageList.Count > 0) {
				// NOTE: Clip the drawing memory.
				GraphicsContainer gc = paintEvent.Graphics.BeginContainer();

				// NOTE: Clipping area is smaller to make room for the TopBar.
				Rectangle clipRect = ClientRectangle;
				// Pages are clipped below the top bar so a page shifted upward never covers it;
				// the graphics container restores the earlier clip afterwards.
				Rectangle adjustedRect = new Rectangle(clipRect.X, clipRect.Y + topBarEncroachment, clipRect.Width, clipRect.Height - topBarEncroachment);
				paintEvent.Graphics.SetClip(adjustedRect);
				foreach(Page page in pageList) {
					// Each page draws itself into its own frame; the flag passed is the opposite
					// of shelfExists.
					page.DrawGraphic(this, paintEvent.Graphics, !shelfExists);
				}

				// NOTE: Restore clipping.
				paintEvent.Graphics.EndContainer(gc);
			}

			// Draws a shadow along the shelf's right and bottom edges: corners unscaled, edge
			// tiles repeated with the last one cropped. The bottom right corner is pulled up and
			// left by half its height so it overlaps both edges. Example: a corner 20 high gives
			// overlap 10, so the right edge stops 10 pixels above shelfControl.Bottom.
			if(shelfExists) {
				paintEvent.Graphics.DrawImageUnscaled(bitmapPageShadowTopRight, shelfControl.Right, shelfControl.Top);

				int overlap = bitmapPageShadowBottomRight.Height / 2;
				int bottomY = shelfControl.Bottom - overlap;

				for(int y = shelfControl.Top + bitmapPageShadowTopRight.Height; y < bottomY; y = y + bitmapPageShadowRightFill.Height) {
					int height = Math.Min(bottomY - y, bitmapPageShadowRightFill.Height);
					paintEvent.Graphics.DrawImage(
						bitmapPageShadowRightFill,
						new Rectangle(
							shelfControl.Right,
							y,
							bitmapPageShadowRightFill.Width,
							height
						),
						new Rectangle(
							0,
							0,
							bitmapPageShadowRightFill.Width,
							height
						),
						GraphicsUnit.Pixel
					);
				}
				paintEvent.Graphics.DrawImageUnscaled(bitmapPageShadowBottomRight, shelfControl.Right - overlap, shelfControl.Bottom - overlap);
				for(int x = shelfControl.Left + bitmapPageShadowBottomLeft.Width; x < shelfControl.Right - overlap; x = x + bitmapPageShadowBottomFill.Width) {
					int width = Math.Min(shelfControl.Right - overlap - x, bitmapPageShadowBottomFill.Width);
					paintEvent.Graphics.DrawImage(
						bitmapPageShadowBottomFill,
						new Rectangle(
							x,
							shelfControl.Bottom,
							width,
							bitmapPageShadowBottomFill.Height
						),
						new Rectangle(
							0,
							0,
							width,
							bitmapPageShadowBottomFill.Height
						),
						GraphicsUnit.Pixel
					);
				}
				paintEvent.Graphics.DrawImageUnscaled(bitmapPageShadowBottomLeft, shelfControl.Left, shelfControl.Bottom);
			}
		}

		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			// Only frames are recomputed on resize; page images are not reloaded here.
			RecalculatePageFrames();
		}

		#region Custom Event Dispatchers
		/// <summary>
		/// Both outcomes hide the loading label before notifying listeners.
		/// </summary>
		protected virtual void OnOpenIssueSuccess(EventArgs e) {
			labelLoadingIssue.Visible = false;
			if(OpenIssueSuccess != null)
				OpenIssueSuccess(this, e);
		}

		protected virtual void OnOpenIssueFailed(EventArgs e) {
			labelLoadingIssue.Visible = false;
			if(OpenIssueFailed != null)
				OpenIssueFailed(this, e);
		}

		protected virtual void OnIssueClosed(EventArgs e) {
			if(IssueClosed != null)
				IssueClosed(this, e);
		}

		protected virtual void OnCurrentPageIndexChanged(EventArgs e) {
			if(CurrentPageIndexChanged != null)
				CurrentPageIndexChanged(this, e);
		}

		protected virtual void OnIssueViewerModeChanged(EventArgs e) {
			if(IssueViewerModeChanged != null)
				IssueViewerModeChanged(this, e);
		}

		protected virtual void OnIssueViewerRotationChanged(EventArgs e) {
			if(IssueViewerRotationChanged != null)
				IssueViewerRotationChanged(this, e);
		}

		protected virtual void OnIssueViewerScaleChanged(EventArgs e) {
			if(IssueViewerScaleChanged != null)
				IssueViewerScaleChanged(this, e);
		}

		protected virtual void OnIssueViewerScaleFactorChanged(EventArgs e) {
			if(IssueViewerScaleFactorChanged != null)
				IssueViewerScaleFactorChanged(this, e);
		}
		#endregion

		/// <summary>
		/// Runs when the manager finishes opening, with an OpenIssueID of -1 treated as failure.
		/// Otherwise the saved page name picks the start page, with 0 for a negative lookup. The
		/// page is shown before OpenIssueSuccess is raised, so listeners already see the new
		/// CurrentPageIndex; prefetch is then enabled and started from that page.
		/// </summary>
		private void issueManagerComponent_OpenIssueCompleted(object sender, EventArgs e) {
			if(issueManagerComponent.OpenIssueID == -1) {
				OnOpenIssueFailed(EventArgs.Empty);
			} else {
				int pageIndex = issueManagerComponent.PageIndexForPageName(loadPageNumber);
				if(pageIndex < 0) {
					pageIndex = 0;
				}
				SetCurrentPageIndex(pageIndex);

				OnOpenIssueSuccess(EventArgs.Empty);

				issueManagerComponent.PrefetchEnabled = true;
				issueManagerComponent.Prefetch(pageIndex);
			}
		}

		private void issueManagerComponent_IssueClosed(object sender, EventArgs e) {
			OnIssueClosed(EventArgs.Empty);
		}

		private void InitializeObject() {
			// Double-buffered, opaque and fully user-painted: OnPaint covers every pixel itself.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.UserPaint, true);

			this.Cursor = Cursors.Arrow;

			// Closes the issue when its file can no longer be found after a drive change; the
			// handler is removed again in Dispose.
			RuntimeInformation.DVDManagerComponent.LoadedOurDriveInfoCollectionChanged += new EventHandler(DVDManagerComponent_LoadedDriveInfoCollectionChanged);
		}

		private void DVDManagerComponent_LoadedDriveInfoCollectionChanged(object sender, EventArgs e) {
			CheckCloseIssue();
		}

		public delegate void NoParamDelegate();

		/// <summary>
		/// The drive event may arrive on another thread, so the check is re-posted to the UI thread
		/// with BeginInvoke. It closes the issue when RuntimeInformation returns no file name for
		/// the open issue's year and name.
		/// </summary>
		private void CheckCloseIssue() {
			if(InvokeRequired) {
				BeginInvoke(new NoParamDelegate(CheckCloseIssue));
				return;
			}

			if(IssueIsOpen) {
				if(RuntimeInformation.GetIssueFileName(issueManagerComponent.OpenIssuesRow.Year, issueManagerComponent.OpenIssuesRow.IssueName, false) == null) {
					CloseIssue();
				}
			}
		}

		/// <summary>
		/// Stores the index as given without clamping, so callers must pass a valid index, as
		/// LoadPage and the completion handler do. Reload then rebuilds the page list and
		/// CurrentPageIndexChanged is raised.
		/// </summary>
		public void SetCurrentPageIndex(int pageIndex) {
			currentPageIndex = pageIndex;
			Reload();
			Invalidate();
			OnCurrentPageIndexChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Does nothing when the mode is unchanged. Entering Booklet resets rotation to Rotation0
		/// and the scale to fit frame; entering SinglePage sets fit height. The nested scale change
		/// never reloads, so at most one Reload happens, and only when reload is true.
		/// </summary>
		private void SetIssueViewerMode(IssueViewerMode value, bool reload) {
			if(issueViewerMode == value)
				return;

			issueViewerMode = value;
			if(issueViewerMode == IssueViewerMode.Booklet) {
				issueViewerRotation = IssueViewerRotation.Rotation0;
				SetIssueViewerScale(IssueViewerScale.ScaleFitFrame, false);
			} else if(issueViewerMode == IssueViewerMode.SinglePage)
				SetIssueViewerScale(IssueViewerScale.ScaleFitHeight, false);

			if(reload)
				Reload();

			OnIssueViewerModeChanged(EventArgs.Empty);
		}

		private void SetIssueViewerScale(IssueViewerScale value, bool reload) {
			if(value == issueViewerScale)
				return;

			// Every scale but ScaleFitFrame implies SinglePage, so the field is set directly here.
			// IssueViewerModeChanged is raised below for each scale change, whether or not the
			// mode moved.
			switch(value) {
			case IssueViewerScale.Scale75:
			case IssueViewerScale.Scale100:
			case IssueViewerScale.Scale150:
			case IssueViewerScale.Scale200:
			case IssueViewerScale.Scale250:
			case IssueViewerScale.Scale300:
			case IssueViewerScale.ScaleFitHeight:
			case IssueViewerScale.ScaleFitWidth:
				if(issueViewerMode != IssueViewerMode.SinglePage)
					issueViewerMode = IssueViewerMode.SinglePage;
				break;
			}

			issueViewerScale = value;
			if(reload)
				Reload();

			OnIssueViewerModeChanged(EventArgs.Empty);
			OnIssueViewerScaleChanged(EventArgs.Empty);
		}

		private static double makedouble(int value) {
			return (double) value;
		}

		/// <summary>
		/// Lays out the shown pages in the client area inset by 8 pixels left and right, 6 at the
		/// top below the top bar and 8 at the bottom; every page is set to 96 DPI first.
		/// </summary>
		private void RecalculatePageFrames() {
			if(IssueIsOpen) {
				for(int i = 0; i != pageList.Count; ++i) {
					pageList[i].DPIX = 96;
					pageList[i].DPIY = 96;
				}

				Rectangle clientRect = this.ClientRectangle;

				// NOTE: Add padding for shadow inside control.
				Rectangle frameRect = new Rectangle(
					clientRect.X + 8,
					clientRect.Y + 6 + topBarEncroachment,
					clientRect.Width - 16,
					clientRect.Height - 14 - topBarEncroachment
				);

				Rectangle tempRect;

				if(issueViewerMode == IssueViewerMode.Booklet) {
					if(pageList.Count == 2) {

						Size szLeft = pageList[0].PageSize;
						Size szRight = pageList[1].PageSize;

						// A facing pair shares the frame width in proportion to the pages' own
						// widths, rounded: widths 600 and 400 in a 500 pixel frame get 300 and
						// 200. The left page is aligned right and the right page aligned left in
						// their shares, so they meet in the middle.
						double divisor = makedouble(szLeft.Width + szRight.Width);
						int widthLeft = (int) Math.Round(makedouble(szLeft.Width) / divisor * makedouble(frameRect.Width), 0);
						int widthRight = (int) Math.Round(makedouble(szRight.Width) / divisor * makedouble(frameRect.Width), 0);
						
						tempRect = new Rectangle(0, 0, widthLeft, frameRect.Height);
						pageList[0].PageAlignment = PageAlignment.AlignRight;
						pageList[0].RecalculatePageFrame(tempRect);
						tempRect = pageList[0].GraphicFrame;
						
						Rectangle tempRect2 = new Rectangle(0, 0, widthRight, frameRect.Height);
						pageList[1].PageAlignment = PageAlignment.AlignLeft;
						pageList[1].RecalculatePageFrame(tempRect2);
						tempRect2 = pageList[1].GraphicFrame;
						
						// The pair is centred as a unit: the left frame moves to the centred spot,
						// and the right frame sits against its right edge at the same top with the
						// same height.
						tempRect.Location = new Point(frameRect.X + Utility.CenterMinZero(tempRect.Width + tempRect2.Width, frameRect.Width), frameRect.Y + Utility.CenterMinZero(tempRect.Height, frameRect.Height));
						tempRect2.Location = new Point(tempRect.Right, tempRect.Y);
						tempRect2.Height = tempRect.Height;
						
						pageList[0].GraphicFrame = tempRect;
						pageList[1].GraphicFrame = tempRect2;
					} else if(pageList.Count == 1) {
						pageList[0].PageAlignment = PageAlignment.AlignCenter;
						pageList[0].RecalculatePageFrame(frameRect);
					}
				} else if(issueViewerMode == IssueViewerMode.SinglePage && pageList.Count == 1) {
					pageList[0].PageAlignment = PageAlignment.AlignCenter;
					pageList[0].RecalculatePageFrame(frameRect);
				}
			}
		}

		/// <summary>
		/// Prints through IssuePrintDocument after a print dialog; any exception is shown in a
		/// message box instead of propagating.
		/// </summary>
		public void Print() {
			if(issueManagerComponent.OpenIssueID != -1) {

				try {
					IssuePrintDocument pDoc;

					int actPStart = CurrentPageIndex;
					int actPEnd = CurrentPageIndex;
					// In Booklet mode past index 0, the default range takes in the next index when
					// that index is below LastPageIndex. Example: current 4 with LastPageIndex 20
					// gives 4 to 5.
					if(IssueViewerMode == IssueViewerMode.Booklet && actPStart != 0) {
						if((actPStart + 1) < issueManagerComponent.LastPageIndex)
							actPEnd++;
					}

					string pageStart = issueManagerComponent.PageNameForPageIndex(actPStart);
					string pageEnd = issueManagerComponent.PageNameForPageIndex(actPEnd);

					// Determine if we can get a range for the print dialog.
					bool rangeOK;
					int pageStartNum = 0;
					int pageEndNum = 0;
					int minPageNum = 0;
					int maxPageNum = 0;

					// Ensure issue has numeric pages.
					if(!(Utility.IsNumeric(pageStart) && Utility.IsNumeric(pageEnd)))
						rangeOK = false;
					else {
						// Ensure issue has usable minimum and maximum page numbers.
						try {
							// Parsing or the bound lookups may throw; the catch below treats that
							// as no usable range.
							pageStartNum = int.Parse(pageStart);
							pageEndNum = int.Parse(pageEnd);
							minPageNum = issueManagerComponent.MinimumPageNumber();
							maxPageNum = issueManagerComponent.MaximumPageNumber();

							rangeOK = !(minPageNum == -1 || maxPageNum == -1);
						}
						catch(Exception) {
							rangeOK = false;
						}
					}


					// The document gets indices for the default range but printed page numbers for
					// the bounds; without a range the bounds stay 0.
					pDoc = new IssuePrintDocument(actPStart, actPEnd, minPageNum, maxPageNum, issueManagerComponent);

					if(pDoc != null) {
						printDialog = new PrintDialog();
						printDialog.ShowNetwork = false;
						printDialog.Document = pDoc;

						// NOTE - If Minimum Page Number and Maximum Page Number are available, setup 'Some Page' and a range.
						if (rangeOK) {
							// With bounds known the dialog offers a Some Pages range in printed
							// page numbers, preset to the pages on screen.
							printDialog.AllowSelection = false;
							printDialog.AllowSomePages = true;
							printDialog.PrinterSettings.FromPage = pageStartNum;
							printDialog.PrinterSettings.ToPage = pageEndNum;
							printDialog.PrinterSettings.MinimumPage = minPageNum;
							printDialog.PrinterSettings.MaximumPage = maxPageNum;
							printDialog.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.SomePages;
						} else {
							// NOTE: Otherwise, print the Selection, just wnt to prevent printing the current spread versus current page
							printDialog.AllowSelection = true;
							printDialog.AllowSomePages = false;
							printDialog.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.Selection;
						}

						if(printDialog.ShowDialog() == DialogResult.OK) {

							// NOTE: If 'Some Pages' was selected, the index usage has to be reversed.  The rest just happens.
							if(rangeOK && printDialog.PrinterSettings.PrintRange == System.Drawing.Printing.PrintRange.SomePages) {
								// The numbers chosen are mapped back to indices through their
								// names. Example: From 10 and To 12, named pages at indices 11 and
								// 13, give PageStart 11 and PageEnd 13, and the settings are then
								// rewritten as one-based 12 and 14.
								pageStartNum = printDialog.PrinterSettings.FromPage;
								pageEndNum = printDialog.PrinterSettings.ToPage;

								pageStart = pageStartNum.ToString();
								pageEnd = pageEndNum.ToString();

								int actIndexStart = issueManagerComponent.PageIndexForPageName(pageStart);
								int actIndexEnd = issueManagerComponent.PageIndexForPageName(pageEnd);

								pDoc.PageStart = actIndexStart;
								pDoc.PageEnd = actIndexEnd;

								// NOTE: Correct page index, not necessary for range
								pDoc.PageIndex = actIndexStart;
							
								// NOTE: Everything now is off, just to get the print range control to start at the page being viewed, 
								// had to reverse the page range after the fact.
								printDialog.PrinterSettings.FromPage = actIndexStart + 1;
								printDialog.PrinterSettings.ToPage = actIndexEnd + 1;
							}

							pDoc.Print();
						}

						// The dialog and the document are disposed whether or not the user
						// printed.
						printDialog.Dispose();
						pDoc.Dispose();
					}
				} catch(Exception exception) {
					MessageForm.Show(this, "WellaVia - Print", exception.Message, MessageFormIcon.Error, MessageFormButtons.OK);
				}
			}
		}

		/// <summary>
		///	Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Removes the handler from the shared DVDManagerComponent and disposes the shown pages
			// along with the designer components.
			if(disposing) {
				if(components != null) {
					components.Dispose();
				}
				RuntimeInformation.DVDManagerComponent.LoadedOurDriveInfoCollectionChanged -= new EventHandler(DVDManagerComponent_LoadedDriveInfoCollectionChanged);
				foreach(Page page in pageList)
					page.Dispose();
				pageList.Clear();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Drag axes for panning with the left mouse button in SinglePage mode.
		/// </summary>
		private enum RepositionMode {
			None = 0,
			Vertical = 1,
			HorizontalVertical = 2,
		}

		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Shown from BeginOpenIssue until the open succeeds or fails, and kept in place by
		/// OnLayout.
		/// </summary>
		private System.Windows.Forms.Label labelLoadingIssue;


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.labelLoadingIssue = new System.Windows.Forms.Label();
			this.issueManagerComponent = new IssueManagerComponent(this.components);
			this.SuspendLayout();
			// 
			// labelLoadingIssue
			// 
			this.labelLoadingIssue.AutoSize = true;
			this.labelLoadingIssue.BackColor = System.Drawing.Color.Transparent;
			this.labelLoadingIssue.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelLoadingIssue.Location = new System.Drawing.Point(315, 253);
			this.labelLoadingIssue.Name = "labelLoadingIssue";
			this.labelLoadingIssue.Size = new System.Drawing.Size(159, 25);
			this.labelLoadingIssue.TabIndex = 0;
			this.labelLoadingIssue.Text = "Loading Issue...";
			this.labelLoadingIssue.Visible = false;
			// 
			// issueManagerComponent
			// 
			this.issueManagerComponent.PrefetchEnabled = true;
			this.issueManagerComponent.IssueClosed += new System.EventHandler(this.issueManagerComponent_IssueClosed);
			this.issueManagerComponent.OpenIssueCompleted += new System.EventHandler(this.issueManagerComponent_OpenIssueCompleted);
			// 
			// IssueViewerControl
			// 
			this.Controls.Add(this.labelLoadingIssue);
			this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.Name = "IssueViewerControl";
			this.Size = new System.Drawing.Size(800, 565);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
