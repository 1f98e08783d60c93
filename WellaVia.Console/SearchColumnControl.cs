using System;
using System.Drawing;
using System.Windows.Forms;

namespace WellaVia.Console
{
	/// <summary>
	/// A column of the browse-by-category panel: a TitledContainerControl (its title bar and
	/// column titles) whose child is a search box over the ListBox. The column honours its
	/// Padding, so that columns docked side by side keep a gap.
	/// </summary>
	public class SearchColumnControl : UserControl
	{
		#region variables

		private ListBox listBox;
		private bool locked;
		#endregion variables

		private WellaVia.Console.TitledContainerControl titledContainerControl;
		private System.Windows.Forms.Panel panelSearchColumn;
		private System.Windows.Forms.TextBox textBoxSearch;

		#region events

		public event EventHandler SearchTextChanged;
		#endregion events

		#region constructor

		public SearchColumnControl()
		{
			InitializeComponent();

			// The panel with the search box becomes the container's child, so a list box set later
			// sits inside the titled frame.
			titledContainerControl.ChildControl = panelSearchColumn;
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
				// The previous list box is detached so that only one list ever sits in the panel.
				if (listBox != null)
				{
					listBox.Parent = null;
				}

				listBox = value;

				if (listBox != null)
				{
					listBox.Parent = panelSearchColumn;
					listBox.Dock = DockStyle.Fill;
					// Docking runs from the back of the z-order, so the list box must be frontmost
					// to fill only the space left below the search box docked at the top.
					listBox.BringToFront();
				}
			}
		}

		public string SearchText
		{
			get
			{
				// Blank or whitespace-only text reads as null, so callers test for null rather
				// than for an empty string.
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

				// The title bar shows the lock: its column titles are grayed
				titledContainerControl.ForeColor = locked ? SystemColors.GrayText : SystemColors.ControlText;
			}
		}

		public void AddColumnDescriptor(ColumnDescriptor columnDescriptor)
		{
			titledContainerControl.AddColumnDescriptor(columnDescriptor);
		}

		#region overrides

		protected virtual void OnSearchTextChanged(EventArgs e)
		{
			if (SearchTextChanged != null)
			{
				SearchTextChanged(this, e);
			}
		}

		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			base.OnInvalidated(e);

			// The column titles are drawn by the titled container
			titledContainerControl.Invalidate();
		}
		#endregion overrides

		#region event handlers

		private void textBoxSearch_TextChanged(object sender, EventArgs e)
		{
			// Raised on every edit, including assignments made through SearchText.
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
			this.titledContainerControl = new WellaVia.Console.TitledContainerControl();
			this.panelSearchColumn = new System.Windows.Forms.Panel();
			this.textBoxSearch = new System.Windows.Forms.TextBox();
			this.panelSearchColumn.SuspendLayout();
			this.SuspendLayout();
			// 
			// titledContainerControl
			// 
			this.titledContainerControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.titledContainerControl.Name = "titledContainerControl";
			this.titledContainerControl.TabIndex = 0;
			// 
			// panelSearchColumn
			// 
			this.panelSearchColumn.BackColor = System.Drawing.Color.White;
			this.panelSearchColumn.Controls.Add(this.textBoxSearch);
			this.panelSearchColumn.ForeColor = System.Drawing.SystemColors.ControlText;
			this.panelSearchColumn.Name = "panelSearchColumn";
			this.panelSearchColumn.Size = new System.Drawing.Size(200, 200);
			this.panelSearchColumn.TabIndex = 0;
			// 
			// textBoxSearch
			// 
			this.textBoxSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxSearch.Dock = System.Windows.Forms.DockStyle.Top;
			this.textBoxSearch.Name = "textBoxSearch";
			this.textBoxSearch.Size = new System.Drawing.Size(200, 20);
			this.textBoxSearch.TabIndex = 0;
			this.textBoxSearch.TextChanged += new System.EventHandler(this.textBoxSearch_TextChanged);
			// 
			// SearchColumnControl
			// 
			this.Controls.Add(this.titledContainerControl);
			this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.Name = "SearchColumnControl";
			this.panelSearchColumn.ResumeLayout(false);
			this.panelSearchColumn.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion Component Designer generated code
	}
}
