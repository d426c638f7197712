/*
 * Ties the toolset's area data to a separate rendering application reached through
 * host-to-renderer and renderer-to-host ports. It starts that application and waits for it to
 * connect, then builds one scene per area and fills it with terrain, instances, tiles, day/night
 * stages, sky rings and audio settings. The expected order is LoadArea to create the scene and
 * hook collection events, StartRenderingAreaToWindow to open a window and fill the scene,
 * EndRenderingAreaToWindow to close the window, and CloseArea to unhook events and drop the scene.
 * Dispose removes the handlers this class holds on static template, instance, area and preference
 * events.
 */
using System;
using System.IO;

using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.EditableArea.Terrain;

using DaltaVex.NetDisplay;
using DaltaVex.IO.TwoDA;
using DaltaVex.UI;


namespace IxvaBex.NWN2.NetDisplay
{
	/// <summary>
	/// This is an abstraction of the renderer, that exposes it to the toolset raw, in a synchronous fashion...
	/// It controls startup of the rendering app
	/// </summary>
	public partial class NWN2NetDisplayManager : SynchronousNetDisplayManager, IDisposable
	{
		/// <summary>
		/// Static events keep a reference to every subscribed handler's target, so each
		/// subscription must be removed here or the manager stays reachable after disposal. Because
		/// the class lists IDisposable again and this method hides the base one with new, calls
		/// through IDisposable land here, while calls through a base-typed reference reach the base
		/// Dispose instead.
		/// </summary>
		public new void Dispose()
		{
			IxvaBexMainForm.ModuleChanged -= HandleModuleChanged;
			NWN2CreatureTemplate.AppearanceChanged -= HandleAppearanceChange;
			NWN2DoorTemplate.AppearanceChanged -= HandleAppearanceChange;
			NWN2EncounterTemplate.AppearanceChanged -= HandleAppearanceChange;
			NWN2EnvironmentTemplate.AppearanceChanged -= HandleAppearanceChange;
			NWN2ItemTemplate.AppearanceChanged -= HandleAppearanceChange;
			NWN2PlaceableTemplate.AppearanceChanged -= HandleAppearanceChange;
			NWN2SoundTemplate.AppearanceChanged -= HandleAppearanceChange;
			NWN2StaticCameraTemplate.AppearanceChanged -= HandleAppearanceChange;
			NWN2StoreTemplate.AppearanceChanged -= HandleAppearanceChange;
			NWN2TreeTemplate.AppearanceChanged -= HandleAppearanceChange;
			NWN2TriggerTemplate.AppearanceChanged -= HandleAppearanceChange;
			NWN2WaypointTemplate.AppearanceChanged -= HandleAppearanceChange;
			NWN2LightTemplate.AppearanceChanged -= HandleAppearanceChange;
			NWN2PlacedEffectTemplate.AppearanceChanged -= HandleAppearanceChange;

			NWN2DoorTemplate.AnimationChanged -= HandleAnimationChange;
			NWN2PlaceableTemplate.AnimationChanged -= HandleAnimationChange;

			NWN2CreatureInstance.StaticPositionChanged -= HandlePositionChanged;
			NWN2DoorInstance.StaticPositionChanged -= HandlePositionChanged;
			NWN2EncounterInstance.StaticPositionChanged -= HandlePositionChanged;
			NWN2EnvironmentInstance.StaticPositionChanged -= HandlePositionChanged;
			NWN2ItemInstance.StaticPositionChanged -= HandlePositionChanged;
			NWN2PlaceableInstance.StaticPositionChanged -= HandlePositionChanged;
			NWN2SoundInstance.StaticPositionChanged -= HandlePositionChanged;
			NWN2StaticCameraInstance.StaticPositionChanged -= HandlePositionChanged;
			NWN2StoreInstance.StaticPositionChanged -= HandlePositionChanged;
			NWN2TreeInstance.StaticPositionChanged -= HandlePositionChanged;
			NWN2TriggerInstance.StaticPositionChanged -= HandlePositionChanged;
			NWN2WaypointInstance.StaticPositionChanged -= HandlePositionChanged;
			NWN2EncounterSpawnPoint.StaticPositionChanged -= HandlePositionChanged;
			NWN2LightInstance.StaticPositionChanged -= HandlePositionChanged;
			NWN2PlacedEffectInstance.StaticPositionChanged -= HandlePositionChanged;

			NWN2CreatureInstance.StaticOrientationChanged -= HandleOrientationChanged;
			NWN2DoorInstance.StaticOrientationChanged -= HandleOrientationChanged;
			NWN2EncounterInstance.StaticOrientationChanged -= HandleOrientationChanged;
			NWN2EnvironmentInstance.StaticOrientationChanged -= HandleOrientationChanged;
			NWN2ItemInstance.StaticOrientationChanged -= HandleOrientationChanged;
			NWN2PlaceableInstance.StaticOrientationChanged -= HandleOrientationChanged;
			NWN2SoundInstance.StaticOrientationChanged -= HandleOrientationChanged;
			NWN2StaticCameraInstance.StaticOrientationChanged -= HandleOrientationChanged;
			NWN2StoreInstance.StaticOrientationChanged -= HandleOrientationChanged;
			NWN2TriggerInstance.StaticOrientationChanged -= HandleOrientationChanged;
			NWN2WaypointInstance.StaticOrientationChanged -= HandleOrientationChanged;
			NWN2EncounterSpawnPoint.StaticOrientationChanged -= HandleOrientationChanged;
			NWN2LightInstance.StaticOrientationChanged -= HandleOrientationChanged;
			NWN2PlacedEffectInstance.StaticOrientationChanged -= HandleOrientationChanged;

			NWN2CreatureInstance.StaticLockPropertiesChanged -= HandleLockPropertiesChanged;
			NWN2DoorInstance.StaticLockPropertiesChanged -= HandleLockPropertiesChanged;
			NWN2EncounterInstance.StaticLockPropertiesChanged -= HandleLockPropertiesChanged;
			NWN2EnvironmentInstance.StaticLockPropertiesChanged -= HandleLockPropertiesChanged;
			NWN2ItemInstance.StaticLockPropertiesChanged -= HandleLockPropertiesChanged;
			NWN2PlaceableInstance.StaticLockPropertiesChanged -= HandleLockPropertiesChanged;
			NWN2SoundInstance.StaticLockPropertiesChanged -= HandleLockPropertiesChanged;
			NWN2StaticCameraInstance.StaticLockPropertiesChanged -= HandleLockPropertiesChanged;
			NWN2StoreInstance.StaticLockPropertiesChanged -= HandleLockPropertiesChanged;
			NWN2TreeInstance.StaticLockPropertiesChanged -= HandleLockPropertiesChanged;
			NWN2TriggerInstance.StaticLockPropertiesChanged -= HandleLockPropertiesChanged;
			NWN2WaypointInstance.StaticLockPropertiesChanged -= HandleLockPropertiesChanged;
			NWN2EncounterSpawnPoint.StaticLockPropertiesChanged -= HandleLockPropertiesChanged;
			NWN2LightInstance.StaticLockPropertiesChanged -= HandleLockPropertiesChanged;
			NWN2PlacedEffectInstance.StaticLockPropertiesChanged -= HandleLockPropertiesChanged;

			NWN2GameArea.AreaAppearanceChanged -= HandleAreaAppearanceChange;
			NWN2GameAreaTileData.AppearanceChanged -= HandleTileAppearanceChange;
			NWN2GameAreaTileData.StaticPositionChanged -= HandleTilePositionChanged;

			IxvaBexGraphicsPreferences.GraphicsPreferencesChanged -= HandleGraphicsPreferencesChanged;

			MoveObjectsAckMessageReceived -= HandlePositionSynchronization;
			MoveSelectionAckMessageReceived -= HandlePositionSynchronization;

			// MoveSelectionAckMessageReceived carries two handlers, so both need their own
			// removal.
			MoveSelectionAckMessageReceived -= HandleSelectionMoving;

			TerrainModifyAckMessageReceived -= HandlePositionSynchronization;
			TerrainUndoMessageReceived -= HandlePositionSynchronization;
		}


		/// <summary>
		/// Blocks the calling thread until the renderer reports a logical connection. It throws if
		/// Initialized is false.
		/// </summary>
		public override void StartRenderingApplication()
		{
			if (!Initialized)
				throw new Exception("Tried to start rendering application when network display manager is not initialized");
			
			// IDs are reset before launch so the new renderer session starts from a fresh
			// numbering.
			ResetIDs();

			RendererStartupHelper startup = new RendererStartupHelper();
			startup.Manager = this;
			startup.PortHostToRenderer = PortHostToRenderer;
			startup.PortRendererToHost = PortRendererToHost;
			startup.Go();

			// The connection handshake is answered before the loop, which then pumps Update until
			// LogicallyConnected turns true.
			WaitAndSendConnectionResponse();

			while (!LogicallyConnected)
			{
				Update();
				// Sleep(0) gives up the rest of the time slice on each pass, so the wait loop does
				// not hold the CPU between updates.
				System.Threading.Thread.Sleep(0);
			}
		}
		public override void ShutdownRenderingApplication()
		{
			
		}

		/// <summary>
		/// Moves the time-scale subscription to the module that is now active. Removing it from the
		/// old module's info stops the old module from calling back into this manager.
		/// </summary>
		private void HandleModuleChanged(object oSender, ModuleChangedEventArgs eArgs)
		{
			if (eArgs.OldModule != null)
			{
				eArgs.OldModule.ModuleInfo.TimeScaleChanged -= HandleTimeScaleChanged;
			}
			// The handler is attached to IxvaBexMainForm.App.Module, which must already hold the
			// new module when this event fires.
			IxvaBexMainForm.App.Module.ModuleInfo.TimeScaleChanged += HandleTimeScaleChanged;
		}


		/// <summary>
		/// Forwards the module's minutes-per-game-hour to the renderer as the day/night time-scale
		/// option. It expects the sender to be the NWN2ModuleInformation that HandleModuleChanged
		/// subscribed to, and converts the value to int.
		/// </summary>
		private void HandleTimeScaleChanged(object sender, System.EventArgs e)
		{
			NWN2ModuleInformation cInfo = sender as NWN2ModuleInformation;
			NetDisplayManager.Instance.GraphicsOptions(ManagedElectron.GraphicsOptions.NWN2_GraphicsOptionsSelector.NWN2_DN_TIME_SCALE, (int)cInfo.MinutesPerGameHour);
		}
		public override int GameSpecific(params object[] oObjects)
		{
			return 0;
		}
		/// <summary>
		/// Graphics preferences and the time scale are pushed before the base call opens the
		/// window.
		/// </summary>
		public override int OpenWindow(IntPtr cHandle, NetDisplayScene cScene, int windowIdx, out NetDisplayWindow cWindow)
		{
			InitialGraphicsSetup();
			return base.OpenWindow(cHandle, cScene, windowIdx, out cWindow);
		}
		/// <summary>
		/// Repeat calls for the same area return the existing scene without subscribing again. The
		/// area object itself is the scene's tag, and GetSceneByTag uses that tag as the lookup
		/// key.
		/// </summary>
		public NetDisplayScene LoadArea(NWN2GameArea cArea)
		{

			if (Scenes.GetSceneByTag(cArea) == null)
			{
				cArea.LoadAllHookPoints();

				NetDisplayScene cScene;
				AddScene(out cScene);
				cScene.Tag = cArea;
				foreach (NWN2InstanceCollection cCollection in cArea.AllInstances)
				{
					cCollection.Clearing += HandleInstancesClearing;
					cCollection.Inserted += HandleInstanceInserted;
					cCollection.Removed += HandleInstanceRemoved;
				}
				cArea.Tiles.Clearing += HandleInstancesClearing;
				// Tiles get their own insertion handler but share the clearing and removal
				// handlers with instance collections.
				cArea.Tiles.Inserted += HandleTileInserted;
				cArea.Tiles.Removed += HandleInstanceRemoved;
			}

			return Scenes.GetSceneByTag(cArea);
		}
		/// <summary>
		/// Undoes exactly the subscriptions made in LoadArea and then removes the scene. If the
		/// area has no scene, it does nothing.
		/// </summary>
		public void CloseArea(NWN2GameArea cArea)
		{
			NetDisplayScene cScene = Scenes.GetSceneByTag(cArea);
			if (cScene != null)
			{
				foreach (NWN2InstanceCollection cCollection in cArea.AllInstances)
				{
					cCollection.Clearing -= HandleInstancesClearing;
					cCollection.Inserted -= HandleInstanceInserted;
					cCollection.Removed -= HandleInstanceRemoved;
				}
				cArea.Tiles.Clearing -= HandleInstancesClearing;
				cArea.Tiles.Inserted -= HandleTileInserted;
				cArea.Tiles.Removed -= HandleInstanceRemoved;
				RemoveScene(cScene);
			}
		}
		/// <summary>
		/// Looks up the scene without creating it, so LoadArea must run first for this area. The
		/// window index passed is -1.
		/// </summary>
		public NetDisplayWindow StartRenderingAreaToWindow(NWN2GameArea cArea, IntPtr cHandle)
		{
			NetDisplayScene cScene = Scenes.GetSceneByTag(cArea);
			NetDisplayWindow cWindow;
			OpenWindow(cHandle, cScene, -1, out cWindow);
			StartRenderingAreaToScene(cArea, cScene);
			return cWindow;
		}
		/// <summary>
		/// Returns at once if IsAreaAlreadyLoaded is true. Waypoint appearance updates stay
		/// suppressed for the whole load and are switched back on in the finally block, even if
		/// loading throws.
		/// </summary>
		public void StartRenderingAreaToScene(NWN2GameArea cArea, NetDisplayScene cScene)
		{
			if (IsAreaAlreadyLoaded(cArea))
				return;
			try
			{
				NWN2WaypointTemplate.SuppressAppearanceUpdates = true;
				cScene.SpecialEffectsManager.EndUpdating();

				bool bBadTerrain = false;
				using (new OEIWaitCursor())
				{
					// The terrain file is named after the area and sits in its repository
					// directory; an area named "town" looks for "town.trn" there.
					string sTerrain = Path.Combine(cArea.GameResourceContainer.Repository.DirectoryName, String.Format("{0}.trn", cArea.Name));
					if (File.Exists(sTerrain))
					{
						TerrainFiles.BeforeLoad(sTerrain.ToString());
						byte[] responseData = null;
						BeginSynchronizedOperation();

						int iType = 0;
						bool bRefreshTerrain = !cArea.HasTerrain;
						// Terrain is re-read into the area only when the area has no terrain yet.
						// The returned update ID makes the wait below match this request's
						// LoadTerrainResponse.
						int iUpdate = TerrainIO(cScene, iType, false, bRefreshTerrain, sTerrain);
						WaitForMessageSynchronous(NetDisplayMessageType.LoadTerrainResponse, out responseData, iUpdate);
						EndSynchronizedOperation();
					}
					else
					{
						UpdateTerrainSize(cArea, cScene);
						// With no terrain file and no tiles, default tiles are created and
						// bBadTerrain is set, so the tile pass further down skips them.
						if (cArea.Tiles.Count == 0)
						{
							cArea.InitializeTiles();
							bBadTerrain = true;
						}
					}
				}

				NWN2InstanceCollection[] allInstances = cArea.AllInstances;

				// Instances across all collections are counted first, so an area with none skips
				// the creation loop.
				int iNumInstances = 0;
				foreach (NWN2InstanceCollection collection in allInstances)
				{
					iNumInstances += collection.Count;
				}

				NetDisplayObjectCollection placeables = new NetDisplayObjectCollection();

				if (iNumInstances > 0)
				{
					foreach (NWN2InstanceCollection collection in allInstances)
					{
						if (collection.Count > 0)
						{
							foreach (INWN2Instance iInstance in collection)
							{
								NetDisplayObject ndo = CreateNDOForInstance(iInstance, cArea, 0);
								placeables.Add(ndo);
							}
						}
					}
				}
				
				// Floaty height is set once for the whole batch of created instance objects rather
				// than per object.
				SetFloatyHeight(placeables, false);

				if (cArea.Tiles.Count > 0 && !bBadTerrain)
				{
					foreach (NWN2GameAreaTileData iTile in cArea.Tiles)
					{
						CreateNDOForTile(iTile, cArea, true, false, 0);
					}
				}

				// The loop is bounded by the area's stage array, so the scene must hold at least
				// as many stages.
				for (int idx = 0; idx < cArea.DayNightStages.Length; ++idx)
				{
					cScene.DayNightCycleStages[idx].CopyFrom(cArea.DayNightStages[idx]);
				}

				// Ring indices 0 to 3 map to north, east, south and west in that order.
				SkyRingParameters(cScene, 0, cArea.SkyRingNorth.Value.ToString());
				SkyRingParameters(cScene, 1, cArea.SkyRingEast.Value.ToString());
				SkyRingParameters(cScene, 2, cArea.SkyRingSouth.Value.ToString());
				SkyRingParameters(cScene, 3, cArea.SkyRingWest.Value.ToString());

				TwoDAFile twoDASoundVariations = TwoDAManager.Instance.Get("ambientsound");
				TwoDAFile twoDAMusicVariations = TwoDAManager.Instance.Get("ambientmusic");
				TwoDAFile twoDASoundEax = TwoDAManager.Instance.Get("soundeax");

				// Each sound reference holds a 2DA row number, and the scene gets the "Resource"
				// cell of that row; a daytime ambient sound at row 5 yields row 5 of the
				// ambientsound Resource column.
				TwoDAColumn ambSndColumn = twoDASoundVariations["Resource"];
				cScene.AmbientSoundDaytime = ambSndColumn[(int) cArea.AmbientSoundDaytime.Row];
				cScene.AmbientSoundNight = ambSndColumn[(int) cArea.AmbientSoundNighttime.Row];
				cScene.AmbientSoundDaytimeVolume = cArea.AmbientSoundDaytimeVolume;
				cScene.AmbientSoundNightVolume = cArea.AmbientSoundNighttimeVolume;
				// Environmental audio is passed as the row number itself, not as a looked-up
				// resource string.
				cScene.EnvironmentalAudio = cArea.EnvironmentalAudioEffects.Row;


				TwoDAColumn ambMusColumn = twoDAMusicVariations["Resource"];
				cScene.MusicBattle = ambMusColumn[(int) cArea.MusicBattle.Row];
				cScene.MusicDay = ambMusColumn[(int) cArea.MusicDay.Row];
				cScene.MusicNight = ambMusColumn[(int) cArea.MusicNight.Row];
				cScene.MusicDelay = cArea.MusicDelay;
				// All sound and music fields are sent to the renderer together, so this call must
				// follow every assignment above.
				NetDisplayManager.Instance.SceneSoundParameters(cScene);
			}
			finally
			{
				NWN2WaypointTemplate.SuppressAppearanceUpdates = false;
			}

			// Loop through all waypoint chains and update them, then loop through the waypoints
			// again to update the unassociated waypoints.
			foreach (NWN2WaypointChain iChain in cArea.WaypointChains)
			{
				// Updating a chain's first waypoint is used to refresh the whole chain, and an
				// empty chain is skipped rather than indexed.
				if (iChain.Count > 0) // it should always be more than zero
				{
					UpdateAppearanceForInstance(iChain[0]);
				}
			}
			foreach (NWN2WaypointInstance iWaypoint in cArea.Waypoints)
			{
				if (iWaypoint.WaypointChain == null)
				{
					UpdateAppearanceForInstance(iWaypoint);
				}
			}
			// Paired with the EndUpdating call at the start of the load, after the waypoint pass.
			// BeginUpdating is not reached if the try block throws.
			cScene.SpecialEffectsManager.BeginUpdating();
		}
		/// <summary>
		/// Closes only the window; the area's scene stays until CloseArea. A handle with no window
		/// is ignored.
		/// </summary>
		public void EndRenderingAreaToWindow(IntPtr cHandle)
		{
			NetDisplayWindow cWindow = Windows.GetWindowByHandle(cHandle);
			if (cWindow != null)
			{
				CloseWindow(cWindow);
			}
		}
		/// <summary>
		/// Calling the preferences handler with null arguments pushes the current graphics
		/// preferences. The time-scale step requires a module to be loaded in IxvaBexMainForm.App.
		/// </summary>
		public void InitialGraphicsSetup()
		{
			HandleGraphicsPreferencesChanged(null, null);
			NetDisplayManager.Instance.GraphicsOptions(ManagedElectron.GraphicsOptions.NWN2_GraphicsOptionsSelector.NWN2_DN_TIME_SCALE, (int)IxvaBexMainForm.App.Module.ModuleInfo.MinutesPerGameHour);
		}
	}
}
