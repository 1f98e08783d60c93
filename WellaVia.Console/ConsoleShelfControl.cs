/*
 * Configures a shelf control with shelf-styled border bitmaps and exposes a Close event, and also
 * defines a small holder for a drive name and volume label. The constructor runs the designer
 * setup, which sets font scaling and a fixed back color, then assigns the eight tile and corner
 * bitmaps and sets the initialized flag. A click handler raises Close through OnClose, so
 * subclasses can override OnClose to react to it or replace it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using WellaVia.Core;
using WellaVia.UI;
using System.ComponentModel;

namespace WellaVia.Console
{
	public class ConsoleShelfControl : ShelfControl
	{
		private bool initialized = false;
		private IContainer components;

		public ConsoleShelfControl()
		{
			InitializeComponent();
			InitializeObject();
		}

		public event EventHandler Close;
		/// <summary>
		/// Raises Close with this control as sender; when there are no subscribers nothing happens.
		/// </summary>
		protected virtual void OnClose( EventArgs e )
		{
			if ( this.Close != null )
			{
				this.Close( this, e );
			}
		}

        #region Widget Events

		private void bitmapButtonWidgetClose_Click(object sender, EventArgs e)
		{
            OnClose(EventArgs.Empty);
        }

        #endregion

		private void InitializeObject()
        {
            this.Cursor = Cursors.Default;
			
            this.BitmapLeftTile = GradientImages.ShelfLeftTile;
            this.BitmapTopTile = GradientImages.ShelfTopTile;
            this.BitmapRightTile = GradientImages.ShelfRightTile;
            this.BitmapBottomTile = GradientImages.ShelfBottomTile;
            this.BitmapTopLeftCorner = GradientImages.ShelfTopLeftCorner;
            this.BitmapTopRightCorner = GradientImages.ShelfTopRightCorner;
            this.BitmapBottomLeftCorner = GradientImages.ShelfBottomLeftCorner;
            this.BitmapBottomRightCorner = GradientImages.ShelfBottomRightCorner;

			initialized = true;
		}

		#region Dispose

		/// <summary>
		/// Disposes the designer container only on explicit disposal, then lets the base control
		/// release its own resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if ( components != null )
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // ConsoleShelfControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(222)))), ((int)(((byte)(223)))));
            this.Name = "ConsoleShelfControl";
            this.ResumeLayout(false);

        }

		#endregion
	}

	#region OurDriveInfo

	/// <summary>
	/// Immutable pair set once in the constructor; either value may be null, since nothing checks
	/// them.
	/// </summary>
	public class OurDriveInfo
	{
		public OurDriveInfo( string name, string volumeLabel)
		{
			this.name = name;
			this.volumeLabel = volumeLabel;
		}

		public string Name
		{
			get { return name; }
		}

		public string VolumeLabel
		{
			get { return volumeLabel; }
		}
		
		private string name;
		private string volumeLabel;
	}

	#endregion
}
