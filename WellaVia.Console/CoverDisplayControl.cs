/*
 * Shows one issue's title and cover image in a control that paints itself, and loads the cover
 * file on a background worker so the UI thread never waits on disk. Setting IssueDescriptor drops
 * the old cover, updates the title and starts the worker. DoWork loads a bitmap into
 * loadedCoverBitmap, and RunWorkerCompleted either moves it into coverBitmap for painting or, if
 * the descriptor changed during the load, starts a new load. OnPaint fits the cover below the
 * title and records where it drew it in bitmapRectangle, which OnClick hit-tests before raising
 * OpenIssue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WellaVia.UI;
using WellaVia.Core;
using System.IO;

namespace WellaVia.Console
{
    // Reference: http://msdn.microsoft.com/en-us/library/xt1kx090.aspx

    public class CoverDisplayControl : MasterControl
    {
        private System.ComponentModel.IContainer components;
        private System.ComponentModel.BackgroundWorker backgroundWorkerLoadCover;

        /// <summary>
        /// Only the cover bitmap is owned and disposed here; the shadow bitmaps come from
        /// GradientImages and are not disposed by this control.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            if( disposing && this.coverBitmap != null )
            {
                this.coverBitmap.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.backgroundWorkerLoadCover = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // backgroundWorkerLoadCover
            // 
            this.backgroundWorkerLoadCover.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerLoadCover_DoWork);
            this.backgroundWorkerLoadCover.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerLoadCover_RunWorkerCompleted);
            // 
            // CoverDisplayControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "CoverDisplayControl";
            this.Size = new System.Drawing.Size(574, 546);
            this.ResumeLayout(false);

        }


        #endregion

        /// <summary>
        /// The issue currently shown; null means an empty control with no title and no cover.
        /// </summary>
        private IssueDescriptor issueDescriptor;

        /// <summary>
        /// Written by DoWork on the worker thread; RunWorkerCompleted hands it over only when the
        /// load still matches the current descriptor, after which coverBitmap refers to the same
        /// bitmap.
        /// </summary>
        private Bitmap loadedCoverBitmap;
        /// <summary>
        /// The bitmap OnPaint draws; null while a load is pending, when no cover file exists, or
        /// when loading failed.
        /// </summary>
        private Bitmap coverBitmap;

        /// <summary>
        /// Client-area rectangle where the cover was last painted, possibly scaled; OnClick tests
        /// the mouse position against it.
        /// </summary>
        private Rectangle bitmapRectangle;
        #region Event Declarations

        public event OpenIssueEventHandler OpenIssue;

        #endregion

        #region Widget and Behavior Declarations
        private TextDisplayWidget textDisplayWidgetTitle;
        #endregion

        #region Image Resources
        /// <summary>
        /// Drawn only around a scaled-down cover, in order: top-right corner, right edge tiled
        /// downward, bottom-right corner, bottom edge tiled across, bottom-left corner.
        /// </summary>
        private Bitmap bitmapPageShadowTopRight = GradientImages.PageShadowTopRight;
        private Bitmap bitmapPageShadowBottomRight = GradientImages.PageShadowBottomRight;
        private Bitmap bitmapPageShadowRightFill = GradientImages.PageShadowRightFill;

        private Bitmap bitmapPageShadowBottomLeft = GradientImages.PageShadowBottomLeft;
        private Bitmap bitmapPageShadowBottomFill = GradientImages.PageShadowBottomFill;
        #endregion

        /// <summary>
        /// InitializeComponent must run first because the title widget takes its width and font
        /// from the control. With the designer width of 574, the widget is 568 wide, leaving 3
        /// pixels on each side.
        /// </summary>
        public CoverDisplayControl()
        {
            InitializeComponent();

            this.textDisplayWidgetTitle = new TextDisplayWidget();
            this.textDisplayWidgetTitle.Location = new Point(3, 3);
            this.textDisplayWidgetTitle.Size = new Size(this.Width - 6, this.Font.Height + 2);
            this.textDisplayWidgetTitle.DisplayText = string.Empty;
            this.textDisplayWidgetTitle.Font = this.Font;
            this.textDisplayWidgetTitle.Alignment = StringAlignment.Center;
            this.textDisplayWidgetTitle.LineAlignment = StringAlignment.Center;
            this.textDisplayWidgetTitle.Color = Color.FromArgb(62, 69, 82);

            this.Widgets.Add(this.textDisplayWidgetTitle);
        }

        public IssueDescriptor IssueDescriptor
        {
            get
            {
                return this.issueDescriptor;
            }
            set
            {
                this.issueDescriptor = value;
                // The previous issue's cover is released before repainting, so the control never
                // shows an old cover under a new title while the next one loads.
                if(this.coverBitmap != null)
                {
                    this.coverBitmap.Dispose();
                    this.coverBitmap = null;
                }
                this.Invalidate();
                if (this.issueDescriptor == null)
                {
                    this.textDisplayWidgetTitle.DisplayText = null;
                    return;
                }
                // The title's line break becomes a separator for the single-line widget, e.g.
                // "Issue 12\r\nJan 5, 1990" becomes "Issue 12 - Jan 5, 1990".
                this.textDisplayWidgetTitle.DisplayText = this.issueDescriptor.Title.Replace("\r\n", " - ");
                // A cover still loading is followed by this one's when it completes.
                if (!this.backgroundWorkerLoadCover.IsBusy)
                {
                    this.backgroundWorkerLoadCover.RunWorkerAsync();
                }
            }
        }

        protected virtual void OnOpenIssue(OpenIssueEventArgs e)
        {
            // Copy to a temporary variable to be thread-safe.
            OpenIssueEventHandler localOpenIssue = this.OpenIssue;
            // Event will be null if there are no subscribers
            if (localOpenIssue != null)
            {
                localOpenIssue(this, e);
            }
        }

        /// <summary>
        /// Click arguments carry no position, so the current mouse position is converted to client
        /// coordinates and compared with the rectangle from the last paint.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            if (this.issueDescriptor != null && this.bitmapRectangle.Contains(this.PointToClient(MousePosition)))
            {
                this.OnOpenIssue(new OpenIssueEventArgs(this.issueDescriptor.IssueID));
            }
        }

        /// <summary>
        /// OnPaint fills the whole client area itself, so a separate background fill would only
        /// paint it twice.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // no need to call the base class. this way, it does not paint the background
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rect = this.ClientRectangle;

            using (SolidBrush br = new SolidBrush(Color.White))
            {
                e.Graphics.FillRectangle(br, rect);
            }

            // Left/Top/Right/Bottom edge
            Color edgeColor = Color.FromArgb(124, 127, 131);
            using (SolidBrush br = new SolidBrush(edgeColor))
            {
                e.Graphics.FillRectangle(br, rect.X, rect.Y, rect.Width, 1);
                e.Graphics.FillRectangle(br, rect.Right - 1, rect.Y + 1, 1, rect.Height - 2);
                e.Graphics.FillRectangle(br, rect.X, rect.Bottom - 1, rect.Width, 1);
                e.Graphics.FillRectangle(br, rect.X, rect.Y + 1, 1, rect.Height - 2);
            }

            if (this.issueDescriptor != null && this.coverBitmap != null)
            {
                // The cover area is inset 10 on the left, 30 on top for the title, 12 on the right
                // and 10 at the bottom; at 574x546 it is 552x506 at (10,30).
                rect = new Rectangle(rect.X + 10, rect.Y + 30, rect.Width - 22, rect.Height - 40);
                Size bitmapSize = coverBitmap.Size;
                Size availableSpace = rect.Size;
                // A cover that fits in both dimensions is drawn at its own size, offset by
                // Utility.CenterMinZero within the area, with no border or shadow.
                if (bitmapSize.Width <= availableSpace.Width && bitmapSize.Height <= availableSpace.Height)
                {
                    // Reference: http://msdn.microsoft.com/en-us/library/yxxesw9h.aspx
                    // Reference: http://msdn.microsoft.com/en-us/library/fbk67b6z.aspx
                    this.bitmapRectangle = new Rectangle(rect.X + Utility.CenterMinZero(bitmapSize.Width, availableSpace.Width), rect.Y + Utility.CenterMinZero(bitmapSize.Height, availableSpace.Height), bitmapSize.Width, bitmapSize.Height);
                    e.Graphics.DrawImage(this.coverBitmap, this.bitmapRectangle);
                }
                else
                {
                    // The smaller ratio wins so both dimensions fit while the aspect ratio is
                    // kept; an 800x1000 cover in 552x506 gives ratios 0.69 and 0.506, so scale
                    // 0.506 and a 405x506 rectangle.
                    double scale;
                    double widthRatio = (double)availableSpace.Width / (double)bitmapSize.Width;
                    double heightRatio = (double)availableSpace.Height / (double)bitmapSize.Height;
                    if (heightRatio < widthRatio)
                    {
                        scale = heightRatio;
                    }
                    else
                    {
                        scale = widthRatio;
                    }

                    // get the new width and height now that we have the new scale
                    int scaledWidth = (int)Math.Round(bitmapSize.Width * scale, 0);
                    int scaledHeight = (int)Math.Round(bitmapSize.Height * scale, 0);

                    this.bitmapRectangle = new Rectangle(rect.X + Utility.CenterMinZero(scaledWidth, rect.Width), rect.Y + Utility.CenterMinZero(scaledHeight, rect.Height), scaledWidth, scaledHeight);
                    // The source rectangle is the whole bitmap in pixels, so the full image is
                    // scaled into bitmapRectangle.
                    e.Graphics.DrawImage(this.coverBitmap, this.bitmapRectangle, new Rectangle(Point.Empty, bitmapSize), GraphicsUnit.Pixel);

                    // Left/Top/Right/Bottom edge
                    using (SolidBrush br = new SolidBrush(edgeColor))
                    {
                        e.Graphics.FillRectangle(br, this.bitmapRectangle.X, this.bitmapRectangle.Y, this.bitmapRectangle.Width, 1);
                        e.Graphics.FillRectangle(br, this.bitmapRectangle.Right - 1, this.bitmapRectangle.Y + 1, 1, this.bitmapRectangle.Height - 2);
                        e.Graphics.FillRectangle(br, this.bitmapRectangle.X, this.bitmapRectangle.Bottom - 1, this.bitmapRectangle.Width, 1);
                        e.Graphics.FillRectangle(br, this.bitmapRectangle.X, this.bitmapRectangle.Y + 1, 1, this.bitmapRectangle.Height - 2);
                    }

                    // Top Right Corner
                    e.Graphics.DrawImageUnscaled(this.bitmapPageShadowTopRight, this.bitmapRectangle.Right, this.bitmapRectangle.Top);

                    // Right Side Shadow, middle section (stops where the bottom right corner starts)
                    int heightOfBottomRightCorner = this.bitmapPageShadowBottomRight.Height / 2;
                    int bottomLimit = this.bitmapRectangle.Bottom - heightOfBottomRightCorner;
                    // Fill tiles start below the top-right corner; the last tile is cropped to
                    // what remains, e.g. with 10-pixel tiles and 25 pixels left it draws 10, 10,
                    // then 5.
                    for (int i = this.bitmapRectangle.Top + this.bitmapPageShadowTopRight.Height; i < bottomLimit; )
                    {
                        int finalHeight = Math.Min(bottomLimit - i, this.bitmapPageShadowRightFill.Height);
                        e.Graphics.DrawImage(this.bitmapPageShadowRightFill, new Rectangle(this.bitmapRectangle.Right, i, this.bitmapPageShadowRightFill.Width, finalHeight), new Rectangle(0, 0, this.bitmapPageShadowRightFill.Width, finalHeight), GraphicsUnit.Pixel);
                        i += finalHeight;
                    }

                    // Bottom Right Corner
                    e.Graphics.DrawImageUnscaled(this.bitmapPageShadowBottomRight, this.bitmapRectangle.Right - heightOfBottomRightCorner, this.bitmapRectangle.Bottom - heightOfBottomRightCorner);

                    // Bottom Shadow
                    int rightLimit = this.bitmapRectangle.Right - heightOfBottomRightCorner;
                    // Same cropping scheme horizontally, starting after the bottom-left corner and
                    // stopping at the bottom-right corner's inset.
                    for (int i = this.bitmapRectangle.Left + this.bitmapPageShadowBottomLeft.Width; i < rightLimit; )
                    {
                        int finalWidth = Math.Min(rightLimit - i, this.bitmapPageShadowBottomFill.Width);
                        e.Graphics.DrawImage(this.bitmapPageShadowBottomFill, new Rectangle(i, this.bitmapRectangle.Bottom, finalWidth, this.bitmapPageShadowBottomFill.Height), new Rectangle(0, 0, finalWidth, this.bitmapPageShadowBottomFill.Height), GraphicsUnit.Pixel);
                        i += finalWidth;
                    }

                    // Bottom Left Corner
                    e.Graphics.DrawImageUnscaled(this.bitmapPageShadowBottomLeft, this.bitmapRectangle.Left, this.bitmapRectangle.Bottom);
                }
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// The centered cover and the border depend on size, so the control is invalidated and
        /// repainted right away.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // The designer sets Size inside InitializeComponent, which raises this before the
            // constructor has created the title widget.
            if (this.textDisplayWidgetTitle != null)
            {
                this.textDisplayWidgetTitle.Width = this.Width - 6;
            }
            this.Invalidate();
            this.Update();
        }

        private void backgroundWorkerLoadCover_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Records which descriptor this load was started for; RunWorkerCompleted compares it
            // by reference with the current one.
            e.Result = this.issueDescriptor;
            // The previous load's bitmap is released before a new load replaces the reference.
            if (this.loadedCoverBitmap != null)
            {
                this.loadedCoverBitmap.Dispose();
                this.loadedCoverBitmap = null;
            }

            try
            {
                // CoverFileName returns null for an issue number it cannot parse; File.Exists
                // returns false for null, so that case is treated as a missing file.
                string path = Helpers.CoverFileName(this.issueDescriptor.IssueNumber);
                if (!File.Exists(path))
                {
                    this.loadedCoverBitmap = null;
                    return;
                }
                // Any failure, including a null descriptor or an unreadable image, is swallowed
                // and leaves loadedCoverBitmap null, so no cover is drawn.
                this.loadedCoverBitmap = new Bitmap(path);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on the UI thread because the worker was started from it, so control fields and
        /// Invalidate can be used directly.
        /// </summary>
        private void backgroundWorkerLoadCover_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // If the descriptor was replaced during the load, the result is discarded and the load
            // restarts for the new issue; if it was cleared to null, nothing more is loaded.
            if (e.Result != this.issueDescriptor)
            {
                if (this.issueDescriptor != null)
                {
                    this.backgroundWorkerLoadCover.RunWorkerAsync();
                }
                return;
            }
            // May publish null when no cover was found, leaving just the title and border.
            this.coverBitmap = this.loadedCoverBitmap;
            this.Invalidate();
        }
    }
}
