/*
 * Opens resources in viewer tabs inside the form's tabbed area and manages the docked and floating
 * property grids. ShowResources takes a mixed collection of resource objects and file path
 * strings. For each object it reuses the tab that already shows it, found through
 * GetTabForResource, or else builds the matching viewer and adds a new tab to the first tab leaf.
 * A path is resolved to a module object, then an active campaign object, or failing both a freshly
 * loaded object. Version control hooks surround each load, and HandleResourceRemoved closes the
 * tab of a resource that its container removes.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using DaltaVex.Actions;
using DaltaVex.Utils;
using DaltaVex.UI;
using DaltaVex.IO;
using DaltaVex.IO.TwoDA;
using OEILocalization;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Factions;
using IxvaBex.NWN2.Views;
using IxvaBex.NWN2.NetDisplay;
using IxvaBex.NWN2.Data.Campaign;
using IxvaBex.NWN2.Data.Journal;
using Crownwood.DotNetMagic.Docking;
using Crownwood.DotNetMagic.Controls;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace IxvaBex
{
    /// <summary>
    /// Summary description for IxvaBexMainForm.
    /// </summary>
    public partial class IxvaBexMainForm : System.Windows.Forms.Form
	{
		internal void SetupModuleCampaignIDHandler(NWN2GameModule cModule)
		{
			// Pairs with ClearModuleCampaignIDHandler; each call adds another subscription, so
			// calling it twice without clearing makes HandleCampaignIDChanged run twice per
			// change.
			cModule.CampaignIDChanged += new EventHandler(HandleCampaignIDChanged);
		}

		public void ClearHandlersForGameResourceContainer(INWN2GameResourceContainer cContainer)
		{
			// Removing works with a new delegate instance because delegates compare equal by
			// target and method, so this detaches the handler that closes tabs when areas,
			// conversations or scripts leave the container.
			cContainer.Areas.Removed -= new OEIDictionaryWithEvents.ChangeHandler(HandleResourceRemoved);
			cContainer.Conversations.Removed -= new OEIDictionaryWithEvents.ChangeHandler(HandleResourceRemoved);
			cContainer.Scripts.Removed -= new OEIDictionaryWithEvents.ChangeHandler(HandleResourceRemoved);
			// Only modules also carry the campaign ID subscription, so only they need it cleared.
			if (cContainer is NWN2GameModule)
			{
				ClearModuleCampaignIDHandler(cContainer as NWN2GameModule);
			}
		}

		private void ClearModuleCampaignIDHandler(NWN2GameModule cModule)
		{
			cModule.CampaignIDChanged -= new EventHandler(HandleCampaignIDChanged);
		}


		public void ShowResource(object oResource)
		{
			// Wraps the single object in a one-element list so it takes the same path as a batch.
			ArrayList aResources = new ArrayList(1);
			aResources.Add(oResource);

			this.ShowResources(aResources);

			
		}

		public void ShowResources(ICollection cResources)
		{
			try
			{
				using (OEIWaitCursor cWaitCursor = new OEIWaitCursor())
				{
					// The module is marked dirty before any resource is looked at, even when
					// nothing ends up opening.
					this.Module.Dirty = true;
					ArrayList cExtraResources = null;
					foreach (object oResource in cResources)
					{
						// Only resources that this check accepts are processed, and only those
						// receive the matching OnResourceLoaded call at the end of the loop body.
						if (VersionControlManager.OnResourceLoading(oResource))
						{
							NWN2GameArea cArea = oResource as NWN2GameArea;
							NWN2GameConversation cConversation = oResource as NWN2GameConversation;
							NWN2GameScript cScript = oResource as NWN2GameScript;
							NWN2Journal cJournal = oResource as NWN2Journal;
							NWN2FactionData cFaction = oResource as NWN2FactionData;
							TwoDAFile c2DA = oResource as TwoDAFile;
							string sResource = oResource as string;

							//
							// Ensure there is a tab group leaf before we add in resources.
							//
							TabGroupLeaf cLeaf = this.tabbedViewers.FirstLeaf();
							// With no tab leaf there would be nowhere to add pages, so one is
							// created on the root sequence.
							if (null == cLeaf)
							{
								cLeaf = this.tabbedViewers.RootSequence.AddNewLeaf();
							}

							TabPage pageToShow = null;
							if (null != cArea)
							{
								pageToShow = this.GetTabForResource(cArea);
								if (null == pageToShow)
								{
                                    List<NWN2AreaViewer> cViewers = this.GetAllAreaViewers();
                                    // At most three area viewers may be open at once. A fourth
                                    // request shows an error, leaves pageToShow null, and so
                                    // selects nothing.
                                    if (cViewers.Count >= 3)
                                    {
                                        MessageBox.Show(String.Format(RMManager.GetString(this.GetType(), "ES_CantOpenMoreThanXAreas"), 3), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    else
                                    {
                                        NWN2AreaViewer cViewer = new NWN2AreaViewer(cArea);
                                        pageToShow = new TabPage(cArea.Name, cViewer);
                                        pageToShow.ImageList = this.imageList;
                                        pageToShow.ImageIndex = 0;

                                        cViewer.TabPage = pageToShow;
                                        // The index grows with the number of open area viewers:
                                        // with two already open, the new one gets 5 + 2 = 7.
                                        cViewer.ElectronPanel.WindowIndex = 5 + cViewers.Count;
                                        cLeaf.TabPages.Add(pageToShow);
								        // The layout is repositioned after every page is added so
								        // the new tab appears.
								        this.tabbedViewers.RootSequence.Reposition();
                                    }
								}
							}
							
							if (null != cConversation)
							{
								pageToShow = this.GetTabForResource(cConversation);
								if (null == pageToShow)
								{
									NWN2ConversationViewer cViewer = new NWN2ConversationViewer( cConversation );
									pageToShow = new TabPage( cConversation.Name, cViewer );
									pageToShow.ImageList = this.imageList;
									pageToShow.ImageIndex = 1;

									cViewer.TabPage = pageToShow;
									cLeaf.TabPages.Add(pageToShow);
									this.tabbedViewers.RootSequence.Reposition();
								}
							}
							if (null != cScript)
							{
								pageToShow = this.GetTabForResource(cScript);
								if (null == pageToShow)
								{
									NWN2ScriptViewer cViewer = new NWN2ScriptViewer(cScript);
									pageToShow = new TabPage( cScript.Name, cViewer );
									pageToShow.ImageList = this.imageList;
									pageToShow.ImageIndex = 2;

									cViewer.TabPage = pageToShow;
									cLeaf.TabPages.Add(pageToShow);
									this.tabbedViewers.RootSequence.Reposition();
								}
							}
							// Add journal editor tab into the top level tab control
							if (null != cJournal)
							{
								pageToShow = this.GetTabForResource(cJournal);
								if (null == pageToShow)
								{
									NWN2JournalViewer cViewer = new NWN2JournalViewer(cJournal);
									// The title depends on whether this journal is the module's
									// own journal, and the same page is stored both on the viewer
									// and in pageToShow.
									pageToShow = cViewer.TabPage = new TabPage((cJournal == this.Module.Journal)?RMManager.GetString(this.GetType(), "ES_IxvaBex_ShowResources_sNameToUse"):RMManager.GetString(this.GetType(), "ES_IxvaBex_ShowResources_MessageBox"), cViewer );
									cLeaf.TabPages.Add(pageToShow);
									this.tabbedViewers.RootSequence.Reposition();
								}
							}

							if (null != cFaction)
							{
								pageToShow = this.GetTabForResource(cFaction);
								if (null == pageToShow)
								{
									NWN2FactionViewer cViewer = new NWN2FactionViewer( cFaction );
									pageToShow = cViewer.TabPage = new TabPage(RMManager.GetString(this.GetType(), "ES_IxvaBex_ShowResources_cSelectedPage"), cViewer );
									cLeaf.TabPages.Add(pageToShow);
									this.tabbedViewers.RootSequence.Reposition();
								}
							}



							if (null != c2DA)
							{
								pageToShow = this.GetTabForResource(c2DA);
								if (null == pageToShow)
								{
									// Unlike the other viewers, this one is built empty and gets
									// its file through the File property after construction.
									NWN2TwoDAViewer cViewer = new NWN2TwoDAViewer();
									pageToShow = new TabPage( c2DA.Name, cViewer );

									cViewer.File = c2DA;
									cViewer.TabPage = pageToShow;
									cLeaf.TabPages.Add(pageToShow);
									this.tabbedViewers.RootSequence.Reposition();
								}
							}
							
							if (null != sResource)
							{
								// A string is treated as a file path whose name without extension
								// becomes the resource reference, so a path ending in foo.dlg
								// gives foo.
								OEIResRef resRef = new OEIResRef( Path.GetFileNameWithoutExtension( sResource ) );

								if (null == cExtraResources)
								{
									cExtraResources = new ArrayList();
								}
								// The leading dot is stripped before the type lookup, so ".dlg"
								// becomes "dlg"; a path with no extension makes Remove throw,
								// which the outer catch reports. The entry is only used when a
								// fresh object must be loaded.
								IResourceEntry pResource = ResourceManager.Instance.GetEntry( resRef, ObleLorTypes.GetResourceType( Path.GetExtension( sResource ).Remove( 0, 1 ) ) );
								
								string sExt = Path.GetExtension(sResource).ToUpper();
								// Upper-casing makes the extension match case-insensitive, so
								// ".dlg" and ".DLG" both reach the conversation case.
								switch (sExt)
								{
									case ".ARE":
										// Lookup order is module first, then active campaign, then
										// loading from disk. Objects already held are deferred to
										// cExtraResources, while a freshly loaded area is shown at
										// once through a nested ShowResource call.
										if ( Module.Areas.Contains( resRef.Value ) )
										{
											cExtraResources.Add( Module.Areas[ resRef.Value ] );
											break;
										}
										if (null != NWN2CampaignManager.Instance.ActiveCampaign && NWN2CampaignManager.Instance.ActiveCampaign.Areas.Contains( resRef.Value ) )
										{
											cExtraResources.Add( NWN2CampaignManager.Instance.ActiveCampaign.Areas[ resRef.Value ] );
											break;
										}

										NWN2GameArea cLoadedArea = new NWN2GameArea( resRef.Value, Path.GetDirectoryName( sResource ), pResource.Repository );
										cLoadedArea.Module = IxvaBexMainForm.App.Module;
										IxvaBexMainForm.App.ShowResource( cLoadedArea );
										break;
									case ".DLG":
										if ( Module.Conversations.Contains( resRef.Value ) )
										{
											cExtraResources.Add( Module.Conversations[ resRef.Value ] );
											break;
										}

										if( null != NWN2CampaignManager.Instance.ActiveCampaign && NWN2CampaignManager.Instance.ActiveCampaign.Conversations.Contains( resRef.Value ) )
										{
											cExtraResources.Add( NWN2CampaignManager.Instance.ActiveCampaign.Conversations[ resRef.Value ] );
											break;
										}

										NWN2GameConversation cLoadedConversation = new NWN2GameConversation( resRef.Value, Path.GetDirectoryName( sResource ), pResource.Repository );
										cLoadedConversation.Module = IxvaBexMainForm.App.Module;
										IxvaBexMainForm.App.ShowResource( cLoadedConversation );
										break;
									case ".NSS":
										if ( Module.Scripts.Contains( resRef.Value ) )
										{
											cExtraResources.Add( Module.Scripts[ resRef.Value ] );
											break;
										}
										if ( null != NWN2CampaignManager.Instance.ActiveCampaign && NWN2CampaignManager.Instance.ActiveCampaign.Scripts.Contains( resRef.Value ) )
										{
											cExtraResources.Add( NWN2CampaignManager.Instance.ActiveCampaign.Scripts[ resRef.Value ] );
										}
										else
										{
											NWN2GameScript cLoadedScript = new NWN2GameScript( resRef.Value, Path.GetDirectoryName( sResource ), pResource.Repository );
											cLoadedScript.Module = IxvaBexMainForm.App.Module;
											IxvaBexMainForm.App.ShowResource( cLoadedScript );
										}
										break;
									default:
										// Any other extension throws, and the catch below reports
										// it; resources later in the collection are then not
										// processed.
										throw new Exception("Not currently set up to show other resource types");
										
								}
							}
							
							// An existing page found in another leaf is not in cLeaf, so it is
							// left unselected; only pages in the first leaf are brought to the
							// front.
							if ( null != cLeaf && null != pageToShow && cLeaf.TabPages.Contains( pageToShow ) )
							{
								cLeaf.TabControl.SelectedTab = pageToShow;
							}
							VersionControlManager.OnResourceLoaded(oResource);
						}
					}
					if (null != cExtraResources)
					{
						// The deferred objects are resources, not strings, so this second pass
						// opens or selects their tabs and never defers again. Each object passes
						// the version control check once more.
						ShowResources( cExtraResources );
					}
				}


			}
			catch( System.Exception ex )
			{
                // The error text is the localized message followed by the full exception text,
                // including its stack trace.
                MessageBox.Show(RMManager.GetString(this.GetType(), "ES_IxvaBex_ShowResources_MessageBox2") + ex.ToString(), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public bool IsResourceShown(object oObject)
		{
			// True when any tab's viewer holds this very object, compared by reference.
			return GetViewerForResource(oObject)!=null;
		}
		public INWN2Viewer GetViewerForResource(object oObject)
		{
			// Leaves are walked from first to last and tabs in order, so the first matching viewer
			// wins.
			TabGroupLeaf cLeaf = this.tabbedViewers.FirstLeaf();

			while( null != cLeaf )
			{
				foreach (TabPage cPage in cLeaf.TabPages)
				{
					INWN2Viewer cViewer = cPage.Control as INWN2Viewer;
				
					if (null != cViewer && cViewer.ViewedResource == oObject)
					{
						return cViewer;
					}
				}
				cLeaf = this.tabbedViewers.NextLeaf(cLeaf);
			}
			return null;
		}

        /// <summary>
        /// Matches any viewer whose resource exports an entry with this full name, in any case, as
        /// resource names compare. The first hit across leaves is returned.
        /// </summary>
        public INWN2Viewer GetViewerForResource(string sName)
        {
			TabGroupLeaf cLeaf = this.tabbedViewers.FirstLeaf();

			while( null != cLeaf )
			{
				foreach (TabPage cPage in cLeaf.TabPages)
				{
					INWN2Viewer cViewer = cPage.Control as INWN2Viewer;
					
					if (null != cViewer)
					{
						// Viewers whose resource is not exportable can never match a name and are
						// skipped.
						INWN2Exportable export = cViewer.ViewedResource as INWN2Exportable;
						if (null != export)
						{
							foreach (IResourceEntry cEntry in export.GetResourcesToExport())
							{
								if ( string.Equals( cEntry.FullName, sName, StringComparison.OrdinalIgnoreCase ) )
								{
									return cViewer;
								}
							}
						}
					}
				}
				cLeaf = this.tabbedViewers.NextLeaf(cLeaf);
			}
			return null;
        }

        /// <summary>
        /// Same reference search as GetViewerForResource but yields the tab page, which
        /// ShowResources uses to avoid duplicate tabs and HandleResourceRemoved uses to find the
        /// tab to close.
        /// </summary>
        private TabPage GetTabForResource(object oObject)
		{
			TabGroupLeaf cLeaf = this.tabbedViewers.FirstLeaf();

			while( null != cLeaf )
			{
				foreach (TabPage cPage in cLeaf.TabPages)
				{
					INWN2Viewer cViewer = cPage.Control as INWN2Viewer;
					
					if (null != cViewer && cViewer.ViewedResource == oObject)
					{
						return cPage;
					}
				}
				cLeaf = this.tabbedViewers.NextLeaf(cLeaf);
			}
			return null;
		}

		public INWN2Viewer GetActiveViewer()
		{
			// Null when no page is active or the active page's control is not a viewer.
			if (null != this.tabbedViewers.ActiveTabPage)
			{
				return this.tabbedViewers.ActiveTabPage.Control as INWN2Viewer;
			}
			return null;
		}

		public List<NWN2AreaViewer> GetAllAreaViewers()
		{
			// Order follows leaf and tab order; ShowResources uses the count to enforce the
			// three-viewer limit.
			List<INWN2Viewer> cViewers = GetAllViewers();

			List<NWN2AreaViewer> cAreaViewers = new List<NWN2AreaViewer>();
			for (int i = 0; i < cViewers.Count; ++i)
			{
				if(cViewers[i] is NWN2AreaViewer)
				{
					cAreaViewers.Add(cViewers[i] as NWN2AreaViewer);
				}
			}
			return cAreaViewers;
		}

		public List<INWN2Viewer> GetAllViewers()
		{
			TabGroupLeaf cLeaf = this.tabbedViewers.FirstLeaf();
			List<INWN2Viewer> cViewers = new List<INWN2Viewer>();

			while( null != cLeaf )
			{
				foreach (TabPage cPage in cLeaf.TabPages)
				{
					INWN2Viewer cViewer = cPage.Control as INWN2Viewer;
					
					if (null != cViewer)
					{
						cViewers.Add(cViewer);
					}
				}
				cLeaf = this.tabbedViewers.NextLeaf(cLeaf);
			}
			return cViewers;
		}

		public void WaitForPanelsToSave()
		{
			// Delegates to the main property grid, which prompts to save its tabs.
			this.m_cPropertyGrid.PromptToSaveTabs();
		}

		public void CreateNewPropertyPanel( object[] oObjects, object oUndoAssociatedObject, bool bFloating, string sName )
		{
			// The non-floating path reuses the one shared properties view and replaces its
			// selection, while the floating path builds a new grid on every call.
			if (!bFloating)
			{
				NWN2PropertyGrid cPropertyGrid = m_cPropertiesView.Control as NWN2PropertyGrid;
				cPropertyGrid.SelectedObjects = oObjects;
				cPropertyGrid.UndoObject = oUndoAssociatedObject;

				m_cPropertiesView.FullTitle = sName;

				if( !m_cPropertiesView.Visible )
				{
					this.m_cDockingManager.ShowContent( this.m_cPropertiesView );
				}
			}
			else
			{
				NWN2PropertyGrid cPropertyGrid = new NWN2PropertyGrid();
				cPropertyGrid.SelectedObjects = oObjects;
				cPropertyGrid.UndoObject = oUndoAssociatedObject;
				// Only floating grids get their change handlers attached here, and both the
				// default handler and the resize handler are subscribed.
				cPropertyGrid.ValueChanged += new NWN2PropertyGrid.NWN2PropertyValueChangedHandler(this.DefaultPropertyGrid_ValueChanged);
				cPropertyGrid.ValueChanged += new NWN2PropertyGrid.NWN2PropertyValueChangedHandler(this.HandlePropertyGridValueChanged);
				Content content = this.m_cDockingManager.Contents.Add(cPropertyGrid, sName);				
				content.FloatingSize = new Size(250, 600);				
				// A hidden floating grid is closed rather than kept, and it is registered to be
				// forgotten by the docking manager once disposed.
				content.CloseOnHide = true;
                IxvaBex.NWN2.UI.DockedControls.ForgetWhenDisposed(m_cDockingManager, cPropertyGrid);
				m_cDockingManager.AddContentWithState(content, State.Floating);				
			}			
		}

		private void HandlePropertyGridValueChanged(object sender, NWN2PropertyValueChangedEventArgs args)
		{
			// Any property change, on any object, marks the module dirty.
			Module.Dirty = true;

			foreach (object obj in args.ChangedObjects)
			{
				NWN2GameArea cArea = obj as NWN2GameArea;
				if (null != cArea)
				{
					// Resizing happens only for these three properties and only when the area has
					// an open viewer; otherwise the new size is not applied to the display.
					if (args.PropertyName == "Size" || args.PropertyName == "Width" || args.PropertyName == "Height")
					{
						using (new OEIWaitCursor())
						{
							NWN2AreaViewer viewer = App.GetViewerForResource( (object)cArea ) as NWN2AreaViewer;
							if (null != viewer)
							{
								// Tiles are resized only for areas without terrain, and the whole
								// action history is cleared afterwards.
								NWN2NetDisplayManager.Instance.AreaResize(viewer.Area.Name, viewer.AreaNetDisplayWindow.Scene, true /*automatically bUpdateGrass*/, !viewer.Area.HasTerrain, false, cArea.Size.Width, cArea.Size.Height, 0, 0, 0, 0);
                                if (!cArea.HasTerrain)
                                {
                                    cArea.Tiles.Resize(cArea.Size.Width, cArea.Size.Height);
                                }
                                ActionManager.Manager.Clear();                            
                            }
                        }
					}
				}
				// For a change to Classes the grid's current selection is reassigned to itself,
				// once for each changed object.
				if (args.PropertyName == "Classes")
				{
					(sender as NWN2PropertyGrid).SelectedObjects = (sender as NWN2PropertyGrid).SelectedObjects;
				}
			}
		}

		public void CreateNewGraphPanel( object[] oObjects )
		{
		}

		private void HandleResourceRemoved(OEIDictionaryWithEvents cDictionary, object oKey, object oValue)
		{
            // Version control is told of every removal, even when the resource has no open tab.
            VersionControlManager.OnResourceRemoved(oValue);

			TabPage cPageToClose = this.GetTabForResource(oValue);

			if (null == cPageToClose)
			{
				return;
			}

			// The page is removed from the first leaf that holds it and then disposed, which also
			// discards its viewer control.
			TabGroupLeaf cLeaf = this.tabbedViewers.FirstLeaf();
			
			while (null != cLeaf)
			{
				if (cLeaf.TabPages.Contains(cPageToClose))
				{
					cLeaf.TabPages.Remove(cPageToClose);
					break;
				}
				cLeaf = this.tabbedViewers.NextLeaf(cLeaf);
			}

			cPageToClose.Dispose();
		}

		public void RefreshAllPropertyGrids()
		{
			// Refreshes every property grid in the docking contents, the shared properties view
			// included.
			foreach (Content content in this.m_cDockingManager.Contents)
			{
				NWN2PropertyGrid cPropertyGrid = content.Control as NWN2PropertyGrid;
				if (cPropertyGrid != null)
				{
					cPropertyGrid.RefreshGrid();
				}
			}
		}

		private void CloseAllExtraPropertyGrids()
		{
			// Contents are collected first and removed afterwards so the collection is not changed
			// while it is being enumerated.
			ArrayList cContentToClose = new ArrayList();
			foreach (Content content in this.m_cDockingManager.Contents)
			{
				if (!content.Equals(this.m_cPropertiesView))
				{
					if (content.Control is NWN2PropertyGrid)
					{
						cContentToClose.Add(content);
					}
				}
			}

			foreach (Content content in cContentToClose)
			{
				// Removing the content closes each extra grid while the shared properties view
				// stays open.
				this.m_cDockingManager.Contents.Remove(content);
			}
		}

		public int GetNumberOfOpenPropertyGrids()
		{
			// Counts only extra grids; the shared properties view is never included.
			int iNumberOpen = 0;
			foreach (Content content in this.m_cDockingManager.Contents)
			{
				if (!content.Equals(this.m_cPropertiesView))
				{
					if (content.Control is NWN2PropertyGrid)
					{
						iNumberOpen++;
					}
				}
			}
			return iNumberOpen;
		}

        private Control GetFocusedWindow()
        {
            // Before the docking manager exists there is no window to check.
            if (null == m_cDockingManager)
            {
                return null;
            }
            
            // Undocked contents are checked first, so a focused floating grid is returned ahead of
            // the form. If none has focus, the form is returned whenever focus is anywhere inside
            // it.
            foreach (Content cContent in this.m_cDockingManager.Contents)
            {
                if (cContent.Control != null && !cContent.IsDocked && cContent.Control.ContainsFocus)
                {
                    return cContent.Control;
                }
            }
            if (this.ContainsFocus)
            {
                return this;
            }
            
            return null;            
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose, not during
			// finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
