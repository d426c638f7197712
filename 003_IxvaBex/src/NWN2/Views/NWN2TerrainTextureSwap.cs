/*
 * Shows two terrain-material lists, both filled from the "Terrain" column of the
 * "terrainmaterials" 2DA, one for the texture to find and one for its replacement. Pressing
 * Replace passes both selected items as strings to the net display manager, which swaps them in
 * the active area viewer's scene. It then adds a terrain action for that scene to the action
 * manager.
 */
using IxvaBex.Actions;
using DaltaVex.Actions;
using IxvaBex.NWN2.NetDisplay;

namespace IxvaBex.NWN2.Views
{
	/// <summary>
	/// Summary description for NWN2TerrainTextureSwap.
	/// </summary>
	public class NWN2TerrainTextureSwap : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonReplace;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private NWN2TextureBrowser TextureBrowserFind;
		private NWN2TextureBrowser TextureBrowserReplace;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Write-only; it sets the index of the find list only. Because that list is sorted, the
		/// index counts positions in sorted order.
		/// </summary>
		public int SelectedIndex
		{
			set
			{
				TextureBrowserFind.SelectedIndex = value;
			}
		}
		public NWN2TerrainTextureSwap()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must run after InitializeComponent, which creates both browsers. Loading the same
			// column into each gives the two lists the same entries.
			TextureBrowserReplace.Initialize("terrainmaterials", "Terrain");
			TextureBrowserFind.Initialize("terrainmaterials", "Terrain");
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2TerrainTextureSwap));
			this.buttonReplace = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.TextureBrowserFind = new IxvaBex.NWN2.Views.NWN2TextureBrowser();
			this.TextureBrowserReplace = new IxvaBex.NWN2.Views.NWN2TextureBrowser();
			this.SuspendLayout();
			// 
			// buttonReplace
			// 
			resources.ApplyResources(this.buttonReplace, "buttonReplace");
			this.buttonReplace.Name = "buttonReplace";
			this.buttonReplace.Click += new System.EventHandler(this.buttonReplace_Click);
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.label2.Click += new System.EventHandler(this.label2_Click);
			// 
			// TextureBrowserFind
			// 
			resources.ApplyResources(this.TextureBrowserFind, "TextureBrowserFind");
			this.TextureBrowserFind.Name = "TextureBrowserFind";
			// 
			// TextureBrowserReplace
			// 
			resources.ApplyResources(this.TextureBrowserReplace, "TextureBrowserReplace");
			this.TextureBrowserReplace.Name = "TextureBrowserReplace";
			this.TextureBrowserReplace.Load += new System.EventHandler(this.TextureBrowserReplace_Load);
			// 
			// NWN2TerrainTextureSwap
			// 
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.TextureBrowserReplace);
			this.Controls.Add(this.TextureBrowserFind);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonReplace);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NWN2TerrainTextureSwap";
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonReplace_Click(object sender, System.EventArgs e)
		{
			// If there is no active viewer, or it is not an area viewer, the click does nothing.
			NWN2AreaViewer view = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;

			if (view != null)
			{
				NWN2NetDisplayManager.Instance.TerrainTextureReplace(view.AreaNetDisplayWindow.Scene,
					TextureBrowserFind.SelectedItem.ToString(),
					TextureBrowserReplace.SelectedItem.ToString() );

				// The action is built and RecordModifiedState is called after the replacement, so
				// the state it records is the scene as already changed.
				NWN2TerrainAction temp = new NWN2TerrainAction(view.AreaNetDisplayWindow.Scene);
				temp.RecordModifiedState();
				ActionManager.Manager.AddAction(temp);
			}
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Empty handler wired in InitializeComponent; remove that wiring before deleting it.
		/// </summary>
		private void TextureBrowserReplace_Load(object sender, System.EventArgs e)
		{

		}

		private void label2_Click(object sender, System.EventArgs e)
		{

		}

	}
}
