using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DaltaVex.Effects;
using DaltaVex.NetDisplay;
using GlacialComponents.Controls.GlacialTreeList;
using IxvaBex.NWN2.Data.Campaign;
using IxvaBex.NWN2.Dialogs;
using IxvaBex.NWN2.Views;
using IxvaBex.Plugins;
using TD.SandBar;
using Xunit;

namespace IxvaBex.Tests
{
	/// <summary>
	/// Each plug-in as a user works it: the toolset's plug-in host has loaded it from the Plugins
	/// folder and put it in the Plugins menu; its item opens its form, whose buttons and menu items
	/// are clicked and whose property grid edits are made through the properties' descriptors.
	/// </summary>
	[Collection("Toolset")]
	public class PluginTests
	{
		private readonly ToolsetFixture m_cToolset;

		public PluginTests(ToolsetFixture cToolset)
		{
			m_cToolset = cToolset;
		}

		[Fact]
		public void CampaignEditorListsAddsEditsSavesAndKeepsCampaigns()
		{
			string sName = "Tale" + Guid.NewGuid().ToString("N").Substring(0, 8);
			NWN2Campaign cCampaign = null;

			Form cEditor = Open("Campaign Editor", true);
			m_cToolset.Run(() =>
			{
				GlacialTreeList cTree = Field<GlacialTreeList>(cEditor, "glacialTreeList1");
				Assert.Equal(NWN2CampaignManager.Instance.Campaigns.Cast<NWN2Campaign>().Select(c => c.Name), cTree.Nodes.Cast<GTLTreeNode>().Select(n => n.Text));

				Click(cEditor, "buttonAddCampaign");
				cCampaign = NWN2CampaignManager.Instance.Campaigns.Cast<NWN2Campaign>().Last();
				GTLTreeNode cNode = cTree.Nodes.Cast<GTLTreeNode>().Single(n => n.Tag == cCampaign);
				cNode.Selected = true;

				// The property grid edits the selected campaign; its new name shows in the tree.
				PropertyGrid cGrid = Field<PropertyGrid>(cEditor, "propertyGrid");
				Assert.Same(cCampaign, cGrid.SelectedObject);
				SetProperty(cGrid.SelectedObject, "Name", sName);
				SetProperty(cGrid.SelectedObject, "LevelCap", (byte)12);
				Assert.Equal(sName, cNode.Text);

				AddModule(cEditor, "first");
				AddModule(cEditor, "second");
				ListBox cModules = Field<ListBox>(cEditor, "listBoxModules");
				cModules.SelectedItem = "second";
				Field<Button>(cEditor, "buttonDel").PerformClick();
				Assert.Equal(new[] { "first" }, cModules.Items.Cast<string>());
			});
			ClickAndAnswer(cEditor, "buttonSaveCampaign", "OK");
			// The module's campaign changes: the toolset asks which campaign's content the module
			// uses (the one just set), then the editor says it is done.
			m_cToolset.Later(() => Click(cEditor, "buttonSetModuleCampaign"));
			Form cAsked = m_cToolset.WaitFor(f => f is ModuleCampaignDialog || f.GetType().Name == "MessageBoxForm", null, 600);
			if (cAsked is ModuleCampaignDialog)
			{
				m_cToolset.Run(() =>
				{
					ListBox cChoices = Field<ListBox>(cAsked, "listBoxCampaigns");
					cChoices.SelectedIndex = cChoices.Items.Cast<object>().ToList().FindIndex(o => o.ToString().StartsWith(sName + " "));
					Field<Button>(cAsked, "buttonOK").PerformClick();
				});
			}
			Answer(null, "OK");
			m_cToolset.Run(() =>
			{
				Assert.Equal(cCampaign.CampaignID, IxvaBexMainForm.App.Module.ModuleInfo.CampaignID);
				cEditor.Close();

				// The toolset starts again: its campaign manager reads the campaign folders anew.
				NWN2CampaignManager.Instance.Dispose();
				NWN2CampaignManager.Instance = null;
				new NWN2CampaignManager();
			});

			cEditor = Open("Campaign Editor", true);
			m_cToolset.Run(() =>
			{
				GTLTreeNode cNode = Field<GlacialTreeList>(cEditor, "glacialTreeList1").Nodes.Cast<GTLTreeNode>().Single(n => n.Text == sName);
				cNode.Selected = true;
				cCampaign = (NWN2Campaign)cNode.Tag;
				Assert.Equal((byte)12, cCampaign.LevelCap);
				Assert.Equal(new[] { "first" }, Field<ListBox>(cEditor, "listBoxModules").Items.Cast<string>());
			});

			// Removing asks first: No keeps the campaign, Yes removes it and its folder.
			ClickAndAnswer(cEditor, "buttonRemoveCampaign", "No");
			m_cToolset.Run(() => Assert.Contains(cCampaign, NWN2CampaignManager.Instance.Campaigns.Cast<NWN2Campaign>()));
			ClickAndAnswer(cEditor, "buttonRemoveCampaign", "Yes");
			m_cToolset.Run(() =>
			{
				Assert.DoesNotContain(cCampaign, NWN2CampaignManager.Instance.Campaigns.Cast<NWN2Campaign>());
				Assert.DoesNotContain(sName, Field<GlacialTreeList>(cEditor, "glacialTreeList1").Nodes.Cast<GTLTreeNode>().Select(n => n.Text));
				Assert.False(Directory.Exists(cCampaign.Repository.DirectoryName));
				cEditor.Close();
			});
			m_cToolset.CheckLater();
		}

		[Fact]
		public void VisualEffectsEditorMakesSavesAndOpensEffects()
		{
			string sFolder = m_cToolset.Folder("effects");
			Form cEditor = Open("NWN2 Visual Effects Editor Plugin", false);
			m_cToolset.Run(() =>
			{
				// A new special effect with a light, a billboard and a sound, edited in its grid.
				Click(cEditor, "menuFileNewSpecialEffectFile");
				Form cSEFEditor = ActiveViewer(cEditor);
				SEFGroup cEffect = (SEFGroup)((INWN2Viewer)cSEFEditor).ViewedResource;
				Click(cSEFEditor, "menuItemAddLight");
				Click(cSEFEditor, "menuItemAddBillboard");
				Click(cSEFEditor, "menuItemAddSound");
				Assert.Equal(new[] { typeof(SEFLight), typeof(SEFBillboard), typeof(SEFSound) }, cEffect.Events.Cast<object>().Select(o => o.GetType()));
				SetProperty(cEffect.Events[0], "LightRange", 7.5f);
				SetProperty(cEffect.Events[2], "SoundLoops", true);

				// The preview: Play hands the effect to the scene's effects manager on the renderer.
				Click(cSEFEditor, "buttonPlay");
				Assert.Contains(cEffect, Field<DaltaVex.UI.ElectronPanel>(cSEFEditor, "electronPanel1").NDWindow.Scene.SpecialEffectsManager.Groups.Cast<SEFGroup>());
				Click(cSEFEditor, "buttonStop");

				// Copy and paste of the light through the Edit menu, with the event tree focused.
				DaltaVex.UI.SEFGroupTreeControl cTree = Field<DaltaVex.UI.SEFGroupTreeControl>(cSEFEditor, "sefGroupTreeControl");
				cTree.Selection = new object[] { cEffect.Events[0] };
				cTree.Focus();
				Click(cEditor, "menuEditCopy");
				Click(cEditor, "menuEditPaste");
				Assert.Equal(4, cEffect.Events.Count);
				Assert.IsType<SEFLight>(cEffect.Events[3]);
				Assert.NotSame(cEffect.Events[0], cEffect.Events[3]);
				cTree.Selection = new object[] { cEffect.Events[3] };
				Click(cEditor, "menuEditCut");
				Assert.Equal(3, cEffect.Events.Count);

				string sSEF = Path.Combine(sFolder, "glow.sef");
				Call(cEditor, "SaveViewerToFile", cSEFEditor, sSEF);
				Call(cEditor, "OpenFiles", (object)new[] { sSEF });
				SEFGroup cOpened = (SEFGroup)((INWN2Viewer)ActiveViewer(cEditor)).ViewedResource;
				Assert.NotSame(cEffect, cOpened);
				Assert.Equal(cEffect.Events.Cast<object>().Select(o => o.GetType()), cOpened.Events.Cast<object>().Select(o => o.GetType()));
				Assert.Equal(7.5f, ((SEFLight)cOpened.Events[0]).LightRange);
				Assert.True(((SEFSound)cOpened.Events[2]).SoundLoops);
				DaltaVex.Actions.ActionManager.Manager.AddContext(cOpened);
			});

			// Cancel at the close prompt keeps the tab and its undo history.
			Answer(() => Click(cEditor, "menuFileClose"), "Cancel");
			m_cToolset.Run(() =>
			{
				INWN2Viewer cKept = (INWN2Viewer)ActiveViewer(cEditor);
				Assert.NotNull(DaltaVex.Actions.ActionManager.Manager.GetContext(cKept.ViewedResource));
			});

			// A particle system, a beam and a trail, each saved as its own kind of file and opened.
			foreach (var cKind in new[] { Tuple.Create("menuFileNewParticleSystem", "spark.pfx", typeof(NetDisplayParticleSystem)), Tuple.Create("menuFileNewBeam", "ray.bfx", typeof(NetDisplayBeam)), Tuple.Create("menuFileNewTrail", "swish.tfx", typeof(NetDisplayTrail)) })
			{
				string sFile = Path.Combine(sFolder, cKind.Item2);
				INWN2Viewer cViewer = null;
				m_cToolset.Run(() =>
				{
					Click(cEditor, cKind.Item1);
					cViewer = (INWN2Viewer)ActiveViewer(cEditor);
					Assert.IsType(cKind.Item3, cViewer.ViewedResource);
					Call(cEditor, "SaveViewerToFile", cViewer, sFile);
					Assert.True(File.Exists(sFile));
				});
				// Closing asks whether to save; it was saved.
				Answer(() => Click(cEditor, "menuFileClose"), "No");
				m_cToolset.Run(() =>
				{
					Call(cEditor, "OpenFiles", (object)new[] { sFile });
					INWN2Viewer cOpened = (INWN2Viewer)ActiveViewer(cEditor);
					Assert.NotSame(cViewer, cOpened);
					Assert.IsType(cKind.Item3, cOpened.ViewedResource);
				});
			}
			m_cToolset.Run(() => cEditor.Hide());
			m_cToolset.CheckLater();
		}

		/// <summary>
		/// The plug-in's item in the toolset's Plugins menu, clicked; the window it opens.
		/// </summary>
		private Form Open(string sPlugin, bool bModal)
		{
			INWN2Plugin cPlugin = null;
			m_cToolset.Run(() =>
			{
				cPlugin = IxvaBexMainForm.PluginHost.Plugins.Find(sPlugin);
				Assert.NotNull(cPlugin);
				Assert.Contains(cPlugin.PluginMenuItem, IxvaBexMainForm.PluginHost.RootMenu.Items);
				Assert.Equal(cPlugin.MenuName, cPlugin.PluginMenuItem.Text);
			});
			Form[] aBefore = null;
			m_cToolset.Run(() => aBefore = Application.OpenForms.Cast<Form>().ToArray());
			m_cToolset.Later(() => cPlugin.PluginMenuItem.StripItem.PerformClick());
			return m_cToolset.WaitFor(f => !aBefore.Contains(f) && f.Visible && f.Modal == bModal, null, 600);
		}

		/// <summary>
		/// A click whose handler asks in a message box, and the box answered with the button.
		/// </summary>
		private void ClickAndAnswer(Form cForm, string sItem, string sButton)
		{
			Answer(() => Click(cForm, sItem), sButton);
		}

		private void Answer(Action cClick, string sButton)
		{
			// The rest of the click's handler has run once the click returns: the box's modal loop
			// runs the next steps, even after the box has closed, until it gives the answer back.
			bool bClicked = cClick == null;
			if (cClick != null)
			{
				m_cToolset.Later(() => { cClick(); bClicked = true; });
			}
			Form cBox = m_cToolset.WaitFor(f => f.GetType().Name == "MessageBoxForm", null, 600);
			m_cToolset.Run(() => cBox.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == sButton).PerformClick());
			m_cToolset.WaitFor(f => true, () => bClicked && !Application.OpenForms.Cast<Form>().Contains(cBox), 600);
			m_cToolset.CheckLater();
		}

		private static void AddModule(Form cEditor, string sModule)
		{
			Field<TextBox>(cEditor, "textBoxModName").Text = sModule;
			Field<Button>(cEditor, "buttonAddModName").PerformClick();
		}

		/// <summary>
		/// The viewer in the editor's active tab.
		/// </summary>
		private static Form ActiveViewer(Form cEditor)
		{
			return (Form)Call(cEditor, "GetActiveViewer");
		}

		/// <summary>
		/// An edit made as the property grid makes it.
		/// </summary>
		private static void SetProperty(object oTarget, string sName, object oValue)
		{
			TypeDescriptor.GetProperties(oTarget)[sName].SetValue(oTarget, oValue);
		}

		private static void Click(object oForm, string sItem)
		{
			Field<ToolbarItemBase>(oForm, sItem).StripItem.PerformClick();
		}

		private static T Field<T>(object oOwner, string sName)
		{
			return (T)oOwner.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(oOwner);
		}

		private static object Call(object oOwner, string sName, params object[] aArgs)
		{
			try
			{
				return oOwner.GetType().GetMethod(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(oOwner, aArgs);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}
	}
}
