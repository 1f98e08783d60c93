/*
 * Shows a fixed-size, non-movable modal message box that it draws entirely itself: a gradient
 * fill, a border tiled from bitmaps, a bold title, an optional icon and the message, plus one or
 * two bitmap button widgets chosen by MessageFormButtons. Buttons, Enter and Escape all end the
 * dialog by setting DialogResult. When a BackgroundWorker is supplied, the form opens off screen
 * and starts the worker on load. It moves into view only if the work is still running when the
 * first timer fires, and it closes itself with OK once the work completes, staying visible for at
 * least the span that the second timer enforces.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using WellaVia.Core;
using WellaVia.UI;

namespace WellaVia.Console
{
	public class MessageForm : MasterForm
	{
		/// <summary>
		/// Overload with no background work, so the dialog waits for a button or a key.
		/// </summary>
		internal static DialogResult Show(IWin32Window owner, string title, string message, MessageFormIcon messageFormIcon, MessageFormButtons messageFormButtons)
		{
			return MessageForm.Show(owner, title, message, messageFormIcon, messageFormButtons, null);
		}

		/// <summary>
		/// The using block disposes the form, with its fonts and timers, once ShowDialog returns,
		/// so only the result outlives the call.
		/// </summary>
		internal static DialogResult Show(IWin32Window owner, string title, string message, MessageFormIcon messageFormIcon, MessageFormButtons messageFormButtons, BackgroundWorker backgroundWorker)
		{
			using ( MessageForm messageForm = new MessageForm(title, message, messageFormIcon, messageFormButtons, backgroundWorker))
			{
				return messageForm.ShowDialog(owner);
			}
		}

        /// <summary>
        /// Border pieces of the window frame; their sizes give the insets set in the constructor
        /// and drive the tiling in OnPaint.
        /// </summary>
        private Bitmap           bitmapTopLeftCorner    = GradientImages.WindowFrameTopLeftCorner;
        private Bitmap           bitmapTopTile          = GradientImages.WindowFrameTopTile;
        private Bitmap           bitmapTopRightCorner   = GradientImages.WindowFrameTopRightCorner;
        private Bitmap           bitmapLeftTile         = GradientImages.WindowFrameLeftTile;
        private Bitmap           bitmapRightTile        = GradientImages.WindowFrameRightTile;
        private Bitmap           bitmapBottomLeftCorner = GradientImages.WindowFrameBottomLeftCorner;
        private Bitmap           bitmapBottomTile       = GradientImages.WindowFrameBottomTile;
        private Bitmap           bitmapBottomRightCorner= GradientImages.WindowFrameBottomRightCorner;

		internal MessageForm( string title, string message, MessageFormIcon messageFormIcon, MessageFormButtons messageFormButtons, BackgroundWorker backgroundWorker )
		{
			// InitializeComponent must run first: it sets the 300 by 129 client size and the
			// Tahoma font that the bold font and the button anchor points below are derived from.
			InitializeComponent();

			boldFont = new Font( this.Font, FontStyle.Bold );

            this.AllowResize = false;
            this.DisableMove = true;

            this.leftInset     = bitmapLeftTile.Width;
            this.topInset      = bitmapTopTile .Height;
            this.rightInset    = bitmapRightTile.Width;
            this.bottomInset   = bitmapBottomTile .Height;

            this.title              = title;
            this.message            = message;
			this.messageFormIcon    = messageFormIcon;
			this.messageFormButtons = messageFormButtons;
			this.backgroundWorker   = backgroundWorker;

            #region Background Worker

			// With a worker the dialog starts far off screen (a 300-wide form lands at x = -3000),
			// so ShowDialog can run its modal loop invisibly; the 1500 ms timer brings it into
			// view only if the work has not finished by then.
			if ( backgroundWorker != null )
			{
				backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
				this.StartPosition = FormStartPosition.Manual;
				this.Location = new Point(-this.Width*10, -this.Height*10);
				timerShowBackgroundMessageForm.Start();
			}

            #endregion

            #region OK/Cancel/Yes Button

            // Each of these four button sets gets this first button, with its label and result
            // depending on the set; for example, Cancel alone produces a single button labeled
            // Cancel that returns Cancel.
            if (   messageFormButtons == MessageFormButtons.OK 
				|| messageFormButtons == MessageFormButtons.Cancel
				|| messageFormButtons == MessageFormButtons.OKAndCancel 
				|| messageFormButtons == MessageFormButtons.YesAndNo 
            )
            {

				bitmapButtonWidgetOK = new BitmapButtonWidget();
				bitmapButtonWidgetOK.DisabledBitmap = GradientImages.SmallSingleButtonDisabled;
				bitmapButtonWidgetOK.EnabledBitmap  = GradientImages.SmallSingleButtonEnabled;
				bitmapButtonWidgetOK.LatchedBitmap  = GradientImages.SmallSingleButtonLatched;
				bitmapButtonWidgetOK.PressedBitmap  = GradientImages.SmallSingleButtonPressed;
				bitmapButtonWidgetOK.SelectedBitmap = GradientImages.SmallSingleButtonSelected;
                bitmapButtonWidgetOK.Font = new Font( this.Font, FontStyle.Bold);
				bitmapButtonWidgetOK.DisabledLabelColor = Color.FromArgb(187,189,193);
				bitmapButtonWidgetOK.EnabledLabelColor = Color.FromArgb(62, 69, 82);
				bitmapButtonWidgetOK.PressedLabelColor = Color.FromArgb(62, 69, 82);
				bitmapButtonWidgetOK.SelectedLabelColor = Color.FromArgb(62, 69, 82);
				// The ternary also covers OKAndCancel, which none of the branches below relabels,
				// so that button keeps the label OK.
				bitmapButtonWidgetOK.Label = (messageFormButtons == MessageFormButtons.YesAndNo) ? "Yes" : "OK";

				if ( messageFormButtons == MessageFormButtons.OK )
				{
					bitmapButtonWidgetOK.Label = "OK";
				}
				else if ( messageFormButtons == MessageFormButtons.Cancel )
				{
					bitmapButtonWidgetOK.Label = "Cancel";
				}
				else if (messageFormButtons == MessageFormButtons.YesAndNo)
				{
					bitmapButtonWidgetOK.Label = "Yes";
				}
				bitmapButtonWidgetOK.LabelAlignment = StringAlignment.Center;
				bitmapButtonWidgetOK.LabelLineAlignment = StringAlignment.Center;
				// The label area is two pixels shorter than the button, so the centred text sits
				// one pixel higher than it would on the full bitmap.
				bitmapButtonWidgetOK.LabelRectangle = new Rectangle(0, 0, bitmapButtonWidgetOK.Width, bitmapButtonWidgetOK.Height-2);
                bitmapButtonWidgetOK.Click += new EventHandler( bitmapButtonWidgetOK_Click);
				// Anchors the button 10 pixels in from the right and bottom edges of the form.
				bitmapButtonWidgetOK.AnchorPoint = new Point( this.Width - bitmapButtonWidgetOK.Width - 10, this.Height - bitmapButtonWidgetOK .Height - 10);
                this.Widgets.Add( bitmapButtonWidgetOK );
            }

            #endregion

			#region Cancel/No Button

			// With two buttons, the second takes the bottom-right slot and the first shifts left
			// by the second's width plus a 3-pixel gap; with 80-pixel buttons on a 300-wide form,
			// Cancel sits at x = 210 and OK at x = 127.
			if ( messageFormButtons == MessageFormButtons.OKAndCancel || messageFormButtons == MessageFormButtons.YesAndNo )
			{
				bitmapButtonWidgetCancel = new BitmapButtonWidget();
				bitmapButtonWidgetCancel.DisabledBitmap = GradientImages.SmallSingleButtonDisabled;
				bitmapButtonWidgetCancel.EnabledBitmap  = GradientImages.SmallSingleButtonEnabled;
				bitmapButtonWidgetCancel.LatchedBitmap  = GradientImages.SmallSingleButtonLatched;
				bitmapButtonWidgetCancel.PressedBitmap  = GradientImages.SmallSingleButtonPressed;
				bitmapButtonWidgetCancel.SelectedBitmap = GradientImages.SmallSingleButtonSelected;
				bitmapButtonWidgetCancel.Label = (messageFormButtons == MessageFormButtons.YesAndNo) ? "No" : "Cancel";
				bitmapButtonWidgetCancel.LabelAlignment = StringAlignment.Center;
				bitmapButtonWidgetCancel.LabelLineAlignment = StringAlignment.Center;
				bitmapButtonWidgetCancel.LabelRectangle = new Rectangle(0, 0, bitmapButtonWidgetCancel.Width, bitmapButtonWidgetCancel.Height-2);
                bitmapButtonWidgetCancel.Font = new Font( this.Font, FontStyle.Bold);
				bitmapButtonWidgetCancel.DisabledLabelColor = Color.FromArgb(187,189,193);
				bitmapButtonWidgetCancel.EnabledLabelColor = Color.FromArgb(62, 69, 82);
				bitmapButtonWidgetCancel.PressedLabelColor = Color.FromArgb(62, 69, 82);
				bitmapButtonWidgetCancel.SelectedLabelColor = Color.FromArgb(62, 69, 82);
                bitmapButtonWidgetCancel.Click += new EventHandler( bitmapButtonWidgetCancel_Click );
				bitmapButtonWidgetCancel.AnchorPoint = new Point( this.Width - bitmapButtonWidgetOK.Width - 10, this.Height - bitmapButtonWidgetOK .Height - 10);
				this.Widgets.Add( bitmapButtonWidgetCancel );

				bitmapButtonWidgetOK.AnchorPoint = new Point( bitmapButtonWidgetOK.AnchorPoint.X - bitmapButtonWidgetCancel.Width - 3 , bitmapButtonWidgetOK.AnchorPoint.Y );
			}

			#endregion

			// setup the title format
			// setup the title string format
			stringFormatTitle = new StringFormat();
			// The title is a single unwrapped line, vertically centred in the strip that OnPaint
			// gives it.
			stringFormatTitle.Alignment = StringAlignment.Near;
			stringFormatTitle.FormatFlags = StringFormatFlags.NoWrap;
			stringFormatTitle.LineAlignment = StringAlignment.Center;
			stringFormatTitle.Trimming = StringTrimming.None;

			// setup the message string format
			stringFormatMessage = new StringFormat();
			stringFormatMessage.Alignment = StringAlignment.Near;
			stringFormatMessage.LineAlignment = StringAlignment.Near;
			stringFormatMessage.Trimming = StringTrimming.None;
		
		}

		/// <summary>
		/// Escape and Enter arrive here as control characters 27 and 13. Escape maps to the closing
		/// result for the button set (OK for OK, Cancel for OKAndCancel and Cancel, otherwise No),
		/// and Enter maps to the accepting one (OK, OK, Cancel, otherwise Yes). Setting
		/// DialogResult ends the modal loop.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if ( e.KeyChar == Convert.ToChar(Keys.Escape))
			{
				e.Handled = true;
				
				if ( this.messageFormButtons == MessageFormButtons.OK)
				{
					this.DialogResult = DialogResult.OK;
				}
				else if ( this.messageFormButtons == MessageFormButtons.OKAndCancel || this.messageFormButtons == MessageFormButtons.Cancel)
				{
					this.DialogResult = DialogResult.Cancel;
				}
               	else
				{
					this.DialogResult = DialogResult.No;
				}

			} 
			else if (e.KeyChar == Convert.ToChar(Keys.Enter ))
			{	
				e.Handled = true;
				if ( this.messageFormButtons == MessageFormButtons.OK)
				{
					this.DialogResult = DialogResult.OK;
				} 
				else if ( this.messageFormButtons == MessageFormButtons.OKAndCancel )
				{
					this.DialogResult = DialogResult.OK;
				}
				else if ( this.messageFormButtons == MessageFormButtons.Cancel )
				{
					this.DialogResult = DialogResult.Cancel;
				}
				else
				{
					this.DialogResult = DialogResult.Yes;
				}

			}
			base.OnKeyPress (e);
		}
		
		#region Form Events

		/// <summary>
		/// Starting the worker here rather than in the constructor means it runs only once the
		/// dialog is loading, so its completion handler closes a form that is already shown
		/// modally.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			if ( backgroundWorker != null )
			{
				backgroundWorker.RunWorkerAsync();
			}
			
			base.OnLoad (e);
		}

		#endregion

        #region Paint Events
		/// <summary>
		/// Left empty because OnPaint fills the entire client area itself, so no separate
		/// background erase is done.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
            // The gradient is laid out over the area inside the border insets but fills the whole
            // client rectangle; the border bitmaps drawn next cover the edges.
            using ( LinearGradientBrush gradientBrush = new LinearGradientBrush( ApplicationRectangle , Color.FromArgb( 190, 191, 193), Color.FromArgb( 232, 232, 234), LinearGradientMode.Vertical) )
            {
                e.Graphics.FillRectangle( gradientBrush , this.ClientRectangle );
            }

            #region Border

            e.Graphics.DrawImageUnscaled( bitmapTopLeftCorner, 0, 0 );
                
            #region Top Tile

            // Each edge is tiled between its two corners, and the last tile is cropped so it stops
            // at the next corner. For example, with 10-pixel corners and a 16-pixel tile on a
            // 300-pixel edge, the limit is 290, tiles start at 10, 26, and so on up to 282, and
            // the last one draws only 8 pixels.
            int topTileRightLimit = this.Width - bitmapTopRightCorner.Width;

            for ( int x = bitmapTopLeftCorner.Width ;
                x < topTileRightLimit ;
                x += bitmapTopTile.Width )
            {
                int toDraw = Math.Min( bitmapTopTile.Width, topTileRightLimit - x );

                e.Graphics.DrawImage( bitmapTopTile, new Rectangle(x, 0, toDraw, bitmapTopTile.Height), 0, 0, toDraw, bitmapTopTile.Height, GraphicsUnit.Pixel );
            }
                
            #endregion

            e.Graphics.DrawImageUnscaled( bitmapTopRightCorner, this.Width - bitmapTopRightCorner.Width, 0 );
                
            #region Left Tile

            // The side edges use the same cropping, measured downward between the top and bottom
            // corners.
            int leftTileBottomLimit = this.Height - bitmapBottomLeftCorner.Height;

            for ( int y = bitmapTopLeftCorner.Height ;
                y < leftTileBottomLimit ;
                y += bitmapLeftTile.Height )
            {
                int toDraw = Math.Min( bitmapLeftTile.Height, leftTileBottomLimit - y );

                e.Graphics.DrawImage( bitmapLeftTile, new Rectangle(0, y, bitmapLeftTile.Width, toDraw), 0, 0, bitmapLeftTile.Width, toDraw, GraphicsUnit.Pixel );
            }

            #endregion

            #region Right Tile

            int rightTileBottomLimit = this.Height - bitmapBottomRightCorner.Height;

            for ( int y = bitmapTopRightCorner.Height ;
                y < rightTileBottomLimit ;
                y += bitmapRightTile.Height )
            {
                int toDraw = Math.Min( bitmapRightTile.Height, rightTileBottomLimit - y );

                e.Graphics.DrawImage( bitmapRightTile, new Rectangle(this.Width - bitmapRightTile.Width, y, bitmapRightTile.Width, toDraw), 0, 0, bitmapRightTile.Width, toDraw, GraphicsUnit.Pixel );
            }

            #endregion

            e.Graphics.DrawImageUnscaled( bitmapBottomLeftCorner, 0, this.Height - bitmapBottomLeftCorner.Height );
                
            #region Bottom Tile

            int bottomTileRightLimit = this.Width - bitmapBottomRightCorner.Width;

            for ( int x = bitmapBottomLeftCorner.Width ;
                x < bottomTileRightLimit ;
                x += bitmapBottomTile.Width )
            {
                int toDraw = Math.Min( bitmapBottomTile.Width, bottomTileRightLimit - x );

                e.Graphics.DrawImage( bitmapBottomTile, new Rectangle(x, this.Height - bitmapBottomTile.Height, toDraw, bitmapBottomTile.Height), 0, 0, toDraw, bitmapBottomTile.Height, GraphicsUnit.Pixel );
                    
            }

            #endregion

            e.Graphics.DrawImageUnscaled( bitmapBottomRightCorner, this.Width - bitmapBottomRightCorner.Width, this.Height - bitmapBottomRightCorner.Height );

            #endregion
        
            #region Title

            using ( SolidBrush brush = new SolidBrush(Color.Black ) )
            {
                e.Graphics.DrawString ( this.title,
                    boldFont,
                    brush,
                    new Rectangle(8, 4, this.Width - 8, this.boldFont.Height),
                    stringFormatTitle);
            }

            #endregion

            #region Icon

            // Any icon value other than the four handled here leaves the bitmap null, so no icon
            // is drawn.
            Bitmap bitmapIcon = null;

            switch ( this.messageFormIcon )
            {
                case MessageFormIcon.Error:
                    bitmapIcon = GradientImages.ErrorIcon;
                    break;
                case MessageFormIcon.Info:
                    bitmapIcon = GradientImages.InfoIcon;
                    break;
                case MessageFormIcon.Question:
                    bitmapIcon = GradientImages.QuestionIcon;
                    break;
                case MessageFormIcon.Warning:
                    bitmapIcon = GradientImages.WarningIcon;
                    break;
            }

            if ( bitmapIcon != null )
            {
                e.Graphics.DrawImageUnscaled( bitmapIcon, 12, 30 );
            }

            #endregion

            #region Message

            // The message wraps inside a fixed 245 by 50 box to the right of the icon, independent
            // of the form's size.
            Rectangle messageRect = new Rectangle( 45, 32, 245, 50 );

            using ( SolidBrush brush = new SolidBrush(Color.Black ) )
            {
                e.Graphics.DrawString ( message,
                                        this.Font,
                                        brush,
                                        messageRect);
            }

            #endregion

            base.OnPaint (e);

        }

		/// <summary>
		/// The window region is rebuilt on every size change because RoundFormEdges cuts the
		/// corners at offsets computed from the current Width.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			RoundFormEdges();
		}
        #endregion

        #region Private Methods

		/// <summary>
		/// Maps the first button to the result that matches its label: Yes for YesAndNo, Cancel for
		/// the single Cancel button, and OK for OK and OKAndCancel.
		/// </summary>
		private void bitmapButtonWidgetOK_Click(object sender, System.EventArgs e)
		{
			if ( this.messageFormButtons == MessageFormButtons.YesAndNo )
			{
				this.DialogResult = DialogResult.Yes;
			} 
			else if ( this.messageFormButtons == MessageFormButtons.Cancel )
			{
				this.DialogResult = DialogResult.Cancel;
			}
			else
			{
				this.DialogResult = DialogResult.OK;
			}		
		}

		/// <summary>
		/// The second button exists only for OKAndCancel and YesAndNo, giving Cancel or No.
		/// </summary>
		private void bitmapButtonWidgetCancel_Click(object sender, System.EventArgs e)
		{	
			if ( this.messageFormButtons == MessageFormButtons.YesAndNo )
			{
				this.DialogResult = DialogResult.No;
			} 
			else
			{
				this.DialogResult = DialogResult.Cancel;
			}
        }
        
		/// <summary>
		/// Fires once, 1500 ms after construction, and only if the worker is still running, because
		/// completion stops it. It moves the form from off screen to a position offset from the
		/// owner's top-left by Utility.CenterMinZero. It also opens a further 1500 ms window during
		/// which completion will not close the form.
		/// </summary>
		private void timerShowBackgroundMessageForm_Tick(object sender, System.EventArgs e)
		{
			timerShowBackgroundMessageForm.Stop();
			this.minimumVisibility = true;
			this.minimumVisibilityEndDateTime = DateTime.Now.AddMilliseconds(1500.0);
			this.Location = new Point ( this.Owner.Left + ((Utility.CenterMinZero(this.Width, this.Owner.Width))),
										 this.Owner.Top + ((Utility.CenterMinZero(this.Height, this.Owner.Height))));
		}

		/// <summary>
		/// Closes the dialog once the remaining minimum-visibility time has passed; the timer is
		/// disabled first so it fires only once.
		/// </summary>
		private void timerMinimumVisibility_Tick(object sender, System.EventArgs e)
		{
			timerMinimumVisibility.Enabled = false;
			this.DialogResult = DialogResult.OK;
		}

        #endregion

		#region BackgroundWorker Methods
		
		/// <summary>
		/// Completion disables the buttons so no click can change the result while closing is
		/// deferred, stops the show timer so a form that never appeared stays off screen, and
		/// detaches itself. If the form appeared less than 1500 ms ago, closing waits out the rest:
		/// shown at 1.5 s and finished at 2.0 s gives a 1000 ms interval. Otherwise it closes at
		/// once with OK.
		/// </summary>
		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if ( bitmapButtonWidgetOK != null )
			{
				bitmapButtonWidgetOK.Enabled = false;
			}
			if ( bitmapButtonWidgetCancel != null )
			{
				bitmapButtonWidgetCancel.Enabled = false;
			}
			timerShowBackgroundMessageForm.Stop();
			this.backgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
			if ( this.minimumVisibility && DateTime.Now < this.minimumVisibilityEndDateTime)
			{
				// Math.Max keeps the interval at 1 or more, because a Windows Forms timer rejects
				// smaller values and the subtraction can round down to 0.
				timerMinimumVisibility.Interval = Math.Max(1, (int) this.minimumVisibilityEndDateTime.Subtract(DateTime.Now).TotalMilliseconds);
				timerMinimumVisibility.Start();
				return;
			}
			this.DialogResult = DialogResult.OK;
		}

		#endregion
		
        #region Private Properties

        /// <summary>
        /// The client area inside the border; for example, 5-pixel insets on all sides of a 300 by
        /// 129 form give (5, 5, 290, 119).
        /// </summary>
        private Rectangle ApplicationRectangle
        {
            get
            {
                return new Rectangle( this.leftInset, this.topInset, Width - this.leftInset - this.rightInset, Height - this.topInset - this.bottomInset);
            }
        }

		#endregion

        #region Private methods

        /// <summary>
        /// Clips the two top corners into steps so the window looks rounded: row 0 loses 6 pixels
        /// at each end, rows 1 to 3 lose 4, 3 and 2, and rows 4 and 5 lose 1, while the bottom
        /// corners stay square.
        /// </summary>
        private void RoundFormEdges()
        {
            Region region = new Region(this.ClientRectangle);
            region.Exclude( new Rectangle( 0, 0, 6, 1 ) );
            region.Exclude( new Rectangle( 0, 1, 4, 1 ) );
            region.Exclude( new Rectangle( 0, 2, 3, 1 ) );
            region.Exclude( new Rectangle( 0, 3, 2, 1 ) );
            region.Exclude( new Rectangle( 0,  4, 1, 2 ) );
        
            region.Exclude( new Rectangle( this.Width - 6, 0, 6, 1 ) );
            region.Exclude( new Rectangle( this.Width - 4, 1, 4, 1 ) );
            region.Exclude( new Rectangle( this.Width - 3, 2, 3, 1 ) );
            region.Exclude( new Rectangle( this.Width - 2, 3, 2, 1 ) );
            region.Exclude( new Rectangle( this.Width - 1, 4, 1, 2) );

            this.Region = region;
        }

        #endregion

        #region Private Fields

		private IContainer components;
		/// <summary>
		/// Both timers are created inside components, so disposing the container also disposes
		/// them.
		/// </summary>
		private System.Windows.Forms.Timer timerShowBackgroundMessageForm;
		private System.Windows.Forms.Timer timerMinimumVisibility;
		private Font    boldFont;
		string          title;
		string          message;

		int             leftInset;
		int             topInset;
		int             rightInset;
		int             bottomInset;

		MessageFormIcon messageFormIcon;
		MessageFormButtons messageFormButtons;
		BitmapButtonWidget bitmapButtonWidgetOK;
		BitmapButtonWidget bitmapButtonWidgetCancel;
		StringFormat       stringFormatTitle;
		StringFormat       stringFormatMessage;
		BackgroundWorker   backgroundWorker;

		/// <summary>
		/// Set only once the form has been moved into view; until then, completion closes the form
		/// without any delay.
		/// </summary>
		bool			minimumVisibility= false;
		/// <summary>
		/// The earliest time at which completion may close the dialog after it has appeared.
		/// </summary>
		DateTime		minimumVisibilityEndDateTime;
		#endregion
	
        #region FRAME CODE

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// Detaching here covers a dialog closed by a button or key before the worker
				// completes, so the worker no longer calls back into a disposed form.
				if ( backgroundWorker != null )
				{
					backgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
				}
				// The button fonts were created in the constructor and belong to this form, so
				// they are disposed here along with the bold font and the string formats.
				if ( bitmapButtonWidgetOK != null )
				{
					bitmapButtonWidgetOK.Font.Dispose();
				}
				if ( bitmapButtonWidgetCancel != null )
				{
					bitmapButtonWidgetCancel.Font.Dispose();
				}
				boldFont.Dispose();
				stringFormatTitle.Dispose();
				stringFormatMessage.Dispose();
			}

			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timerShowBackgroundMessageForm = new System.Windows.Forms.Timer(this.components);
			this.timerMinimumVisibility = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// timerShowBackgroundMessageForm
			// 
			this.timerShowBackgroundMessageForm.Interval = 1500;
			this.timerShowBackgroundMessageForm.Tick += new System.EventHandler(this.timerShowBackgroundMessageForm_Tick);
			// 
			// timerMinimumVisibility
			// 
			this.timerMinimumVisibility.Tick += new System.EventHandler(this.timerMinimumVisibility_Tick);
			// 
			// MessageForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(300, 129);
			this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.MinimizeBox = false;
			this.Name = "MessageForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Message Form";
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
