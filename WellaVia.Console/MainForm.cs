/*
 * Main window of an issue reader. It paints its own frame and toolbars from tiled bitmaps, hosts
 * an issue viewer with a sliding shelf for contents, browsing and search, and keeps the toolbar
 * buttons in step with the viewer's events. The window geometry is saved in per-user registry
 * values and restored on the next start, and a timer with a background worker checks once a day
 * for software updates and can hand over to an updater program. Disc handling asks Win32 to eject
 * drives, cancels AutoPlay, and passes volume arrival and removal to the disc manager. Both
 * constructors run InitializeComponent before InitializeObject, which builds the widgets and sets
 * `initialized`; the first paint then starts opening the default issue.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using System.Security.Principal;
using WellaVia.Core;

namespace WellaVia.Console
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : UI.MasterForm, IEjector
	{
		#region Fields

		/// <summary>
		/// Win32 call used by backgroundWorkerEject_DoWork to send IOCTL_STORAGE_EJECT_MEDIA to the
		/// volume handle that CreateFile returns.
		/// </summary>
		[DllImport("Kernel32.dll", SetLastError = true)]
		static extern int DeviceIoControl(IntPtr hDevice, uint IoControlCode, IntPtr lpInBuffer, uint InBufferSize, IntPtr lpOutBuffer, uint nOutBufferSize, ref uint lpBytesReturned, IntPtr lpOverlapped);

		/// <summary>
		/// Opens the device path "\\.\X:" for drive letter X and returns a handle that
		/// DeviceIoControl then uses.
		/// </summary>
		[DllImport("Kernel32.dll", SetLastError = true)]
		static extern IntPtr CreateFile(string FileName, uint DesiredAccess, uint ShareMode, IntPtr lpSecurityAttributes, uint CreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

		/// <summary>
		/// Releases the volume handle once the eject request has been sent.
		/// </summary>
		[DllImport("Kernel32.dll", SetLastError = true)]
		static extern int CloseHandle(IntPtr hObject); 

		/// <summary>
		/// Win32 control codes, access rights, share flags and creation disposition for the
		/// CreateFile and DeviceIoControl calls. The flag values are single bits, so they are
		/// combined with a bitwise OR.
		/// </summary>
		private const uint IOCTL_STORAGE_GET_MEDIA_TYPES_EX = 0x002D0C04;
		private const uint GENERIC_READ = 0x80000000;
		private const uint FILE_SHARE_READ = 0x00000001;
		private const uint FILE_SHARE_WRITE = 0x00000002;
		private const uint FILE_SHARE_DELETE = 0x00000004;
		private const uint OPEN_EXISTING = 3;
		private const uint IOCTL_STORAGE_EJECT_MEDIA = 0x002D4808;	//Eject command.

        /// <summary>
        /// Returns a message id for a registered name. The same name gives the same id in every
        /// process, so WndProc can compare incoming messages against the stored value.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint RegisterWindowMessage(string lpString);
        /// <summary>
        /// Id of the "QueryCancelAutoPlay" message, set in both constructors. WndProc answers any
        /// message with this id and does not pass it to the base class.
        /// </summary>
        private int queryCancelAutoPlay;

        /// <summary>
        /// Registry value name for the time of the last finished update check. The value is written
        /// as DateTime.Now.ToString() and read back with DateTime.Parse in TimeToCheckForUpdates.
        /// </summary>
        private static string LAST_CHECK_FOR_UPDATES = "LastCheckForUpdates";

		/// <summary>
		/// When true, InitializeObject arms timerCheckForUpdates to fire 10 seconds after start-up.
		/// The parameterless constructor leaves this at true.
		/// </summary>
		private bool initialCheckForUpdates = true;
		private DateTime lastCheckForUpdatesDateTime = DateTime.MinValue;

		/// <summary>
		/// Which view of the shared browseSearchShelfControl is slid down. Retracted means no shelf
		/// is shown, and SetShelfMode is the only method that changes the stored mode.
		/// </summary>
		private enum ShelfMode
		{
			Retracted,
			Contents,
			Browse,
			Search
		}

        /// <summary>
        /// Managed copy of the native volume broadcast header, read with Marshal.PtrToStructure in
        /// WndProc. Field order and sizes must match the native layout; bit i of dbcv_unitmask
        /// stands for drive letter 'A' + i.
        /// </summary>
        public struct DEV_BROADCAST_VOLUME
        {
            public int dbcv_size;
            public int dbcv_devicetype;
            public int dbcv_reserved;
            public int dbcv_unitmask;
            public short dbcv_flags;
        }

        /// <summary>
        /// Current shelf state, compared by the toggle buttons, OnKeyDown and OnClosing.
        /// </summary>
        private ShelfMode shelfMode = ShelfMode.Retracted;
		/// <summary>
		/// Registry value names for the window geometry. OnLocationChanged and OnSizeChanged write
		/// them only while the window is Normal and initialized, and the two-argument constructor
		/// reads them back.
		/// </summary>
		private const string LAST_MAXIMIZED = "LastMaximized";
		private const string LAST_WIDTH = "LastWidth";
		private const string LAST_HEIGHT = "LastHeight";
		private const string LAST_LEFT = "LastLeft";
		private const string LAST_TOP = "LastTop";

		/// <summary>
		/// Cleared by the first OnPaint, which starts opening the default issue once the window has
		/// painted.
		/// </summary>
		private bool firstPaint = true;
		/// <summary>
		/// Frame and bar thicknesses in pixels, computed in InitializeObject from the bitmap sizes
		/// and used by IssueViewerControlRectangle to fit the viewer inside the frame.
		/// </summary>
		private int leftInset;
		private int topInset;
		private int rightInset;
		private int bottomInset;
		/// <summary>
		/// Updater executables. The new one in the updates folder is preferred, and the copy in the
		/// install directory is used when it is absent.
		/// </summary>
		private static string NEW_UPDATER_PROGRAM = "WellaVia.Updater.New.exe";
		private static string UPDATER_PROGRAM = "WellaVia.Updater.exe";

		/// <summary>
		/// Title-bar widgets. OnLayout sizes the title text to fill the gap between the system-menu
		/// icon and the minimize button.
		/// </summary>
		private UI.BitmapButtonWidget bitmapButtonWidgetSystemMenu;
		private UI.TextDisplayWidget textDisplayWidgetTitleBar;
		private UI.BitmapButtonWidget bitmapButtonWidgetMinimize;
		private UI.BitmapButtonWidget bitmapButtonWidgetMaximize;
		private UI.BitmapButtonWidget bitmapButtonWidgetRestore;
		private UI.BitmapButtonWidget bitmapButtonWidgetClose;

		/// <summary>
		/// Top toolbar row at y 35. OnLayout centres the article navigator and packs Contents to
		/// its left and Browse and Search to its right.
		/// </summary>
		private UI.BitmapButtonWidget bitmapButtonWidgetWeltalixLogo;
		private UI.BitmapButtonWidget bitmapButtonWidgetContents;
		private ArticleNavigatorWidget articleNavigatorWidget;
		private UI.BitmapButtonWidget bitmapButtonWidgetBrowse;
		private UI.BitmapButtonWidget bitmapButtonWidgetSearch;
		private UI.BitmapButtonWidget bitmapButtonWidgetHelp;
		private UI.BitmapButtonWidget bitmapButtonWidgetEject;

		/// <summary>
		/// Bottom toolbar. OnLayout places the page-number field and the four page buttons at
		/// Height - 31, centred on the window.
		/// </summary>
		private UI.BitmapButtonWidget bitmapButtonWidgetPrint;
		private UI.BitmapButtonWidget bitmapButtonWidgetFirstPage;
		private UI.BitmapButtonWidget bitmapButtonWidgetPreviousPage;
		private UI.DisplayFieldWidget displayFieldWidgetPageNumber;
		private UI.BitmapButtonWidget bitmapButtonWidgetNextPage;
		private UI.BitmapButtonWidget bitmapButtonWidgetLastPage;

		/// <summary>
		/// View buttons whose latched look mirrors the viewer state through UpdateViewerModeUI,
		/// UpdateRotateUI and UpdateScaleUI.
		/// </summary>
		private UI.BitmapButtonWidget bitmapButtonWidgetRotateCounter;
		private UI.BitmapButtonWidget bitmapButtonWidgetRotateClock;
		private UI.BitmapButtonWidget bitmapButtonWidgetFlipMode;
		private UI.BitmapButtonWidget bitmapButtonWidgetFitWidthMode;
		private UI.BitmapButtonWidget bitmapButtonWidgetFitHeightMode;
		private UI.BitmapButtonWidget bitmapButtonWidgetZoom;

		/// <summary>
		/// Shelf control currently shown over the viewer, or null when none is. OpenShelfControl
		/// and CloseShelfControl keep it current, and OnSizeChanged re-centres it.
		/// </summary>
		private UI.ShelfControl currentShelfControl;

		/// <summary>
		/// Frame pieces drawn by OnPaint. Their widths and heights also set where the bars and the
		/// viewer begin.
		/// </summary>
		private Bitmap bitmapTopLeftCorner = GradientImages.WindowFrameTopLeftCorner;
		private Bitmap bitmapTopTile = GradientImages.WindowFrameTopTile;
		private Bitmap bitmapTopRightCorner = GradientImages.WindowFrameTopRightCorner;
		private Bitmap bitmapLeftTile = GradientImages.WindowFrameLeftTile;
		private Bitmap bitmapRightTile = GradientImages.WindowFrameRightTile;
		private Bitmap bitmapBottomLeftCorner = GradientImages.WindowFrameBottomLeftCorner;
		private Bitmap bitmapBottomTile = GradientImages.WindowFrameBottomTile;
		private Bitmap bitmapBottomRightCorner = GradientImages.WindowFrameBottomRightCorner;

		/// <summary>
		/// Size recorded at the start of a drag, so OnResizeEnd can tell a real resize from a plain
		/// move.
		/// </summary>
		private Size resizeBeginSize;
		/// <summary>
		/// Stays false until InitializeObject finishes. OnLayout skips work while it is false, and
		/// window bounds are not saved while it is false, so the constructor's own Bounds and
		/// WindowState changes are not written back.
		/// </summary>
		private bool initialized = false;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripZoom;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoom75;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoom100;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoom150;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoom200;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoom250;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoom300;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoomFitHeight;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoomFitWidth;
		/// <summary>
		/// One control serves the Contents, Browse and Search shelves; SetShelfMode switches its
		/// BrowseShelfMode before showing it.
		/// </summary>
		private BrowseSearchShelfControl browseSearchShelfControl;

		/// <summary>
		/// Article whose pages are being read in the open issue. DecoupledOpenArticle sets it;
		/// issue close, open failure, and UpdatePageNumberUI clear it when the shown pages leave
		/// the article.
		/// </summary>
		private ArticleManager articleManager;
		/// <summary>
		/// The update check runs on this worker, scheduled by the timer below. Both the tick
		/// handler and the completion handler set the timer interval and re-enable it.
		/// </summary>
		private System.ComponentModel.BackgroundWorker backgroundWorkerCheckForUpdates;
		private System.Windows.Forms.Timer timerCheckForUpdates;
		/// <summary>
		/// Splash window shown by InitializeObject. CloseSplashScreen closes it when the first
		/// issue open succeeds or fails, then sets the field to null.
		/// </summary>
		private SplashScreenForm splashScreenForm;
		private IssueViewerControl issueViewerControl;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoomFitFrame;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripSystem;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMinimize;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMaximize;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClose;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem aboutWellaViaToolStripMenuItem;
		private ThumbnailManager thumbnailManager;
        private IContainer components;
        private ContextMenuStrip contextMenuStripEject;
        private ToolStripMenuItem ejectDrive1ToolStripMenuItem;
        private ToolStripMenuItem ejectDrive2ToolStripMenuItem;
        private ToolStripMenuItem ejectDrive3ToolStripMenuItem;
        private ToolStripMenuItem ejectDrive4ToolStripMenuItem;
        private System.Windows.Forms.Timer timerLoadDefaultIssue;
        private BackgroundWorker backgroundWorkerEject;  //Worker for Ejecting media.
        /// <summary>
        /// browseSearchShelfControl_OpenArticle stores the article here and starts this timer. The
        /// tick opens the article on a later pass of the message loop instead of inside the shelf
        /// control's event.
        /// </summary>
        private System.Windows.Forms.Timer timerDecoupledOpenArticle;
        private ArticleManager decoupledOpenArticleArticleManager;

		#endregion

		#region Constructor - Destructor

		/// <summary>
		/// Parameterless construction keeps the size and position set in InitializeComponent and
		/// does not read saved geometry. initialCheckForUpdates keeps its default of true.
		/// </summary>
		public MainForm()
		{
            InitializeComponent();

            //Used for GetMessage event queue handler (static)
            //queryCancelAutoPlay is the Windows Message Identifier. This can be used for comparing messages.
            queryCancelAutoPlay = (int)RegisterWindowMessage("QueryCancelAutoPlay");

			// Must follow InitializeComponent, because InitializeObject uses the viewer, the shelf
			// control and the context menus created there.
			InitializeObject();
		}

        /// <summary>
        ///     Constructor for the MainForm object.
        /// </summary>
        /// <param name="initialCheckForUpdates"></param>
		public MainForm(bool initialCheckForUpdates, bool hardDiskMode)
		{
            //Set the Hard Drive Mode before the Initialize Component call
            RuntimeInformation.HardDiskMode = hardDiskMode;

            //Used for GetMessage event queue handler (static)
            //queryCancelAutoPlay is the Windows Message Identifier. This can be used for comparing messages.
            queryCancelAutoPlay = (int)RegisterWindowMessage("QueryCancelAutoPlay");

            //Initialize Form Components.
			InitializeComponent();
		
            //Check for software updates
			this.initialCheckForUpdates = initialCheckForUpdates;

            //Set the location of the form and maximise window
            Rectangle r = new Rectangle();
			// A stored width of -1 is the default when no width was ever saved, so the window
			// fills the primary screen's working area.
			if (Utility.GetUserApplicationRegistryInt(RuntimeInformation.ProductName, LAST_WIDTH, -1) == -1)
			{
				Bounds = Screen.PrimaryScreen.WorkingArea;
			}
			else
			{
				// The remaining values also default to -1, so a partly written set still yields a
				// rectangle that the containment test below can reject.
				r.Width = Utility.GetUserApplicationRegistryInt(RuntimeInformation.ProductName, LAST_WIDTH, -1);
				r.Height = Utility.GetUserApplicationRegistryInt(RuntimeInformation.ProductName, LAST_HEIGHT, -1);
				r.X = Utility.GetUserApplicationRegistryInt(RuntimeInformation.ProductName, LAST_LEFT, -1);
				r.Y = Utility.GetUserApplicationRegistryInt(RuntimeInformation.ProductName, LAST_TOP, -1);
				// Screen.FromRectangle picks the screen that holds the largest part of the saved
				// rectangle, which can be a different monitor from the primary one.
				Screen screen = Screen.FromRectangle(r);
				
				// A rectangle that does not fit wholly inside that screen's working area is
				// replaced by the whole working area. For example, 1200x900 saved at x 1800 on a
				// 1920-wide screen ends at x 3000, so the working area is used instead.
				if (!screen.WorkingArea.Contains(r))
				{
					Bounds = screen.WorkingArea;
				}
				else
				{
					Bounds = r;
				}
			}

            //Set the last maximize information
			if (Utility.GetUserApplicationRegistryBool(RuntimeInformation.ProductName, LAST_MAXIMIZED, false))
			{
				// Only the maximized flag is restored here. OnClosing saves it, and the other
				// geometry is saved as it changes.
				WindowState = FormWindowState.Maximized;
			}
			else
			{
				WindowState = FormWindowState.Normal;
			}

			// Runs last, so `initialized` is still false while the Bounds and WindowState changes
			// above raise location and size events, and none of them is written back to the
			// registry.
			InitializeObject();
		}

        /// <summary>
        ///     Method: OnKeyDown
        ///     Called anytime a Key Down event occurs
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Writes a trace line to the console on every key press that reaches the form.
            System.Console.WriteLine("Main for got Key Down");

            // KeyPreview is set in InitializeComponent, so the form sees keys before the focused
            // child. With no shelf shown, keys go to the viewer, and Escape returns the viewer to
            // Booklet mode.
            if (shelfMode == ShelfMode.Retracted)
            {
                if (issueViewerControl != null)
                {
                    if (e.KeyData == Keys.Escape)
                    {
                        issueViewerControl.IssueViewerMode = IssueViewerMode.Booklet;
                        e.Handled = true;
                    }
                    else
                    {
                        issueViewerControl.ProcessKeyDown(e);
                    }
                }
            }
            else
            {
                // While a shelf is shown, only Escape is handled here, and only when the shelf
                // reports CanClose. Other keys go on to base handling.
                if (e.KeyData == Keys.Escape)
                {
                    if (browseSearchShelfControl.CanClose)
                    {
                        SetShelfMode(ShelfMode.Retracted);
                        e.Handled = true;
                    }
                }
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        ///     Method: OnClosing
        ///     On closing look
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
		{
            // The disc manager is started in InitializeObject only when not in hard-disk mode, so
            // it is stopped only in that case.
            if (!RuntimeInformation.HardDiskMode)
            {
                RuntimeInformation.DVDManagerComponent.Stop();
            }
            // The issue is closed and any shelf is slid away before the base class runs the
            // closing logic.
            issueViewerControl.CloseIssue();

			if (shelfMode != ShelfMode.Retracted)
				SetShelfMode(ShelfMode.Retracted);

			// Saves whether the window is maximized, for the two-argument constructor on the next
			// start.
			Utility.SetUserApplicationRegistryBool(RuntimeInformation.ProductName, LAST_MAXIMIZED, WindowState == FormWindowState.Maximized);
			
			base.OnClosing(e);
		}

		/// <summary>
		/// Re-places the widgets whose position depends on the window width. It returns early until
		/// InitializeObject has created them in AddWidgetsAndControls.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout (e);

			if (!initialized)
				return;

			issueViewerControl.Bounds = IssueViewerControlRectangle;
			textDisplayWidgetTitleBar.Width = bitmapButtonWidgetMinimize.Left - bitmapButtonWidgetSystemMenu.Right - 4;
			
			// The navigator width scales with the window width and is never below 450. A 1024-wide
			// window gives 450, and a 1600-wide window gives 450*1600/1024 = 703 after integer
			// division.
			articleNavigatorWidget.Width = Math.Max(450, 450 * Width / 1024);
			// Centres the navigator and keeps its Top from AddWidgetsAndControls.
			articleNavigatorWidget.Location = new Point(Width / 2 - articleNavigatorWidget.Width / 2, articleNavigatorWidget.Top);

			// Contents sits flush to the navigator's left edge, and Browse and Search are packed
			// to its right, so the group moves with the centred navigator.
			bitmapButtonWidgetContents.Location = new Point(articleNavigatorWidget.Left - bitmapButtonWidgetContents.Width, bitmapButtonWidgetContents.Top);
			bitmapButtonWidgetBrowse.Location = new Point(articleNavigatorWidget.Right, bitmapButtonWidgetBrowse.Top);
			bitmapButtonWidgetSearch.Location = new Point(bitmapButtonWidgetBrowse.Right, bitmapButtonWidgetSearch.Top);
			
			// Same bottom offset as the -31 anchor points of the other bottom-bar buttons, so the
			// page controls line up with them.
			int y = Height - 31;
			// The page-number field is centred, Previous and First are chained leftwards from its
			// left edge, and Next and Last are chained rightwards from its right edge.
			displayFieldWidgetPageNumber.Location = new Point(Width / 2 - displayFieldWidgetPageNumber.Width / 2, y);
			bitmapButtonWidgetPreviousPage.Location = new Point(displayFieldWidgetPageNumber.Left - bitmapButtonWidgetPreviousPage.Width, y);
			bitmapButtonWidgetFirstPage.Location = new Point(bitmapButtonWidgetPreviousPage.Left - bitmapButtonWidgetFirstPage.Width, y);
			bitmapButtonWidgetNextPage.Location = new Point(displayFieldWidgetPageNumber.Right, y);
			bitmapButtonWidgetLastPage.Location = new Point(bitmapButtonWidgetNextPage.Right, y);

			// Invalidate(true) also marks the child controls, and Update paints them at once
			// rather than waiting for the message loop.
			Invalidate(true);
			Update();
		}

		/// <summary>
		/// Only defers to the base class.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
		}

		/// <summary>
		/// Position is saved only in Normal state after initialization, so maximized or minimized
		/// positions never replace the restore position kept in the registry.
		/// </summary>
		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged (e);
			
			if (initialized && WindowState == FormWindowState.Normal)
			{
				Utility.SetUserApplicationRegistryInt(RuntimeInformation.ProductName, LAST_LEFT, Left);
				Utility.SetUserApplicationRegistryInt(RuntimeInformation.ProductName, LAST_TOP, Top);
			}
		}

		/// <summary>
		/// The erase step is skipped. OnPaint draws the frame and bars, and the interior is covered
		/// by issueViewerControl.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// do nothing
		}

		#endregion

        /// <summary>
        ///     Method: OnPaint
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
		{
			// Draws the top edge: the left corner at the origin, the top tile repeated up to where
			// the right corner starts, then the right corner.
			e.Graphics.DrawImageUnscaled(bitmapTopLeftCorner, 0, 0);
			int x = Width - bitmapTopRightCorner.Width;
			for (int i = bitmapTopLeftCorner.Width; i < x; i += bitmapTopTile.Width)
			{
				// The last tile is clipped to the space left. With 8-pixel corners, a 50-pixel
				// tile and Width 1024, the tiles run from x 8 to the limit 1016, and the tile at x
				// 1008 is cut to 8 pixels.
				int z = Math.Min(bitmapTopTile.Width, x - i);
				e.Graphics.DrawImage(bitmapTopTile, new Rectangle(i, 0, z, bitmapTopTile.Height),
					new Rectangle(0, 0, z, bitmapTopTile.Height), GraphicsUnit.Pixel);
			}
			e.Graphics.DrawImageUnscaled(bitmapTopRightCorner, Width - bitmapTopRightCorner.Width, 0);

			// The left edge fills the space between the bottom of the top-left corner and the top
			// of the bottom-left corner, clipping the last tile in height.
			int y = Height - bitmapBottomLeftCorner.Height;
			for (int i = bitmapTopLeftCorner.Height; i < y; i += bitmapLeftTile.Height)
			{
				int z = Math.Min(bitmapLeftTile.Height, y - i);
				e.Graphics.DrawImage(bitmapLeftTile, new Rectangle(0, i, bitmapLeftTile.Width, z),
					new Rectangle(0, 0, bitmapLeftTile.Width, z), GraphicsUnit.Pixel);
			}

			// The right edge is drawn the same way against the right-hand corners, flush with the
			// window's right side.
			int y2 = Height - bitmapBottomRightCorner.Height;
			for (int i = bitmapTopRightCorner.Height; i < y2; i += bitmapRightTile.Height)
			{
				int z = Math.Min(bitmapRightTile.Height, y2 - i);
				e.Graphics.DrawImage(bitmapRightTile, new Rectangle(Width - bitmapRightTile.Width, i, bitmapRightTile.Width, z),
					new Rectangle(0, 0, bitmapRightTile.Width, z), GraphicsUnit.Pixel);
			}

			// The bottom edge mirrors the top: a corner, clipped tiles, then the other corner, all
			// aligned to Height.
			e.Graphics.DrawImageUnscaled(bitmapBottomLeftCorner, 0, Height - bitmapBottomLeftCorner.Height);
			int x2 = Width - bitmapBottomRightCorner.Width;
			for (int i = bitmapBottomLeftCorner.Width; i < x2; i += bitmapBottomTile.Width)
			{
				int z = Math.Min(bitmapBottomTile.Width, x2 - i);
				e.Graphics.DrawImage(bitmapBottomTile, new Rectangle(i, Height - bitmapBottomTile.Height, z, bitmapBottomTile.Height),
					new Rectangle(0, 0, z, bitmapBottomTile.Height), GraphicsUnit.Pixel);
			}
			e.Graphics.DrawImageUnscaled(bitmapBottomRightCorner, Width - bitmapBottomRightCorner.Width, Height - bitmapBottomRightCorner.Height);

			// The top bar sits just under the top frame tile, and the bottom bar sits just above
			// the bottom frame tile. Both span between the left and right frame tiles.
			Bitmap bitmapBar = GradientImages.TopBarTile;
			Bitmap bitmapBottomBar = GradientImages.BottomBarTile;

			int x3 = Width - bitmapRightTile.Width;
			for (int i = bitmapLeftTile.Width; i < x3; i += bitmapBar.Width)
			{
				int z = Math.Min(bitmapBar.Width, x3 - i);
				e.Graphics.DrawImage(bitmapBar, new Rectangle(i, bitmapTopTile.Height, z, bitmapBar.Height),
					new Rectangle(0, 0, z, bitmapBar.Height), GraphicsUnit.Pixel);
			}

			int x4 = Width - bitmapRightTile.Width;
			for (int i = bitmapLeftTile.Width; i < x4; i += bitmapBottomBar.Width)
			{
				int z = Math.Min(bitmapBottomBar.Width, x4 - i);
				e.Graphics.DrawImage(bitmapBottomBar, new Rectangle(i, Height - bitmapBottomTile.Height - bitmapBottomBar.Height, z, bitmapBottomBar.Height),
					new Rectangle(0, 0, z, bitmapBottomBar.Height), GraphicsUnit.Pixel);
			}

			// Base painting runs after the frame, so anything the base class draws lands on top of
			// it.
			base.OnPaint(e);

			// The flag is cleared before BeginOpenIssue, so repaints while the issue opens do not
			// start it again. Success or failure of that open closes the splash screen.
			if (firstPaint)
			{
				firstPaint = false;
				
                issueViewerControl.BeginOpenIssue(RuntimeInformation.DefaultIssueNumber);
            }
        }

		/// <summary>
		/// Records the size at the start of a drag, for OnResizeEnd to compare.
		/// </summary>
		protected override void OnResizeBegin(EventArgs e)
		{
			resizeBeginSize = Size;

			base.OnResizeBegin(e);
		}

		/// <summary>
		/// Moving the window also raises ResizeBegin and ResizeEnd. The size check skips
		/// re-rendering the pages when the window was only moved.
		/// </summary>
		protected override void OnResizeEnd(EventArgs e)
		{
			if (Size != resizeBeginSize)
				issueViewerControl.ResizePages();

			base.OnResizeEnd(e);
		}

		/// <summary>
		/// Keeps a shown shelf centred and sized for the new window size, using the same formula as
		/// OpenShelfControl.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);

			if (currentShelfControl != null && currentShelfControl.Visible)
			{
				// Width is 3/4 of the window but never below 1000, and height is Height - 110. A
				// 1600x1000 window gives a 1200x890 shelf.
				int w = Math.Max(1000, 3 * Width / 4);
				int h = Height - 110;
				currentShelfControl.Bounds = new Rectangle(Utility.CenterMinZero(w, issueViewerControl.Width), 0, w, h);
			}

			if (issueViewerControl != null)
            {
                issueViewerControl.Invalidate();
            }

            // The window region is built from the current ClientRectangle and Width, so it must be
            // rebuilt after every size change.
            RoundFormEdges();

			// Size is saved only in Normal state after initialization, so the maximized size never
			// replaces the restore size.
			if (initialized && WindowState == FormWindowState.Normal)
			{
				Utility.SetUserApplicationRegistryInt(RuntimeInformation.ProductName, LAST_WIDTH, Width);
				Utility.SetUserApplicationRegistryInt(RuntimeInformation.ProductName, LAST_HEIGHT, Height);
			}
		}

		#region ArticleNavigatorWidget Event Handlers

		/// <summary>
		/// With no issue open, clicking the navigator opens Browse. With an issue open but no
		/// article selected, it opens Contents. With an article selected, it does nothing here,
		/// because page steps arrive through ArticleNavigate.
		/// </summary>
		private void articleNavigatorWidget_MouseClick(object sender, MouseEventArgs e)
		{
			if (!issueViewerControl.IssueIsOpen)
			{
				SetShelfMode(ShelfMode.Browse);
			}
			else if (articleManager == null)
			{
				SetShelfMode(ShelfMode.Contents);
			}
		}

		/// <summary>
		/// The navigator reports the page to show, and the viewer loads it.
		/// </summary>
		private void articleNavigatorWidget_ArticleNavigate(object sender, ArticleNavigateEventArgs e)
		{
			issueViewerControl.LoadPage(e.PageNumber);
		}

		#endregion

		#region Click Event Handlers

		private void bitmapButtonWidgetHelp_Click(object sender, EventArgs e)
		{
			Action_Help();
		}

		private void toolStripMenuItemMinimize_Click(object sender, EventArgs e)
		{
			Action_Minimize();
		}

		private void toolStripMenuItemMaximize_Click(object sender, EventArgs e)
		{
			Action_Maximize();
		}

		private void toolStripMenuItemClose_Click(object sender, EventArgs e)
		{
			Action_Close();
		}

		/// <summary>
		/// Shows the About dialog centred over the main window, as a modal dialog owned by it. The
		/// using block disposes the dialog when it closes.
		/// </summary>
		private void aboutWellaViaToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (AboutScreenForm aboutScreenForm = new AboutScreenForm())
			{
				aboutScreenForm.Location = new Point(Left + Utility.CenterMinZero(aboutScreenForm.Width, Width), Top + Utility.CenterMinZero(aboutScreenForm.Height, Height));
				aboutScreenForm.ShowDialog(this);
			}
		}

		#endregion

		#region Check for Software Udpates Event Handlers

		/// <summary>
		/// If a check is already running, the tick returns with the timer still on and tries again
		/// on the next tick. Otherwise the timer is stopped and is re-armed later by this method or
		/// by the completion handler.
		/// </summary>
		private void timerCheckForUpdates_Tick(object sender, EventArgs e)
		{
			if (backgroundWorkerCheckForUpdates.IsBusy)
				return;
			timerCheckForUpdates.Enabled = false;
			
			if (!TimeToCheckForUpdates())
			{
				// Not yet time, so the timer is re-armed for one day: 24 * 3600 * 1000 =
				// 86,400,000 milliseconds.
				timerCheckForUpdates.Interval = 24 * 3600 * 1000;
				timerCheckForUpdates.Enabled = true;
				return;
			}

			backgroundWorkerCheckForUpdates.RunWorkerAsync();
		}

		/// <summary>
		/// Runs on the worker thread. Result stays false unless updates were found and downloaded,
		/// and any exception leaves it false.
		/// </summary>
		private void backgroundWorkerCheckForUpdates_DoWork(object sender, DoWorkEventArgs e)
		{
			e.Result = false;

			try
			{
				CheckForUpdates checkForUpdates = new CheckForUpdates();
				// Continues only when the check reports UpdatesAvailable. Any other result ends
				// the work with Result false.
				if (checkForUpdates.PerformCheck(RuntimeInformation.ProductName, Constants.MAJOR_VERSION_NUMBER, Constants.BUILD_NUMBER) != CheckForUpdatesResult.UpdatesAvailable)
					return;

				// The download reads the update list that PerformCheck left in UpdatesXmlDocument.
				DownloadUpdates downloadUpdates = new DownloadUpdates(checkForUpdates.UpdatesXmlDocument);
				DownloadUpdatesResult downloadUpdatesResult = downloadUpdates.PerformDownload();
				if (downloadUpdatesResult != DownloadUpdatesResult.Success)
				{
					// A NoPrivileges result tells the user to sign in as an administrator. Every
					// other failure returns without a message.
					if (downloadUpdatesResult == DownloadUpdatesResult.NoPrivileges)
					{
						MessageForm.Show(this, "WellaVia - Software Update", "Updates are available.\r\nPlease log in as an Administrator and run the WellaVia to download the updates.",
							MessageFormIcon.Info, MessageFormButtons.OK);
					}
					return;
				}

				e.Result = true;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Checks whether the current Windows identity is in the built-in Administrators role.
		/// </summary>
		static bool IsAnAdministrator()
		{
			WindowsIdentity identity = WindowsIdentity.GetCurrent();
 
			WindowsPrincipal principal = new WindowsPrincipal(identity);

			return principal.IsInRole(WindowsBuiltInRole.Administrator);
		}

		/// <summary>
		/// Runs when the worker finishes. The check time is stored whatever the outcome, so a
		/// failed or empty check also waits a day before TimeToCheckForUpdates allows another.
		/// </summary>
		private void backgroundWorkerCheckForUpdates_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				Utility.SetUserApplicationRegistryString(RuntimeInformation.ProductName, LAST_CHECK_FOR_UPDATES, DateTime.Now.ToString());

				bool result = (bool)e.Result;
				if (result)
				{
					MessageForm.Show(this, "WellaVia - Software Update", "Updates are available.\r\nThe application will now update itself.",
						MessageFormIcon.Info, MessageFormButtons.OK);

					// Prefers an updater delivered into the updates folder and falls back to the
					// one installed with the application.
					string exe = Path.Combine(RuntimeInformation.UpdatesFolder, NEW_UPDATER_PROGRAM);
					if (!File.Exists(exe))
						exe = Path.Combine(RuntimeInformation.InstallDirectory, UPDATER_PROGRAM);

                    // Starts the updater with its command-line argument. On Windows 6.0 and later,
                    // the "runas" verb asks for elevation through the UAC prompt.
                    ProcessStartInfo processStartInfo = new ProcessStartInfo(exe, "GoGoUpdater");
                    if (Environment.OSVersion.Version.Major >= 6)
                    {
                        processStartInfo.Verb = "runas";
                    }
					Process.Start(processStartInfo);
					
					// Retracts the shelf, closes the issue, waits half a second, then closes the
					// main window after starting the updater.
					SetShelfMode(ShelfMode.Retracted);
					issueViewerControl.CloseIssue();

					Thread.Sleep(500);
				
					Close();
				}
				else
				{
					// No updates were installed, so the timer is re-armed for the next daily
					// check.
					timerCheckForUpdates.Interval = 24 * 3600 * 1000;
					timerCheckForUpdates.Enabled = true;
				}
			}
			catch (Exception exception)
			{
				// Errors here, such as failing to start the updater, are shown to the user and the
				// daily check is re-armed.
				MessageForm.Show(this, "WellaVia - Software Update", exception.Message, MessageFormIcon.Error, MessageFormButtons.OK);
				timerCheckForUpdates.Interval = 24 * 3600 * 1000;
				timerCheckForUpdates.Enabled = true;
			}	
		}

		/// <summary>
		/// Returns true when no check time is stored or the stored text cannot be parsed. Otherwise
		/// it returns true only when more than one full day has passed: last check at 10:00
		/// yesterday gives 1.04 days at 11:00 (true) and 0.96 days at 09:00 (false).
		/// </summary>
		private bool TimeToCheckForUpdates()
		{
			string s = Utility.GetUserApplicationRegistryString(RuntimeInformation.ProductName, LAST_CHECK_FOR_UPDATES, null);
			if (Utility.IsEmpty(s))
				return true;
			
			try
			{
				DateTime lastCheckDateTime = DateTime.Parse(s);
				return DateTime.Now.Subtract(lastCheckDateTime).TotalDays > 1.0;
			}
			catch (Exception)
			{
				return true;
			}
		}
		
		#endregion

		#region Bitmap Button Click Event Handlers

		/// <summary>
		/// Drops the system menu below and to the right of the icon's bottom-left corner.
		/// </summary>
		private void bitmapButtonWidgetSystemMenu_Click(object sender, EventArgs e)
		{
			contextMenuStripSystem.Show(PointToScreen(new Point(bitmapButtonWidgetSystemMenu.Left,
				bitmapButtonWidgetSystemMenu.Bottom)), ToolStripDropDownDirection.BelowRight);
		}

		private void bitmapButtonWidgetMinimize_Click(object sender, EventArgs e)
		{
			Action_Minimize();
		}

		private void bitmapButtonWidgetMaximize_Click(object sender, EventArgs e)
		{
			Action_Maximize();
		}

		private void bitmapButtonWidgetRestore_Click(object sender, EventArgs e)
		{
			Action_Restore();
		}

		private void bitmapButtonWidgetClose_Click(object sender, EventArgs e)
		{
			Action_Close();
		}

        #region Ejecting media Event Handlers (Platform Invoke)

        /// <summary>
        /// Lists the discs the disc manager reports as loaded. With none, it shows a message; with
        /// one, it ejects at once; with more, it offers a menu.
        /// </summary>
        private void bitmapButtonWidgetEject_Click(object sender, EventArgs e)
        {
            Collection<OurDriveInfo> ourDriveInfoCollection = RuntimeInformation.DVDManagerComponent.LoadedOurDriveInfoCollection;
            if (ourDriveInfoCollection == null || ourDriveInfoCollection.Count == 0)
            {
                MessageForm.Show(this, "WellaVia - Eject Disc", "There is not a loaded disc to eject.", MessageFormIcon.Info, MessageFormButtons.OK);
                return;
            }

            if (ourDriveInfoCollection.Count == 1)
            {
                Eject(ourDriveInfoCollection[0].Name);
                return;
            }

            // The menu has four fixed items, so only the first four loaded discs get an entry.
            // Each entry's Tag holds the drive name that its click handler passes to Eject.
            ToolStripMenuItem[] items = new ToolStripMenuItem[]
            {
                ejectDrive1ToolStripMenuItem,
                ejectDrive2ToolStripMenuItem,
                ejectDrive3ToolStripMenuItem,
                ejectDrive4ToolStripMenuItem
            };

            for (int i = 0; i < 4; ++i)
            {
                if (i < ourDriveInfoCollection.Count)
                {
                    items[i].Text = String.Format("Eject {0}", RuntimeInformation.DiscDisplayTitleWithDriveName(ourDriveInfoCollection[i].VolumeLabel, ourDriveInfoCollection[i].Name));
                    items[i].Tag = ourDriveInfoCollection[i].Name;
                    items[i].Visible = true;
                }
                else
                {
                    items[i].Visible = false;
                }
            }

            // Opens the menu just under the button, 2 pixels to its left.
            contextMenuStripEject.Show(this.PointToScreen(new Point(bitmapButtonWidgetEject.Left - 2, bitmapButtonWidgetEject.Bottom)), ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>
        /// Keeps the Eject button drawn latched while its menu is open; Closing below clears it.
        /// </summary>
        private void contextMenuStripEject_Opening(object sender, CancelEventArgs e)
        {
            bitmapButtonWidgetEject.Latched = true;
        }

        private void contextMenuStripEject_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            bitmapButtonWidgetEject.Latched = false;
        }
        
        /// <summary>
        /// Each handler ejects the drive name stored in its item's Tag by
        /// bitmapButtonWidgetEject_Click.
        /// </summary>
        private void ejectDrive1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Eject((string)ejectDrive1ToolStripMenuItem.Tag);
        }

        private void ejectDrive2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Eject((string)ejectDrive2ToolStripMenuItem.Tag);
        }

        private void ejectDrive3ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Eject((string)ejectDrive3ToolStripMenuItem.Tag);
        }

        private void ejectDrive4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Eject((string)ejectDrive4ToolStripMenuItem.Tag);
        }
        
        #endregion

		/// <summary>
		/// Hands printing to the viewer.
		/// </summary>
		private void bitmapButtonWidgetPrint_Click(object sender, EventArgs e)
		{
			issueViewerControl.Print();
		}

		private void bitmapButtonWidgetFirstPage_Click(object sender, EventArgs e)
		{
			Action_FirstPage();
		}

		private void bitmapButtonWidgetPreviousPage_Click(object sender, EventArgs e)
		{
			Action_PreviousPage();
		}

		private void bitmapButtonWidgetNextPage_Click(object sender, EventArgs e)
		{
			Action_NextPage();
		}

		private void bitmapButtonWidgetLastPage_Click(object sender, EventArgs e)
		{
			Action_LastPage();
		}

        /// <summary>
        ///     Method: bitmapButtonWidgetRotateCounter_Click
        ///     This method rotates counter // Direction
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void bitmapButtonWidgetRotateCounter_Click(object sender, EventArgs e)
		{
			// A latched button means the viewer is at 270 degrees, so a click returns to 0;
			// otherwise it rotates to 270. The button's latch is updated by UpdateRotateUI when
			// the viewer raises IssueViewerRotationChanged.
			if (bitmapButtonWidgetRotateCounter.Latched)
				issueViewerControl.IssueViewerRotation = IssueViewerRotation.Rotation0;
			else
				issueViewerControl.IssueViewerRotation = IssueViewerRotation.Rotation270;
		}

        /// <summary>
        ///     Method: bitmapButtonWidgetRotateClock_Click
        ///     This method rotates clockwisely // direction.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void bitmapButtonWidgetRotateClock_Click(object sender, EventArgs e)
		{
			// Same toggle for the clockwise button, between 0 and 90 degrees.
			if (bitmapButtonWidgetRotateClock.Latched)
				issueViewerControl.IssueViewerRotation = IssueViewerRotation.Rotation0;
			else
				issueViewerControl.IssueViewerRotation = IssueViewerRotation.Rotation90;
		}

		/// <summary>
		/// Switches the viewer to Booklet mode. Its mode-changed event re-latches the mode buttons.
		/// </summary>
		private void bitmapButtonWidgetFlipMode_Click(object sender, EventArgs e)
		{
			issueViewerControl.IssueViewerMode = IssueViewerMode.Booklet;
		}

		/// <summary>
		/// Fit Width and Fit Height only set the viewer scale; the latch follows from the viewer's
		/// change events.
		/// </summary>
		private void bitmapButtonWidgetFitWidthMode_Click(object sender, EventArgs e)
		{
			issueViewerControl.IssueViewerScale = IssueViewerScale.ScaleFitWidth;
		}

		private void bitmapButtonWidgetFitHeightMode_Click(object sender, EventArgs e)
		{
			issueViewerControl.IssueViewerScale = IssueViewerScale.ScaleFitHeight;
		}

		private void bitmapButtonWidgetZoom_Click(object sender, EventArgs e)
		{
			// Opens the zoom menu upwards and to the left from the button's top-right corner,
			// because the button sits in the bottom bar.
			contextMenuStripZoom.Show(PointToScreen(new Point(bitmapButtonWidgetZoom.Right - 2, bitmapButtonWidgetZoom.Top)), ToolStripDropDownDirection.AboveLeft);
		}

		private void contextMenuStripZoom_Opening(object sender, CancelEventArgs e)
		{
			bitmapButtonWidgetZoom.Latched = true;
		}

		private void contextMenuStripZoom_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			bitmapButtonWidgetZoom.Latched = false;
		}

		/// <summary>
		/// Each zoom item sets one scale. The viewer's scale event then calls UpdateScaleUI, which
		/// checks the matching item and relabels the Zoom button.
		/// </summary>
		private void toolStripMenuItemZoom75_Click(object sender, EventArgs e)
		{
			issueViewerControl.IssueViewerScale = IssueViewerScale.Scale75;
		}

		private void toolStripMenuItemZoom100_Click(object sender, EventArgs e)
		{
			issueViewerControl.IssueViewerScale = IssueViewerScale.Scale100;
		}

		private void toolStripMenuItemZoom150_Click(object sender, EventArgs e)
		{
			issueViewerControl.IssueViewerScale = IssueViewerScale.Scale150;
		}

		private void toolStripMenuItemZoom200_Click(object sender, EventArgs e)
		{
			issueViewerControl.IssueViewerScale = IssueViewerScale.Scale200;
		}

		private void toolStripMenuItemZoom250_Click(object sender, EventArgs e)
		{
			issueViewerControl.IssueViewerScale = IssueViewerScale.Scale250;
		}

		private void toolStripMenuItemZoom300_Click(object sender, EventArgs e)
		{
			issueViewerControl.IssueViewerScale = IssueViewerScale.Scale300;
		}

		private void toolStripMenuItemZoomFitHeight_Click(object sender, EventArgs e)
		{
			issueViewerControl.IssueViewerScale = IssueViewerScale.ScaleFitHeight;
		}

		private void toolStripMenuItemZoomFitWidth_Click(object sender, EventArgs e)
		{
			issueViewerControl.IssueViewerScale = IssueViewerScale.ScaleFitWidth;
		}

		private void toolStripMenuItemZoomFitFrame_Click(object sender, EventArgs e)
		{
			issueViewerControl.IssueViewerScale = IssueViewerScale.ScaleFitFrame;
		}

		/// <summary>
		/// Opens the publisher's home page through OpenWebAddress.
		/// </summary>
		private void bitmapButtonWidgetWeltalixLogo_Click(object sender, EventArgs e)
		{
			OpenWebAddress("http://www.readerhome.example");
		}

        /// <summary>
        ///     Method: BitmapButtonWidgetContents_Click
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void bitmapButtonWidgetContents_Click(object sender, EventArgs e)
		{
			// The Contents, Browse and Search buttons toggle: clicking the shelf already shown
			// retracts it, and any other click switches to that shelf.
			if (shelfMode == ShelfMode.Contents)
			{
				SetShelfMode(ShelfMode.Retracted);
			}
			else
			{
				SetShelfMode(ShelfMode.Contents);
			}
		}

		private void bitmapButtonWidgetBrowse_Click(object sender, EventArgs e)
		{
			if (shelfMode == ShelfMode.Browse)
			{
				SetShelfMode(ShelfMode.Retracted);
			}
			else
			{
				SetShelfMode(ShelfMode.Browse);
			}
		}

		/// <summary>
		/// The shelf's own close request retracts it the same way as a second click on its button.
		/// </summary>
		private void browseShelfControl_Close(object sender, EventArgs e)
		{
			SetShelfMode(ShelfMode.Retracted);
		}

		/// <summary>
		/// Stopped before the work, so the timer fires once per OpenArticle event.
		/// </summary>
		private void timerDecoupledOpenArticle_Tick(object sender, EventArgs e)
		{
			timerDecoupledOpenArticle.Stop();
			DecoupledOpenArticle();
		}

		/// <summary>
		/// Only stores the article and starts the timer. The article opens in DecoupledOpenArticle
		/// on a later tick, after this event handler has returned.
		/// </summary>
		private void browseSearchShelfControl_OpenArticle(object sender, OpenArticleEventArgs e)
		{
			decoupledOpenArticleArticleManager = e.ArticleManager;
			timerDecoupledOpenArticle.Start();
		}

		/// <summary>
		/// An article with no pages is ignored. Otherwise the viewer goes to Booklet mode and shows
		/// the article's first page.
		/// </summary>
		private void DecoupledOpenArticle()
		{
			if (decoupledOpenArticleArticleManager.PageNumberArray == null || decoupledOpenArticleArticleManager.PageNumberArray.Length == 0)
				return;

			issueViewerControl.IssueViewerMode = IssueViewerMode.Booklet;

			// If the issue is already open, load the page
			if (issueViewerControl.IssueIsOpen && issueViewerControl.OpenIssueID == decoupledOpenArticleArticleManager.IssueID)
			{
				// Same issue already open: the article is attached at once and its first page is
				// loaded, with no reopen.
				articleManager = decoupledOpenArticleArticleManager;
				articleNavigatorWidget.ArticleManager = decoupledOpenArticleArticleManager;

				issueViewerControl.LoadPage(decoupledOpenArticleArticleManager.PageNumberArray[0]);
				Focus();
			}
            else
            {
				// Close the issue if it's open, and then open so we load the specific page to view
				if (issueViewerControl.IssueIsOpen)
					issueViewerControl.CloseIssue();
				// Other issue: the navigator loses its article until OpenIssueSuccess hands it
				// articleManager again, once the new issue is open at the article's first page.
				articleNavigatorWidget.ArticleManager = null;

				articleManager = decoupledOpenArticleArticleManager;
				issueViewerControl.BeginOpenIssue(decoupledOpenArticleArticleManager.IssueID, decoupledOpenArticleArticleManager.PageNumberArray[0]);
            }
		}

		/// <summary>
		/// Reopening the issue already shown just goes to page index 0. Any other issue closes the
		/// current one and starts opening the new one.
		/// </summary>
		private void browseSearchShelfControl_OpenIssue(object sender, OpenIssueEventArgs e)
		{
			if (issueViewerControl.IssueIsOpen && issueViewerControl.OpenIssueID == e.IssueID)
			{
				issueViewerControl.LoadPage(0);
			}
			else
			{
				if (issueViewerControl.IssueIsOpen)
					issueViewerControl.CloseIssue();

				issueViewerControl.BeginOpenIssue(e.IssueID);
			}
		}

		private void bitmapButtonWidgetSearch_Click(object sender, EventArgs e)
		{
			if (shelfMode == ShelfMode.Search)
			{
				SetShelfMode(ShelfMode.Retracted);
			}
			else
			{
				SetShelfMode(ShelfMode.Search);
			}
		}

		private void searchShelfControl_Close(object sender, EventArgs e)
		{
			SetShelfMode(ShelfMode.Retracted);
		}

		/// <summary>
		/// Failure still closes the splash screen and refreshes the title and shelf. The pending
		/// article is dropped, so the navigator shows none.
		/// </summary>
		private void issueViewerControl_OpenIssueFailed(object sender, EventArgs e)
		{
			CloseSplashScreen();
			UpdateTitleBar();
			browseSearchShelfControl.OpenIssueDescriptor = issueViewerControl.OpenIssueDescriptor;

			articleManager = null;
			articleNavigatorWidget.ArticleManager = articleManager;
		}

		/// <summary>
		/// The navigator receives the article chosen before the open began, which is null unless
		/// the open came from DecoupledOpenArticle. Focus goes to the viewer so its key handling
		/// works.
		/// </summary>
		private void issueViewerControl_OpenIssueSuccess(object sender, EventArgs e)
		{
			CloseSplashScreen();
			UpdateTitleBar();
			browseSearchShelfControl.OpenIssueDescriptor = issueViewerControl.OpenIssueDescriptor;

			articleNavigatorWidget.IssueIsOpen = true;
			articleNavigatorWidget.ArticleManager = articleManager;
			issueViewerControl.Focus();
		}

		/// <summary>
		/// Safe to call more than once: the field is set to null after the first close, and later
		/// calls do nothing.
		/// </summary>
		private void CloseSplashScreen()
		{
			if (splashScreenForm != null)
			{
				splashScreenForm.Close();
				splashScreenForm = null;
			}
		}

		/// <summary>
		/// Clears the title suffix, the shelf's open-issue descriptor and the article, then
		/// refreshes the page-number display for the closed issue.
		/// </summary>
		private void issueViewerControl_IssueClosed(object sender, EventArgs e)
		{
			UpdateTitleBar();
			browseSearchShelfControl.OpenIssueDescriptor = null;

			articleManager = null;
			articleNavigatorWidget.IssueIsOpen = false;
			articleNavigatorWidget.ArticleManager = articleManager;

			UpdatePageNumberUI();
		}

        #endregion

		/// <summary>
		/// Each page change refreshes the page-number field and checks whether the article is still
		/// on screen.
		/// </summary>
		private void issueViewerControl_CurrentPageIndexChanged(object sender, EventArgs e)
		{
			UpdatePageNumberUI();
        }

        /// <summary>
        ///     Method: UdpatePageNumberUI
        /// 
        /// </summary>
		private void UpdatePageNumberUI()
		{
			// The viewer supplies the page-number text.
			displayFieldWidgetPageNumber.Text = issueViewerControl.DisplayPageNumber;

			//If the article manager is not null - check the displayed pages.
			if (articleManager != null)
			{
				// In Booklet mode two pages can be shown, so the article stays selected if either
				// page belongs to it. With an article on pages 12 to 14, a spread of 14 and 15
				// keeps it, and 16 and 17 clears it.
				string firstPageNumber = issueViewerControl.FirstPageNumber;
				string secondPageNumber = issueViewerControl.SecondPageNumber;

				bool articleFound = false;

				if (!Utility.IsEmpty(firstPageNumber) && articleManager.IsArticlePageNumber(firstPageNumber))
				{
					articleFound = true;
				}
				else if (!Utility.IsEmpty(secondPageNumber) && articleManager.IsArticlePageNumber(secondPageNumber))
				{
					articleFound = true;
				}

                //If an article is found - update the article page.
				if (articleFound)
				{
					articleNavigatorWidget.SetCurrentPages(firstPageNumber, secondPageNumber);
				}
				else
				{
					articleManager = null;
					articleNavigatorWidget.ArticleManager = articleManager;
				}
			}
		}

		/// <summary>
		/// A mode change can change the rotation latch and the page numbers, so all three displays
		/// are refreshed.
		/// </summary>
		private void issueViewerControl_IssueViewerModeChanged(object sender, EventArgs e)
		{
			UpdateViewerModeUI();
			UpdateRotateUI();
			UpdatePageNumberUI();
		}

		private void issueViewerControl_IssueViewerRotationChanged(object sender, EventArgs e)
		{
			UpdateRotateUI();
		}

		private void issueViewerControl_IssueViewerScaleChanged(object sender, EventArgs e)
		{
			UpdateScaleUI();
		}

		private void issueViewerControl_IssueViewerScaleFactorChanged(object sender, EventArgs e)
		{
			UpdateScaleUI();
		}

		/// <summary>
		/// Area for the viewer inside the frame. It starts 11 pixels above the top inset,
		/// overlapping the top bar, which matches TopBarEncroachment = 11 in InitializeObject. With
		/// topInset 64, the viewer starts at y 53 and is Height - 53 - bottomInset tall.
		/// </summary>
		private Rectangle IssueViewerControlRectangle
		{
			get
			{
				int top = topInset - 11;
				return new Rectangle(leftInset, top, Width - leftInset - rightInset, Height - top - bottomInset);
			}
		}

		/// <summary>
		/// Opens the support page, whose path is built from the product name in lower case.
		/// </summary>
		private void Action_Help()
		{
			OpenWebAddress(string.Format("http://www.readerhome.example/{0}/support", RuntimeInformation.ProductName.ToLower()));
		}

		/// <summary>
		/// On non-Unix platforms, Process.Start with an address uses the shell to open it in the
		/// default browser.
		/// </summary>
		private static void OpenWebAddress(string address)
		{
			// Mono does not hand a web address to the desktop's opener itself: start the opener.
			if (Environment.OSVersion.Platform == PlatformID.Unix)
				Process.Start("xdg-open", "\"" + address + "\"");
			else
				Process.Start(address);
		}

		/// <summary>
		/// Each window action sets WindowState and then swaps the Maximize and Restore buttons to
		/// match.
		/// </summary>
		private void Action_Minimize()
		{
			WindowState = FormWindowState.Minimized;
			UpdateWindowsControls();
		}

		private void Action_Maximize()
		{
			WindowState = FormWindowState.Maximized;
			UpdateWindowsControls();
		}

		private void Action_Restore()
		{
			WindowState = FormWindowState.Normal;
			UpdateWindowsControls();
		}

		private void Action_Close()
		{
			Close();
		}

		/// <summary>
		/// Page buttons forward straight to the viewer's navigation methods.
		/// </summary>
		private void Action_FirstPage()
		{
			issueViewerControl.GoToFirstPage();
		}

		private void Action_PreviousPage()
		{
			issueViewerControl.DecrementCurrentPage();
		}

		private void Action_NextPage()
		{
			issueViewerControl.IncrementCurrentPage();
		}

		private void Action_LastPage()
		{
			issueViewerControl.GoToLastPage();
		}

		/// <summary>
		/// Order matters: the widgets must exist before the insets and viewer bounds are set, and
		/// `initialized` is set last so OnLayout and the registry writes stay off until everything
		/// is in place.
		/// </summary>
		private void InitializeObject()
		{
            ///Sets the main form with the runtime information object
			RuntimeInformation.MainForm = this;
		    // The shelf control asks this form to eject discs through the IEjector interface.
		    browseSearchShelfControl.Ejector = this;

            //Sets the text of the object
			this.Text = "WellaVia - " + RuntimeInformation.ProductTitle;

			//Sets the icon of the form if the file exists
			string file = Path.Combine(RuntimeInformation.InstallDirectory, "Application.ico");
			// The window icon is optional and is loaded only if the file exists in the install
			// directory.
			if (File.Exists(file))
				this.Icon = new Icon(file);

            ///Initializes widgets and controls.
			AddWidgetsAndControls();

			//The following are flags for the style of the user interface
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// With user painting, optimized double buffering and full redraw on resize, OnPaint
			// redraws the whole frame into a buffer each time the size changes.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);

            //WindowFrameLeftTile
            //WindowFrameTopTile
            leftInset = GradientImages.WindowFrameLeftTile.Width;
			// Top and bottom insets include both the frame tile and the toolbar bar, because the
			// viewer must clear both.
			topInset = GradientImages.WindowFrameTopTile.Height + GradientImages.TopBarTile.Height;

            //WindowFrameRightTile
            //WindowFrameBottomTile
            rightInset = GradientImages.WindowFrameRightTile.Width;
			bottomInset = GradientImages.WindowFrameBottomTile.Height + GradientImages.BottomBarTile.Height;

            //We need to set the control rectangle so that it is in its correct location.
			issueViewerControl.Bounds = IssueViewerControlRectangle;
			// Tells the viewer how far it reaches under the top bar, the 11 pixels taken off in
			// IssueViewerControlRectangle.
			issueViewerControl.TopBarEncroachment = 11;

			// Making the shelf a child of the viewer means its Bounds are in viewer coordinates,
			// which is why OpenShelfControl slides it from -h to 0.
			browseSearchShelfControl.Parent = issueViewerControl;

			// Need to bypass any Developer Default Font assignments for contextMenuStripZoom
			contextMenuStripZoom.Font = Font;

			// The first update check fires 10 seconds after start; later checks use the one-day
			// interval.
			if (initialCheckForUpdates)
			{
				timerCheckForUpdates.Interval = 10000;
				timerCheckForUpdates.Enabled = true;
			}

			// Brings the latches and zoom label in line with the viewer's starting mode, rotation
			// and scale from InitializeComponent.
			UpdateViewerModeUI();
			UpdateRotateUI();
			UpdateScaleUI();
			UpdateWindowsControls();

            // Show the splash screen until we open the default issue, then close it.
			splashScreenForm = new SplashScreenForm();
			// Centres the splash screen over the main window.
			splashScreenForm.Location = new Point(Left + Utility.CenterMinZero(splashScreenForm.Width, Width),
												  Top + Utility.CenterMinZero(splashScreenForm.Height, Height));
			splashScreenForm.Show();

            //Register the known disc volume labels with our disc manager and start it.
			if (!RuntimeInformation.HardDiskMode)
			{
				// Registers three volume labels with the disc manager and starts it. OnClosing
				// stops it under the same hard-disk-mode condition.
				RuntimeInformation.DVDManagerComponent.RegisterVolumeLabel("PB1");
				RuntimeInformation.DVDManagerComponent.RegisterVolumeLabel("PB 1950S");
				RuntimeInformation.DVDManagerComponent.RegisterVolumeLabel("ELVIVIA 1950S");
				RuntimeInformation.DVDManagerComponent.Start();
            }

            //Let's form get to the front of the application stacking order
			BringToFront();

            //Everything is fully initialized.
			initialized = true;
		}

		/// <summary>
		/// Builds the drawn widgets. Several are placed from the Right edge of an earlier one
		/// (title after the system icon, navigator after Contents, Browse after the navigator,
		/// Search after Browse), so that creation order must be kept.
		/// </summary>
		private void AddWidgetsAndControls()
		{
            //Add Bitmap Widget
            string imageFile = Path.Combine(RuntimeInformation.InstallDirectory, "Application16x16.png");
            Bitmap icon;
            // An icon file in the install directory replaces the built-in system-menu icon.
            if (File.Exists(imageFile))
            {
                icon = new Bitmap(imageFile);
            }
            else
            {
                icon = GradientImages.WeltalixSystemMenuIcon;
            }

            bitmapButtonWidgetSystemMenu = new UI.BitmapButtonWidget();
			bitmapButtonWidgetSystemMenu.DisabledBitmap = icon;
			bitmapButtonWidgetSystemMenu.EnabledBitmap = icon;
			bitmapButtonWidgetSystemMenu.PressedBitmap = icon;
			bitmapButtonWidgetSystemMenu.SelectedBitmap = icon;
			bitmapButtonWidgetSystemMenu.Click += new EventHandler(bitmapButtonWidgetSystemMenu_Click);
			bitmapButtonWidgetSystemMenu.Location = new Point(3, 3);
            Widgets.Add(bitmapButtonWidgetSystemMenu);

			textDisplayWidgetTitleBar = new UI.TextDisplayWidget();
			textDisplayWidgetTitleBar.Color = Color.FromArgb(62, 69, 82);
			textDisplayWidgetTitleBar.Font = new Font(Font, FontStyle.Bold);

			textDisplayWidgetTitleBar.Location = new Point(bitmapButtonWidgetSystemMenu.Right + 4, 2);
			textDisplayWidgetTitleBar.Size = new Size(100, 20);
			textDisplayWidgetTitleBar.DisplayText = string.Format("WellaVia R{0}.{1} - {2}", Constants.MAJOR_VERSION_NUMBER, Constants.MINOR_VERSION_NUMBER, RuntimeInformation.ProductName);
			textDisplayWidgetTitleBar.Alignment = StringAlignment.Center;
			textDisplayWidgetTitleBar.Enabled = false;
			Widgets.Add(textDisplayWidgetTitleBar);

			bitmapButtonWidgetMinimize = new UI.BitmapButtonWidget();
			bitmapButtonWidgetMinimize.DisabledBitmap = GradientImages.WindowMinimizeEnabled;
			bitmapButtonWidgetMinimize.EnabledBitmap = GradientImages.WindowMinimizeEnabled;
			bitmapButtonWidgetMinimize.PressedBitmap = GradientImages.WindowMinimizePressed;
			bitmapButtonWidgetMinimize.SelectedBitmap = GradientImages.WindowMinimizeSelected;
			bitmapButtonWidgetMinimize.Click += new EventHandler(bitmapButtonWidgetMinimize_Click);
			// Negative anchor points; OnLayout does not move these buttons. OnLayout does rely on
			// Minimize lying to the right of the system icon when it sizes the title text.
			bitmapButtonWidgetMinimize.AnchorPoint = new Point(-59, 3);
			Widgets.Add(bitmapButtonWidgetMinimize);

			bitmapButtonWidgetMaximize = new UI.BitmapButtonWidget();
			bitmapButtonWidgetMaximize.DisabledBitmap = GradientImages.WindowMaximizeEnabled;
			bitmapButtonWidgetMaximize.EnabledBitmap = GradientImages.WindowMaximizeEnabled;
			bitmapButtonWidgetMaximize.PressedBitmap = GradientImages.WindowMaximizePressed;
			bitmapButtonWidgetMaximize.SelectedBitmap = GradientImages.WindowMaximizeSelected;
			bitmapButtonWidgetMaximize.Click += new EventHandler(bitmapButtonWidgetMaximize_Click);
			bitmapButtonWidgetMaximize.AnchorPoint = new Point(-40, 3);
			Widgets.Add(bitmapButtonWidgetMaximize);

			bitmapButtonWidgetRestore = new UI.BitmapButtonWidget();
			bitmapButtonWidgetRestore.DisabledBitmap = GradientImages.WindowRestoreEnabled;
			bitmapButtonWidgetRestore.EnabledBitmap = GradientImages.WindowRestoreEnabled;
			bitmapButtonWidgetRestore.PressedBitmap = GradientImages.WindowRestorePressed;
			bitmapButtonWidgetRestore.SelectedBitmap = GradientImages.WindowRestoreSelected;
			bitmapButtonWidgetRestore.Click += new EventHandler(bitmapButtonWidgetRestore_Click);
			bitmapButtonWidgetRestore.AnchorPoint = new Point(-40, 3);
			// Restore shares Maximize's anchor and starts hidden. UpdateWindowsControls shows
			// exactly one of the two.
			bitmapButtonWidgetRestore.Visible = false;
			Widgets.Add(bitmapButtonWidgetRestore);

			bitmapButtonWidgetClose = new UI.BitmapButtonWidget();
			bitmapButtonWidgetClose.DisabledBitmap = GradientImages.WindowCloseEnabled;
			bitmapButtonWidgetClose.EnabledBitmap = GradientImages.WindowCloseEnabled;
			bitmapButtonWidgetClose.PressedBitmap = GradientImages.WindowClosePressed;
			bitmapButtonWidgetClose.SelectedBitmap = GradientImages.WindowCloseSelected;
			bitmapButtonWidgetClose.Click += new EventHandler(bitmapButtonWidgetClose_Click);
			bitmapButtonWidgetClose.AnchorPoint = new Point(-21, 3);
			Widgets.Add(bitmapButtonWidgetClose);

			// Contents stuff
			bitmapButtonWidgetWeltalixLogo = new UI.BitmapButtonWidget();
			bitmapButtonWidgetWeltalixLogo.DisabledBitmap = GradientImages.WeltalixLogoSmall;
			bitmapButtonWidgetWeltalixLogo.EnabledBitmap = GradientImages.WeltalixLogoSmall;
			bitmapButtonWidgetWeltalixLogo.LatchedBitmap = GradientImages.WeltalixLogoSmall;
			bitmapButtonWidgetWeltalixLogo.PressedBitmap = GradientImages.WeltalixLogoSmall;
			bitmapButtonWidgetWeltalixLogo.SelectedBitmap = GradientImages.WeltalixLogoSmall;
			bitmapButtonWidgetWeltalixLogo.Click += new EventHandler(bitmapButtonWidgetWeltalixLogo_Click);
			bitmapButtonWidgetWeltalixLogo.Location = new Point(16, 31);
			Widgets.Add(bitmapButtonWidgetWeltalixLogo);

			bitmapButtonWidgetContents = new UI.BitmapButtonWidget();
			bitmapButtonWidgetContents.DisabledBitmap = GradientImages.ContentsDisabled;
			bitmapButtonWidgetContents.EnabledBitmap = GradientImages.ContentsEnabled;
			bitmapButtonWidgetContents.LatchedBitmap = GradientImages.ContentsLatched;
			bitmapButtonWidgetContents.PressedBitmap = GradientImages.ContentsPressed;
			bitmapButtonWidgetContents.SelectedBitmap = GradientImages.ContentsSelected;
			bitmapButtonWidgetContents.Font = new Font(Font, FontStyle.Bold);
			bitmapButtonWidgetContents.DisabledLabelColor = Color.FromArgb(187, 189, 193);
			bitmapButtonWidgetContents.EnabledLabelColor = Color.FromArgb(62,  69, 82);
			bitmapButtonWidgetContents.PressedLabelColor = Color.FromArgb(62, 69, 82);
			bitmapButtonWidgetContents.SelectedLabelColor = Color.FromArgb(62, 69, 82);
			bitmapButtonWidgetContents.LabelAlignment = StringAlignment.Near;
			bitmapButtonWidgetContents.LabelLineAlignment = StringAlignment.Center;
			bitmapButtonWidgetContents.LabelFormatFlags = StringFormatFlags.NoWrap;
			bitmapButtonWidgetContents.LabelRectangle = new Rectangle(5, 3, 62, 18);
			bitmapButtonWidgetContents.Label = "Contents";
			bitmapButtonWidgetContents.Click += new EventHandler(bitmapButtonWidgetContents_Click);
			bitmapButtonWidgetContents.Location = new Point(11, 35);
			Widgets.Add(bitmapButtonWidgetContents);

			// Article navigator stuff
			articleNavigatorWidget = new ArticleNavigatorWidget();
			articleNavigatorWidget.LeftBackgroundBitmap = GradientImages.DisplayFieldLeft;
			articleNavigatorWidget.MiddleBackgroundBitmap = GradientImages.DisplayFieldMiddle;
			articleNavigatorWidget.RightBackgroundBitmap = GradientImages.DisplayFieldRight;
			articleNavigatorWidget.PreviousPageDisabledBitmap = GradientImages.PreviousArticlePageDisabled;
			articleNavigatorWidget.PreviousPageEnabledBitmap = GradientImages.PreviousArticlePageEnabled;
			articleNavigatorWidget.PreviousPagePressedBitmap = GradientImages.PreviousArticlePagePressed;
			articleNavigatorWidget.NextPageDisabledBitmap = GradientImages.NextArticlePageDisabled;
			articleNavigatorWidget.NextPageEnabledBitmap = GradientImages.NextArticlePageEnabled;
			articleNavigatorWidget.NextPagePressedBitmap = GradientImages.NextArticlePagePressed;
			articleNavigatorWidget.Font = new Font(Font, FontStyle.Bold);
			articleNavigatorWidget.BrightTextColor = Color.White;
			articleNavigatorWidget.DimTextColor = Color.FromArgb(190, 190, 190);
			articleNavigatorWidget.MouseClick += new MouseEventHandler(articleNavigatorWidget_MouseClick);
			articleNavigatorWidget.ArticleNavigate += new ArticleNavigateEventHandler(articleNavigatorWidget_ArticleNavigate);
			articleNavigatorWidget.Location = new Point(bitmapButtonWidgetContents.Right, 35);
			// Width 300 is only a starting value; OnLayout sets the real width.
			articleNavigatorWidget.Size = new Size(300, GradientImages.DisplayFieldLeft.Height);
			Widgets.Add(articleNavigatorWidget);

			bitmapButtonWidgetBrowse = new UI.BitmapButtonWidget();
			bitmapButtonWidgetBrowse.DisabledBitmap = GradientImages.BrowseDisabled;
			bitmapButtonWidgetBrowse.EnabledBitmap = GradientImages.BrowseEnabled;
			bitmapButtonWidgetBrowse.LatchedBitmap = GradientImages.BrowseLatched;
			bitmapButtonWidgetBrowse.PressedBitmap = GradientImages.BrowsePressed;
			bitmapButtonWidgetBrowse.SelectedBitmap = GradientImages.BrowseSelected;
			bitmapButtonWidgetBrowse.Font = new Font(Font, FontStyle.Bold);
			bitmapButtonWidgetBrowse.DisabledLabelColor = Color.FromArgb(187, 189, 193);
			bitmapButtonWidgetBrowse.EnabledLabelColor = Color.FromArgb(62, 69, 82);
			bitmapButtonWidgetBrowse.PressedLabelColor = Color.FromArgb(62, 69, 82);
			bitmapButtonWidgetBrowse.SelectedLabelColor = Color.FromArgb(62, 69, 82);
			bitmapButtonWidgetBrowse.LabelAlignment = StringAlignment.Near;
			bitmapButtonWidgetBrowse.LabelLineAlignment = StringAlignment.Center;
			bitmapButtonWidgetBrowse.LabelFormatFlags = StringFormatFlags.NoWrap;
			bitmapButtonWidgetBrowse.LabelRectangle = new Rectangle(5, 3, 48, 18);
			bitmapButtonWidgetBrowse.Label = "Browse";
			bitmapButtonWidgetBrowse.Click += new EventHandler(bitmapButtonWidgetBrowse_Click);
			bitmapButtonWidgetBrowse.Location = new Point(articleNavigatorWidget.Right, 35);
			Widgets.Add(bitmapButtonWidgetBrowse);

			bitmapButtonWidgetSearch = new UI.BitmapButtonWidget();
			bitmapButtonWidgetSearch.DisabledBitmap = GradientImages.SearchDisabled;
			bitmapButtonWidgetSearch.EnabledBitmap = GradientImages.SearchEnabled;
			bitmapButtonWidgetSearch.LatchedBitmap = GradientImages.SearchLatched;
			bitmapButtonWidgetSearch.PressedBitmap = GradientImages.SearchPressed;
			bitmapButtonWidgetSearch.SelectedBitmap = GradientImages.SearchSelected;
			bitmapButtonWidgetSearch.Font = new Font(Font, FontStyle.Bold);
			bitmapButtonWidgetSearch.DisabledLabelColor = Color.FromArgb(187, 189, 193);
			bitmapButtonWidgetSearch.EnabledLabelColor = Color.FromArgb(62, 69, 82);
			bitmapButtonWidgetSearch.PressedLabelColor = Color.FromArgb(62, 69, 82);
			bitmapButtonWidgetSearch.SelectedLabelColor = Color.FromArgb(62, 69, 82);
			bitmapButtonWidgetSearch.LabelAlignment = StringAlignment.Near;
			bitmapButtonWidgetSearch.LabelLineAlignment = StringAlignment.Center;
			bitmapButtonWidgetSearch.LabelFormatFlags = StringFormatFlags.NoWrap;
			bitmapButtonWidgetSearch.LabelRectangle = new Rectangle(5, 3, 48, 18);
			bitmapButtonWidgetSearch.Label = "Search";
			bitmapButtonWidgetSearch.Click += new EventHandler(bitmapButtonWidgetSearch_Click);
			bitmapButtonWidgetSearch.Location = new Point(bitmapButtonWidgetBrowse.Right, 35);
			Widgets.Add(bitmapButtonWidgetSearch);

            //Help Button and Widget: Press on the Help button and roll over it.
			bitmapButtonWidgetHelp = new UI.BitmapButtonWidget();
			bitmapButtonWidgetHelp.DisabledBitmap = GradientImages.HelpDisabled;
			bitmapButtonWidgetHelp.EnabledBitmap = GradientImages.HelpEnabled;
			bitmapButtonWidgetHelp.LatchedBitmap = GradientImages.HelpLatched;
			bitmapButtonWidgetHelp.PressedBitmap = GradientImages.HelpPressed;
			bitmapButtonWidgetHelp.SelectedBitmap = GradientImages.HelpSelected;
			bitmapButtonWidgetHelp.Click += new EventHandler(bitmapButtonWidgetHelp_Click);
			bitmapButtonWidgetHelp.AnchorPoint = new Point(-102, 35);
            Widgets.Add(bitmapButtonWidgetHelp);

            //Eject Button Widget
			bitmapButtonWidgetEject = new UI.BitmapButtonWidget();
			bitmapButtonWidgetEject.DisabledBitmap = GradientImages.EjectDisabled;
			bitmapButtonWidgetEject.EnabledBitmap = GradientImages.EjectEnabled;
			bitmapButtonWidgetEject.LatchedBitmap = GradientImages.EjectLatched;
			bitmapButtonWidgetEject.PressedBitmap = GradientImages.EjectPressed;
			bitmapButtonWidgetEject.SelectedBitmap = GradientImages.EjectSelected;
			bitmapButtonWidgetEject.Click += new EventHandler(bitmapButtonWidgetEject_Click);
			bitmapButtonWidgetEject.AnchorPoint = new Point(-61, 35);
			Widgets.Add(bitmapButtonWidgetEject);

            //Print Button Widget
			bitmapButtonWidgetPrint = new UI.BitmapButtonWidget();
			bitmapButtonWidgetPrint.DisabledBitmap = GradientImages.PrintDisabled;
			bitmapButtonWidgetPrint.EnabledBitmap = GradientImages.PrintEnabled;
			bitmapButtonWidgetPrint.LatchedBitmap = GradientImages.PrintLatched;
			bitmapButtonWidgetPrint.PressedBitmap = GradientImages.PrintPressed;
			bitmapButtonWidgetPrint.SelectedBitmap = GradientImages.PrintSelected;
			bitmapButtonWidgetPrint.Click += new EventHandler(bitmapButtonWidgetPrint_Click);
			bitmapButtonWidgetPrint.AnchorPoint = new Point(23, -31);
            Widgets.Add(bitmapButtonWidgetPrint);

            //Navigation Button Widgets: (First Page)
            bitmapButtonWidgetFirstPage = new UI.BitmapButtonWidget();
			bitmapButtonWidgetFirstPage.DisabledBitmap = GradientImages.FirstPageDisabled;
			bitmapButtonWidgetFirstPage.EnabledBitmap = GradientImages.FirstPageEnabled;
			bitmapButtonWidgetFirstPage.LatchedBitmap = GradientImages.FirstPageLatched;
			bitmapButtonWidgetFirstPage.PressedBitmap = GradientImages.FirstPagePressed;
			bitmapButtonWidgetFirstPage.SelectedBitmap = GradientImages.FirstPageSelected;
			bitmapButtonWidgetFirstPage.Click += new EventHandler(bitmapButtonWidgetFirstPage_Click);
            Widgets.Add(bitmapButtonWidgetFirstPage);

            //(Prev Page)
            bitmapButtonWidgetPreviousPage = new UI.BitmapButtonWidget();
			bitmapButtonWidgetPreviousPage.DisabledBitmap = GradientImages.PreviousPageDisabled;
			bitmapButtonWidgetPreviousPage.EnabledBitmap = GradientImages.PreviousPageEnabled;
			bitmapButtonWidgetPreviousPage.LatchedBitmap = GradientImages.PreviousPageLatched;
			bitmapButtonWidgetPreviousPage.PressedBitmap = GradientImages.PreviousPagePressed;
			bitmapButtonWidgetPreviousPage.SelectedBitmap = GradientImages.PreviousPageSelected;
			bitmapButtonWidgetPreviousPage.Click += new EventHandler(bitmapButtonWidgetPreviousPage_Click);
            Widgets.Add(bitmapButtonWidgetPreviousPage);

            displayFieldWidgetPageNumber = new UI.DisplayFieldWidget();
			displayFieldWidgetPageNumber.LeftBitmap = GradientImages.DisplayFieldLeft;
			displayFieldWidgetPageNumber.MiddleBitmap = GradientImages.DisplayFieldMiddle;
			displayFieldWidgetPageNumber.RightBitmap = GradientImages.DisplayFieldRight;
			displayFieldWidgetPageNumber.Text = null;
			displayFieldWidgetPageNumber.Font = new Font(Font, FontStyle.Bold);
			displayFieldWidgetPageNumber.TextColor = Color.White;
			displayFieldWidgetPageNumber.Size = new Size(150, GradientImages.DisplayFieldLeft.Height);
            Widgets.Add(displayFieldWidgetPageNumber);

            //(Next Page)
            bitmapButtonWidgetNextPage = new UI.BitmapButtonWidget();
			bitmapButtonWidgetNextPage.DisabledBitmap = GradientImages.NextPageDisabled;
			bitmapButtonWidgetNextPage.EnabledBitmap = GradientImages.NextPageEnabled;
			bitmapButtonWidgetNextPage.LatchedBitmap = GradientImages.NextPageLatched;
			bitmapButtonWidgetNextPage.PressedBitmap = GradientImages.NextPagePressed;
			bitmapButtonWidgetNextPage.SelectedBitmap = GradientImages.NextPageSelected;
			bitmapButtonWidgetNextPage.Click += new EventHandler(bitmapButtonWidgetNextPage_Click);
            Widgets.Add(bitmapButtonWidgetNextPage);

            //(Last Page)
            bitmapButtonWidgetLastPage = new UI.BitmapButtonWidget();
			bitmapButtonWidgetLastPage.DisabledBitmap = GradientImages.LastPageDisabled;
			bitmapButtonWidgetLastPage.EnabledBitmap = GradientImages.LastPageEnabled;
			bitmapButtonWidgetLastPage.LatchedBitmap = GradientImages.LastPageLatched;
			bitmapButtonWidgetLastPage.PressedBitmap = GradientImages.LastPagePressed;
			bitmapButtonWidgetLastPage.SelectedBitmap = GradientImages.LastPageSelected;
			bitmapButtonWidgetLastPage.Click += new EventHandler(bitmapButtonWidgetLastPage_Click);
            Widgets.Add(bitmapButtonWidgetLastPage);

            //Orientation Widgets
            bitmapButtonWidgetRotateCounter = new UI.BitmapButtonWidget();
			bitmapButtonWidgetRotateCounter.DisabledBitmap = GradientImages.RotateCounterEnabled;
			bitmapButtonWidgetRotateCounter.EnabledBitmap = GradientImages.RotateCounterEnabled;
			bitmapButtonWidgetRotateCounter.LatchedBitmap = GradientImages.RotateCounterLatched;
			bitmapButtonWidgetRotateCounter.PressedBitmap = GradientImages.RotateCounterPressed;
			bitmapButtonWidgetRotateCounter.SelectedBitmap = GradientImages.RotateCounterSelected;
			bitmapButtonWidgetRotateCounter.Click += new EventHandler(bitmapButtonWidgetRotateCounter_Click);
			// Anchored one bitmap width further left than the clockwise button at -264, so the two
			// buttons sit side by side.
			bitmapButtonWidgetRotateCounter.AnchorPoint = new Point(-264 + -GradientImages.RotateCounterEnabled.Width, -31);
			Widgets.Add(bitmapButtonWidgetRotateCounter);

			bitmapButtonWidgetRotateClock = new UI.BitmapButtonWidget();
			bitmapButtonWidgetRotateClock.DisabledBitmap = GradientImages.RotateClockEnabled;
			bitmapButtonWidgetRotateClock.EnabledBitmap = GradientImages.RotateClockEnabled;
			bitmapButtonWidgetRotateClock.LatchedBitmap = GradientImages.RotateClockLatched;
			bitmapButtonWidgetRotateClock.PressedBitmap = GradientImages.RotateClockPressed;
			bitmapButtonWidgetRotateClock.SelectedBitmap = GradientImages.RotateClockSelected;
			bitmapButtonWidgetRotateClock.Click += new EventHandler(bitmapButtonWidgetRotateClock_Click);
			bitmapButtonWidgetRotateClock.AnchorPoint = new Point(-264, -31);
			Widgets.Add(bitmapButtonWidgetRotateClock);
			
			bitmapButtonWidgetFlipMode = new UI.BitmapButtonWidget();
			bitmapButtonWidgetFlipMode.DisabledBitmap = GradientImages.FlipModeDisabled;
			bitmapButtonWidgetFlipMode.EnabledBitmap = GradientImages.FlipModeEnabled;
			bitmapButtonWidgetFlipMode.LatchedBitmap = GradientImages.FlipModeLatched;
			bitmapButtonWidgetFlipMode.PressedBitmap = GradientImages.FlipModePressed;
			bitmapButtonWidgetFlipMode.SelectedBitmap = GradientImages.FlipModeSelected;
			bitmapButtonWidgetFlipMode.Click += new EventHandler(bitmapButtonWidgetFlipMode_Click);
			bitmapButtonWidgetFlipMode.AnchorPoint = new Point(-222, -31);
			Widgets.Add(bitmapButtonWidgetFlipMode);

			bitmapButtonWidgetFitWidthMode = new UI.BitmapButtonWidget();
			bitmapButtonWidgetFitWidthMode.DisabledBitmap = GradientImages.FitWidthDisabled;
			bitmapButtonWidgetFitWidthMode.EnabledBitmap = GradientImages.FitWidthEnabled;
			bitmapButtonWidgetFitWidthMode.LatchedBitmap = GradientImages.FitWidthLatched;
			bitmapButtonWidgetFitWidthMode.PressedBitmap = GradientImages.FitWidthPressed;
			bitmapButtonWidgetFitWidthMode.SelectedBitmap = GradientImages.FitWidthSelected;
			bitmapButtonWidgetFitWidthMode.Click += new EventHandler(bitmapButtonWidgetFitWidthMode_Click);
			bitmapButtonWidgetFitWidthMode.AnchorPoint = new Point(-189, -31);
			Widgets.Add(bitmapButtonWidgetFitWidthMode);

			bitmapButtonWidgetFitHeightMode = new UI.BitmapButtonWidget();
			bitmapButtonWidgetFitHeightMode.DisabledBitmap = GradientImages.FitHeightDisabled;
			bitmapButtonWidgetFitHeightMode.EnabledBitmap = GradientImages.FitHeightEnabled;
			bitmapButtonWidgetFitHeightMode.LatchedBitmap = GradientImages.FitHeightLatched;
			bitmapButtonWidgetFitHeightMode.PressedBitmap = GradientImages.FitHeightPressed;
			bitmapButtonWidgetFitHeightMode.SelectedBitmap = GradientImages.FitHeightSelected;
			bitmapButtonWidgetFitHeightMode.Click += new EventHandler(bitmapButtonWidgetFitHeightMode_Click);
			bitmapButtonWidgetFitHeightMode.AnchorPoint = new Point(-157, -31);
			Widgets.Add(bitmapButtonWidgetFitHeightMode);

			bitmapButtonWidgetZoom = new UI.BitmapButtonWidget();
			bitmapButtonWidgetZoom.DisabledBitmap = GradientImages.ZoomDisabled;
			bitmapButtonWidgetZoom.EnabledBitmap = GradientImages.ZoomEnabled;
			bitmapButtonWidgetZoom.LatchedBitmap = GradientImages.ZoomLatched;
			bitmapButtonWidgetZoom.PressedBitmap = GradientImages.ZoomPressed;
			bitmapButtonWidgetZoom.SelectedBitmap = GradientImages.ZoomSelected;
			bitmapButtonWidgetZoom.Font = new Font(Font, FontStyle.Bold);
			bitmapButtonWidgetZoom.DisabledLabelColor = Color.FromArgb(187, 189, 193);
			bitmapButtonWidgetZoom.EnabledLabelColor = Color.FromArgb(62, 69, 82);
			bitmapButtonWidgetZoom.PressedLabelColor = Color.FromArgb(62, 69, 82);
			bitmapButtonWidgetZoom.SelectedLabelColor = Color.FromArgb(62, 69, 82);
			bitmapButtonWidgetZoom.LabelAlignment = StringAlignment.Near;
			bitmapButtonWidgetZoom.LabelLineAlignment = StringAlignment.Center;
			bitmapButtonWidgetZoom.LabelFormatFlags = StringFormatFlags.NoWrap;
			bitmapButtonWidgetZoom.LabelRectangle = new Rectangle(5, 3, 70, 18);
			// Starting label only; UpdateScaleUI replaces it with the viewer's current scale
			// during InitializeObject.
			bitmapButtonWidgetZoom.Label = "Fit Height";
			bitmapButtonWidgetZoom.Click += new EventHandler(bitmapButtonWidgetZoom_Click);
			// The offset subtracts the button's own bitmap width, so its right edge sits 23 pixels
			// in from the anchor edge.
			bitmapButtonWidgetZoom.AnchorPoint = new Point(-23 + -bitmapButtonWidgetZoom.EnabledBitmap.Width, -31);
			Widgets.Add(bitmapButtonWidgetZoom);
		}

		private void UpdateTitleBar()
		{
			// Builds the base title from the version numbers and product name. The open issue's
			// title is appended, with its CR-LF line breaks turned into " - ".
			string title = string.Format("WellaVia R{0}.{1} - {2}", Constants.MAJOR_VERSION_NUMBER, Constants.MINOR_VERSION_NUMBER, RuntimeInformation.ProductName);
			IssueDescriptor issueDescriptor = issueViewerControl.OpenIssueDescriptor;
			if (issueDescriptor == null)
				textDisplayWidgetTitleBar.DisplayText = title;
			else
				textDisplayWidgetTitleBar.DisplayText = string.Format("{0} - {1}", title, issueDescriptor.Title.Replace("\r\n", " - "));
		}

		/// <summary>
		/// A request for the current mode does nothing. Contents, Browse and Search latch their own
		/// button, set the shared control's view, and show it; Retracted slides it away.
		/// </summary>
		private void SetShelfMode(ShelfMode value)
		{
			if (shelfMode == value)
				return;
			shelfMode = value;
			switch (shelfMode)
			{
				case ShelfMode.Retracted:
					CloseShelfControl();

					bitmapButtonWidgetContents.Latched = false;
					bitmapButtonWidgetBrowse.Latched = false;
					bitmapButtonWidgetSearch.Latched = false;
					break;

				case ShelfMode.Contents:
					bitmapButtonWidgetBrowse.Latched = false;
					bitmapButtonWidgetSearch.Latched = false;
					bitmapButtonWidgetContents.Latched = true;

					browseSearchShelfControl.BrowseShelfMode = BrowseShelfMode.TableOfContents;
					// OpenShelfControl returns at once if this control is already shown, so moving
					// between Contents, Browse and Search only changes BrowseShelfMode, with no
					// slide.
					OpenShelfControl(browseSearchShelfControl);
					break;

				case ShelfMode.Browse:
					bitmapButtonWidgetContents.Latched = false;
					bitmapButtonWidgetSearch.Latched = false;
					bitmapButtonWidgetBrowse.Latched = true;

					browseSearchShelfControl.BrowseShelfMode = BrowseShelfMode.BrowseByCategory;
					OpenShelfControl(browseSearchShelfControl);
					break;

				case ShelfMode.Search:
					bitmapButtonWidgetContents.Latched = false;
					bitmapButtonWidgetBrowse.Latched = false;
					bitmapButtonWidgetSearch.Latched = true;

					browseSearchShelfControl.BrowseShelfMode = BrowseShelfMode.BasicSearch;
					OpenShelfControl(browseSearchShelfControl);
					break;
			}
		}

		/// <summary>
		/// Maximize and Restore share a position, so exactly one is visible, chosen by WindowState.
		/// </summary>
		private void UpdateWindowsControls()
		{
			if (WindowState == FormWindowState.Maximized)
			{
				bitmapButtonWidgetMaximize.Visible = false;
				bitmapButtonWidgetRestore.Visible = true;
				bitmapButtonWidgetRestore.Invalidate();
			}
			else
			{
				bitmapButtonWidgetRestore.Visible = false;
				bitmapButtonWidgetMaximize.Visible = true;
				bitmapButtonWidgetMaximize.Invalidate();
			}
		}

        /// <summary>
        ///     Method: Update View Mode UI
        ///     
        /// </summary>
		private void UpdateViewerModeUI()
		{
            ///Changes the latch setting
			bitmapButtonWidgetFlipMode.Latched = false;
			bitmapButtonWidgetFitWidthMode.Latched = false;
			bitmapButtonWidgetFitHeightMode.Latched = false;

			// Booklet latches the flip button. Single page latches Fit Width or Fit Height only
			// when the scale matches; any other scale leaves all three unlatched.
			switch (issueViewerControl.IssueViewerMode)
			{
				case IssueViewerMode.Booklet:
					bitmapButtonWidgetFlipMode.Latched = true;
					break;

				case IssueViewerMode.SinglePage:
					if (issueViewerControl.IssueViewerScale == IssueViewerScale.ScaleFitWidth)
					{
						bitmapButtonWidgetFitWidthMode.Latched = true;
					}
					else if (issueViewerControl.IssueViewerScale == IssueViewerScale.ScaleFitHeight)
					{
						bitmapButtonWidgetFitHeightMode.Latched = true;
					}
					break;
			}

			UpdateRotateUI();
		}

        /// <summary>
        ///     Method: UpdateRotateUI
        ///     Updates the latch orientation
        /// </summary>
		private void UpdateRotateUI()
		{
            ///It is in booklet mode (Cannot Rotate) = false.
			if (issueViewerControl.IssueViewerMode == IssueViewerMode.Booklet)
			{
				// Rotation is not shown as active in Booklet mode, so both rotate buttons are
				// unlatched whatever rotation the viewer holds.
				bitmapButtonWidgetRotateCounter.Latched = false;
				bitmapButtonWidgetRotateClock.Latched = false;
				return;
			}

            ///Logic for orientation of the viewer
			switch (issueViewerControl.IssueViewerRotation)
			{
				// At 0 degrees neither button is latched; at 270 only the counter-clockwise one
				// is; at 90 only the clockwise one is.
				case IssueViewerRotation.Rotation0:
					bitmapButtonWidgetRotateCounter.Latched = false;
					bitmapButtonWidgetRotateClock.Latched = false;
					break;

				case IssueViewerRotation.Rotation270:
					bitmapButtonWidgetRotateClock.Latched = false;
					bitmapButtonWidgetRotateCounter.Latched = true;
					break;

				case IssueViewerRotation.Rotation90:
					bitmapButtonWidgetRotateCounter.Latched = false;
					bitmapButtonWidgetRotateClock.Latched = true;
					break;
			}
		}

        /// <summary>
        ///     Method: UpdateScaleUI
        /// 
        /// </summary>
		private void UpdateScaleUI()
		{
            //Sets all the latch settings to false
			toolStripMenuItemZoom75.Checked = false;
			// All nine items are unchecked first, so at most one stays checked after the switch; a
			// scale not listed leaves none checked and keeps the old label.
			toolStripMenuItemZoom100.Checked = false;
			toolStripMenuItemZoom150.Checked = false;
			toolStripMenuItemZoom200.Checked = false;
			toolStripMenuItemZoom250.Checked = false;
			toolStripMenuItemZoom300.Checked = false;
			toolStripMenuItemZoomFitWidth.Checked = false;
			toolStripMenuItemZoomFitHeight.Checked = false;
			toolStripMenuItemZoomFitFrame.Checked = false;

            //Sets styles based on the user selecte and sets the latch to true.
			switch (issueViewerControl.IssueViewerScale)
			{
				case IssueViewerScale.Scale75:
					bitmapButtonWidgetZoom.Label = "75%";
					toolStripMenuItemZoom75.Checked = true;
					break;

				case IssueViewerScale.Scale100:
					bitmapButtonWidgetZoom.Label = "100%";
					toolStripMenuItemZoom100.Checked = true;
					break;

				case IssueViewerScale.Scale150:
					bitmapButtonWidgetZoom.Label = "150%";
					toolStripMenuItemZoom150.Checked = true;
					break;

				case IssueViewerScale.Scale200:
					bitmapButtonWidgetZoom.Label = "200%";
					toolStripMenuItemZoom200.Checked = true;
					break;

				case IssueViewerScale.Scale250:
					bitmapButtonWidgetZoom.Label = "250%";
					toolStripMenuItemZoom250.Checked = true;
					break;

				case IssueViewerScale.Scale300:
					bitmapButtonWidgetZoom.Label = "300%";
					toolStripMenuItemZoom300.Checked = true;
					break;

				case IssueViewerScale.ScaleFitWidth:
					bitmapButtonWidgetZoom.Label = "Fit Width";
					toolStripMenuItemZoomFitWidth.Checked = true;
					break;

				case IssueViewerScale.ScaleFitHeight:
					bitmapButtonWidgetZoom.Label = "Fit Height";
					toolStripMenuItemZoomFitHeight.Checked = true;
					break;

				case IssueViewerScale.ScaleFitFrame:
					bitmapButtonWidgetZoom.Label = "Fit Frame";
					toolStripMenuItemZoomFitFrame.Checked = true;
					break;
			}
		}

        /// <summary>
        ///     Method: OpenShelfControl
        ///     This method opens the UI shelf control when transitioning between the two modes.
        /// </summary>
        /// <param name="shelfControl"></param>
		private void OpenShelfControl(UI.ShelfControl shelfControl)
		{
			// Showing the control already on screen does nothing.
			if (currentShelfControl == shelfControl)
				return;

            
            //We need to center this form.
			int w = Math.Max(1000, 3 * Width / 4);
			// The shelf is at least 1000 wide or 3/4 of the window, and Height - 110 tall. A
			// 1024x738 window gives 768, raised to 1000, by 628.
			int h = Height - 110;

            //from one shelf control to the next one
			if (currentShelfControl != null)
			{
                //This centers the shelf control across the whole object doing this calculation.
				shelfControl.Bounds = new Rectangle(Utility.CenterMinZero(w, issueViewerControl.Width), 0, w, h);
				// A shelf is already down, so the new one is placed fully shown and the old one is
				// hidden, with no slide.
				shelfControl.Visible = true;
				shelfControl.BringToFront();
				currentShelfControl.Visible = false;
				currentShelfControl = shelfControl;
                
                //Gives the IssueViewerControl a new Shelf Control to work with
				this.issueViewerControl.ShelfControl = currentShelfControl;
            }
            //Not already a shelf control.
			else
			{
                //This centers the shelf control across the whole object doing this calculation.
                shelfControl.Bounds = new Rectangle(Utility.CenterMinZero(w, issueViewerControl.Width), -h, w, h);
                // First shelf: it starts fully above the viewer at y = -h and then slides down.
                shelfControl.Visible = true;
                shelfControl.BringToFront();
                
                // Moves down in steps of h/5 and clamps at 0. With h 628 the step is 125: -503,
                // -378, -253, -128, -3, then 0, six moves in all.
                int delta = h / 5;
                do
                {
                    shelfControl.Top = Math.Min(shelfControl.Top + delta, 0);
                    // Invalidating and updating each step paints every position at once, because
                    // the loop holds the UI thread until the slide ends.
                    issueViewerControl.Invalidate(shelfControl.Bounds, true);
                    issueViewerControl.Update();
                }
                while (shelfControl.Top < 0);

                // The viewer is given the shelf only after the slide ends.
                currentShelfControl = shelfControl;
                issueViewerControl.ShelfControl = shelfControl;
			}
		}

		/// <summary>
		/// The viewer is detached first. The shelf then slides up in steps of Height/15 until it
		/// sits fully above the viewer at -Height; a 628-high shelf moves 41 pixels at a time, 16
		/// steps. It is then hidden and all three shelf buttons are unlatched.
		/// </summary>
		public void CloseShelfControl()
		{
			if (currentShelfControl == null)
				return;
			this.issueViewerControl.ShelfControl = null;

			int h = -currentShelfControl.Height;
			int delta = currentShelfControl.Height / 15;
			do
			{
                // The old area is invalidated before each move, so the strip the shelf leaves is
                // repainted.
                issueViewerControl.Invalidate(currentShelfControl.Bounds, false);
                currentShelfControl.Top = Math.Max(currentShelfControl.Top - delta, h);
				issueViewerControl.Update();
			}
			while (currentShelfControl.Top > h);

			currentShelfControl.Visible = false;
			currentShelfControl = null;

			bitmapButtonWidgetBrowse.Latched = false;
			bitmapButtonWidgetSearch.Latched = false;
			bitmapButtonWidgetContents.Latched = false;
		}

        /// <summary>
        ///     This method rounds the edges of the interface object.
        /// </summary>
		private void RoundFormEdges()
		{
			// Starts from the whole client area and cuts a stepped notch from each top corner, so
			// the top corners look rounded; the bottom corners stay square.
			Region rgn = new Region(ClientRectangle);
			
            //remove the corners (6 x 6 pixels)
			rgn.Exclude(new Rectangle(0,0,6,1));
			// Each top corner loses 6 pixels on row 0, 4 on row 1, 3 on row 2, 2 on row 3 and 1 on
			// rows 4 and 5; the right corner is mirrored from Width.
			rgn.Exclude(new Rectangle(0,1,4,1));
			rgn.Exclude(new Rectangle(0,2,3,1));
			rgn.Exclude(new Rectangle(0,3,2,1));
			rgn.Exclude(new Rectangle(0,4,1,2));

			rgn.Exclude(new Rectangle(Width - 6, 0,6,1));
			rgn.Exclude(new Rectangle(Width - 4, 1,4,1));
			rgn.Exclude(new Rectangle(Width - 3, 2,3,1));
			rgn.Exclude(new Rectangle(Width - 2, 3,2,1));
			rgn.Exclude(new Rectangle(Width - 1, 4,1,2));

			Region = rgn;
		}

        #region Platform Invoke Function Calls

        /// <summary>
        ///     Method: Eject
        ///     Used operate the platform invoke method to eject a drive.
        /// </summary>
        /// <param name="drive"></param>
        public void Eject(string drive)
        {
            // Also called by the shelf control through IEjector. A request made while an eject is
            // still running is dropped.
            if (backgroundWorkerEject.IsBusy)
            {
                return;
            }
            backgroundWorkerEject.RunWorkerAsync(drive);
        }

        /// <summary>
        ///     Method: backgroundWorkerEject_DoWork
        ///     Entrance point to eject using the DeviceIOControl and CreateFile hooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerEject_DoWork(object sender, DoWorkEventArgs e)
        {
            // The drive name comes in as the worker argument. Only its first character is kept, so
            // "E:\" becomes "E" and then the device path "\\.\E:".
            string drive = e.Argument as string;
            if (drive == null)
            {
                return;
            }

            try
            {
                if (drive == null || drive.Length == 0)
                {
                    return;
                }

                if (drive.Length > 1)
                {
                    drive = drive.Substring(0, 1);
                }

                //from windows implementation
                //normally the argument for DeviceIoControl is obtain from CreateFile API
                IntPtr handle = CreateFile(@"\\.\" + drive + ":",
                    GENERIC_READ, FILE_SHARE_READ | FILE_SHARE_WRITE, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);

                // CreateFile signals failure with -1, which fails this test, so nothing is sent in
                // that case.
                if (handle.ToInt32() > 0)
                {
                    uint lpBytesReturned = 0;
                    // Sends the eject request with no input or output buffers, then closes the
                    // handle. The call's result is not passed back to the UI.
                    DeviceIoControl(handle, IOCTL_STORAGE_EJECT_MEDIA, IntPtr.Zero, 0, IntPtr.Zero, 0, ref lpBytesReturned, IntPtr.Zero);
                    CloseHandle(handle);
                }
                return;
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        ///     Method: WndProc
        ///     Suppresses AutoPlay and reports disc insertion and removal to the disc manager.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            //Disable AutoPlay
            if (m.Msg == queryCancelAutoPlay)
            {
                // Returning 1 to QueryCancelAutoPlay tells the shell to cancel AutoPlay; the
                // message is not passed on to base handling.
                m.Result = new IntPtr(1);
                return;
            }
            else
            {
                //Register/deregister devices
                switch (m.Msg)
                {
                    // Only arrival (0x8000) and removal (0x8004) device-change notifications are
                    // decoded. Other messages, including these after decoding, fall through to
                    // base.WndProc.
                    case 0x219: //WM_DEVICECHANGE 
                        switch (m.WParam.ToInt32())
                        {
                            //DBT_DEVICEARRIVAL = 0x8000 A device or piece of media has been inserted and becomes available.
                            case 0x8000:
                                try
                                {
                                    // Offset 4 of the broadcast header holds the device type, and
                                    // type 2 is a logical volume; only then is the full volume
                                    // structure read.
                                    int deviceType = System.Runtime.InteropServices.Marshal.ReadInt32(m.LParam, 4);
                                    if (deviceType == 2) //logical volume
                                    {
                                        DEV_BROADCAST_VOLUME dbv = (DEV_BROADCAST_VOLUME)System.Runtime.InteropServices.Marshal.PtrToStructure(m.LParam, typeof(DEV_BROADCAST_VOLUME));
                                        if (dbv.dbcv_flags == 1)
                                        {
                                            int mask = 0x1;
                                            // Each set bit in the unit mask names a drive, bit i
                                            // being letter 'A' + i, and every set bit is reported.
                                            // A mask of 0x10 sets bit 4 and reports "E:\".
                                            for (int i = 0; i < 26; ++i)
                                            {
                                                if ((mask << i & dbv.dbcv_unitmask) != 0)
                                                {
                                                    char c = (char)('A' + i);
                                                    string s = String.Format("{0}:\\", c);
                                                    RuntimeInformation.DVDManagerComponent.DiscInserted(s);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    //just catch here.
                                    ;
                                }
                                break;

                            //DBT_DEVICEREMOVECOMPLETE = 0x8004 A device or piece of media has been removed
                            case 0x8004:
                                // Removal is decoded the same way but reported with DiscRemoved,
                                // and without a surrounding try/catch.
                                int deviceType2 = System.Runtime.InteropServices.Marshal.ReadInt32(m.LParam, 4);
                                if (deviceType2 == 2) //logical volume
                                {
                                    DEV_BROADCAST_VOLUME dbv = (DEV_BROADCAST_VOLUME)System.Runtime.InteropServices.Marshal.PtrToStructure(m.LParam, typeof(DEV_BROADCAST_VOLUME));
                                    if (dbv.dbcv_flags == 1)
                                    {
                                        int mask = 0x1;
                                        for (int i = 0; i < 26; ++i)
                                        {
                                            if ((mask << i & dbv.dbcv_unitmask) != 0)
                                            {
                                                char c = (char)('A' + i);
                                                string s = String.Format("{0}:\\", c);
                                                RuntimeInformation.DVDManagerComponent.DiscRemoved(s);
                                            }
                                        }
                                    }
                                }

                                break;
                        }
                        break;
                }
            }

            //Call base object
            base.WndProc(ref m);
        }

        #endregion

		/// <summary>
		/// Disposing the components container releases the timers and context menus created with it
		/// in InitializeComponent.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Creates the menus, timers, workers, shelf control and viewer, and wires their events to
		/// this form's handlers. The viewer events here drive the page, mode, rotation and scale
		/// updates; KeyPreview lets OnKeyDown see keys first, and MinimumSize keeps the window at
		/// least 1024x738.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.contextMenuStripZoom = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemZoom75 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoom100 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoom150 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoom200 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoom250 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoom300 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemZoomFitWidth = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoomFitHeight = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemZoomFitFrame = new System.Windows.Forms.ToolStripMenuItem();
            this.backgroundWorkerCheckForUpdates = new System.ComponentModel.BackgroundWorker();
            this.timerCheckForUpdates = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStripSystem = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemMinimize = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemMaximize = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutWellaViaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripEject = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ejectDrive1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ejectDrive2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ejectDrive3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ejectDrive4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerLoadDefaultIssue = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorkerEject = new System.ComponentModel.BackgroundWorker();
            this.timerDecoupledOpenArticle = new System.Windows.Forms.Timer(this.components);
            this.browseSearchShelfControl = new BrowseSearchShelfControl();
            this.issueViewerControl = new IssueViewerControl();
            this.contextMenuStripZoom.SuspendLayout();
            this.contextMenuStripSystem.SuspendLayout();
            this.contextMenuStripEject.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripZoom
            // 
            this.contextMenuStripZoom.DropShadowEnabled = false;
            this.contextMenuStripZoom.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.contextMenuStripZoom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemZoom75,
            this.toolStripMenuItemZoom100,
            this.toolStripMenuItemZoom150,
            this.toolStripMenuItemZoom200,
            this.toolStripMenuItemZoom250,
            this.toolStripMenuItemZoom300,
            this.toolStripMenuItem1,
            this.toolStripMenuItemZoomFitWidth,
            this.toolStripMenuItemZoomFitHeight,
            this.toolStripMenuItem2,
            this.toolStripMenuItemZoomFitFrame});
            this.contextMenuStripZoom.Name = "contextMenuStripZoom";
            this.contextMenuStripZoom.Size = new System.Drawing.Size(121, 214);
            this.contextMenuStripZoom.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripZoom_Opening);
            this.contextMenuStripZoom.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuStripZoom_Closing);
            // 
            // toolStripMenuItemZoom75
            // 
            this.toolStripMenuItemZoom75.Name = "toolStripMenuItemZoom75";
            this.toolStripMenuItemZoom75.Size = new System.Drawing.Size(120, 22);
            this.toolStripMenuItemZoom75.Text = "75%";
            this.toolStripMenuItemZoom75.Click += new System.EventHandler(this.toolStripMenuItemZoom75_Click);
            // 
            // toolStripMenuItemZoom100
            // 
            this.toolStripMenuItemZoom100.Name = "toolStripMenuItemZoom100";
            this.toolStripMenuItemZoom100.Size = new System.Drawing.Size(120, 22);
            this.toolStripMenuItemZoom100.Text = "100%";
            this.toolStripMenuItemZoom100.Click += new System.EventHandler(this.toolStripMenuItemZoom100_Click);
            // 
            // toolStripMenuItemZoom150
            // 
            this.toolStripMenuItemZoom150.Name = "toolStripMenuItemZoom150";
            this.toolStripMenuItemZoom150.Size = new System.Drawing.Size(120, 22);
            this.toolStripMenuItemZoom150.Text = "150%";
            this.toolStripMenuItemZoom150.Click += new System.EventHandler(this.toolStripMenuItemZoom150_Click);
            // 
            // toolStripMenuItemZoom200
            // 
            this.toolStripMenuItemZoom200.Name = "toolStripMenuItemZoom200";
            this.toolStripMenuItemZoom200.Size = new System.Drawing.Size(120, 22);
            this.toolStripMenuItemZoom200.Text = "200%";
            this.toolStripMenuItemZoom200.Click += new System.EventHandler(this.toolStripMenuItemZoom200_Click);
            // 
            // toolStripMenuItemZoom250
            // 
            this.toolStripMenuItemZoom250.Name = "toolStripMenuItemZoom250";
            this.toolStripMenuItemZoom250.Size = new System.Drawing.Size(120, 22);
            this.toolStripMenuItemZoom250.Text = "250%";
            this.toolStripMenuItemZoom250.Click += new System.EventHandler(this.toolStripMenuItemZoom250_Click);
            // 
            // toolStripMenuItemZoom300
            // 
            this.toolStripMenuItemZoom300.Name = "toolStripMenuItemZoom300";
            this.toolStripMenuItemZoom300.Size = new System.Drawing.Size(120, 22);
            this.toolStripMenuItemZoom300.Text = "300%";
            this.toolStripMenuItemZoom300.Click += new System.EventHandler(this.toolStripMenuItemZoom300_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(117, 6);
            // 
            // toolStripMenuItemZoomFitWidth
            // 
            this.toolStripMenuItemZoomFitWidth.Name = "toolStripMenuItemZoomFitWidth";
            this.toolStripMenuItemZoomFitWidth.Size = new System.Drawing.Size(120, 22);
            this.toolStripMenuItemZoomFitWidth.Text = "Fit Width";
            this.toolStripMenuItemZoomFitWidth.Click += new System.EventHandler(this.toolStripMenuItemZoomFitWidth_Click);
            // 
            // toolStripMenuItemZoomFitHeight
            // 
            this.toolStripMenuItemZoomFitHeight.Name = "toolStripMenuItemZoomFitHeight";
            this.toolStripMenuItemZoomFitHeight.Size = new System.Drawing.Size(120, 22);
            this.toolStripMenuItemZoomFitHeight.Text = "Fit Height";
            this.toolStripMenuItemZoomFitHeight.Click += new System.EventHandler(this.toolStripMenuItemZoomFitHeight_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(117, 6);
            // 
            // toolStripMenuItemZoomFitFrame
            // 
            this.toolStripMenuItemZoomFitFrame.Name = "toolStripMenuItemZoomFitFrame";
            this.toolStripMenuItemZoomFitFrame.Size = new System.Drawing.Size(120, 22);
            this.toolStripMenuItemZoomFitFrame.Text = "Fit Frame";
            this.toolStripMenuItemZoomFitFrame.Click += new System.EventHandler(this.toolStripMenuItemZoomFitFrame_Click);
            // 
            // backgroundWorkerCheckForUpdates
            // 
            this.backgroundWorkerCheckForUpdates.WorkerSupportsCancellation = true;
            this.backgroundWorkerCheckForUpdates.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerCheckForUpdates_DoWork);
            this.backgroundWorkerCheckForUpdates.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerCheckForUpdates_RunWorkerCompleted);
            // 
            // timerCheckForUpdates
            // 
            this.timerCheckForUpdates.Interval = 1000;
            this.timerCheckForUpdates.Tick += new System.EventHandler(this.timerCheckForUpdates_Tick);
            // 
            // contextMenuStripSystem
            // 
            this.contextMenuStripSystem.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.contextMenuStripSystem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemMinimize,
            this.toolStripMenuItemMaximize,
            this.toolStripMenuItem3,
            this.toolStripMenuItemClose,
            this.toolStripMenuItem4,
            this.aboutWellaViaToolStripMenuItem});
            this.contextMenuStripSystem.Name = "contextMenuStripSystem";
            this.contextMenuStripSystem.Size = new System.Drawing.Size(183, 104);
            // 
            // toolStripMenuItemMinimize
            // 
            this.toolStripMenuItemMinimize.Image = global::WellaVia.Console.Properties.Resources.WindowMinimizeEnabled;
            this.toolStripMenuItemMinimize.Name = "toolStripMenuItemMinimize";
            this.toolStripMenuItemMinimize.Size = new System.Drawing.Size(182, 22);
            this.toolStripMenuItemMinimize.Text = "Minimize";
            this.toolStripMenuItemMinimize.Click += new System.EventHandler(this.toolStripMenuItemMinimize_Click);
            // 
            // toolStripMenuItemMaximize
            // 
            this.toolStripMenuItemMaximize.Image = global::WellaVia.Console.Properties.Resources.WindowMaximizeEnabled;
            this.toolStripMenuItemMaximize.Name = "toolStripMenuItemMaximize";
            this.toolStripMenuItemMaximize.Size = new System.Drawing.Size(182, 22);
            this.toolStripMenuItemMaximize.Text = "Maximize";
            this.toolStripMenuItemMaximize.Click += new System.EventHandler(this.toolStripMenuItemMaximize_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(179, 6);
            // 
            // toolStripMenuItemClose
            // 
            this.toolStripMenuItemClose.Image = global::WellaVia.Console.Properties.Resources.WindowCloseEnabled;
            this.toolStripMenuItemClose.Name = "toolStripMenuItemClose";
            this.toolStripMenuItemClose.Size = new System.Drawing.Size(182, 22);
            this.toolStripMenuItemClose.Text = "Close";
            this.toolStripMenuItemClose.Click += new System.EventHandler(this.toolStripMenuItemClose_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(179, 6);
            // 
            // aboutWellaViaToolStripMenuItem
            // 
            this.aboutWellaViaToolStripMenuItem.Name = "aboutWellaViaToolStripMenuItem";
            this.aboutWellaViaToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.aboutWellaViaToolStripMenuItem.Text = "About WellaVia...";
            this.aboutWellaViaToolStripMenuItem.Click += new System.EventHandler(this.aboutWellaViaToolStripMenuItem_Click);
            // 
            // contextMenuStripEject
            // 
            this.contextMenuStripEject.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.contextMenuStripEject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ejectDrive1ToolStripMenuItem,
            this.ejectDrive2ToolStripMenuItem,
            this.ejectDrive3ToolStripMenuItem,
            this.ejectDrive4ToolStripMenuItem});
            this.contextMenuStripEject.Name = "contextMenuStripEject";
            this.contextMenuStripEject.Size = new System.Drawing.Size(136, 92);
            this.contextMenuStripEject.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripEject_Opening);
            this.contextMenuStripEject.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuStripEject_Closing);
            // 
            // ejectDrive1ToolStripMenuItem
            // 
            this.ejectDrive1ToolStripMenuItem.Image = global::WellaVia.Console.Properties.Resources.CurrentDiskIcon;
            this.ejectDrive1ToolStripMenuItem.Name = "ejectDrive1ToolStripMenuItem";
            this.ejectDrive1ToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.ejectDrive1ToolStripMenuItem.Text = "Eject Drive 1";
            this.ejectDrive1ToolStripMenuItem.Click += new System.EventHandler(this.ejectDrive1ToolStripMenuItem_Click);
            // 
            // ejectDrive2ToolStripMenuItem
            // 
            this.ejectDrive2ToolStripMenuItem.Image = global::WellaVia.Console.Properties.Resources.CurrentDiskIcon;
            this.ejectDrive2ToolStripMenuItem.Name = "ejectDrive2ToolStripMenuItem";
            this.ejectDrive2ToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.ejectDrive2ToolStripMenuItem.Text = "Eject Drive 2";
            this.ejectDrive2ToolStripMenuItem.Click += new System.EventHandler(this.ejectDrive2ToolStripMenuItem_Click);
            // 
            // ejectDrive3ToolStripMenuItem
            // 
            this.ejectDrive3ToolStripMenuItem.Image = global::WellaVia.Console.Properties.Resources.CurrentDiskIcon;
            this.ejectDrive3ToolStripMenuItem.Name = "ejectDrive3ToolStripMenuItem";
            this.ejectDrive3ToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.ejectDrive3ToolStripMenuItem.Text = "Eject Drive 3";
            this.ejectDrive3ToolStripMenuItem.Click += new System.EventHandler(this.ejectDrive3ToolStripMenuItem_Click);
            // 
            // ejectDrive4ToolStripMenuItem
            // 
            this.ejectDrive4ToolStripMenuItem.Image = global::WellaVia.Console.Properties.Resources.CurrentDiskIcon;
            this.ejectDrive4ToolStripMenuItem.Name = "ejectDrive4ToolStripMenuItem";
            this.ejectDrive4ToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.ejectDrive4ToolStripMenuItem.Text = "Eject Drive 4";
            this.ejectDrive4ToolStripMenuItem.Click += new System.EventHandler(this.ejectDrive4ToolStripMenuItem_Click);
            // 
            // backgroundWorkerEject
            // 
            this.backgroundWorkerEject.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerEject_DoWork);
            // 
            // timerDecoupledOpenArticle
            // 
            this.timerDecoupledOpenArticle.Tick += new System.EventHandler(this.timerDecoupledOpenArticle_Tick);
            // 
            // browseSearchShelfControl
            // 
            this.browseSearchShelfControl.AllowResize = false;
            this.browseSearchShelfControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(244)))), ((int)(((byte)(244)))));
            this.browseSearchShelfControl.BrowseShelfMode = WellaVia.Console.BrowseShelfMode.BrowseByCategory;
            this.browseSearchShelfControl.Cursor = System.Windows.Forms.Cursors.Default;
            this.browseSearchShelfControl.DisableMove = true;
            this.browseSearchShelfControl.Ejector = null;
            this.browseSearchShelfControl.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.browseSearchShelfControl.Location = new System.Drawing.Point(354, 205);
            this.browseSearchShelfControl.MasterState = null;
            this.browseSearchShelfControl.Name = "browseSearchShelfControl";
            this.browseSearchShelfControl.OpenIssueDescriptor = null;
            this.browseSearchShelfControl.Size = new System.Drawing.Size(300, 337);
            this.browseSearchShelfControl.TabIndex = 2;
            this.browseSearchShelfControl.Visible = false;
            this.browseSearchShelfControl.OpenArticle += new OpenArticleEventHandler(this.browseSearchShelfControl_OpenArticle);
            this.browseSearchShelfControl.Close += new System.EventHandler(this.browseShelfControl_Close);
            this.browseSearchShelfControl.OpenIssue += new OpenIssueEventHandler(this.browseSearchShelfControl_OpenIssue);
            // 
            // issueViewerControl
            // 
            this.issueViewerControl.AllowResize = false;
            this.issueViewerControl.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.issueViewerControl.DisableMove = true;
            this.issueViewerControl.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.issueViewerControl.IssueViewerMode = WellaVia.Console.IssueViewerMode.Booklet;
            this.issueViewerControl.IssueViewerRotation = WellaVia.Console.IssueViewerRotation.Rotation0;
            this.issueViewerControl.IssueViewerScale = WellaVia.Console.IssueViewerScale.ScaleFitFrame;
            this.issueViewerControl.Location = new System.Drawing.Point(46, 18);
            this.issueViewerControl.MasterState = null;
            this.issueViewerControl.Name = "issueViewerControl";
            this.issueViewerControl.ShelfControl = null;
            this.issueViewerControl.Size = new System.Drawing.Size(271, 131);
            this.issueViewerControl.TabIndex = 5;
            this.issueViewerControl.TopBarEncroachment = 0;
            this.issueViewerControl.IssueViewerModeChanged += new System.EventHandler(this.issueViewerControl_IssueViewerModeChanged);
            this.issueViewerControl.OpenIssueSuccess += new System.EventHandler(this.issueViewerControl_OpenIssueSuccess);
            this.issueViewerControl.IssueViewerScaleChanged += new System.EventHandler(this.issueViewerControl_IssueViewerScaleChanged);
            this.issueViewerControl.IssueViewerScaleFactorChanged += new System.EventHandler(this.issueViewerControl_IssueViewerScaleFactorChanged);
            this.issueViewerControl.CurrentPageIndexChanged += new System.EventHandler(this.issueViewerControl_CurrentPageIndexChanged);
            this.issueViewerControl.IssueViewerRotationChanged += new System.EventHandler(this.issueViewerControl_IssueViewerRotationChanged);
            this.issueViewerControl.IssueClosed += new System.EventHandler(this.issueViewerControl_IssueClosed);
            this.issueViewerControl.OpenIssueFailed += new System.EventHandler(this.issueViewerControl_OpenIssueFailed);
            // 
            // MainForm
            // 
            this.AllowResize = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.LightGray;
            this.ClientSize = new System.Drawing.Size(1024, 738);
            this.Controls.Add(this.browseSearchShelfControl);
            this.Controls.Add(this.issueViewerControl);
            this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(1024, 738);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Form1";
            this.contextMenuStripZoom.ResumeLayout(false);
            this.contextMenuStripSystem.ResumeLayout(false);
            this.contextMenuStripEject.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
