/*
 * Shows a scrolling grid of clickable magazine covers and reports which cover was clicked.
 * AddCover builds one button widget per CoverDescriptor and keeps it in bitmapButtonWidgetList; a
 * cover reaches the MasterControl Widgets collection at once, or through EndUpdate when added
 * between BeginUpdate and EndUpdate. LayoutCovers places the widgets in wrapping rows and sets the
 * scroll extent; it runs after each add, after EndUpdate and on every resize. Each widget carries
 * its descriptor in Tag, so a widget click is turned into a CoverClicked event carrying that
 * descriptor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using WellaVia.Core;
using WellaVia.UI;

namespace WellaVia.Console
{
    public class CoversControl : MasterControl
    {
        //-----------------------------------------------------------------------
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set by BeginUpdate and cleared by EndUpdate; while true, AddCover only collects widgets,
        /// so a batch is laid out once instead of once per cover.
        /// </summary>
        private bool updating;

        /// <summary>
        /// Backing delegate for the CoverClicked event, kept as a field so OnCoverClicked can test
        /// it for null before raising it.
        /// </summary>
        private CoverClickedEventHandler coverClicked;

        //---------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }

        //---------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;

            this.AutoScroll = true;

            this.DoubleBuffered = true;

            this.Name = "CoversControl";

            this.Size = new System.Drawing.Size(306, 328);

            this.ResumeLayout(false);
        }

        //-----------------------------------------------------------------------
        public event CoverClickedEventHandler CoverClicked
        {
            add
            {
                coverClicked += value;
            }

            remove
            {
                coverClicked -= value;
            }
        }

        //-----------------------------------------------------------------------
        private Bitmap disabledBitmap = GradientImages.CoverEnabled;
        /// <summary>
        /// Every state image of a cover button is the same bitmap, so a cover looks the same
        /// whether disabled, enabled, pressed or selected.
        /// </summary>
        private Bitmap enabledBitmap = GradientImages.CoverEnabled;
        private Bitmap pressedBitmap = GradientImages.CoverEnabled;
        private Bitmap selectedBitmap = GradientImages.CoverEnabled;

        /// <summary>
        /// Holds every cover widget created by AddCover until ClearCovers; EndUpdate copies the
        /// whole list into Widgets.
        /// </summary>
        private List<BitmapButtonWidget> bitmapButtonWidgetList = new List<BitmapButtonWidget>();

        //-----------------------------------------------------------------------
        public CoversControl()
        {
            InitializeComponent();
        }

       //-----------------------------------------------------------------------
        public void BeginUpdate()
        {
            // Dropping the scroll extent here removes any scrollbar left from the previous set of
            // covers while the new batch is being added.
            updating = true;

            AutoScrollMinSize = Size.Empty;
        }

        //-----------------------------------------------------------------------
        public void EndUpdate()
        {
            updating = false;

            // Adds every widget in the list, not only those created since BeginUpdate, and then
            // lays them all out in one pass.
            Widgets.AddRange(bitmapButtonWidgetList.ToArray());

            LayoutCovers();
        }

        //-----------------------------------------------------------------------
        public void AddCover(CoverDescriptor coverDescriptor)
        {
            BitmapButtonWidget bitmapButtonWidgetCover = new BitmapButtonWidget();

            bitmapButtonWidgetCover.DisabledBitmap = disabledBitmap;
            bitmapButtonWidgetCover.EnabledBitmap = enabledBitmap;
            bitmapButtonWidgetCover.PressedBitmap = pressedBitmap;
            bitmapButtonWidgetCover.SelectedBitmap = selectedBitmap;
            // Copies the control's current font with a regular style, so each cover gets its own
            // Font object rather than sharing the control's.
            bitmapButtonWidgetCover.Font = new Font(Font, FontStyle.Regular);
            bitmapButtonWidgetCover.DisabledLabelColor = Color.FromArgb(187, 189, 193);
            bitmapButtonWidgetCover.EnabledLabelColor = Color.FromArgb(62, 69, 82);
            bitmapButtonWidgetCover.PressedLabelColor = Color.Black;
            bitmapButtonWidgetCover.SelectedLabelColor = Color.Black;
            bitmapButtonWidgetCover.LabelAlignment = StringAlignment.Center;
            bitmapButtonWidgetCover.LabelLineAlignment = StringAlignment.Near;
            bitmapButtonWidgetCover.FaceBitmap = coverDescriptor.Bitmap;
            bitmapButtonWidgetCover.FaceBitmapLocation = new Point(0, 0);
            // The label sits in a 130 by 40 strip starting 125 pixels down, so the title is drawn
            // beneath the cover image, centred horizontally and aligned to the top of the strip.
            bitmapButtonWidgetCover.LabelRectangle = new Rectangle(0, 125, 130, 40);
            bitmapButtonWidgetCover.Label = coverDescriptor.IssueDescriptor.Title;
            bitmapButtonWidgetCover.Click += new EventHandler(bitmapButtonWidgetCover_Click);
            bitmapButtonWidgetCover.Location = new Point(0, 0);
            // The descriptor travels in Tag so the shared click handler can recover which cover
            // was clicked without a lookup table.
            bitmapButtonWidgetCover.Tag = coverDescriptor;

            bitmapButtonWidgetList.Add(bitmapButtonWidgetCover);

            // Outside an update batch the cover is shown at once and the whole grid is laid out
            // again; inside one, EndUpdate does both later.
            if (!updating)
            {
                Widgets.Add(bitmapButtonWidgetCover);

                LayoutCovers();
            }
        }

        //-----------------------------------------------------------------------
        public void ClearCovers()
        {
            foreach (BitmapButtonWidget bitmapButtonWidgetCover in bitmapButtonWidgetList)
            {
                // A new delegate built from the same method and target compares equal to the one
                // added in AddCover, so this does detach the handler.
                bitmapButtonWidgetCover.Click -= new EventHandler(bitmapButtonWidgetCover_Click);
            }

            bitmapButtonWidgetList.Clear();

            Widgets.Clear();

            Invalidate();
        }

        //-----------------------------------------------------------------------
        protected virtual void OnCoverClicked(CoverClickedEventArgs e)
        {
            // Raises CoverClicked only when at least one handler is attached, since invoking a
            // null delegate would throw.
            if (coverClicked != null)
            {
                coverClicked(this, e);
            }
        }

        //-----------------------------------------------------------------------
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Rows are rebuilt on every resize because how many covers fit on a row depends on the
            // client width.
            LayoutCovers();
        }

        //-----------------------------------------------------------------------
        private void bitmapButtonWidgetCover_Click(object sender, EventArgs e)
        {
            BitmapButtonWidget bitmapButtonWidgetCover = (BitmapButtonWidget)sender;

            // The cast relies on AddCover having stored a CoverDescriptor in Tag; a widget with
            // any other Tag would throw here.
            CoverDescriptor coverDescriptor = (CoverDescriptor)bitmapButtonWidgetCover.Tag;

            OnCoverClicked(new CoverClickedEventArgs(coverDescriptor));
        }

        //-----------------------------------------------------------------------
        private void LayoutCovers()
        {
            // Clearing the scroll extent first means that, with no overflow found below, no
            // scrollbar remains.
            AutoScrollMinSize = Size.Empty;

            if (Widgets.Count == 0)
            {
                return;
            }

            int top = ClientRectangle.Top;
            int left = ClientRectangle.Left;
            // The right edge gets 5 pixels of slack, so a cover may overhang the client area
            // slightly and still stay on the current row.
            int right = ClientRectangle.Right + 5;
            int bottom = ClientRectangle.Bottom - 2 ;

            int x = left;
            int y = top + 4;

            foreach (Widget widget in Widgets)
            {
                // Wraps to a new row when the next widget would pass the right edge; each row
                // advances by the wrapping widget's height plus a 2 pixel gap, so rows assume
                // covers of equal height.
                if (x + widget.Width > right)
                {
                    x = left;

                    y += widget.Height + 2;

                    // This first pass only tests whether the covers fit, so it can stop at the
                    // first row that starts below the bottom; the second pass below places every
                    // widget anyway.
                    if (y > bottom)
                    {
                        break;
                    }
                }

                widget.Location = new Point(x, y);

                x += widget.Width;
            }

            // Accounts for the height of the last row, since y so far holds only its top. For
            // example, 165 pixel high covers on a 328 pixel high control put rows at 4 and 171;
            // the third row would start at 338, past the bottom of 326, so the second pass runs.
            y += Widgets[0].Height + 2;

            if (y > bottom)
            {
                x = left;
                y = top + 4;

                // Second pass: same flow as above but without stopping, so every cover gets a
                // position even below the visible area.
                foreach (Widget widget in Widgets)
                {
                    if (x + widget.Width > right)
                    {
                        x = left;

                        y += widget.Height + 2;
                    }

                    widget.Location = new Point(x, y);

                    x += widget.Width;
                }

                // Adds the last row's height to y, giving the total content height used as the
                // vertical scroll extent; the zero width asks for no horizontal scrolling.
                y += Widgets[0].Height;

                AutoScrollMinSize = new Size(0, y);
            }

            Invalidate();
        }
    }
}
