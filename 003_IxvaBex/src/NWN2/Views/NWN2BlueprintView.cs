/*
 * Shows blueprints in one palette tree view per object type, each in a panel that a toolbar button
 * brings forward while hiding the rest. Palettes are filled from three blueprint sets: the global
 * manager, the current module and the active campaign. Three flags mark which sets are listed, and
 * ResetContents takes out and adds back each set whose flag is clear, passing it through the
 * location filter. Handlers on each collection of a set keep palettes in step with inserts,
 * removals and clears, using Invoke for inserts and removals. Palettes join the shared list only
 * in the load handler, so listing waits for it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;

using TD.SandBar;

using DaltaVex.IO;
using DaltaVex.UI;
using OEILocalization;

using IxvaBex.NWN2.IO;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.TypedCollections;
using System.Numerics;
using DaltaVex.Utils;
using GlacialComponents.Controls.GlacialTreeList;
using IxvaBex.NWN2.Groups;
using IxvaBex.NWN2.Data.Campaign;
using IxvaBex.NWN2.Wizards;
using DaltaVex.Actions;
using DaltaVex.NetDisplay;
using IxvaBex.NWN2.NetDisplay;

namespace IxvaBex.NWN2.Views
{
	/// <summary>
	/// Summary description for NWN2BlueprintView.
	/// </summary>
	public class NWN2BlueprintView : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The module whose blueprint set is listed and whose collections carry this view's
		/// handlers. Change it only through the Module property, so the old module's entries and
		/// handlers are removed first.
		/// </summary>
		NWN2GameModule m_cModule     = null;

		#region Palette Controls
		/// <summary>
		/// Each palette lists one object type. The load handler stores that NWN2ObjectType in the
		/// palette's Tag, and every add, remove and insert path casts Tag back to pick the matching
		/// blueprint collection. A palette used before that handler runs has no type.
		/// </summary>
		private NWN2PaletteTreeView paletteItems;
		private NWN2PaletteTreeView paletteCreatures;
		private NWN2PaletteTreeView paletteDoors; 
		private NWN2PaletteTreeView paletteStores; 
		private NWN2PaletteTreeView palettePlaceables; 
		private NWN2PaletteTreeView paletteTriggers;
		private NWN2PaletteTreeView paletteEncounters;
		private NWN2PaletteTreeView paletteSounds;
		private NWN2PaletteTreeView paletteWaypoints;
		private NWN2PaletteTreeView paletteStaticCameras;
		private NWN2PaletteTreeView palettePlacedEffects;
		private NWN2PaletteTreeView paletteEnvironmentObjects;
		#endregion

		#region Panel Controls
		/// <summary>
		/// Each panel holds one palette. The load handler stores a panel in the Tag of its toolbar
		/// button, and buttonPalette_Activate shows that panel and hides every other one, so at
		/// most one palette is visible at a time.
		/// </summary>
		private System.Windows.Forms.Panel panelItems;
		private System.Windows.Forms.Panel panelCreatures;
		private System.Windows.Forms.Panel panelDoors;
		private System.Windows.Forms.Panel panelStores;
		private System.Windows.Forms.Panel panelPlaceables;
		private System.Windows.Forms.Panel panelTriggers;
		private System.Windows.Forms.Panel panelEncounters;
		private System.Windows.Forms.Panel panelSounds;
		private System.Windows.Forms.Panel panelWaypoints;
		private System.Windows.Forms.Panel panelStaticCameras;
		private System.Windows.Forms.Panel panelPlacedEffects;
		private System.Windows.Forms.Panel panelEnvironmentObjects;
		#endregion

		#region Toolbar Controls
		/// <summary>
		/// Holds the object type buttons; whichever one is checked is what ActivePalette reads to
		/// find the current palette.
		/// </summary>
		private TD.SandBar.ToolBar toolBar1;
		private ButtonItem buttonItems;
		private ButtonItem buttonCreatures;
		private ButtonItem buttonDoors;
		private ButtonItem buttonStores;
		private ButtonItem buttonPlaceables;
		private ButtonItem buttonTriggers;
		private ButtonItem buttonEncounters;
		private ButtonItem buttonSounds;
		private ButtonItem buttonWaypoints;
		private ButtonItem buttonStaticCameras;
		#endregion

		/// <summary>
		/// Location filter applied by ShouldShowBlueprintType. It is never assigned before the
		/// filter buttons are used, so it starts as All (value 0), matching the All filter button
		/// being checked at start.
		/// </summary>
		NWN2BlueprintFilterType m_eBlueprintFilter;
		private ButtonItem buttonShowAllTemplates;
		private ButtonItem buttonShowGlobalTemplates;
		private ButtonItem buttonShowModuleTemplates;

		/// <summary>
		/// Filter choices for the palettes. ShouldShowBlueprintType compares the filter with the
		/// literal 0 to mean All, so All has to keep the value 0.
		/// </summary>
		public enum NWN2BlueprintFilterType
		{
			All = 0,
			Global,
			Module,
			Campaign,
		}

		/// <summary>
		/// Raised by LoadSelectedItems with the newly selected objects and the previous selection,
		/// each time a palette reports a selection.
		/// </summary>
		public event EventHandler<BlueprintSelectionChangedEventArgs> SelectionChanged;

		/// <summary>
		/// All palettes, added once by the load handler. ResetContents, the add and remove helpers,
		/// the insert and remove handlers and ResortBlueprints all loop over this list, so until
		/// the load handler runs they touch no palette.
		/// </summary>
		System.Collections.ArrayList m_cListViews = new System.Collections.ArrayList();

		/// <summary>
		/// Tree and light palettes join the same button, panel and palette arrays as the other
		/// types, at indices 10 and 11.
		/// </summary>
		private ButtonItem buttonTrees;
		private NWN2PaletteTreeView paletteTrees;
		private System.Windows.Forms.Panel panelTrees;
		private ButtonItem buttonLights;
		private System.Windows.Forms.Panel panelLights;
		private NWN2PaletteTreeView paletteLights;

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Gets/Sets the current module we are working with.
		/// </summary>
		/// <history>
		///		Version:	1.0.1 -- 02/12/07 -- Copied from Preview
		///		Version:	1.0.0 -- 02/06/07 -- Initial Version	
		/// </history>
		//*-----------------------------------------------------------------------------
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NWN2GameModule Module
		{
			get
			{
				return m_cModule;
			}

			// Skipped in design mode. The old module's handlers and palette entries are removed
			// while m_cModule still points at it, so the removal sees the old module's collections
			// and not the new one's.
			set
			{
				if (CommonUtils.DesignMode == false)
				{
					// RemoveHandlers returns at once on a null set, so the first assignment, made
					// while no module is held, passes through without error.
					RemoveHandlers(m_cModule);
					if (m_cModule != null)
					{
						RemoveBlueprintsForSet(m_cModule);
					}

					// A null value is allowed: AddHandlers returns on null, and the reload that
					// follows lists no module blueprints.
					m_cModule = value;
					AddHandlers(m_cModule);
					// Only the module flag is cleared, so the ResetContents below reloads the
					// module set and leaves global and campaign entries as they are. It fills the
					// palettes on their own thread: a module is opened on a worker thread.
					m_bLoadedModuleBlueprints = false;

					// Invoke blocks until ResetContents has finished, so the new module's
					// blueprints are listed by the time the setter returns.
					Invoke(new MethodInvoker(ResetContents));
				}
			}
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// The currently active palette.
		/// </summary>
		/// <history>
		///		Version:	1.0.1 -- 02/12/07 -- Copied from Preview.
		///		Version:	1.0.0 -- 02/06/07 -- Initial Version		
		/// </history>
		//*-----------------------------------------------------------------------------
		[Browsable(false)]
		public NWN2PaletteTreeView ActivePalette
		{
			// Returns the palette whose toolbar button is checked. It returns null in design mode,
			// or when no button is checked, as is the case before the load handler checks the
			// creatures button.
			get
			{
				if (CommonUtils.DesignMode)
				{
					return null;
				}

				// The button and palette arrays are parallel: index i of one must name the same
				// object type as index i of the other. Add or reorder entries in both together.
				ButtonItem[] hoButtons = new ButtonItem[] { buttonItems,  
																									   buttonCreatures,
																									   buttonDoors,
																									   buttonStores,
																									   buttonPlaceables,
																									   buttonTriggers,
																									   buttonEncounters,
																									   buttonSounds,
																									   buttonWaypoints,
																									   buttonStaticCameras,
																									   buttonTrees,
																									   buttonLights,
								                                                    buttonPlacedEffects,
																									   buttonEnvironmentObjects,
																									   buttonPrefabs};


				NWN2PaletteTreeView[] hoLists = new NWN2PaletteTreeView[] { paletteItems,   
																									   paletteCreatures,
																									   paletteDoors,
																									   paletteStores,
																									   palettePlaceables,
																									   paletteTriggers,
																									   paletteEncounters,
																									   paletteSounds,
																									   paletteWaypoints,                
																									   paletteStaticCameras,
																									   paletteTrees,
																									   paletteLights,
																									   palettePlacedEffects,
																									   paletteEnvironmentObjects,
																									   palettePrefabs};
				// The first checked button wins. buttonPalette_Activate keeps only one checked, so
				// there is at most one match.
				for (int iLoop = 0; iLoop < hoButtons.Length; ++iLoop)
				{
					if (hoButtons[iLoop].Checked)
					{
						return hoLists[iLoop];
					}
				}

				return null;
			}
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Are we running in multi-select mode?
		/// </summary>
		/// <history>
		///		Version:	1.0.1 -- 02/12/07 -- Copied from Preview.
		///		Version:	1.0.0 -- 02/06/07 -- Initial Version		
		/// </history>
		//*-----------------------------------------------------------------------------
		[Browsable(false)]
		public bool MultiSelect
		{
			// Reads only the creatures palette as the current setting, because the setter below
			// writes the same value to every palette.
			get
			{
				return (paletteCreatures != null) && paletteCreatures.MultiSelect;
			}
			set
			{
				NWN2PaletteTreeView[] hoLists = new NWN2PaletteTreeView[] { paletteItems,  
																									   paletteCreatures,
																									   paletteDoors,
																									   paletteStores,
																									   palettePlaceables,
																									   paletteTriggers,
																									   paletteEncounters,
																									   paletteSounds,
																									   paletteWaypoints,
																									   paletteStaticCameras,
																									   paletteTrees,
																									   paletteLights,
																									   palettePlacedEffects,
																									   paletteEnvironmentObjects,
																									   palettePrefabs};
				// Null palettes are skipped, so the setter does nothing for a palette that has not
				// been built yet.
				for (int iLoop = 0; iLoop < hoLists.Length; ++iLoop)
				{
					if (hoLists[iLoop] != null)
					{
						hoLists[iLoop].MultiSelect = value;
					}
				}
			}
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Selection of the currently visible blueprint type.
		/// </summary>
		/// <history>
		///		Version:	2008-07-15 -- Copied from Preview.
		/// </history>
		//*-----------------------------------------------------------------------------
		public object[] Selection
		{
			// Built from the visible palette only. GetFocusedListSelectedBlueprints keeps nodes
			// whose Tag is a blueprint, so the array is empty when nothing suitable is selected.
			get
			{
				return GetFocusedListSelectedBlueprints().ToArray();
			}
			set
			{
				NWN2PaletteTreeView[] hoLists = new NWN2PaletteTreeView[] { paletteItems,  
																									   paletteCreatures,
																									   paletteDoors,
																									   paletteStores,
																									   palettePlaceables,
																									   paletteTriggers,
																									   paletteEncounters,
																									   paletteSounds,
																									   paletteWaypoints,
																									   paletteStaticCameras,
																									   paletteTrees,
																									   paletteLights,
																									   palettePlacedEffects,
																									   paletteEnvironmentObjects,
																									   palettePrefabs 
																									 };
				// The same array is handed to every palette, visible or hidden, and null palettes
				// are skipped.
				for (int iLoop = 0; iLoop < hoLists.Length; ++iLoop)
				{
					if (hoLists[iLoop] != null)
					{
						hoLists[iLoop].Selection = value;
					}
				}
			}
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Constructor
		/// </summary>
		/// <history>
		///		Version:	1.0.0 -- 02/12/07 -- Copied from Preview
		///		Version:	1.0.0 -- 02/06/07 -- Initial Version	
		/// </history>
		//*-----------------------------------------------------------------------------
		public NWN2BlueprintView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Setup for combining into a single handler.
			paletteCreatures.ItemSelected         += new EventHandler(palette_ItemSelected);
			// All fifteen palettes, prefabs included, report selections to palette_ItemSelected,
			// which forwards the sender's selected nodes to LoadSelectedItems.
			paletteDoors.ItemSelected             += new EventHandler(palette_ItemSelected);
			paletteEncounters.ItemSelected        += new EventHandler(palette_ItemSelected);
			paletteEnvironmentObjects.ItemSelected += new EventHandler(palette_ItemSelected);
			paletteItems.ItemSelected             += new EventHandler(palette_ItemSelected);
			paletteLights.ItemSelected            += new EventHandler(palette_ItemSelected);
			palettePlaceables.ItemSelected        += new EventHandler(palette_ItemSelected);
			palettePlacedEffects.ItemSelected        += new EventHandler(palette_ItemSelected);
			palettePrefabs.ItemSelected          += new EventHandler(palette_ItemSelected);
			paletteSounds.ItemSelected            += new EventHandler(palette_ItemSelected);
			paletteStaticCameras.ItemSelected     += new EventHandler(palette_ItemSelected);
			paletteStores.ItemSelected            += new EventHandler(palette_ItemSelected);
			paletteTrees.ItemSelected 			  += new EventHandler(palette_ItemSelected);
			paletteTriggers.ItemSelected          += new EventHandler(palette_ItemSelected);
			paletteWaypoints.ItemSelected         += new EventHandler(palette_ItemSelected);
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <history>
		///		Version:	2008-08-08
		/// </history>
		//*-----------------------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			// Only handlers on the global blueprint manager are detached here. Module and campaign
			// handlers come off through the public RemoveHandlers, the Module setter or the
			// campaign change handler.
			if( disposing )
			{
				if (CommonUtils.DesignMode == false)
				{
					RemoveHandlers(NWN2GlobalBlueprintManager.Instance);
				}

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		//==============================================================================
		/// <summary>
		/// Finish setting up the form. We can't do this on the constructor because the
		/// wizard doesn't call it. The form is mostly just a container for new panels.
		/// </summary>
		/// <history>
		///		Version:	2008-07-15 -- Copied from Preview.
		///		Version:	2006/05/17 -- initial version
		/// </history>
		//==============================================================================
		private void NWN2BlueprintView_Load(object sender, System.EventArgs e)
		{
			// In design mode nothing is wired, so palettes keep no Tag and no contents.
			if (CommonUtils.DesignMode == false)
			{
				// Hook up the buttons to use the panels they are associated with, as well as
				// track which panels we manage for other purposes.
				ButtonItem[] hoButtons = new ButtonItem[] { buttonItems,  
																						   buttonCreatures,
																						   buttonDoors,
																						   buttonStores,
																						   buttonPlaceables,
																						   buttonTriggers,
																						   buttonEncounters,
																						   buttonSounds,
																						   buttonWaypoints,
																						   buttonStaticCameras,
																						   buttonTrees,
																						   buttonLights,
																						   buttonPlacedEffects,
																						   buttonEnvironmentObjects,
																						   buttonPrefabs };

				Panel[] hoPanels = new Panel[] { panelItems,
																				panelCreatures,
																				panelDoors,
																				panelStores,
																				panelPlaceables,
																				panelTriggers,
																				panelEncounters,
																				panelSounds,
																				panelWaypoints,
																				panelStaticCameras,
																				panelTrees,
																				panelLights,
								                                                panelPlacedEffects,
																				panelEnvironmentObjects,
																				panelPrefabs};
				// Each button's Tag becomes the panel at the same index; buttonPalette_Activate
				// uses this to know what to show and hide. Both arrays must keep the same order.
				for (int iPanel = 0; iPanel < hoButtons.Length; ++iPanel)
				{
					hoButtons[iPanel].Tag = hoPanels[iPanel];
				}

				// Setup the palette they are associated with.
				NWN2PaletteTreeView[] hoLists = new NWN2PaletteTreeView[] { paletteItems,  
																						   paletteCreatures,
																						   paletteDoors,
																						   paletteStores,
																						   palettePlaceables,
																						   paletteTriggers,
																						   paletteEncounters,
																						   paletteSounds,
																						   paletteWaypoints,
																						   paletteStaticCameras,
																						   paletteTrees,
																						   paletteLights,
								                                                            palettePlacedEffects,
																						   paletteEnvironmentObjects,
								                                                            palettePrefabs};
				// These Tags drive every lookup from palette to blueprint collection
				// (GetBlueprintCollectionForType). They also drive the reverse lookup from
				// collection to palette, where the insert and remove handlers compare ObjectType
				// with them.
				paletteItems.Tag = NWN2ObjectType.Item;
				paletteCreatures.Tag = NWN2ObjectType.Creature;
				paletteDoors.Tag = NWN2ObjectType.Door;
				paletteStores.Tag = NWN2ObjectType.Store;
				palettePlaceables.Tag = NWN2ObjectType.Placeable;
				paletteTriggers.Tag = NWN2ObjectType.Trigger;
				paletteEncounters.Tag = NWN2ObjectType.Encounter;
				paletteSounds.Tag = NWN2ObjectType.Sound;
				paletteWaypoints.Tag = NWN2ObjectType.Waypoint;
				paletteStaticCameras.Tag = NWN2ObjectType.StaticCamera;
				paletteTrees.Tag = NWN2ObjectType.Tree;
				paletteLights.Tag = NWN2ObjectType.Light;
								palettePlacedEffects.Tag = NWN2ObjectType.PlacedEffect;
				paletteEnvironmentObjects.Tag = NWN2ObjectType.Environment;
				palettePrefabs.Tag = NWN2ObjectType.Prefab;


				// Track the tree views themselves.
				foreach (NWN2PaletteTreeView hoList in hoLists)
				{
					// The palettes are added in array order, so loops over m_cListViews visit them
					// in the same order as the buttons.
					m_cListViews.Add(hoList);
				}

				// Global handlers are attached here. Module handlers are attached by the Module
				// setter, and campaign handlers by AddCampaignHandlers and the campaign change
				// handler.
				AddHandlers(NWN2GlobalBlueprintManager.Instance);

				// The module may have been set before the palettes were listed above (the view is
				// loaded when first shown): every set is listed now.
				m_bLoadedGlobalBlueprints = m_bLoadedModuleBlueprints = m_bLoadedCampaignBlueprints = false;
				ResetContents();

				// Activate the creatures panel by default.
				buttonCreatures.Checked = true;
				// Without a checked button ActivePalette would return null, and
				// buttonPalette_Activate has not run yet, so the creatures button and panel are
				// set directly.
				panelCreatures.Show();
			}
		}

		//==============================================================================
		/// <summary>
		/// Sets up the handlers that track the active campaign.
		/// </summary>
		/// <history>
		///		Version:	2008-07-15 -- Copied from Preview.
		///		Version:	2006/05/17 -- initial version
		/// </history>
		//==============================================================================
		public void AddCampaignHandlers()
		{
			// Each call adds another subscription, to the campaign change event and to the
			// campaign's collections, so a second call would make every event run its handler
			// twice.
			NWN2CampaignManager.Instance.ActiveCampaignChanged += new ActiveCampaignChangedHandler(HandleActiveCampaignChanged);
			if (NWN2CampaignManager.Instance.ActiveCampaign != null)
			{
				// Only handlers are attached here. The campaign's blueprints are listed by the
				// next ResetContents that finds the campaign flag clear, as the load handler's
				// call does.
				AddHandlers(NWN2CampaignManager.Instance.ActiveCampaign);
			}
 		}

		//==============================================================================
		/// <summary>
		/// Regenerate the blueprint lists.
		/// </summary>
		/// <history>
		///		Version:	2008-07-15 -- Copied from Preview.
		///		Version:	2006/05/17 -- initial version
		/// </history>
		//==============================================================================
		public void ResetContents()
		{
			// Works in two passes. First, every set whose flag is clear has its entries taken out
			// of the palettes; then each such set is added again through AddBlueprintsForSet,
			// which applies the filter. Example: after the Module filter button all three flags
			// are clear. Every entry goes; the global and campaign sets are skipped by the filter
			// but still marked loaded; only module blueprints come back.
			using (new OEIWaitCursor())
			{
				// Get the templates for each type object.
				NWN2GlobalBlueprintManager hoGlobalTemplates = NWN2GlobalBlueprintManager.Instance;

				// RemoveBlueprintsForSet walks every palette itself, so this outer loop runs it
				// once per palette, each time inside that palette's BeginUpdate and EndUpdate.
				foreach (NWN2PaletteTreeView hoList in m_cListViews)
				{
					try
					{
						hoList.BeginUpdate();

						if (m_bLoadedGlobalBlueprints == false)
						{
							RemoveBlueprintsForSet(hoGlobalTemplates);
						}

						if (m_bLoadedModuleBlueprints == false)
						{
							RemoveBlueprintsForSet(this.Module);
						}

						if (m_bLoadedCampaignBlueprints == false)
						{
							RemoveBlueprintsForSet(NWN2CampaignManager.Instance.ActiveCampaign);
						}
					}
					finally
					{
						hoList.EndUpdate();
					}
				}


				// A flag is set to true even when its set is null or hidden by the filter. A later
				// call with the flag still set neither removes nor adds that set; only clearing
				// the flag makes it reload.
				if (m_bLoadedGlobalBlueprints == false)
				{
					AddBlueprintsForSet(hoGlobalTemplates);
					m_bLoadedGlobalBlueprints = true;
				}

				if (m_bLoadedModuleBlueprints == false)
				{
					AddBlueprintsForSet(this.Module);
					m_bLoadedModuleBlueprints = true;
				}

				if (m_bLoadedCampaignBlueprints == false)
				{
					AddBlueprintsForSet(NWN2CampaignManager.Instance.ActiveCampaign);
					m_bLoadedCampaignBlueprints = true;
				}

				// Resorting after all three sets are added lets each palette order its merged
				// entries in one pass.
				ResortBlueprints();
			}
		}

		//==============================================================================
		/// <summary>
		/// Regenerate the prefab blueprint list.
		/// </summary>
		/// <history>
		///		Version:	2008-07-15 -- Copied from Preview.
		///		Version:	2006/05/17 -- initial version
		///	</history>
		//==============================================================================
		public void ResetPrefabContents()
		{
			// Same two-pass reload as ResetContents, but for the prefab palette only. It sets the
			// shared flags too, so a ResetContents that follows treats those sets as already
			// listed in every palette and leaves the other palettes unchanged.
			using (new OEIWaitCursor())
			{
				// Get the templates for each type object.
				NWN2PaletteTreeView hoList = palettePrefabs; 
				NWN2GlobalBlueprintManager hoGlobalTemplates = NWN2GlobalBlueprintManager.Instance;
				try
				{
					hoList.BeginUpdate();

					if (m_bLoadedGlobalBlueprints == false)
					{
						RemoveBlueprintsForSpecificCollection(hoGlobalTemplates, hoList);
					}

					if (m_bLoadedModuleBlueprints == false)
					{
						RemoveBlueprintsForSpecificCollection(this.Module, hoList);
					}

					if (m_bLoadedCampaignBlueprints == false)
					{
						RemoveBlueprintsForSpecificCollection(NWN2CampaignManager.Instance.ActiveCampaign, hoList);
					}
				}
				finally
				{
					hoList.EndUpdate();
				}

				if (m_bLoadedGlobalBlueprints == false)
				{
					AddBlueprintsForSpecificCollection(hoGlobalTemplates, hoList);
					m_bLoadedGlobalBlueprints = true;
				}

				if (m_bLoadedModuleBlueprints == false)
				{
					AddBlueprintsForSpecificCollection(this.Module, hoList);
					m_bLoadedModuleBlueprints = true;
				}

				if (m_bLoadedCampaignBlueprints == false)
				{
					AddBlueprintsForSpecificCollection(NWN2CampaignManager.Instance.ActiveCampaign, hoList);
					m_bLoadedCampaignBlueprints = true;
				}

				// Only the prefab palette is resorted, since no other palette changed.
				hoList.Resort();
			}
		}

		//==============================================================================
		/// <summary>
		/// Determine if the blueprint type should be displayed given the current filter.
		/// </summary>
		/// <history>
		///		Version:	2008-07-15 -- Copied from Preview.
		/// </history>
		//==============================================================================
		private bool ShouldShowBlueprintType(NWN2BlueprintLocationType eType)
		{
			// Example: with the filter on Global, a Module set reaches its case, fails both tests,
			// breaks and returns false. With the filter on All, every known location returns true.
			// A location outside the three cases throws instead of being hidden.
			switch(eType)
			{
				case NWN2BlueprintLocationType.Campaign:
				{
					if ((m_eBlueprintFilter == 0) ||
						(m_eBlueprintFilter == NWN2BlueprintFilterType.Campaign))
					{
						return true;
					}
					break;
				}
				case NWN2BlueprintLocationType.Global:
				{
					if ((m_eBlueprintFilter == 0) ||
						(m_eBlueprintFilter == NWN2BlueprintFilterType.Global))
					{
						return true;
					}
					break;
				}
				case NWN2BlueprintLocationType.Module:
				{
					if ((m_eBlueprintFilter == 0) ||
						(m_eBlueprintFilter == NWN2BlueprintFilterType.Module))
					{
						return true;
					}
					break;
				}
				default:
				{
					throw new Exception("Unknown blueprint location type");
				}
			}

			return false;
		}

		//==============================================================================
		/// <summary>
		/// Adds blueprints of a set to the properties TreeView.
		/// </summary>
		/// <history>
		///		Version:	2008-07-15 -- Copied from Preview.
		///		Version:	2006/05/17 -- initial version
		/// </history>
		//==============================================================================
		private void AddBlueprintsForSet(INWN2BlueprintSet cSet)
		{
			// A null set, as when no module is open or no campaign is active, adds nothing. So
			// does a set whose location the filter hides.
			if (cSet == null)
			{
				return;
			}
			if (ShouldShowBlueprintType(cSet.BlueprintLocation) == false)
			{
				return;
			}

			// Add the blueprints to their palettes.
			foreach (NWN2PaletteTreeView hoList in m_cListViews)
			{
				try
				{
					hoList.BeginUpdate();

					// The palette's Tag picks the set's collection of that type, and each
					// blueprint is handed to the palette as an INWN2Object.
					NWN2BlueprintCollection hoBlueprintList = cSet.GetBlueprintCollectionForType((NWN2ObjectType)hoList.Tag);
					foreach (INWN2Blueprint hoBlueprint in hoBlueprintList)
					{
						INWN2Object hoObject = hoBlueprint as INWN2Object;
						hoList.AddToPalette(hoObject);
					}
				}
				finally
				{
					hoList.EndUpdate();
				}
			}
		}

		//==============================================================================
		/// <summary>
		/// Adds blueprints of a set to a specific properties TreeView.
		/// </summary>
		/// <history>
		///		Version:	2008-07-15 -- Copied from Preview.
		///		Version:	2006/05/17 -- initial version
		/// </history>
		//==============================================================================
		private void AddBlueprintsForSpecificCollection(INWN2BlueprintSet cSet, NWN2PaletteTreeView cListView)
		{
			// One-palette form of AddBlueprintsForSet; a null palette also returns at once.
			if (cSet == null || cListView == null)
			{
				return;
			}

			if (ShouldShowBlueprintType(cSet.BlueprintLocation) == false)
			{
				return;
			}

			try
			{
				cListView.BeginUpdate();

				NWN2BlueprintCollection hoBlueprintList = cSet.GetBlueprintCollectionForType((NWN2ObjectType)cListView.Tag);
				foreach (INWN2Blueprint hoBlueprint in hoBlueprintList)
				{
					INWN2Object hoObject = hoBlueprint as INWN2Object;
					cListView.AddToPalette(hoObject);
				}
			}
			finally
			{
				cListView.EndUpdate();
			}
		}

		//==============================================================================
		/// <summary>
		/// Removed the blueprints associated with set from the properties tree view.
		/// </summary>
		/// <history>
		///		Version:	2008-07-15 -- Copied from Preview.
		///		Version:	2006/05/17 -- initial version
		/// </history>
		//==============================================================================
		private void RemoveBlueprintsForSet(INWN2BlueprintSet cSet)
		{
			// Runs through Invoke, because the Module setter may reach it from a worker thread.
			// Invoke waits, so the entries are gone when this returns. The set's current
			// collections decide what is removed, matched per palette by its Tag type.
			if (cSet == null)
			{
				return;
			}

			Invoke( new MethodInvoker(delegate () 
			{
				// Remove the blueprints from their palettes. This has to be iterated, 
				// since some palettes need nothing changed.
				foreach (NWN2PaletteTreeView hoList in m_cListViews)
				{
					NWN2BlueprintCollection hoBlueprintList = cSet.GetBlueprintCollectionForType((NWN2ObjectType)hoList.Tag);
					// A set without a collection for a palette's type leaves that palette
					// unchanged.
					if (hoBlueprintList != null)
					{
						foreach (INWN2Blueprint hoBlueprint in hoBlueprintList)
						{
							INWN2Object hoObject = hoBlueprint as INWN2Object;
							hoList.RemoveFromPalette(hoObject);
						}
					}
				}
			}));
		}

		//==============================================================================
		/// <summary>
		/// Removed the blueprints associated with set from the properties tree view.
		/// </summary>
		/// <history>
		///		Version:	2008-07-16
		/// </history>
		//==============================================================================
		private void RemoveBlueprintsForSpecificCollection(INWN2BlueprintSet cSet, NWN2PaletteTreeView cView)
		{
			// One-palette form of RemoveBlueprintsForSet, also run through Invoke. A null set or
			// palette returns without touching anything.
			if (cSet == null || cView == null)
			{
				return;
			}

			Invoke( new MethodInvoker(delegate () 
			{
				NWN2BlueprintCollection hoBlueprintList = cSet.GetBlueprintCollectionForType((NWN2ObjectType)cView.Tag);
				if (hoBlueprintList != null)
				{
					foreach (INWN2Blueprint hoBlueprint in hoBlueprintList)
					{
						INWN2Object hoObject = hoBlueprint as INWN2Object;
						cView.RemoveFromPalette(hoObject);
					}
				}
			}));
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Removes all handlers.
		/// </summary>
		/// <history>
		///		Version:	1.0.2 -- 02/16/07 -- Added for form close responsiveness.
		/// </history>
		//*-----------------------------------------------------------------------------
		public void RemoveHandlers()
		{
			// Detaches from the global manager, the main form's current module and the active
			// campaign. The casts let a null module or campaign through, and the overload returns
			// on null.
			RemoveHandlers((INWN2BlueprintSet)NWN2GlobalBlueprintManager.Instance);
			RemoveHandlers((INWN2BlueprintSet)IxvaBexMainForm.App.Module);

			NWN2Campaign campaign = NWN2CampaignManager.Instance.ActiveCampaign;

			RemoveHandlers((INWN2BlueprintSet)campaign);
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Removes all handlers for set.
		/// </summary>
		/// <history>
		///		Version:	1.0.2 -- 02/16/07 -- Added for form close responsiveness.
		/// </history>
		//*-----------------------------------------------------------------------------
		private void RemoveHandlers(INWN2BlueprintSet cSet)
		{
			if (cSet == null)
			{
				return;
			}

			// New delegates are used to unsubscribe. Delegate equality compares target and method,
			// so these match the ones AddHandlers attached, and removing one that was never
			// attached does nothing.
			foreach (NWN2BlueprintCollection hoList in cSet.BlueprintCollections)
			{
				hoList.Cleared  -= new OEICollectionWithEvents.ClearHandler(HandleBlueprintsCleared);
				hoList.Inserted -= new OEICollectionWithEvents.ChangeHandler(HandleBlueprintInserted);
				hoList.Removed  -= new OEICollectionWithEvents.ChangeHandler(HandleBlueprintRemoved);
			}
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Add event handlers for a set.
		/// </summary>
		/// <history>
		///		Version:	1.0.0 -- 12/05/05 -- Implemented
		/// </history>
		/// 
		//*-----------------------------------------------------------------------------
		private void AddHandlers(INWN2BlueprintSet cSet)
		{
			if (cSet == null)
			{
				return;
			}

			// Every collection of the set reports Cleared, Inserted and Removed here. Each call
			// adds one more subscription, so calls must be balanced with RemoveHandlers on the
			// same set.
			foreach (NWN2BlueprintCollection hoList in cSet.BlueprintCollections)
			{
				hoList.Cleared  += new OEICollectionWithEvents.ClearHandler(HandleBlueprintsCleared);
				hoList.Inserted += new OEICollectionWithEvents.ChangeHandler(HandleBlueprintInserted);
				hoList.Removed  += new OEICollectionWithEvents.ChangeHandler(HandleBlueprintRemoved);
			}
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Handles changing the active campaign
		/// </summary>
		/// <history>
		///		Version:	1.0.0 -- 12/06/05 -- Implemented
		/// </history>
		//*-----------------------------------------------------------------------------
		private void HandleActiveCampaignChanged(NWN2Campaign cOldCampaign, NWN2Campaign cNewCampaign)
		{
			// Run through Invoke so the palettes change on the control's thread. The old
			// campaign's handlers come off before its entries are removed, so its later edits no
			// longer reach this view. The new campaign is added through the filter, and the
			// campaign flag is not touched.
			Invoke( new MethodInvoker(delegate ()
			{
				if (cOldCampaign != null)
				{
					RemoveHandlers(cOldCampaign);
					RemoveBlueprintsForSet(cOldCampaign);
				}

				if (cNewCampaign != null)
				{
					AddHandlers(cNewCampaign);
					AddBlueprintsForSet(cNewCampaign);
				}

				// Resorted once both campaigns are handled, so entries added for the new campaign
				// take their place among the rest.
				ResortBlueprints();
			}));
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Handle blueprints being cleared.
		/// </summary>
		/// <history>
		///		Version:	1.0.0 -- 12/05/05 -- Implemented
		/// </history>
		//*-----------------------------------------------------------------------------
		private void HandleBlueprintsCleared(OEICollectionWithEvents cList)
		{
			// The handler receives only the collection, not what it held, so every flag is cleared
			// and all three sets are removed and listed again.
			m_bLoadedGlobalBlueprints = false;
			m_bLoadedModuleBlueprints = false;
			m_bLoadedCampaignBlueprints = false;
			ResetContents();
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Handle a blueprint being inserted into a set.
		/// </summary>
		/// <history>
		///		Version:	1.0.0 -- 12/05/05 -- Implemented
		/// </history>
		//*-----------------------------------------------------------------------------
		private void HandleBlueprintInserted(OEICollectionWithEvents cList, int index, object value)
		{
			// Runs through Invoke, since collections can change off the control's thread. The
			// collection's Tag is read as an NWN2BlueprintSetInfoTuple, whose ObjectType picks the
			// palette with the same Tag type; with no palette of that type the insert is ignored.
			Invoke( new MethodInvoker( delegate() 
			{
				INWN2Blueprint hoBlueprint = value as INWN2Blueprint;

				// An inserted blueprint is shown only when its location passes the current
				// filter, the same rule used when whole sets are loaded.
				if (ShouldShowBlueprintType(hoBlueprint.BlueprintLocation))
				{
					NWN2PaletteTreeView hoListView = null;
					NWN2BlueprintSetInfoTuple hoInfo = cList.Tag as NWN2BlueprintSetInfoTuple;
			
					// Linear search over the palettes. Example: an insert into a set's door
					// collection matches the palette tagged Door, the third one added by the load
					// handler.
					foreach (NWN2PaletteTreeView hoList in m_cListViews)
					{
						if (hoInfo.ObjectType == (NWN2ObjectType) hoList.Tag)
						{
							hoListView = hoList;
							break;
						}
					}

					if (hoListView != null)
					{
						// Add the blueprint to it's tree view
						INWN2Object hoObject = hoBlueprint as INWN2Object;
						hoListView.AddToPalette(hoObject);
					}
				}
			}));
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Handle a blueprint being removed from a set.
		/// </summary>
		/// <history>
		///		Version:	1.0.0 -- 12/05/05 -- Implemented
		/// </history>
		//*-----------------------------------------------------------------------------
		private void HandleBlueprintRemoved(OEICollectionWithEvents cList, int index, object value)
		{
			Invoke( new MethodInvoker( delegate() 
			{
				// Unlike inserts, removals are not checked against the filter: each removed
				// blueprint is passed to RemoveFromPalette of its type's palette.
				INWN2Blueprint hoBlueprint = value as INWN2Blueprint;
				NWN2PaletteTreeView hoListView = null;
				NWN2BlueprintSetInfoTuple hoInfo = cList.Tag as NWN2BlueprintSetInfoTuple;
			
				foreach (NWN2PaletteTreeView hoList in m_cListViews)
				{
					if (hoInfo.ObjectType == (NWN2ObjectType) hoList.Tag)
					{
						hoListView = hoList;
						break;
					}
				}

				if (hoListView != null)
				{
					// Remove the blueprint from it's tree view
					INWN2Object hoObject = hoBlueprint as INWN2Object;
					hoListView.RemoveFromPalette(hoObject);
				}
			}));
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Create a copy of a blueprint
		/// </summary>
		/// Template_AddCreatureAtPosition
		/// <history>
		///		Version:	1.0.2 -- 02/12/07 -- Copied from Preview.
		///		Version:	1.0.0 -- 02/06/07 -- Initial Version
		/// </history>
		//*-----------------------------------------------------------------------------
		public INWN2Instance CreateNewInstance(NWN2PaletteTreeView cList, Vector3 vNewPosition)
		{
			// Returns null unless the active viewer is an area viewer, since new instances go into
			// that viewer's area lists.
			NWN2AreaViewer hoViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
			if (hoViewer == null)
			{
				return null;
			}

			INWN2Instance hoNewInstance = null;
			IList hoInstanceList = null;

			// The palette is matched by reference, one branch per type. Every selected node whose
			// Tag is a blueprint of that type makes an instance at the same position, and other
			// nodes are skipped. Example: two creature blueprints selected give two creatures,
			// both at vNewPosition.
			if (cList == paletteCreatures)
			{
				foreach (Object item in cList.Tree.SelectedNodes)
				{
					NWN2CreatureBlueprint hoBlueprint = ((GTLTreeNode)item).Tag as NWN2CreatureBlueprint;
					if (hoBlueprint != null)
					{
						hoInstanceList = hoViewer.Area.Creatures;

						hoNewInstance = NWN2CreatureInstance.CreateFromBlueprint(hoBlueprint);
						// The instance joins the area list before its position is set; the
						// placeables branch does these in the other order.
						hoInstanceList.Add(hoNewInstance);

						(hoNewInstance as NWN2CreatureInstance).Position = vNewPosition;
					}
				}
			}
			else if (cList == paletteDoors)
			{
				foreach (Object item in cList.Tree.SelectedNodes)
				{
					NWN2DoorBlueprint hoBlueprint = ((GTLTreeNode)item).Tag as NWN2DoorBlueprint;
					if (hoBlueprint != null)
					{
						hoInstanceList = hoViewer.Area.Doors;

						hoNewInstance = NWN2DoorInstance.CreateFromBlueprint(hoBlueprint);
						hoInstanceList.Add(hoNewInstance);

						(hoNewInstance as NWN2DoorInstance).Position = vNewPosition;
					}
				}
			}
			else if (cList == paletteItems)
			{
				foreach (Object item in cList.Tree.SelectedNodes)
				{
					NWN2ItemBlueprint hoBlueprint = ((GTLTreeNode)item).Tag as NWN2ItemBlueprint;
					if (hoBlueprint != null)
					{
						hoInstanceList = hoViewer.Area.Items;

						hoNewInstance = NWN2ItemInstance.CreateFromBlueprint(hoBlueprint);
						hoInstanceList.Add(hoNewInstance);

						(hoNewInstance as NWN2ItemInstance).Position = vNewPosition;
					}
				}
			}
			else if (cList == palettePlaceables)
			{
				foreach (Object item in cList.Tree.SelectedNodes)
				{
					NWN2PlaceableBlueprint hoBlueprint = ((GTLTreeNode)item).Tag as NWN2PlaceableBlueprint;
					if (hoBlueprint != null)
					{
						hoInstanceList = hoViewer.Area.Placeables;

						hoNewInstance = NWN2PlaceableInstance.CreateFromBlueprint(hoBlueprint);

						(hoNewInstance as NWN2PlaceableInstance).Position = vNewPosition;

						// Here the instance gets its position before it joins the area list.
						hoInstanceList.Add(hoNewInstance);
					}
				}
			}
			else if (cList == paletteSounds)
			{
				foreach (Object item in cList.Tree.SelectedNodes)
				{
					NWN2SoundBlueprint hoBlueprint = ((GTLTreeNode)item).Tag as NWN2SoundBlueprint;
					if (hoBlueprint != null)
					{
						hoInstanceList = hoViewer.Area.Sounds;

						hoNewInstance = NWN2SoundInstance.CreateFromBlueprint(hoBlueprint);
						hoInstanceList.Add(hoNewInstance);

						(hoNewInstance as NWN2SoundInstance).Position = vNewPosition;
					}
				}
			}
			else if (cList == paletteStaticCameras)
			{
				foreach (Object item in cList.Tree.SelectedNodes)
				{
					NWN2StaticCameraBlueprint hoBlueprint = ((GTLTreeNode)item).Tag as NWN2StaticCameraBlueprint;
					if (hoBlueprint != null)
					{
						hoInstanceList = hoViewer.Area.StaticCameras;

						hoNewInstance = NWN2StaticCameraInstance.CreateFromBlueprint(hoBlueprint);
						hoInstanceList.Add(hoNewInstance);

						(hoNewInstance as NWN2StaticCameraInstance).Position = vNewPosition;
					}
				}
			}
			else if (cList == paletteStores)
			{
				foreach (Object item in cList.Tree.SelectedNodes)
				{
					NWN2StoreBlueprint hoBlueprint = ((GTLTreeNode)item).Tag as NWN2StoreBlueprint;
					if (hoBlueprint != null)
					{
						hoInstanceList = hoViewer.Area.Stores;

						hoNewInstance = NWN2StoreInstance.CreateFromBlueprint(hoBlueprint);
						hoInstanceList.Add(hoNewInstance);

						(hoNewInstance as NWN2StoreInstance).Position = vNewPosition;
					}
				}
			}
			else if (cList == paletteTrees)
			{
				foreach (Object item in cList.Tree.SelectedNodes)
				{
					NWN2TreeBlueprint hoBlueprint = ((GTLTreeNode)item).Tag as NWN2TreeBlueprint;
					if (hoBlueprint != null)
					{
						hoInstanceList = hoViewer.Area.Trees;

						hoNewInstance = NWN2TreeInstance.CreateFromBlueprint(hoBlueprint);
						hoInstanceList.Add(hoNewInstance);

						(hoNewInstance as NWN2TreeInstance).Position = vNewPosition;
					}
				}
			}
			else if (cList == paletteTriggers)
			{
				foreach (Object item in cList.Tree.SelectedNodes)
				{
					NWN2TriggerBlueprint hoBlueprint = ((GTLTreeNode)item).Tag as NWN2TriggerBlueprint;
					if (hoBlueprint != null)
					{
						hoInstanceList = hoViewer.Area.Triggers;

						hoNewInstance = NWN2TriggerInstance.CreateFromBlueprint(hoBlueprint);
						hoInstanceList.Add(hoNewInstance);

						NWN2TriggerInstance hoTrigger = hoNewInstance as NWN2TriggerInstance;
						// A new trigger gets a geometry of one point at Vector3.Zero along with
						// its position.
						DaltaVex.Utils.Vector3Collection oPoints = new DaltaVex.Utils.Vector3Collection();
						oPoints.Add(Vector3.Zero);

						hoTrigger.Position = vNewPosition;
						hoTrigger.Geometry = oPoints;
						
					}
				}
			}
			else if (cList == paletteWaypoints)
			{
				foreach (Object item in cList.Tree.SelectedNodes)
				{
					NWN2WaypointBlueprint hoBlueprint = ((GTLTreeNode)item).Tag as NWN2WaypointBlueprint;
					if (hoBlueprint != null)
					{
						hoInstanceList = hoViewer.Area.Waypoints;

						hoNewInstance = NWN2WaypointInstance.CreateFromBlueprint(hoBlueprint);
						hoInstanceList.Add(hoNewInstance);

						(hoNewInstance as NWN2WaypointInstance).Position = vNewPosition;
					}
				}
			}
			else if (cList == paletteEncounters)
			{
				foreach (Object item in cList.Tree.SelectedNodes)
				{
					NWN2EncounterBlueprint hoBlueprint = ((GTLTreeNode)item).Tag as NWN2EncounterBlueprint;
					if (hoBlueprint != null)
					{
						hoInstanceList = hoViewer.Area.Encounters;

						hoNewInstance = NWN2EncounterInstance.CreateFromBlueprint(hoBlueprint);
						hoInstanceList.Add(hoNewInstance);

						NWN2EncounterInstance hoEncounter = hoNewInstance as NWN2EncounterInstance;
						// Like a trigger, a new encounter starts with a single geometry point at
						// Vector3.Zero.
						DaltaVex.Utils.Vector3Collection vertices = new DaltaVex.Utils.Vector3Collection();
						vertices.Add(Vector3.Zero);

						hoEncounter.Position = vNewPosition;
						hoEncounter.Geometry = vertices;
					}
				}
			}
			else if (cList == paletteLights)
			{
				foreach (Object item in cList.Tree.SelectedNodes)
				{
					NWN2LightBlueprint hoBlueprint = ((GTLTreeNode)item).Tag as NWN2LightBlueprint;
					if (hoBlueprint != null)
					{
						hoInstanceList = hoViewer.Area.Lights;

						hoNewInstance = NWN2LightInstance.CreateFromBlueprint(hoBlueprint);
						hoInstanceList.Add(hoNewInstance);

						(hoNewInstance as NWN2LightInstance).Position = vNewPosition;
					}
				}
			}
			else if (cList == palettePlacedEffects)
			{
				foreach (Object item in cList.Tree.SelectedNodes)
				{
					NWN2PlacedEffectBlueprint hoBlueprint = ((GTLTreeNode)item).Tag as NWN2PlacedEffectBlueprint;
					if (hoBlueprint != null)
					{
						hoInstanceList = hoViewer.Area.PlacedEffects;

						hoNewInstance = NWN2PlacedEffectInstance.CreateFromBlueprint(hoBlueprint);
						hoInstanceList.Add(hoNewInstance);

						(hoNewInstance as NWN2PlacedEffectInstance).Position = vNewPosition;
					}
				}
			}
			else if (cList == paletteEnvironmentObjects)
			{
				foreach (Object item in cList.Tree.SelectedNodes)
				{
					NWN2EnvironmentBlueprint hoBlueprint = ((GTLTreeNode)item).Tag as NWN2EnvironmentBlueprint;
					if (hoBlueprint != null)
					{
						hoInstanceList = hoViewer.Area.EnvironmentObjects;

						hoNewInstance = NWN2EnvironmentInstance.CreateFromBlueprint(hoBlueprint);
						hoInstanceList.Add(hoNewInstance);

						(hoNewInstance as NWN2EnvironmentInstance).Position = vNewPosition;
					}
				}
			}
			else if (cList == palettePrefabs)
			{
				// Prefab groups are placed by AddInstancesFromBlueprintGroup, which adds its own
				// hook items and undo entries. This branch returns null and skips the steps after
				// the chain.
				foreach (Object item in cList.Tree.SelectedNodes)
				{
					NWN2Group hoBlueprint = ((GTLTreeNode)item).Tag as NWN2Group;
					if (hoBlueprint != null)
					{
						AddInstancesFromBlueprintGroup(hoBlueprint, vNewPosition);
					}
				}

				return null;
			}

			// After the loops, hoNewInstance and hoInstanceList hold the last blueprint placed, so
			// the hook items and the undo entry below apply to that instance. An empty selection,
			// or a palette matching no branch, leaves both null and returns null.
			if (hoNewInstance is INWN2HookPointContainer)
			{
				(hoNewInstance as INWN2HookPointContainer).CreateDefaultHookedItems();
			}

			if (hoInstanceList != null && hoNewInstance != null)
			{
				int index = hoInstanceList.IndexOf(hoNewInstance);
				// IndexOf gives the position the undo insert action records. A result of -1 means
				// the instance is not in the list, and no action is added.
				if (index != -1)
					ActionManager.Manager.AddAction(new ListChangeAction(hoInstanceList, hoNewInstance, index, ListChangeType.Insert));
			}

			return hoNewInstance;
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Add the instances that might comprise a blueprint group to the area directly.
		/// </summary>
		/// Copied from InstanceTreeView.
		/// <history>
		///		Version:	1.0.0 -- 02/12/07 -- Copied from Preview.
		///		Version:	1.0.0 -- 02/06/07 -- Initial Version
		/// </history>
		//*-----------------------------------------------------------------------------
		private void AddInstancesFromBlueprintGroup(NWN2Group cGroup, Vector3 vNewPosition)
		{
			// Does nothing unless the active viewer is an area viewer. Each member of the group is
			// cloned into the area, and the clones are grouped again under the group's name at the
			// end.
			NWN2AreaViewer hoViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
			if (hoViewer == null)
			{
				return;
			}

			IList hoInstanceList = null;

			// Collects the clones so they can be grouped together once all are placed.
			NWN2InstanceCollection hoNewGroup = new NWN2InstanceCollection();
			foreach (INWN2Instance hoInstance in cGroup.GroupCollection)
			{
				// The target list is chosen per member, so a group mixing types spreads its clones
				// across the area's lists.
				hoInstanceList = hoViewer.Area.GetInstancesForInstanceType(hoInstance);

				// Create the new instance.
				//
				INWN2Instance hoNewInstance = CommonUtils.SerializationClone(hoInstance) as INWN2Instance;
				// The clone gets a fresh Guid, so each placement has its own ObjectID.
				hoNewInstance.ObjectID = Guid.NewGuid();

				hoInstanceList.Add(hoNewInstance);

				// The position is the drop point plus the member's offset within the group, set
				// with PositionNoSnap. Example: a drop at (10, 5, 0) with an offset of (2, -1, 0)
				// puts the clone at (12, 4, 0).
				hoNewGroup.Add(hoNewInstance);
				(hoNewInstance as INWN2SituatedInstance).PositionNoSnap = vNewPosition + cGroup.GetObjectGroupOffset(hoInstance);

				// Create default hooked items.
				INWN2HookPointContainer hoSameHookPoints = (hoNewInstance as INWN2HookPointContainer);
				if (hoSameHookPoints != null)
				{
					hoSameHookPoints.CreateDefaultHookedItems();
				}

				// Add these individually to the undo stack.
				if (hoInstanceList != null && hoNewInstance != null)
				{
					// Unlike CreateNewInstance, every clone gets its own undo insert entry, at the
					// index it took in its list.
					int index = hoInstanceList.IndexOf(hoNewInstance);
					if (index != -1)
						ActionManager.Manager.AddAction(new ListChangeAction(hoInstanceList, hoNewInstance, index, ListChangeType.Insert));
				}

				// Turn off the floaty height of the new display objects.
				NetDisplayObjectCollection hoDisplayObjects = NWN2NetDisplayManager.Instance.Objects.GetObjectsByTag(hoNewInstance);
				NWN2NetDisplayManager.Instance.SetFloatyHeight(hoDisplayObjects, false);
			}

			// Place all of the items back into their prior grouped state.
			NWN2GroupManager.Instance.GroupInstances(hoNewGroup, cGroup.Name);
		}

		//==============================================================================
		/// <summary>
		/// Called when the context menu is pulled up on the properties list.
		/// </summary>
		/// <history>
		///		Version:	1.0.2 -- 02/12/07 -- Copied from Preview.
		///		Version:	1.0.0 -- 02/06/07 -- Initial Version
		/// </history>
		//==============================================================================
		private void contextMenuContents_Popup(object sender, System.EventArgs e)
		{
			// Counts selected nodes that are objects, and those that are creature blueprints;
			// other nodes count toward neither. Example: one creature blueprint plus two item
			// blueprints give counts 3 and 1, so the wizard item is enabled, though its click
			// handler acts only when exactly one node is selected.
			NWN2PaletteTreeView hoList = ((ContextMenu)sender).SourceControl as NWN2PaletteTreeView;

			NWN2AreaViewer hoViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;

			int iObjectCount = 0;
			int iArchetypeCount = 0;
			foreach (GTLTreeNode item in hoList.Tree.SelectedNodes)
			{
				if (item.Tag is INWN2Object)
				{
					++iObjectCount;
				}
				
				if (item.Tag is NWN2CreatureBlueprint)
				{
					++iArchetypeCount;
				}
			}

			// The wizard item is disabled first and enabled only in the single creature case
			// below, so every other path leaves it off.
			this.menuItemAppearanceWizard.Enabled = false;

			if (iObjectCount > 0)
			{
				// A further property window is offered only while fewer than three property grids
				// are open.
				if (IxvaBexMainForm.App.GetNumberOfOpenPropertyGrids() < 3)
				{
					this.menuItemPropertiesNewWindow.Enabled = true;
				}
				else
				{
					this.menuItemPropertiesNewWindow.Enabled = false;
				}

				this.menuCopyBlueprint.Enabled = true;
				this.menuSaveToFile.Enabled = true;

				if (iArchetypeCount == 1)
				{
					this.menuItemAppearanceWizard.Enabled = true;
				}
			}
			else
			{
				// With no object selected, copy, save and new window are disabled; the create
				// submenu stays available.
				this.menuItemPropertiesNewWindow.Enabled = false;
				this.menuCopyBlueprint.Enabled = false;
				this.menuSaveToFile.Enabled = false;
			}
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Popup a new property grid.
		/// </summary>
		/// <history>
		///		Version:	1.0.2 -- 02/12/07 -- Copied from Preview.
		///		Version:	1.0.1 -- 02/12/07 -- Copied from Preview.
		///		Version:	1.0.0 -- 02/06/07 -- Initial Version
		/// </history>
		//*-----------------------------------------------------------------------------
		private void menuItemPropertiesNewWindow_Click(object sender, System.EventArgs e)
		{
			// The palette comes from the menu that owns the clicked item. A first pass counts
			// object nodes to size the array. A second pass fills it in selection order and
			// appends each name, in the current language, to the text passed with the panel.
			NWN2PaletteTreeView hoList = (((ContextMenu)((MenuItem)sender).Parent).SourceControl) as NWN2PaletteTreeView;

			int iObjectCount = 0;
			foreach (GTLTreeNode item in hoList.Tree.SelectedNodes)
			{
				if (item.Tag is INWN2Object)
				{
					++iObjectCount;
				}
			}

			object[] hoNodes = new object[iObjectCount];
			int iIndex = 0;
			StringBuilder hoArgs = new StringBuilder();

			foreach (GTLTreeNode item in hoList.Tree.SelectedNodes)
			{
				if (item.Tag is INWN2Object)
				{
					hoNodes[iIndex++] = item.Tag;
					hoArgs.Append((item.Tag as INWN2Object).LocalizedName[BWLanguages.CurrentLanguage]);
				}
			}

			// Opens a panel for the collected objects, using the main form's module.
			IxvaBexMainForm.App.CreateNewPropertyPanel(hoNodes, IxvaBexMainForm.App.Module, true, hoArgs.ToString());
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Called when the 'Copy Blueprint' menu is shown.
		/// </summary>
		/// Copied from PropertiesView.
		/// <history>
		///		Version:	(X)1.0.0 -- 01/30/06
		/// </history>
		//*-----------------------------------------------------------------------------
		private void menuCopyBlueprint_Popup(object sender, EventArgs e)
		{
			// Campaign copy needs an active campaign, and global copy needs the preference that
			// allows editing global blueprints. The module copy item is never disabled here.
			menuItemCreateCopyOfBlueprintCampaign.Enabled = (NWN2CampaignManager.Instance.ActiveCampaign != null);
			menuItemCreateCopyOfBlueprintGlobal.Enabled   = IxvaBexPreferences.Instance.General.AllowEditingGlobalBlueprints;
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Called when the 'Create Blueprint' menu is shown.
		/// </summary>
		/// Copied from PropertiesView.
		/// <history>
		///		Version:	(X)1.0.0 -- 01/30/06
		/// </history>
		//*-----------------------------------------------------------------------------
		private void menuCreateBlueprint_Popup(object sender, EventArgs e)
		{
			// The create submenu follows the same rules: campaign only with an active campaign,
			// global only when the preference allows it, and the module item always enabled.
			menuItemCreateNewBlueprintCampaign.Enabled = (NWN2CampaignManager.Instance.ActiveCampaign != null);
			menuItemCreateNewBlueprintGlobal.Enabled = IxvaBexPreferences.Instance.General.AllowEditingGlobalBlueprints;
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Create a copy of a blueprint
		/// </summary>
		/// Copied from PropertiesView.
		/// <history>
		///		Version:	1.0.0 -- 01/30/06
		/// </history>
		//*-----------------------------------------------------------------------------
		private void menuItemCreateCopyOfBlueprint_Click(object sender, System.EventArgs e)
		{
			// Every selected blueprint is copied into the module set and the module's repository;
			// nodes that are not blueprints are skipped.
			NWN2PaletteTreeView hoList = (contextMenuContents.SourceControl) as NWN2PaletteTreeView;
			foreach (GTLTreeNode item in hoList.Tree.SelectedNodes)
			{
				INWN2Blueprint hoBlueprint = item.Tag as INWN2Blueprint;
				if (hoBlueprint != null)
				{
					NWN2GlobalBlueprintManager.CreateCopyOfBlueprint(hoBlueprint, this.Module, this.Module.Repository, true);
				}
			}
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Makes a copy of the selected blueprint in global scope.
		/// </summary>
		/// Copied from nwn2propertiesview.cs
		/// <history>
		///		Version:	1.0.0 -- 01/31/06
		/// </history>
		//*-----------------------------------------------------------------------------
		private void menuItemCreateCopyOfBlueprintGlobal_Click(object sender, System.EventArgs e)
		{
			NWN2PaletteTreeView hoList = (contextMenuContents.SourceControl) as NWN2PaletteTreeView;

			foreach (GTLTreeNode item in hoList.Tree.SelectedNodes)
			{
				INWN2Blueprint hoBlueprint = item.Tag as INWN2Blueprint;
				if (hoBlueprint != null)
				{
					IResourceRepository repository = null;

					NWN2ResourceManager resMan = NWN2ResourceManager.Instance;

					// The user override directory is preferred and the override directory is the
					// fallback. With neither, the blueprint is skipped without a message.
					repository = resMan.UserOverrideDirectory;
					if (repository == null)
					{
						repository = resMan.OverrideDirectory;
					}

					if (repository != null)
					{
						try
						{
							NWN2GlobalBlueprintManager.CreateCopyOfBlueprint(hoBlueprint, NWN2GlobalBlueprintManager.Instance, repository, true);
						}
						catch (Exception ex)
						{
							// A failed copy shows the exception text, and the loop goes on with
							// the next selected blueprint.
							MessageBox.Show(string.Format(RMManager.GetString(this.GetType(), "ES_NWN2BlueprintView_FailedToCreateGlobalBlueprintCopy"), ex.ToString()));
						}
					}
				}
			}

			// When all three flags are set, ResetContents reloads nothing and only resorts the
			// palettes.
			ResetContents();
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Makes a copy of the selected blueprint in campaign scope.
		/// </summary>
		/// Copied from nwn2propertiesview.cs
		/// <history>
		///		Version:	1.0.0 -- 01/31/06
		/// </history>
		//*-----------------------------------------------------------------------------
		private void menuItemCreateCopyOfBlueprintCampaign_Click(object sender, System.EventArgs e)
		{
			NWN2PaletteTreeView hoList = (contextMenuContents.SourceControl) as NWN2PaletteTreeView;
			NWN2Campaign campaign = NWN2CampaignManager.Instance.ActiveCampaign;

			foreach (GTLTreeNode item in hoList.Tree.SelectedNodes)
			{
				INWN2Blueprint hoBlueprint = item.Tag as INWN2Blueprint;
				if (hoBlueprint != null)
				{
					// The campaign is read once before the loop; the menu item is disabled while
					// no campaign is active.
					NWN2GlobalBlueprintManager.CreateCopyOfBlueprint(hoBlueprint, campaign, campaign.Repository, true);
				}
			}
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Saves a new blueprint into a new resource of the repository.
		/// </summary>
		/// Copied from nwn2propertiesview.cs
		/// <history>
		///		Version:	1.0.0 -- 01/31/06
		/// </history>
		//*-----------------------------------------------------------------------------
		private void SaveNewBlueprint( INWN2Blueprint cBlueprint, string sName, IResourceRepository cRepo, ushort usResourceType )
		{
			// Creates a resource named sName, of the given type, in the repository. The blueprint
			// is then serialised into a fresh GFF structure whose file type is the extension for
			// that resource type.
			cBlueprint.Resource = cRepo.CreateResource(	new OEIResRef( sName ), usResourceType );
			// The template resref takes the new resource's ResRef value, so template and resource
			// carry the same name.
			cBlueprint.TemplateResRef = new OEIResRef(cBlueprint.Resource.ResRef.Value);

			DaltaVex.IO.GFF.GFFFile hoGFF = new DaltaVex.IO.GFF.GFFFile();
			hoGFF.FileHeader.FileType = ObleLorTypes.GetFileExtension(usResourceType);

			((INWN2Template)cBlueprint).SaveEverythingIntoGFFStruct(hoGFF.TopLevelStruct, true);

			// GetStream(true) opens the resource for the write. Release runs inside the using
			// block, before the stream itself is disposed.
			using (Stream resouceStream = cBlueprint.Resource.GetStream(true))
			{
				hoGFF.Save(resouceStream);
				cBlueprint.Resource.Release();
			}
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Creates a new blueprint of the given type in the given location and saves it.
		/// </summary>
		/// <history>
		///		Version:	(x)1.0.0 -- 01/31/06
		/// </history>
		//*-----------------------------------------------------------------------------
		private INWN2Blueprint CreateNewBlueprint(NWN2ObjectType cType, NWN2BlueprintLocationType eLocation)
		{
			// Picks a repository and blueprint set for the location, then creates and saves a
			// blueprint of the type under a temporary name. It names the blueprint after its
			// resource, adds it to the set and saves it again. Returns null when the location has
			// no repository or no set.
			INWN2Blueprint cNewBlueprint = null;

			IResourceRepository hoRepo = null;

			NWN2Campaign campaign = NWN2CampaignManager.Instance.ActiveCampaign;

			INWN2BlueprintSet hoBlueprintSet = null;

			switch (eLocation)
			{
				case NWN2BlueprintLocationType.Global:
				{
					// Global blueprints go to the user override directory, or to the override
					// directory when there is none.
					hoRepo = NWN2ResourceManager.Instance.UserOverrideDirectory;
					if (hoRepo == null)
					{
						hoRepo = NWN2ResourceManager.Instance.OverrideDirectory;
					}

					hoBlueprintSet = NWN2GlobalBlueprintManager.Instance;
					break;
				}
				case NWN2BlueprintLocationType.Module:
				{
					hoRepo = this.Module.Repository;
					hoBlueprintSet = this.Module;

					break;
				}
				case NWN2BlueprintLocationType.Campaign:
				{
					// With no active campaign both are null, and the check below returns null.
					hoRepo = campaign?.Repository;
					hoBlueprintSet = campaign;
					break;
				}
				default:
				{
					throw new System.Exception("Unknown blueprint location type " + eLocation.ToString());
				}
			}

			if ((hoRepo == null) || (hoBlueprintSet == null))
			{
				return null;
			}

			// Each case pairs a blueprint class with its resource type code, and prefabs use
			// NWN2Group. An object type outside these cases throws after the repository was chosen
			// but before anything is created.
			switch (cType)
			{
				case NWN2ObjectType.Creature:
				{
					cNewBlueprint = new NWN2CreatureBlueprint();

					// Save and add before assigning to GUI to prevent
					// template from getting out of date.
					SaveNewBlueprint( cNewBlueprint, NWN2GlobalBlueprintManager.GetTemporaryBlueprintName(NWN2ObjectType.Creature, eLocation), hoRepo, ObleLorTypes.GetResourceType( "UTC" ));
					break;
				}
				case NWN2ObjectType.Door:
				{
					cNewBlueprint = new NWN2DoorBlueprint();
					SaveNewBlueprint( cNewBlueprint, NWN2GlobalBlueprintManager.GetTemporaryBlueprintName(NWN2ObjectType.Door, eLocation), hoRepo, ObleLorTypes.GetResourceType( "UTD" ));
					break;
				}
				case NWN2ObjectType.Encounter:
				{
					cNewBlueprint = new NWN2EncounterBlueprint();
					SaveNewBlueprint( cNewBlueprint, NWN2GlobalBlueprintManager.GetTemporaryBlueprintName(NWN2ObjectType.Encounter, eLocation), hoRepo, ObleLorTypes.GetResourceType( "UTE" ));
					break;
				}
				case NWN2ObjectType.Item:
				{
					cNewBlueprint = new NWN2ItemBlueprint();
					SaveNewBlueprint( cNewBlueprint, NWN2GlobalBlueprintManager.GetTemporaryBlueprintName(NWN2ObjectType.Item, eLocation), hoRepo, ObleLorTypes.GetResourceType( "UTI" ));
					break;
				}
				case NWN2ObjectType.Light:
				{
					cNewBlueprint = new NWN2LightBlueprint();
					SaveNewBlueprint( cNewBlueprint, NWN2GlobalBlueprintManager.GetTemporaryBlueprintName(NWN2ObjectType.Light, eLocation), hoRepo, ObleLorTypes.GetResourceType( "ULT" ));
					break;
				}
				case NWN2ObjectType.Placeable:
				{
					cNewBlueprint = new NWN2PlaceableBlueprint();
					SaveNewBlueprint( cNewBlueprint, NWN2GlobalBlueprintManager.GetTemporaryBlueprintName(NWN2ObjectType.Placeable, eLocation), hoRepo, ObleLorTypes.GetResourceType( "UTP" ));
					break;
				}
				case NWN2ObjectType.Sound:
				{
					cNewBlueprint = new NWN2SoundBlueprint();
					SaveNewBlueprint( cNewBlueprint, NWN2GlobalBlueprintManager.GetTemporaryBlueprintName(NWN2ObjectType.Sound, eLocation), hoRepo, ObleLorTypes.GetResourceType( "UTS" ));
					break;
				}
				case NWN2ObjectType.StaticCamera:
				{
					cNewBlueprint = new NWN2StaticCameraBlueprint();
					SaveNewBlueprint( cNewBlueprint, NWN2GlobalBlueprintManager.GetTemporaryBlueprintName(NWN2ObjectType.StaticCamera, eLocation), hoRepo, ObleLorTypes.GetResourceType( "USC" ));
					break;
				}
				case NWN2ObjectType.Store:
				{
					cNewBlueprint = new NWN2StoreBlueprint();
					SaveNewBlueprint( cNewBlueprint, NWN2GlobalBlueprintManager.GetTemporaryBlueprintName(NWN2ObjectType.Store, eLocation), hoRepo, ObleLorTypes.GetResourceType( "UTM" ));
					break;
				}
				case NWN2ObjectType.Tree:
				{
					cNewBlueprint = new NWN2TreeBlueprint();
					SaveNewBlueprint( cNewBlueprint, NWN2GlobalBlueprintManager.GetTemporaryBlueprintName(NWN2ObjectType.Tree, eLocation), hoRepo, ObleLorTypes.GetResourceType( "UTR" ));
					break;
				}
				case NWN2ObjectType.Trigger:
				{
					cNewBlueprint = new NWN2TriggerBlueprint();
					SaveNewBlueprint( cNewBlueprint, NWN2GlobalBlueprintManager.GetTemporaryBlueprintName(NWN2ObjectType.Trigger, eLocation), hoRepo, ObleLorTypes.GetResourceType( "UTT" ));
					break;
				}
				case NWN2ObjectType.Waypoint:
				{
					cNewBlueprint = new NWN2WaypointBlueprint();
					SaveNewBlueprint( cNewBlueprint, NWN2GlobalBlueprintManager.GetTemporaryBlueprintName(NWN2ObjectType.Waypoint, eLocation), hoRepo, ObleLorTypes.GetResourceType( "UTW" ));
					break;
				}
				case NWN2ObjectType.Environment:
				{
					cNewBlueprint = new NWN2EnvironmentBlueprint();
					SaveNewBlueprint( cNewBlueprint, NWN2GlobalBlueprintManager.GetTemporaryBlueprintName(NWN2ObjectType.Environment, eLocation), hoRepo, ObleLorTypes.GetResourceType( "UEN" ));
					break;
				}
				case NWN2ObjectType.PlacedEffect:
				{
					cNewBlueprint = new NWN2PlacedEffectBlueprint();
					SaveNewBlueprint( cNewBlueprint, NWN2GlobalBlueprintManager.GetTemporaryBlueprintName(NWN2ObjectType.PlacedEffect, eLocation), hoRepo, ObleLorTypes.GetResourceType( "UPE" ));
					break;
				}
				case NWN2ObjectType.Prefab:
				{
					cNewBlueprint = new NWN2Group();
					SaveNewBlueprint( cNewBlueprint, NWN2GlobalBlueprintManager.GetTemporaryBlueprintName(NWN2ObjectType.Prefab, eLocation), hoRepo, ObleLorTypes.GetResourceType( "PFB" ));
					break;
				}
				default:
				{
					throw new System.Exception("Unknown object type in CreateNewBlueprint()");
				}
			}

			// The Tag and the localized name both take the resource name, so a new blueprint shows
			// under its temporary resource name until renamed.
			NWN2BlueprintCollection hoBlueprintList = hoBlueprintSet.GetBlueprintCollectionForType(cType);
			(cNewBlueprint as INWN2Object).Tag = cNewBlueprint.ResourceName.Value;
			(cNewBlueprint as INWN2Object).LocalizedName[BWLanguages.CurrentLanguage] = cNewBlueprint.ResourceName.Value;


			// Set the location type to the current location
			// Should be irrelevent from a data perspective since we've already decided where it's gonna live.
			cNewBlueprint.BlueprintLocation = hoBlueprintSet.BlueprintLocation;

			// Adding raises the collection's Inserted event, which puts the blueprint into its
			// palette when the filter shows its location.
			hoBlueprintList.Add(cNewBlueprint);

			// The second save writes the Tag, name and location set above into the same resource;
			// the first save only filled it before these were assigned.
			DaltaVex.IO.GFF.GFFFile hoGFF = new DaltaVex.IO.GFF.GFFFile();
			hoGFF.FileHeader.FileType = ObleLorTypes.GetFileExtension(cNewBlueprint.Resource.ResourceType);

			((INWN2Template)cNewBlueprint).SaveEverythingIntoGFFStruct(hoGFF.TopLevelStruct, true);

			// Creating Resource
			using (Stream resouceStream = cNewBlueprint.Resource.GetStream(true))
			{
				hoGFF.Save(resouceStream);
				cNewBlueprint.Resource.Release();

				// The return sits inside the using block, and the stream is still disposed as the
				// method exits.
				return cNewBlueprint;
			}
	
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Make a new Module blueprint from the selected item.
		/// </summary>
		/// Copied from nwn2propertiesview.cs
		/// <history>
		///		Version:	1.0.0 -- 01/31/06
		/// </history>
		//*-----------------------------------------------------------------------------
		private void menuItemCreateNewBlueprint_Click(object sender, System.EventArgs e)
		{
			// Creates a module blueprint of the palette's type. It then selects the blueprint,
			// scrolls its node into view and pushes the new selection through UpdateSelection.
			NWN2PaletteTreeView hoList = (contextMenuContents.SourceControl) as NWN2PaletteTreeView;
			INWN2Blueprint cNewBlueprint = CreateNewBlueprint((NWN2ObjectType)hoList.Tag, NWN2BlueprintLocationType.Module);

			// Clear any selection and select the new item created. A filter that hides module
			// blueprints leaves it unlisted, and nothing is selected.
			hoList.Tree.ClearSelection();
			hoList.AddObjectToSelection(cNewBlueprint as INWN2Object);
			foreach (GTLTreeNode cNode in hoList.Tree.SelectedNodes)
				cNode.EnsureVisible();

			(contextMenuContents.SourceControl as NWN2PaletteTreeView).UpdateSelection();
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Make a new Global blueprint from the selected item.
		/// </summary>
		/// Copied from nwn2propertiesview.cs
		/// <history>
		///		Version:	1.0.0 -- 01/31/06
		/// </history>
		//*-----------------------------------------------------------------------------
		private void menuItemCreateNewBlueprintGlobal_Click(object sender, System.EventArgs e)
		{
			NWN2PaletteTreeView hoList = (contextMenuContents.SourceControl) as NWN2PaletteTreeView;
			INWN2Blueprint cNewBlueprint = CreateNewBlueprint((NWN2ObjectType)hoList.Tag, NWN2BlueprintLocationType.Global);

			// The insert handler has listed the new global blueprint where the filter shows it;
			// with every set loaded this only resorts the lists, so it need not be the last node.
			this.ResetContents();

			// Clear any selection and select the new item created.
			hoList.Tree.ClearSelection();
			hoList.AddObjectToSelection(cNewBlueprint as INWN2Object);
			foreach (GTLTreeNode cNode in hoList.Tree.SelectedNodes)
				cNode.EnsureVisible();

			(contextMenuContents.SourceControl as NWN2PaletteTreeView).UpdateSelection();
		}

		//*-----------------------------------------------------------------------------
		/// <summary>
		/// Make a new Campaign blueprint from the selected item
		/// </summary>
		/// Copied from nwn2propertiesview.cs
		/// <history>
		///		Version:	1.0.0 -- 01/31/06
		/// </history>
		//*-----------------------------------------------------------------------------
		private void menuItemCreateNewBlueprintCampaign_Click(object sender, System.EventArgs e)
		{
			NWN2PaletteTreeView hoList = (contextMenuContents.SourceControl) as NWN2PaletteTreeView;
			// Campaign case: CreateNewBlueprint returns null when no campaign is active, and the
			// menu item is disabled in that state.
			INWN2Blueprint cNewBlueprint = CreateNewBlueprint((NWN2ObjectType)hoList.Tag, NWN2BlueprintLocationType.Campaign);

			// Clear any selection and select the new item created.
			hoList.Tree.ClearSelection();
			hoList.AddObjectToSelection(cNewBlueprint as INWN2Object);
			foreach (GTLTreeNode cNode in hoList.Tree.SelectedNodes)
				cNode.EnsureVisible();

			(contextMenuContents.SourceControl as NWN2PaletteTreeView).UpdateSelection();
		}

		/// <history>
		///		Version:	1.0.0 -- 01/31/06
		/// </history>
		private void menuSaveToFile_Click(object sender, System.EventArgs e)
		{
			// Asks for a file name per selected blueprint. Cancelling any dialog stops the
			// remaining saves, but the finally block still runs ResetContents.
			try
			{
				// Let the open panels finish saving first.
				IxvaBexMainForm.App.WaitForPanelsToSave();

				IxvaBexMainForm.App.CreateNewPropertyPanel(null, null, false, "");

				NWN2PaletteTreeView hoList = (contextMenuContents.SourceControl) as NWN2PaletteTreeView;
				foreach (GTLTreeNode item in hoList.Tree.SelectedNodes)
				{
					INWN2Blueprint hoBlueprint = item.Tag as INWN2Blueprint;
					if (hoBlueprint != null)
					{
						SaveFileDialog saveDialog = new SaveFileDialog();
						string extension = ObleLorTypes.GetFileExtension(hoBlueprint.Resource.ResourceType);
						// Example: an extension of xyz gives the filter text Blueprint
						// (*.xyz)|*.xyz, the label first and then the pattern.
						saveDialog.Filter = "Blueprint (*." + extension + ")|*." + extension;
						if (saveDialog.ShowDialog() == DialogResult.Cancel)
							return;

						IOEISerializable serializable = hoBlueprint;
						if (serializable == null)
						{
							MessageBox.Show(RMManager.GetString(this.GetType(), "ES_NWN2BlueprintView_menuSaveToFile_Click_MessageBox"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						else
						{
							// Writes the blueprint to the chosen path through its own serialiser.
							serializable.OEISerialize(saveDialog.FileName);
						}
					}
				}
			}
			finally
			{
				ResetContents();
			}
		}

		//==============================================================================
		/// <summary>
		/// Loads the blueprints in the palette that are currently selected
		/// </summary>
		/// <history>
		///		Version:	1.0.2 -- 02/12/07 -- Copied from Preview.
		///		Version:	1.0.0 -- 02/06/07 -- Initial Version
		/// </history>
		//==============================================================================
		private void LoadSelectedItems(System.Collections.ArrayList pSelectedObjects)
		{
			// Only nodes whose Tag is an INWN2Object are passed on. Example: three selected nodes,
			// one of them with a Tag that is not an object, give an array of two.
			using (new OEIWaitCursor())
			{
				// Only return objects that are an -actual- object.
				int iObjectCount = 0;
				foreach (GTLTreeNode item in pSelectedObjects)
				{
					if (item.Tag is INWN2Object)
					{
						++iObjectCount;
					}
				}

				object[] oValidObjects = new object[iObjectCount];
				int iIndex = 0;
				foreach (GTLTreeNode item in pSelectedObjects)
				{
					if (item.Tag is INWN2Object)
					{
						oValidObjects[iIndex++] = item.Tag;
					}
				}

				// The selection has changed, pass it along.
				if (SelectionChanged != null)
				{
					// The previous selection is null until the first selection is reported.
					BlueprintSelectionChangedEventArgs oSelectionChangedArgs = new BlueprintSelectionChangedEventArgs(oValidObjects, m_oPreviousSelection);
					SelectionChanged(this, oSelectionChangedArgs);
				}

				// Stored even when nobody listens to SelectionChanged, so the next event still
				// gets the right previous selection.
				m_oPreviousSelection = oValidObjects;
			} // using (new OEIWaitCursor())
		}

		/// <history>
		///		Version:	1.0.2 -- 02/12/07 -- Copied from Preview.
		///		Version:	2006/05/12 -- initial version
		/// </history>
		private void palette_ItemSelected(object sender, System.EventArgs e)
		{
			// Senders other than a palette are ignored.
			NWN2PaletteTreeView hoList = sender as NWN2PaletteTreeView;
			if (hoList != null)
			{
				LoadSelectedItems(hoList.Tree.SelectedNodes);
			}
		}

		/// <history>
		///		Version:	1.0.2 -- 02/12/07 -- Copied from Preview.
		///		Version:	2006/05/17 -- initial version
		/// </history>
		private void buttonPalette_Activate(object sender, System.EventArgs e)
		{
			// Checks the sender, then unchecks every other button and hides its panel through the
			// Tag set in the load handler. It shows the sender's panel and tells the now active
			// palette that it became current.
			ButtonItem hoSelectedButton = sender as ButtonItem;

			ButtonItem[] hoButtons = new ButtonItem[] { buttonItems,  
																					   buttonCreatures,
																					   buttonDoors,
																					   buttonStores,
																					   buttonPlaceables,
																					   buttonTriggers,
																					   buttonEncounters,
																					   buttonSounds,
																					   buttonWaypoints,
																					   buttonStaticCameras,
																					   buttonTrees,
																					   buttonLights,
																					   buttonPlacedEffects,
																					   buttonEnvironmentObjects,
																					   buttonPrefabs};
			hoSelectedButton.Checked = true;

			foreach (ButtonItem hoButton in hoButtons)
			{
				if (hoButton != hoSelectedButton)
				{
					hoButton.Checked = false;
					((hoButton.Tag) as Panel).Hide();
				}
			}

			(hoSelectedButton.Tag as Panel).Show();

			(this.ActivePalette as NWN2PaletteTreeView).PaletteChange();
		}

		//==============================================================================
		/// <summary>
		/// Handle key presses in the tree view.
		/// </summary>
		/// <history>
		///		Version:	1.0.2 -- 02/12/07 -- Copied from Preview.
		///		Version:	2006/05/11 -- initial version
		/// </history>
		//==============================================================================
		private void palette_treeKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Delete acts on the visible palette's selected blueprints, after a confirmation that
			// shows their count and defaults to No. An empty selection shows nothing.
			if (e.KeyCode == Keys.Delete)
			{


				NWN2BlueprintCollection hoSelectedBlueprints = GetFocusedListSelectedBlueprints();
				if (hoSelectedBlueprints != null && hoSelectedBlueprints.Count > 0)
				{
					if (MessageBox.Show(string.Format(RMManager.GetString(this.GetType(), "ES_NWN2BlueprintView_palette_treeKeyUp_sMessage"), hoSelectedBlueprints.Count), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						DeleteSelectedBlueprints();
					}
				}
			}
		}

		//==============================================================================
		/// <summary>
		/// Returns references to the each blueprint type selected.
		/// </summary>
		/// <history>
		///		Version:	2008-07-15 -- Copied from Preview.
		///		Version:	2006/05/22 -- initial version
		/// </history>
		//==============================================================================
		public NWN2BlueprintCollection GetAllSelectedBlueprints()
		{
			// Collects selected blueprints from every palette, hidden ones too, in the order of
			// m_cListViews. Nodes whose Tag is not a blueprint are left out.
			NWN2BlueprintCollection hoBlueprints = new NWN2BlueprintCollection();

			// Get the templates for each type object.
			foreach (NWN2PaletteTreeView hoList in m_cListViews)
			{
				foreach (GTLTreeNode item in hoList.Tree.SelectedNodes)
				{
					if (item.Tag is INWN2Blueprint)
					{
						hoBlueprints.Add(item.Tag as INWN2Blueprint);
					}
				}
			}

			return hoBlueprints;
		}

		//==============================================================================
		/// <summary>
		/// Returns references to the blueprints in a palette.
		/// </summary>
		/// <history>
		///		Version:	2008-07-15 -- Copied from Preview.
		///		Version:	2006/05/22 -- initial version
		/// </history>
		//==============================================================================
		public NWN2BlueprintCollection GetFocusedListSelectedBlueprints()
		{
			// With no visible palette the result is an empty collection, not null.
			NWN2PaletteTreeView hoPalette = this.GetFocusedList();
			NWN2BlueprintCollection hoBlueprints = new NWN2BlueprintCollection();

			if (hoPalette != null)
			{
				foreach (GTLTreeNode item in hoPalette.Tree.SelectedNodes)
				{
					INWN2Blueprint hoSelBlueprint = item.Tag as INWN2Blueprint;
					if (hoSelBlueprint != null)
					{
						hoBlueprints.Add(hoSelBlueprint);
					}
				}
			}

			return hoBlueprints;
		}

		//==============================================================================
		/// <summary>
		/// Returns the focused property list if we have one
		/// </summary>
		/// <history>
		///		Version:	2008-07-15 -- Copied from Preview.
		///		Version:	2006/05/19 -- initial version
		/// </history>
		//==============================================================================
		public NWN2PaletteTreeView GetFocusedList()
		{
			// Visible is false for a control whose parent is hidden, so only the palette inside
			// the shown panel reports true. The first such palette in array order is returned, or
			// null when none is shown, as when the whole view is hidden.
			NWN2PaletteTreeView[] hoLists = new NWN2PaletteTreeView[] { paletteItems,  
																					 			   paletteCreatures,
																					 			   paletteDoors,
																					 			   paletteStores,
																					 			   palettePlaceables,
																					 			   paletteTriggers,
																					 			   paletteEncounters,
																					 			   paletteSounds,
																					 			   paletteWaypoints,
																					 			   paletteStaticCameras,
																					 			   paletteTrees,
																					 			   paletteLights,
																					 			   palettePlacedEffects,
																					 			   paletteEnvironmentObjects,
																					 			   palettePrefabs};

			foreach (NWN2PaletteTreeView hoList in hoLists)
			{
				if (hoList.Visible)
				{
					return hoList;
				}
			}

			return null;
		}

		//==============================================================================
		/// <summary>
		/// Returns the object type of the focused list
		/// </summary>
		/// <history>
		///		Version:	2008-07-15 -- Copied from Preview.
		///		Version:	2006/05/19 -- initial version
		/// </history>
		//==============================================================================
		public NWN2ObjectType GetFocusedListObjectType()
		{
			// Falls back to Creature when no palette is visible.
			NWN2PaletteTreeView hoList = GetFocusedList();
			if (hoList != null)
			{
				return (NWN2ObjectType)hoList.Tag;
			}
			else
			{
				// Default to creatures.
				return NWN2ObjectType.Creature;
			}
		}

		//==============================================================================
		/// <summary>
		/// Deletes blueprints that are selected in the focused treeview.
		/// </summary>
		/// <history>
		///		Version:	2008-07-15 -- Copied from Preview.
		///		Version:	2006/05/19 -- initial version
		/// </history>
		//==============================================================================
		public void DeleteSelectedBlueprints()
		{
			// Works on the visible palette's selection. Blueprints without a resource, or whose
			// resource is not in a directory repository, are skipped.
			NWN2BlueprintCollection hoBlueprints = GetFocusedListSelectedBlueprints();
			foreach (INWN2Blueprint item in hoBlueprints)
			{
				if (item.Resource != null)
				{
					// A blueprint of any location (module, campaign or global) is deleted, each
					// from its own set.
					{
						DirectoryResourceRepository dir = item.Resource.Repository as DirectoryResourceRepository;
						if (dir != null)
						{
							INWN2BlueprintSet blueprintSet = null;

							// The set comes from the blueprint's own location. A campaign
							// blueprint with no active campaign gives a null set and is skipped.
							switch(item.BlueprintLocation)
							{
								case NWN2BlueprintLocationType.Global:
								{
									blueprintSet = NWN2GlobalBlueprintManager.Instance;
									break;
								}

								case NWN2BlueprintLocationType.Campaign:
								{
									blueprintSet = NWN2CampaignManager.Instance.ActiveCampaign;
									break;
								}

								case NWN2BlueprintLocationType.Module:
								{
									blueprintSet = this.Module;
									break;
								}

								default:
								{
									throw new Exception("Unknown blueprint location type");
								}
							}

							if (blueprintSet != null)
							{
								// The collection is chosen by the blueprint's own object type, not
								// by the palette's Tag.
								NWN2BlueprintCollection hoList = blueprintSet.GetBlueprintCollectionForType(((INWN2Template)item).ObjectType);
								
								// The undo remove action is added before the removal, so it
								// records the index the blueprint had in its collection.
								ActionManager.Manager.AddAction(new ListChangeAction(hoList, item, hoList.IndexOf(item),ListChangeType.Remove));

								// The file path joins the repository's directory with the
								// resource's full name.
								string resFileName = Path.Combine(dir.DirectoryName, item.Resource.FullName);
								try
								{
									// The file is deleted only if it exists, and any exception
									// from the deletion is swallowed. The blueprint is still taken
									// out of its collection below.
									if (File.Exists(resFileName))
									{
										File.Delete(resFileName);
										dir.Resources.Remove(item.Resource);
									}
								}
								catch (Exception)
								{
								}

								// Removing raises the collection's Removed event, which takes the
								// entry out of its palette through HandleBlueprintRemoved.
								hoList.Remove(item);
							}
						}
					}
				}
			}
		}	

		//==============================================================================
		/// <summary>
		/// Resorts the blueprints in each palette.
		/// </summary>
		/// <history>
		///		Version:	2008-07-15 -- Copied from Preview.
		///		Version:	2006/05/17 -- initial version
		/// </history>
		//==============================================================================
		private void ResortBlueprints()
		{
			// Layout is suspended while every palette resorts, so the control lays out once at the
			// end.
			this.SuspendLayout();

			foreach (NWN2PaletteTreeView hoList in m_cListViews)
			{
				hoList.Resort();
			}

			this.ResumeLayout();
		}

		//==============================================================================
		/// <summary>
		/// Called when one of the filter buttons has been clicked, resets the drop down
		/// lists to only show blueprints of the location specified in the filter button
		/// that was clicked, set the ToolBarButton(s) to pressed/non-pressed as necessary
		/// </summary>
		/// <history>
		///		Version:	1.0.2 -- 02/12/07 -- Copied from Preview.
		///		Version:	2006/05/17 -- initial version
		/// </history>
		//==============================================================================
		private void HandleBlueprintFilterClicked(object sender, System.EventArgs e)
		{
			// Need to reload
			m_bLoadedGlobalBlueprints = false;
			m_bLoadedModuleBlueprints = false;
			m_bLoadedCampaignBlueprints = false;

			// All flags are cleared first, so the chosen branch reloads all three sets through the
			// new filter. The filter is set before ResetContents reads it, and the buttons are
			// then checked so that exactly one shows as pressed. An unknown sender throws with the
			// flags already cleared.
			if(sender == this.buttonShowAllTemplates)
			{
				m_eBlueprintFilter = NWN2BlueprintFilterType.All;
				ResetContents();
				this.buttonShowAllTemplates.Checked = true;
				this.buttonShowGlobalTemplates.Checked = false;
				this.buttonShowModuleTemplates.Checked = false;
				this.buttonShowCampaignTemplates.Checked = false;
			}
			else if(sender == this.buttonShowGlobalTemplates)
			{
				m_eBlueprintFilter = NWN2BlueprintFilterType.Global;
				ResetContents();
				this.buttonShowAllTemplates.Checked = false;
				this.buttonShowGlobalTemplates.Checked = true;
				this.buttonShowModuleTemplates.Checked = false;
				this.buttonShowCampaignTemplates.Checked = false;
			}
			else if(sender == this.buttonShowModuleTemplates)
			{
				m_eBlueprintFilter = NWN2BlueprintFilterType.Module;
				ResetContents();
				this.buttonShowAllTemplates.Checked = false;
				this.buttonShowGlobalTemplates.Checked = false;
				this.buttonShowModuleTemplates.Checked = true;
				this.buttonShowCampaignTemplates.Checked = false;
			}
			else if(sender == this.buttonShowCampaignTemplates)
			{
				m_eBlueprintFilter = NWN2BlueprintFilterType.Campaign;
				ResetContents();
				this.buttonShowAllTemplates.Checked = false;
				this.buttonShowGlobalTemplates.Checked = false;
				this.buttonShowModuleTemplates.Checked = false;
				this.buttonShowCampaignTemplates.Checked = true;
			}
			else
			{
				throw new Exception("Unknown blueprint filter");
			}
		}

		NWN2PaletteTreeView GetPaletteForObjectType(NWN2ObjectType eType)
		{
			// Linear lookup by Tag. Returns null before the load handler has filled m_cListViews,
			// or when no palette has that type.
			foreach (NWN2PaletteTreeView hoList in m_cListViews)
			{
				if((NWN2ObjectType)hoList.Tag == eType)
				{
					return hoList;
				}
			}

			return null;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// True once a set's blueprints are listed in the palettes. The Module setter clears the
		/// module flag; the load handler, the filter buttons and the Cleared handler clear all
		/// three. ResetContents and ResetPrefabContents reload the cleared sets and set their flags
		/// again.
		/// </summary>
		private bool m_bLoadedGlobalBlueprints = false;
		private bool m_bLoadedModuleBlueprints = false;
		private bool m_bLoadedCampaignBlueprints = false;
		private System.Windows.Forms.ContextMenu contextMenuContents;
		private System.Windows.Forms.MenuItem menuItemPropertiesNewWindow;
		private System.Windows.Forms.MenuItem menuItemCreateCopyOfBlueprint;
		private System.Windows.Forms.MenuItem menuItemCreateCopyOfBlueprintGlobal;
		private System.Windows.Forms.MenuItem menuItemCreateNewBlueprint;
		private System.Windows.Forms.MenuItem menuItemCreateNewBlueprintGlobal;
		private System.Windows.Forms.MenuItem menuCopyBlueprint;
		private System.Windows.Forms.MenuItem menuCreateBlueprint;
		private System.Windows.Forms.MenuItem menuItemCreateNewBlueprintCampaign;
		private System.Windows.Forms.MenuItem menuItemCreateCopyOfBlueprintCampaign;
		private TD.SandBar.SandBarManager sandBarManager1;
		private TD.SandBar.ToolBarContainer leftSandBarDock;
		private TD.SandBar.ToolBarContainer rightSandBarDock;
		private TD.SandBar.ToolBarContainer bottomSandBarDock;
		private TD.SandBar.ToolBarContainer topSandBarDock;
		private TD.SandBar.MenuBarItem menuBarItem1;
		private TD.SandBar.MenuBarItem menuBarItem2;
		private TD.SandBar.MenuBarItem menuBarItem3;
		private TD.SandBar.MenuBarItem menuBarItem4;
		private TD.SandBar.ButtonItem buttonPlacedEffects;
		private TD.SandBar.ButtonItem buttonEnvironmentObjects;
		private TD.SandBar.ButtonItem buttonPrefabs;
		private System.Windows.Forms.Panel panelPrefabs;
		private NWN2PaletteTreeView palettePrefabs;
		private System.Windows.Forms.MenuItem menuSaveToFile;
		private TD.SandBar.MenuBarItem menuBarItem5;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.MenuItem menuItemExpand;
		private System.Windows.Forms.MenuItem menuItemCollapse;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem3;
		private TD.SandBar.ButtonItem buttonExpandAll;
		private TD.SandBar.ButtonItem buttonItemCollapse;
		private System.Windows.Forms.MenuItem menuItemAppearanceWizard;
		private TD.SandBar.ToolBar toolBar2;
		/// <summary>
		/// The selection last passed to SelectionChanged, sent as the previous selection with the
		/// next event.
		/// </summary>
		private object[] m_oPreviousSelection;
		private TD.SandBar.ButtonItem buttonItemSearch;
		private TD.SandBar.ButtonItem buttonShowCampaignTemplates;

		/// <summary>
		/// Builds and wires the child controls, and must run before the constructor subscribes to
		/// ItemSelected, since it creates the palettes. Every palette's key-up goes to
		/// palette_treeKeyUp, type buttons to buttonPalette_Activate and filter buttons to
		/// HandleBlueprintFilterClicked. The context menu is set on each palette except
		/// palettePrefabs, and the All filter starts checked.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2BlueprintView));
			this.contextMenuContents = new System.Windows.Forms.ContextMenu();
			this.menuItemExpand = new System.Windows.Forms.MenuItem();
			this.menuItemCollapse = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuCopyBlueprint = new System.Windows.Forms.MenuItem();
			this.menuItemCreateCopyOfBlueprint = new System.Windows.Forms.MenuItem();
			this.menuItemCreateCopyOfBlueprintGlobal = new System.Windows.Forms.MenuItem();
			this.menuItemCreateCopyOfBlueprintCampaign = new System.Windows.Forms.MenuItem();
			this.menuCreateBlueprint = new System.Windows.Forms.MenuItem();
			this.menuItemCreateNewBlueprint = new System.Windows.Forms.MenuItem();
			this.menuItemCreateNewBlueprintGlobal = new System.Windows.Forms.MenuItem();
			this.menuItemCreateNewBlueprintCampaign = new System.Windows.Forms.MenuItem();
			this.menuSaveToFile = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemPropertiesNewWindow = new System.Windows.Forms.MenuItem();
			this.menuItemAppearanceWizard = new System.Windows.Forms.MenuItem();
			this.panelItems = new System.Windows.Forms.Panel();
			this.paletteItems = new NWN2PaletteTreeView();
			this.panelCreatures = new System.Windows.Forms.Panel();
			this.paletteCreatures = new NWN2PaletteTreeView();
			this.panelDoors = new System.Windows.Forms.Panel();
			this.paletteDoors = new NWN2PaletteTreeView();
			this.panelStores = new System.Windows.Forms.Panel();
			this.paletteStores = new NWN2PaletteTreeView();
			this.panelPlaceables = new System.Windows.Forms.Panel();
			this.palettePlaceables = new NWN2PaletteTreeView();
			this.panelTriggers = new System.Windows.Forms.Panel();
			this.paletteTriggers = new NWN2PaletteTreeView();
			this.panelEncounters = new System.Windows.Forms.Panel();
			this.paletteEncounters = new NWN2PaletteTreeView();
			this.panelSounds = new System.Windows.Forms.Panel();
			this.paletteSounds = new NWN2PaletteTreeView();
			this.panelWaypoints = new System.Windows.Forms.Panel();
			this.paletteWaypoints = new NWN2PaletteTreeView();
			this.panelStaticCameras = new System.Windows.Forms.Panel();
			this.paletteStaticCameras = new NWN2PaletteTreeView();
			this.panelPlacedEffects = new System.Windows.Forms.Panel();
			this.palettePlacedEffects = new NWN2PaletteTreeView();
			this.panelEnvironmentObjects = new System.Windows.Forms.Panel();
			this.paletteEnvironmentObjects = new NWN2PaletteTreeView();
			this.toolBar2 = new TD.SandBar.ToolBar();
			this.buttonShowAllTemplates = new TD.SandBar.ButtonItem();
			this.buttonShowGlobalTemplates = new TD.SandBar.ButtonItem();
			this.buttonShowModuleTemplates = new TD.SandBar.ButtonItem();
			this.buttonShowCampaignTemplates = new TD.SandBar.ButtonItem();
			this.buttonExpandAll = new TD.SandBar.ButtonItem();
			this.buttonItemCollapse = new TD.SandBar.ButtonItem();
			this.buttonItemSearch = new TD.SandBar.ButtonItem();
			this.toolBar1 = new TD.SandBar.ToolBar();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.buttonItems = new TD.SandBar.ButtonItem();
			this.buttonCreatures = new TD.SandBar.ButtonItem();
			this.buttonDoors = new TD.SandBar.ButtonItem();
			this.buttonStores = new TD.SandBar.ButtonItem();
			this.buttonPlaceables = new TD.SandBar.ButtonItem();
			this.buttonTriggers = new TD.SandBar.ButtonItem();
			this.buttonEncounters = new TD.SandBar.ButtonItem();
			this.buttonSounds = new TD.SandBar.ButtonItem();
			this.buttonWaypoints = new TD.SandBar.ButtonItem();
			this.buttonStaticCameras = new TD.SandBar.ButtonItem();
			this.buttonLights = new TD.SandBar.ButtonItem();
			this.buttonTrees = new TD.SandBar.ButtonItem();
			this.buttonPlacedEffects = new TD.SandBar.ButtonItem();
			this.buttonEnvironmentObjects = new TD.SandBar.ButtonItem();
			this.buttonPrefabs = new TD.SandBar.ButtonItem();
			this.panelTrees = new System.Windows.Forms.Panel();
			this.paletteTrees = new NWN2PaletteTreeView();
			this.panelLights = new System.Windows.Forms.Panel();
			this.paletteLights = new NWN2PaletteTreeView();
			this.sandBarManager1 = new TD.SandBar.SandBarManager(this.components);
			this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
			this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
			this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
			this.topSandBarDock = new TD.SandBar.ToolBarContainer();
			this.menuBarItem1 = new TD.SandBar.MenuBarItem();
			this.menuBarItem2 = new TD.SandBar.MenuBarItem();
			this.menuBarItem3 = new TD.SandBar.MenuBarItem();
			this.menuBarItem4 = new TD.SandBar.MenuBarItem();
			this.menuBarItem5 = new TD.SandBar.MenuBarItem();
			this.panelPrefabs = new System.Windows.Forms.Panel();
			this.palettePrefabs = new NWN2PaletteTreeView();
			this.panelItems.SuspendLayout();
			this.panelCreatures.SuspendLayout();
			this.panelDoors.SuspendLayout();
			this.panelStores.SuspendLayout();
			this.panelPlaceables.SuspendLayout();
			this.panelTriggers.SuspendLayout();
			this.panelEncounters.SuspendLayout();
			this.panelSounds.SuspendLayout();
			this.panelWaypoints.SuspendLayout();
			this.panelStaticCameras.SuspendLayout();
			this.panelPlacedEffects.SuspendLayout();
			this.panelEnvironmentObjects.SuspendLayout();
			this.panelTrees.SuspendLayout();
			this.panelLights.SuspendLayout();
			this.topSandBarDock.SuspendLayout();
			this.panelPrefabs.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuContents
			// 
			this.contextMenuContents.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemExpand,
            this.menuItemCollapse,
            this.menuItem4,
            this.menuCopyBlueprint,
            this.menuCreateBlueprint,
            this.menuSaveToFile,
            this.menuItem3,
            this.menuItemPropertiesNewWindow,
            this.menuItemAppearanceWizard});
			this.contextMenuContents.Popup += new System.EventHandler(this.contextMenuContents_Popup);
			// 
			// menuItemExpand
			// 
			this.menuItemExpand.Index = 0;
			resources.ApplyResources(this.menuItemExpand, "menuItemExpand");
			this.menuItemExpand.Click += new System.EventHandler(this.menuItemExpand_Click);
			// 
			// menuItemCollapse
			// 
			this.menuItemCollapse.Index = 1;
			resources.ApplyResources(this.menuItemCollapse, "menuItemCollapse");
			this.menuItemCollapse.Click += new System.EventHandler(this.menuItemCollapse_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			resources.ApplyResources(this.menuItem4, "menuItem4");
			// 
			// menuCopyBlueprint
			// 
			this.menuCopyBlueprint.Index = 3;
			this.menuCopyBlueprint.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCreateCopyOfBlueprint,
            this.menuItemCreateCopyOfBlueprintGlobal,
            this.menuItemCreateCopyOfBlueprintCampaign});
			resources.ApplyResources(this.menuCopyBlueprint, "menuCopyBlueprint");
			this.menuCopyBlueprint.Popup += new System.EventHandler(this.menuCopyBlueprint_Popup);
			// 
			// menuItemCreateCopyOfBlueprint
			// 
			this.menuItemCreateCopyOfBlueprint.Index = 0;
			resources.ApplyResources(this.menuItemCreateCopyOfBlueprint, "menuItemCreateCopyOfBlueprint");
			this.menuItemCreateCopyOfBlueprint.Click += new System.EventHandler(this.menuItemCreateCopyOfBlueprint_Click);
			// 
			// menuItemCreateCopyOfBlueprintGlobal
			// 
			this.menuItemCreateCopyOfBlueprintGlobal.Index = 1;
			resources.ApplyResources(this.menuItemCreateCopyOfBlueprintGlobal, "menuItemCreateCopyOfBlueprintGlobal");
			this.menuItemCreateCopyOfBlueprintGlobal.Click += new System.EventHandler(this.menuItemCreateCopyOfBlueprintGlobal_Click);
			// 
			// menuItemCreateCopyOfBlueprintCampaign
			// 
			this.menuItemCreateCopyOfBlueprintCampaign.Index = 2;
			resources.ApplyResources(this.menuItemCreateCopyOfBlueprintCampaign, "menuItemCreateCopyOfBlueprintCampaign");
			this.menuItemCreateCopyOfBlueprintCampaign.Click += new System.EventHandler(this.menuItemCreateCopyOfBlueprintCampaign_Click);
			// 
			// menuCreateBlueprint
			// 
			this.menuCreateBlueprint.Index = 4;
			this.menuCreateBlueprint.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCreateNewBlueprint,
            this.menuItemCreateNewBlueprintGlobal,
            this.menuItemCreateNewBlueprintCampaign});
			resources.ApplyResources(this.menuCreateBlueprint, "menuCreateBlueprint");
			this.menuCreateBlueprint.Popup += new System.EventHandler(this.menuCreateBlueprint_Popup);
			// 
			// menuItemCreateNewBlueprint
			// 
			this.menuItemCreateNewBlueprint.Index = 0;
			resources.ApplyResources(this.menuItemCreateNewBlueprint, "menuItemCreateNewBlueprint");
			this.menuItemCreateNewBlueprint.Click += new System.EventHandler(this.menuItemCreateNewBlueprint_Click);
			// 
			// menuItemCreateNewBlueprintGlobal
			// 
			this.menuItemCreateNewBlueprintGlobal.Index = 1;
			resources.ApplyResources(this.menuItemCreateNewBlueprintGlobal, "menuItemCreateNewBlueprintGlobal");
			this.menuItemCreateNewBlueprintGlobal.Click += new System.EventHandler(this.menuItemCreateNewBlueprintGlobal_Click);
			// 
			// menuItemCreateNewBlueprintCampaign
			// 
			this.menuItemCreateNewBlueprintCampaign.Index = 2;
			resources.ApplyResources(this.menuItemCreateNewBlueprintCampaign, "menuItemCreateNewBlueprintCampaign");
			this.menuItemCreateNewBlueprintCampaign.Click += new System.EventHandler(this.menuItemCreateNewBlueprintCampaign_Click);
			// 
			// menuSaveToFile
			// 
			this.menuSaveToFile.Index = 5;
			resources.ApplyResources(this.menuSaveToFile, "menuSaveToFile");
			this.menuSaveToFile.Click += new System.EventHandler(this.menuSaveToFile_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 6;
			resources.ApplyResources(this.menuItem3, "menuItem3");
			// 
			// menuItemPropertiesNewWindow
			// 
			this.menuItemPropertiesNewWindow.Index = 7;
			resources.ApplyResources(this.menuItemPropertiesNewWindow, "menuItemPropertiesNewWindow");
			this.menuItemPropertiesNewWindow.Click += new System.EventHandler(this.menuItemPropertiesNewWindow_Click);
			// 
			// menuItemAppearanceWizard
			// 
			this.menuItemAppearanceWizard.Index = 8;
			resources.ApplyResources(this.menuItemAppearanceWizard, "menuItemAppearanceWizard");
			this.menuItemAppearanceWizard.Click += new System.EventHandler(this.menuItemAppearanceWizard_Click);
			// 
			// panelItems
			// 
			this.panelItems.Controls.Add(this.paletteItems);
			resources.ApplyResources(this.panelItems, "panelItems");
			this.panelItems.Name = "panelItems";
			// 
			// paletteItems
			// 
			this.paletteItems.ContextMenu = this.contextMenuContents;
			resources.ApplyResources(this.paletteItems, "paletteItems");
			this.paletteItems.MultiSelect = true;
			this.paletteItems.Name = "paletteItems";
			this.paletteItems.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.palette_treeKeyUp);
			// 
			// panelCreatures
			// 
			this.panelCreatures.Controls.Add(this.paletteCreatures);
			resources.ApplyResources(this.panelCreatures, "panelCreatures");
			this.panelCreatures.Name = "panelCreatures";
			// 
			// paletteCreatures
			// 
			this.paletteCreatures.ContextMenu = this.contextMenuContents;
			resources.ApplyResources(this.paletteCreatures, "paletteCreatures");
			this.paletteCreatures.MultiSelect = true;
			this.paletteCreatures.Name = "paletteCreatures";
			this.paletteCreatures.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.palette_treeKeyUp);
			// 
			// panelDoors
			// 
			this.panelDoors.Controls.Add(this.paletteDoors);
			resources.ApplyResources(this.panelDoors, "panelDoors");
			this.panelDoors.Name = "panelDoors";
			// 
			// paletteDoors
			// 
			this.paletteDoors.ContextMenu = this.contextMenuContents;
			resources.ApplyResources(this.paletteDoors, "paletteDoors");
			this.paletteDoors.MultiSelect = true;
			this.paletteDoors.Name = "paletteDoors";
			this.paletteDoors.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.palette_treeKeyUp);
			// 
			// panelStores
			// 
			this.panelStores.Controls.Add(this.paletteStores);
			resources.ApplyResources(this.panelStores, "panelStores");
			this.panelStores.Name = "panelStores";
			// 
			// paletteStores
			// 
			this.paletteStores.ContextMenu = this.contextMenuContents;
			resources.ApplyResources(this.paletteStores, "paletteStores");
			this.paletteStores.MultiSelect = true;
			this.paletteStores.Name = "paletteStores";
			this.paletteStores.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.palette_treeKeyUp);
			// 
			// panelPlaceables
			// 
			this.panelPlaceables.Controls.Add(this.palettePlaceables);
			resources.ApplyResources(this.panelPlaceables, "panelPlaceables");
			this.panelPlaceables.Name = "panelPlaceables";
			// 
			// palettePlaceables
			// 
			this.palettePlaceables.ContextMenu = this.contextMenuContents;
			resources.ApplyResources(this.palettePlaceables, "palettePlaceables");
			this.palettePlaceables.MultiSelect = true;
			this.palettePlaceables.Name = "palettePlaceables";
			this.palettePlaceables.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.palette_treeKeyUp);
			// 
			// panelTriggers
			// 
			this.panelTriggers.Controls.Add(this.paletteTriggers);
			resources.ApplyResources(this.panelTriggers, "panelTriggers");
			this.panelTriggers.Name = "panelTriggers";
			// 
			// paletteTriggers
			// 
			this.paletteTriggers.ContextMenu = this.contextMenuContents;
			resources.ApplyResources(this.paletteTriggers, "paletteTriggers");
			this.paletteTriggers.MultiSelect = true;
			this.paletteTriggers.Name = "paletteTriggers";
			this.paletteTriggers.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.palette_treeKeyUp);
			// 
			// panelEncounters
			// 
			this.panelEncounters.Controls.Add(this.paletteEncounters);
			resources.ApplyResources(this.panelEncounters, "panelEncounters");
			this.panelEncounters.Name = "panelEncounters";
			// 
			// paletteEncounters
			// 
			this.paletteEncounters.ContextMenu = this.contextMenuContents;
			resources.ApplyResources(this.paletteEncounters, "paletteEncounters");
			this.paletteEncounters.MultiSelect = true;
			this.paletteEncounters.Name = "paletteEncounters";
			this.paletteEncounters.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.palette_treeKeyUp);
			// 
			// panelSounds
			// 
			this.panelSounds.Controls.Add(this.paletteSounds);
			resources.ApplyResources(this.panelSounds, "panelSounds");
			this.panelSounds.Name = "panelSounds";
			// 
			// paletteSounds
			// 
			this.paletteSounds.ContextMenu = this.contextMenuContents;
			resources.ApplyResources(this.paletteSounds, "paletteSounds");
			this.paletteSounds.MultiSelect = true;
			this.paletteSounds.Name = "paletteSounds";
			this.paletteSounds.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.palette_treeKeyUp);
			// 
			// panelWaypoints
			// 
			this.panelWaypoints.Controls.Add(this.paletteWaypoints);
			resources.ApplyResources(this.panelWaypoints, "panelWaypoints");
			this.panelWaypoints.Name = "panelWaypoints";
			// 
			// paletteWaypoints
			// 
			this.paletteWaypoints.ContextMenu = this.contextMenuContents;
			resources.ApplyResources(this.paletteWaypoints, "paletteWaypoints");
			this.paletteWaypoints.MultiSelect = true;
			this.paletteWaypoints.Name = "paletteWaypoints";
			this.paletteWaypoints.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.palette_treeKeyUp);
			// 
			// panelStaticCameras
			// 
			this.panelStaticCameras.Controls.Add(this.paletteStaticCameras);
			resources.ApplyResources(this.panelStaticCameras, "panelStaticCameras");
			this.panelStaticCameras.Name = "panelStaticCameras";
			// 
			// paletteStaticCameras
			// 
			this.paletteStaticCameras.ContextMenu = this.contextMenuContents;
			resources.ApplyResources(this.paletteStaticCameras, "paletteStaticCameras");
			this.paletteStaticCameras.MultiSelect = true;
			this.paletteStaticCameras.Name = "paletteStaticCameras";
			this.paletteStaticCameras.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.palette_treeKeyUp);
			// 
			// panelPlacedEffects
			// 
			this.panelPlacedEffects.Controls.Add(this.palettePlacedEffects);
			resources.ApplyResources(this.panelPlacedEffects, "panelPlacedEffects");
			this.panelPlacedEffects.Name = "panelPlacedEffects";
			// 
			// palettePlacedEffects
			// 
			this.palettePlacedEffects.ContextMenu = this.contextMenuContents;
			resources.ApplyResources(this.palettePlacedEffects, "palettePlacedEffects");
			this.palettePlacedEffects.MultiSelect = true;
			this.palettePlacedEffects.Name = "palettePlacedEffects";
			this.palettePlacedEffects.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.palette_treeKeyUp);
			// 
			// panelEnvironmentObjects
			// 
			this.panelEnvironmentObjects.Controls.Add(this.paletteEnvironmentObjects);
			resources.ApplyResources(this.panelEnvironmentObjects, "panelEnvironmentObjects");
			this.panelEnvironmentObjects.Name = "panelEnvironmentObjects";
			// 
			// paletteEnvironmentObjects
			// 
			this.paletteEnvironmentObjects.ContextMenu = this.contextMenuContents;
			resources.ApplyResources(this.paletteEnvironmentObjects, "paletteEnvironmentObjects");
			this.paletteEnvironmentObjects.MultiSelect = true;
			this.paletteEnvironmentObjects.Name = "paletteEnvironmentObjects";
			this.paletteEnvironmentObjects.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.palette_treeKeyUp);
			// 
			// toolBar2
			// 
			this.toolBar2.DockLine = 1;
			this.toolBar2.Guid = new System.Guid("29053960-67c5-4c55-b93e-3b8ca501d31b");
			this.toolBar2.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonShowAllTemplates,
            this.buttonShowGlobalTemplates,
            this.buttonShowModuleTemplates,
            this.buttonShowCampaignTemplates,
            this.buttonExpandAll,
            this.buttonItemCollapse,
            this.buttonItemSearch});
			resources.ApplyResources(this.toolBar2, "toolBar2");
			this.toolBar2.Movable = false;
			this.toolBar2.Name = "toolBar2";
			this.toolBar2.Overflow = TD.SandBar.ToolBarOverflow.AllowHide;
			this.toolBar2.Resizable = false;
			this.toolBar2.Tearable = false;
			// 
			// buttonShowAllTemplates
			// 
			this.buttonShowAllTemplates.BeginGroup = true;
			this.buttonShowAllTemplates.Checked = true;
			resources.ApplyResources(this.buttonShowAllTemplates, "buttonShowAllTemplates");
			this.buttonShowAllTemplates.Activate += new System.EventHandler(this.HandleBlueprintFilterClicked);
			// 
			// buttonShowGlobalTemplates
			// 
			resources.ApplyResources(this.buttonShowGlobalTemplates, "buttonShowGlobalTemplates");
			this.buttonShowGlobalTemplates.Activate += new System.EventHandler(this.HandleBlueprintFilterClicked);
			// 
			// buttonShowModuleTemplates
			// 
			resources.ApplyResources(this.buttonShowModuleTemplates, "buttonShowModuleTemplates");
			this.buttonShowModuleTemplates.Activate += new System.EventHandler(this.HandleBlueprintFilterClicked);
			// 
			// buttonShowCampaignTemplates
			// 
			resources.ApplyResources(this.buttonShowCampaignTemplates, "buttonShowCampaignTemplates");
			this.buttonShowCampaignTemplates.Activate += new System.EventHandler(this.HandleBlueprintFilterClicked);
			// 
			// buttonExpandAll
			// 
			this.buttonExpandAll.BeginGroup = true;
			resources.ApplyResources(this.buttonExpandAll, "buttonExpandAll");
			this.buttonExpandAll.Activate += new System.EventHandler(this.buttonExpandAll_Activate);
			// 
			// buttonItemCollapse
			// 
			resources.ApplyResources(this.buttonItemCollapse, "buttonItemCollapse");
			this.buttonItemCollapse.Activate += new System.EventHandler(this.buttonItemCollapse_Activate);
			// 
			// buttonItemSearch
			// 
			this.buttonItemSearch.BeginGroup = true;
			resources.ApplyResources(this.buttonItemSearch, "buttonItemSearch");
			this.buttonItemSearch.Activate += new System.EventHandler(this.buttonItemSearch_Activate);
			// 
			// toolBar1
			// 
			this.toolBar1.Guid = new System.Guid("554318c4-3b5e-438c-8b56-746a21477a01");
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonItems,
            this.buttonCreatures,
            this.buttonDoors,
            this.buttonStores,
            this.buttonPlaceables,
            this.buttonTriggers,
            this.buttonEncounters,
            this.buttonSounds,
            this.buttonWaypoints,
            this.buttonStaticCameras,
            this.buttonLights,
            this.buttonTrees,
            this.buttonPlacedEffects,
            this.buttonEnvironmentObjects,
            this.buttonPrefabs});
			resources.ApplyResources(this.toolBar1, "toolBar1");
			this.toolBar1.Movable = false;
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.Overflow = TD.SandBar.ToolBarOverflow.AllowHide;
			this.toolBar1.Resizable = false;
			this.toolBar1.Tearable = false;
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "creatures.png");
			this.imageList1.Images.SetKeyName(1, "doors.png");
			this.imageList1.Images.SetKeyName(2, "encounters.png");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "stores.png");
			this.imageList1.Images.SetKeyName(5, "items.png");
			this.imageList1.Images.SetKeyName(6, "placeables.png");
			this.imageList1.Images.SetKeyName(7, "sounds.png");
			this.imageList1.Images.SetKeyName(8, "start_location.png");
			this.imageList1.Images.SetKeyName(9, "terrain_mode.png");
			this.imageList1.Images.SetKeyName(10, "waypoints.png");
			this.imageList1.Images.SetKeyName(11, "triggers.png");
			this.imageList1.Images.SetKeyName(12, "cameras.png");
			this.imageList1.Images.SetKeyName(13, "lights.png");
			this.imageList1.Images.SetKeyName(14, "trees.png");
			this.imageList1.Images.SetKeyName(15, "placed_effects.png");
			this.imageList1.Images.SetKeyName(16, "environmental_objects.png");
			// 
			// buttonItems
			// 
			this.buttonItems.ImageIndex = 5;
			resources.ApplyResources(this.buttonItems, "buttonItems");
			this.buttonItems.Activate += new System.EventHandler(this.buttonPalette_Activate);
			// 
			// buttonCreatures
			// 
			this.buttonCreatures.ImageIndex = 0;
			resources.ApplyResources(this.buttonCreatures, "buttonCreatures");
			this.buttonCreatures.Activate += new System.EventHandler(this.buttonPalette_Activate);
			// 
			// buttonDoors
			// 
			this.buttonDoors.ImageIndex = 1;
			resources.ApplyResources(this.buttonDoors, "buttonDoors");
			this.buttonDoors.Activate += new System.EventHandler(this.buttonPalette_Activate);
			// 
			// buttonStores
			// 
			this.buttonStores.ImageIndex = 4;
			resources.ApplyResources(this.buttonStores, "buttonStores");
			this.buttonStores.Activate += new System.EventHandler(this.buttonPalette_Activate);
			// 
			// buttonPlaceables
			// 
			this.buttonPlaceables.ImageIndex = 6;
			resources.ApplyResources(this.buttonPlaceables, "buttonPlaceables");
			this.buttonPlaceables.Activate += new System.EventHandler(this.buttonPalette_Activate);
			// 
			// buttonTriggers
			// 
			this.buttonTriggers.ImageIndex = 11;
			resources.ApplyResources(this.buttonTriggers, "buttonTriggers");
			this.buttonTriggers.Activate += new System.EventHandler(this.buttonPalette_Activate);
			// 
			// buttonEncounters
			// 
			this.buttonEncounters.ImageIndex = 2;
			resources.ApplyResources(this.buttonEncounters, "buttonEncounters");
			this.buttonEncounters.Activate += new System.EventHandler(this.buttonPalette_Activate);
			// 
			// buttonSounds
			// 
			this.buttonSounds.ImageIndex = 7;
			resources.ApplyResources(this.buttonSounds, "buttonSounds");
			this.buttonSounds.Activate += new System.EventHandler(this.buttonPalette_Activate);
			// 
			// buttonWaypoints
			// 
			this.buttonWaypoints.ImageIndex = 10;
			resources.ApplyResources(this.buttonWaypoints, "buttonWaypoints");
			this.buttonWaypoints.Activate += new System.EventHandler(this.buttonPalette_Activate);
			// 
			// buttonStaticCameras
			// 
			this.buttonStaticCameras.ImageIndex = 12;
			resources.ApplyResources(this.buttonStaticCameras, "buttonStaticCameras");
			this.buttonStaticCameras.Activate += new System.EventHandler(this.buttonPalette_Activate);
			// 
			// buttonLights
			// 
			this.buttonLights.ImageIndex = 13;
			resources.ApplyResources(this.buttonLights, "buttonLights");
			this.buttonLights.Activate += new System.EventHandler(this.buttonPalette_Activate);
			// 
			// buttonTrees
			// 
			this.buttonTrees.ImageIndex = 14;
			resources.ApplyResources(this.buttonTrees, "buttonTrees");
			this.buttonTrees.Activate += new System.EventHandler(this.buttonPalette_Activate);
			// 
			// buttonPlacedEffects
			// 
			this.buttonPlacedEffects.ImageIndex = 15;
			resources.ApplyResources(this.buttonPlacedEffects, "buttonPlacedEffects");
			this.buttonPlacedEffects.Activate += new System.EventHandler(this.buttonPalette_Activate);
			// 
			// buttonEnvironmentObjects
			// 
			this.buttonEnvironmentObjects.ImageIndex = 16;
			resources.ApplyResources(this.buttonEnvironmentObjects, "buttonEnvironmentObjects");
			this.buttonEnvironmentObjects.Activate += new System.EventHandler(this.buttonPalette_Activate);
			// 
			// buttonPrefabs
			// 
			resources.ApplyResources(this.buttonPrefabs, "buttonPrefabs");
			this.buttonPrefabs.Activate += new System.EventHandler(this.buttonPalette_Activate);
			// 
			// panelTrees
			// 
			this.panelTrees.Controls.Add(this.paletteTrees);
			resources.ApplyResources(this.panelTrees, "panelTrees");
			this.panelTrees.Name = "panelTrees";
			// 
			// paletteTrees
			// 
			this.paletteTrees.ContextMenu = this.contextMenuContents;
			resources.ApplyResources(this.paletteTrees, "paletteTrees");
			this.paletteTrees.MultiSelect = true;
			this.paletteTrees.Name = "paletteTrees";
			this.paletteTrees.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.palette_treeKeyUp);
			// 
			// panelLights
			// 
			this.panelLights.Controls.Add(this.paletteLights);
			resources.ApplyResources(this.panelLights, "panelLights");
			this.panelLights.Name = "panelLights";
			// 
			// paletteLights
			// 
			this.paletteLights.ContextMenu = this.contextMenuContents;
			resources.ApplyResources(this.paletteLights, "paletteLights");
			this.paletteLights.MultiSelect = true;
			this.paletteLights.Name = "paletteLights";
			this.paletteLights.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.palette_treeKeyUp);
			// 
			// sandBarManager1
			// 
			this.sandBarManager1.OwnerForm = null;
			// 
			// leftSandBarDock
			// 
			resources.ApplyResources(this.leftSandBarDock, "leftSandBarDock");
			this.leftSandBarDock.Guid = new System.Guid("41a9c2ac-a5e2-4f75-a077-3788256d51ce");
			this.leftSandBarDock.Manager = this.sandBarManager1;
			this.leftSandBarDock.Name = "leftSandBarDock";
			// 
			// rightSandBarDock
			// 
			resources.ApplyResources(this.rightSandBarDock, "rightSandBarDock");
			this.rightSandBarDock.Guid = new System.Guid("b3558a05-6578-43d2-a017-41440f6b4880");
			this.rightSandBarDock.Manager = this.sandBarManager1;
			this.rightSandBarDock.Name = "rightSandBarDock";
			// 
			// bottomSandBarDock
			// 
			resources.ApplyResources(this.bottomSandBarDock, "bottomSandBarDock");
			this.bottomSandBarDock.Guid = new System.Guid("dec72b5a-7a2d-412f-9fcb-b8d4173e9c32");
			this.bottomSandBarDock.Manager = this.sandBarManager1;
			this.bottomSandBarDock.Name = "bottomSandBarDock";
			// 
			// topSandBarDock
			// 
			this.topSandBarDock.Controls.Add(this.toolBar2);
			this.topSandBarDock.Controls.Add(this.toolBar1);
			resources.ApplyResources(this.topSandBarDock, "topSandBarDock");
			this.topSandBarDock.Guid = new System.Guid("193d29ba-46e3-4da7-a283-4a78dcde668a");
			this.topSandBarDock.Manager = this.sandBarManager1;
			this.topSandBarDock.Name = "topSandBarDock";
			this.topSandBarDock.Click += new System.EventHandler(this.NWN2BlueprintView_Click);
			// 
			// menuBarItem1
			// 
			resources.ApplyResources(this.menuBarItem1, "menuBarItem1");
			// 
			// menuBarItem2
			// 
			resources.ApplyResources(this.menuBarItem2, "menuBarItem2");
			// 
			// menuBarItem3
			// 
			resources.ApplyResources(this.menuBarItem3, "menuBarItem3");
			// 
			// menuBarItem4
			// 
			this.menuBarItem4.MdiWindowList = true;
			resources.ApplyResources(this.menuBarItem4, "menuBarItem4");
			// 
			// menuBarItem5
			// 
			resources.ApplyResources(this.menuBarItem5, "menuBarItem5");
			// 
			// panelPrefabs
			// 
			this.panelPrefabs.Controls.Add(this.palettePrefabs);
			resources.ApplyResources(this.panelPrefabs, "panelPrefabs");
			this.panelPrefabs.Name = "panelPrefabs";
			// 
			// palettePrefabs
			// 
			resources.ApplyResources(this.palettePrefabs, "palettePrefabs");
			this.palettePrefabs.MultiSelect = true;
			this.palettePrefabs.Name = "palettePrefabs";
			this.palettePrefabs.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.palette_treeKeyUp);
			// 
			// NWN2BlueprintView
			// 
			this.Controls.Add(this.panelStaticCameras);
			this.Controls.Add(this.panelWaypoints);
			this.Controls.Add(this.panelSounds);
			this.Controls.Add(this.panelEncounters);
			this.Controls.Add(this.panelTriggers);
			this.Controls.Add(this.panelPlaceables);
			this.Controls.Add(this.panelStores);
			this.Controls.Add(this.panelDoors);
			this.Controls.Add(this.panelCreatures);
			this.Controls.Add(this.panelItems);
			this.Controls.Add(this.panelTrees);
			this.Controls.Add(this.panelLights);
			this.Controls.Add(this.panelPlacedEffects);
			this.Controls.Add(this.panelEnvironmentObjects);
			this.Controls.Add(this.panelPrefabs);
			this.Controls.Add(this.leftSandBarDock);
			this.Controls.Add(this.rightSandBarDock);
			this.Controls.Add(this.bottomSandBarDock);
			this.Controls.Add(this.topSandBarDock);
			this.Name = "NWN2BlueprintView";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.NWN2BlueprintView_Load);
			this.Click += new System.EventHandler(this.NWN2BlueprintView_Click);
			this.panelItems.ResumeLayout(false);
			this.panelCreatures.ResumeLayout(false);
			this.panelDoors.ResumeLayout(false);
			this.panelStores.ResumeLayout(false);
			this.panelPlaceables.ResumeLayout(false);
			this.panelTriggers.ResumeLayout(false);
			this.panelEncounters.ResumeLayout(false);
			this.panelSounds.ResumeLayout(false);
			this.panelWaypoints.ResumeLayout(false);
			this.panelStaticCameras.ResumeLayout(false);
			this.panelPlacedEffects.ResumeLayout(false);
			this.panelEnvironmentObjects.ResumeLayout(false);
			this.panelTrees.ResumeLayout(false);
			this.panelLights.ResumeLayout(false);
			this.topSandBarDock.ResumeLayout(false);
			this.panelPrefabs.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Starts from the first selected node, or from the top node when nothing is selected, and
		/// expands it and each following sibling. Example: with the third of five top-level nodes
		/// selected, nodes three to five expand and the first two stay as they are. It acts on the
		/// checked palette, not on the menu's source control.
		/// </summary>
		private void menuItemExpand_Click(object sender, EventArgs e)
		{
			NWN2PaletteTreeView hoView = this.ActivePalette;

			if (hoView != null)
			{
				// Get the treeView
				GTLTreeNode hoNode = null;

				hoNode = hoView.Tree.SelectedNodes.Count == 0 ? hoView.Tree.TopNode : hoView.Tree.SelectedNodes[0] as GTLTreeNode;

				// Expand this node and each following node.
				while (hoNode != null)
				{
					hoNode.ExpandAll();
					hoNode = hoNode.NextNode;
				}
			}
		}

		/// <summary>
		/// Mirror of menuItemExpand_Click: collapses the start node and each following sibling.
		/// </summary>
		private void menuItemCollapse_Click(object sender, EventArgs e)
		{
			NWN2PaletteTreeView hoView = this.ActivePalette;

			if (hoView != null)
			{
				// Get the treeView
				GTLTreeNode hoNode = null;

				hoNode = hoView.Tree.SelectedNodes.Count == 0 ? hoView.Tree.TopNode : hoView.Tree.SelectedNodes[0] as GTLTreeNode;

				// Collapse this node and each following node.
				while (hoNode != null)
				{
					hoNode.CollapseAll();
					hoNode = hoNode.NextNode;
				}
			}

		}

		/// <summary>
		/// The toolbar buttons reuse the menu handlers, which ignore the sender and work on
		/// ActivePalette.
		/// </summary>
		private void buttonExpandAll_Activate(object sender, EventArgs e)
		{
			this.menuItemExpand_Click(sender, e);
		}

		private void buttonItemCollapse_Activate(object sender, EventArgs e)
		{
			this.menuItemCollapse_Click(sender, e);
		}

        /// <summary>
        /// Opens the search of the checked palette.
        /// </summary>
        private void buttonItemSearch_Activate(object sender, EventArgs e)
        {
			this.ActivePalette.ShowSearch();
        }

		/// <summary>
		/// Gives the view focus when the view or its top toolbar dock is clicked.
		/// </summary>
		private void NWN2BlueprintView_Click(object sender, EventArgs e)
		{
			this.Focus();
		}

		/// <summary>
		/// The wizard opens only when exactly one node is selected and its Tag is a creature
		/// blueprint. It runs as a modal dialog owned by the main form.
		/// </summary>
		private void menuItemAppearanceWizard_Click(object sender, EventArgs e)
		{
			NWN2PaletteTreeView hoList = (contextMenuContents.SourceControl) as NWN2PaletteTreeView;

			if (hoList.Tree.SelectedNodes.Count == 1)
			{
				NWN2CreatureBlueprint blueprint = (hoList.Tree.SelectedNodes[0] as GTLTreeNode).Tag as NWN2CreatureBlueprint;
			
				if ( blueprint != null )
				{
					NWN2AppearanceWizard wizard = new NWN2AppearanceWizard(blueprint);
					wizard.ShowDialog(IxvaBexMainForm.App);
				}
			}
		}
	}
}
