using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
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
using IxvaBex.NWN2.Views;
using IxvaBex.NWN2.Wizards;
using TD.SandBar;
using Xunit;

namespace IxvaBex.Tests
{
	/// <summary>
	/// The area jobs as a user does them in the started toolset: its menus and the new area
	/// wizard's buttons, the area viewer's modes, and clicks in the viewer's panel, which the
	/// renderer stand-in answers.
	/// </summary>
	[Collection("Toolset")]
	public class AreaTests
	{
		private readonly ToolsetFixture m_cToolset;
		private Exception m_cFailure;

		public AreaTests(ToolsetFixture cToolset)
		{
			m_cToolset = cToolset;
		}

		[Fact]
		public void NewAreaWizardMakesExteriorAndInteriorAreasAndRefusesNoName()
		{
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NWN2GameArea cMeadow = NewArea("meadow", false, 2);
			NWN2GameArea cCellar = NewArea("cellar", true, 0);
			m_cToolset.Run(() =>
			{
				Assert.Equal(new System.Drawing.Size(16, 16), cMeadow.Size);
				Assert.True(cMeadow.HasTerrain);
				Assert.False(cMeadow.Interior);
				Assert.Equal(new System.Drawing.Size(4, 4), cCellar.Size);
				Assert.True(cCellar.Interior);
				Assert.Equal(16, cCellar.Tiles.Count);
				Assert.Same(cCellar, (IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer).Area);
				Assert.Equal(2, IxvaBexMainForm.App.GetAllAreaViewers().Count);
			});
		}

		[Fact]
		public void PaintObjectsPlacesInstancesWhereClickedAndTheirChangedTagIsSaved()
		{
			string sMod = Path.Combine(m_cToolset.Folder("areas"), "painted.mod");
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NWN2GameArea cArea = NewArea("glade", false, 1);
			m_cToolset.Run(() =>
			{
				NWN2AreaViewer cViewer = (NWN2AreaViewer)IxvaBexMainForm.App.GetActiveViewer();
				NWN2GameModule cModule = IxvaBexMainForm.App.Module;
				NWN2WaypointBlueprint cWaypoint = new NWN2WaypointBlueprint();
				cWaypoint.Resource = cModule.Repository.CreateResource(new OEIResRef("mark"), cWaypoint.ResourceType);
				NWN2PlaceableBlueprint cPlaceable = new NWN2PlaceableBlueprint();
				cPlaceable.Resource = cModule.Repository.CreateResource(new OEIResRef("crate"), cPlaceable.ResourceType);

				MousePanel cPanel = cViewer.ElectronPanel.MousePanel;
				Paint(cViewer, cWaypoint, cPanel.Width * 3 / 4, cPanel.Height / 2);
				Paint(cViewer, cPlaceable, cPanel.Width / 4, cPanel.Height / 2);

				// The camera looks at the middle of the 8 x 8 area (its border is 80 wide), where
				// the start location stands, from 10 away: the clicks right and left of the
				// middle put the mark and the crate about 2 to either side.
				NWN2WaypointInstance cMark = cArea.Waypoints.Cast<NWN2WaypointInstance>().Single();
				NWN2PlaceableInstance cCrate = cArea.Placeables.Cast<NWN2PlaceableInstance>().Single();
				Assert.InRange(cMark.Position.X - 120, 1, 3);
				Assert.InRange(120 - cCrate.Position.X, 1, 3);
				Assert.InRange(cMark.Position.Y, 119.5f, 120.5f);
				Assert.True(Listed(cMark, "treeListWaypoints") && Listed(cCrate, "treeListPlaceables"));

				// A click on the mark in Select mode shows it in the property grid, where its tag
				// is changed.
				NWN2AreaViewer.MouseMode = MouseMode.SelectObjects;
				Click(cViewer, cPanel.Width * 3 / 4, cPanel.Height / 2);
				object oShown = IxvaBexMainForm.App.DefaultPropertyGrid.SelectedObjects.Single();
				Assert.Same(cMark, oShown);
				TypeDescriptor.GetProperties(oShown)["Tag"].SetValue(oShown, "north_mark");
				// Saved (File > Save As), closed, and opened again.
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
		public void ElevationBrushRaisesTheGroundKeptInTheSavedArea()
		{
			string sMod = Path.Combine(m_cToolset.Folder("areas"), "raised.mod");
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			NewArea("hill", false, 0);
			NWN2AreaViewer cViewer = null;
			int iX = 0, iY = 0;
			float fBefore = 0;
			m_cToolset.Run(() =>
			{
				cViewer = (NWN2AreaViewer)IxvaBexMainForm.App.GetActiveViewer();
				iX = cViewer.ElectronPanel.MousePanel.Width / 2;
				iY = cViewer.ElectronPanel.MousePanel.Height / 2;
				fBefore = GroundHeight(cViewer, iX, iY);
				NWN2AreaViewer.MouseMode = MouseMode.PaintTerrain;
				Field<RadioButton>(IxvaBexMainForm.App.TerrainEditor, "radioButtonElevation").Checked = true;
				Mouse(cViewer, "OnMouseMove", MouseButtons.None, iX, iY);
				Mouse(cViewer, "OnMouseDown", MouseButtons.Left, iX, iY);
			});
			// The brush works while the button is held, a stroke each tick of the panel's timer.
			Thread.Sleep(500);
			m_cToolset.Run(() =>
			{
				Mouse(cViewer, "OnMouseUp", MouseButtons.Left, iX, iY);
				Assert.True(GroundHeight(cViewer, iX, iY) > fBefore + 0.5f);
				IxvaBexMainForm.App.SaveModule(sMod, ModuleLocationType.File, false);
				IxvaBexMainForm.App.DoNewModule(false);
				NWN2GameModule cSaved = new NWN2GameModule(true);
				cSaved.OpenModuleFile(sMod);
				IxvaBexMainForm.App.Module = cSaved;
				IxvaBexMainForm.App.ShowResource(cSaved.Areas["hill"]);
			});
			m_cToolset.Run(() =>
			{
				NWN2AreaViewer cOpened = (NWN2AreaViewer)IxvaBexMainForm.App.GetActiveViewer();
				Assert.True(GroundHeight(cOpened, iX, iY) > fBefore + 0.5f);
				IxvaBexMainForm.App.DoNewModule(false);
			});
		}

		/// <summary>
		/// The ground's height under a point of the viewer's panel, as the renderer tells it.
		/// </summary>
		private static float GroundHeight(NWN2AreaViewer cViewer, int iX, int iY)
		{
			byte[] aReply;
			NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
			int iID = NWN2NetDisplayManager.Instance.TerrainPick(cViewer.AreaNetDisplayWindow, iX, cViewer.ElectronPanel.MousePanel.Height - iY);
			NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.TerrainPickResults, out aReply, iID);
			NWN2NetDisplayManager.Instance.EndSynchronizedOperation();
			Assert.Equal(1, BitConverter.ToInt32(aReply, 4));
			return BitConverter.ToSingle(aReply, 16);
		}

		private static T Field<T>(object oOwner, string sName)
		{
			return (T)oOwner.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oOwner);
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

		private static void Click(NWN2AreaViewer cViewer, int iX, int iY)
		{
			Mouse(cViewer, "OnMouseMove", MouseButtons.None, iX, iY);
			Mouse(cViewer, "OnMouseDown", MouseButtons.Left, iX, iY);
			Mouse(cViewer, "OnMouseUp", MouseButtons.Left, iX, iY);
		}

		/// <summary>
		/// Paints one instance of the blueprint as a choice in the blueprint view does it, by a
		/// move of the pointer to the point and a click there.
		/// </summary>
		private static void Paint(NWN2AreaViewer cViewer, INWN2Blueprint cBlueprint, int iX, int iY)
		{
			NWN2AreaViewer.MouseMode = MouseMode.PaintObjects;
			cViewer.PaintObjectInput.MouseGhostBlueprints = new System.Collections.Generic.List<INWN2Blueprint> { cBlueprint };
			cViewer.PaintObjectInput.MouseGhostObjects = new System.Collections.Generic.List<INWN2Object> { (INWN2Object)NWN2GlobalBlueprintManager.CreateInstanceFromBlueprint(cBlueprint) };
			Click(cViewer, iX, iY);
		}

		private static void Mouse(NWN2AreaViewer cViewer, string sEvent, MouseButtons eButton, int iX, int iY)
		{
			MousePanel cPanel = cViewer.ElectronPanel.MousePanel;
			// The panel takes at most one move a timer tick.
			Thread.Sleep(50);
			typeof(MousePanel).GetMethod(sEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cPanel, new object[] { new MouseEventArgs(eButton, 1, iX, iY, 0) });
		}

		/// <summary>
		/// File > New > Area, its wizard filled in and finished; an empty name first, which keeps
		/// Next off.
		/// </summary>
		private NWN2GameArea NewArea(string sName, bool bInterior, int iSizePreset)
		{
			Later(() => MenuItem("menuFileNewArea").StripItem.PerformClick());
			Form cWizard = WaitFor(f => f is NWN2NewAreaWizard && f.Visible);
			m_cToolset.Run(() =>
			{
				TextBox cName = Find<TextBox>(cWizard).Single();
				cName.Text = "";
				Assert.False(Button(cWizard, "Next >").Enabled);
				cName.Text = sName;
				Find<ComboBox>(cWizard).Single().SelectedIndex = bInterior ? 0 : 1;
				Button(cWizard, "Next >").PerformClick();
				Find<ListBox>(cWizard).Single().SelectedIndex = iSizePreset;
				Button(cWizard, "Finish").PerformClick();
			});
			WaitFor(f => true, () => !Application.OpenForms.Cast<Form>().Contains(cWizard));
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

		/// <summary>
		/// Runs the step on the toolset's thread without waiting for it: it opens a modal window.
		/// </summary>
		private void Later(Action cStep)
		{
			IxvaBexMainForm.App.BeginInvoke((MethodInvoker)delegate
			{
				try
				{
					cStep();
				}
				catch (Exception e)
				{
					m_cFailure = e;
				}
			});
		}

		private Form WaitFor(Func<Form, bool> cWhich, Func<bool> cDone = null)
		{
			for (int i = 0; i < 300; i++)
			{
				Form cFound = null;
				bool bDone = false;
				m_cToolset.Run(() =>
				{
					cFound = Application.OpenForms.Cast<Form>().FirstOrDefault(cWhich);
					bDone = cDone == null ? cFound != null : cDone();
				});
				Assert.Null(m_cFailure);
				if (bDone)
				{
					return cFound;
				}
				Thread.Sleep(100);
			}
			throw new TimeoutException("the window did not come");
		}
	}
}
