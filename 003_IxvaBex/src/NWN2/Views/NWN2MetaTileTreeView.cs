/*
 * Shows the rows of the metatiles 2DA table in a two-level tree list, with name, tileset, width
 * and height columns. Each tile is grouped under the name that its tileset has in the tilesets
 * table. LoadTileData must run before GetSelectedTile can return anything. It stores each tile's
 * metatiles row number in the leaf's Tag, and GetSelectedTile turns that back into a reference to
 * the row's STRING_REF cell. Key-up, double-click and selection events of the inner tree list are
 * re-raised from this control, with the control itself as sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GlacialComponents.Controls.GlacialTreeList;

using DaltaVex.IO.TwoDA;

using OEILocalization;

namespace IxvaBex.NWN2.Views
{
	public class NWN2MetaTileTreeView : UserControl
	{
		private GlacialTreeList treeListTiles;
		private IContainer components;

		[OEICategory(typeof(IxvaBexResourceDummy), "Key")]
		public event KeyEventHandler TreeKeyUp;

		[OEICategory(typeof(IxvaBexResourceDummy), "Action")]
		public event EventHandler TreeDoubleClick;

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		public event GTSelectionChangedEventHandler SelectedIndexChanged;

		public NWN2MetaTileTreeView()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// LoadTileData finds each column's index by the Name values set here, so renaming a column
		/// here needs the same change there.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			GTLColumn gtlColumn = new GTLColumn();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(NWN2MetaTileTreeView));
			GTLColumn gtlColumn2 = new GTLColumn();
			GTLColumn gtlColumn3 = new GTLColumn();
			GTLColumn gtlColumn4 = new GTLColumn();
			treeListTiles = new GlacialTreeList();
			SuspendLayout();
			gtlColumn.ImageIndex = -1;
			gtlColumn.Name = "ColumnTileName";
			resources.ApplyResources(gtlColumn, "gtlColumn1");
			gtlColumn.Width = 200;
			gtlColumn2.ImageIndex = -1;
			gtlColumn2.Name = "ColumnTileSet";
			resources.ApplyResources(gtlColumn2, "gtlColumn2");
			gtlColumn2.Width = 40;
			gtlColumn3.ImageIndex = -1;
			gtlColumn3.Name = "ColumnTileWidth";
			resources.ApplyResources(gtlColumn3, "gtlColumn3");
			gtlColumn3.Width = 40;
			gtlColumn4.ImageIndex = -1;
			gtlColumn4.Name = "ColumnTileHeight";
			resources.ApplyResources(gtlColumn4, "gtlColumn4");
			gtlColumn4.Width = 40;
			treeListTiles.Columns.AddRange(new GTLColumn[] { gtlColumn, gtlColumn2, gtlColumn3, gtlColumn4 });
			resources.ApplyResources(treeListTiles, "treeListTiles");
			treeListTiles.HotTrackingColor = SystemColors.HotTrack;
			treeListTiles.Name = "treeListTiles";
			treeListTiles.SelectedTextColor = SystemColors.HighlightText;
			treeListTiles.SelectionColor = SystemColors.Highlight;
			treeListTiles.UnfocusedSelectionColor = SystemColors.Highlight;
			treeListTiles.Click += new EventHandler(treeListTiles_Click);
			treeListTiles.SelectedIndexChanged += new GTSelectionChangedEventHandler(treeListPalette_SelectedIndexChanged);
			treeListTiles.DoubleClick += new EventHandler(treeListPalette_DoubleClick);
			treeListTiles.KeyUp += new KeyEventHandler(treeListPalette_KeyUp);
			Controls.Add(treeListTiles);
			Name = "NWN2MetaTileTreeView";
			ResumeLayout(false);
		}

		/// <summary>
		/// Re-raises the inner list's key-up to this control's subscribers with this control as
		/// sender; the next two handlers do the same for double-click and selection.
		/// </summary>
		private void treeListPalette_KeyUp(object sender, KeyEventArgs e)
		{
			if (TreeKeyUp != null)
			{
				TreeKeyUp(this, e);
			}
		}

		private void treeListPalette_DoubleClick(object sender, EventArgs e)
		{
			if (TreeDoubleClick != null)
			{
				TreeDoubleClick(this, e);
			}
		}

		private void treeListPalette_SelectedIndexChanged(object source, GTSelectionChangedEventArgs e)
		{
			if (SelectedIndexChanged != null)
			{
				SelectedIndexChanged(this, e);
			}
		}

		public void LoadTileData()
		{
			// Rebuilds the tree from scratch, so a repeated call discards all earlier nodes.
			treeListTiles.Nodes.Clear();
			TwoDAFile twoDAFile = TwoDAManager.Instance.Get("metatiles");
			TwoDAFile twoDAFile2 = TwoDAManager.Instance.Get("tilesets");
			TwoDAColumn twoDAColumn = twoDAFile.Columns["STRING_REF"];
			TwoDAColumn twoDAColumn2 = twoDAFile.Columns["TILESET"];
			TwoDAColumn twoDAColumn3 = twoDAFile.Columns["X"];
			TwoDAColumn twoDAColumn4 = twoDAFile.Columns["Y"];
			TwoDAColumn twoDAColumn5 = twoDAFile2.Columns["STRING_REF"];
			TwoDAColumn twoDAColumn6 = twoDAFile2.Columns["TILESET"];
			int columnIndex = treeListTiles.Columns.GetColumnIndex("ColumnTileName");
			int columnIndex2 = treeListTiles.Columns.GetColumnIndex("ColumnTileSet");
			int columnIndex3 = treeListTiles.Columns.GetColumnIndex("ColumnTileWidth");
			int columnIndex4 = treeListTiles.Columns.GetColumnIndex("ColumnTileHeight");
			for (int i = 0; i < twoDAFile.RowCount; i++)
			{
				string text = twoDAColumn2[i].ToString();
				if (text.Length == 0)
				{
					continue;
				}
				string text2 = string.Empty;
				int j;
				// Searches the tilesets rows in order for a matching TILESET. If none matches, j
				// ends equal to the tilesets row count, and if reading that row throws, the group
				// name stays empty.
				for (j = 0; j < twoDAFile2.RowCount && !(twoDAColumn6[j].ToString() == text.ToString()); j++)
				{
				}
				try
				{
					text2 = twoDAColumn5[j];
				}
				catch (Exception)
				{
				}
				// Groups are matched by display text among top-level nodes only, so two tilesets
				// with the same name share one group.
				GTLTreeNode gTLTreeNode = FindNamedChild(treeListTiles.Nodes, text2);
				if (gTLTreeNode == null)
				{
					gTLTreeNode = new GTLTreeNode(text2);
					treeListTiles.Nodes.Add(gTLTreeNode);
				}
				GTLTreeNode gTLTreeNode2 = gTLTreeNode;
				GTLTreeNode gTLTreeNode3 = new GTLTreeNode();
				// GetSelectedTile reads this row number to build its reference without re-reading
				// the table.
				gTLTreeNode3.Tag = i;
				string value = "";
				try
				{
					value = twoDAColumn[i];
				}
				catch (Exception)
				{
					// Skips this tile; the group node added above is kept.
					continue;
				}
				gTLTreeNode2.Nodes.Add(gTLTreeNode3);
				gTLTreeNode3.SubItems.Insert(columnIndex, value);
				gTLTreeNode3.SubItems.Insert(columnIndex2, twoDAColumn2[i].ToString());
				gTLTreeNode3.SubItems.Insert(columnIndex3, twoDAColumn3[i].ToString());
				gTLTreeNode3.SubItems.Insert(columnIndex4, twoDAColumn4[i].ToString());
			}
			treeListTiles.CollapseAll();
		}

		public TwoDAReference GetSelectedTile()
		{
			// Counts only a single selected node without children as a tile; no selection or
			// several selected nodes return null.
			if (treeListTiles.SelectedNodes.Count == 1 && treeListTiles.SelectedNodes[0] is GTLTreeNode gTLTreeNode && gTLTreeNode.Nodes.Count == 0)
			{
				treeListTiles.Columns.GetColumnIndex("ColumnTileName");
				return new TwoDAReference("metatiles", "STRING_REF", true)
				{
					Row = (int)gTLTreeNode.Tag
				};
			}
			return null;
		}

		private GTLTreeNode FindNamedChild(GTLTreeNodeCollection cNodes, string sName)
		{
			foreach (GTLTreeNode cNode in cNodes)
			{
				if (cNode.Text == sName)
				{
					return cNode;
				}
			}
			return null;
		}

		private void treeListTiles_Click(object sender, EventArgs e)
		{
			// Fires on every click that has a selection, even an unchanged one. It passes the
			// first selected node, with that node's Selected flag for both flag arguments.
			if (treeListTiles.SelectedNodes != null && treeListTiles.SelectedNodes.Count != 0 && SelectedIndexChanged != null)
			{
				GTLTreeNode gTLTreeNode = treeListTiles.SelectedNodes[0] as GTLTreeNode;
				SelectedIndexChanged(this, new GTSelectionChangedEventArgs(gTLTreeNode, gTLTreeNode.Selected, gTLTreeNode.Selected));
			}
		}
	}
}
