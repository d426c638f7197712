/*
 * Puts the tile palette and the meta-tile palette into two tabs that cannot be closed. When one
 * palette's selection changes, a template tile for the selected row is built and shown in the
 * property panel. A tinted ghost tile is also handed to the active area viewer for painting. The
 * active tab decides whether "tiles" or "metatiles" rows are used and which palette
 * GetSelectedTile asks.
 */
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;
using OEILocalization;
using IxvaBex.NWN2.Data;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
using GlacialComponents.Controls.GlacialTreeList;
using IxvaBex.NWN2.Views.Input;
using System.Numerics;

namespace IxvaBex.NWN2.Views
{
	/// <summary>
	/// Tile View.
	/// </summary>
	public class NWN2TileView : System.Windows.Forms.UserControl
	{
		private NWN2TileTreeView tilePalette;
		private Crownwood.DotNetMagic.Controls.TabbedGroups tabbedGroups1;
		private NWN2MetaTileTreeView metaPalette;
		#region Member Variables
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Makes sure the tabs and the default appearance are set up only once, while the palettes
		/// reload on every Initialize call.
		/// </summary>
		private bool bIsInitialized;
		#endregion

		#region Initialization
		public NWN2TileView()
		{
			InitializeComponent();
		}
		public void Initialize()
		{
			tilePalette.LoadTileData();
			metaPalette.LoadTileData();

			if (!bIsInitialized)
			{
				bIsInitialized = true;

				// Setup Tiles List and Meta Tile List
				TabPage tilesPage2 = new TabPage(RMManager.GetString(GetType(), "ES_NWN2TileView_Initialize_cTilesPage2"),
					tilePalette);

				tabbedGroups1.ActiveLeaf.TabPages.Add(tilesPage2);

				TabPage metaPage2 = new TabPage(RMManager.GetString(GetType(), "ES_NWN2TileView_Initialize_cMetaPage2"),
					metaPalette);

				tabbedGroups1.ActiveLeaf.TabPages.Add(metaPage2);

				// Stores the first "RRRR" tile in a static field; it is null if the 2DA has no
				// such row.
				NWN2GameAreaTileData.ms_cDefaultAppearance = tilePalette.GetDefaultTile();

				this.tabbedGroups1.Style = VisualStyle.IDE2005;
			}
		}
		#endregion

		#region Input Ghosting
		/// <summary>
		/// Gets the tile selected by the user in the active palette.
		/// </summary>
		/// <returns>The currently selected tile's TDAReference.</returns>
		public TwoDAReference GetSelectedTile()
		{
			// Compares the active tab's control by reference. Any tab other than the tile
			// palette's is treated as the meta palette.
			if (System.Object.ReferenceEquals(this.tabbedGroups1.ActiveTabPage.Control, tilePalette))
				return tilePalette.GetSelectedTile();
			else
				return metaPalette.GetSelectedTile();
		}
		#endregion

		#region Boilerplate
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editer.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2TileView));
			this.tabbedGroups1 = new Crownwood.DotNetMagic.Controls.TabbedGroups();
			this.metaPalette = new IxvaBex.NWN2.Views.NWN2MetaTileTreeView();
			this.tilePalette = new IxvaBex.NWN2.Views.NWN2TileTreeView();
			((System.ComponentModel.ISupportInitialize)(this.tabbedGroups1)).BeginInit();
			this.SuspendLayout();
			// 
			// tabbedGroups1
			// 
			this.tabbedGroups1.AllowDrop = true;
			this.tabbedGroups1.AtLeastOneLeaf = true;
			resources.ApplyResources(this.tabbedGroups1, "tabbedGroups1");
			this.tabbedGroups1.Name = "tabbedGroups1";
			this.tabbedGroups1.ProminentLeaf = null;
			this.tabbedGroups1.ResizeBarColor = System.Drawing.SystemColors.Control;
			this.tabbedGroups1.PageCloseRequest += new Crownwood.DotNetMagic.Controls.TabbedGroups.PageCloseRequestHandler(this.tabbedGroups1_PageCloseRequest);
			// 
			// metaPalette
			// 
			resources.ApplyResources(this.metaPalette, "metaPalette");
			this.metaPalette.Name = "metaPalette";
			this.metaPalette.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.tilePalette_AfterSelect);
			// 
			// tilePalette
			// 
			resources.ApplyResources(this.tilePalette, "tilePalette");
			this.tilePalette.Name = "tilePalette";
			this.tilePalette.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.tilePalette_AfterSelect);
			// 
			// NWN2TileView
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.metaPalette);
			this.Controls.Add(this.tabbedGroups1);
			this.Controls.Add(this.tilePalette);
			this.Name = "NWN2TileView";
			((System.ComponentModel.ISupportInitialize)(this.tabbedGroups1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
		/// <summary>
		/// Shared by both palettes. The mouse mode is switched before the selection is checked, so
		/// it changes even when the selection is rejected.
		/// </summary>
		private void tilePalette_AfterSelect(object source, GTSelectionChangedEventArgs args)
		{
			NWN2AreaViewer.MouseMode = MouseMode.SelectTiles;

			// A single tile can be selected
			int nodeCount = 0;
			// Counts the selected nodes whose Tag is an int. In the tile palette these are the
			// tile leaves.
			foreach (object obj in args.TreeNode.GlacialTreeList.SelectedNodes)
			{
				if ( ((GlacialComponents.Controls.GlacialTreeList.GTLTreeNode)obj).Tag is int)
					nodeCount++;
			}

			// Unless exactly one tile is selected, the property panel is cleared and shows a
			// message instead.
			if (nodeCount != 1)
			{
				IxvaBexMainForm.App.CreateNewPropertyPanel(null,
					null,
					false,
					RMManager.GetString(GetType(), "ES_NWN2TileView_tilePalette_AfterSelect_MessageBox"));

				return;
			}

			object[] objects = new object[nodeCount];
			int arraySpot = 0;
			System.Text.StringBuilder name = new System.Text.StringBuilder();
			// Create some tiles for the property panel
			foreach (GlacialComponents.Controls.GlacialTreeList.GTLTreeNode  node in args.TreeNode.GlacialTreeList.SelectedNodes)
			{
				if ( node.Tag is int)
				{
					// The template tile for the property panel is given no area, unlike the ghost
					// tile below.
					NWN2GameAreaTileData tile = new NWN2GameAreaTileData(null);
					TwoDAReference tileAppearance; 

					tile.Position = new Vector3(0f, 0f, 0f);
					if (System.Object.ReferenceEquals( this.tabbedGroups1.ActiveTabPage.Control, tilePalette))
					{
						tileAppearance = new TwoDAReference("tiles", "STRING_REF", true);
					}
					else
					{
						tile.MetaTile = true;
						tileAppearance = new TwoDAReference("metatiles", "STRING_REF", true);
					}

					tileAppearance.Row = (int)node.Tag;

					if (null != tileAppearance)
						tile.Appearance = tileAppearance;

					objects[arraySpot++] = tile;
					name.Append(tile.Appearance.ToString());
				}
				else
					return;
			}
			
			IxvaBexMainForm.App.CreateNewPropertyPanel(objects,
				IxvaBexMainForm.App.Module,
				false,
				name.ToString());

			// A ghost tile is made only when the active viewer is an area viewer.
			NWN2AreaViewer view = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;

			if (view != null)
			{
				NWN2GameAreaTileData tile = new NWN2GameAreaTileData(view.Area);

				tile.Position = new Vector3(0f, 0f, 0f);
				TwoDAReference tileAppearance;
				if (System.Object.ReferenceEquals( this.tabbedGroups1.ActiveTabPage.Control, tilePalette))
				{
					tile.MetaTile = false;
					tileAppearance = new TwoDAReference("tiles", "STRING_REF", true);
				}
				else
				{
					tile.MetaTile = true;
					tileAppearance = new TwoDAReference("metatiles", "STRING_REF", true );
				}

				// By now every selected node had an int Tag and exactly one was counted, so index
				// 0 is that tile.
				tileAppearance.Row = (int)(args.TreeNode.GlacialTreeList.SelectedNodes[0] as GlacialComponents.Controls.GlacialTreeList.GTLTreeNode ).Tag;

				tile.Appearance = tileAppearance;

				OEITintSet cWallTint = new OEITintSet();
				OEITintSet cFloorTint = new OEITintSet();

				// Called on tilePalette even for meta tiles; the bMeta flag makes it read
				// "metatiles".
				tilePalette.GetDefaultTileColor(tileAppearance, tile.MetaTile, ref cWallTint, ref cFloorTint); 
				tile.TintWall = cWallTint;
				tile.TintFloor = cFloorTint;

				view.TileInput.MouseGhostTile = tile;

				// Gives the view focus so that the next mouse and key input goes to it.
				view.Focus();
			}
			// Paint mode is set even when no area viewer is active.
			TileInputReceiver.Mode = TileInputReceiver.TileMode.Paint;
		}
		private void tabbedGroups1_PageCloseRequest(Crownwood.DotNetMagic.Controls.TabbedGroups tg, TGCloseRequestEventArgs e)
		{
			// Cancelling every close request keeps both palette tabs open.
			e.Cancel = true;
		}
	}
}
