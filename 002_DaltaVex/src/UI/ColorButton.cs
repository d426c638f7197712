/*
 * Wraps a single button whose background shows a chosen colour. Clicking it opens ColorEditForm,
 * where the colour follows the panel live and is kept on OK or put back on cancel. The Color
 * property holds the value. Its setter updates the button and raises ColorChanged only after the
 * Load handler has set m_bLoaded, so values assigned earlier are held until Load paints them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Sano.PersonalProjects.ColorPicker.Controls;
using DaltaVex.Utils;
using System.Resources;

namespace DaltaVex.UI
{
	/// <summary>
	/// Summary description for ColorButton.
	/// </summary>
	public class ColorButton : System.Windows.Forms.UserControl
	{
		#region Property
		public Color Color
		{
			get { return m_cColor; }
			set
			{
				// The value is stored even before load, so ColorButton_Load can apply it.
				// Assigning the same colour again still raises ColorChanged.
				m_cColor = value;
				if (m_bLoaded)
				{
					button1.BackColor = value;
					if (ColorChanged != null)
						ColorChanged(this, this.Color);
				}
			}
		}
		#endregion

		#region Member Variables
		private Color m_cColor = Color.White;		
		#endregion

		#region Events
		public delegate void ColorChangedDelegate(object oSender, Color cColor);
		public ColorChangedDelegate ColorChanged;
		#endregion

		bool m_bLoaded = false;

	#region ctor/dtor
		public ColorButton()
		{
			InitializeComponent();
		}

		/// <summary> Clean up any resources being used. </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
	#endregion

		#region Event Handlers

		private void button1_Click(object sender, System.EventArgs e)
		{
			ColorEditForm f = new ColorEditForm();

			// store original color
			Color originalColor = this.Color;

			// edit color
			f.colorPanel.SelectedColor = this.Color;
			// Each change in the panel goes through the Color setter, so listeners see the colour
			// while the dialog is still open.
			f.colorPanel.ColorValueChanged += new System.EventHandler(this.colorPanel_ColorValueChanged);
			if (f.ShowDialog() == DialogResult.OK)
				this.Color = f.colorPanel.SelectedColor;
			else
				this.Color = originalColor;
		}

		private void colorPanel_ColorValueChanged(object sender, System.EventArgs e)
		{
			this.Color = ((ColorPanel)sender).SelectedColor;
		}


		#endregion

		#region Windows Forms Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ColorButton));
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// ColorButton
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.button1);
			this.Name = "ColorButton";
			this.Load += new System.EventHandler(this.ColorButton_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.Button button1;

		private void ColorButton_Load(object sender, EventArgs e)
		{
			// Load itself does not raise ColorChanged, so listeners hear only of colours set after
			// this point.
			m_bLoaded = true;

			// refresh color
			if (!CommonUtils.DesignMode)
				button1.BackColor = this.Color;
		}
	}
}
