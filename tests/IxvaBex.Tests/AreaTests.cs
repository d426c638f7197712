using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DaltaVex.NetDisplay;
using DaltaVex.UI;
using GlacialComponents.Controls.GlacialTreeList;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.IO;
using IxvaBex.NWN2.NetDisplay;
using IxvaBex.NWN2.UI;
using IxvaBex.NWN2.Views;
using IxvaBex.NWN2.Wizards;
using TD.SandBar;
using Xunit;
using static IxvaBex.Tests.ToolsetFixture;

namespace IxvaBex.Tests
{
	/// <summary>
	/// The area jobs as a user does them in the started toolset: its menus and the new area
	/// wizard's buttons, the area viewer's modes, and clicks in the viewer's panel, which the
	/// renderer stand-in answers.
	/// </summary>
	[Collection("Toolset")]
	public class AreaTests : IDisposable
	{
		private readonly ToolsetFixture m_cToolset;

		public AreaTests(ToolsetFixture cToolset)
		{
			m_cToolset = cToolset;
		}

		/// <summary>
		/// The toolset is left as other tests find it: a new module, no area open, selecting.
		/// </summary>
		public void Dispose()
		{
			m_cToolset.Run(() =>
			{
				NWN2AreaViewer.MouseMode = MouseMode.SelectObjects;
				IxvaBexMainForm.App.DoNewModule(false);
			});
		}

		[Fact]
		public void NewAreaWizardMakesExteriorAndInteriorAreasAndRefusesNoName()
		{
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NWN2GameArea cMeadow = NewArea("meadow", false, 2);
			NWN2GameArea cCellar = NewArea("cellar", true, 0);
			// The widest inside, then changed to outside: the width stays 32.
			NWN2GameArea cMoor = NewArea("moor", true, 4, true);
			m_cToolset.Run(() =>
			{
				Assert.Equal(new System.Drawing.Size(16, 16), cMeadow.Size);
				Assert.True(cMeadow.HasTerrain);
				Assert.False(cMeadow.Interior);
				Assert.Equal(new System.Drawing.Size(4, 4), cCellar.Size);
				Assert.True(cCellar.Interior);
				Assert.Equal(16, cCellar.Tiles.Count);
				Assert.Same(cMoor, (IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer).Area);
				Assert.Equal(new System.Drawing.Size(32, 32), cMoor.Size);
				Assert.True(cMoor.HasTerrain);
				Assert.Equal(3, IxvaBexMainForm.App.GetAllAreaViewers().Count);
			});
		}

		/// <summary>
		/// A group of two waypoints whose members are detached in turn: the group left empty keeps
		/// its last position.
		/// </summary>
		[Fact]
		public void GroupWhoseLastMemberIsDetachedKeepsItsPosition()
		{
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NWN2GameArea cArea = NewArea("ring", false, 0);
			m_cToolset.Run(() =>
			{
				NWN2WaypointInstance cNorth = new NWN2WaypointInstance();
				NWN2WaypointInstance cSouth = new NWN2WaypointInstance();
				cNorth.PositionNoSnap = new Vector3(10, 12, 0);
				cSouth.PositionNoSnap = new Vector3(10, 8, 0);
				cArea.Waypoints.Add(cNorth);
				cArea.Waypoints.Add(cSouth);
				IxvaBex.NWN2.Groups.NWN2Group cGroup = IxvaBex.NWN2.Groups.NWN2GroupManager.Instance.GroupInstances(new IxvaBex.NWN2.Data.TypedCollections.NWN2InstanceCollection(new INWN2Instance[] { cNorth, cSouth }), "pair");
				cGroup.RemoveObjectFromGroup(cNorth);
				cGroup.RemoveObjectFromGroup(cSouth);
				Assert.Equal(new Vector3(10, 8, 0), (Vector3)cGroup.Position);
			});
		}

		/// <summary>
		/// A door attached at its own snap point to a turned hook point of a placeable, as dragging
		/// it onto the hook point does: the door's snap point lands on the hook point.
		/// </summary>
		[Fact]
		public void DoorHookedAtItsSnapPointMeetsTheTurnedHookPoint()
		{
			m_cToolset.Run(() =>
			{
				NWN2PlaceableInstance cWall = new NWN2PlaceableInstance();
				cWall.PositionNoSnap = new Vector3(10, 20, 0);
				NWN2DoorInstance cDoor = new NWN2DoorInstance();
				OEIHookPoint cHook = new OEIHookPoint { Position = new Vector3(1, 0, 0), Orientation = DaltaVex.TORMERENMath.RHQuaternion.RotationAxis(new Vector3(0, 0, 1), (float)Math.PI / 2), HookType = DaltaVex.IO.MDB.HookPointType.Door };
				NWN2TemplateUtils.AttachHookableInstanceToHookPointContainerAtPoint(cDoor, cWall, cHook, new OEIHookPoint { Position = new Vector3(2, 0, 0) });
				Vector3 vSnap = (Vector3)cDoor.Position + cDoor.Orientation.TransformCoordinate(new Vector3(2, 0, 0));
				Assert.True(Vector3.Distance(new Vector3(11, 20, 0), vSnap) < 0.001f, vSnap.ToString());
			});
		}

		[Fact]
		public void EffectMovedOnceMovesItsObjectsOnce()
		{
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NewArea("fxa", false, 0);
			NWN2AreaViewer cViewer = Viewer();
			m_cToolset.Run(() =>
			{
				NetDisplayModel cModel = new NetDisplayModel();
				cModel.ID = NWN2NetDisplayManager.Instance.NextObjectID;
				lock (NWN2NetDisplayManager.Instance.Objects.SyncRoot) NWN2NetDisplayManager.Instance.Objects.Add(cModel);
				NWN2NetDisplayManager.Instance.AddObject(cViewer.AreaNetDisplayWindow.Scene, cModel);
				DaltaVex.Effects.SEFGroup cGroup = new DaltaVex.Effects.SEFGroup();
				DaltaVex.Effects.SEFModel cEvent = new DaltaVex.Effects.SEFModel();
				cGroup.Events.Add(cEvent);
				cEvent.NetDisplayObjects.Add(cModel);
				NetDisplaySEF cSEF = new NetDisplaySEF();
				cSEF.SEF = cGroup;
				cSEF.Position = new Vector3(5, 0, 0);
				Assert.Equal(new Vector3(5, 0, 0), cModel.Position);
			});
		}

		[Fact]
		public void PaintObjectsPlacesInstancesWhereClickedAndTheirChangedTagIsSaved()
		{
			string sMod = Path.Combine(m_cToolset.Folder("areas"), "painted.mod");
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NWN2GameArea cArea = NewArea("glade", false, 1);
			NWN2AreaViewer cViewer = Viewer();
			Paint(cViewer, new NWN2WaypointBlueprint(), "mark", 3, 4);
			Paint(cViewer, new NWN2PlaceableBlueprint(), "crate", 1, 4);
			m_cToolset.Run(() =>
			{
				// The camera looks at the middle of the 8 x 8 area (its border is 80 wide), where
				// the start location stands, from 10 away: the clicks right and left of the
				// middle put the mark and the crate about 2 to either side.
				NWN2WaypointInstance cMark = cArea.Waypoints.Cast<NWN2WaypointInstance>().Single();
				NWN2PlaceableInstance cCrate = cArea.Placeables.Cast<NWN2PlaceableInstance>().Single();
				Assert.InRange(cMark.Position.X - 120, 1, 3);
				Assert.InRange(120 - cCrate.Position.X, 1, 3);
				Assert.InRange(cMark.Position.Y, 119.5f, 120.5f);
				Assert.True(Listed(cMark, "treeListWaypoints") && Listed(cCrate, "treeListPlaceables"));
				NWN2AreaViewer.MouseMode = MouseMode.SelectObjects;
			});
			// A click on the mark in Select mode shows it in the property grid, where its tag is
			// changed; the module is saved (File > Save As), closed, and opened again.
			Click(cViewer, 3, 4);
			m_cToolset.Run(() =>
			{
				object oShown = IxvaBexMainForm.App.DefaultPropertyGrid.SelectedObjects.Single();
				Assert.Same(cArea.Waypoints[0], oShown);
				TypeDescriptor.GetProperties(oShown)["Tag"].SetValue(oShown, "north_mark");
				IxvaBexMainForm.App.SaveModule(sMod, ModuleLocationType.File, false);
				IxvaBexMainForm.App.DoNewModule(false);
				NWN2GameModule cSaved = new NWN2GameModule(true);
				cSaved.OpenModuleFile(sMod);
				NWN2GameArea cSavedArea = cSaved.Areas["glade"];
				cSavedArea.Demand();
				Assert.Equal("north_mark", cSavedArea.Waypoints.Cast<NWN2WaypointInstance>().Single().Tag);
				Assert.Single(cSavedArea.Placeables);
				cSaved.CloseModule();
			});
		}

		[Fact]
		public void SelectModeFiltersCopiesPastesUndoesAndDeletesInstances()
		{
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NWN2GameArea cArea = NewArea("yard", false, 1);
			NWN2AreaViewer cViewer = Viewer();
			Paint(cViewer, new NWN2WaypointBlueprint(), "post", 3, 4);
			// With waypoints left out of the selection filter, a click on one selects nothing.
			m_cToolset.Run(() =>
			{
				NWN2AreaViewer.MouseMode = MouseMode.SelectObjects;
				cViewer.ElectronPanel.MousePanel.Focus();
				MenuItem("menuButtonSelectionWaypoints").StripItem.PerformClick();
			});
			Click(cViewer, 3, 4);
			m_cToolset.Run(() =>
			{
				Assert.Empty(cViewer.SelectedInstances);
				MenuItem("menuButtonSelectionWaypoints").StripItem.PerformClick();
			});
			Click(cViewer, 3, 4);
			// Dragged by the pointer, the selected waypoint moves with it; Undo puts it back.
			Func<float> fX = () => cArea.Waypoints.Cast<NWN2WaypointInstance>().Single().Position.X;
			float fBefore = 0;
			m_cToolset.Run(() => fBefore = fX());
			Drag(cViewer, 3, 4, 2, 4);
			m_cToolset.Run(() =>
			{
				Assert.True(fX() < fBefore);
				MenuItem("menuEditUndo").StripItem.PerformClick();
				Assert.Equal(fBefore, fX());
			});
			// Copied and pasted, the copy follows the pointer until a click places it.
			m_cToolset.Run(() =>
			{
				Assert.Single(cViewer.SelectedInstances);
				MenuItem("menuEditCopy").StripItem.PerformClick();
				MenuItem("menuEditPaste").StripItem.PerformClick();
				Assert.Equal(MouseMode.PaintObjects, NWN2AreaViewer.MouseMode);
			});
			Click(cViewer, 1, 4);
			m_cToolset.Run(() =>
			{
				Assert.Equal(2, cArea.Waypoints.Count);
				MenuItem("menuEditUndo").StripItem.PerformClick();
				Assert.Equal(1, cArea.Waypoints.Count);
				MenuItem("menuEditRedo").StripItem.PerformClick();
				Assert.Equal(2, cArea.Waypoints.Count);
				NWN2AreaViewer.MouseMode = MouseMode.SelectObjects;
			});
			Click(cViewer, 3, 4);
			m_cToolset.Run(() =>
			{
				foreach (string sKey in new[] { "OnKeyDown", "OnKeyUp" })
				{
					typeof(Control).GetMethod(sKey, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cViewer.ElectronPanel.MousePanel, new object[] { new KeyEventArgs(Keys.Delete) });
				}
				Assert.True(cArea.Waypoints.Cast<NWN2WaypointInstance>().Single().Position.X < 120);
			});
		}

		[Fact]
		public void DragSelectionOfALightASoundAndACreatureIsCopiedAndPastedOnceEach()
		{
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NWN2GameArea cArea = NewArea("camp", false, 1);
			NWN2AreaViewer cViewer = Viewer();
			// A light has two display objects and a sound three, all carrying the one instance.
			Paint(cViewer, new NWN2LightBlueprint(), "lamp", 1, 4);
			Paint(cViewer, new NWN2SoundBlueprint(), "brook", 2, 3);
			Paint(cViewer, new NWN2CreatureBlueprint(), "deer", 3, 4);
			m_cToolset.Run(() =>
			{
				NWN2AreaViewer.MouseMode = MouseMode.SelectObjects;
				cViewer.ElectronPanel.MousePanel.Focus();
			});
			// Dragged from the top left corner to the bottom right one.
			Drag(cViewer, 0, 1, 4, 7);
			m_cToolset.Run(() =>
			{
				Assert.Equal(3, cViewer.SelectedInstances.Count);
				MenuItem("menuEditCopy").StripItem.PerformClick();
				MenuItem("menuEditPaste").StripItem.PerformClick();
			});
			Click(cViewer, 2, 6);
			m_cToolset.Run(() =>
			{
				Assert.Equal(2, cArea.Lights.Count);
				Assert.Equal(2, cArea.Sounds.Count);
				Assert.Equal(2, cArea.Creatures.Count);
			});
		}

		/// <summary>
		/// A creature carrying an item, taken out of the area and put back (as Delete and Undo do),
		/// is listed again in Area Contents.
		/// </summary>
		[Fact]
		public void CreatureWithAnItemRemovedAndPutBackIsListedAgain()
		{
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NWN2GameArea cArea = NewArea("den", false, 0);
			m_cToolset.Run(() =>
			{
				NWN2CreatureInstance cWolf = new NWN2CreatureInstance();
				cWolf.Inventory.Add(new NWN2InstanceInventoryItem());
				cArea.Creatures.Add(cWolf);
				cArea.Creatures.Remove(cWolf);
				cArea.Creatures.Add(cWolf);
				Assert.True(Listed(cWolf, "treeListCreatures"));
			});
		}

		[Fact]
		public void ElevationBrushRaisesTheGroundKeptInTheSavedArea()
		{
			string sMod = Path.Combine(m_cToolset.Folder("areas"), "raised.mod");
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NewArea("hill", false, 0);
			NWN2AreaViewer cViewer = Viewer();
			float fBefore = 0;
			m_cToolset.Run(() =>
			{
				fBefore = GroundHeight(cViewer);
				NWN2AreaViewer.MouseMode = MouseMode.PaintTerrain;
				Field<RadioButton>(IxvaBexMainForm.App.TerrainEditor, "radioButtonElevation").Checked = true;
			});
			Mouse(cViewer, "OnMouseMove", MouseButtons.None, 2, 4);
			Mouse(cViewer, "OnMouseDown", MouseButtons.Left, 2, 4);
			// The brush works while the button is held, a stroke each tick of the panel's timer.
			Thread.Sleep(500);
			Mouse(cViewer, "OnMouseUp", MouseButtons.Left, 2, 4);
			m_cToolset.Run(() =>
			{
				Assert.True(GroundHeight(cViewer) > fBefore + 0.5f);
				// Undo lowers the ground to where it was; Redo raises it again.
				DaltaVex.Actions.ActionManager.Manager.UndoAction();
				Assert.Equal(fBefore, GroundHeight(cViewer));
				DaltaVex.Actions.ActionManager.Manager.RedoAction();
				IxvaBexMainForm.App.SaveModule(sMod, ModuleLocationType.File, false);
				IxvaBexMainForm.App.DoNewModule(false);
				NWN2GameModule cSaved = new NWN2GameModule(true);
				cSaved.OpenModuleFile(sMod);
				IxvaBexMainForm.App.Module = cSaved;
				IxvaBexMainForm.App.ShowResource(cSaved.Areas["hill"]);
			});
			m_cToolset.Run(() =>
			{
				Assert.True(GroundHeight(Viewer()) > fBefore + 0.5f);
				IxvaBexMainForm.App.DoNewModule(false);
			});
		}

		[Fact]
		public void WalkableBrushesKeepTheirOwnSizesBesideTheOtherElevationBrushes()
		{
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NewArea("marsh", false, 0);
			m_cToolset.Run(() =>
			{
				NWN2TerrainEditorForm cPane = IxvaBexMainForm.App.TerrainEditor;
				Field<RadioButton>(cPane, "radioButtonElevation").Checked = true;
				// Each brush chosen in turn and its sizes set; then each chosen again.
				string[] aBrushes = { "radioButtonRaise", "radioButtonWalk", "radioButtonLower", "radioButtonNoWalk" };
				for (int i = 0; i < aBrushes.Length; i++)
				{
					Field<RadioButton>(cPane, aBrushes[i]).Checked = true;
					Field<TrackBar>(cPane, "trackBarInnerRadius").Value = i + 1;
					Field<TrackBar>(cPane, "trackBarOuterRadius").Value = i + 11;
				}
				for (int i = 0; i < aBrushes.Length; i++)
				{
					Field<RadioButton>(cPane, aBrushes[i]).Checked = true;
					Assert.Equal(i + 1, cPane.InnerRadius);
					Assert.Equal(i + 11, cPane.OuterRadius);
				}
			});
		}

		[Fact]
		public void TilesModePlacesTheChosenTileInAnInteriorArea()
		{
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NWN2GameArea cArea = NewArea("crypt", true, 0);
			NWN2AreaViewer cViewer = Viewer();
			m_cToolset.Run(() =>
			{
				// The second row of the tiles table, chosen in the Tiles list.
				GlacialTreeList cTiles = Field<GlacialTreeList>(Field<object>(IxvaBexMainForm.App.TileView, "tilePalette"), "treeListTiles");
				Nodes(cTiles.Nodes).Single(n => 1.Equals(n.Tag)).Selected = true;
				Assert.Equal(MouseMode.SelectTiles, NWN2AreaViewer.MouseMode);
			});
			Click(cViewer, 2, 4);
			m_cToolset.Run(() => Assert.Single(cArea.Tiles.Cast<NWN2GameAreaTileData>(), t => t.Appearance.Row == 1));
		}

		[Fact]
		public void TilesPlacedFromOneChoiceEachKeepTheirOwnScroll()
		{
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NWN2GameArea cArea = NewArea("vault", true, 0);
			NWN2AreaViewer cViewer = Viewer();
			m_cToolset.Run(() =>
			{
				// The second row of the tiles table, chosen anew in the Tiles list.
				GlacialTreeList cTiles = Field<GlacialTreeList>(Field<object>(IxvaBexMainForm.App.TileView, "tilePalette"), "treeListTiles");
				cTiles.ClearSelection();
				Nodes(cTiles.Nodes).Single(n => 1.Equals(n.Tag)).Selected = true;
			});
			Click(cViewer, 2, 4);
			Click(cViewer, 2, 6);
			m_cToolset.Run(() =>
			{
				NWN2GameAreaTileData[] aPlaced = cArea.Tiles.Cast<NWN2GameAreaTileData>().Where(t => t.Appearance.Row == 1).ToArray();
				Assert.Equal(2, aPlaced.Length);
				// The first tile's floor scroll, changed in its properties, leaves the second's.
				TypeDescriptor.GetProperties(aPlaced[0].UVScrollFloor)["U"].SetValue(aPlaced[0].UVScrollFloor, 0.5f);
				Assert.Equal(0.5f, aPlaced[0].UVScrollFloor.U);
				Assert.Equal(0f, aPlaced[1].UVScrollFloor.U);
			});
		}

		[Fact]
		public void AreaSizeEditorResizesTheAreaAndBakeAllBakesIt()
		{
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NWN2GameArea cArea = NewArea("field", false, 1);
			// The Size property's editor, as the property grid opens it; East + adds a row of
			// four tiles.
			m_cToolset.Later(() => TypeDescriptor.GetProperties(cArea)["Size"].SetValue(cArea, ((UITypeEditor)TypeDescriptor.GetProperties(cArea)["Size"].GetEditor(typeof(UITypeEditor))).EditValue(new Editing(cArea), new Editing(cArea), cArea.Size)));
			Form cEditor = m_cToolset.WaitFor(f => f is NWN2AreaSizeEditor && f.Visible);
			m_cToolset.Run(() =>
			{
				Button(cEditor, "East +").PerformClick();
				Button(cEditor, "OK").PerformClick();
			});
			m_cToolset.WaitFor(f => true, () => cArea.Size.Width == 12);
			m_cToolset.Run(() => Assert.Equal(new System.Drawing.Size(12, 8), cArea.Size));
			// A bake that fails is told in a message box.
			string sBaked = null;
			m_cToolset.Later(() => { IxvaBexMainForm.App.DoBakeAll(false, false); sBaked = Path.Combine(cArea.GameResourceContainer.Repository.DirectoryName, "field.trx"); });
			m_cToolset.WaitFor(f => true, () => sBaked != null || Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm"));
			Assert.True(sBaked != null && File.Exists(sBaked));
		}

		/// <summary>
		/// An interior area's size editor moving the west and south edges opposite ways: each
		/// cell of the new grid holds one tile, none is left outside it.
		/// </summary>
		[Fact]
		public void AreaSizeEditorMovingWestAndSouthEdgesKeepsOneTileInEachCell()
		{
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NWN2GameArea cArea = NewArea("vault", true, 0);
			foreach (string[] asButtons in new[] { new[] { "West -", "South +" }, new[] { "West +", "South -" } })
			{
				System.Drawing.Size cOld = cArea.Size;
				m_cToolset.Later(() => TypeDescriptor.GetProperties(cArea)["Size"].SetValue(cArea, ((UITypeEditor)TypeDescriptor.GetProperties(cArea)["Size"].GetEditor(typeof(UITypeEditor))).EditValue(new Editing(cArea), new Editing(cArea), cArea.Size)));
				Form cEditor = m_cToolset.WaitFor(f => f is NWN2AreaSizeEditor && f.Visible);
				m_cToolset.Run(() =>
				{
					Button(cEditor, asButtons[0]).PerformClick();
					Button(cEditor, asButtons[1]).PerformClick();
					Button(cEditor, "OK").PerformClick();
				});
				m_cToolset.WaitFor(f => true, () => cArea.Size != cOld);
				m_cToolset.Run(() =>
				{
					var aCells = cArea.Tiles.Cast<NWN2GameAreaTileData>().Select(t => t.TileXPosition + "," + t.TileYPosition).OrderBy(s => s);
					var aGrid = Enumerable.Range(0, cArea.Size.Width).SelectMany(x => Enumerable.Range(0, cArea.Size.Height).Select(y => x + "," + y)).OrderBy(s => s);
					Assert.Equal(aGrid, aCells);
				});
			}
		}

		[Fact]
		public void AnAreaFindsTheTerrainFilesBesideItBeforeTheFolderWatcherTellsOfThem()
		{
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NWN2GameArea cArea = NewArea("dune", false, 0);
			// Written and looked for in one step on the toolset's thread, which the watcher of the
			// module's folder waits for: only the file on disk can be found.
			m_cToolset.Run(() =>
			{
				File.WriteAllBytes(Path.Combine(cArea.GameResourceContainer.Repository.DirectoryName, "dune.trx"), new byte[0]);
				cArea.RefreshTerrainResource();
				Assert.IsType<DaltaVex.IO.DirectoryResourceEntry>(cArea.TerrainWalkmeshResource);
			});
		}

		/// <summary>
		/// What a property grid hands a value's editor: the object edited, and a service that
		/// shows the editor's dialog.
		/// </summary>
		private class Editing : ITypeDescriptorContext, IWindowsFormsEditorService
		{
			private readonly object m_oInstance;
			public Editing(object oInstance) { m_oInstance = oInstance; }
			public object Instance { get { return m_oInstance; } }
			public IContainer Container { get { return null; } }
			public PropertyDescriptor PropertyDescriptor { get { return null; } }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			public object GetService(Type tService) { return tService == typeof(IWindowsFormsEditorService) ? this : null; }
			public DialogResult ShowDialog(Form cDialog) { return cDialog.ShowDialog(); }
			public void DropDownControl(Control cControl) { }
			public void CloseDropDown() { }
		}

		private NWN2AreaViewer Viewer()
		{
			NWN2AreaViewer cViewer = null;
			m_cToolset.Run(() => cViewer = (NWN2AreaViewer)IxvaBexMainForm.App.GetActiveViewer());
			return cViewer;
		}

		/// <summary>
		/// The ground's height under the middle of the viewer's panel, as the renderer tells it.
		/// </summary>
		private static float GroundHeight(NWN2AreaViewer cViewer)
		{
			byte[] aReply;
			MousePanel cPanel = cViewer.ElectronPanel.MousePanel;
			NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
			int iID = NWN2NetDisplayManager.Instance.TerrainPick(cViewer.AreaNetDisplayWindow, cPanel.Width / 2, cPanel.Height / 2);
			NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.TerrainPickResults, out aReply, iID);
			NWN2NetDisplayManager.Instance.EndSynchronizedOperation();
			Assert.Equal(1, BitConverter.ToInt32(aReply, 4));
			return BitConverter.ToSingle(aReply, 16);
		}

		/// <summary>
		/// Whether Area Contents lists the instance in the named list.
		/// </summary>
		private static bool Listed(object oInstance, string sList)
		{
			NWN2PaletteTreeView cList = (NWN2PaletteTreeView)typeof(NWN2AreaContentsView).GetField(sList, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(IxvaBexMainForm.App.AreaContents);
			return Nodes(cList.Tree.Nodes).Any(n => n.Tag == oInstance);
		}

		private static System.Collections.Generic.IEnumerable<GTLTreeNode> Nodes(GTLTreeNodeCollection cNodes)
		{
			foreach (GTLTreeNode cNode in cNodes)
			{
				yield return cNode;
				foreach (GTLTreeNode cChild in Nodes(cNode.Nodes))
				{
					yield return cChild;
				}
			}
		}

		/// <summary>
		/// A click at the point given in quarters of the panel's width and eighths of its height.
		/// </summary>
		private void Click(NWN2AreaViewer cViewer, int iQuarters, int iEighths)
		{
			Mouse(cViewer, "OnMouseMove", MouseButtons.None, iQuarters, iEighths);
			Mouse(cViewer, "OnMouseDown", MouseButtons.Left, iQuarters, iEighths);
			Mouse(cViewer, "OnMouseUp", MouseButtons.Left, iQuarters, iEighths);
		}

		/// <summary>
		/// A drag with the left button held, from one point to another (quarters and eighths, the
		/// right edge as its last pixel): the move goes to the panel as a captured pointer's message.
		/// </summary>
		private void Drag(NWN2AreaViewer cViewer, int iFromQuarters, int iFromEighths, int iToQuarters, int iToEighths)
		{
			Mouse(cViewer, "OnMouseDown", MouseButtons.Left, iFromQuarters, iFromEighths);
			Thread.Sleep(100);
			m_cToolset.Run(() =>
			{
				MousePanel cPanel = cViewer.ElectronPanel.MousePanel;
				cPanel.Capture = true;
				int iX = Math.Min(cPanel.Width * iToQuarters / 4, cPanel.Width - 1);
				Message cMove = Message.Create(cPanel.Handle, 0x200, IntPtr.Zero, (IntPtr)((cPanel.Height * iToEighths / 8 << 16) | iX));
				cPanel.PreFilterMessage(ref cMove);
			});
			Mouse(cViewer, "OnMouseUp", MouseButtons.Left, iToQuarters, iToEighths);
		}

		/// <summary>
		/// Paints one instance of a new blueprint of the module as a choice in the blueprint view
		/// does it, by a move of the pointer to the point and a click there.
		/// </summary>
		private void Paint(NWN2AreaViewer cViewer, INWN2Blueprint cBlueprint, string sResRef, int iQuarters, int iEighths)
		{
			m_cToolset.Run(() =>
			{
				cBlueprint.Resource = IxvaBexMainForm.App.Module.Repository.CreateResource(new OEIResRef(sResRef), ((INWN2Object)cBlueprint).ResourceType);
				NWN2AreaViewer.MouseMode = MouseMode.PaintObjects;
				cViewer.PaintObjectInput.MouseGhostBlueprints = new System.Collections.Generic.List<INWN2Blueprint> { cBlueprint };
				cViewer.PaintObjectInput.MouseGhostObjects = new System.Collections.Generic.List<INWN2Object> { (INWN2Object)NWN2GlobalBlueprintManager.CreateInstanceFromBlueprint(cBlueprint) };
			});
			Click(cViewer, iQuarters, iEighths);
		}

		/// <summary>
		/// A pointer event on the viewer's panel, each its own step: the panel's timer, which
		/// paces moves and repeats a held button, reaches the toolset's thread between them.
		/// </summary>
		private void Mouse(NWN2AreaViewer cViewer, string sEvent, MouseButtons eButton, int iQuarters, int iEighths)
		{
			Thread.Sleep(100);
			m_cToolset.Run(() =>
			{
				MousePanel cPanel = cViewer.ElectronPanel.MousePanel;
				typeof(MousePanel).GetMethod(sEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cPanel, new object[] { new MouseEventArgs(eButton, 1, cPanel.Width * iQuarters / 4, cPanel.Height * iEighths / 8, 0) });
			});
		}

		/// <summary>
		/// File > New > Area, its wizard filled in and finished; an empty name first, which keeps
		/// Next off. Then outside: the size chosen, back to the first page (Next on) for an exterior.
		/// </summary>
		private NWN2GameArea NewArea(string sName, bool bInterior, int iSizePreset, bool bThenOutside = false)
		{
			m_cToolset.Later(() => MenuItem("menuFileNewArea").StripItem.PerformClick());
			Form cWizard = m_cToolset.WaitFor(f => f is NWN2NewAreaWizard && f.Visible);
			m_cToolset.Run(() =>
			{
				TextBox cName = Find<TextBox>(cWizard).Single();
				cName.Text = "";
				Assert.False(Button(cWizard, "Next >").Enabled);
				cName.Text = sName;
				Find<ComboBox>(cWizard).Single().SelectedIndex = bInterior ? 0 : 1;
				Button(cWizard, "Next >").PerformClick();
				Find<ListBox>(cWizard).Single().SelectedIndex = iSizePreset;
				if (bThenOutside)
				{
					Button(cWizard, "< Back").PerformClick();
					Assert.True(Button(cWizard, "Next >").Enabled);
					Find<ComboBox>(cWizard).Single().SelectedIndex = 1;
					Button(cWizard, "Next >").PerformClick();
				}
				Button(cWizard, "Finish").PerformClick();
			});
			m_cToolset.WaitFor(f => true, () => !Application.OpenForms.Cast<Form>().Contains(cWizard));
			NWN2GameArea cArea = null;
			m_cToolset.Run(() => cArea = IxvaBexMainForm.App.Module.Areas[sName]);
			Assert.NotNull(cArea);
			return cArea;
		}

		private static MenuButtonItem MenuItem(string sName)
		{
			return (MenuButtonItem)typeof(IxvaBexMainForm).GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(IxvaBexMainForm.App);
		}

		private static Button Button(Control cIn, string sText)
		{
			return Find<Button>(cIn).Single(b => b.Text == sText);
		}

		private static System.Collections.Generic.IEnumerable<T> Find<T>(Control cIn) where T : Control
		{
			foreach (Control cChild in cIn.Controls)
			{
				if (cChild is T)
				{
					yield return (T)cChild;
				}
				foreach (T cFound in Find<T>(cChild))
				{
					yield return cFound;
				}
			}
		}
	}
}
