using System;
using System.Drawing;
using System.IO;
using DaltaVex.IO;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Views
{
	/// <summary>
	/// Summary description for NWN2TextureBrowser.
	/// </summary>
	public class NWN2TextureBrowser : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListBox listBox1;
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Returns whatever the list has selected. After Initialize that is a TextureListItem, or
		/// null when nothing is selected.
		/// </summary>
		public object SelectedItem
		{
			get
			{
				return listBox1.SelectedItem;
			}
		}
		public int SelectedIndex
		{
			set
			{
				listBox1.SelectedIndex = value;
			}
		}
		public NWN2TextureBrowser()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2TextureBrowser));
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			resources.ApplyResources(this.listBox1, "listBox1");
			this.listBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listBox1.Name = "listBox1";
			this.listBox1.Sorted = true;
			this.listBox1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox1_DrawItem);
			// 
			// NWN2TextureBrowser
			// 
			this.Controls.Add(this.listBox1);
			this.Name = "NWN2TextureBrowser";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Each row draws a 64x64 preview inset 2 px from the top-left corner. The text starts at
		/// 68 px (2 + 64 + 2) and sits in the bottom 16 px of the row.
		/// </summary>
		private void listBox1_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			e.DrawBackground();

			// Only the background is drawn in design mode, because the items are not
			// TextureListItems there, and for index -1, drawn when an empty list takes the focus.
			if (CommonUtils.DesignMode || e.Index < 0)
				return;

			TextureListItem item = listBox1.Items[e.Index] as TextureListItem;


			if (item.Image != null)
			{
				e.Graphics.DrawImage(item.Image, new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, 64, 64 ));
			}

			e.Graphics.DrawString(item.Text, Font, System.Drawing.SystemBrushes.WindowText,
				new Rectangle(e.Bounds.Left + 68, e.Bounds.Bottom - 16, e.Bounds.Width - 68,  e.Bounds.Height ));
			
			e.DrawFocusRectangle();

		}
		/// <summary>
		/// Adds one entry per populated row of the named column; empty rows are skipped. The
		/// preview for a value such as "Grass01" is looked up as Terrain\Grass01.bmp under
		/// IxvaBex, then IxvaBex_X1, then IxvaBex_X2.
		/// </summary>
		public void Initialize(string s2DAName, string sColumnName)
		{
			TwoDAFile file = TwoDAManager.Instance.Get( s2DAName );
			TwoDAColumn column = file.Columns[sColumnName];

			for (int i = 0; i < column.Count; i++ )
			{
				Bitmap image = null;

				if (column.IsPopulatedValue(i) == false)
					continue;

				
				string sFileName = string.Format("IxvaBex/Terrain/{0:s}.bmp", column[i]);

				string sResourcePath = Path.Combine(ResourceManager.Instance.BaseDirectory, sFileName);
				try
				{

					// Only the clone is kept; the bitmap loaded from the file is disposed straight
					// away.
					Bitmap temp = new Bitmap(sResourcePath);

					image = temp.Clone() as Bitmap;
					
					temp.Dispose();
					
				}
				catch (Exception)
				{
				}


				// The X1 folder is tried only when the first load failed.
				if (image == null)
				{
					try
					{
						Bitmap temp = new Bitmap(Path.Combine(ResourceManager.Instance.BaseDirectory, String.Format("IxvaBex_X1/Terrain/{0:s}.bmp", column[i])));
						image = temp.Clone() as Bitmap;
						temp.Dispose();
					}
					catch (Exception)
					{
					}
				}


				// This last attempt has no try block. If no folder has the bitmap, the exception
				// leaves Initialize and the remaining rows are not added.
				if (image == null)
				{
					Bitmap temp = new Bitmap(Path.Combine(ResourceManager.Instance.BaseDirectory, String.Format("IxvaBex_X2/Terrain/{0:s}.bmp", column[i])));
					image = temp.Clone() as Bitmap;
					temp.Dispose();
				}

				
				// The reference keeps the source row i, not the list position, since skipped rows
				// leave gaps.
				TextureListItem tli = new TextureListItem(image, column[i], new TwoDAReference("terrainmaterials", "STR_REF", true, i ));

				// The list is Sorted, so display order is alphabetical. SelectedIndex values refer
				// to sorted positions, not 2DA rows.
				listBox1.Items.Add(tli);
			}


			// Auto select the first item
			if (listBox1.Items.Count > 0)
				listBox1.SelectedItem = listBox1.Items[0];

		}

	}
}
