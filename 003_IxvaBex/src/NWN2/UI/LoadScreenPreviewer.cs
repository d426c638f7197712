/*
 * Shows a scaled image for a chosen row of a 2DA table. The row's BMPResRef value is looked up
 * first as a TGA resource and then as a DDS, loaded into a bitmap, and fitted into the picture box
 * that fills the control. An empty reference, or a resource found in neither format, clears the
 * picture. Any exception along the way is swallowed and leaves the previous picture in place.
 * PreviewControl hands the control itself back to callers.
 */
using DaltaVex.IO.TwoDA;
using DaltaVex.IO;
using DaltaVex.UI.ImageLoader;
using DaltaVex.Utils;
using System.Windows.Forms;

namespace IxvaBex.NWN2.UI
{
    public class LoadScreenPreviewer : UserControl, I2DAPreviewer
    {
        #region Properties
        public TwoDAReference PreviewTarget
        {
            set
            {
                try
                {
                    string resref = TwoDAManager.Instance.Get(value.TwoDAName)["BMPResRef"][value.Row];
                    // A blank BMPResRef means the row has no image, so the preview is cleared
                    // instead of looking up a nameless resource.
                    if (resref == string.Empty)
                    {
                        pictureBox1.Image = null;
                        return;
                    }

                    IResourceEntry entry = ResourceManager.Instance.GetEntry(new OEIResRef(resref), 
                        ObleLorTypes.GetResourceType("TGA"));

                    // DDS is looked up only when the TGA lookup yields null or a missing-resource
                    // entry.
                    if (entry == null || entry is MissingResourceEntry)
                    {
                        entry = ResourceManager.Instance.GetEntry(new OEIResRef(resref), 
                            ObleLorTypes.GetResourceType("DDS"));
                    }

                    if (entry == null || entry is MissingResourceEntry)
                    {
                        pictureBox1.Image = null;
                        return;
                    }

                    try
                    {
                        using (System.Drawing.Bitmap image = SpecialBitmapLoader.LoadImageFromStream(entry.GetStream(false)))
                        {
                            // The smaller of the two ratios is used so the whole image fits and
                            // keeps its aspect ratio. A 640x480 image in a 150x150 box gives
                            // ratios of 0.234 and 0.3125, so 0.234 is used and the result is
                            // 150x112.
                            float scaleW = (float)pictureBox1.Width / (float)image.Width;
                            float scaleH = (float)pictureBox1.Height / (float)image.Height;
                            float scale = System.Math.Min(scaleW, scaleH);

                            // A new bitmap is made at the scaled size because the loaded one is
                            // disposed when the using block ends.
                            pictureBox1.Image = new System.Drawing.Bitmap(image, (int)(image.Width * scale), (int)(image.Height * scale));
                        }
                    }
                    finally
                    {
                        // Release runs even if loading or scaling throws, before the outer catch
                        // swallows the exception.
                        entry.Release();
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }

        public UserControl PreviewControl
        {
            get { return this; }
        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private PictureBox pictureBox1;

        #region Constructor
        public LoadScreenPreviewer()
        {
            InitializeComponent();
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(150, 150);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.WaitOnLoad = true;
            // 
            // LoadScreenPreviewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Name = "LoadScreenPreviewer";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
