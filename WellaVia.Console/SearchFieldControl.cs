/*
 * A single-line search box with a one-pixel gray border, drawn by the control itself, around a
 * borderless text box. Pressing Return raises PerformSearch. Each layout pass centres the text box
 * vertically with 4-pixel side margins. A click anywhere on the control moves focus into the text
 * box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WellaVia.Console
{
	public class SearchFieldControl : UserControl
	{
		private System.Windows.Forms.TextBox textBoxSearch;

		#region events

		public event EventHandler PerformSearch;
		#endregion events

		#region constructor

		public SearchFieldControl()
		{
			InitializeComponent();

			// This is important to avoid painting issues
			SetStyle(ControlStyles.ResizeRedraw, true);
		}
		#endregion constructor

		public string SearchText
		{
			get
			{
				string searchText = textBoxSearch.Text.Trim();
				// Whitespace-only text counts as no search: "  " trims to "" and returns null.
				if (searchText.Length == 0)
				{
					return null;
				}
				return searchText;
			}
			set
			{
				textBoxSearch.Text = value;
			}
		}

		#region overrides

		protected virtual void OnPerformSearch(EventArgs e)
		{
			if (PerformSearch != null)
			{
				PerformSearch(this, e);
			}
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);

			// With Height 24 and a text box 14 high, the top is (24 - 14) / 2 = 5 and the width is
			// 200 - 8 = 192, matching the designer's bounds.
			textBoxSearch.Bounds = new Rectangle(4, (Height - textBoxSearch.Height) / 2, Width - 8, textBoxSearch.Height);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			textBoxSearch.Focus();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (SolidBrush borderLineSolidBrush = new SolidBrush(Color.FromArgb(124, 127, 131)))
			{
				// The top and bottom rows span the full width, and the side columns cover rows 1
				// to Height - 2, so no corner is painted twice.
				e.Graphics.FillRectangle(borderLineSolidBrush, 0, 0, Width, 1);
				e.Graphics.FillRectangle(borderLineSolidBrush, Width - 1, 1, 1, Height - 2);
				e.Graphics.FillRectangle(borderLineSolidBrush, 0, Height - 1, Width, 1);
				e.Graphics.FillRectangle(borderLineSolidBrush, 0, 1, 1, Height - 2);
			}
		}
		#endregion overrides

		#region event handlers

		private void textBoxSearch_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				// Keeps Return from also reaching the text box as a key press.
				e.SuppressKeyPress = true;

				OnPerformSearch(EventArgs.Empty);
			}
		}
		#endregion event handlers

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxSearch = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBoxSearch
			// 
			this.textBoxSearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxSearch.Location = new System.Drawing.Point(4, 5);
			this.textBoxSearch.Name = "textBoxSearch";
			this.textBoxSearch.Size = new System.Drawing.Size(192, 14);
			this.textBoxSearch.TabIndex = 0;
			this.textBoxSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxSearch_KeyDown);
			// 
			// SearchFieldControl
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.textBoxSearch);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.Name = "SearchFieldControl";
			this.Size = new System.Drawing.Size(200, 24);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion Component Designer generated code
	}
}
