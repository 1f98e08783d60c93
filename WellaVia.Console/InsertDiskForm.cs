/*
 * Modal prompt that asks for a disk and closes with OK once a drive with one of the expected
 * volume labels appears. A timer, enabled from the start, checks the drives loaded by
 * RuntimeInformation.DVDManagerComponent every second; it stops while checking and restarts after
 * a miss. Cancel, Escape and Enter all set DialogResult to Cancel. The form paints its own frame
 * from tiled bitmaps, a gradient body, the title and a message; VerifyingDiskBegin and
 * VerifyingDiskFailed switch that message. Its top corners are clipped to a rounded region.
 */
using WellaVia.UI;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WellaVia.Console
{
    public class InsertDiskForm : MasterForm
    {
        /// <summary>
        /// Eight frame pieces: OnPaint draws the corners once and repeats the tiles along each
        /// edge, and the edge tile sizes also give the insets.
        /// </summary>
        private Bitmap bitmapTopLeftCorner = GradientImages.WindowFrameTopLeftCorner;
        private Bitmap bitmapTopTile = GradientImages.WindowFrameTopTile;
        private Bitmap bitmapTopRightCorner = GradientImages.WindowFrameTopRightCorner;
        private Bitmap bitmapLeftTile = GradientImages.WindowFrameLeftTile;
        private Bitmap bitmapRightTile = GradientImages.WindowFrameRightTile;
        private Bitmap bitmapBottomLeftCorner = GradientImages.WindowFrameBottomLeftCorner;
        private Bitmap bitmapBottomTile = GradientImages.WindowFrameBottomTile;
        private Bitmap bitmapBottomRightCorner = GradientImages.WindowFrameBottomRightCorner;
        /// <summary>
        /// Bold copy of the form font, used for the title and the message and disposed in Dispose.
        /// </summary>
        private Font boldFont;
        /// <summary>
        /// Frame thickness on each side, taken from the edge tiles in the constructor;
        /// ApplicationRectangle subtracts it.
        /// </summary>
        private int leftInset;
        private int topInset;
        private int rightInset;
        private int bottomInset;
        private StringFormat stringFormatTitle;
        private StringFormat stringFormatMessage;
        private string title;
        private string diskDisplayTitle;
        /// <summary>
        /// A loaded drive whose label equals any one of these counts as the disk being present; the
        /// comparison is exact and case-sensitive.
        /// </summary>
        private string[] volumeLabels;
        /// <summary>
        /// Chooses which message text is painted; only VerifyingDiskBegin and VerifyingDiskFailed
        /// change it.
        /// </summary>
        private bool verifyInProgress = false;
        private SpinnerWidget spinnerWidget;
        private BitmapButtonWidget bitmapButtonWidgetCancel;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerLookForDisk;

        /// <summary>
        /// InitializeComponent runs first, so the 364x104 client size and the Tahoma 11 px font
        /// already exist when the bold font, insets and Cancel position are worked out from them.
        /// </summary>
        internal InsertDiskForm(string title, string diskDisplayTitle, string[] volumeLabels)
        {
            InitializeComponent();
            boldFont = new Font(Font, FontStyle.Bold);
            AllowResize = false;
            DisableMove = true;

            this.leftInset = this.bitmapLeftTile.Width;
            this.topInset = this.bitmapTopTile.Height;
            this.rightInset = this.bitmapRightTile.Width;
            this.bottomInset = this.bitmapBottomTile.Height;

            this.title = "WellaVia - " + title;
            this.diskDisplayTitle = diskDisplayTitle;
            this.volumeLabels = volumeLabels;

            this.bitmapButtonWidgetCancel = new BitmapButtonWidget();
            this.bitmapButtonWidgetCancel.DisabledBitmap = GradientImages.SmallSingleButtonDisabled;
            this.bitmapButtonWidgetCancel.EnabledBitmap = GradientImages.SmallSingleButtonEnabled;
            this.bitmapButtonWidgetCancel.LatchedBitmap = GradientImages.SmallSingleButtonLatched;
            this.bitmapButtonWidgetCancel.PressedBitmap = GradientImages.SmallSingleButtonPressed;
            this.bitmapButtonWidgetCancel.SelectedBitmap = GradientImages.SmallSingleButtonSelected;
            this.bitmapButtonWidgetCancel.Label = "Cancel";
            this.bitmapButtonWidgetCancel.LabelAlignment = StringAlignment.Center;
            this.bitmapButtonWidgetCancel.LabelLineAlignment = StringAlignment.Center;
            // The label area is the whole button less 2 pixels at the bottom, so the centred text
            // sits slightly high.
            this.bitmapButtonWidgetCancel.LabelRectangle = new Rectangle(0, 0, this.bitmapButtonWidgetCancel.Width, this.bitmapButtonWidgetCancel.Height - 2);
            // A second bold font, separate from boldFont and held by the button; Dispose releases
            // it through the button's Font.
            this.bitmapButtonWidgetCancel.Font = new Font(this.Font, FontStyle.Bold);
            this.bitmapButtonWidgetCancel.DisabledLabelColor = Color.FromArgb(187, 189, 193);
            this.bitmapButtonWidgetCancel.EnabledLabelColor = Color.FromArgb(62, 69, 82);
            this.bitmapButtonWidgetCancel.PressedLabelColor = Color.FromArgb(62, 69, 82);
            this.bitmapButtonWidgetCancel.SelectedLabelColor = Color.FromArgb(62, 69, 82);
            this.bitmapButtonWidgetCancel.Click += new EventHandler(bitmapButtonWidgetCancel_Click);
            // Places the button 10 pixels in from the form's bottom-right corner, based on the
            // size set by InitializeComponent.
            this.bitmapButtonWidgetCancel.AnchorPoint = new Point(this.Width - this.bitmapButtonWidgetCancel.Width - 10, this.Height - this.bitmapButtonWidgetCancel.Height - 10);
            this.Widgets.Add(this.bitmapButtonWidgetCancel);

            this.spinnerWidget = new SpinnerWidget();
            // The message rectangle in OnPaint is laid out from this position and the spinner's
            // size.
            this.spinnerWidget.Location = new Point(12, 32);
            this.Widgets.Add(this.spinnerWidget);

            // The title is a single line with no wrapping or trimming, centred vertically in a box
            // one font height tall.
            this.stringFormatTitle = new StringFormat();
            this.stringFormatTitle.Alignment = StringAlignment.Near;
            this.stringFormatTitle.FormatFlags = StringFormatFlags.NoWrap;
            this.stringFormatTitle.LineAlignment = StringAlignment.Center;
            this.stringFormatTitle.Trimming = StringTrimming.None;

            // Unlike the title, the message may wrap; it is centred vertically within the
            // spinner's height.
            this.stringFormatMessage = new StringFormat();
            this.stringFormatMessage.Alignment = StringAlignment.Near;
            this.stringFormatMessage.LineAlignment = StringAlignment.Center;
            this.stringFormatMessage.Trimming = StringTrimming.None;
        }

        /// <summary>
        /// Neither this method nor VerifyingDiskFailed touches the timer, so drive polling carries
        /// on while verifying; Invalidate queues a repaint to show the new text.
        /// </summary>
        public void VerifyingDiskBegin()
        {
            this.verifyInProgress = true;
            base.Invalidate();
        }

        public void VerifyingDiskFailed()
        {
            this.verifyInProgress = false;
            base.Invalidate();
        }


        /// <summary>
        /// Convert.ToChar gives 27 for Escape and 13 for Enter, matching the characters KeyPress
        /// reports; both cancel, and setting DialogResult on a modal form closes it.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar(Keys.Escape))
            {
                e.Handled = true;
                DialogResult = DialogResult.Cancel;
            }
            else if (e.KeyChar == Convert.ToChar(Keys.Enter))
            {
                e.Handled = true;
                DialogResult = DialogResult.Cancel;
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// The background erase is skipped because OnPaint covers the whole client area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // do nothing
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The gradient is sized to the inner area but fills the whole client rectangle; the
            // brush repeats outside its own rectangle, and the frame is drawn over the edges
            // afterwards.
            using (LinearGradientBrush linearGradientBrush = new LinearGradientBrush(this.ApplicationRectangle, Color.FromArgb(190, 191, 193), Color.FromArgb(232, 232, 234), LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(linearGradientBrush, base.ClientRectangle);
            }

            e.Graphics.DrawImageUnscaled(this.bitmapTopLeftCorner, 0, 0);

            // Top edge tiles run from the end of the left corner to the start of the right corner,
            // and the last tile is cropped: width 364 with 10-pixel corners and 16-pixel tiles
            // gives a limit of 354 and a final 8-pixel slice at x 346.
            int topTileRightLimit = base.Width - this.bitmapTopRightCorner.Width;
            int topTileX = this.bitmapTopLeftCorner.Width;
            while (topTileX < topTileRightLimit)
            {
                int topTileWidth = Math.Min(this.bitmapTopTile.Width, topTileRightLimit - topTileX);
                e.Graphics.DrawImage(this.bitmapTopTile, new Rectangle(topTileX, 0, topTileWidth, this.bitmapTopTile.Height), new Rectangle(0, 0, topTileWidth, this.bitmapTopTile.Height), GraphicsUnit.Pixel);
                topTileX += this.bitmapTopTile.Width;
            }
            e.Graphics.DrawImageUnscaled(this.bitmapTopRightCorner, base.Width - this.bitmapTopRightCorner.Width, 0);

            // Left and right edges tile downward between their corners in the same way, cropping
            // the last tile's height.
            int leftTileBottomLimit = base.Height - this.bitmapBottomLeftCorner.Height;
            int leftTileY = this.bitmapTopLeftCorner.Height;
            while (leftTileY < leftTileBottomLimit)
            {
                int leftTileHeight = Math.Min(this.bitmapLeftTile.Height, leftTileBottomLimit - leftTileY);
                e.Graphics.DrawImage(this.bitmapLeftTile, new Rectangle(0, leftTileY, this.bitmapLeftTile.Width, leftTileHeight), new Rectangle(0, 0, this.bitmapLeftTile.Width, leftTileHeight), GraphicsUnit.Pixel);
                leftTileY += this.bitmapLeftTile.Height;
            }

            int rightTileBottomLimit = base.Height - this.bitmapBottomRightCorner.Height;
            int rightTileY = this.bitmapTopRightCorner.Height;
            while (rightTileY < rightTileBottomLimit)
            {
                int rightTileHeight = Math.Min(this.bitmapRightTile.Height, rightTileBottomLimit - rightTileY);
                e.Graphics.DrawImage(this.bitmapRightTile, new Rectangle(base.Width - this.bitmapRightTile.Width, rightTileY, this.bitmapRightTile.Width, rightTileHeight), new Rectangle(0, 0, this.bitmapRightTile.Width, rightTileHeight), GraphicsUnit.Pixel);
                rightTileY += this.bitmapRightTile.Height;
            }

            e.Graphics.DrawImageUnscaled(this.bitmapBottomLeftCorner, 0, base.Height - this.bitmapBottomLeftCorner.Height);

            // Bottom edge tiles between the bottom corners, aligned to the bottom of the form,
            // with the same cropping.
            int bottomTileRightLimit = base.Width - this.bitmapBottomRightCorner.Width;
            int bottomTileX = this.bitmapBottomLeftCorner.Width;
            while (bottomTileX < bottomTileRightLimit)
            {
                int bottomTileWidth = Math.Min(this.bitmapBottomTile.Width, bottomTileRightLimit - bottomTileX);
                e.Graphics.DrawImage(this.bitmapBottomTile, new Rectangle(bottomTileX, base.Height - this.bitmapBottomTile.Height, bottomTileWidth, this.bitmapBottomTile.Height), new Rectangle(0, 0, bottomTileWidth, this.bitmapBottomTile.Height), GraphicsUnit.Pixel);
                bottomTileX += this.bitmapBottomTile.Width;
            }
            e.Graphics.DrawImageUnscaled(this.bitmapBottomRightCorner, base.Width - this.bitmapBottomRightCorner.Width, base.Height - this.bitmapBottomRightCorner.Height);

            using (SolidBrush solidBrush = new SolidBrush(Color.Black))
            {
                // The title box starts at (8, 4) and is one bold-font line tall.
                e.Graphics.DrawString(title, boldFont, solidBrush, new Rectangle(8, 4, base.Width - 8, boldFont.Height), this.stringFormatTitle);
            }

            // With diskDisplayTitle "Disc 2" this gives "Please insert Disc 2..." or, while
            // verifying, "Verifying Disc 2...".
            string text = string.Format(verifyInProgress ? "Verifying {0}..." : "Please insert {0}...", diskDisplayTitle);
            // Starts 6 pixels right of the spinner and ends 12 pixels before the form's right
            // edge, covering the spinner's height.
            Rectangle rectangle = new Rectangle(spinnerWidget.Right + 6, spinnerWidget.Top, base.Width - spinnerWidget.Right - 12 - 6, spinnerWidget.Height);
            using (SolidBrush solidBrush = new SolidBrush(Color.Black))
            {
                e.Graphics.DrawString(text, boldFont, solidBrush, rectangle, this.stringFormatMessage);
            }

            // Called after the custom drawing, so whatever the base class paints lands on top of
            // it.
            base.OnPaint(e);
        }

        /// <summary>
        /// Rebuilds the clip region on each size change, because the right-hand corner cut is
        /// placed from Width.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            RoundFormEdges();
        }

        /// <summary>
        /// Stopping the timer means ticks cannot stack up while the drive list is read; after a
        /// miss it is restarted, and after a match it stays stopped as the form closes with OK.
        /// </summary>
        private void timerLookForDisk_Tick(object sender, EventArgs e)
        {
            timerLookForDisk.Stop();
            try
            {
                foreach (OurDriveInfo ourDriveInfo in RuntimeInformation.DVDManagerComponent.LoadedOurDriveInfoCollection)
                {
                    foreach (string volumeLabel in volumeLabels)
                    {
                        if (ourDriveInfo.VolumeLabel == volumeLabel)
                        {
                            DialogResult = DialogResult.OK;
                            Close();
                            return;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            timerLookForDisk.Start();
        }

        private void bitmapButtonWidgetCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Area inside the frame: for example width 364 with 6-pixel side tiles gives an inner
        /// width of 352, starting at leftInset.
        /// </summary>
        private Rectangle ApplicationRectangle
        {
            get { return new Rectangle(leftInset, topInset, Width - leftInset - rightInset, Height - topInset - bottomInset); }
        }

        private void InitializeObject()
        {
        }

        /// <summary>
        /// Cuts a stepped curve from the top-left and top-right corners: rows 0 to 5 lose 6, 4, 3,
        /// 2, 1 and 1 pixels from each side, and the bottom corners stay square.
        /// </summary>
        private void RoundFormEdges()
        {
            Region region = new Region(ClientRectangle);

            // top edge
            region.Exclude(new Rectangle(0, 0, 6, 1));
            region.Exclude(new Rectangle(0, 1, 4, 1));
            region.Exclude(new Rectangle(0, 2, 3, 1));
            region.Exclude(new Rectangle(0, 3, 2, 1));
            region.Exclude(new Rectangle(0, 4, 1, 2));

            // right edge
            region.Exclude(new Rectangle(Width - 6, 0, 6, 1));
            region.Exclude(new Rectangle(Width - 4, 1, 4, 1));
            region.Exclude(new Rectangle(Width - 3, 2, 3, 1));
            region.Exclude(new Rectangle(Width - 2, 3, 2, 1));
            region.Exclude(new Rectangle(Width - 1, 4, 1, 2));

            // apply region
            Region = region;
        }

        /// <summary>
        /// The fonts and string formats made in code are not held in components, so they are
        /// disposed by hand here, and only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                boldFont.Dispose();
                bitmapButtonWidgetCancel.Font.Dispose();
                stringFormatTitle.Dispose();
                stringFormatMessage.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
            this.timerLookForDisk = new global::System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timerLookForDisk
            // 
            this.timerLookForDisk.Enabled = true;
            this.timerLookForDisk.Interval = 1000;
            this.timerLookForDisk.Tick += new global::System.EventHandler(this.timerLookForDisk_Tick);
            // 
            // InsertDiskForm
            // 
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new global::System.Drawing.Size(364, 104);
            this.Font = new global::System.Drawing.Font("Tahoma", 11F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Pixel);
            this.MinimizeBox = false;
            this.Name = "InsertDiskForm";
            this.ShowInTaskbar = false;
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "InsertDiskForm";
            this.ResumeLayout(false);

        }
    }
}
