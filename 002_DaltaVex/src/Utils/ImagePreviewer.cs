/*
 * Previews a resource entry as an image. Assigning PreviewTarget loads the entry into the picture
 * box and sizes the box to the image. Read errors are swallowed, and the entry is released after
 * each load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DaltaVex.Utils
{
	public class ImagePreviewer	:	UserControl, IResourcePreviewer
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pictureBox1;

		public IO.IResourceEntry PreviewTarget
		{
			set{ UpdateImage( value ); }
		}

		public UserControl PreviewControl
		{
			get{ return this; }
		}

		public ImagePreviewer()
		{
			InitializeComponent();
		}

		private void UpdateImage( IO.IResourceEntry cEntry )
		{
			// Null or missing entries clear the picture.
			if( cEntry == null || cEntry is IO.MissingResourceEntry )
				pictureBox1.Image = null;
			else
			{
				using( System.IO.Stream cData = cEntry.GetStream( false ) )
				{
					try
					{
						// Types other than BMP, DDS and TGA leave the previous image in place.
						if( cEntry.ResourceType == ObleLorTypes.GetResourceType("BMP") )
						{
							// The decoded image is copied into a new Bitmap, so the shown image no
							// longer depends on the stream disposed at the end of the using block.
							using( Image cLoaded = Image.FromStream( cData ) )
								pictureBox1.Image = new Bitmap( cLoaded );
							pictureBox1.Size = pictureBox1.Image.Size;
						}
						else if( cEntry.ResourceType == ObleLorTypes.GetResourceType("DDS") || cEntry.ResourceType == ObleLorTypes.GetResourceType("TGA") )
						{
							pictureBox1.Image = UI.ImageLoader.SpecialBitmapLoader.LoadImageFromStream( cData );
							// The loader's result is checked for null before its size is read.
							if( pictureBox1.Image != null )
								pictureBox1.Size = pictureBox1.Image.Size;
						}
					}
					catch( Exception )
					{}
					finally
					{
						// Release runs whether decoding succeeded, failed or was skipped.
						cEntry.Release();
					}
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			( (System.ComponentModel.ISupportInitialize)( this.pictureBox1 ) ).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(147, 150);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// TGAPreviewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.pictureBox1 );
			this.Name = "TGAPreviewer";
			( (System.ComponentModel.ISupportInitialize)( this.pictureBox1 ) ).EndInit();
			this.ResumeLayout( false );

		}
		#endregion
	}
}
