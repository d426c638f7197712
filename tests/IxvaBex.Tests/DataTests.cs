/*
 * Drives the started toolset's data classes and checks each job by a save and a reload. Module,
 * campaign, blueprint, prefab group, conversation and journal objects are built, written, read
 * back into fresh objects and compared field by field. The creature tests share a chain of
 * helpers: NewCaster starts a new module holding one caster blueprint, ShowPage puts it in the
 * default property grid on a page's tab, Add clicks a spell into that page, and SavedAndOpened
 * writes the current module as a .mod and returns its one creature reopened. Two campaign tests
 * swap global state (the manager instance, the version control provider, the plugin list) and put
 * it back in finally blocks.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;
using System.Windows.Forms;
using DaltaVex.IO;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Campaign;
using IxvaBex.NWN2.Data.ConversationData;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Journal;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Groups;
using IxvaBex.NWN2.UI.PropertyTabs;
using IxvaBex.Plugins;
using GlacialComponents.Controls.GlacialTreeList;
using Xunit;
using static IxvaBex.Tests.ToolsetFixture;

namespace IxvaBex.Tests
{
	/// <summary>
	/// Each job of the toolset's data, done in the started toolset with its own classes: made,
	/// saved, loaded again, and its contents compared.
	/// </summary>
	[Collection("Toolset")]
	public class DataTests
	{
		/// <summary>
		/// Steps that touch the toolset's module, windows or managers go through Run, Later or
		/// WaitFor on this fixture. Pure file checks and the StripTags task stay on the test
		/// thread.
		/// </summary>
		private readonly ToolsetFixture m_cToolset;
		/// <summary>
		/// Read on each use, so text is written and read back under the same current language.
		/// </summary>
		private static BWLanguages.BWLanguage Language { get { return BWLanguages.CurrentLanguage; } }

		public DataTests(ToolsetFixture cToolset)
		{
			m_cToolset = cToolset;
		}

		[Fact]
		public void ModuleWithAreaConversationAndScriptOpensAgainFromModAndFromFolder()
		{
			// One module is written twice, as a packed .mod file and as a folder, and each copy is
			// opened into its own new NWN2GameModule.
			string sMod = Path.Combine(m_cToolset.Folder("saved"), "keep.mod");
			string sFolder = Path.Combine(m_cToolset.Folder("saved"), "keepdir");
			m_cToolset.Run(() =>
			{
				// The toolset's new module, given what its New Area, New Conversation and New Script
				// commands give it.
				IxvaBexMainForm.App.DoNewModule(false);
				NWN2GameModule cModule = IxvaBexMainForm.App.Module;

				// A 4 by 4 interior area without terrain is added to the module, then initialized
				// against the module's temp directory and repository, then serialized.
				NWN2GameArea cArea = new NWN2GameArea();
				cArea.Size = new Size(4, 4);
				cArea.HasTerrain = false;
				cArea.Interior = true;
				cArea.Name = "hall";
				cArea.Tag = "hall_tag";
				cModule.AddResource(cArea);
				cArea.InitializeArea("hall", cModule.TempDirectory, cModule.Repository);
				cArea.SetAreaTypePropertiesToDefault();
				cArea.OEISerialize();

				NWN2GameConversation cConversation = new NWN2GameConversation("talk", cModule.Repository.DirectoryName, cModule.Repository);
				cModule.AddResource(cConversation);
				cConversation.Demand();
				// InsertChild(null) makes a starting entry, which AssertHolds reads back as
				// StartingList[0].
				cConversation.InsertChild(null).Line.Text[Language] = "Well met.";
				cConversation.OEISerialize(false);

				NWN2GameScript cScript = new NWN2GameScript("begin", cModule.Repository.DirectoryName, cModule.Repository);
				cModule.AddResource(cScript);
				cScript.Data = "void main() { }";
				cScript.OEISerialize();

				// The same in-memory module is saved to the .mod here and later re-saved to the
				// folder by ChangeToDirectoryAndSave. Each reopened copy is closed after its
				// checks.
				cModule.ChangeToFileAndSave(sMod);
				NWN2GameModule cFromMod = new NWN2GameModule(true);
				cFromMod.OpenModuleFile(sMod);
				AssertHolds(cFromMod);
				cFromMod.CloseModule();

				cModule.ChangeToDirectoryAndSave(sFolder);
				NWN2GameModule cFromFolder = new NWN2GameModule(true);
				cFromFolder.OpenModuleDirectory(sFolder);
				AssertHolds(cFromFolder);
				cFromFolder.CloseModule();
			});
			// Checked after Run returns: the packed file exists, and the folder save wrote the
			// area as its own hall.are file.
			Assert.True(File.Exists(sMod));
			Assert.True(File.Exists(Path.Combine(sFolder, "hall.are")));
		}

		/// <summary>
		/// Looks up each resource by name and calls Demand before reading its contents, as the
		/// saving code did for the conversation before editing it.
		/// </summary>
		private static void AssertHolds(NWN2GameModule cModule)
		{
			NWN2GameArea cArea = cModule.Areas["hall"];
			Assert.NotNull(cArea);
			cArea.Demand();
			Assert.Equal("hall_tag", cArea.Tag);

			NWN2GameConversation cConversation = cModule.Conversations["talk"];
			Assert.NotNull(cConversation);
			cConversation.Demand();
			Assert.Equal("Well met.", cConversation.StartingList[0].Line.Text[Language]);

			NWN2GameScript cScript = cModule.Scripts["begin"];
			Assert.NotNull(cScript);
			cScript.Demand();
			Assert.Equal("void main() { }", cScript.Data);
		}

		[Fact]
		public void CampaignIsSavedAndLoadedThroughTheCampaignManager()
		{
			string sFolder = m_cToolset.Folder("Tale");
			m_cToolset.Run(() =>
			{
				// The live singleton manager is used. The campaign is serialized to its folder and
				// taken off the list, so AddCampaignFolder has to build a new object from disk;
				// NotSame proves that, and the equal CampaignID shows the id was saved.
				NWN2CampaignManager cManager = NWN2CampaignManager.Instance;
				NWN2Campaign cCampaign = new NWN2Campaign();
				cCampaign.Name = "Tale";
				cCampaign.Repository = new DirectoryResourceRepository(sFolder);
				cManager.Campaigns.Add(cCampaign);
				cCampaign.StartingModule = "first";
				cCampaign.Modules.Add("first");
				cCampaign.LevelCap = 12;
				cCampaign.DisplayName[Language] = "A Tale";
				cCampaign.OEISerialize();

				cManager.Campaigns.Remove(cCampaign);
				NWN2Campaign cLoaded = cManager.AddCampaignFolder(sFolder);

				Assert.NotSame(cCampaign, cLoaded);
				Assert.Contains(cLoaded, cManager.Campaigns.Cast<NWN2Campaign>());
				Assert.Equal(cCampaign.CampaignID, cLoaded.CampaignID);
				Assert.Equal("Tale", cLoaded.Name);
				Assert.Equal("first", cLoaded.StartingModule);
				Assert.Equal(new[] { "first" }, cLoaded.Modules.ToArray());
				Assert.Equal(12, cLoaded.LevelCap);
				Assert.Equal("A Tale", cLoaded.DisplayName[Language]);
			});
		}

		/// <summary>
		/// A campaign folder copied into the game's Campaigns folder while the toolset runs is
		/// listed once, the list changing on the window thread, as the windows showing it do.
		/// </summary>
		[Fact]
		public void CampaignFolderAddedWhileTheToolsetRunsIsListedOnTheWindowThread()
		{
			string sCampaigns = Path.Combine(ResourceManager.Instance.BaseDirectory, "Campaigns");
			// Made where the manager does not look for campaigns.
			string sMade = m_cToolset.Folder(Path.Combine("made", "WatchedTale"));
			// The game's Campaigns folder is made if it is missing, so the manager built below
			// finds it; CreateDirectory leaves an existing folder alone.
			Directory.CreateDirectory(sCampaigns);
			NWN2CampaignManager cOld = null;
			NWN2CampaignManager cManager = null;
			// Set from the Inserted handler when the main form reports InvokeRequired, meaning an
			// insert came from another thread. The |= keeps one such insert remembered.
			bool bOffItsThread = false;
			m_cToolset.Run(() =>
			{
				// The campaign file is written outside the Campaigns folder first and copied in
				// later, so the only change the watcher sees is the copy.
				new NWN2Campaign { Name = "WatchedTale", Repository = new DirectoryResourceRepository(sMade) }.OEISerialize();
				// The toolset started with a Campaigns folder: its manager watches it.
				cOld = NWN2CampaignManager.Instance;
				// The singleton is cleared before a fresh manager is constructed, and the old one
				// is kept in cOld for the finally block.
				NWN2CampaignManager.Instance = null;
				cManager = new NWN2CampaignManager();
				cManager.Campaigns.Inserted += (cList, iIndex, oValue) => bOffItsThread |= IxvaBexMainForm.App.InvokeRequired;
			});
			try
			{
				Directory.CreateDirectory(Path.Combine(sCampaigns, "WatchedTale"));
				File.Copy(Path.Combine(sMade, NWN2Campaign.CampaignFileName), Path.Combine(sCampaigns, "WatchedTale", NWN2Campaign.CampaignFileName));
				// Blocks until the watched manager lists the campaign; Assert.Single then requires
				// that it was listed exactly once.
				m_cToolset.WaitFor(f => true, () => cManager.Campaigns.Cast<NWN2Campaign>().Any(c => c.Name == "WatchedTale"));
				m_cToolset.Run(() =>
				{
					Assert.False(bOffItsThread);
					Assert.Single(cManager.Campaigns.Cast<NWN2Campaign>(), c => c.Name == "WatchedTale");
				});
			}
			finally
			{
				m_cToolset.Run(() =>
				{
					// The watcher is disposed before the manager, and the old instance is
					// restored, so the later tests see the toolset's own manager again.
					Field<FileSystemWatcher>(cManager, "m_cWatcher").Dispose();
					cManager.Dispose();
					NWN2CampaignManager.Instance = cOld;
				});
			}
		}

		/// <summary>
		/// The active campaign changed while version control refuses to load the new one: the old
		/// campaign stays active, with its content list back in the content manager.
		/// </summary>
		[Fact]
		public void CampaignRefusedByVersionControlLeavesTheOldOneActiveWithItsContent()
		{
			string sOld = m_cToolset.Folder("Older");
			string sNew = m_cToolset.Folder("Refused");
			m_cToolset.Run(() =>
			{
				NWN2CampaignManager cManager = NWN2CampaignManager.Instance;
				NWN2Campaign cOld = new NWN2Campaign { Name = "Kept", Repository = new DirectoryResourceRepository(sOld) };
				// The old campaign is made active first, so there is a campaign for the refused
				// change to fall back to.
				cManager.ActiveCampaign = cOld;
				INWN2VersionControlPlugin cProvider = (INWN2VersionControlPlugin)new RefusingProvider().GetTransparentProxy();
				IxvaBexMainForm.PluginHost.Plugins.Add(cProvider);
				IxvaBexPreferences.Instance.VersionControl.Provider = cProvider;
				// PreferencesChanged is raised by hand after the provider is set, so the version
				// control manager takes up the proxy. The finally block undoes these steps in
				// reverse order.
				NWN2VersionControlManagerPreferences.PreferencesChanged(IxvaBexPreferences.Instance.VersionControl, EventArgs.Empty);
				try
				{
					cManager.ActiveCampaign = new NWN2Campaign { Name = "Refused", Repository = new DirectoryResourceRepository(sNew) };
					Assert.Same(cOld, cManager.ActiveCampaign);
					Assert.NotNull(IxvaBexMainForm.App.ContentManager.CampaignContentList);
				}
				finally
				{
					IxvaBexPreferences.Instance.VersionControl.Provider = null;
					NWN2VersionControlManagerPreferences.PreferencesChanged(IxvaBexPreferences.Instance.VersionControl, EventArgs.Empty);
					IxvaBexMainForm.PluginHost.Plugins.Remove(cProvider);
					cManager.ActiveCampaign = null;
				}
			});
		}

		/// <summary>A version control provider that allows everything but loading a campaign.</summary>
		private class RefusingProvider : RealProxy
		{
			/// <summary>
			/// Built over the plugin interface, so GetTransparentProxy returns an object castable
			/// to INWN2VersionControlPlugin, and every call on it lands in Invoke.
			/// </summary>
			public RefusingProvider() : base(typeof(INWN2VersionControlPlugin)) { }

			/// <summary>
			/// The Name getter gives "refusing", every bool method gives true except
			/// OnCampaignLoading, which gives false, and every other call gets null. For example, a
			/// call to OnCampaignLoading answers false, which is how the campaign load is refused.
			/// </summary>
			public override IMessage Invoke(IMessage cMessage)
			{
				IMethodCallMessage cCall = (IMethodCallMessage)cMessage;
				object oResult = null;
				if (cCall.MethodName == "get_Name")
					oResult = "refusing";
				else if (((MethodInfo)cCall.MethodBase).ReturnType == typeof(bool))
					oResult = cCall.MethodName != "OnCampaignLoading";
				// The return message carries no out arguments and reuses the call's own context.
				return new ReturnMessage(oResult, null, 0, cCall.LogicalCallContext, cCall);
			}
		}

		[Fact]
		public void BlueprintIsSavedAndLoadedWithItsModule()
		{
			m_cToolset.Run(() =>
			{
				// Works on whichever module is current, with no new module made first.
				NWN2GameModule cModule = IxvaBexMainForm.App.Module;
				NWN2ItemBlueprint cBlueprint = new NWN2ItemBlueprint();
				cBlueprint.Resource = cModule.Repository.CreateResource(new OEIResRef("sword_bp"), cBlueprint.ResourceType);
				cBlueprint.Tag = "sword_tag";
				cBlueprint.Comment = "sharp";
				cBlueprint.LocalizedName[Language] = "Sword";
				cModule.Items.Add(cBlueprint);
				cModule.SaveBlueprints();

				cModule.LoadBlueprints(cModule.Repositories);
				// The reloaded Items must hold exactly one blueprint with ResRef sword_bp, so
				// Single would throw if the original were still listed beside its reloaded copy.
				// NotSame then shows the copy was read from disk.
				NWN2ItemBlueprint cLoaded = cModule.Items.Cast<NWN2ItemBlueprint>().Single(b => b.Resource.ResRef.Value == "sword_bp");
				Assert.NotSame(cBlueprint, cLoaded);
				Assert.Equal("sword_tag", cLoaded.Tag);
				Assert.Equal("sharp", cLoaded.Comment);
				Assert.Equal("Sword", cLoaded.LocalizedName[Language]);
			});
		}

		/// <summary>
		/// A group of a creature and a waypoint saved as a prefab file, as Export Group does, reads
		/// back as a creature and a waypoint; a group blueprint that cannot be saved says so.
		/// </summary>
		[Fact]
		public void GroupSavedAsAPrefabKeepsItsMembersAndAFailedSaveIsTold()
		{
			string sFile = Path.Combine(m_cToolset.Folder("prefabs"), "pair.pfb");
			m_cToolset.Run(() =>
			{
				NWN2Group cGroup = new NWN2Group();
				cGroup.AddObjectToGroup(new NWN2CreatureInstance());
				cGroup.AddObjectToGroup(new NWN2WaypointInstance());
				// The group goes straight to a file path and is read back into a new group; both
				// the member types and their order are compared.
				cGroup.OEISerialize(sFile);
				NWN2Group cLoaded = new NWN2Group();
				cLoaded.OEIUnserialize(sFile);
				Assert.Equal(new[] { typeof(NWN2CreatureInstance), typeof(NWN2WaypointInstance) }, cLoaded.GroupCollection.Cast<object>().Select(o => o.GetType()));
			});
			// A group blueprint without a resource to save to.
			m_cToolset.Later(() => new NWN2Group().OEISerialize());
			Form cTold = m_cToolset.WaitFor(f => f.GetType().Name == "MessageBoxForm", null, 50);
			m_cToolset.Run(() => cTold.Close());
		}

		[Fact]
		public void ConversationKeepsItsLinesAndConnectors()
		{
			string sFolder = m_cToolset.Folder("talks");
			m_cToolset.Run(() =>
			{
				DirectoryResourceRepository cRepository = new DirectoryResourceRepository(sFolder);
				NWN2GameConversation cConversation = new NWN2GameConversation("chat", sFolder, cRepository);
				cConversation.Demand();
				NWN2ConversationConnector cGreeting = cConversation.InsertChild(null);
				cGreeting.Line.Text[Language] = "Hello.";
				NWN2ConversationConnector cAnswer = cConversation.InsertChild(cGreeting);
				cAnswer.Line.Text[Language] = "Again?";
				// Links the answer back to the greeting's line, which makes a loop: greeting, then
				// answer, then the greeting again.
				cConversation.InsertLink(cAnswer, cGreeting.Line);
				cConversation.OEISerialize(Path.Combine(sFolder, "chat.dlg"));

				NWN2GameConversation cLoaded = new NWN2GameConversation("chat", sFolder, cRepository);
				cLoaded.OEIUnserialize(Path.Combine(sFolder, "chat.dlg"));
				NWN2ConversationConnector cStart = cLoaded.StartingList[0];
				Assert.Equal("Hello.", cStart.Line.Text[Language]);
				NWN2ConversationConnector cReply = cStart.Line.Children[0];
				Assert.Equal("Again?", cReply.Line.Text[Language]);
				// The child of a starting entry comes back typed as a Reply.
				Assert.Equal(NWN2ConversationConnectorType.Reply, cReply.Type);
				NWN2ConversationConnector cBack = cReply.Line.Children[0];
				Assert.True(cBack.Link);
				// The link resolves to the very line object of the starting entry, not to an equal
				// copy.
				Assert.Same(cStart.Line, cBack.Line);
			});
		}

		[Fact]
		public void JournalCategoryKeepsItsEntries()
		{
			string sFile = Path.Combine(m_cToolset.Folder("journal"), "module.jrl");
			m_cToolset.Run(() =>
			{
				NWN2Journal cJournal = new NWN2Journal();
				NWN2JournalCategory cCategory = cJournal.AddCategory();
				cCategory.Tag = "quest";
				cCategory.Name[Language] = "The Quest";
				cCategory.XP = 50;
				NWN2JournalEntry cFirst = cCategory.AddEntry();
				cFirst.ID = 10;
				cFirst.Text[Language] = "Begun.";
				NWN2JournalEntry cLast = cCategory.AddEntry();
				cLast.ID = 20;
				cLast.Endpoint = true;
				cJournal.OEISerialize(sFile);

				NWN2Journal cLoaded = new NWN2Journal();
				cLoaded.OEIUnserialize(sFile);
				NWN2JournalCategory cLoadedCategory = cLoaded.Categories[0];
				Assert.Equal("quest", cLoadedCategory.Tag);
				Assert.Equal("The Quest", cLoadedCategory.Name[Language]);
				Assert.Equal(50u, cLoadedCategory.XP);
				Assert.Equal(2, cLoadedCategory.Entries.Count);
				Assert.Equal(10u, cLoadedCategory.Entries[0].ID);
				Assert.Equal("Begun.", cLoadedCategory.Entries[0].Text[Language]);
				Assert.True(cLoadedCategory.Entries[1].Endpoint);
				// Each loaded category points back at the journal it was read into.
				Assert.Same(cLoaded, cLoadedCategory.Journal);
			});
		}

		[Fact]
		public void SpellsAddedAndMemorizedOnTheSpellsPageAreKeptWithTheModule()
		{
			string sMod = Path.Combine(m_cToolset.Folder("spells"), "spells.mod");
			m_cToolset.Run(() =>
			{
				NWN2CreatureSpellsPage cPage = ShowPage<NWN2CreatureSpellsPage>(NewCaster());
				Add(cPage, "Second");
				GTLTreeNode cKnown = Field<GlacialTreeList>(cPage, "treeListKnownSpells").Nodes[0];
				// The known row is selected before its count control is changed, as a user's click
				// would do.
				cKnown.Selected = true;
				((NumericUpDown)cKnown.SubItems[0].Control).Value = 2;

				NWN2ClassInfo cKept = SavedAndOpened(sMod).Classes[0];
				// Worked example: "Second" is added as spell row 1 with a count of 2. So
				// KnownSpells[0] holds row 1 once, and MemorizedSpells[0] holds it twice.
				Assert.Equal(new[] { 1 }, cKept.KnownSpells[0].Cast<NWN2SpellInfo>().Select(c => c.Spell.Row));
				Assert.Equal(new[] { 1, 1 }, cKept.MemorizedSpells[0].Cast<NWN2SpellInfo>().Select(c => c.Spell.Row));
			});
		}

		[Fact]
		public void SpecialAbilitiesAddedEditedAndRemovedOnTheirPageAreKeptWithTheModule()
		{
			string sMod = Path.Combine(m_cToolset.Folder("abilities"), "abilities.mod");
			m_cToolset.Run(() =>
			{
				NWN2CreatureSpecialAbilitiesPage cPage = ShowPage<NWN2CreatureSpecialAbilitiesPage>(NewCaster());
				Add(cPage, "First");
				Add(cPage, "Second");
				GTLTreeNode[] acKnown = Field<GlacialTreeList>(cPage, "treeListKnownSpells").Nodes.Cast<GTLTreeNode>().ToArray();
				((NumericUpDown)acKnown[0].SubItems[0].Control).Value = 2;
				// CasterLevel edited in the ability's grid, as the grid does it: the value set, then the change told.
				acKnown[0].Selected = true;
				PropertyGrid cGrid = Field<PropertyGrid>(cPage, "propertyGridSpell");
				// From the selected row, two parents up reaches the root; its categories' rows are
				// then searched for the one labelled CasterLevel.
				GridItem cRow = cGrid.SelectedGridItem.Parent.Parent.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).Single(i => i.Label == "CasterLevel");
				cRow.PropertyDescriptor.SetValue(acKnown[0].Tag, (byte)5);
				// The value is set first and the change is announced afterwards through the grid's
				// protected handler, giving 0 as the old value.
				typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cGrid, new object[] { new PropertyValueChangedEventArgs(cRow, (byte)0) });
				acKnown[0].Selected = false;
				acKnown[1].Selected = true;
				Field<Button>(cPage, "buttonRemove").PerformClick();

				NWN2CreatureTemplate cKept = SavedAndOpened(sMod);
				// Worked example: "First" (row 0) with a count of 2 gives two entries, each with
				// caster level 5. "Second" was removed, so the result is "0 5", "0 5".
				Assert.Equal(new[] { "0 5", "0 5" }, cKept.SpecialAbilities.Cast<NWN2SpecialAbilityInfo>().Select(c => c.Spell.Row + " " + c.CasterLevel));
			});
		}

		[Fact]
		public void SpecialAbilityUsesAreReadAgainWhenTheirPageIsFilledAgain()
		{
			m_cToolset.Run(() =>
			{
				NWN2CreatureBlueprint cCreature = NewCaster();
				NWN2CreatureSpecialAbilitiesPage cPage = ShowPage<NWN2CreatureSpecialAbilitiesPage>(cCreature);
				Add(cPage, "First");
				GlacialTreeList cKnown = Field<GlacialTreeList>(cPage, "treeListKnownSpells");
				((NumericUpDown)cKnown.Nodes[0].SubItems[0].Control).Value = 3;

				// Showing another page and then this one again makes the page refill from the
				// creature. cKnown is the same list control, so its use count of 3 must have been
				// read back.
				ShowPage<NWN2CreatureSpellsPage>(cCreature);
				ShowPage<NWN2CreatureSpecialAbilitiesPage>(cCreature);
				Assert.Equal(3, (int)cKnown.Nodes[0].SubItems[0].Tag);
			});
		}

		[Fact]
		public void StatisticsPageShownAgainKeepsTheCurrentHitPointsOfItsCreature()
		{
			m_cToolset.Run(() =>
			{
				NWN2CreatureBlueprint cCreature = NewCaster();
				cCreature.BaseHitPoints = 12;
				cCreature.CurrentHitPoints = 5;
				// The creature starts with 12 base and 5 current hit points before the Statistics
				// tab is first shown.
				ShowPage<NWN2CreatureStatistics>(cCreature);
				// The base is changed while the Properties tab is shown, then the Statistics tab is picked again.
				IxvaBex.NWN2.Views.NWN2PropertyGrid cGrid = IxvaBexMainForm.App.DefaultPropertyGrid;
				Crownwood.DotNetMagic.Controls.TabControl cTabs = Field<Crownwood.DotNetMagic.Controls.TabbedGroups>(cGrid, "tabbedGroups1").ActiveLeaf.TabControl;
				Crownwood.DotNetMagic.Controls.TabPage cStatistics = cTabs.SelectedTab;
				cTabs.SelectedTab = Field<Crownwood.DotNetMagic.Controls.TabPage>(cGrid, "m_cPropertyPage");
				cCreature.BaseHitPoints = 20;
				cTabs.SelectedTab = cStatistics;
				// Lets the tab change handling run before the hit points are checked.
				Application.DoEvents();
				Assert.Equal(20, cCreature.BaseHitPoints);
				Assert.Equal(5, cCreature.CurrentHitPoints);
			});
		}

		[Fact]
		public void SpellNamesWithAClosingBracketJustBeforeAnOpeningOneAreShownAsTheyAre()
		{
			// The StripTags calls run on a task with a 10 second wait, so a strip that never ends
			// fails the test instead of hanging it. Both pages must leave "Ray><Frost" unchanged.
			Task<string[]> cNames = Task.Run(() => new[] { NWN2CreatureSpecialAbilitiesPage.StripTags("Ray><Frost"), NWN2CreatureSpellsPage.StripTags("Ray><Frost") });
			Assert.True(cNames.Wait(10000), "the tags were stripped for ever");
			Assert.Equal(new[] { "Ray><Frost", "Ray><Frost" }, cNames.Result);
		}

		/// <summary>A creature blueprint of the new module whose class casts spells.</summary>
		private static NWN2CreatureBlueprint NewCaster()
		{
			// Each call starts a new module, so the caster is the only creature blueprint that
			// SavedAndOpened's Single can find.
			IxvaBexMainForm.App.DoNewModule(false);
			NWN2GameModule cModule = IxvaBexMainForm.App.Module;
			NWN2CreatureBlueprint cCreature = new NWN2CreatureBlueprint();
			cCreature.Resource = cModule.Repository.CreateResource(new OEIResRef("caster_bp"), cCreature.ResourceType);
			cCreature.BlueprintLocation = NWN2BlueprintLocationType.Module;
			cCreature.Classes[0].Class.Row = 1;
			cModule.Creatures.Add(cCreature);
			return cCreature;
		}

		/// <summary>Shows the creature in the toolset's property grid and picks the tab of its page.</summary>
		private static T ShowPage<T>(NWN2CreatureBlueprint cCreature) where T : Control
		{
			IxvaBex.NWN2.Views.NWN2PropertyGrid cGrid = IxvaBexMainForm.App.DefaultPropertyGrid;
			cGrid.SelectedObjects = new object[] { cCreature };
			Crownwood.DotNetMagic.Controls.TabGroupLeaf cLeaf = Field<Crownwood.DotNetMagic.Controls.TabbedGroups>(cGrid, "tabbedGroups1").ActiveLeaf;
			// Single throws unless exactly one tab of the active leaf holds a control of type T.
			cLeaf.TabControl.SelectedTab = cLeaf.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(p => p.Control is T);
			// Lets the selected page fill before it is returned.
			Application.DoEvents();
			return (T)cLeaf.TabControl.SelectedTab.Control;
		}

		/// <summary>Picks the spell in the page's list of those available and clicks Add.</summary>
		private static void Add(Control cPage, string sSpell)
		{
			ListView cAvailable = Field<ListView>(cPage, "listViewAvailableSpells");
			// Clearing the selection first makes Add take only the named spell. Single throws when
			// that name is missing or listed twice.
			cAvailable.SelectedItems.Clear();
			cAvailable.Items.Cast<ListViewItem>().Single(i => i.Text == sSpell).Selected = true;
			Field<Button>(cPage, "buttonAdd").PerformClick();
		}

		/// <summary>Saves the module as a .mod and opens it again; its creature blueprint.</summary>
		private static NWN2CreatureBlueprint SavedAndOpened(string sMod)
		{
			IxvaBexMainForm.App.Module.ChangeToFileAndSave(sMod);
			NWN2GameModule cOpened = new NWN2GameModule(true);
			cOpened.OpenModuleFile(sMod);
			NWN2CreatureBlueprint cKept = cOpened.Creatures.Cast<NWN2CreatureBlueprint>().Single();
			// The reopened module is closed before returning, and callers read the blueprint's
			// classes and abilities afterwards.
			cOpened.CloseModule();
			return cKept;
		}
	}
}
