/*
 * Wraps a tree list that groups the rows of the "tiles" 2DA under one node per tileset, named from
 * the "tilesets" 2DA. Each tile leaf stores its tiles row index in Tag. The selection methods turn
 * that index back into a TwoDAReference, so they only return a result after LoadTileData has
 * filled the tree. GetDefaultTileColor reads three wall and three floor colours for a tile's
 * tileset from the "tilecolor" 2DA. Key, double-click and selection events from the inner list are
 * raised again with this control as sender.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GlacialComponents.Controls.GlacialTreeList;
using DaltaVex.IO.TwoDA;
using DaltaVex.IO;
using DaltaVex.Utils;
using OEILocalization;

namespace IxvaBex.NWN2.Views  
{
	/// <summary>
	/// Summary description for NWN2TilePalette.
	/// </summary>
	public class NWN2TileTreeView : System.Windows.Forms.UserControl
	{
		private GlacialComponents.Controls.GlacialTreeList.GlacialTreeList treeListTiles;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// These events are raised by the private handlers below, with this control rather than the
		/// inner tree list as sender.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Key")]
		public event KeyEventHandler TreeKeyUp;
		[OEICategory(typeof(IxvaBexResourceDummy), "Action")]
		public event EventHandler TreeDoubleClick;
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		public event GTSelectionChangedEventHandler SelectedIndexChanged;

		public NWN2TileTreeView()
		{
			InitializeComponent();
		}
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
		/// the contents of this method with the code editer.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gTLColumn1 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2TileTreeView));
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gTLColumn2 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gTLColumn3 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gTLColumn4 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			this.treeListTiles = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
			this.SuspendLayout();
			// 
			// gTLColumn1
			// 
			gTLColumn1.ImageIndex = -1;
			gTLColumn1.Name = "ColumnTileName";
			resources.ApplyResources(gTLColumn1, "gtlColumn1");
			gTLColumn1.Width = 150;
			// 
			// gTLColumn2
			// 
			gTLColumn2.ImageIndex = -1;
			gTLColumn2.Name = "ColumnTileType";
			resources.ApplyResources(gTLColumn2, "gtlColumn2");
			gTLColumn2.Width = 50;
			// 
			// gTLColumn3
			// 
			gTLColumn3.ImageIndex = -1;
			gTLColumn3.Name = "ColumnTileSet";
			resources.ApplyResources(gTLColumn3, "gtlColumn3");
			gTLColumn3.Width = 40;
			// 
			// gTLColumn4
			// 
			gTLColumn4.ImageIndex = -1;
			gTLColumn4.Name = "ColumnVariations";
			resources.ApplyResources(gTLColumn4, "gtlColumn4");
			gTLColumn4.Width = 80;
			// 
			// treeListTiles
			// 
			this.treeListTiles.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            gTLColumn1,
            gTLColumn2,
            gTLColumn3,
            gTLColumn4});
			resources.ApplyResources(this.treeListTiles, "treeListTiles");
			this.treeListTiles.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
			this.treeListTiles.Name = "treeListTiles";
			this.treeListTiles.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.treeListTiles.SelectionColor = System.Drawing.SystemColors.Highlight;
			this.treeListTiles.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
			this.treeListTiles.Click += new System.EventHandler(this.treeListTiles_Click);
			this.treeListTiles.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeListPalette_SelectedIndexChanged);
			this.treeListTiles.DoubleClick += new System.EventHandler(this.treeListPalette_DoubleClick);
			this.treeListTiles.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeListPalette_KeyUp);
			// 
			// NWN2TileTreeView
			// 
			this.Controls.Add(this.treeListTiles);
			this.Name = "NWN2TileTreeView";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Clears the tree and rebuilds it from the 2DA files on every call.
		/// </summary>
		public void LoadTileData()
		{
			// We're just going to clear the tree here since this function
			// can get called more than once.
			treeListTiles.Nodes.Clear();

			TwoDAFile fileTiles = TwoDAManager.Instance.Get("tiles");
			TwoDAFile fileTilesets = TwoDAManager.Instance.Get("tilesets");

			TwoDAColumn columnTileName = fileTiles.Columns["STRING_REF"];
			TwoDAColumn columnTileType = fileTiles.Columns["TILE_TYPE"];
			TwoDAColumn columnTileSet = fileTiles.Columns["TILESET"];
			TwoDAColumn columnVariations = fileTiles.Columns["VARIATIONS"];

			TwoDAColumn columnTileSetString = fileTilesets.Columns["STRING_REF"];
            TwoDAColumn columnTSName = fileTilesets.Columns["TILESET"];

			int iTileNameIdx = treeListTiles.Columns.GetColumnIndex("ColumnTileName");
			int iTileTypeIdx = treeListTiles.Columns.GetColumnIndex("ColumnTileType");
			int iTileSetIdx = treeListTiles.Columns.GetColumnIndex("ColumnTileSet");
			int iVarIdx = treeListTiles.Columns.GetColumnIndex("ColumnVariations");

			for (int i = 0; i < fileTiles.RowCount; i++)
			{
				// Tiles with an empty TILESET are never shown.
				if (columnTileSet[i].Length == 0)
					continue;

				string sTileSetName = string.Empty;
				int j = 0;
				// Linear search for the tilesets row whose TILESET equals the tile's. If none
				// matches, j ends at fileTilesets.RowCount.
				for (j = 0; j < fileTilesets.RowCount; j++)
					if (columnTSName[j].ToString() == columnTileSet[i].ToString())
						break;

				// Any exception from this read is caught, and the group name stays empty.
				try
				{
					sTileSetName = columnTileSetString[j];
				}
				catch (Exception)
				{}

				// Lazy Load tree nodes
				GTLTreeNode tileSetNode = FindNamedChild(treeListTiles.Nodes, sTileSetName);

				// A group node is created for the first tile of each tileset name. Later tiles are
				// matched by display text, so two tilesets with the same string share one node.
				if (null == tileSetNode)
				{
					tileSetNode = new GTLTreeNode(sTileSetName);
					treeListTiles.Nodes.Add(tileSetNode);
				}

				GTLTreeNode node = new GTLTreeNode();
				tileSetNode.Nodes.Add(node);
				// The row index in Tag is what GetSelectedTile and NWN2TileView read. Group nodes
				// never get a Tag, so they can be told apart from tiles.
				node.Tag = i;

				string sTileName = string.Empty;
				try
				{
					sTileName = columnTileName[i];
				}
				catch (Exception)
				{}

				Bitmap bmTileType = null;

				// If the icon cannot be loaded, the exception is swallowed and bmTileType stays
				// null, so the type is shown as text.
				try
				{
					// Icon path is IxvaBex\Tiles\<TILE_TYPE>.bmp. If it fails to load, the
					// type is shown as text instead.
					Bitmap temp = new Bitmap(Path.Combine(ResourceManager.Instance.BaseDirectory, String.Format("IxvaBex/Tiles/{0:s}.bmp", columnTileType[i].ToString() )));
					bmTileType = temp.Clone() as Bitmap;
					temp.Dispose();

				}
				catch
				{}				

				// The four inserts follow the designer's column order, so each index is filled
				// after the ones before it.
				node.SubItems.Insert(iTileNameIdx, sTileName);

				// Use an image for the tile type column, if possible
				if (null == bmTileType)
				{
					node.SubItems.Insert(iTileTypeIdx, columnTileType[i].ToString());
				}
				else
				{
					// Multiplies the stored resolution by 1.75, for example 96 to 168 dpi. Drawing
					// that honours resolution then renders a 64-pixel icon at about 37 pixels.
					bmTileType.SetResolution(bmTileType.HorizontalResolution * 1.75f, bmTileType.VerticalResolution * 1.75f);
					GTLSubItem subitem = new GTLSubItem();
					subitem.Image = bmTileType;
					subitem.ImageAlignment = System.Windows.Forms.HorizontalAlignment.Center;
					node.SubItems.Insert(iTileTypeIdx, subitem);
				}

				node.SubItems.Insert(iTileSetIdx, columnTileSet[i].ToString());
				node.SubItems.Insert(iVarIdx, columnVariations[i].ToString());
			}

			treeListTiles.CollapseAll();

			// Rows are 35 high, so the scaled type icons fit in them.
			treeListTiles.MinimumItemHeight = 35;
			treeListTiles.ItemHeight = 35;
		}
		/// <summary>
		/// Returns a result only when exactly one node is selected and it has no children, which
		/// means it is a tile rather than a tileset group. Otherwise it returns null.
		/// </summary>
		public TwoDAReference GetSelectedTile()
		{
			if (treeListTiles.SelectedNodes.Count == 1)
			{
				GTLTreeNode node = treeListTiles.SelectedNodes[0] as GTLTreeNode;
				if ((null != node) && (node.Nodes.Count == 0))
				{ 
					int iColumnIndex = treeListTiles.Columns.GetColumnIndex("ColumnTileName");
					TwoDAReference tileAppearance = new TwoDAReference("tiles", "STRING_REF", true );
					tileAppearance.Row = (int)node.Tag;
					return tileAppearance;
				}
			}

			return null;
			
		}
		/// <summary>
		/// Returns a reference to the first tiles row whose TILE_TYPE is "RRRR", or null if no row
		/// matches.
		/// </summary>
		public TwoDAReference GetDefaultTile()
		{
			TwoDAFile file = TwoDAManager.Instance.Get("tiles");
			TwoDAColumn column = file.Columns["TILE_TYPE"];

			for (int i = 0; i < file.RowCount; i++ )
			{
				if (column[i].ToString() == "RRRR")
				{
					TwoDAReference reference = new TwoDAReference("tiles", "STRING_REF", true );
					reference.Row = i;
					return reference;
				}
			}

			return null; 
		}
		/// <summary>
		/// Finds the TILESET of the given row in "metatiles" or "tiles" and uses only the first
		/// "tilecolor" row with the same tileset. From that row it sets Color1 to Color3 of both
		/// tints from the A, B and C columns. If no row matches, the tints are left as passed in.
		/// </summary>
		public void GetDefaultTileColor(TwoDAReference cTile, bool bMeta, ref OEITintSet cWallTint, ref OEITintSet cFloorTint)
		{
			TwoDAFile fileTile = bMeta ? TwoDAManager.Instance.Get("metatiles") : TwoDAManager.Instance.Get("tiles");
			TwoDAColumn columnTS = fileTile.Columns["TILESET"];
            TwoDAFile file = TwoDAManager.Instance.Get("tilecolor");
			// cTile must not be null, and its Row must be valid in the file chosen by bMeta.
			string sTileSet = columnTS[(int)cTile.Row];

			for (int i = 0; i < file.RowCount; i++ )
			{
				if (file.Columns["TILESET"][i] == sTileSet)
				{
					// Each value must parse as a byte from 0 to 255. A failure stops the remaining
					// assignments but keeps the earlier ones. For example, if Wall_B_GREEN is
					// "300", both Color1 values are set and the rest are not.
					try
					{
						byte red = byte.Parse(file.Columns["Wall_A_RED"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						byte green = byte.Parse(file.Columns["Wall_A_GREEN"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						byte blue = byte.Parse(file.Columns["Wall_A_BLUE"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						cWallTint.Color1 = Color.FromArgb(red, green, blue);

						red = byte.Parse(file.Columns["Floor_A_RED"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						green = byte.Parse(file.Columns["Floor_A_GREEN"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						blue = byte.Parse(file.Columns["Floor_A_BLUE"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						cFloorTint.Color1 = Color.FromArgb(red, green, blue);
						
						red = byte.Parse(file.Columns["Wall_B_RED"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						green = byte.Parse(file.Columns["Wall_B_GREEN"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						blue = byte.Parse(file.Columns["Wall_B_BLUE"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						cWallTint.Color2 = Color.FromArgb(red, green, blue);
						
						red = byte.Parse(file.Columns["Floor_B_RED"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						green = byte.Parse(file.Columns["Floor_B_GREEN"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						blue = byte.Parse(file.Columns["Floor_B_BLUE"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						cFloorTint.Color2 = Color.FromArgb(red, green, blue );
						
						red = byte.Parse(file.Columns["Wall_C_RED"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						green = byte.Parse(file.Columns["Wall_C_GREEN"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						blue = byte.Parse(file.Columns["Wall_C_BLUE"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						cWallTint.Color3 = Color.FromArgb(red, green, blue);
						
						red = byte.Parse(file.Columns["Floor_C_RED"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						green = byte.Parse(file.Columns["Floor_C_GREEN"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						blue = byte.Parse(file.Columns["Floor_C_BLUE"][i], System.Globalization.NumberFormatInfo.InvariantInfo);
						cFloorTint.Color3 = Color.FromArgb(red, green, blue );
					}
					catch (Exception)
					{}
					break;
				}
			}
		}
		/// <summary>
		/// Checks only the direct children and returns the first whose Text matches exactly, or
		/// null.
		/// </summary>
		private GTLTreeNode FindNamedChild(GTLTreeNodeCollection cNodes, string sName)
		{
			foreach (GTLTreeNode node in cNodes)
			{
				if (node.Text == sName)
				{
					return node;
				}
			}

			return null;
		}

		private void treeListPalette_KeyUp(object sender, KeyEventArgs e)
		{
			if (TreeKeyUp != null)
				TreeKeyUp(this, e);
		}

		private void treeListPalette_DoubleClick(object sender, EventArgs e)
		{
			if (TreeDoubleClick != null)
				TreeDoubleClick(this, e);

		}

		private void treeListPalette_SelectedIndexChanged(object source, GTSelectionChangedEventArgs e)
		{
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(this, e);
		}

		/// <summary>
		/// Raises SelectedIndexChanged for the first selected node on every click, even when the
		/// selection has not changed. Clicking the same tile again therefore reruns the listener,
		/// with node.Selected passed as both the old and new state.
		/// </summary>
		private void treeListTiles_Click(object sender, EventArgs e)
		{
			if ((null == treeListTiles.SelectedNodes) || (treeListTiles.SelectedNodes.Count == 0) || (SelectedIndexChanged == null))
				return;

			GTLTreeNode node = treeListTiles.SelectedNodes[0] as GTLTreeNode;
			SelectedIndexChanged(this, new GTSelectionChangedEventArgs(node, node.Selected, node.Selected));
		}
	}
}
