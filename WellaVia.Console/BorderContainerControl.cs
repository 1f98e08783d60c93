/*
 * Frames one hosted control with a 1-pixel grey border. The panel is kept 1 pixel inside the edges
 * on each layout, the hosted control is stretched 1 pixel past the panel, and OnPaint draws the
 * border in the strip the panel leaves uncovered.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WellaVia.Console
{
	public class BorderContainerControl : UserControl
	{
		#region variables

		private Control childControl;
		#endregion variables

		private System.Windows.Forms.Panel panelContainer;

		#region constructor

		public BorderContainerControl()
		{
			InitializeComponent();

			// This is important to avoid painting issues
			SetStyle(ControlStyles.ResizeRedraw, true);
		}
		#endregion constructor

		public Control ChildControl
		{
			get
			{
				return childControl;
			}
			set
			{
				if (childControl != null)
				{
					childControl.Parent = null;
				}

				childControl = value;

				if (childControl != null)
				{
					childControl.Parent = panelContainer;
					// The child's outermost pixels fall outside the panel, where they are clipped;
					// with a 148 by 148 panel the child is 150 by 150 at (-1, -1).
					childControl.Bounds = new Rectangle(-1, -1, panelContainer.Width + 2, panelContainer.Height + 2);
					childControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				}
			}
		}

		#region overrides

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);

			// For a 150 by 150 control the panel is 148 by 148 at (1, 1).
			panelContainer.Bounds = new Rectangle(1, 1, Width - 2, Height - 2);

			Invalidate();
			Update();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (SolidBrush borderLineSolidBrush = new SolidBrush(Color.FromArgb(124, 127, 131)))
			{
				e.Graphics.FillRectangle(borderLineSolidBrush, 0, 0, Width, 1);
				// Each strip is one pixel thick; the side strips start at y 1 and are Height - 2
				// long so they do not overlap the top and bottom rows.
				e.Graphics.FillRectangle(borderLineSolidBrush, Width - 1, 1, 1, Height - 2);
				e.Graphics.FillRectangle(borderLineSolidBrush, 0, Height - 1, Width, 1);
				e.Graphics.FillRectangle(borderLineSolidBrush, 0, 1, 1, Height - 2);
			}
		}
		#endregion overrides

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelContainer = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// panelContainer
			// 
			this.panelContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(127)))), ((int)(((byte)(131)))));
			this.panelContainer.Location = new System.Drawing.Point(1, 1);
			this.panelContainer.Name = "panelContainer";
			this.panelContainer.Size = new System.Drawing.Size(148, 148);
			this.panelContainer.TabIndex = 0;
			// 
			// BorderContainerControl
			// 
			this.Controls.Add(this.panelContainer);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.Name = "BorderContainerControl";
			this.ResumeLayout(false);
		}
		#endregion Component Designer generated code
	}
}
