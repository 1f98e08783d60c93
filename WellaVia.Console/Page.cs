/*
 * Holds one page of an issue, and places, loads and paints it inside a rectangular cell of a
 * Windows Forms control. RecalculatePageFrame computes graphicFrame from the page size that the
 * IssueManagerComponent reports, plus the scale mode, rotation and alignment, and stores the cell.
 * ReloadPage then requests a bitmap of exactly graphicFrame's size, so it should follow any frame
 * recalculation. DrawGraphic paints that bitmap with a border and a tiled shadow chosen by
 * alignment, plus a marker band that appears in one paint only. ShiftDelta, ScrollPage and the
 * scroll methods move graphicFrame against cellFrame, and a System.Timers.Timer repaints the
 * control one second after a page scroll so the marker disappears.
 */
namespace WellaVia.Console
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Timers;
    using System.Windows.Forms;

    /// <summary>
    /// A page in the issue.
    /// </summary>
    public class Page : IDisposable
    {
        /// <summary>
        /// The control that is using the page.
        /// </summary>
        protected Control control = null;

        /// <summary>
        /// The IssueManagerComponent object that encapsulates the model.
        /// </summary>
        private IssueManagerComponent issueManagerComponent = null;

        /// <summary>
        /// The actual bitmap of the kind of page described by the page number, issue viewer scale and page alignment.
        /// </summary>
        protected DJVUPageBitmap djvuPageBitmap = null;

        /// <summary>
        /// The conceptual page number of this page.
        /// </summary>
        protected int pageIndex = 0;

        /// <summary>
        /// The graphics frame of the page that is actually drawn on the screen.
        /// </summary>
        protected Rectangle graphicFrame = Rectangle.Empty;

        /// <summary>
        /// The frame within which the page should be drawn, even if the page smaller than the frame.
        /// Invariant: The page should never be drawn outside this frame.
        /// </summary>
        protected Rectangle cellFrame = Rectangle.Empty;

        /// <summary>
        /// Gets or sets the issueViewerRotation.
        /// </summary>
        /// <value>The issueViewerRotation.</value>
        protected IssueViewerRotation issueViewerRotation;

        /// <summary>
        /// Gets or sets the pageAlignment.
        /// </summary>
        /// <value>The pageAlignment.</value>
        protected PageAlignment pageAlignment;

        /// <summary>
        /// The issueViewerScale.
        /// </summary>
        protected IssueViewerScale issueViewerScale = IssueViewerScale.ScaleFitHeight;

        /// <summary>
        /// The horizontal dots-per-inch of the monitor.
        /// </summary>
        protected float dpiX = 96;

        /// <summary>
        /// The vertical dots-per-inch of the monitor.
        /// </summary>
        protected float dpiY = 96;

        /// <summary>
        /// Shadow images.
        /// </summary>
        private static Bitmap bitmapPageShadowTopRight = GradientImages.PageShadowTopRight;
        /// <summary>
        /// These static bitmaps are read once for the class and shared by every Page, and Dispose
        /// does not release them. Their pixel sizes drive the shadow layout in DrawGraphic. For
        /// example, half the bottom-right image's height decides where the right and bottom tiled
        /// runs stop.
        /// </summary>
        private static Bitmap bitmapPageShadowBottomRight = GradientImages.PageShadowBottomRight;
        private static Bitmap bitmapPageShadowRightFill = GradientImages.PageShadowRightFill;
        private static Bitmap bitmapPageShadowBottomLeft = GradientImages.PageShadowBottomLeft;
        private static Bitmap bitmapPageShadowBottomFill = GradientImages.PageShadowBottomFill;

        /// <summary>
        /// Initializes a new instance of the <see cref="Page"/> class.
        /// </summary>
        public Page(IssueManagerComponent issueManagerComponent, int pageIndex, IssueViewerRotation issueViewerRotation, IssueViewerScale issueViewerScale)
        {
            // pageAlignment is not set here and keeps its enum default until the PageAlignment
            // setter runs. graphicFrame stays empty and no bitmap exists until
            // RecalculatePageFrame and then ReloadPage are called.
            this.issueManagerComponent = issueManagerComponent;
            this.pageIndex = pageIndex;
            this.issueViewerRotation = issueViewerRotation;
            this.issueViewerScale = issueViewerScale;
        }

        /// <summary>
        /// Gets or sets the control.
        /// </summary>
        /// <value>The control.</value>
        public System.Windows.Forms.Control Control
        {
            get
            {
                return this.control;
            }

            set
            {
                // Every DrawGraphic call also assigns this, and hideMarker invalidates whichever
                // control was stored last.
                this.control = value;
            }  
        }

        /// <summary>
        /// Gets or sets the DPI Y.
        /// </summary>
        /// <value>The DPI Y.</value>
        public float DPIY
        {
            get
            {
                return this.dpiY;
            }

            set
            {
                this.dpiY = value;
            }
        }

        /// <summary>
        /// Gets or sets the DPI X.
        /// </summary>
        /// <value>The DPI X.</value>
        public float DPIX
        {
            get
            {
                return this.dpiX;
            }

            set
            {
                this.dpiX = value;
            }
        }

        /// <summary>
        /// Gets the bitmap.
        /// </summary>
        /// <value>The bitmap.</value>
        public System.Drawing.Bitmap Bitmap
        {
            // Dereferences djvuPageBitmap without a check, so a bitmap must already exist:
            // ReloadPage must have run with a component, and Dispose must not have run since.
            get { return this.djvuPageBitmap.Bitmap; }
        }

        /// <summary>
        /// Gets or sets the graphic frame.
        /// </summary>
        /// <value>The graphic frame.</value>
        public Rectangle GraphicFrame
        {
            get
            {
                return this.graphicFrame;
            }

            set
            {
                // Setting the frame does not reload the bitmap. DrawGraphic stretches the existing
                // bitmap into the new frame until ReloadPage builds one at the new size.
                this.graphicFrame = value;
            }
        }

        /// <summary>
        /// Gets or sets the cell frame.
        /// </summary>
        /// <value>The cell frame.</value>
        public Rectangle CellFrame
        {
            get
            {
                return this.cellFrame;
            }

            set
            {
                // RecalculatePageFrame replaces this, and ShiftDelta, ScrollToBottom and
                // ScrollPage measure graphicFrame against it.
                this.cellFrame = value;
            }
        }

        /// <summary>
        /// Gets or sets the page number.
        /// </summary>
        /// <value>The page number.</value>
        public int PageIndex
        {
            get
            {
                return this.pageIndex;
            }

            set
            {
                // Changing the index keeps the current bitmap. The new page appears only after
                // RecalculatePageFrame and ReloadPage.
                this.pageIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the issueViewerRotation.
        /// </summary>
        /// <value>The issueViewerRotation.</value>
        public IssueViewerRotation IssueViewerRotation
        {
            get
            {
                return this.issueViewerRotation;
            }

            set
            {
                // Takes effect at the next RecalculatePageFrame, which swaps width and height for
                // any value other than Rotation0, and at the next ReloadPage, which passes the
                // rotation in degrees.
                this.issueViewerRotation = value;
            }
        }

        /// <summary>
        /// Gets or sets the pageAlignment.
        /// </summary>
        /// <value>The pageAlignment.</value>
        public PageAlignment PageAlignment
        {
            get
            {
                return this.pageAlignment;
            }

            set
            {
                this.pageAlignment = value;
            }
        }

        /// <summary>
        /// Gets or sets the issueViewerScale.
        /// </summary>
        /// <value>The issueViewerScale.</value>
        public IssueViewerScale IssueViewerScale
        {
            get
            {
                return this.issueViewerScale;
            }

            set
            {
                // Read by RecalculatePageFrame and GetIssueViewerScaleFactor. The frame does not
                // change until RecalculatePageFrame runs again.
                this.issueViewerScale = value;
            }
        }

        /// <summary>
        /// The show marker
        /// </summary>
        protected bool showMarker = false;

        /// <summary>
        /// The marker timer.
        /// </summary>
        protected System.Timers.Timer markerTimer = null;

        /// <summary>
        /// The marker location.
        /// </summary>
        protected int markerLocation = 0;

        /// <summary>
        /// Cancels the marker timer.
        /// </summary>
        void CancelMarkerTimer()
        {
            // Does nothing when no timer is pending, so ScheduleMarkerTimer and hideMarker can
            // both call it unconditionally.
            if (this.markerTimer != null)
            {
                this.markerTimer.Stop();
                this.markerTimer.Dispose();
                this.markerTimer = null;
            }
        }

        /// <summary>
        /// Schedules the marker timer.
        /// </summary>
        void ScheduleMarkerTimer()
        {
            // Cancelling first keeps at most one pending timer. A second ScrollPage within the
            // second restarts the countdown instead of adding another timer.
            this.CancelMarkerTimer();
            this.markerTimer = new System.Timers.Timer();
            this.markerTimer.Elapsed += new ElapsedEventHandler(this.hideMarker);
            // System.Timers.Timer repeats by default, but hideMarker cancels it on the first
            // Elapsed, so each schedule fires once.
            this.markerTimer.Interval = 1000.0; // 1 second hide
            this.markerTimer.Start();
        }

        /// <summary>
        /// Hides the marker.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="e">The <see cref="System.Timers.ElapsedEventArgs"/> instance containing the event data.</param>
        private void hideMarker(object source, ElapsedEventArgs e)
        {
            // Runs on the timer's thread, since no SynchronizingObject is set. showMarker was
            // already cleared when DrawGraphic painted the band, so the invalidation only causes a
            // repaint without it.
            this.CancelMarkerTimer();
            if (this.Control != null)
            {
                this.Control.Invalidate();
            }
        }

        /// <summary>
        /// Draws the graphic.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="graphics">The graphics.</param>
        /// <param name="paintShadow">if set to <c>true</c> [paint shadow].</param>
        public void DrawGraphic(System.Windows.Forms.Control control, System.Drawing.Graphics graphics, bool paintShadow)
        {
            // Storing the control lets hideMarker invalidate it later. Until ReloadPage has
            // produced a bitmap, nothing at all is drawn.
            this.Control = control;
            if (this.djvuPageBitmap != null)
            {
                // The container scopes the quality and interpolation settings. EndContainer below
                // restores the caller's settings before the marker is drawn.
                GraphicsContainer container = graphics.BeginContainer();
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.Bicubic;
                // When ReloadPage built the bitmap at the current frame size, it is copied pixel
                // for pixel. After a frame change without a reload, for example a 600x900 bitmap
                // in a 640x960 frame, it is stretched with bicubic interpolation.
                if (this.graphicFrame.Width == this.djvuPageBitmap.Bitmap.Width && this.graphicFrame.Height == this.djvuPageBitmap.Bitmap.Height)
                {
                    graphics.DrawImageUnscaled(this.djvuPageBitmap.Bitmap, this.graphicFrame);
                }
                else
                {
                    graphics.DrawImage(this.djvuPageBitmap.Bitmap, this.graphicFrame);
                }

                // Alignment is compared for equality here, while RecalculatePageFrame tests flag
                // bits. A value equal to none of the three branches draws the bitmap with no
                // border and no shadow.
                if (this.pageAlignment == PageAlignment.AlignCenter)
                {
                    using (SolidBrush  editBrush = new SolidBrush(Color.FromArgb(87, 92, 102)))
                    {
                        // Four one-pixel strips just inside the frame edges: top, right, bottom
                        // and left. The side strips start one pixel down and are two pixels
                        // shorter, so the corners are not filled twice.
                        graphics.FillRectangle(editBrush, this.graphicFrame.X, this.graphicFrame.Y, this.graphicFrame.Width, 1);
                        graphics.FillRectangle(editBrush, this.graphicFrame.Right - 1, this.graphicFrame.Y + 1, 1, this.graphicFrame.Height - 2);
                        graphics.FillRectangle(editBrush, this.graphicFrame.X, this.graphicFrame.Bottom - 1, this.graphicFrame.Width, 1);
                        graphics.FillRectangle(editBrush, this.graphicFrame.X, this.graphicFrame.Y + 1, 1, this.graphicFrame.Height - 2);
                    }

                    if (paintShadow)
                    {
                        // Shadow order: the top-right cap just outside the right edge, a tiled run
                        // down the right side, the bottom-right corner overlapping the frame, a
                        // tiled run along the bottom, then the bottom-left cap.
                        graphics.DrawImageUnscaled(bitmapPageShadowTopRight, this.graphicFrame.Right, this.graphicFrame.Top);
                        // Half the corner image's height. Both tiled runs stop this far short of
                        // the frame's bottom-right, and the corner image is drawn shifted up and
                        // left by the same amount to cover the join. A 20-pixel corner gives an
                        // offset of 10.
                        int bottomRightOffset = bitmapPageShadowBottomRight.Height / 2;
                        int shadowBottom = this.graphicFrame.Bottom - bottomRightOffset;
                        int i = this.graphicFrame.Top + bitmapPageShadowTopRight.Height;
                        // Each pass copies at most one tile height from the top of the fill image,
                        // cropping the last pass. With 250 pixels to fill and a 100-pixel tile,
                        // the passes draw 100, 100 and 50. No pass runs when the frame is no
                        // taller than the top cap plus the offset.
                        while (i < shadowBottom)
                        {
                            int height = Math.Min(shadowBottom - i, bitmapPageShadowRightFill.Height);
                            graphics.DrawImage(bitmapPageShadowRightFill, new Rectangle(this.graphicFrame.Right, i, bitmapPageShadowRightFill.Width, height), new Rectangle(0, 0, bitmapPageShadowRightFill.Width, height), GraphicsUnit.Pixel);
                            i += height;
                        }
                        graphics.DrawImageUnscaled(bitmapPageShadowBottomRight, this.graphicFrame.Right - bottomRightOffset, this.graphicFrame.Bottom - bottomRightOffset);
                        // The bottom run begins after the bottom-left cap's width and ends where
                        // the corner image takes over.
                        int j = this.graphicFrame.Left + bitmapPageShadowBottomLeft.Width;
                        int shadowRight = this.graphicFrame.Right - bottomRightOffset;
                        while(j < shadowRight)
                        {
                            int width = Math.Min(shadowRight - j, bitmapPageShadowBottomFill.Width);
                            graphics.DrawImage(bitmapPageShadowBottomFill, new Rectangle(j, this.graphicFrame.Bottom, width, bitmapPageShadowBottomFill.Height), new Rectangle(0, 0, width, bitmapPageShadowBottomFill.Height), GraphicsUnit.Pixel);
                            j += width;
                        }

                        // The bottom-left cap is drawn last, directly below the frame's left
                        // corner, and closes the bottom run.
                        graphics.DrawImageUnscaled(bitmapPageShadowBottomLeft, this.graphicFrame.Left, this.graphicFrame.Bottom);
                    }
                }
                else if (this.pageAlignment == PageAlignment.AlignRight)
                {
                    // This branch has no right strip, only top, bottom and left.
                    using (SolidBrush  editBrush = new SolidBrush(Color.FromArgb(87, 92, 102)))
                    {
                        graphics.FillRectangle(editBrush, this.graphicFrame.X, this.graphicFrame.Y, this.graphicFrame.Width, 1);
                        graphics.FillRectangle(editBrush, this.graphicFrame.X, this.graphicFrame.Bottom - 1, this.graphicFrame.Width, 1);
                        graphics.FillRectangle(editBrush, this.graphicFrame.X, this.graphicFrame.Y + 1, 1, this.graphicFrame.Height - 2);
                    }
                    if (paintShadow)
                    {
                        // Instead of shadow images on the right, one pixel of black at alpha 32
                        // darkens the inner right edge across the frame height, minus the top and
                        // bottom pixel.
                        using (SolidBrush editBrush = new SolidBrush( Color.FromArgb(32, 0, 0, 0)))
                        {
                            graphics.FillRectangle(editBrush, this.graphicFrame.Right - 1, this.graphicFrame.Y + 1, 1, this.graphicFrame.Height - 2);
                        }
                        // No corner image is drawn in this branch, so the bottom run extends all
                        // the way to the frame's right edge.
                        int j = this.graphicFrame.Left + bitmapPageShadowBottomLeft.Width;
                        int shadowRight = this.graphicFrame.Right;
                        while (j < shadowRight)
                        {
                            int width = Math.Min(shadowRight - j, bitmapPageShadowBottomFill.Width);
                            graphics.DrawImage(bitmapPageShadowBottomFill, new Rectangle(j, this.graphicFrame.Bottom, width, bitmapPageShadowBottomFill.Height), new Rectangle(0, 0, width, bitmapPageShadowBottomFill.Height), GraphicsUnit.Pixel);
                            j += width;
                        }

                        graphics.DrawImageUnscaled(bitmapPageShadowBottomLeft, this.graphicFrame.Left, this.graphicFrame.Bottom);
                    }
                }
                else if (this.pageAlignment == PageAlignment.AlignLeft)
                {
                    // This branch has top, right and bottom strips but no left one.
                    using (SolidBrush editBrush = new SolidBrush(Color.FromArgb(87, 92, 102)))
                    {
                        graphics.FillRectangle(editBrush, this.graphicFrame.X, this.graphicFrame.Y, this.graphicFrame.Width, 1);
                        graphics.FillRectangle(editBrush, this.graphicFrame.Right - 1, this.graphicFrame.Y + 1, 1, this.graphicFrame.Height - 2);
                        graphics.FillRectangle(editBrush, this.graphicFrame.X, this.graphicFrame.Bottom - 1, this.graphicFrame.Width, 1);
                    }
                    if (paintShadow)
                    {
                        // The right side and corner are drawn exactly as in the centred branch.
                        graphics.DrawImageUnscaled(bitmapPageShadowTopRight, this.graphicFrame.Right, this.graphicFrame.Top);
                        int bottomRightOffset = bitmapPageShadowBottomRight.Height / 2;
                        int shadowBottom = this.graphicFrame.Bottom - bottomRightOffset;
                        int i = this.graphicFrame.Top + bitmapPageShadowTopRight.Height;
                        while (i < shadowBottom)
                        {
                            int height = Math.Min(shadowBottom - i, bitmapPageShadowRightFill.Height);
                            graphics.DrawImage(bitmapPageShadowRightFill, new Rectangle(this.graphicFrame.Right, i, bitmapPageShadowRightFill.Width, height), new Rectangle(0, 0, bitmapPageShadowRightFill.Width, height), GraphicsUnit.Pixel);
                            i += height;
                        }
                        graphics.DrawImageUnscaled(bitmapPageShadowBottomRight, this.graphicFrame.Right - bottomRightOffset, this.graphicFrame.Bottom - bottomRightOffset);
                        
                        // No bottom-left cap is drawn in this branch, so the bottom run starts at
                        // the frame's left edge.
                        int j = this.graphicFrame.Left;
                        int shadowRight = this.graphicFrame.Right - bottomRightOffset;
                        while (j < shadowRight)
                        {
                            int width = Math.Min(shadowRight - j, bitmapPageShadowBottomFill.Width);
                            graphics.DrawImage(bitmapPageShadowBottomFill, new Rectangle(j, this.graphicFrame.Bottom, width, bitmapPageShadowBottomFill.Height), new Rectangle(0, 0, width, bitmapPageShadowBottomFill.Height), GraphicsUnit.Pixel);
                            j += width;
                        }
                    }
                }
                graphics.EndContainer(container);
                // Drawn outside the container, so the caller's settings apply. The band is 8
                // pixels high, lies markerLocation pixels below the frame top, and is
                // half-transparent black. Clearing showMarker at once limits it to this paint; the
                // timer forces the repaint that removes it.
                if (this.showMarker)
                {
                    Rectangle markerRect = new Rectangle(this.graphicFrame.Left, this.graphicFrame.Top + this.markerLocation, this.graphicFrame.Width, 8);
                    using (SolidBrush editBrush = new SolidBrush(Color.FromArgb(128, Color.Black)))
                    {
                        graphics.FillRectangle(editBrush, markerRect);
                    }
                    this.showMarker = false;
                }
            }
        }
        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            
        }

        /// <summary>
        /// Reloads the page.
        /// </summary>
        public void ReloadPage()
        {
            // The old bitmap is released before a new one is requested. If the component is null,
            // the page is left with no bitmap and DrawGraphic draws nothing.
            if (this.djvuPageBitmap !=null)
            {
                this.djvuPageBitmap.Dispose();
                this.djvuPageBitmap = null;
            }
            if (this.issueManagerComponent != null)
            {
                int rotation;
                // Maps the three listed rotations to degrees, and any other value to 0.
                if (this.issueViewerRotation == IssueViewerRotation.Rotation0)
                {
                    rotation = 0;
                }
                else if (this.issueViewerRotation == IssueViewerRotation.Rotation90)
                {
                    rotation = 90;
                }
                else if (this.issueViewerRotation == IssueViewerRotation.Rotation270)
                {
                    rotation = 270;
                }
                else 
                {
                    rotation = 0;
                }
                // The requested size is graphicFrame's width and height, so RecalculatePageFrame
                // must have set the frame first. With an empty frame the request is for 0x0.
                this.djvuPageBitmap = this.issueManagerComponent.GetPageBitmap(this.pageIndex, this.graphicFrame.Width, this.graphicFrame.Height, rotation);
                // The bitmap's Rotation is set again from the same mapping. For a rotation outside
                // the three listed, it is left as the component returned it.
                if (this.issueViewerRotation == IssueViewerRotation.Rotation0)
                {
                    this.djvuPageBitmap.Rotation = 0;
                }
                else if (this.issueViewerRotation == IssueViewerRotation.Rotation90)
                {
                    this.djvuPageBitmap.Rotation = 90;
                }
                else if (this.issueViewerRotation == IssueViewerRotation.Rotation270)
                {
                    this.djvuPageBitmap.Rotation = 270;
                }
            }
        }

        /// <summary>
        /// Shifts the delta.
        /// </summary>
        /// <param name="delta">The delta.</param>
        public void ShiftDelta(Point delta)
        {
            // Moves the frame, then clamps the horizontal and vertical axes separately against
            // cellFrame.
            this.graphicFrame.X += delta.X;
            this.graphicFrame.Y += delta.Y;
            // Writes both frames to the console on every shift.
            System.Console.WriteLine("GraphicsFrame " + this.graphicFrame);
            System.Console.WriteLine("Cell Frame " + this.cellFrame);
            System.Console.WriteLine();
            // A frame narrower than the cell is kept fully inside it, and a wider one is kept
            // covering the whole cell width. Example: cell 0..800, frame 1000 wide at X=-300;
            // Right is 700, below 800, so X becomes 800-1000 = -200.
            if (this.graphicFrame.Width < this.cellFrame.Width)
            {
                if (this.graphicFrame.X < this.cellFrame.X)
                { 
                    this.graphicFrame.X = this.cellFrame.X;
                }
                else if (this.graphicFrame.Right > this.cellFrame.Right)
                {
                    this.graphicFrame.X = this.cellFrame.Right - this.graphicFrame.Width;
                }
            }
            else
            {
                if (this.graphicFrame.Right < this.cellFrame.Right)
                { 
                    this.graphicFrame.X = this.cellFrame.Right - this.graphicFrame.Width;
                }
                else if (this.graphicFrame.X > this.cellFrame.X)
                {
                    this.graphicFrame.X = this.cellFrame.X;
                }
            }
            // The same rule vertically. Example: cell 0..600, frame 400 high at Y=300; Bottom 700
            // exceeds 600, so Y becomes 600-400 = 200.
            if (this.graphicFrame.Height < this.cellFrame.Height)
            {
                if (this.graphicFrame.Y < this.cellFrame.Y)
                {
                    this.graphicFrame.Y = this.cellFrame.Y;
                }
                else if (this.graphicFrame.Bottom > this.cellFrame.Bottom)
                {
                    this.graphicFrame.Y = this.cellFrame.Bottom - this.graphicFrame.Height;
                }
            }
            else
            {
                if (this.graphicFrame.Bottom < this.cellFrame.Bottom)
                {
                    this.graphicFrame.Y=this.cellFrame.Bottom - this.graphicFrame.Height;
                }
                else if (this.graphicFrame.Y > this.cellFrame.Y)
                {
                    this.graphicFrame.Y = this.cellFrame.Y;
                }
            }
        }

        /// <summary>
        /// Scrolls to top.
        /// </summary>
        public void ScrollToTop()
        {
            // Uses a fixed Y of 17 rather than anything from cellFrame, and leaves X unchanged.
            this.graphicFrame.Y = 0 + 8 + 9;
        }

        /// <summary>
        /// Scrolls to bottom.
        /// </summary>
        public void ScrollToBottom()
        {
            // Aligns the frame's bottom with the cell's. With cell bottom 600 and frame height
            // 1500, Y becomes -900.
            this.graphicFrame.Y=this.cellFrame.Bottom - this.graphicFrame.Height;
        }

        /// <summary>
        /// Scrolls the page.
        /// </summary>
        public void ScrollPage()
        {
            // Once the frame bottom is in view, the next call wraps to the top. Example: cell
            // 0..600, frame 1500 high at Y=0. The first call shifts to -600, with the marker at 0.
            // The second call shifts to -1200, which clamps to -900, with the marker at 300. The
            // third call finds Bottom 600 and wraps.
            if (this.graphicFrame.Bottom <= this.cellFrame.Bottom)
            {
                // markerLocation is recorded, but no marker is shown on the wrap to the top.
                this.markerLocation = this.cellFrame.Top - this.graphicFrame.Top;
                this.showMarker = false;
                this.ScrollToTop();
                return;
            }

            // The distance from the frame top to the current cell bottom. After the shift,
            // graphicFrame.Top plus this value lands where the previous view ended, and that is
            // where DrawGraphic paints the band.
            this.markerLocation = this.cellFrame.Bottom - this.graphicFrame.Top;
            this.ShiftDelta(new System.Drawing.Point(0, -this.cellFrame.Height));
            this.showMarker = true;
            this.ScheduleMarkerTimer();
        }
        /// <summary>
        /// Gets the size of the page.
        /// </summary>
        /// <value>The size of the page.</value>
        public System.Drawing.Size PageSize
        {
            // Asks the component on every read and is not rotated. It needs a component, unlike
            // RecalculatePageFrame, which checks for null.
            get { return this.issueManagerComponent.GetPageSize(this.pageIndex); }
        }

        /// <summary>
        /// Recalculates the page frame.
        /// </summary>
        /// <param name="frameRectangle">The frame rectangle.</param>
        public void RecalculatePageFrame(Rectangle frameRectangle)
        {
            // Without a component, both graphicFrame and cellFrame keep their previous values.
            if (this.issueManagerComponent == null)
            {
                return;
            }
            Size size = this.issueManagerComponent.GetPageSize(this.pageIndex);
            // Any rotation other than Rotation0 swaps the dimensions, so a 2000x3000 page is laid
            // out as 3000x2000.
            if (this.issueViewerRotation != IssueViewerRotation.Rotation0)
            {
                size = new Size(size.Height, size.Width);
            }
                     
            switch (this.issueViewerScale)
            {
                case IssueViewerScale.ScaleFitFrame:
                    // Fits the page inside the frame with its proportions kept, then centres it;
                    // see FitSizeToFrame.
                    this.graphicFrame = this.FitSizeToFrame(frameRectangle, size, true);
                    break;
                case IssueViewerScale.ScaleFitHeight:
                    {
                        // The height always equals the frame height and the width follows the page
                        // proportions. Example: page 2000x3000 and frame 1000x900 give width 600,
                        // and x moves right by (1000-600)/2 = 200.
                        int height=frameRectangle.Height;
                        double imageScale = (double)size.Width / (double)size.Height;
                        int width = (int)(imageScale * height);
                        int x = frameRectangle.X;
                        int y = frameRectangle.Y;
                        if (frameRectangle.Height > height)
                        {
                            y += (int)(((double)frameRectangle.Height - (double)height) * 0.5);
                        }
                        if (frameRectangle.Width > width)
                        {
                            x += (int)(((double)frameRectangle.Width - (double)width) * 0.5);
                        }
                        this.graphicFrame = new Rectangle(x, y, width, height);
                    }
                    break;
                case IssueViewerScale.ScaleFitWidth:
                    {
                        // The width always equals the frame width. Example: page 2000x3000 and
                        // frame 800x900 give height 1200; that is taller than the frame, so y
                        // stays at the frame top and the cell is later scrolled.
                        int width = frameRectangle.Size.Width;
                        double imageScale = (double)size.Height / (double)size.Width;
                        int height = (int)(imageScale * width);
                        int x = frameRectangle.X;
                        int y = frameRectangle.Y;
                        if (frameRectangle.Height > height)
                        {
                            y += (int)(((double)frameRectangle.Height - (double)height) * 0.5);
                        }
                        if (frameRectangle.Width > width)
                        {
                            x += (int)(((double)frameRectangle.Width - (double)width) * 0.5);
                        }
                        this.graphicFrame = new Rectangle(x, y, width, height);
                    }
                    break;
                case IssueViewerScale.Scale75:
                case IssueViewerScale.Scale100:
                case IssueViewerScale.Scale150:
                case IssueViewerScale.Scale200:
                case IssueViewerScale.Scale250:
                case IssueViewerScale.Scale300:
                    {
                        // Page units are divided by 400 and multiplied by the scale factor times
                        // the screen DPI. Example: height 4400 at Scale100 and 96 DPI gives
                        // 4400/400*96 = 1056 pixels; at Scale150 it gives 1584.
                        double issueViewerScaleFactor = this.GetIssueViewerScaleFactor();
                        double dpiScaleFactor = 400;
                        int height = (int)((double)size.Height / dpiScaleFactor * (issueViewerScaleFactor * this.dpiY));
                        int width = (int)((double)size.Width / dpiScaleFactor * (issueViewerScaleFactor * this.dpiX));
                        int x = frameRectangle.X;
                        int y = frameRectangle.Y;
                        if (frameRectangle.Height > height)
                        {
                            y += (int)(((double)frameRectangle.Height - (double)height) * 0.5);
                        }
                        if (frameRectangle.Width > width)
                        {
                            x += (int)(((double)frameRectangle.Width - (double)width) * 0.5);
                        }
                        this.graphicFrame = new Rectangle(x, y, width, height);
                    }
                    break;
            }
            // The cell is stored only after the frame is computed. The alignment adjustments below
            // move the frame only along an axis where it is smaller than the cell; otherwise the
            // centred or top-left position stays.
            this.cellFrame = frameRectangle;
            // Alignment is tested as bit flags. Right is checked before Left, and Bottom before
            // Top, so when both flags of an axis are set, Right or Bottom wins.
            if ((this.pageAlignment & PageAlignment.AlignRight) == PageAlignment.AlignRight)
            {
                if (this.graphicFrame.Size.Width < this.cellFrame.Size.Width)
                {
                    int offsetX = this.cellFrame.Location.X;
                    offsetX += this.cellFrame.Size.Width - this.graphicFrame.Size.Width;
                    this.graphicFrame.X = offsetX;
                }
            }
            else if ((this.pageAlignment & PageAlignment.AlignLeft) == PageAlignment.AlignLeft)
            {
                if (this.graphicFrame.Size.Width < this.cellFrame.Size.Width)
                { 
                    this.graphicFrame.X = this.cellFrame.Location.X;
                }
            }
            if ((this.pageAlignment & PageAlignment.AlignBottom) == PageAlignment.AlignBottom)
            {
                if (this.graphicFrame.Size.Height < this.cellFrame.Size.Height)
                {
                    int offsetY = this.cellFrame.Location.Y;
                    offsetY += this.cellFrame.Size.Height - this.graphicFrame.Size.Height;
                    this.graphicFrame.Y=offsetY;
                }
            }
            else if ((this.pageAlignment & PageAlignment.AlignTop) == PageAlignment.AlignTop)
            {
                if (this.graphicFrame.Size.Height < this.cellFrame.Size.Height)
                { 
                    this.graphicFrame.Y = this.cellFrame.Location.Y;
                }
            }
        }

        /// <summary>
        /// Gets the issue viewer scale factor.
        /// </summary>
        /// <returns></returns>
        private double GetIssueViewerScaleFactor()
        {
            // The fit modes fall to the default of 1.0, but RecalculatePageFrame only calls this
            // for the six fixed scales.
            switch (this.issueViewerScale)
            {
                case IssueViewerScale.Scale75:
                    return 0.75;
                case IssueViewerScale.Scale100:
                    return 1.0;
                case IssueViewerScale.Scale150:
                    return 1.5;
                case IssueViewerScale.Scale200:
                    return 2.0;
                case IssueViewerScale.Scale250:
                    return 2.5;
                case IssueViewerScale.Scale300:
                    return 3.0;
                default:
                    return 1.0;
            }
        }

        /// <summary>
        /// Scales the size to cell size.
        /// </summary>
        /// <param name="size">The size.</param>
        /// <param name="cellSize">Size of the cell.</param>
        /// <returns></returns>
        private Size ScaleSizeToCellSize(Size size, Size cellSize)
        {
            // Fits the size into the cell with proportions kept, trying full width first. Example:
            // size 2000x3000 in cell 800x900 gives height 1200, which is over 900, so the height
            // becomes 900 and the width 600, returning 600x900.
            double newImageProportion = (double)size.Height / (double)size.Width;
            double width = (double)cellSize.Width;
            double height = width * newImageProportion;
            if (height > (double)cellSize.Height)
            {
                height = (double)cellSize.Height;
                width = height * ((double)size.Width / (double)size.Height);
            }
            return new Size((int)Math.Round(width), (int)Math.Round(height));
        }

        /// <summary>
        /// Centres the rectangle for size.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <param name="size">The size.</param>
        /// <returns></returns>
        private Rectangle CenterRectangleForSize(Rectangle frame, Size size)
        {
            // When the size exceeds the frame, the offset is negative and the result overhangs on
            // both sides. Odd differences truncate toward zero: (800-601)*0.5 = 99.5 gives 99.
            int left;
            int top;
            left = frame.Location.X;
            top = frame.Location.Y;
            left = left + (int)(((double)frame.Size.Width - (double)size.Width) * 0.5);
            top = top + (int)(((double)frame.Size.Height - (double)size.Height) * 0.5);
            return new Rectangle(left, top, size.Width, size.Height);
        }

        /// <summary>
        /// Fits the size to frame.
        /// </summary>
        /// <param name="frameRectangle">The frame rectangle.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="zoom">if set to <c>true</c> [zoom].</param>
        /// <returns></returns>
        private Rectangle FitSizeToFrame(Rectangle frameRectangle, Size pageSize, bool zoom)
        {
            // Its only caller passes zoom true, so the page is always scaled to the cell, up or
            // down. With zoom false, a page already within the frame would keep its own size.
            bool scaleToCell = true;
            if (pageSize.Width <= frameRectangle.Size.Width && pageSize.Height <= frameRectangle.Size.Height)
            {
                scaleToCell = zoom;
            }
            if (scaleToCell)
            {
                pageSize = ScaleSizeToCellSize(pageSize, frameRectangle.Size);
            }
            return this.CenterRectangleForSize(frameRectangle, pageSize);
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // Releases only the page bitmap. ReloadPage can load a new one afterwards, but the
            // Bitmap property dereferences null until it does.
            if (this.djvuPageBitmap != null)
            {
                this.djvuPageBitmap.Dispose();
                this.djvuPageBitmap = null;
            }
        }
    }
}
