/*
 * Forwards editor changes to a networked renderer, which draws area scenes and the display objects
 * tied to game instances. The changes it handles are graphics preferences, area appearance,
 * instance position and orientation, lock flags, appearance and tint. Event handlers look up a
 * scene or object collection by the changed instance and then send the matching render commands.
 * Position changes can be held between BeginMoveBatch and EndMoveBatch and then sent together, and
 * the batch waits for all their frame replies before updating local positions. Placeables and
 * encounters also create helper display objects: hook point markers and spawn point markers. These
 * are kept in per-ID dictionaries so they can be found again later.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;

using ManagedElectron;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.Instances;

using DaltaVex.Utils;
using DaltaVex.NetDisplay;
using DaltaVex.IO.TwoDA;
using IE = ManagedElectron.GraphicsOptions.NWN2_GraphicsOptionsSelector;
using SO = ManagedElectron.GraphicsOptions.NWN2_SceneOptionsSelector;
using DaltaVex.TORMERENMath;

namespace IxvaBex.NWN2.NetDisplay
{
    public partial class NWN2NetDisplayManager : SynchronousNetDisplayManager, IDisposable
    {
        /// <summary>
        /// Pushes every graphics preference to the renderer, one option per call, each time the
        /// preferences change. Boolean preferences go out as 1 or 0, and size and plane values go
        /// out as their numbers.
        /// </summary>
        public void HandleGraphicsPreferencesChanged(object sender, EventArgs e)
        {
            // Reads the shared preferences instance each time rather than caching it, so the
            // values sent are always the current ones.
            IxvaBexGraphicsPreferences gp = IxvaBexPreferences.Instance.Graphics;

            GraphicsOptions(IE.NWN2_GFX_OT_DAY_NIGHT_VARIATION, gp.UseDayNightCycle ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_DAY_NIGHT_CYCLE_SPEED, gp.FastDayNightCycle ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_SHADOWS_ENABLE, gp.Shadows ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_WATER_ENABLE, gp.Water ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_DISPLAY_OBBS, gp.DisplayOBBs ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_DISPLAY_AABBS, gp.DisplayAABBs ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_DISPLAY_C2S, gp.DisplayC2 ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_DISPLAY_C3S, gp.DisplayC3 ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_DISPLAY_FRUSTA, gp.DisplayFrusta ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_DISPLAY_SKELETONS, gp.DisplaySkeletons ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_DISPLAY_SURFACEMESH, gp.DisplaySurfaceMesh ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_DISPLAY_RENDERED_SURFACEMESH, gp.DisplaySurfaceMeshBaked ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_DISPLAY_GRID, gp.DisplayGrid ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_DISPLAY_OCCLUSION_GRID, gp.DisplayOcclusionGrid ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_WIREFRAME, gp.Wireframe ? 1 : 0);
            // Render width and height are sent as two separate options, X then Y, taken from the
            // preference's size.
            GraphicsOptions(IE.NWN2_GFX_OT_RENDER_SIZE_X, gp.RenderSize.Width);
            GraphicsOptions(IE.NWN2_GFX_OT_RENDER_SIZE_Y, gp.RenderSize.Height);
            GraphicsOptions(IE.NWN2_GFX_OT_NEAR_PLANE, gp.NearPlane);
            GraphicsOptions(IE.NWN2_GFX_OT_FAR_PLANE, gp.FarPlane);
            GraphicsOptions(IE.NWN2_GFX_OT_AREA_FAR_PLANE, gp.UseAreaFarPlane ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_NORMAL_MAPPED_TERRAIN, gp.NormalMappedTerrain ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_SHOW_STATS, gp.ShowStats ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_ENABLE_BLOOM, gp.Bloom ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_ENABLE_FOG, gp.Fog ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_ENABLE_SKY, gp.Sky ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_ENABLE_AMB_SOUND, gp.AmbientSound ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_ENABLE_SOUND_PLC_SND, gp.PlacedSound ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_ENABLE_MUSIC, gp.Music ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_ENABLE_TREELEAVES, gp.TreeLeaves ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_DISPLAY_WAYPOINT_LINES, gp.DisplayWaypointLines ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_NET_OBJECTS_SPHERE, gp.NetObjectsSphere ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_NET_OBJECTS_CONNECTOR, gp.NetObjectsConnector ? 1 : 0);
            GraphicsOptions(IE.NWN2_GFX_OT_NET_OBJECTS_ORIENTATION_MODEL, gp.NetObjectsOrientationModel ? 1 : 0);
            // The render timeout preference also becomes the base manager's default timeout, which
            // applies to later synchronous waits.
            base.DefaultTimeout = gp.RenderTimeout;
        }

        /// <summary>
        /// Copies an area's lighting, sky, sound and music settings into the scene registered under
        /// that area. It returns quietly when the sender is not an area or has no scene.
        /// </summary>
        private void HandleAreaAppearanceChange(object sender, EventArgs e)
        {
            NetDisplayScene cScene = this.Scenes.GetSceneByTag(sender);
            NWN2GameArea cArea = sender as NWN2GameArea;

            if (cScene == null || cArea == null)
                return;

            // Stage event handlers are detached while the stages are rewritten. They are
            // reattached in the finally block, so an exception part way through the copy cannot
            // leave them off.
            cScene.RemoveDayNightStageEventHandlers();

            try
            {
                // The loop runs to the area's stage count and indexes the scene's stage array with
                // the same index, so the scene must have at least as many stages as the area.
                for (int i = 0; i < cArea.DayNightStages.Length; i++)
                {
                    cScene.DayNightCycleStages[i].CopyFrom(cArea.DayNightStages[i]);
                    // Every stage's sun and moon light flag follows the area's single directional
                    // light setting.
                    cScene.DayNightCycleStages[i].SunMoonLightEnabled = cArea.HasDirectionalLight;
                }
            }
            finally
            {
                cScene.AddDayNightStageEventHandlers();
            }

            // The scene's day/night cycle is sent to the renderer once, after all stages are
            // copied.
            cScene.RefreshDayNightCycleToRenderer();

            // Sky ring slots are numbered 0 to 3 for north, east, south and west, and each is
            // given the ring value's text form.
            SkyRingParameters(cScene, 0, cArea.SkyRingNorth.Value.ToString());
            SkyRingParameters(cScene, 1, cArea.SkyRingEast.Value.ToString());
            SkyRingParameters(cScene, 2, cArea.SkyRingSouth.Value.ToString());
            SkyRingParameters(cScene, 3, cArea.SkyRingWest.Value.ToString());
            SceneOptions(cScene, SO.NWN2_SO_TERRAIN_SHADOWED_DIRLIGHT, cArea.DirectionalLightCastsShadows);

            // The area stores sound, music and audio effect choices as 2DA row references. The
            // ambient sound and music rows are resolved to resource names through the "Resource"
            // column of their tables.
            TwoDAFile cSoundList = TwoDAManager.Instance.Get("ambientsound");
            TwoDAFile cMusicList = TwoDAManager.Instance.Get("ambientmusic");
            TwoDAFile cEAXList = TwoDAManager.Instance.Get("soundeax");

            TwoDAColumn cSoundNames = cSoundList["Resource"];
            cScene.AmbientSoundDaytime = cSoundNames[cArea.AmbientSoundDaytime.Row];
            cScene.AmbientSoundNight = cSoundNames[cArea.AmbientSoundNighttime.Row];
            cScene.AmbientSoundDaytimeVolume = cArea.AmbientSoundDaytimeVolume;
            cScene.AmbientSoundNightVolume = cArea.AmbientSoundNighttimeVolume;
            // The environmental audio value is passed on as its raw row number, not looked up, so
            // the soundeax table fetched above is not read here.
            cScene.EnvironmentalAudio = cArea.EnvironmentalAudioEffects.Row;

            TwoDAColumn cMusicNames = cMusicList["Resource"];
            cScene.MusicBattle = cMusicNames[cArea.MusicBattle.Row];
            cScene.MusicDay = cMusicNames[cArea.MusicDay.Row];
            cScene.MusicNight = cMusicNames[cArea.MusicNight.Row];
            cScene.MusicDelay = cArea.MusicDelay;

            // The scene's sound parameters are sent once, after every sound and music field has
            // been set.
            NetDisplayManager.Instance.SceneSoundParameters(cScene);
        }

        /// <summary>
        /// Starts holding position changes. While the list exists, HandlePositionChanged queues
        /// moves instead of sending them. EndMoveBatch must follow to send them.
        /// </summary>
        public void BeginMoveBatch()
        {
            m_cMoveBatch = new System.Collections.Generic.List<HeldMove>();
        }

        /// <summary>
        /// Sends every held move, then updates the objects' local positions. It needs
        /// BeginMoveBatch to have run first, because it reads the held list's count.
        /// </summary>
        public void EndMoveBatch()
        {
            System.Collections.Generic.List<HeldMove> cEntireBatch = m_cMoveBatch;
            // The field is cleared before sending, so position events raised from here on go
            // straight to the renderer instead of into a batch that is already being flushed.
            m_cMoveBatch = null;

            List<int> aPreviousSequenceNumbers = new List<int>(cEntireBatch.Count);

            // All moves go out inside one synchronized operation. The sequence number returned by
            // each send is collected so the wait below can match the replies.
            BeginSynchronizedOperation();

            try
            {
                foreach (HeldMove cMove in cEntireBatch)
                {
                    aPreviousSequenceNumbers.Add
                    (
                        this.SendMoveObjects(cMove.Objects, ChangeType.Absolute, cMove.Change.SnapToWalkmesh, cMove.Change.NewPosition)
                    );
                }

                // Blocks until a frame message has arrived for every collected sequence number.
                // For example, three held moves give three numbers, and all three must be
                // answered.
                WaitForMessagesSynchronous(NetDisplayMessageType.NDMT_FRAME, aPreviousSequenceNumbers);
            }
            finally
            {
                EndSynchronizedOperation();
            }

            // Local positions change only after the synchronized operation has ended, whether or
            // not every reply arrived.
            foreach (HeldMove cMove in cEntireBatch)
            {
                SetObjectsPosition(cMove.Objects, cMove.Change.NewPosition);
            }
        }

        /// <summary>
        /// Sets the same absolute position on every object in the collection. The renderer is not
        /// contacted.
        /// </summary>
        static void SetObjectsPosition(NetDisplayObjectCollection cObjects, Vector3 vPosition)
        {
            foreach (NetDisplayObject cObject in cObjects)
            {
                cObject.Position = vPosition;
            }
        }

        /// <summary>
        /// Moves the display objects of a situated instance to its new absolute position, snapping
        /// to the walkmesh when the event asks for it. Senders that are not situated instances are
        /// ignored.
        /// </summary>
        private void HandlePositionChanged(object sender, PositionChangedEventArgs e)
        {
            INWN2SituatedInstance templateInfo = sender as INWN2SituatedInstance;

            if (templateInfo == null)
                return;

            NetDisplayObjectCollection cObjects = Objects.GetObjectsByTag(templateInfo);

            // When a batch is open, the objects and event are queued, and the send and the local
            // position update are both left to EndMoveBatch.
            if (m_cMoveBatch != null)
            {
                m_cMoveBatch.Add(new HeldMove() { Objects = cObjects, Change = e });
                return;
            }

            MoveObjects(cObjects, ChangeType.Absolute, e.SnapToWalkmesh, e.NewPosition);

            foreach (DaltaVex.NetDisplay.NetDisplayObject cObject in cObjects)
            {
                // This gets us updated immediately post-drag, but the network version lags behind a bit
                cObject.Position = e.NewPosition;
            }
        }

        /// <summary>
        /// Rotates an instance's display objects to its current orientation, read from the instance
        /// rather than from the event arguments. Tree instances are excluded.
        /// </summary>
        private void HandleOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            INWN2SituatedInstance templateInfo = sender as INWN2SituatedInstance;

            if (templateInfo == null || templateInfo is NWN2TreeInstance)
                return;

            NetDisplayObjectCollection cObjects = Objects.GetObjectsByTag(templateInfo);
            RotateObjects(cObjects, ChangeType.Absolute, templateInfo.Orientation);
        }

        /// <summary>
        /// Applies the Z lock, position lock and stackable flags to each display object tagged with
        /// the instance. A null instance does nothing.
        /// </summary>
        void HandleLockPropertiesChanged(INWN2SituatedInstance cInstance, bool bZLock, bool bPositionLock, bool bStackable)
        {
            if (cInstance == null)
                return;

            foreach (NetDisplayObject cObject in Objects.GetObjectsByTag(cInstance))
            {
                LockProperties(cObject, bZLock, bPositionLock, bStackable);
            }
        }

        /// <summary>
        /// Re-sends an instance's appearance when its template allows updates and it is also an
        /// instance. It keeps trying to enter a synchronized operation for up to 20000 attempts.
        /// </summary>
        public void HandleAppearanceChange(INWN2Template cTemplate, AppearanceChangeType eType)
        {
            if (!cTemplate.CanUpdateAppearance())
                return;

            INWN2Instance cInstance = cTemplate as INWN2Instance;

            if (cInstance == null)
                return;

            for (int i = 0; i < 20000; ++i)
            {
                // The try-enter call gives no waiting between attempts. If all 20000 fail, the
                // method returns without updating or asking for a frame.
                if (TryBeginSynchronizedOperation())
                {
                    try
                    {
                        UpdateAppearanceForInstance(cInstance);
                    }
                    finally
                    {
                        EndSynchronizedOperation();
                    }
                    // A frame is requested only after the synchronized operation has ended, so the
                    // redraw shows the finished update.
                    RequestFrame();

                    return;
                }
            }
        }

        /// <summary>
        /// Calls the type-specific appearance update for each display object tagged with the
        /// instance. The instance's runtime type is tested in a fixed order and the first match
        /// wins.
        /// </summary>
        public void UpdateAppearanceForInstance(INWN2Instance cInstance)
        {
            foreach (DaltaVex.NetDisplay.NetDisplayObject cNDO in Objects.GetObjectsByTag(cInstance))
            {
                DaltaVex.NetDisplay.NetDisplayModel cNDM = cNDO as DaltaVex.NetDisplay.NetDisplayModel;

                // The model-based branches also require the object to be a model. When it is not,
                // the branch is skipped and the later type tests are tried.
                if (cInstance is NWN2PlaceableInstance && cNDM != null)
                {
                    UpdateAppearanceForPlaceable(cInstance as NWN2PlaceableInstance, cNDM);
                }
                else if (cInstance is NWN2DoorInstance && cNDM != null)
                {
                    UpdateAppearanceForDoor(cInstance as NWN2DoorInstance, cNDM);
                }
                else if (cInstance is NWN2CreatureInstance && cNDM != null)
                {
                    UpdateAppearanceForCreature(cInstance as NWN2CreatureInstance, cNDM);
                }
                else if (cInstance is NWN2TreeInstance && cNDM != null)
                {
                    UpdateAppearanceForTree(cInstance as NWN2TreeInstance, cNDM);
                }
                else if (cInstance is NWN2StaticCameraInstance && cNDM != null)
                {
                    UpdateAppearanceForStaticCamera(cInstance as NWN2StaticCameraInstance, cNDM);
                }
                else if (cInstance is NWN2ItemInstance && cNDM != null)
                {
                    UpdateAppearanceForItem(cInstance as NWN2ItemInstance, cNDM, false);
                }
                else if (cInstance is NWN2EnvironmentInstance && cNDM != null)
                {
                    UpdateAppearanceForEnvironmentObject(cInstance as NWN2EnvironmentInstance, cNDM);
                }
                else if (cInstance is NWN2SoundInstance)
                {
                    UpdateAppearanceForSound(cInstance as NWN2SoundInstance, cNDO);
                }
                else if (cInstance is NWN2TriggerInstance)
                {
                    (cNDO as DaltaVex.NetDisplay.NetDisplayPolygon).IsAffectingWalkmesh = (cInstance as NWN2TriggerInstance).TriggerType == TriggerResultType.WalkmeshCutter;
                    // A trigger's polygon affects the walkmesh only when its trigger type is
                    // WalkmeshCutter. The polygon's geometry is then refreshed from the trigger.
                    PolygonUpdate(cNDO as NetDisplayPolygon, (cInstance as NWN2TriggerInstance).Geometry);
                }
                else if (cInstance is NWN2EncounterInstance)
                {
                    UpdateAppearanceForEncounter(cInstance as NWN2EncounterInstance, cNDO);
                }
                else if (cInstance is NWN2WaypointInstance)
                {
                    NWN2WaypointInstance wi = cInstance as NWN2WaypointInstance;
                    UpdateAppearanceForWaypoint(cInstance as NWN2WaypointInstance, cNDO);
                    // After the waypoint's own object is updated, each other waypoint in its chain
                    // is refreshed, because the chain is drawn across its members. The static
                    // suppression flag skips this.
                    if (wi.WaypointChain != null && !NWN2WaypointTemplate.SuppressAppearanceUpdates)
                    {
                        for (int i = 0; i < wi.WaypointChain.Count; i++)
                        {
                            NWN2WaypointInstance wpi = wi.WaypointChain[i];
                            // The changed waypoint is skipped here because its own object was
                            // already updated just above.
                            if (wpi != wi)
                            {
                                foreach (NetDisplayObject objx in Objects.GetObjectsByTag(wpi))
                                {
                                    UpdateAppearanceForWaypoint(wpi, objx);
                                }
                            }
                        }
                    }
                }
                else if (cInstance is NWN2PlacedEffectInstance)
                {
                    // Placed effects are drawn as SEF display objects. The object is cast to that
                    // type before the update, and the cast gives null for any other kind of
                    // object.
                    NetDisplaySEF cNDSEF = cNDO as NetDisplaySEF;
                    UpdateAppearanceForPlacedEffect(cInstance as NWN2PlacedEffectInstance, cNDSEF);
                }
                else if (cInstance is NWN2LightInstance)
                {
                    UpdateAppearanceForLight(cInstance as NWN2LightInstance, cNDO);
                }
                else if (cInstance is NWN2StoreInstance)
                {
                    UpdateAppearanceForStore(cInstance as NWN2StoreInstance, cNDM);
                }
            }
        }

        /// <summary>
        /// Re-sends tint for a tintable instance. Creatures have separate head, hair, body and
        /// accessory tints and are handed to UpdateTintForCreature. Any other tintable gets its
        /// single tint on every appearance slot of each of its models.
        /// </summary>
        private void UpdateTintForInstance(INWN2Instance cInstance)
        {
            if (!(cInstance is INWN2Tintable))
                return;

            INWN2Tintable cTintable = cInstance as INWN2Tintable;

            if (cInstance is NWN2CreatureInstance)
            {
                UpdateTintForCreature(cInstance as NWN2CreatureInstance);
                return;
            }

            foreach (DaltaVex.NetDisplay.NetDisplayObject cNDO in Objects.GetObjectsByTag(cInstance))
            {
                if (cNDO is DaltaVex.NetDisplay.NetDisplayModel)
                {
                    for (int i = 0; i < (int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.NW_NUM_APPEARANCE_SLOTS; i++)
                    {
                        AppearanceTint(cNDO as NetDisplayModel, (NWN2_GameModelEnums.NWN2_BodyPieceSlot)i, cTintable.Tint);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a tint for each appearance slot of a creature and sends it to each of its models.
        /// Slots left null in the table are not sent, so their current tint stays as it is.
        /// </summary>
        private void UpdateTintForCreature(NWN2CreatureInstance cInstance)
        {
            DaltaVex.NetDisplay.NetDisplayObjectCollection cNDOC = Objects.GetObjectsByTag(cInstance);

            IxvaBex.NWN2.Data.Templates.INWN2ArmorPieceWithAccessories appear = cInstance.Chest;

            OEITintSet[] aTintSets = new OEITintSet[(int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.NW_NUM_APPEARANCE_SLOTS];

            // The head model and base skin use the head tint. Pants, robe and chest use the main
            // tint. Both hair pieces use the hair tint.
            aTintSets[(int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.NW_APPEAR_SLOT_HEAD_MODEL] = cInstance.TintHead;
            aTintSets[(int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.NW_APPEAR_SLOT_HEAD_BASE_SKIN] = cInstance.TintHead;
            aTintSets[(int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.NW_APPEAR_SLOT_BODY_PART_PANTS] = cInstance.Tint;
            aTintSets[(int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.NW_APPEAR_SLOT_BODY_PART_ROBE] = cInstance.Tint;
            aTintSets[(int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.NW_APPEAR_SLOT_BODY_PART_CHEST] = cInstance.Tint;
            aTintSets[(int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.NW_APPEAR_SLOT_HAIR_BACK] = cInstance.TintHair;
            aTintSets[(int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.NW_APPEAR_SLOT_HAIR_FRONT] = cInstance.TintHair;

            // Each chest armor accessory with a nonzero accessory value puts its own tint on the
            // model slot mapped from its accessory type. Because it is written after the base
            // tints, it replaces any tint already set for that slot.
            foreach (NWN2ArmorAccessory cAccessory in appear.AllArmorAccessories)
            {
                if (cAccessory.Accessory != 0)
                {
                    int iModelSlot = (int)NWN2Game.NWN2GameGlobals.g_cAccessoryIndexToModelSlotMapping[(int)cAccessory.AccessoryType];

                    aTintSets[iModelSlot] = cAccessory.Tint;
                }
            }

            foreach (DaltaVex.NetDisplay.NetDisplayObject pNDO in cNDOC)
            {
                if (pNDO is DaltaVex.NetDisplay.NetDisplayModel)
                {
                    for (int i = 0; i < (int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.NW_NUM_APPEARANCE_SLOTS; i++)
                    {
                        if (aTintSets[i] != null)
                        {
                            AppearanceTint(pNDO as NetDisplayModel, (NWN2_GameModelEnums.NWN2_BodyPieceSlot)i, aTintSets[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates a placeable through the shared placeable-like path using the placeables 2DA. It
        /// then sets walkmesh and shadow state.
        /// </summary>
        void UpdateAppearanceForPlaceable(NWN2PlaceableInstance cInstance, DaltaVex.NetDisplay.NetDisplayModel cNDM)
        {
            TwoDAFile cFile = TwoDAManager.Instance.Get("placeables");

            UpdateAppearanceForPlaceableLike(cInstance, cNDM, cFile);

            // A placeable cuts the walkmesh only when it is static and not marked walkable. For
            // example, a static walkable one does not affect the walkmesh.
            cNDM.AffectsWalkmesh = (cInstance.Static && !cInstance.IsWalkable);

            base.UpdateShadows(cNDM, (int)cInstance.CastsShadow, (int)cInstance.ReceivesShadows);
        }

        /// <summary>
        /// Shared appearance update for placeables, doors and environment objects. It reads the 2DA
        /// row from the instance's appearance, chooses a rigid, skinned or rigid-with-skeleton
        /// update from the row's model type, and then applies tint, UV scroll, scale and initial
        /// animation. Any other instance type throws.
        /// </summary>
        void UpdateAppearanceForPlaceableLike(INWN2Instance cInstance, DaltaVex.NetDisplay.NetDisplayModel cNDM, TwoDAFile cFile)
        {
            TwoDAColumn cModelTypeColumn = cFile.Columns["PlaceableModelType"];

            // Scale stays 1,1,1 unless the instance is scalable, in which case its own scale
            // replaces it below.
            Vector3 vScale = new Vector3(1, 1, 1);

            int iRow = 0;

            if (cInstance is NWN2PlaceableInstance)
            {
                iRow = (cInstance as NWN2PlaceableInstance).Appearance.Row;

                // Each kind passes its own fixed value to UpdateObjectProperties: 1 for
                // placeables, 0 for doors and 2 for environment objects.
                UpdateObjectProperties(cNDM, 1);
            }
            else if (cInstance is NWN2DoorInstance)
            {
                iRow = (cInstance as NWN2DoorInstance).Appearance.Row;

                UpdateObjectProperties(cNDM, 0);
            }
            else if (cInstance is NWN2EnvironmentInstance)
            {
                iRow = (cInstance as NWN2EnvironmentInstance).Appearance.Row;

                UpdateObjectProperties(cNDM, 2);
            }
            else
            {
                throw new Exception("Trying to update appearance for a placeable-like on a non-placeable-like instance.");
            }

            if (cInstance is IxvaBex.NWN2.Data.Templates.INWN2ScalableObject)
            {
                vScale = (cInstance as IxvaBex.NWN2.Data.Templates.INWN2ScalableObject).Scale;
            }

            NWN2_GameModelEnums.NWN2_PlaceableModelType eModelType = NWN2_GameModelEnums.NWN2_PlaceableModelType.NW_PLC_RIGID;

            // The model type cell is parsed with invariant number formatting. A cell that cannot
            // be parsed leaves the rigid default in place, but a parsed number outside the three
            // handled types reaches the default case and throws.
            try
            {
                eModelType = (NWN2_GameModelEnums.NWN2_PlaceableModelType)Int32.Parse(cModelTypeColumn[iRow], System.Globalization.NumberFormatInfo.InvariantInfo);
            }
            catch (Exception)
            {
                // Ignored by design; an unreadable entry falls back to a rigid model.
            }

            switch (eModelType)
            {
                case NWN2_GameModelEnums.NWN2_PlaceableModelType.NW_PLC_RIGID:
                {
                    UpdateAppearanceForRigidPlaceableLike(cInstance, cNDM, cFile);
                    break;
                }
                case NWN2_GameModelEnums.NWN2_PlaceableModelType.NW_PLC_SKIN:
                {
                    UpdateAppearanceForSkinnedPlaceableLike(cInstance, cNDM, cFile);
                    break;
                }
                case NWN2_GameModelEnums.NWN2_PlaceableModelType.NW_PLC_RIGID_SKELE:
                {
                    UpdateAppearanceForRigidPlaceableLikeWithSkeleton(cInstance, cNDM, cFile);
                    break;
                }
                default:
                {
                    throw new Exception("Unknown placeable model type");
                }
            }

            // Tint and UV scroll are each applied to every appearance slot of the model, and only
            // when the instance implements the matching interface.
            INWN2Tintable cTintable = cInstance as INWN2Tintable;
            if (cTintable != null)
            {
                for (int i = 0; i < (int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.NW_NUM_APPEARANCE_SLOTS; i++)
                {
                    AppearanceTint(cNDM, (NWN2_GameModelEnums.NWN2_BodyPieceSlot)i, cTintable.Tint);
                }
            }

            INWN2UVScrollable cUVScrollable = cInstance as INWN2UVScrollable;
            if (cUVScrollable != null)
            {
                for (int i = 0; i < (int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.NW_NUM_APPEARANCE_SLOTS; i++)
                {
                    AppearanceUV(cNDM, (NWN2_GameModelEnums.NWN2_BodyPieceSlot)i, cUVScrollable.UVScroll);
                }
            }

            // Scale is set after the model-type update and before the initial animation is set up.
            cNDM.Scale = vScale;

            SetupInitialAnimation(cInstance, cNDM);

            // NWN2PlaceableInstance only.
            if (cInstance is NWN2PlaceableInstance)
            {
                NWN2PlaceableInstance cPlaceable = cInstance as NWN2PlaceableInstance;
                // For placeables, one small hook marker model is created for each hook point. It
                // is registered with the scene, with this manager and with the renderer, then
                // attached to the placeable's model.
                NetDisplayObjectCollection cHookPoints = new NetDisplayObjectCollection();
                for (int i1 = 0; i1 < cPlaceable.HookPoints.Count; i1++)
                {
                    NetDisplaySkeletonSlot[] aSkeletonSlots = new NetDisplaySkeletonSlot[(int)NWN2_GameModelEnums.NWN2_SkeletalSlot.NW_NUM_SKELETON_SLOTS];

                    // Only the first of the model slots is filled, with the hook marker model. The
                    // other model slots and all skeleton slots are left null.
                    NetDisplayModelSlot[] aModelSlots = new NetDisplayModelSlot[39];

                    aModelSlots[0] = new NetDisplayModelSlot("Plc_hookpoint", "Plc_hookpoint", NWN2_GameModelEnums.NWN2_AnimatableSlot.NW_AS_INVALID, NWN2_GameModelEnums.ModelPacketType.NW_MODELPACKETTYPE_MDB, NWN2_Attach.NW_ModelTag);

                    NetDisplayModel cNDMHook = new NetDisplayModel();

                    // Hook point positions are relative to the placeable
                    Vector3 vAdjustedHookPos =  (Vector3)cPlaceable.Position + (Vector3)cPlaceable.HookPoints[i1].Position;
                    // The marker's world position is the placeable's position plus the hook's
                    // offset. For example, a placeable at (10,0,0) with a hook at (0,1,2) puts the
                    // marker at (10,1,2).
                    cNDMHook.Position = vAdjustedHookPos;
                    cNDMHook.ID = NetDisplayManager.Instance.NextObjectID;
                    cNDMHook.DisplayName = "hook" + cNDMHook.ID.ToString();
                    cNDMHook.Scene = cNDM.Scene;
                    cNDMHook.AffectsWalkmesh = false;
                    cNDMHook.Selectable = false;
                    cHookPoints.Add(cNDMHook);

                    cNDMHook.Scene.Objects.Add(cNDMHook);
                    Objects.Add(cNDMHook);
                    AddObject(cNDM.Scene, cNDMHook);

                    cNDMHook.Update(aModelSlots, aSkeletonSlots);

                    // The attachment matrix is built from the hook's orientation rotation and its
                    // offset translation, combined by Concatenate, and is given to AttachObject
                    // with the model tag attach point.
                    RHMatrix m1 = RHMatrix.Identity, m2 = RHMatrix.Identity;
                    m1.RotateQuaternion(cPlaceable.HookPoints[i1].Orientation);
                    m2.Translate(cPlaceable.HookPoints[i1].Position);
                    m1.Concatenate(m2);
                    AttachObject(cNDMHook, cNDM, NWN2_Attach.NW_ModelTag, m1);
                    // Marker visibility follows the ShowHookPoints preference at the time of
                    // creation.
                    cNDMHook.Visible = IxvaBexPreferences.Instance.Graphics.ShowHookPoints;
                }

                // The markers are stored under the placeable model's ID only when that ID has no
                // entry yet and at least one marker was made.
                if (!m_cHookPointList.ContainsKey(cNDM.ID))
                {
                    if (cHookPoints.Count > 0)
                    {
                        m_cHookPointList.Add(cNDM.ID, cHookPoints);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes an encounter's polygon, then rebuilds its yellow spawn point markers. The
        /// markers are unselectable and hooked to the polygon's ID.
        /// </summary>
        private void UpdateAppearanceForEncounter(NWN2EncounterInstance cInstance, NetDisplayObject cNDO)
        {
            if (cNDO == null)
                return;

            PolygonUpdate(cNDO as NetDisplayPolygon, cInstance.Geometry);

            NetDisplayObjectCollection cSpawnPoints;
            // The marker collection for a polygon ID is created empty the first time it is needed
            // and then reused on later calls.
            if (!m_cSpawnPointList.ContainsKey(cNDO.ID))
            {
                cSpawnPoints = new NetDisplayObjectCollection();
                m_cSpawnPointList.Add(cNDO.ID, cSpawnPoints);
            }

            cSpawnPoints = m_cSpawnPointList[cNDO.ID];

            // Only the counts are compared. If the number of existing markers equals the number of
            // visible spawn points, the markers are kept as they are.
            if (cSpawnPoints.Count == cInstance.SpawnPointsVisible.Count)
                return;

            // Otherwise every old marker is removed from the display and the collection is emptied
            // before new markers are made.
            RemoveObjects(cSpawnPoints);
            cSpawnPoints.Clear();
            
            foreach (NWN2EncounterSpawnPoint cESP in cInstance.SpawnPointsVisible)
            {
                NetDisplayObject cSpawnPoint = CreateNDOForEncounterSpawnPoint(cESP, cInstance.Area, 0, Color.Yellow);
                cSpawnPoint.HookedToID = cNDO.ID;
                // Each marker's tag is the encounter's tag followed by the marker's own ID. For
                // example, tag "enc" and ID 57 give "enc57".
                cSpawnPoint.Tag = cInstance.Tag + cSpawnPoint.ID.ToString();
                cSpawnPoint.Selectable = false;
                cSpawnPoints.Add(cSpawnPoint);
            }
        }

        /// <summary>
        /// Show or hide spawn point
        /// </summary>
        /// <param name="bVisible">True to show the spawn points, false to hide them.</param>
        public void SetSpawnPointVisibility(bool bVisible)
        {
            // Covers every encounter's spawn markers, because the dictionary holds one collection
            // per encounter polygon ID.
            foreach (NetDisplayObjectCollection cNDOC in m_cSpawnPointList.Values)
            {
                foreach (NetDisplayObject cNDO in cNDOC)
                {
                    cNDO.Visible = bVisible;
                }
            }
        }
    }
}
