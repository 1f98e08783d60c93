/*
 * Dialog over CustomForm that lists reading lists, each drawn with an icon and title, and returns
 * the chosen list's ID. The descriptor constructor wraps each descriptor in a private
 * SourcesEntryReadingList; InitializeObject then builds the OK and Cancel bitmap buttons, puts the
 * list box inside a titled container and fills it. SelectedIndexChanged tracks the choice once
 * initialized is set. OK and Enter refuse to close without a selection, Escape and Cancel close
 * with Cancel, and the caller reads ReadingListID afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WellaVia.UI;

namespace WellaVia.Console
{
	/// <summary>
	/// A form that lets a user select a reading list.
	/// </summary>
	public class SelectReadingListForm : CustomForm
	{
		/// <summary>
		/// Creates the form.
		/// </summary>
		public SelectReadingListForm()
		{
			// Uses the untitled CustomForm constructor and shows an empty list.
			this.InitializeComponent();

			this.InitializeObject();
		}

		/// <summary>
		/// Creates the form with the given reading lists that should be displayed in it.
		/// </summary>
		public SelectReadingListForm(ReadingListDescriptor[] readingListDescriptorArray)
			: base("WellaVia - Add Article to Reading List")
		{
			this.InitializeComponent();

			// A null array throws here, so callers must handle the null GetReadingLists returns
			// when there are no lists.
			foreach (ReadingListDescriptor readingListDescriptor in readingListDescriptorArray)
			{
				this.sourcesEntryReadingListList.Add(new SourcesEntryReadingList(readingListDescriptor.ReadingListID, readingListDescriptor.Title));
			}

			// Runs after the list is filled because InitializeObject copies it into the list box.
			this.InitializeObject();
		}

		/// <summary>
		/// The id of the selected reading list.
		/// </summary>
		public long ReadingListID
		{
			get
			{
				// -1 until the user selects a row, including after Cancel with nothing chosen.
				if (this.selectedSourcesEntryReadingList == null)
				{
					return -1;
				}

				return this.selectedSourcesEntryReadingList.ReadingListID;
			}
		}

		/// <summary>
		/// Handles cancel and confirm via keyboard.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Keys.Escape and Keys.Enter convert to the escape and carriage-return characters that
			// KeyPress reports.
			if (e.KeyChar == Convert.ToChar(Keys.Escape)) // Escape
			{
				e.Handled = true;
				this.DialogResult = DialogResult.Cancel;
			}
			else if (e.KeyChar == Convert.ToChar(Keys.Enter)) // Enter
			{
				e.Handled = true;
				// Enter goes through the same check as the OK button, so it cannot close the
				// dialog without a selection.
				this.bitmapButtonWidgetOK_Click(this, EventArgs.Empty);
			}

			base.OnKeyPress(e);
		}

		/// <summary>
		/// Responsible for drawing a cell in the sources list box.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void listBoxSources_DrawItem(object sender, DrawItemEventArgs e)
		{
			// Selected rows get the system highlight; others alternate white and light grey by
			// index parity.
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				e.DrawBackground();
			}
			else
			{
				Color gridColor = (e.Index % 2 == 0) ? Color.White : Color.FromArgb(240, 240, 241);
				using (SolidBrush gridBrush = new SolidBrush(gridColor))
				{
					e.Graphics.FillRectangle(gridBrush, e.Bounds);
				}
			}

			// Returns after the background so an empty list box still gets a painted row.
			if (e.Index == -1) return;

			SourcesEntryReadingList item = this.listBoxSources.Items[e.Index] as SourcesEntryReadingList;
			if (item == null) return;

			e.Graphics.DrawImageUnscaled(item.Bitmap, e.Bounds.X + 2, e.Bounds.Y + 2);

			// Text starts 22 px in, after the icon drawn 2 px from the left, and is 24 px narrower
			// so it stops 2 px before the right edge.
			Rectangle textRectangle = new Rectangle(e.Bounds.X + 22, e.Bounds.Y, e.Bounds.Width - 24, e.Bounds.Height);

			using (SolidBrush brush = new SolidBrush(e.ForeColor))
			{
				e.Graphics.DrawString(item.Title, e.Font, brush, textRectangle, this.leftTextStringFormat);
			}
		}

		/// <summary>
		/// Sets the height of a cell.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void listBoxSources_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			// With the variable owner-draw mode every row asks for its height here; 24 px wins
			// unless the font is taller than 22 px.
			e.ItemHeight = Math.Max(24, listBoxSources.Font.Height + 2);
		}

		/// <summary>
		/// Handles selection of an item.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void listBoxSources_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignores the SelectedIndex = -1 reset that InitializeObject makes while filling the
			// list.
			if (!this.initialized) return;

			if (this.listBoxSources.SelectedIndex == -1)
			{
				this.selectedSourcesEntryReadingList = null;
				return;
			}

			// Holds the row object itself; ReadingListID reads its ID after the dialog closes.
			this.selectedSourcesEntryReadingList = this.listBoxSources.Items[this.listBoxSources.SelectedIndex] as SourcesEntryReadingList;
		}

		/// <summary>
		/// Confirms the selection, or asks the user to select a reading list first.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bitmapButtonWidgetOK_Click(object sender, EventArgs e)
		{
			// Shows a message and keeps the dialog open when nothing is selected.
			if (this.selectedSourcesEntryReadingList == null)
			{
				MessageForm.Show(this, "WellaVia - Add Article to Reading List", "Please select a reading list.", MessageFormIcon.Info, MessageFormButtons.OK);
				return;
			}

			// Setting DialogResult closes the dialog and hands OK to the caller.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Cancels the dialog.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bitmapButtonWidgetCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Ownerdraw class used by the sources list box.
		/// </summary>
		private class SourcesEntryReadingList
		{
			/// <summary>
			/// Holds one list's ID and title for the owner-drawn list box.
			/// </summary>
			public SourcesEntryReadingList(long readingListID, string title)
			{
				this.readingListID = readingListID;
				this.title = title;
			}

			/// <summary>
			/// The icon to display next to the title of the reading list.
			/// </summary>
			public Bitmap Bitmap
			{
				get { return this.bitmap; }
			}

			/// <summary>
			/// The title of the reading list.
			/// </summary>
			public string Title
			{
				get { return this.title; }
			}

			/// <summary>
			/// The id of the reading list.
			/// </summary>
			public long ReadingListID
			{
				get { return this.readingListID; }
			}

			private string title;
			private long readingListID;
			/// <summary>
			/// Every entry shows the same GradientImages icon.
			/// </summary>
			private Bitmap bitmap = GradientImages.ReadingListIcon;
		}

		/// <summary>
		/// Initializes the object.
		/// </summary>
		private void InitializeObject()
		{
			// Titles stay on one line and end with an ellipsis when too long.
			this.leftTextStringFormat = new StringFormat();
			this.leftTextStringFormat.Alignment = StringAlignment.Near;
			this.leftTextStringFormat.LineAlignment = StringAlignment.Center;
			this.leftTextStringFormat.Trimming = StringTrimming.EllipsisCharacter;
			this.leftTextStringFormat.FormatFlags = StringFormatFlags.NoWrap;

			this.bitmapButtonWidgetCancel = new BitmapButtonWidget();
			this.bitmapButtonWidgetCancel.DisabledBitmap = GradientImages.SmallSingleButtonDisabled;
			this.bitmapButtonWidgetCancel.EnabledBitmap = GradientImages.SmallSingleButtonEnabled;
			this.bitmapButtonWidgetCancel.LatchedBitmap = GradientImages.SmallSingleButtonLatched;
			this.bitmapButtonWidgetCancel.PressedBitmap = GradientImages.SmallSingleButtonPressed;
			this.bitmapButtonWidgetCancel.SelectedBitmap = GradientImages.SmallSingleButtonSelected;
			this.bitmapButtonWidgetCancel.Label = "Cancel";
			this.bitmapButtonWidgetCancel.LabelAlignment = StringAlignment.Center;
			this.bitmapButtonWidgetCancel.LabelLineAlignment = StringAlignment.Center;
			// The label area is 2 px shorter than the button, raising the centred text slightly.
			this.bitmapButtonWidgetCancel.LabelRectangle = new Rectangle(0, 0, this.bitmapButtonWidgetCancel.Width, this.bitmapButtonWidgetCancel.Height - 2);
			// This font and the OK button's font are created here and disposed in Dispose.
			this.bitmapButtonWidgetCancel.Font = new Font(this.Font, FontStyle.Bold);
			this.bitmapButtonWidgetCancel.DisabledLabelColor = Color.FromArgb(0xBB, 0xBD, 0xC1);
			this.bitmapButtonWidgetCancel.EnabledLabelColor = Color.FromArgb(0x3E, 0x45, 0x52);
			this.bitmapButtonWidgetCancel.PressedLabelColor = Color.FromArgb(0x3E, 0x45, 0x52);
			this.bitmapButtonWidgetCancel.SelectedLabelColor = Color.FromArgb(0x3E, 0x45, 0x52);
			this.bitmapButtonWidgetCancel.Click += new EventHandler(bitmapButtonWidgetCancel_Click);
			// Cancel sits 10 px from the right and bottom edges, computed from the form's size at
			// construction.
			this.bitmapButtonWidgetCancel.AnchorPoint = new Point(this.Width - this.bitmapButtonWidgetCancel.Width - 10, this.Height - this.bitmapButtonWidgetCancel.Height - 10);

			this.Widgets.Add(this.bitmapButtonWidgetCancel);

			this.bitmapButtonWidgetOK = new BitmapButtonWidget();
			this.bitmapButtonWidgetOK.DisabledBitmap = GradientImages.SmallSingleButtonDisabled;
			this.bitmapButtonWidgetOK.EnabledBitmap = GradientImages.SmallSingleButtonEnabled;
			this.bitmapButtonWidgetOK.LatchedBitmap = GradientImages.SmallSingleButtonLatched;
			this.bitmapButtonWidgetOK.PressedBitmap = GradientImages.SmallSingleButtonPressed;
			this.bitmapButtonWidgetOK.SelectedBitmap = GradientImages.SmallSingleButtonSelected;
			this.bitmapButtonWidgetOK.Font = new Font(this.Font, FontStyle.Bold);
			this.bitmapButtonWidgetOK.DisabledLabelColor = Color.FromArgb(0xBB, 0xBD, 0xC1);
			this.bitmapButtonWidgetOK.EnabledLabelColor = Color.FromArgb(0x3E, 0x45, 0x52);
			this.bitmapButtonWidgetOK.PressedLabelColor = Color.FromArgb(0x3E, 0x45, 0x52);
			this.bitmapButtonWidgetOK.SelectedLabelColor = Color.FromArgb(0x3E, 0x45, 0x52);
			this.bitmapButtonWidgetOK.Label = "OK";
			this.bitmapButtonWidgetOK.LabelAlignment = StringAlignment.Center;
			this.bitmapButtonWidgetOK.LabelLineAlignment = StringAlignment.Center;
			this.bitmapButtonWidgetOK.LabelRectangle = new Rectangle(0, 0, this.bitmapButtonWidgetOK.Width, this.bitmapButtonWidgetOK.Height - 2);
			this.bitmapButtonWidgetOK.Click += new EventHandler(bitmapButtonWidgetOK_Click);
			// OK's right edge is at Width - cancel width - 14 and Cancel starts at Width - cancel
			// width - 10, leaving a 4 px gap between them.
			this.bitmapButtonWidgetOK.AnchorPoint = new Point(this.Width - this.bitmapButtonWidgetCancel.Width - 14 - this.bitmapButtonWidgetOK.Width, this.Height - this.bitmapButtonWidgetOK.Height - 10);

			this.Widgets.Add(this.bitmapButtonWidgetOK);

			this.titledContainerControlSources.AddColumnDescriptor(new ColumnDescriptor("ReadingLists", "Reading Lists", 4, 200));
			// The list box becomes the container's child.
			this.titledContainerControlSources.ChildControl = this.listBoxSources;

			this.listBoxSources.Items.AddRange(this.sourcesEntryReadingListList.ToArray());
			// No row starts selected, so OK asks for a choice until the user picks one.
			this.listBoxSources.SelectedIndex = -1;

			// From here on SelectedIndexChanged updates the selection.
			this.initialized = true;
		}

		private StringFormat leftTextStringFormat;
		private BitmapButtonWidget bitmapButtonWidgetOK;
		private BitmapButtonWidget bitmapButtonWidgetCancel;
		/// <summary>
		/// Contains reference to list of available sources.
		/// </summary>
		private List<SourcesEntryReadingList> sourcesEntryReadingListList = new List<SourcesEntryReadingList>();
		/// <summary>
		/// Contains reference to the selected reading list.
		/// </summary>
		private SourcesEntryReadingList selectedSourcesEntryReadingList;
		/// <summary>
		/// False during setup so SelectedIndexChanged ignores changes made by InitializeObject.
		/// </summary>
		private bool initialized;
		private IContainer components;
		private ListBox listBoxSources;
		private TitledContainerControl titledContainerControlSources;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Both constructors run InitializeObject, so the button fonts and string format exist
			// whenever disposing is true.
			if (disposing)
			{
				this.bitmapButtonWidgetOK.Font.Dispose();
				this.bitmapButtonWidgetCancel.Font.Dispose();
				this.leftTextStringFormat.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listBoxSources = new System.Windows.Forms.ListBox();
			this.titledContainerControlSources = new TitledContainerControl();
			this.SuspendLayout();
			//
			// listBoxSources
			//
			this.listBoxSources.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listBoxSources.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.listBoxSources.FormattingEnabled = true;
			this.listBoxSources.IntegralHeight = false;
			this.listBoxSources.Location = new System.Drawing.Point(89, 160);
			this.listBoxSources.Name = "listBoxSources";
			this.listBoxSources.Size = new System.Drawing.Size(120, 95);
			this.listBoxSources.TabIndex = 1;
			this.listBoxSources.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxSources_DrawItem);
			this.listBoxSources.SelectedIndexChanged += new System.EventHandler(this.listBoxSources_SelectedIndexChanged);
			this.listBoxSources.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBoxSources_MeasureItem);
			//
			// titledContainerControlSources
			//
			this.titledContainerControlSources.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.titledContainerControlSources.ChildControl = null;
			this.titledContainerControlSources.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.titledContainerControlSources.Location = new System.Drawing.Point(12, 35);
			this.titledContainerControlSources.Name = "titledContainerControlSources";
			this.titledContainerControlSources.Size = new System.Drawing.Size(282, 355);
			this.titledContainerControlSources.TabIndex = 3;
			//
			// SelectReadingListForm
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(306, 435);
			this.Controls.Add(this.listBoxSources);
			this.Controls.Add(this.titledContainerControlSources);
			this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.MaximizeBox = true;
			this.MinimizeBox = false;
			this.Name = "SelectReadingListForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SelectReadingListForm";
			this.ResumeLayout(false);

		}

		#endregion
	}
}
