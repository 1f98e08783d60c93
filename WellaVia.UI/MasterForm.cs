using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WellaVia.UI
{
	/// <summary>
	/// A borderless form that hosts widgets. The subclass paints its own frame, title and caption
	/// buttons; the user moves the form by dragging where no widget is (unless DisableMove) and
	/// resizes it by its edges (when AllowResize).
	/// </summary>
	public class MasterForm : Form, IWidgetContainer
	{
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of a MasterForm object.
		/// </summary>
		public MasterForm()
		{
			// Without a border, the form draws its own frame. Moving and resizing are done by the
			// mouse handlers below.
			this.FormBorderStyle = FormBorderStyle.None;
			this.widgetHost = new WidgetHost(this);
		}

		#endregion
		#region Public Properties

		/// <summary>
		/// Gets the widgets hosted by the form.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public WidgetCollection Widgets
		{
			get
			{
				return this.widgetHost.Widgets;
			}
		}
		/// <summary>
		/// Gets or sets whether the user may resize the form by its edges.
		/// </summary>
		public bool AllowResize
		{
			get
			{
				return this.allowResize;
			}
			set
			{
				this.allowResize = value;
			}
		}
		/// <summary>
		/// Gets or sets whether the user is kept from moving the form.
		/// </summary>
		public bool DisableMove
		{
			get
			{
				return this.disableMove;
			}
			set
			{
				this.disableMove = value;
			}
		}
		/// <summary>
		/// Gets or sets the window state. The borderless form maximizes itself to the working area of
		/// its screen and restores its bounds (Mono does not report a window manager's maximized state).
		/// </summary>
		public new FormWindowState WindowState
		{
			get
			{
				// The base state is only ever Normal or Minimized (see the setter), so maximized
				// is tracked by the form's own flag.
				if (base.WindowState == FormWindowState.Minimized)
				{
					return FormWindowState.Minimized;
				}
				return this.maximized ? FormWindowState.Maximized : FormWindowState.Normal;
			}
			set
			{
				// Bounds are saved only on the change into the maximized state, so asking for
				// Maximized again does not overwrite the bounds to restore.
				if (value == FormWindowState.Maximized && !this.maximized)
				{
					this.maximized = true;
					this.restoreBounds = Bounds;
					// Screen.FromRectangle picks the screen holding the largest part of the form.
					Bounds = Screen.FromRectangle(Bounds).WorkingArea;
				}
				else if (value == FormWindowState.Normal && this.maximized)
				{
					this.maximized = false;
					Bounds = this.restoreBounds;
				}
				// Base never gets Maximized, so the platform only ever minimizes or restores this
				// form. Maximizing is purely the bounds set above.
				base.WindowState = (value == FormWindowState.Minimized) ? FormWindowState.Minimized : FormWindowState.Normal;
			}
		}
		/// <summary>
		/// Gets the form itself, on which the widgets are drawn.
		/// </summary>
		public ScrollableControl ContainerControl
		{
			get
			{
				return this;
			}
		}

		#endregion
		#region Public Methods

		/// <summary>
		/// Returns the point unchanged: the form is the container control.
		/// </summary>
		public Point PointToContainerControl(Point point)
		{
			return point;
		}
		/// <summary>
		/// Returns the rectangle unchanged: the form is the container control.
		/// </summary>
		public Rectangle RectangleToContainerControl(Rectangle rectangle)
		{
			return rectangle;
		}

		#endregion
		#region Protected Methods

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			this.widgetHost.Paint(e);
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// During a drag, every move goes to DragTo, and widgets get no MouseMove until the
			// button is released.
			if (this.dragEdges != AnchorStyles.None || this.dragMove)
			{
				// Screen coordinates are used because the form moves under the pointer; client
				// coordinates would shift with each new bounds.
				DragTo(Control.MousePosition);
			}
			else if (!this.widgetHost.MouseMove(e) && this.allowResize)
			{
				// The resize cursor is shown only where no widget handled the move.
				this.Cursor = EdgeCursor(ResizeEdgesAt(e.Location));
			}
			base.OnMouseMove(e);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A drag starts only on a left press that no widget claimed, and only in the Normal
			// state, so a maximized or minimized form is neither moved nor resized.
			if (!this.widgetHost.MouseDown(e) && e.Button == MouseButtons.Left && WindowState == FormWindowState.Normal)
			{
				this.dragEdges = ResizeEdgesAt(e.Location);
				// An edge hit means resize and takes precedence over moving.
				this.dragMove = (this.dragEdges == AnchorStyles.None && !this.disableMove);
				if (this.dragEdges != AnchorStyles.None || this.dragMove)
				{
					this.dragStartPoint = Control.MousePosition;
					this.dragStartBounds = Bounds;
					// Capture keeps mouse moves and the release coming here even when the pointer
					// leaves the form mid-drag.
					this.Capture = true;
					// ResizeBegin and ResizeEnd are raised for moves as well as resizes.
					OnResizeBegin(EventArgs.Empty);
				}
			}
			base.OnMouseDown(e);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (this.dragEdges != AnchorStyles.None || this.dragMove)
			{
				// The release position is applied once more before the drag state is cleared.
				DragTo(Control.MousePosition);
				this.dragEdges = AnchorStyles.None;
				this.dragMove = false;
				this.Capture = false;
				OnResizeEnd(EventArgs.Empty);
			}
			// Widgets get MouseUp whether or not a drag just ended.
			this.widgetHost.MouseUp(e);
			base.OnMouseUp(e);
		}
		protected override void OnMouseClick(MouseEventArgs e)
		{
			this.widgetHost.MouseClick(e);
			base.OnMouseClick(e);
		}
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			this.widgetHost.MouseDoubleClick(e);
			base.OnMouseDoubleClick(e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			this.widgetHost.MouseLeave();
			base.OnMouseLeave(e);
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// Returns no edges unless AllowResize is set and the state is Normal. With RESIZE_BORDER 4
		/// and Width 300, X below 4 is the left edge and X of 296 or more is the right one; a point
		/// in both bands counts as left. The same holds for top and bottom, and corners combine two
		/// edges.
		/// </summary>
		private AnchorStyles ResizeEdgesAt(Point point)
		{
			AnchorStyles edges = AnchorStyles.None;
			if (this.allowResize && WindowState == FormWindowState.Normal)
			{
				if (point.X < RESIZE_BORDER)
				{
					edges |= AnchorStyles.Left;
				}
				else if (point.X >= Width - RESIZE_BORDER)
				{
					edges |= AnchorStyles.Right;
				}
				if (point.Y < RESIZE_BORDER)
				{
					edges |= AnchorStyles.Top;
				}
				else if (point.Y >= Height - RESIZE_BORDER)
				{
					edges |= AnchorStyles.Bottom;
				}
			}
			return edges;
		}

		/// <summary>
		/// Any other combination, including None, gets the default cursor.
		/// </summary>
		private static Cursor EdgeCursor(AnchorStyles edges)
		{
			switch (edges)
			{
				case AnchorStyles.Left:
				case AnchorStyles.Right:
					return Cursors.SizeWE;
				case AnchorStyles.Top:
				case AnchorStyles.Bottom:
					return Cursors.SizeNS;
				case AnchorStyles.Top | AnchorStyles.Left:
				case AnchorStyles.Bottom | AnchorStyles.Right:
					return Cursors.SizeNWSE;
				case AnchorStyles.Top | AnchorStyles.Right:
				case AnchorStyles.Bottom | AnchorStyles.Left:
					return Cursors.SizeNESW;
				default:
					return Cursors.Default;
			}
		}

		/// <summary>
		/// Bounds are computed from the start bounds and the total pointer offset, not step by
		/// step, so repeated moves do not add up errors.
		/// </summary>
		private void DragTo(Point screenPoint)
		{
			int dx = screenPoint.X - this.dragStartPoint.X;
			int dy = screenPoint.Y - this.dragStartPoint.Y;
			Rectangle r = this.dragStartBounds;
			if (this.dragMove)
			{
				r.Offset(dx, dy);
			}
			if ((this.dragEdges & AnchorStyles.Left) != 0)
			{
				// The left edge stops where the width would fall below MinimumSize.Width. For
				// example, with width 200, minimum 150 and dx 80, dx becomes 50, X moves by 50 and
				// the width is 150.
				dx = Math.Min(dx, r.Width - MinimumSize.Width);
				r.X += dx;
				r.Width -= dx;
			}
			if ((this.dragEdges & AnchorStyles.Right) != 0)
			{
				// The right edge only changes the width, which is held at MinimumSize.Width or
				// more.
				r.Width = Math.Max(r.Width + dx, MinimumSize.Width);
			}
			if ((this.dragEdges & AnchorStyles.Top) != 0)
			{
				// The top edge is clamped the same way as the left one, using MinimumSize.Height.
				dy = Math.Min(dy, r.Height - MinimumSize.Height);
				r.Y += dy;
				r.Height -= dy;
			}
			if ((this.dragEdges & AnchorStyles.Bottom) != 0)
			{
				r.Height = Math.Max(r.Height + dy, MinimumSize.Height);
			}
			Bounds = r;
		}

		#endregion
		#region Private Fields

		private const int RESIZE_BORDER = 4;

		private WidgetHost widgetHost;
		private bool allowResize;
		private bool disableMove;
		private bool maximized;
		private Rectangle restoreBounds;
		private AnchorStyles dragEdges = AnchorStyles.None;
		private bool dragMove;
		private Point dragStartPoint;
		private Rectangle dragStartBounds;

		#endregion
	}
}
