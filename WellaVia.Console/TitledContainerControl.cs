/*
 * Draws a title bar of column headings above a hosted child control and frames both with one-pixel
 * gray lines. The bar's height follows a hidden text box, so it scales with the font, and the area
 * below holds a panel into which ChildControl is placed. Headings come from ColumnDescriptor
 * entries whose offset and width count from the left when not negative and back from the right
 * edge when negative. CalculateColumnRectangle applies the same rule so callers can align content
 * under a heading. Layout resizes the panel and forces an immediate repaint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WellaVia.Console
{
	public class TitledContainerControl : UserControl
	{
		#region variables

		private StringFormat titleStringFormat;
		private Control childControl;
		private List<ColumnDescriptor> columnDescriptorList = new List<ColumnDescriptor>();
		#endregion variables

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textBoxDummy;
		private System.Windows.Forms.Panel panelContainer;

		#region constructor

		public TitledContainerControl()
		{
			InitializeComponent();

			// This is important to avoid painting issues
			SetStyle(ControlStyles.ResizeRedraw, true);

			titleStringFormat = new StringFormat();
			titleStringFormat.Alignment = StringAlignment.Near;
			titleStringFormat.LineAlignment = StringAlignment.Center;
			titleStringFormat.Trimming = StringTrimming.None;
			titleStringFormat.FormatFlags = StringFormatFlags.NoWrap;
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
				// The previous child is detached from the panel here; nothing in this setter
				// disposes it.
				if (childControl != null)
				{
					childControl.Parent = null;
				}

				childControl = value;

				if (childControl != null)
				{
					childControl.Parent = panelContainer;
					// Placing the child one pixel outside the panel on every side makes the panel
					// clip the child's outermost pixel on each edge.
					childControl.Bounds = new Rectangle(-1, -1, panelContainer.Width + 2, panelContainer.Height + 2);
					// Anchoring to all sides keeps that one-pixel overhang as the panel is
					// resized.
					childControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				}
			}
		}

		public void AddColumnDescriptor(ColumnDescriptor columnDescriptor)
		{
			columnDescriptorList.Add(columnDescriptor);
			Invalidate();
		}

		/// <summary>
		/// Requires ChildControl to be set once a name matches, since the width comes from the
		/// child rather than this control. Example: child width 300 gives an inner bar from 1 to
		/// 299; offset -80 gives x 219, and width -20 gives 299 - 20 - 219 = 60. The first matching
		/// name wins, and an unknown name gives Rectangle.Empty.
		/// </summary>
		public Rectangle CalculateColumnRectangle(string name, int y, int height)
		{
			foreach (ColumnDescriptor columnDescriptor in columnDescriptorList)
			{
				if (columnDescriptor.Name == name)
				{
					Rectangle titleBarRectangle = TitleBarRectangle;
					titleBarRectangle.Width = childControl.Width;
					titleBarRectangle.Inflate(-1, -1);

					int x;
					if (columnDescriptor.Offset < 0)
					{
						x = titleBarRectangle.Right + columnDescriptor.Offset;
					}
					else
					{
						x = columnDescriptor.Offset;
					}

					int width;
					if (columnDescriptor.Width < 0)
					{
						width = (titleBarRectangle.Right + columnDescriptor.Width) - x;
					}
					else
					{
						width = columnDescriptor.Width;
					}
					return new Rectangle(x, y, width, height);
				}
			}
			return Rectangle.Empty;
		}

		#region overrides

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);

			Rectangle childControlRectangle = ChildControlRectangle;
			// The panel is inset one pixel left, right and at the bottom so the border lines
			// painted in OnPaint stay visible around it.
			panelContainer.Bounds = new Rectangle(childControlRectangle.X + 1, childControlRectangle.Y, childControlRectangle.Width - 2, childControlRectangle.Height - 1);

			Invalidate();
			// Update paints the invalidated area now instead of waiting for a later paint message.
			Update();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle titleBarRectangle = TitleBarRectangle;

			// The background is stretched 20 pixels past each side and clipped to the bar, so only
			// its middle shows; the container restores the earlier clip so later drawing is not
			// clipped.
			GraphicsContainer container = e.Graphics.BeginContainer();
			e.Graphics.SetClip(titleBarRectangle);
			e.Graphics.DrawImage(GradientImages.ListViewTitleBarBackground,
				new Rectangle(titleBarRectangle.X - 20, titleBarRectangle.Y, titleBarRectangle.Width + 40, titleBarRectangle.Height),
				new Rectangle(Point.Empty, GradientImages.ListViewTitleBarBackground.Size), GraphicsUnit.Pixel);
			e.Graphics.EndContainer(container);

			using (SolidBrush borderLineSolidBrush = new SolidBrush(Color.FromArgb(124, 127, 131)))
			{
				e.Graphics.FillRectangle(borderLineSolidBrush, titleBarRectangle.X, titleBarRectangle.Y, titleBarRectangle.Width, 1);
				e.Graphics.FillRectangle(borderLineSolidBrush, titleBarRectangle.Right - 1, titleBarRectangle.Y + 1, 1, titleBarRectangle.Height - 2);
				e.Graphics.FillRectangle(borderLineSolidBrush, titleBarRectangle.X, titleBarRectangle.Bottom - 1, titleBarRectangle.Width, 1);
				e.Graphics.FillRectangle(borderLineSolidBrush, titleBarRectangle.X, titleBarRectangle.Y + 1, 1, titleBarRectangle.Height - 2);
			}

			// Headings are laid out inside the border, the same one-pixel inset
			// CalculateColumnRectangle uses.
			titleBarRectangle.Inflate(-1, -1);

			// Draw the column titles
			using (SolidBrush titleTextSolidBrush = new SolidBrush(ForeColor))
			{
				foreach (ColumnDescriptor columnDescriptor in columnDescriptorList)
				{
					int x;
					if (columnDescriptor.Offset < 0)
					{
						x = titleBarRectangle.Right + columnDescriptor.Offset;
					}
					else
					{
						x = columnDescriptor.Offset;
					}
					// Two pixels of text padding, which CalculateColumnRectangle does not add.
					x += 2;

					int width;
					if (columnDescriptor.Width < 0)
					{
						width = (titleBarRectangle.Right + columnDescriptor.Width) - x;
					}
					else
					{
						width = columnDescriptor.Width;
					}

					Rectangle titleRectangle = new Rectangle(x, titleBarRectangle.Y, width, titleBarRectangle.Height);
					e.Graphics.DrawString(columnDescriptor.Title, Font, titleTextSolidBrush, titleRectangle, titleStringFormat);
				}
			}

			// The child area gets left, right and bottom lines only; its top edge is the title
			// bar's bottom line.
			Rectangle childControlRectangle = ChildControlRectangle;
			using (SolidBrush borderLineSolidBrush = new SolidBrush(Color.FromArgb(124, 127, 131)))
			{
				e.Graphics.FillRectangle(borderLineSolidBrush, childControlRectangle.X, childControlRectangle.Y, 1, childControlRectangle.Height);
				e.Graphics.FillRectangle(borderLineSolidBrush, childControlRectangle.Right - 1, childControlRectangle.Y, 1, childControlRectangle.Height);
				e.Graphics.FillRectangle(borderLineSolidBrush, childControlRectangle.X, childControlRectangle.Bottom - 1, childControlRectangle.Width, 1);
			}
		}
		#endregion overrides

		#region utility methods

		private Rectangle TitleBarRectangle
		{
			get
			{
				// Two pixels taller than the hidden text box, leaving room for the top and bottom
				// border lines.
				return new Rectangle(0, 0, Width, textBoxDummy.Height + 2);
			}
		}

		private Rectangle ChildControlRectangle
		{
			get
			{
				int top = TitleBarRectangle.Bottom;
				return new Rectangle(0, top, Width, Height - top);
			}
		}
		#endregion utility methods

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxDummy = new System.Windows.Forms.TextBox();
			this.panelContainer = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// textBoxDummy
			// 
			this.textBoxDummy.Location = new System.Drawing.Point(82, 184);
			this.textBoxDummy.Name = "textBoxDummy";
			this.textBoxDummy.Size = new System.Drawing.Size(100, 21);
			this.textBoxDummy.TabIndex = 0;
			this.textBoxDummy.Visible = false;
			// 
			// panelContainer
			// 
			this.panelContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(127)))), ((int)(((byte)(131)))));
			this.panelContainer.Location = new System.Drawing.Point(63, 224);
			this.panelContainer.Name = "panelContainer";
			this.panelContainer.Size = new System.Drawing.Size(135, 100);
			this.panelContainer.TabIndex = 3;
			// 
			// TitledContainerControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelContainer);
			this.Controls.Add(this.textBoxDummy);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.Name = "TitledContainerControl";
			this.Size = new System.Drawing.Size(311, 364);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion Component Designer generated code
	}

	/// <summary>
	/// Describes one heading: Name is the lookup key and Title is drawn. Offset and Width count
	/// from the left when zero or positive, and back from the right edge of the bar when negative.
	/// </summary>
	public class ColumnDescriptor
	{
		#region variables
		private string name;
		private string title;
		private int offset;
		private int width;
		#endregion variables

		#region constructor

		public ColumnDescriptor(string name, string title, int offset, int width)
		{
			this.name = name;
			this.title = title;
			this.offset = offset;
			this.width = width;
		}
		#endregion constructor

		public string Name
		{
			get
			{
				return name;
			}
		}

		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}

		public int Offset
		{
			get
			{
				return offset;
			}
			set
			{
				offset = value;
			}
		}

		public int Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}
	}
}
