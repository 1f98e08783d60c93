using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using WellaVia.Core;

namespace WellaVia.UI
{
	/// <summary>
	/// The object that represents a widget object.
	/// </summary>
	public class Widget : Component, IWidgetContainer
	{
		#region Private Designer-Generated Members

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timerHelp;

		#endregion
		#region Protected Implementation

		/// <summary>
		/// Releases resources allocated by this instance of the Widget class.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to 
		/// release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// components owns timerHelp, so disposing it also disposes the timer.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// The timer's interval is 750 ms, and each Tick may raise HoverHelpOn.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// timerHelp
			// 
			this.components = new System.ComponentModel.Container();
			this.timerHelp = new System.Windows.Forms.Timer(this.components);
			this.timerHelp.Interval = 750;
			this.timerHelp.Tick += new System.EventHandler(this.timerHelp_Tick);

		}

		#endregion
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of a Widget object.
		/// </summary>
		public Widget()
		{
			// Required for Windows.Forms Class Composition Designer support
			InitializeComponent();
			// Both constructors must create the collection, because Widgets, GetWidgetAtPoint and
			// OnPaint read it without a null check.
			this.widgetCollection = new WidgetCollection(this);
		}
		/// <summary>
		/// Initializes a new instance of a Widget object, optionally adding the object to the
		/// provided container.
		/// </summary>
		/// <param name="container">The container to add the object to.</param>
		public Widget(IContainer container)
		{
			// A null container throws here, before any member is set up.
			container.Add(this);

			// Required for Windows.Forms Class Composition Designer support
			InitializeComponent();
			this.widgetCollection = new WidgetCollection(this);
		}
		#endregion
		#region Public Properties

		/// <summary>
		/// Gets or sets the name of the Widget.
		/// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
		/// <summary>
		/// Gets or sets the text to show in the help interface.
		/// </summary>
		public string HelpText
		{
			get
			{
				return this.helpText;
			}
			set
			{
				this.helpText = value;
			}
		}
		/// <summary>
		/// Gets or sets the location where help can be shown.
		/// </summary>
		public HelpLocation HelpLocation
		{
			get
			{
				return this.helpLocation;
			}
			set
			{
				this.helpLocation = value;
			}
		}
		/// <summary>
		/// Gets or sets whether help should be shown at all times.
		/// </summary>
		public bool AlwaysShowHelp
		{
			get
			{
				return this.alwaysShowHelp;
			}
			set
			{
				this.alwaysShowHelp = value;
			}
		}
		/// <summary>
		/// Gets or sets the location where the Widget should be anchored within its container.
		/// </summary>
		public Point AnchorPoint
		{
			get
			{
				return this.anchorPoint;
			}
			set
			{
				// With a container attached, x and y are overwritten directly, so no
				// LocationChanged is raised. Point.Empty (0,0) means "not anchored" and leaves the
				// location alone.
				this.anchorPoint = value;
				AdjustLocationForAnchorPoint();
			}
		}
		/// <summary>
		/// Gets or sets the distance, in pixels, between the Widget and the left edge of its
		/// container.
		/// </summary>
		public int Left
		{
			get
			{
				return this.x;
			}
			set
			{
				// Writing the current value does nothing, so no event is raised.
				if (this.x != value)
				{
					SetBoundsCore(value, this.y, this.width, this.height, BoundsSpecified.X);
				}
			}
		}
		/// <summary>
		/// Gets or sets the distance, in pixels, between the Widget and the top edge of its
		/// container.
		/// </summary>
		public int Top
		{
			get
			{
				return this.y;
			}
			set
			{
				if (this.y != value)
				{
					SetBoundsCore(this.x, value, this.width, this.height, BoundsSpecified.Y);
				}
			}
		}
		/// <summary>
		/// Gets or sets the width of the Widget.
		/// </summary>
		public int Width
		{
			get
			{
				return this.width;
			}
			set
			{
				if (this.width != value)
				{
					SetBoundsCore(this.x, this.y, value, this.height, BoundsSpecified.Width);
				}
			}
		}
		/// <summary>
		/// Gets or sets the height of the Widget.
		/// </summary>
		public int Height
		{
			get
			{
				return this.height;
			}
			set
			{
				if (this.height != value)
				{
					SetBoundsCore(this.x, this.y, this.width, value, BoundsSpecified.Height);
				}
			}
		}
		/// <summary>
		/// Gets the distance, in pixels, between the right edge of the Widget and the left
		/// edge of its container.
		/// </summary>
		public int Right
		{
			get
			{
				// Exclusive edge: x 10 and width 5 give 15, the first pixel outside.
				return this.x + this.width;
			}
		}
		/// <summary>
		/// Gets the distance, in pixels, between the bottom edge of the Widget and the top
		/// edge of its container.
		/// </summary>
		public int Bottom
		{
			get
			{
				return this.y + this.height;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the Widget is enabled.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				if (this.enabled != value)
				{
					this.enabled = value;
					// Repaints only on an actual change.
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether or not the Widget is a target of a debug request.
		/// </summary>
		public bool DebugTarget
		{
			get
			{
				return this.debugTarget;
			}
			set
			{
				this.debugTarget = value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the Widget is visible.
		/// </summary>
		public bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				if (this.visible != value)
				{
					this.visible = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets or sets the coordinates of the upper-left corner of the Widget relative to the 
		/// upper-left corner of its container.
		/// </summary>
		public Point Location
		{
			get
			{
				return new Point(this.x, this.y);
			}
			set
			{
				// Only the coordinates that differ are flagged, so assigning the current location
				// raises no LocationChanged.
				BoundsSpecified boundsSpecified = BoundsSpecified.None;
				if (value.X != this.x)
				{
					boundsSpecified |= BoundsSpecified.X;
				}
				if (value.Y != this.y)
				{
					boundsSpecified |= BoundsSpecified.Y;
				}
				if (boundsSpecified != BoundsSpecified.None)
				{
					SetBoundsCore(value.X, value.Y, this.width, this.height, boundsSpecified);
				}
			}
		}
		/// <summary>
		/// Gets or sets the height and width of the Widget.
		/// </summary>
		public Size Size
		{
			get
			{
				return new Size(this.width, this.height);
			}
			set
			{
				BoundsSpecified boundsSpecified = BoundsSpecified.None;
				if (value.Width != this.width)
				{
					boundsSpecified |= BoundsSpecified.Width;
				}
				if (value.Height != this.height)
				{
					boundsSpecified |= BoundsSpecified.Height;
				}
				if (boundsSpecified != BoundsSpecified.None)
				{
					SetBoundsCore(this.x, this.y, value.Width, value.Height, boundsSpecified);
				}
			}
		}
		/// <summary>
		/// Gets or sets the bounds of the Widget relative to its container.
		/// </summary>
		public Rectangle Bounds
		{
			get
			{
				return new Rectangle(this.x, this.y, this.width, this.height);
			}
			set
			{
				BoundsSpecified boundsSpecified = BoundsSpecified.None;
				if (value.X != this.x)
				{
					boundsSpecified |= BoundsSpecified.X;
				}
				if (value.Y != this.y)
				{
					boundsSpecified |= BoundsSpecified.Y;
				}
				if (value.Width != this.width)
				{
					boundsSpecified |= BoundsSpecified.Width;
				}
				if (value.Height != this.height)
				{
					boundsSpecified |= BoundsSpecified.Height;
				}
				if (boundsSpecified != BoundsSpecified.None)
				{
					SetBoundsCore(value.X, value.Y, value.Width, value.Height, boundsSpecified);
				}
			}
		}
		/// <summary>
		/// Gets the the client area of the Widget.
		/// </summary>
		public Rectangle ClientRectangle
		{
			get
			{
				// Always has its origin at 0,0, in the widget's own coordinates; OnPaint uses it
				// as the child's clip.
				return new Rectangle(0, 0, this.width, this.height);
			}
		}
		/// <summary>
		/// Gets or sets the font of the text that is displayed by the Widget.
		/// </summary>
		public Font Font
		{
			get
			{
				return this.font;
			}
			set
			{
				this.font = value;
				// Unlike Enabled and Visible, this invalidates even when the same font is
				// assigned.
				Invalidate();
			}
		}
		/// <summary>
		/// Gets or sets the cursor that is displayed when the mouse pointer is over the Widget.
		/// </summary>
		public Cursor Cursor
		{
			get
			{
				return this.cursor;
			}
			set
			{
				this.cursor = value;
			}
		}
		/// <summary>
		/// Gets the WidgetCollection instance for the Widget.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public WidgetCollection Widgets
		{
			get
			{
				return this.widgetCollection;
			}
		}
		/// <summary>
		/// Gets or sets the IWidgetContainer object that contains the Widget.
		/// </summary>
		public IWidgetContainer WidgetContainer
		{
			get
			{
				return this.widgetContainer;
			}
			set
			{
				// Unhook from the old container first. Otherwise its layouts would keep moving
				// this widget, and its handler list would keep the widget reachable.
				if (this.widgetContainer != null)
				{
					// A new delegate removes the old one because delegates compare by target and
					// method.
					this.widgetContainer.ContainerControl.Layout -= 
						new LayoutEventHandler(ContainerControl_Layout);
				}
				this.widgetContainer = value;
				if (this.widgetContainer != null)
				{
					// The anchor is applied at once, then again on every layout of the new
					// container. The container's ContainerControl must not be null here.
					AdjustLocationForAnchorPoint();
					this.widgetContainer.ContainerControl.Layout += 
						new LayoutEventHandler(ContainerControl_Layout);
				}
			}
		}

		private void ContainerControl_Layout(object sender, LayoutEventArgs e)
		{
			AdjustLocationForAnchorPoint();
		}

		/// <summary>
		/// Gets the ScrollableControl object that contains the Widget.
		/// </summary>
        public ScrollableControl ContainerControl
        {
            get
            {
                // Null while detached, which makes Invalidate, Update and Repaint do nothing.
                if (this.widgetContainer != null)
                {
                    return this.widgetContainer.ContainerControl;
                }
                else
                {
                    return null;
                }
            }
        }

		#endregion
		#region Public Methods

		/// <summary>
		/// Forces the Widget to apply layout logic to immediate child Widget objects and see
		/// to the processing of any pending layout requests.
		/// </summary>
		public void PerformLayout()
		{
			OnLayout(new LayoutEventArgs(this, string.Empty));
		}
		/// <summary>
		/// Computes the location of the specified point in the widget in relation to the parent
		/// widget's client area.
		/// </summary>
		/// <param name="point">The point to compute the location for.</param>
		/// <returns>A Point object with coordinates relative to the parent widget's client area.</returns>
		public Point PointToContainerControl(Point point)
		{
			// Each level subtracts its own location: (30,40) through a widget at (10,20) becomes
			// (20,20). The recursion stops at the ScrollableControl.
			point.Offset(this.x * -1, this.y * -1);
			if (WidgetContainer != null)
			{
				return this.widgetContainer.PointToContainerControl(point);
			}
			return point;
		}
		/// <summary>
		/// Computes the location of the specified rectangle in the widget in relation to the
		/// parent widget's client area.
		/// </summary>
		/// <param name="rectangle">The rectangle to compute the location for.</param>
		/// <returns>A Rectangle object with coordinates relative to the parent widget's client area.</returns>
		public Rectangle RectangleToContainerControl(Rectangle rectangle)
		{
			rectangle.Offset(this.x * -1, this.y * -1);
			if (WidgetContainer != null)
			{
				return this.widgetContainer.RectangleToContainerControl(rectangle);
			}
			return rectangle;
		}
		/// <summary>
		/// Invalidates the region of the Widget and sends a paint message to it.
		/// </summary>
		public void Invalidate()
		{
			// Bounds are in unscrolled container coordinates, and AutoScrollPosition is zero or
			// negative. A widget at y 300, scrolled down by 100, gives Y -100, so y 200 is
			// invalidated.
			if (ContainerControl != null)
			{
				Rectangle r = this.Bounds;
				Point scroll = this.ContainerControl.AutoScrollPosition;
				// AutoScrollPosition returns the position of the bounding box in the client, but
				// I calculate the display location relative to the Widgets parent and the
				// graphics coordinate system, which includes 0,0 as the first visible pixel in
				// the top and left of a Widget, no matter what part of it is visible.
				r.Offset(scroll.X, this.ContainerControl.AutoScrollPosition.Y);
				// Only queues the region; Repaint adds Update to paint at once.
				this.ContainerControl.Invalidate(r);
			}
		}
		/// <summary>
		/// Causes the Widget to redraw the invalidated regions within its client window.
		/// </summary>
		public void Update()
		{
			if (ContainerControl != null)
			{
				ContainerControl.Update();
			}
		}
		/// <summary>
		/// Forces the system to immediately dispatch a paint message to the widget, circumventing
		/// the message queue.
		/// </summary>
		public void Repaint()
		{
			if (ContainerControl != null)
			{
				Rectangle r = this.Bounds;
				Point scroll = this.ContainerControl.AutoScrollPosition;
				// AutoScrollPosition returns the position of the bounding box in the client, but
				// I calculate the display location relative to the Widgets parent and the
				// graphics coordinate system, which includes 0,0 as the first visible pixel in
				// the top and left of a Widget, no matter what part of it is visible.
				r.Offset(scroll.X, this.ContainerControl.AutoScrollPosition.Y);
				this.ContainerControl.Invalidate(r);
				// Update paints every pending region of the container, not just this widget's.
				this.ContainerControl.Update();
			}
		}

		#endregion
		#region Internal Methods

		/// <summary>
		/// Raises the Click event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		internal void RaiseClick(EventArgs e)
		{
			OnClick(e);
		}
		/// <summary>
		/// Raises the DoubleClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		internal void RaiseDoubleClick(EventArgs e)
		{
			OnDoubleClick(e);
		}
		/// <summary>
		/// Raises the HoverHelpOff event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		internal void RaiseHoverHelpOff(EventArgs e)
		{
			OnHoverHelpOff(e);
		}
		/// <summary>
		/// Raises the HoverHelpOn event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		internal void RaiseHoverHelpOn(EventArgs e)
		{
			OnHoverHelpOn(e);
		}
		/// <summary>
		/// Raises the MouseClick event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		internal void RaiseMouseClick(MouseEventArgs e)
		{
			OnMouseClick(e);
		}
		/// <summary>
		/// Raises the MouseDoubleClick event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		internal void RaiseMouseDoubleClick(MouseEventArgs e)
		{
			OnMouseDoubleClick(e);
		}
		/// <summary>
		/// Raises the MouseDown event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		internal void RaiseMouseDown(MouseEventArgs e)
		{
			OnMouseDown(e);
		}
		/// <summary>
		/// Raises the MouseEnter event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		internal void RaiseMouseEnter(MouseEventArgs e)
		{
			OnMouseEnter(e);
		}
		/// <summary>
		/// Raises the MouseHover event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		internal void RaiseMouseHover(EventArgs e)
		{
			OnMouseHover(e);
		}
		/// <summary>
		/// Raises the MouseLeave event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		internal void RaiseMouseLeave(EventArgs e)
		{
			OnMouseLeave(e);
		}
		/// <summary>
		/// Raises the MouseMove event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		internal void RaiseMouseMove(MouseEventArgs e)
		{
			OnMouseMove(e);
		}
		/// <summary>
		/// Raises the MouseUp event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		internal void RaiseMouseUp(MouseEventArgs e)
		{
			OnMouseUp(e);
		}
		/// <summary>
		/// Raises the MouseWheel event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		internal void RaiseMouseWheel(MouseEventArgs e)
		{
			OnMouseWheel(e);
		}
		/// <summary>
		/// Raises the Paint event.
		/// </summary>
		/// <param name="e">A PaintEventArgs that contains the event data.</param>
		internal void RaisePaint(PaintEventArgs e)
		{
			OnPaint(e);
		}

		/// <summary>
		/// Returns the topmost descendant Widget at the specified point.
		/// </summary>
		/// <param name="point">The point to look for.</param>
		/// <returns>The Widget at the specified point.</returns>
		internal Widget GetWidgetAtPoint(Point point)
		{
			// Searching back to front lets the last widget, which OnPaint draws on top, win where
			// siblings overlap.
			for (int i = this.widgetCollection.Count - 1; i >= 0; i--)
			{
				Widget widget = this.widgetCollection[i];
				// Hidden or disabled widgets are ignored, so the point falls through to the
				// siblings below them or to this widget.
				if (widget.Visible && widget.Enabled)
				{
					if (widget.Bounds.Contains(point))
					{
						// The point is moved into the child's coordinates before recursing. The
						// result is the deepest match, or this widget, and is never null.
						point.Offset(widget.Left * -1, widget.Top * -1);
						return widget.GetWidgetAtPoint(point);
					}
				}
			}
			return this;
		}

		#endregion
		#region Protected Methods

		/// <summary>
		/// Performs the work of setting the specified bounds of this Widget.
		/// </summary>
		/// <param name="x">The new left property value of the Widget.</param>
		/// <param name="y">The new top property value of the Widget.</param>
		/// <param name="width">The new width property value of the Widget.</param>
		/// <param name="height">The new height property value of the Widget.</param>
		/// <param name="boundsSpecified">A bitwise combination of the BoundsSpecified values.</param>
		protected virtual void SetBoundsCore(int x, int y, int width, int height, 
			BoundsSpecified boundsSpecified)
		{
			// Each axis changes only if it is flagged and differs. Events fire after all four
			// fields are set, so handlers see the final bounds, with LocationChanged before
			// SizeChanged.
			bool locationChanged = false;
			bool sizeChanged = false;

			if ((boundsSpecified & BoundsSpecified.X) != 0 && x != this.x)
			{
				this.x = x;
				locationChanged = true;
			}
			if ((boundsSpecified & BoundsSpecified.Y) != 0 && y != this.y)
			{
				this.y = y;
				locationChanged = true;
			}
			if ((boundsSpecified & BoundsSpecified.Width) != 0 && width != this.width)
			{
				this.width = width;
				sizeChanged = true;
			}
			if ((boundsSpecified & BoundsSpecified.Height) != 0 && height != this.height)
			{
				this.height = height;
				sizeChanged = true;
			}
			if (locationChanged)
			{
				OnLocationChanged(EventArgs.Empty);
			}
			if (sizeChanged)
			{
				OnSizeChanged(EventArgs.Empty);
			}
		}
		/// <summary>
		/// An event that clients can use to be notified when a Widget is clicked.
		/// </summary>
		public event EventHandler Click;
		/// <summary>
		/// An event that clients can use to be notified when a Widget is double-clicked.
		/// </summary>
		public event EventHandler DoubleClick;
		/// <summary>
		/// An event that clients can use to be notified when hover help is turned off for the
		/// Widget.
		/// </summary>
		public EventHandler HoverHelpOff;
		/// <summary>
		/// An event that clients can use to be notified when hover help is turned on for the 
		/// Widget.
		/// </summary>
		public EventHandler HoverHelpOn;
		/// <summary>
		/// An event that clients can use to be notified when a Widget's location is modified.
		/// </summary>
		public EventHandler LocationChanged;
		/// <summary>
		/// An event that clients can use to be notified when a Widget's size is changed, the
		/// widget is added or removed from a ControlCollection, the widget is being resized or 
		/// moved, or any child controls are added or removed from the widget.
		/// </summary>
		public LayoutEventHandler Layout;
		/// <summary>
		/// An event that clients can use to be notified when the mouse pointer is clicked over a 
		/// Widget.
		/// </summary>
		public event MouseEventHandler MouseClick;
		/// <summary>
		/// An event that clients can use to be notified when the mouse pointer is double-clicked 
		/// over a Widget.
		/// </summary>
		public event MouseEventHandler MouseDoubleClick;
		/// <summary>
		/// An event that clients can use to be notified when the mouse pointer is within a Widget 
		/// and a mouse button is pressed.
		/// </summary>
		public event MouseEventHandler MouseDown;
		/// <summary>
		/// An event that clients can use to be notified when the mouse pointer enters a Widget.
		/// </summary>
		public event MouseEventHandler MouseEnter;
		/// <summary>
		/// An event that clients can use to be notified when the mouse pointer hovers over a 
		/// Widget.
		/// </summary>
		public event EventHandler MouseHover;
		/// <summary>
		/// An event that clients can use to be notified when the mouse pointer leaves a Widget.
		/// </summary>
		public event EventHandler MouseLeave;
		/// <summary>
		/// An event that clients can use to be notified when the mouse pointer has moved over a 
		/// Widget.
		/// </summary>
		public event MouseEventHandler MouseMove;
		/// <summary>
		/// An event that clients can use to be notified when the mouse pointer is over a Widget
		/// and a mouse button is released.
		/// </summary>
		public event MouseEventHandler MouseUp;
		/// <summary>
		/// An event that clients can use to be notified when the mouse pointer is over a Widget
		/// and the user rotates the wheel on the mouse.
		/// </summary>
		public event MouseEventHandler MouseWheel;
		/// <summary>
		/// An event that clients can use to be notified when a Widget repaints itself.
		/// </summary>
		public PaintEventHandler Paint;
		/// <summary>
		/// An event that clients can use to be notified when a Widget's size is changed.
		/// </summary>
		public EventHandler SizeChanged;

		/// <summary>
		/// Raises the Click event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnClick(EventArgs e)
		{
			if (Click != null)
			{
				Click(this, e);
			}
		}
		/// <summary>
		/// Raises the DoubleClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnDoubleClick(EventArgs e)
		{
			if (DoubleClick != null)
			{
				DoubleClick(this, e);
			}
		}
		/// <summary>
		/// Raises the HoverHelpOff event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnHoverHelpOff(EventArgs e)
		{
			if (HoverHelpOff != null)
			{
				HoverHelpOff(this, e);
			}
		}
		/// <summary>
		/// Raises the HoverHelpOn event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnHoverHelpOn(EventArgs e)
		{
			if (HoverHelpOn != null)
			{
				HoverHelpOn(this, e);
			}
		}
		/// <summary>
		/// Raises the Layout event.
		/// </summary>
		/// <param name="e">A LayoutEventArgs that contains the event data.</param>
		protected virtual void OnLayout(LayoutEventArgs e)
		{
			if (Layout != null)
			{
				Layout(this, e);
			}
		}
		/// <summary>
		/// Raises the LocationChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnLocationChanged(EventArgs e)
		{
			if (LocationChanged != null)
			{
				LocationChanged(this, e);
			}
		}
		/// <summary>
		/// Raises the MouseClick event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected virtual void OnMouseClick(MouseEventArgs e)
		{
			if (MouseClick != null)
			{
				MouseClick(this, e);
			}
			// Click follows MouseClick, so an override that skips the base call also drops Click.
			RaiseClick(EventArgs.Empty);
		}
		/// <summary>
		/// Raises the MouseDoubleClick event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected virtual void OnMouseDoubleClick(MouseEventArgs e)
		{
			if (MouseDoubleClick != null)
			{
				MouseDoubleClick(this, e);
			}
			// DoubleClick follows MouseDoubleClick in the same way.
			RaiseDoubleClick(EventArgs.Empty);
		}
		/// <summary>
		/// Raises the MouseDown event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected virtual void OnMouseDown(MouseEventArgs e)
		{
			if (MouseDown != null)
			{
				MouseDown(this, e);
			}
		}
		/// <summary>
		/// Raises the MouseEnter event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected virtual void OnMouseEnter(MouseEventArgs e)
		{
			if (MouseEnter != null)
			{
				MouseEnter(this, e);
			}
		}
		/// <summary>
		/// Raises the MouseHover event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnMouseHover(EventArgs e)
		{
			if (MouseHover != null)
			{
				MouseHover(this, e);
			}
		}
		/// <summary>
		/// Raises the MouseLeave event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnMouseLeave(EventArgs e)
		{
			if (MouseLeave != null)
			{
				MouseLeave(this, e);
			}
			// HoverHelpOff is raised only after this widget's timer raised HoverHelpOn.
			if (this.hoverHelpShown)
			{
				this.hoverHelpShown = false;
				RaiseHoverHelpOff(EventArgs.Empty);
			}
		}
		/// <summary>
		/// Raises the MouseMove event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected virtual void OnMouseMove(MouseEventArgs e)
		{
			if (MouseMove != null)
			{
				MouseMove(this, e);
			}
		}
		/// <summary>
		/// Raises the MouseUp event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected virtual void OnMouseUp(MouseEventArgs e)
		{
			if (MouseUp != null)
			{
				MouseUp(this, e);
			}
		}
		/// <summary>
		/// Raises the MouseWheel event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected virtual void OnMouseWheel(MouseEventArgs e)
		{
			if (MouseWheel != null)
			{
				MouseWheel(this, e);
			}
		}
		/// <summary>
		/// Raises the Paint event.
		/// </summary>
		/// <param name="e">A PaintEventArgs that contains the event data.</param>
		protected virtual void OnPaint(PaintEventArgs e)
		{
			// The widget's own handlers draw first. Children follow in collection order, so later
			// children cover earlier ones, which matches the reverse search in GetWidgetAtPoint.
			if (Paint != null)
			{
				Paint(this, e);
			}
			foreach (Widget widget in this.widgetCollection)
			{
				if (widget.Visible)
				{
					Rectangle bounds = widget.Bounds;
					// bug - this works around a draw & clipping bug affecting widgets with
					// both with and height 0, which occurs in the running display.
					if (bounds.Width != 0 && bounds.Height != 0)
					{
						// ClipRectangle and the children's Bounds are both in this widget's
						// coordinates, so children outside the damaged area are skipped.
						if (bounds.IntersectsWith(e.ClipRectangle))
						{
							// here, we need to use ClientRectangle, not bounds - I don't understand 
							// why it requires this, but it seems to be for the animation effects.
							Rectangle clientRect = widget.ClientRectangle;
							// Mono's BeginContainer ignores its rectangles: move the origin to the widget.
							GraphicsContainer container = e.Graphics.BeginContainer();
							// The translation must come before SetClip, because the clip is set in
							// translated space. The client rectangle at 0,0 then lands exactly on
							// the child's bounds.
							e.Graphics.TranslateTransform(bounds.X, bounds.Y);
							e.Graphics.SetClip(clientRect);
							e.Graphics.CompositingMode = CompositingMode.SourceOver;
							e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
							// The child's clip is its whole client area, not the damaged part, so
							// it repaints fully.
							widget.RaisePaint(new PaintEventArgs(e.Graphics, clientRect));
							// Restores the transform, the clip and the compositing settings before
							// the next sibling is drawn.
							e.Graphics.EndContainer(container);
						}
					}
				}
			}
		}
		/// <summary>
		/// Raises the SizeChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnSizeChanged(EventArgs e)
		{
			if (SizeChanged != null)
			{
				SizeChanged(this, e);
			}
		}

		#endregion
		#region Private Implementation

		private void timerHelp_Tick(object sender, EventArgs e)
		{
			// Help needs both a location other than Hide and some text. Nothing here stops the
			// timer, so while it runs HoverHelpOn is raised on every 750 ms tick.
			if (this.helpLocation != HelpLocation.Hide && 
				!Utility.IsEmpty(this.helpText))
			{
				this.hoverHelpShown = true;
				RaiseHoverHelpOn(EventArgs.Empty);
			}
		}
		private void AdjustLocationForAnchorPoint()
		{
			// be sure to use the container control's ClientRectangle, not ClientRectangle - 
			// scrolling moves the client rectangle, thus scrolling an anchored widget.
			if (this.widgetContainer != null && !this.anchorPoint.IsEmpty)
			{
				Rectangle r = this.widgetContainer.ContainerControl.ClientRectangle;
				// A negative anchor counts back from the right or bottom edge: X -50 in a client
				// width of 400 gives x 350. The anchor places the top-left corner, so a widget
				// wider than 50 extends past the edge.
				this.x = (
					this.anchorPoint.X < 0 ? 
					r.Right + this.anchorPoint.X : this.anchorPoint.X);
				this.y = (
					this.anchorPoint.Y < 0 ? 
					r.Bottom + this.anchorPoint.Y : this.anchorPoint.Y);
			}
		}

		#endregion
		#region Private Fields

		private string name;
		private string helpText;
		private HelpLocation helpLocation;
		private bool alwaysShowHelp;
		private IWidgetContainer widgetContainer;
		private Point anchorPoint;
		private int x;
		private int y;
		private int width;
		private int height;
		/// <summary>
		/// New widgets start enabled and visible.
		/// </summary>
		private bool enabled = true;
		private bool hoverHelpShown;
		private bool debugTarget;
		private bool visible = true;
		/// <summary>
		/// One 40-pixel font is shared by every widget until its Font is set, so disposing it
		/// through one widget affects all of them.
		/// </summary>
		private static Font defaultFont = new Font("Tahoma", 40, FontStyle.Regular, GraphicsUnit.Pixel);
		private Font font = defaultFont;
		/// <summary>
		/// A widget shows the hand cursor unless Cursor is set.
		/// </summary>
		private Cursor cursor = Cursors.Hand;
		private WidgetCollection widgetCollection;
		private bool wantsMouseWheel;

		/// <summary>
		/// Gets or sets whether the widget wants mouse wheel input.
		/// </summary>
		public bool WantsMouseWheel
		{
			get
			{
				return this.wantsMouseWheel;
			}
			set
			{
				this.wantsMouseWheel = value;
			}
		}

		#endregion
		#region Private Instance Fields

		private Cursor containerControlCursor = Cursors.Default;

		#endregion
	}
}
