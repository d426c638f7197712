using System;
using System.Drawing;
using System.IO;
using System.Linq;
using DaltaVex.IO;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Campaign;
using IxvaBex.NWN2.Data.ConversationData;
using IxvaBex.NWN2.Data.Journal;
using IxvaBex.NWN2.Data.Templates;
using Xunit;

namespace IxvaBex.Tests
{
	/// <summary>
	/// Each job of the toolset's data, done in the started toolset with its own classes: made,
	/// saved, loaded again, and its contents compared.
	/// </summary>
	[Collection("Toolset")]
	public class DataTests
	{
		private readonly ToolsetFixture m_cToolset;
		private static BWLanguages.BWLanguage Language { get { return BWLanguages.CurrentLanguage; } }

		public DataTests(ToolsetFixture cToolset)
		{
			m_cToolset = cToolset;
		}

		[Fact]
		public void ModuleWithAreaConversationAndScriptOpensAgainFromModAndFromFolder()
		{
			string sMod = Path.Combine(m_cToolset.Folder("saved"), "keep.mod");
			string sFolder = Path.Combine(m_cToolset.Folder("saved"), "keepdir");
			m_cToolset.Run(() =>
			{
				// The toolset's new module, given what its New Area, New Conversation and New Script
				// commands give it.
				IxvaBexMainForm.App.DoNewModule(false);
				NWN2GameModule cModule = IxvaBexMainForm.App.Module;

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
				cConversation.InsertChild(null).Line.Text[Language] = "Well met.";
				cConversation.OEISerialize(false);

				NWN2GameScript cScript = new NWN2GameScript("begin", cModule.Repository.DirectoryName, cModule.Repository);
				cModule.AddResource(cScript);
				cScript.Data = "void main() { }";
				cScript.OEISerialize();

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
			Assert.True(File.Exists(sMod));
			Assert.True(File.Exists(Path.Combine(sFolder, "hall.are")));
		}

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

		[Fact]
		public void BlueprintIsSavedAndLoadedWithItsModule()
		{
			m_cToolset.Run(() =>
			{
				NWN2GameModule cModule = IxvaBexMainForm.App.Module;
				NWN2ItemBlueprint cBlueprint = new NWN2ItemBlueprint();
				cBlueprint.Resource = cModule.Repository.CreateResource(new OEIResRef("sword_bp"), cBlueprint.ResourceType);
				cBlueprint.Tag = "sword_tag";
				cBlueprint.Comment = "sharp";
				cBlueprint.LocalizedName[Language] = "Sword";
				cModule.Items.Add(cBlueprint);
				cModule.SaveBlueprints();

				cModule.LoadBlueprints(cModule.Repositories);
				NWN2ItemBlueprint cLoaded = cModule.Items.Cast<NWN2ItemBlueprint>().Single(b => b.Resource.ResRef.Value == "sword_bp");
				Assert.NotSame(cBlueprint, cLoaded);
				Assert.Equal("sword_tag", cLoaded.Tag);
				Assert.Equal("sharp", cLoaded.Comment);
				Assert.Equal("Sword", cLoaded.LocalizedName[Language]);
			});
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
				cConversation.InsertLink(cAnswer, cGreeting.Line);
				cConversation.OEISerialize(Path.Combine(sFolder, "chat.dlg"));

				NWN2GameConversation cLoaded = new NWN2GameConversation("chat", sFolder, cRepository);
				cLoaded.OEIUnserialize(Path.Combine(sFolder, "chat.dlg"));
				NWN2ConversationConnector cStart = cLoaded.StartingList[0];
				Assert.Equal("Hello.", cStart.Line.Text[Language]);
				NWN2ConversationConnector cReply = cStart.Line.Children[0];
				Assert.Equal("Again?", cReply.Line.Text[Language]);
				Assert.Equal(NWN2ConversationConnectorType.Reply, cReply.Type);
				NWN2ConversationConnector cBack = cReply.Line.Children[0];
				Assert.True(cBack.Link);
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
				Assert.Same(cLoaded, cLoadedCategory.Journal);
			});
		}
	}
}
