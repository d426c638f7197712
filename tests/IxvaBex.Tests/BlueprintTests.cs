using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Crownwood.DotNetMagic.Docking;
using DaltaVex.NetDisplay;
using DaltaVex.UI;
using GlacialComponents.Controls.GlacialTreeList;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Dialogs;
using IxvaBex.NWN2.UI;
using IxvaBex.NWN2.Views;
using TD.SandBar;
using Xunit;
using static IxvaBex.Tests.ToolsetFixture;

namespace IxvaBex.Tests
{
	/// <summary>
	/// The blueprint jobs as a user does them in the started toolset: the Blueprints tab's kind
	/// buttons and context menu, the property grid and its editors, the blueprint search.
	/// </summary>
	[Collection("Toolset")]
	public class BlueprintTests
	{
		private readonly ToolsetFixture m_cToolset;

		public BlueprintTests(ToolsetFixture cToolset)
		{
			m_cToolset = cToolset;
		}

		private static NWN2BlueprintView View { get { return IxvaBexMainForm.App.BlueprintView; } }

		[Fact]
		public void NewBlueprintsOfEachKindAreListedShownKeptWithTheirModuleAndDeleted()
		{
			string sMod = Path.Combine(m_cToolset.Folder("blueprints"), "kept.mod");
			m_cToolset.Run(() =>
			{
				IxvaBexMainForm.App.DoNewModule(false);
				NWN2GameModule cModule = IxvaBexMainForm.App.Module;
				NWN2StoreBlueprint cStore = (NWN2StoreBlueprint)CreateNew("buttonStores");
				Assert.Contains("Store Gold", Rows());
				NWN2DoorBlueprint cDoor = (NWN2DoorBlueprint)CreateNew("buttonDoors");
				Assert.Contains("Faction", Rows());
				NWN2StaticCameraBlueprint cCamera = (NWN2StaticCameraBlueprint)CreateNew("buttonStaticCameras");
				Assert.Contains("Tag", Rows());
				cStore.Tag = "shop_tag";
				cDoor.Tag = "gate_tag";

				// The new camera is the selection: Delete removes it from the module and its list.
				View.DeleteSelectedBlueprints();
				Assert.DoesNotContain(cCamera, cModule.StaticCameras.Cast<object>());
				Assert.DoesNotContain(Nodes(View.ActivePalette.Tree.Nodes), n => n.Tag == cCamera);

				cModule.ChangeToFileAndSave(sMod);
				NWN2GameModule cOpened = new NWN2GameModule(true);
				cOpened.OpenModuleFile(sMod);
				Assert.Equal("shop_tag", cOpened.Stores.Cast<NWN2StoreBlueprint>().Single().Tag);
				Assert.Equal("gate_tag", cOpened.Doors.Cast<NWN2DoorBlueprint>().Single().Tag);
				Assert.Empty(cOpened.StaticCameras);
				cOpened.CloseModule();
			});
		}

		[Fact]
		public void FileOpenListsTheOpenedModulesBlueprintsOfTheKindOnShow()
		{
			string sMod = Path.Combine(m_cToolset.Folder("blueprints"), "opened.mod");
			GlacialTreeList cList = null;
			bool bOffItsThread = false;
			m_cToolset.Run(() =>
			{
				IxvaBexMainForm.App.DoNewModule(false);
				((NWN2CreatureBlueprint)CreateNew("buttonCreatures")).Tag = "opened_tag";
				IxvaBexMainForm.App.Module.ChangeToFileAndSave(sMod);
				IxvaBexMainForm.App.DoNewModule(false);
				// The list on show is painted by the window thread while the module opens: it
				// may change on that thread only.
				cList = View.ActivePalette.Tree;
				cList.Invalidated += (s, e) => bOffItsThread |= cList.InvokeRequired;
			});
			m_cToolset.Later(() => Field<MenuButtonItem>(IxvaBexMainForm.App, "menuFileOpen").StripItem.PerformClick());
			Form cDialog = m_cToolset.WaitFor(f => f.Visible && Find<Button>(f).Any(b => b.Text == "Open"));
			m_cToolset.Run(() =>
			{
				Find<ComboBox>(cDialog).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = sMod;
				Find<Button>(cDialog).Single(b => b.Text == "Open").PerformClick();
			});
			m_cToolset.WaitFor(f => true, () => IxvaBexMainForm.App.Module.Name == "opened" && !Application.OpenForms.Cast<Form>().Any(f => f is DaltaVex.UI.ThreadedProgressDialog));
			m_cToolset.Run(() =>
			{
				Assert.False(bOffItsThread);
				Assert.Contains(Nodes(cList.Nodes), n => n.Tag is NWN2CreatureBlueprint && ((NWN2CreatureBlueprint)n.Tag).Tag == "opened_tag");
			});
		}

		[Fact]
		public void EditorsOfTheGridOpenAndChangeTheirValue()
		{
			string sSet = Path.Combine(DaltaVex.IO.ResourceManager.Instance.BaseDirectory, "IxvaBex", "LightingPresets", "Default.DayNightSet");
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			DayNightStage[] aoStages = null;
			object oChosen = null;
			m_cToolset.Run(() =>
			{
				aoStages = new DayNightStage[] { new DayNightStage() };
				aoStages[0].Init(DayNightStageType.Sunrise);
				aoStages[0].CloudCover = 0.123f;
			});
			// The editor the grid finds for an area's day/night stages.
			System.Drawing.Design.UITypeEditor cEditor = (System.Drawing.Design.UITypeEditor)TypeDescriptor.GetProperties(typeof(NWN2GameArea))["DayNightStages"].GetEditor(typeof(System.Drawing.Design.UITypeEditor));
			m_cToolset.Later(() => oChosen = cEditor.EditValue(null, null, aoStages));
			Form cDialog = null;
			Until(() => (cDialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && Find<Button>(f).Any(b => b.Text == "Open"))) != null);
			m_cToolset.Run(() =>
			{
				Find<ComboBox>(cDialog).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = sSet;
				Find<Button>(cDialog).Single(b => b.Text == "Open").PerformClick();
			});
			Until(() => oChosen != null);
			Assert.Same(aoStages, oChosen);
			Assert.NotEqual(0.123f, aoStages[0].CloudCover);

			m_cToolset.Run(() =>
			{
				// The item property editor opens from the grid on the item's own list.
				NWN2ItemBlueprint cItem = new NWN2ItemBlueprint();
				EditorService cService = new EditorService();
				object oValue = new NWN2ItemPropertyCollectionUITypeEditor().EditValue(new Context(cItem), cService, cItem.Properties);
				Assert.IsType<NWN2ItemPropertyEditor>(cService.Shown);
				Assert.Same(cItem.Properties, oValue);

				// A model part's list holds the variations of that part (x07_b is of the second part);
				// closed with no pick, it keeps the value.
				foreach (string sName in new[] { "x01_a", "x02_a", "x07_b" })
				{
					IxvaBexMainForm.App.Module.Repository.CreateResource(new DaltaVex.Utils.OEIResRef(sName), DaltaVex.Utils.ObleLorTypes.GetResourceType("MDB")).GetStream(true).Close();
				}
				Assert.Equal(cItem.ModelPart1, new PartSelectorTypeEditor().EditValue(new Context(cItem, TypeDescriptor.GetProperties(cItem)["ModelPart1"]), cService, cItem.ModelPart1));
				Assert.Equal(new[] { "0", "1", "2" }, cService.Listed);
			});
		}

		[Fact]
		public void EquipmentPanelShowsOneRowPerSlotOfTheEquipmentLastSet()
		{
			m_cToolset.Run(() =>
			{
				using (Form cForm = new Form())
				{
					NWN2EquipmentCollectionPanel cPanel = new NWN2EquipmentCollectionPanel();
					cForm.Controls.Add(cPanel);
					cPanel.Equipment = new NWN2EquipmentSlotCollection();
					cForm.Show();
					NWN2EquipmentSlotCollection cOther = new NWN2EquipmentSlotCollection();
					cPanel.Equipment = cOther;
					Assert.Equal(cOther.Cast<object>(), Field<GlacialTreeList>(cPanel, "listView").Nodes.Cast<GTLTreeNode>().Select(n => n.Tag));
				}
			});
		}

		[Fact]
		public void AnItemDroppedOnItsSlotIsEquippedWhenItIsOfTheInventorysKindOrNoInventoryIsSet()
		{
			m_cToolset.Run(() =>
			{
				IxvaBexMainForm.App.DoNewModule(false);
				NWN2BlueprintCollection cBlueprints = new NWN2BlueprintCollection();
				cBlueprints.Add(CreateNew("buttonItems"));
				using (Form cForm = new Form())
				{
					NWN2EquipmentCollectionPanel cPanel = new NWN2EquipmentCollectionPanel();
					cForm.Controls.Add(cPanel);
					NWN2EquipmentSlotCollection cEquipment = new NWN2EquipmentSlotCollection();
					cPanel.Equipment = cEquipment;
					cForm.Show();
					GlacialTreeList cList = Field<GlacialTreeList>(cPanel, "listView");
					// The first row is the head, the slot of the plain base item an item instance starts with.
					System.Drawing.Point cHead = new System.Drawing.Point(5, Enumerable.Range(0, cList.Height).First(y => cList.GetNodeAt(5, y) == cList.Nodes[0]));
					string sItems = NWN2InstanceInventoryItemCollection.ClipboardFormat.Name;
					NWN2InstanceInventoryItemCollection cDragged = new NWN2InstanceInventoryItemCollection();
					cDragged.Add(new NWN2InstanceInventoryItem { Item = new NWN2ItemInstance() });

					// With no inventory set the item is equipped (the drop threw), as is a blueprint
					// from the blueprint list on a blueprint creature.
					Assert.Equal(DragDropEffects.Move, Drop(cList, cHead, sItems, cDragged));
					Assert.Same(cDragged[0], cEquipment[0].Item);
					cPanel.Creature = new NWN2CreatureBlueprint();
					Assert.Equal(DragDropEffects.Copy, Drop(cList, cHead, NWN2BlueprintCollection.ClipboardFormat.Name, cBlueprints));
					Assert.IsType<NWN2BlueprintInventoryItem>(cEquipment[0].Item);

					// An inventory of the other kind refuses it (the drop threw); one of its kind gives it up.
					cEquipment[0].Item = null;
					cPanel.Inventory = new NWN2BlueprintInventoryItemCollection();
					Assert.Equal(DragDropEffects.None, Drop(cList, cHead, sItems, cDragged));
					Assert.Null(cEquipment[0].Item);
					NWN2InstanceInventoryItemCollection cInventory = new NWN2InstanceInventoryItemCollection();
					cInventory.Add(cDragged[0]);
					cPanel.Inventory = cInventory;
					Assert.Equal(DragDropEffects.Move, Drop(cList, cHead, sItems, cDragged));
					Assert.Empty(cInventory);
					Assert.Same(cDragged[0], cEquipment[0].Item);
				}
			});
		}

		[Fact]
		public void PlacedItemsDroppedOnAStoreOrInventoryListGoOnlyIntoAnInstanceList()
		{
			m_cToolset.Run(() =>
			{
				using (Form cForm = new Form())
				{
					NWN2StoreItemCollectionPanel cStore = new NWN2StoreItemCollectionPanel();
					NWN2ItemCollectionPanel cInventory = new NWN2ItemCollectionPanel();
					cForm.Controls.Add(cStore);
					cForm.Controls.Add(cInventory);
					cStore.Items = new NWN2BlueprintStoreItemCollection();
					cInventory.Items = new NWN2BlueprintInventoryItemCollection();
					cForm.Show();
					string sPlaced = NWN2InstanceCollection.ClipboardFormat.Name;
					// Over a blueprint list the drag is refused (its drop threw); an instance list takes a copy.
					Assert.Equal(DragDropEffects.None, Drop(Field<GlacialTreeList>(cStore, "listView"), System.Drawing.Point.Empty, sPlaced, new NWN2InstanceCollection(new NWN2ItemInstance())));
					Assert.Empty(cStore.Items);
					cStore.Items = new NWN2InstanceStoreItemCollection();
					Assert.Equal(DragDropEffects.Copy, Drop(Field<GlacialTreeList>(cStore, "listView"), System.Drawing.Point.Empty, sPlaced, new NWN2InstanceCollection(new NWN2ItemInstance())));
					Assert.Single(cStore.Items);
					Assert.Equal(DragDropEffects.None, Drop(Field<GlacialTreeList>(cInventory, "listView"), System.Drawing.Point.Empty, sPlaced, new NWN2InstanceCollection(new NWN2ItemInstance())));
					Assert.Empty(cInventory.Items);
				}
			});
		}

		/// <summary>Drags the data over a list at a point of it as Windows does (a copy, as the
		/// blueprint and area lists drag, or a move with the left button held) and drops it there
		/// when the list takes it; gives the effect the list chose.</summary>
		private static DragDropEffects Drop(GlacialTreeList cList, System.Drawing.Point cAt, string sFormat, object oData)
		{
			System.Drawing.Point cScreen = cList.PointToScreen(cAt);
			DataObject cData = new DataObject(sFormat, oData);
			DragDropEffects eAllowed = oData is NWN2InstanceCollection || oData is NWN2BlueprintCollection ? DragDropEffects.Copy : DragDropEffects.Copy | DragDropEffects.Move;
			DragEventArgs cOver = new DragEventArgs(cData, 1, cScreen.X, cScreen.Y, eAllowed, DragDropEffects.None);
			typeof(Control).GetMethod("OnDragOver", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cList, new object[] { cOver });
			typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cList, new object[] { new DragEventArgs(cData, 0, cScreen.X, cScreen.Y, eAllowed, cOver.Effect) });
			return cOver.Effect;
		}

		[Fact]
		public void SearchSelectsTheFoundBlueprintAndShowsItInTheGrid()
		{
			m_cToolset.Run(() =>
			{
				IxvaBexMainForm.App.DoNewModule(false);
				INWN2Blueprint cFirst = CreateNew("buttonItems");
				INWN2Blueprint cSecond = CreateNew("buttonItems");
				View.ActivePalette.ShowSearch();
				NWN2BlueprintSearchDialog cSearch = Application.OpenForms.OfType<NWN2BlueprintSearchDialog>().Single();
				try
				{
					// The search starts after the selection (the second) and finds the first by its name.
					Find<TextBox>(cSearch).Single().Text = cFirst.Resource.ResRef.Value.ToUpper();
					Find<Button>(cSearch).Single(b => b.Text == "Find Next").PerformClick();
					Assert.Same(cFirst, IxvaBexMainForm.App.DefaultPropertyGrid.SelectedObjects.Single());

					// A text no blueprint holds changes nothing.
					Find<TextBox>(cSearch).Single().Text = "zzz";
					Find<Button>(cSearch).Single(b => b.Text == "Find Next").PerformClick();
					Assert.Same(cFirst, IxvaBexMainForm.App.DefaultPropertyGrid.SelectedObjects.Single());
					Assert.NotSame(cSecond, cFirst);
				}
				finally
				{
					cSearch.Hide();
				}
			});
		}

		/// <summary>
		/// Under the Global filter each new global blueprint is listed and is the one selected,
		/// though the list is resorted; a new module blueprint, which that filter hides, selects
		/// nothing.
		/// </summary>
		[Fact]
		public void NewBlueprintUnderTheGlobalFilterIsSelectedOnlyWhereListed()
		{
			m_cToolset.Run(() =>
			{
				IxvaBexMainForm.App.DoNewModule(false);
				NWN2BlueprintCollection cGlobals = NWN2GlobalBlueprintManager.Instance.GetBlueprintCollectionForType(NWN2ObjectType.Light);
				int iBefore = cGlobals.Count;
				Field<ButtonItem>(View, "buttonShowGlobalTemplates").StripItem.PerformClick();
				try
				{
					for (int i = 0; i < 3; i++)
					{
						INWN2Blueprint cNew = CreateNew("buttonLights", "menuItemCreateNewBlueprintGlobal");
						Assert.Same(cGlobals[cGlobals.Count - 1], cNew);
					}
					Choose("buttonLights", "menuItemCreateNewBlueprint");
					Assert.Single(IxvaBexMainForm.App.Module.Lights);
					Assert.Empty(View.ActivePalette.Tree.SelectedNodes);
				}
				finally
				{
					Field<ButtonItem>(View, "buttonShowAllTemplates").StripItem.PerformClick();
					while (cGlobals.Count > iBefore)
						cGlobals.RemoveAt(cGlobals.Count - 1);
				}
			});
		}

		/// <summary>
		/// The grid under Mono: a category named as one of its rows keeps its rows, the enablers
		/// find their property and hide only shown rows, and a group enabler hides the trap rows until the trap flag is on
		/// (the grid hands its converter no instance and must read every row again after the flag
		/// changes).
		/// </summary>
		[Fact]
		public void GridShowsEachCategoryAndFollowsTheTrapFlag()
		{
			m_cToolset.Run(() =>
			{
				using (Form cForm = new Form())
				{
					VisualHint.SmartPropertyGrid.PropertyGrid cGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
					cGrid.Dock = DockStyle.Fill;
					cForm.Controls.Add(cGrid);
					cForm.Show();

					cGrid.SelectedObjects = new object[] { new PropertyGridSurrogate(new NWN2TreeBlueprint()) };
					Assert.Contains("Seed", Rows(cGrid));

					// An item's model parts follow its base item's model type (0 here: one part).
					cGrid.SelectedObjects = new object[] { new PropertyGridSurrogate(new NWN2ItemBlueprint()) };
					Assert.Contains("Model Part1", Rows(cGrid));
					Assert.DoesNotContain("Model Part2", Rows(cGrid));

					// A link hides rows the grid never shows (Conditions, Actions) and one it shows.
					IxvaBex.NWN2.Data.ConversationData.NWN2ConversationConnector cLink = new IxvaBex.NWN2.Data.ConversationData.NWN2ConversationConnector();
					cLink.Link = true;
					cGrid.SelectedObjects = new object[] { new PropertyGridSurrogate(cLink) };
					Assert.DoesNotContain("Camera Info", Rows(cGrid));

					NWN2DoorBlueprint cDoor = new NWN2DoorBlueprint();
					cGrid.SelectedObjects = new object[] { new PropertyGridSurrogate(cDoor) };
					Assert.Contains("Trap Flag", Rows(cGrid));
					Assert.DoesNotContain("Trap One Shot", Rows(cGrid));
					GridItem cFlag = Items(cGrid).Single(i => i.Label == "Trap Flag");
					cFlag.Select();
					((System.Windows.Forms.PropertyGrid)cGrid.Controls[0]).SelectedGridItem.PropertyDescriptor.SetValue(cDoor, true);
					typeof(System.Windows.Forms.PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cGrid.Controls[0], new object[] { new PropertyValueChangedEventArgs(cFlag, false) });
					Assert.Contains("Trap One Shot", Rows(cGrid));
				}
			});
		}

		[Fact]
		public void ChangeToABlueprintReachesItsPlacedInstancesAsTheChosenModeSays()
		{
			m_cToolset.Run(() =>
			{
				IxvaBexMainForm.App.DoNewModule(false);
				NWN2GameModule cModule = IxvaBexMainForm.App.Module;
				NWN2GameArea cArea = new NWN2GameArea();
				cArea.Size = new System.Drawing.Size(4, 4);
				cArea.HasTerrain = false;
				cArea.Interior = true;
				cArea.Name = "yard";
				cModule.AddResource(cArea);
				cArea.InitializeArea("yard", cModule.TempDirectory, cModule.Repository);
				cArea.SetAreaTypePropertiesToDefault();

				NWN2PlaceableBlueprint cCrate = (NWN2PlaceableBlueprint)CreateNew("buttonPlaceables");
				INWN2Object cFirst = (INWN2Object)NWN2GlobalBlueprintManager.CreateInstanceFromBlueprint(cCrate);
				INWN2Object cSecond = (INWN2Object)NWN2GlobalBlueprintManager.CreateInstanceFromBlueprint(cCrate);
				cArea.AddInstance((IxvaBex.NWN2.Data.Instances.INWN2Instance)cFirst);
				cArea.AddInstance((IxvaBex.NWN2.Data.Instances.INWN2Instance)cSecond);
				cSecond.Tag = "own_tag";
				DaltaVex.Utils.BWLanguages.BWLanguage eLanguage = DaltaVex.Utils.BWLanguages.CurrentLanguage;

				Change(cCrate, "buttonOverwrite", "Localized Name", Text("Crate"));
				Assert.Equal("Crate", cFirst.LocalizedName[eLanguage]);
				Assert.Equal("Crate", cSecond.LocalizedName[eLanguage]);

				Change(cCrate, "buttonNone", "Tag", "none_tag");
				Assert.Equal("own_tag", cSecond.Tag);
				Assert.NotEqual("none_tag", cFirst.Tag);

				// Merge changes only the instances that still hold the blueprint's old value.
				Change(cCrate, "buttonMerge", "Localized Name", Text("Box"));
				Assert.Equal("Box", cFirst.LocalizedName[eLanguage]);
				Assert.Equal("Box", cSecond.LocalizedName[eLanguage]);
				Change(cCrate, "buttonMerge", "Tag", "merge_tag");
				Assert.Equal("own_tag", cSecond.Tag);
				Assert.NotEqual("merge_tag", cFirst.Tag);
				Field<ButtonItem>(IxvaBexMainForm.App.DefaultPropertyGrid, "buttonNone").StripItem.PerformClick();
			});
		}

		private static DaltaVex.Utils.OEIExoLocString Text(string sText)
		{
			DaltaVex.Utils.OEIExoLocString cText = new DaltaVex.Utils.OEIExoLocString();
			cText[DaltaVex.Utils.BWLanguages.CurrentLanguage] = sText;
			return cText;
		}

		/// <summary>
		/// Picks the change mode on the toolset's grid and changes a row of the blueprint it shows,
		/// as an edit in the row does: the row is selected, then given the value.
		/// </summary>
		private static void Change(INWN2Blueprint cBlueprint, string sModeButton, string sRow, object oValue)
		{
			NWN2PropertyGrid cGrid = IxvaBexMainForm.App.DefaultPropertyGrid;
			Field<ButtonItem>(cGrid, sModeButton).StripItem.PerformClick();
			VisualHint.SmartPropertyGrid.PropertyGrid cRows = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(cGrid, "propertyGrid");
			GridItem cRow = Items(cRows).Single(i => i.Label == sRow);
			cRow.Select();
			cRow.PropertyDescriptor.SetValue(cBlueprint, oValue);
			typeof(System.Windows.Forms.PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cRows.Controls[0], new object[] { new PropertyValueChangedEventArgs(cRow, oValue) });
		}

		/// <summary>
		/// Shows the Blueprints tab, picks a kind by its button and chooses Create Blueprint >
		/// Create New Blueprint (or the item named) in the kind's list; the new blueprint is the
		/// one selected.
		/// </summary>
		private static INWN2Blueprint CreateNew(string sKindButton, string sMenuItem = "menuItemCreateNewBlueprint")
		{
			Choose(sKindButton, sMenuItem);
			INWN2Blueprint cNew = (INWN2Blueprint)View.ActivePalette.Tree.SelectedNodes.Cast<GTLTreeNode>().Single().Tag;
			Assert.Same(cNew, IxvaBexMainForm.App.DefaultPropertyGrid.SelectedObjects.Single());
			return cNew;
		}

		/// <summary>
		/// Shows the Blueprints tab, picks a kind by its button and chooses an item of Create
		/// Blueprint in the kind's list.
		/// </summary>
		private static void Choose(string sKindButton, string sMenuItem)
		{
			DockingManager cDocking = Field<DockingManager>(IxvaBexMainForm.App, "m_cDockingManager");
			cDocking.ShowContent(cDocking.Contents.Cast<Content>().Single(c => c.Control == View));
			Application.DoEvents();
			Field<ButtonItem>(View, sKindButton).StripItem.PerformClick();
			ContextMenu cMenu = Field<ContextMenu>(View, "contextMenuContents");
			typeof(ContextMenu).GetField("src_control", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cMenu, View.ActivePalette);
			Field<MenuItem>(View, sMenuItem).PerformClick();
		}

		/// <summary>The labels of the rows the toolset's property grid shows.</summary>
		private static List<string> Rows()
		{
			return Rows(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(IxvaBexMainForm.App.DefaultPropertyGrid, "propertyGrid"));
		}

		private static List<string> Rows(VisualHint.SmartPropertyGrid.PropertyGrid cGrid)
		{
			return Items(cGrid).Select(i => i.Label).ToList();
		}

		private static IEnumerable<GridItem> Items(VisualHint.SmartPropertyGrid.PropertyGrid cGrid)
		{
			GridItem cRoot = ((System.Windows.Forms.PropertyGrid)cGrid.Controls[0]).SelectedGridItem;
			while (cRoot != null && cRoot.Parent != null)
			{
				cRoot = cRoot.Parent;
			}
			return cRoot == null ? new GridItem[0] : cRoot.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>());
		}

		private static IEnumerable<GTLTreeNode> Nodes(GTLTreeNodeCollection cNodes)
		{
			return cNodes.Cast<GTLTreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
		}

		private static IEnumerable<T> Find<T>(Control cIn) where T : Control
		{
			return cIn.Controls.Cast<Control>().SelectMany(c => (c is T ? new[] { (T)c } : new T[0]).Concat(Find<T>(c)));
		}

		/// <summary>Waits, the toolset's thread running meanwhile, until the condition holds there.</summary>
		private void Until(Func<bool> cHolds)
		{
			bool bHolds = false;
			for (int i = 0; i < 300 && !bHolds; i++)
			{
				Thread.Sleep(100);
				m_cToolset.Run(() => bHolds = cHolds());
				m_cToolset.CheckLater();
			}
			Assert.True(bHolds, "waited in vain");
		}

		/// <summary>The grid's row context for an object's property.</summary>
		private class Context : ITypeDescriptorContext
		{
			public Context(object oInstance, PropertyDescriptor cDescriptor = null) { Instance = oInstance; PropertyDescriptor = cDescriptor; }
			public object Instance { get; private set; }
			public IContainer Container { get { return null; } }
			public PropertyDescriptor PropertyDescriptor { get; private set; }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			public object GetService(Type cType) { return null; }
		}

		/// <summary>
		/// The grid's editor service: it notes the dialog it is asked to show and cancels it, and
		/// shows a drop-down list and notes what it lists.
		/// </summary>
		private class EditorService : IWindowsFormsEditorService, IServiceProvider
		{
			public Form Shown;
			public string[] Listed;
			public object GetService(Type cType) { return cType == typeof(IWindowsFormsEditorService) ? this : null; }
			public void CloseDropDown() { }
			public void DropDownControl(Control cControl)
			{
				using (Form cDropDown = new Form())
				{
					cDropDown.Controls.Add(cControl);
					cDropDown.Show();
					Listed = Find<ListView>(cControl).Single().Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
					cDropDown.Controls.Remove(cControl);
				}
			}
			public DialogResult ShowDialog(Form cDialog)
			{
				Shown = cDialog;
				return DialogResult.Cancel;
			}
		}
	}
}
