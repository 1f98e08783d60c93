using System;
using System.Drawing;
using System.Windows.Forms;

namespace WellaVia.Console
{
	/// <summary>
	/// A TitledContainerControl whose child is a search box over a ListBox: the title bar and
	/// its column titles are TitledContainerControl's.
	/// </summary>
	public class SearchColumnControl : TitledContainerControl
	{
		#region variables

		private ListBox listBox;
		private bool locked;
		#endregion variables

		private System.Windows.Forms.Panel panelSearchColumn;
		private System.Windows.Forms.TextBox textBoxSearch;

		#region events

		public event EventHandler SearchTextChanged;
		#endregion events

		#region constructor

		public SearchColumnControl()
		{
			InitializeComponent();

			ChildControl = panelSearchColumn;
		}
		#endregion constructor

		public ListBox ListBox
		{
			get
			{
				return listBox;
			}
			set
			{
				if (listBox != null)
				{
					listBox.Parent = null;
				}

				listBox = value;

				if (listBox != null)
				{
					listBox.Parent = panelSearchColumn;
					listBox.Bounds = new Rectangle(0, textBoxSearch.Bottom - 1, panelSearchColumn.Width, panelSearchColumn.Height - textBoxSearch.Bottom + 1);
					listBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				}
			}
		}

		public string SearchText
		{
			get
			{
				string searchText = textBoxSearch.Text.Trim();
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

		public bool Locked
		{
			get
			{
				return locked;
			}
			set
			{
				locked = value;
				textBoxSearch.Enabled = !locked;
				Invalidate();
			}
		}

		#region overrides

		protected virtual void OnSearchTextChanged(EventArgs e)
		{
			if (SearchTextChanged != null)
			{
				SearchTextChanged(this, e);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (locked)
			{
				// Wash out the title bar: the column is locked to its selection
				Rectangle titleBarRectangle = new Rectangle(1, 1, Width - 2, panelSearchColumn.Parent.Top - 2);
				using (SolidBrush lockedSolidBrush = new SolidBrush(Color.FromArgb(160, 238, 238, 238)))
				{
					e.Graphics.FillRectangle(lockedSolidBrush, titleBarRectangle);
				}
			}
		}
		#endregion overrides

		#region event handlers

		private void textBoxSearch_TextChanged(object sender, EventArgs e)
		{
			OnSearchTextChanged(EventArgs.Empty);
		}
		#endregion event handlers

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelSearchColumn = new System.Windows.Forms.Panel();
			this.textBoxSearch = new System.Windows.Forms.TextBox();
			this.panelSearchColumn.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelSearchColumn
			// 
			this.panelSearchColumn.BackColor = System.Drawing.Color.White;
			this.panelSearchColumn.Controls.Add(this.textBoxSearch);
			this.panelSearchColumn.Name = "panelSearchColumn";
			this.panelSearchColumn.Size = new System.Drawing.Size(200, 200);
			this.panelSearchColumn.TabIndex = 0;
			// 
			// textBoxSearch
			// 
			this.textBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxSearch.Name = "textBoxSearch";
			this.textBoxSearch.Size = new System.Drawing.Size(200, 20);
			this.textBoxSearch.TabIndex = 0;
			this.textBoxSearch.TextChanged += new System.EventHandler(this.textBoxSearch_TextChanged);
			// 
			// SearchColumnControl
			// 
			this.Name = "SearchColumnControl";
			this.panelSearchColumn.ResumeLayout(false);
			this.panelSearchColumn.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion Component Designer generated code
	}
}
