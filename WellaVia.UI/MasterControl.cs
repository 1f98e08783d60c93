using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WellaVia.UI
{
	/// <summary>
	/// A user control that hosts widgets: it paints them over what a subclass paints and routes
	/// the mouse to the widget under the pointer.
	/// </summary>
	public class MasterControl : UserControl, IWidgetContainer
	{
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of a MasterControl object.
		/// </summary>
		public MasterControl()
		{
			// The host is created in the constructor, so Widgets is never null once the control
			// exists.
			this.widgetHost = new WidgetHost(this);
		}

		#endregion
		#region Public Properties

		/// <summary>
		/// Gets the widgets hosted by the control.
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
		/// Gets or sets whether the user may resize the control.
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
		/// Gets or sets whether the user is kept from moving the control.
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
		/// Gets or sets the state object of the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object MasterState
		{
			get
			{
				return this.masterState;
			}
			set
			{
				this.masterState = value;
			}
		}
		/// <summary>
		/// Gets the control itself, on which the widgets are drawn.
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
		/// Returns the point unchanged: the control is the container control.
		/// </summary>
		public Point PointToContainerControl(Point point)
		{
			// The control is itself the container, so its client coordinates need no offset.
			return point;
		}
		/// <summary>
		/// Returns the rectangle unchanged: the control is the container control.
		/// </summary>
		public Rectangle RectangleToContainerControl(Rectangle rectangle)
		{
			return rectangle;
		}

		#endregion
		#region Protected Methods

		protected override void OnPaint(PaintEventArgs e)
		{
			// Base paints first, so widgets end up drawn over whatever the subclass and Paint
			// handlers draw.
			base.OnPaint(e);
			this.widgetHost.Paint(e);
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Widgets see each mouse event before base raises the control's own event, so handlers
			// of the control run after the widgets have updated.
			this.widgetHost.MouseMove(e);
			base.OnMouseMove(e);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.widgetHost.MouseDown(e);
			base.OnMouseDown(e);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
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
			// The host is told only that the pointer left; no event data is passed.
			this.widgetHost.MouseLeave();
			base.OnMouseLeave(e);
		}

		#endregion
		#region Private Fields

		private WidgetHost widgetHost;
		private bool allowResize;
		private bool disableMove;
		private object masterState;

		#endregion
	}
}
