/*
 * Keeps the display objects for area tiles and their hook-point markers in step with tile data,
 * tears display objects down with everything that depends on them, applies visibility and
 * selection filters by instance type, answers group queries used when dragging and rotating, and
 * sends synchronous terrain and walkmesh requests. Two shared maps carry the bookkeeping:
 * m_cObjectToNetDisplayMapping links each instance to the display objects created for it, and
 * m_cHookPointList links a tile object's ID to its hook markers. Call order matters:
 * CreateNDOForTile must register a tile object under its instance tag before HandleTilePlaced can
 * find it and add markers. RemoveObject is the single teardown path that clears both maps, so
 * objects removed through it leave no stale entries.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Numerics;

using ManagedElectron;

using DaltaVex.NetDisplay;
using DaltaVex.Utils;
using DaltaVex.TORMERENMath;
using DaltaVex.IO.TwoDA;
using OEILocalization;

using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Views;
using IxvaBex.NWN2.Groups;

namespace IxvaBex.NWN2.NetDisplay
{
    /// <summary>
    /// Class that provides a set of global net display functions
    ///  (checking selection on every NDO, getting a client position, etc)
    /// </summary>
    public partial class NWN2NetDisplayManager : SynchronousNetDisplayManager, System.IDisposable
    {
        #region NDO Creation

        /// <summary>
        /// Update the appearance, tint, and UV scroll of the NDO - to match the tile instance in the front.
        /// </summary>
        public void UpdateAppearanceForTile(NWN2GameAreaTileData cInstance, NetDisplayTile cNDM, bool bUpdateMesh, bool bUpdateWalkmesh, bool bSetDirty)
        {
            // Both walkmesh flags start true, and the TILE_TYPE column of the "tiles" 2DA can
            // clear one of them. For example, a row reading "RRRR" gives walkable false and
            // placeable true, "XXXX" gives placeable false and walkable true, and any other value
            // leaves both true.
            bool bWalkmeshPlaceable = true;
            bool bWalkmeshWalkable = true;
            TwoDAColumn cTileAppearances = TwoDAManager.Instance.Get("tiles").Columns["TILE_TYPE"];
            
            if (cTileAppearances[cInstance.Appearance.Row] == "RRRR")
            {
                bWalkmeshWalkable = false;
            }
            else if (cTileAppearances[cInstance.Appearance.Row] == "XXXX")
            {
                bWalkmeshPlaceable = false;
            }

            // Both branches build the same texture references and call AppearanceTile with the
            // same arguments. MetaTile reaches AppearanceTile only as a parameter.
            if (!cInstance.MetaTile)
            {
                // Each reference names a texture 2DA, its "Texture" column and the row chosen on
                // the tile. ToString gives the string form that AppearanceTile takes.
                TwoDAReference cTilesetFloorReference = new TwoDAReference("TexturesTileFloor", "Texture", false, cInstance.FloorTexture.Row);
                TwoDAReference cTilesetCeilingReference = new TwoDAReference("TexturesTileCeiling", "Texture", false, cInstance.CeilingTexture.Row);
                TwoDAReference cTilesetWallReference = new TwoDAReference("TexturesTileWall", "Texture", false, cInstance.WallTexture.Row);

                AppearanceTile(cNDM, cInstance.TileModelName, (int)cInstance.Orientation, cInstance.MetaTile, cInstance.TileXPosition, cInstance.TileYPosition, cInstance.TileWidth, cInstance.TileHeight, bUpdateMesh, bUpdateWalkmesh, bWalkmeshPlaceable, bWalkmeshWalkable, bSetDirty, 
                    cTilesetFloorReference.ToString(), cTilesetCeilingReference.ToString(), cTilesetWallReference.ToString(),
                    cInstance.Appearance.Row);
            }
            else
            {
                TwoDAReference cTilesetFloorReference = new TwoDAReference("TexturesTileFloor", "Texture", false, cInstance.FloorTexture.Row);
                TwoDAReference cTilesetCeilingReference = new TwoDAReference("TexturesTileCeiling", "Texture", false, cInstance.CeilingTexture.Row);
                TwoDAReference cTilesetWallReference = new TwoDAReference("TexturesTileWall", "Texture", false, cInstance.WallTexture.Row);

                AppearanceTile(cNDM, cInstance.TileModelName, (int)cInstance.Orientation, cInstance.MetaTile, cInstance.TileXPosition, cInstance.TileYPosition, cInstance.TileWidth, cInstance.TileHeight, bUpdateMesh, bUpdateWalkmesh, bWalkmeshPlaceable, bWalkmeshWalkable, bSetDirty,
                    cTilesetFloorReference.ToString(), cTilesetCeilingReference.ToString(), cTilesetWallReference.ToString(),
                     cInstance.Appearance.Row);
            }

            // Floor values go to body-piece slot Model_0 and wall values to Model_1. The ceiling
            // texture gets no tint or UV scroll here.
            AppearanceTint(cNDM, NWN2_GameModelEnums.NWN2_BodyPieceSlot.Model_0, cInstance.TintFloor);
            AppearanceTint(cNDM, NWN2_GameModelEnums.NWN2_BodyPieceSlot.Model_1, cInstance.TintWall);

            AppearanceUV(cNDM, NWN2_GameModelEnums.NWN2_BodyPieceSlot.Model_0, cInstance.UVScrollFloor);
            AppearanceUV(cNDM, NWN2_GameModelEnums.NWN2_BodyPieceSlot.Model_1, cInstance.UVScrollWall);
        }

        /// <summary>
        /// Creates the hook points for the instance.
        /// </summary>
        public void HandleTilePlaced(NWN2GameAreaTileData cInstance)
        {
            // Returns quietly when the tile has no registered display object, so this only works
            // after CreateNDOForTile has tagged one with this instance.
            if (cInstance == null)
            {
                return;
            }

            NetDisplayObject cBaseTileNDO = Objects.GetObjectByTag(cInstance);

            if (cBaseTileNDO == null)
            {
                return;
            }

            NetDisplayObjectCollection cTileToHookMap = new NetDisplayObjectCollection();

            // One small marker model is created per hook point. Only slot Model_0 of the 39 model
            // slots is filled, and the 4 skeleton slots stay null.
            for (int i = 0; i < cInstance.HookPoints.Count; i++)
            {
                NetDisplaySkeletonSlot[] aNewSkeletonSlots = new NetDisplaySkeletonSlot[4];
                NetDisplayModelSlot[] aModelSlots = new NetDisplayModelSlot[39];
                aModelSlots[(int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.Model_0] = new NetDisplayModelSlot("Plc_hookpoint", "Plc_hookpoint", NWN2_GameModelEnums.NWN2_AnimatableSlot.Body, NWN2_GameModelEnums.ModelPacketType.BodyPart, NWN2_Attach.Full);

                NetDisplayModel cBlankModel = new NetDisplayModel();

                var cPos = (Vector3)cInstance.Position + (Vector3)cInstance.HookPoints[i].Position;

                // Hook-point positions are local to the tile. They are turned about Z by
                // Orientation quarter turns and then moved by the tile position. For example,
                // Orientation 2 gives an angle of 2·π/2 = π, a half turn, so a local offset of
                // (2,1,0) becomes (-2,-1,0) before the tile position is added.
                RHMatrix cMatrix = RHMatrix.Identity;
                cMatrix.RotateZ(((int)((NWN2GameAreaTileData)cInstance).Orientation) * (float)(Math.PI) / 2.0f);
                cBlankModel.Position = cMatrix.TransformCoordinate((Vector3)cInstance.HookPoints[i].Position);
                cBlankModel.Position = cBlankModel.Position + (Vector3)cInstance.Position;

                // With no tile rotation the hook point's own orientation is used as is. Otherwise
                // the same quarter-turn rotation is multiplied onto it, so the marker turns with
                // the tile.
                if (((int)((NWN2GameAreaTileData)cInstance).Orientation) == 0)
                {
                    cBlankModel.Orientation = cInstance.HookPoints[i].Orientation;
                }
                else
                {
                    RHQuaternion cAddOrientation = new RHQuaternion();
                    cAddOrientation.RotateZ(((int)((NWN2GameAreaTileData)cInstance).Orientation) * (float)(Math.PI) / 2.0f);

                    cBlankModel.Orientation = cInstance.HookPoints[i].Orientation;

                    RHQuaternion cOriginalRotation = cInstance.HookPoints[i].Orientation;
                    cOriginalRotation.Multiply(cAddOrientation);
                    cBlankModel.Orientation = cOriginalRotation;
                }

                cBlankModel.Scale = new Vector3(0.5f, 0.5f, 0.5f);

                // The ID comes from the singleton manager, and the display name is built from it.
                // For example, ID 57 gives "hook57". The marker shares the tile's scene.
                cBlankModel.ID = NetDisplayManager.Instance.NextObjectID;
                cBlankModel.DisplayName = "hook" + cBlankModel.ID;
                cBlankModel.Scene = cBaseTileNDO.Scene;

                // Markers never change the walkmesh and can't be picked with the mouse.
                cBlankModel.AffectsWalkmesh = false;
                cBlankModel.Selectable = false;
                // Markers are collected so that RemoveObject can delete them together with their
                // tile.
                cTileToHookMap.Add(cBlankModel);

                cBlankModel.Scene.Objects.Add(cBlankModel);
                AddObject(cBaseTileNDO.Scene, cBlankModel);
                Objects.Add(cBlankModel);

                // The model slots are applied only after the marker is registered in the scene and
                // the object list.
                cBlankModel.Update(aModelSlots, aNewSkeletonSlots);

                // Visibility follows the ShowHookPoints preference as it stands when the tile is
                // placed.
                cBlankModel.Visible = IxvaBexPreferences.Instance.Graphics.ShowHookPoints;
            }

            // The marker collection is keyed by the tile object's ID. It is stored only when that
            // ID has no entry yet and at least one marker was made. If an entry already exists,
            // markers made in this call are not added to it.
            if (!m_cHookPointList.ContainsKey(cBaseTileNDO.ID) && cTileToHookMap.Count > 0)
            {
                m_cHookPointList.Add(cBaseTileNDO.ID, cTileToHookMap);
            }
        }

        /// <summary>
        /// Collection event handler that reads the area from the list's Tag and creates the tile
        /// object with no walkmesh update, no dirty flag and user index 0.
        /// </summary>
        private void HandleTileInserted(OEICollectionWithEvents cList, int iIndex, object oValue)
        {
            NWN2GameArea cArea = cList.Tag as NWN2GameArea;
            CreateNDOForTile(oValue as NWN2GameAreaTileData, cArea, false, false, 0);
        }

        /// <summary>
        /// Create the NetDisplay Object for the tile.
        /// </summary>
        public NetDisplayObject CreateNDOForTile(NWN2GameAreaTileData cInstance, NWN2GameArea cArea, bool bHasWalkmesh, bool bSetDirty, int iUserIndex)
        {
            // Resolves the scene tagged with the area and delegates to the scene overload.
            NetDisplayScene cScene = Scenes.GetSceneByTag(cArea);
            return CreateNDOForTile(cInstance, cScene, bHasWalkmesh, bSetDirty, iUserIndex);
        }

        /// <summary>
        /// Create the NDO for the tile.
        /// </summary>
        public NetDisplayTile CreateNDOForTile(NWN2GameAreaTileData cInstance, NetDisplayScene cScene, bool bHasWalkmesh, bool bSetDirty, int iUserIndex)
        {
            // The instance is set as the Tag, and that Tag is how GetObjectByTag and
            // GetObjectsByTag find this object later for hook points, moves and appearance
            // changes.
            NetDisplayTile cBaseTileNDO = new NetDisplayTile();
            cBaseTileNDO.ID = NextObjectID;

            cBaseTileNDO.Tag = cInstance;
            cBaseTileNDO.UserIndex = iUserIndex;

            cBaseTileNDO.Position = cInstance.Position;

            // The scene list and the global list are each changed under their own SyncRoot lock.
            lock (cScene.Objects.SyncRoot)
            {
                cScene.Objects.Add(cBaseTileNDO);
            }
            lock (Objects.SyncRoot)
            {
                Objects.Add(cBaseTileNDO);
            }

            // Each call adds another object to the instance's list, so one instance can own
            // several display objects. RemoveObject removes them one by one and drops the key when
            // the list empties.
            if (!m_cObjectToNetDisplayMapping.ContainsKey(cInstance))
            {
                List<NetDisplayObject> cList = new List<NetDisplayObject>();
                cList.Add(cBaseTileNDO);
                m_cObjectToNetDisplayMapping.Add(cInstance, cList);
            }
            else
            {
                m_cObjectToNetDisplayMapping[cInstance].Add(cBaseTileNDO);
            }

            // The mesh is always built on creation. Walkmesh update and the dirty flag come from
            // the caller.
            UpdateAppearanceForTile(cInstance, cBaseTileNDO, true, bHasWalkmesh, bSetDirty);

            return cBaseTileNDO;
        }

        /// <summary>
        /// Send a message to the server to change the tile position for a given ID
        /// </summary>
        private void HandleTilePositionChanged(object sender, PositionChangedEventArgs e)
        {
            NWN2GameAreaTileData cTile = sender as NWN2GameAreaTileData;
            NetDisplayObjectCollection cNDMs = Objects.GetObjectsByTag(cTile);

            // A tile with no display objects is ignored.
            if (cNDMs.Count <= 0)
            {
                return;
            }

            // The absolute move is sent first, and then each local Position field is set to the
            // same value so the client-side copies match.
            MoveObjects(cNDMs, DaltaVex.NetDisplay.ChangeType.Absolute, false, cTile.Position);

            foreach (NetDisplayObject cNDM in cNDMs)
            {
                cNDM.Position = cTile.Position;
            }
        }

        /// <summary>
        /// Update the appearance for the NDO corresponding to this instance
        /// </summary>
        public void HandleTileAppearanceChange(NWN2GameAreaTileData cTile, bool bUpdateMesh, bool bUpdateWalkmesh)
        {
            // Only NetDisplayTile objects are updated, so other object types sharing the tag are
            // skipped. The walkmesh flag is also passed as bSetDirty, so the dirty setting follows
            // the walkmesh update.
            NetDisplayObjectCollection cNDMs = Objects.GetObjectsByTag(cTile);

            foreach (NetDisplayObject cNDO in cNDMs)
            {
                NetDisplayTile cNDM = cNDO as NetDisplayTile;
                if (cNDM != null)
                {
                    UpdateAppearanceForTile(cTile, cNDM, bUpdateMesh, bUpdateWalkmesh, bUpdateWalkmesh);
                }
            }
        }

        /// <summary>
        /// Detaches a model from another by ID
        /// </summary>
        public void RemoveAttachedObjects(NetDisplayObject cObject)
        {
            if (cObject == null)
            {
                return;
            }
            
            // Matches are collected under the lock and removed afterwards. RemoveObject changes
            // Objects and takes the same lock, so removing during the enumeration would alter the
            // collection being walked.
            List<NetDisplayObject> cObjectsToRemove = new List<NetDisplayObject>();

            lock (Objects.SyncRoot)
            {
                foreach (NetDisplayObject cSearchObject in Objects)
                {
                    if (cSearchObject.HookedToID == cObject.ID)
                    {
                        cObjectsToRemove.Add(cSearchObject);
                    }
                }
            }

            foreach (NetDisplayObject cRemoveObject in cObjectsToRemove)
            {
                // Each removal goes through RemoveObject, so objects hooked to the removed ones
                // are removed as well, recursively.
                RemoveObject(cRemoveObject);
            }

            cObjectsToRemove.Clear();
        }

        /// <summary>
        /// Does the real work of removing the object from the NDO Mapping...
        /// </summary>
        /// <returns>Function for chaining purposes</returns>
        override public int RemoveObject(NetDisplayObject cObject)
        {
            // The base removal runs first. Then come hook markers, creature effects and attached
            // objects, then the scene and global lists, SEF teardown and finally the instance
            // mapping.
            int iRC = base.RemoveObject(cObject);

            // This is kind of ugly but it works (doesn't cause a counted collection to be destroyed)
            if (m_cHookPointList.ContainsKey(cObject.ID))
            {
                // The entry is removed only after its collection has been passed to RemoveObjects,
                // which sends each marker back through RemoveObject.
                RemoveObjects(m_cHookPointList[cObject.ID]);
                m_cHookPointList.Remove(cObject.ID);
            }

            if (m_cCreatureSEFList.ContainsKey(cObject.ID))
            {
                // m_cCreatureSEFList is keyed by display object ID, and the Tag is expected to be
                // the creature instance.
                RemoveSpecialEffectsForCreature(cObject.Tag as NWN2CreatureInstance, cObject as NetDisplayModel);
            }
            
            RemoveAttachedObjects(cObject);

            if (cObject.Scene != null)
            {
                lock (cObject.Scene.Objects.SyncRoot)
                {
                    // Remove returns null when the object was not in the list. A localized message
                    // box reports this, and removal goes on.
                    if (cObject.Scene.Objects.Remove(cObject) == null)
                    {
                        MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2NetDisplayManager_RemoveObject_MessageBox"));
                    }
                }
            }

            lock (Objects.SyncRoot)
            {
                if (Objects.Remove(cObject) == null)
                {
                    MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2NetDisplayManager_RemoveObject_MessageBox2"));
                }
            }

            if (cObject is NetDisplaySEF)
            {
                (cObject as NetDisplaySEF).RemoveSEF();
            }
            
            // Drops this object from its instance's list and removes the key once the list is
            // empty, so later lookups by instance find no stale objects.
            if (cObject.Tag != null &&
                m_cObjectToNetDisplayMapping.TryGetValue(cObject.Tag, out List<NetDisplayObject> cMappedObjects))
            {
                cMappedObjects.Remove(cObject);

                if (cMappedObjects.Count == 0)
                {
                    m_cObjectToNetDisplayMapping.Remove(cObject.Tag);
                }
            }

            return iRC;
        }

        /// <summary>
        /// Delete records from the display (the NetRadiant's cache)
        /// </summary>
        /// <returns>Success</returns>
        public override int RemoveObjects(NetDisplayObjectCollection cObjects)
        {
            // Base removal runs first for the whole collection, and then each object goes through
            // RemoveObject for local bookkeeping. The base result code is returned.
            int iRC = base.RemoveObjects(cObjects);

            foreach (NetDisplayObject cObject in cObjects)
            {
                RemoveObject(cObject);
            }
            
            return iRC;
        }

        private void HandleInstanceRemoved(OEICollectionWithEvents cList, int iIndex, object oValue)
        {
            // Nothing happens for instances that never got a display object.
            if (!m_cObjectToNetDisplayMapping.TryGetValue(oValue, out List<NetDisplayObject> cMappedObjects))
            {
                return;
            }

            Int32 iIndexer = 0;
            while (cMappedObjects.Count > iIndexer)
            {
                NetDisplayObject cNDO = cMappedObjects[iIndexer];

                // Objects are taken out of their scene and the global list directly, not through
                // RemoveObject, so the hook-marker, creature-effect and attached-object cleanup
                // there does not run on this path.
                if (cNDO != null && cNDO.Scene != null)
                {
                    lock (cNDO.Scene.Objects.SyncRoot)
                    {
                        cNDO.Scene.Objects.Remove(cNDO);
                    }
                    lock (Objects.SyncRoot)
                    {
                        Objects.Remove(cNDO);
                    }

                    if (cNDO is NetDisplaySEF)
                    {
                        (cNDO as NetDisplaySEF).RemoveSEF();
                    }
                }
                else
                {
                    iIndexer++;
                }
            }

            // The instance's whole mapping entry is dropped at the end.
            m_cObjectToNetDisplayMapping.Remove(oValue);
        }

        /// <summary>
        /// This makes sure that we don't change the instance filter more than once when changing areas
        /// </summary>
        private bool IsAreaAlreadyLoaded(NWN2GameArea cArea)
        {
            // Counts windows whose scene is tagged with the area and returns true as soon as the
            // count passes one. For example, two windows on the area give true and a single window
            // gives false.
            int iCount = 0;
            foreach (NetDisplayWindow cWindow in Windows)
            {
                if (cWindow.Scene.Tag == cArea)
                {
                    iCount++;
                }
                
                if (iCount > 1)
                {
                    return true;
                }
            }
            return false;
        }

        private void SetInstanceFilter(NWN2InstanceFilter eNewFilter)
        {
            ArrayList cClassesToSet = new ArrayList();
            ArrayList cClassesState = new ArrayList();

            // The two arrays are paired by index. Both PlacedEffectHelper and PlacedEffect map to
            // NWN2PlacedEffectInstance.
            NWN2InstanceFilter[] aFilterEnums = new NWN2InstanceFilter[]{NWN2InstanceFilter.Creature, NWN2InstanceFilter.Door, NWN2InstanceFilter.Encounter, NWN2InstanceFilter.Item, NWN2InstanceFilter.Placeable, NWN2InstanceFilter.Sound,
                                                                         NWN2InstanceFilter.StaticCamera, NWN2InstanceFilter.Store, NWN2InstanceFilter.Trigger, NWN2InstanceFilter.Waypoint, NWN2InstanceFilter.Environment, NWN2InstanceFilter.Tree, NWN2InstanceFilter.Light, NWN2InstanceFilter.PlacedEffectHelper, NWN2InstanceFilter.PlacedEffect};

            Type[] aClasses = new Type[]{typeof(NWN2CreatureInstance), typeof(NWN2DoorInstance), typeof(NWN2EncounterInstance), typeof(NWN2ItemInstance), typeof(NWN2PlaceableInstance), typeof(NWN2SoundInstance),
                                         typeof(NWN2StaticCameraInstance), typeof(NWN2StoreInstance), typeof(NWN2TriggerInstance), typeof(NWN2WaypointInstance), typeof(NWN2EnvironmentInstance), typeof(NWN2TreeInstance), typeof(NWN2LightInstance), typeof(NWN2PlacedEffectInstance), typeof(NWN2PlacedEffectInstance)};

            for (int i = 0; i < aFilterEnums.Length; i++)
            {
                // Only bits that differ between the new filter and InstanceFilter are collected,
                // each with its new on or off state. For example, Door on before and off now
                // records NWN2DoorInstance with false.
                if ((eNewFilter & aFilterEnums[i]) != (InstanceFilter & aFilterEnums[i]))
                {
                    cClassesToSet.Add(aClasses[i]);
                    cClassesState.Add((eNewFilter & aFilterEnums[i]) != 0);
                }
            }

            foreach (NetDisplayObject cObject in Objects)
            {
                // Objects whose tag is not an instance, and objects of classes whose bit did not
                // change, keep their visibility.
                if (cObject.Tag is INWN2Instance)
                {
                    for (int i = 0; i < cClassesToSet.Count; i++)
                    {
                        if (((Type)cClassesToSet[i]).IsInstanceOfType(cObject.Tag))
                        {
                            // Effect objects take their helper visibility from the
                            // PlacedEffectHelper bit and the effect's own visibility from the
                            // PlacedEffect bit. The break stops the duplicate placed-effect class
                            // from being applied twice.
                            if (cObject.GetDisplayType() == NetDisplayType.NETDISPLAY_TYPE_SEF)
                            {
                                cObject.Visible = (eNewFilter & NWN2InstanceFilter.PlacedEffectHelper) != 0;
                                (cObject as NetDisplaySEF).SetVisibleOnSEF((eNewFilter & NWN2InstanceFilter.PlacedEffect) != 0);
                                break;
                            }
                            else
                            {
                                cObject.Visible = (bool)cClassesState[i];
                                break;
                            }
                        }
                    }
                }
            }

            // The new filter is stored only after the comparison above has read InstanceFilter as
            // the old value.
            IxvaBexPreferences.Instance.Graphics.InstanceFilter = eNewFilter;
        }

        private bool ShouldInstanceBeVisible(INWN2Instance cInstance)
        {
            // PlacedEffect is absent from this list, so placed-effect instances count as visible
            // only through the PlacedEffectHelper bit.
            NWN2InstanceFilter[] aFilterEnums = new NWN2InstanceFilter[]{NWN2InstanceFilter.Creature, NWN2InstanceFilter.Door, NWN2InstanceFilter.Encounter, NWN2InstanceFilter.Item, NWN2InstanceFilter.Placeable, NWN2InstanceFilter.Sound, NWN2InstanceFilter.StaticCamera, NWN2InstanceFilter.Store, NWN2InstanceFilter.Trigger, NWN2InstanceFilter.Waypoint, NWN2InstanceFilter.Environment, NWN2InstanceFilter.Tree, NWN2InstanceFilter.Light, NWN2InstanceFilter.PlacedEffectHelper};
            Type[] aClasses = new Type[]{typeof(NWN2CreatureInstance), typeof(NWN2DoorInstance), typeof(NWN2EncounterInstance), typeof(NWN2ItemInstance), typeof(NWN2PlaceableInstance), typeof(NWN2SoundInstance), typeof(NWN2StaticCameraInstance), typeof(NWN2StoreInstance), typeof(NWN2TriggerInstance), typeof(NWN2WaypointInstance), typeof(NWN2EnvironmentInstance), typeof(NWN2TreeInstance), typeof(NWN2LightInstance), typeof(NWN2PlacedEffectInstance)};

            for (int i = 0; i < aFilterEnums.Length; i++)
            {
                // Returns true at the first set bit whose class matches. Instance types not listed
                // always give false.
                if ((InstanceFilter & aFilterEnums[i]) != 0)
                {
                    if (aClasses[i].IsInstanceOfType(cInstance))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region Object Groups

        public override Vector3 GetGroupRotationPoint(NetDisplayObject cObject)
        {
            // Grouped situated instances rotate about the group position. All other objects rotate
            // about their own position.
            if (cObject.Tag is INWN2SituatedInstance)
            {
                NWN2Group cGroup = (cObject.Tag as INWN2SituatedInstance).Group;
                if (cGroup != null)
                {
                    return cGroup.Position;
                }
            }
            return cObject.Position;
        }

        public override Vector3 GetGroupObjectOffset(NetDisplayObject cObject)
        {
            // Returns the instance's offset from its group, or a zero vector when it has no group
            // or is not a situated instance.
            if (cObject.Tag is INWN2SituatedInstance)
            {
                NWN2Group cGroup = (cObject.Tag as INWN2SituatedInstance).Group;
                if (cGroup != null)
                {
                    return cGroup.GetObjectGroupOffset(cObject.Tag as INWN2Instance);
                }
            }
            return new Vector3();
        }

        public override bool ShouldObjectBeDraggable(NetDisplayObject cObject)
        {
            INWN2SituatedInstance cPositionSituatedObject = cObject.Tag as INWN2SituatedInstance;
            // A position-locked instance can't be dragged. Untagged objects and objects that are
            // not situated instances can always be dragged.
            if (cPositionSituatedObject != null && cPositionSituatedObject.PositionLock == true)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the INWN2Instance from the tag of the passed in Netdisplay Object to determine whether
        /// the object should be selectable or not.
        /// 
        /// Consistent with the NWN 2 Editor, the Instance Filter will not deselect objects in the 3d window
        /// For Example, the Tile Selection mode will not allow you to select items, but if you select an item
        /// and then go into tile selection mode, your item will still be selected.  It is purely a selection filter
        /// for you to choose which instances you wish to select with your mouse.
        /// </summary>
        public override bool ShouldObjectBeSelectable(NetDisplayObject cObject)
        {
            // A cleared Selectable flag, as on hook markers, overrides the filter. Objects without
            // an instance tag pass the filter.
            if (!cObject.Selectable)
            {
                return false;
            }
            
            INWN2Instance cInstance = cObject.Tag as INWN2Instance;
            return cInstance == null || ShouldInstanceBeSelectable(cInstance);
        }

        public override NetDisplayObjectCollection GetObjectsInGroup(NetDisplayObject cObject)
        {
            NetDisplayObjectCollection cCoordinatedObjects = new NetDisplayObjectCollection();

            if (cObject.Tag is INWN2SituatedInstance)
            {
                NWN2Group cGroup = (cObject.Tag as INWN2SituatedInstance).Group;

                if (cGroup != null)
                {
                    // Collects the display objects of the other group members with UserIndex 0.
                    // The object's own instance is skipped by reference, and an ungrouped object
                    // gives an empty collection.
                    foreach (INWN2Instance cInstance in cGroup.GroupCollection)
                    {
                        if (cInstance != cObject.Tag)
                        {
                            foreach (NetDisplayObject cCoordinatedObject in Objects.GetObjectsByTag(cInstance))
                            {
                                if (cCoordinatedObject.UserIndex == 0)
                                {
                                    cCoordinatedObjects.Add(cCoordinatedObject);
                                }
                            }
                        }
                    }
                }
            }

            return cCoordinatedObjects;
        }

        private void SetSelectionFilter(NWN2InstanceFilter eNewFilter)
        {
            // Only stores the filter, which ShouldInstanceBeSelectable reads on later picks.
            m_eSelectionFilter = eNewFilter;
        }

        private bool ShouldInstanceBeSelectable(INWN2Instance cInstance)
        {
            // All selects everything without the type checks.
            if (m_eSelectionFilter == NWN2InstanceFilter.All)
            {
                return true;
            }

            // Unlike the visibility check, placed-effect instances are matched here by the
            // PlacedEffect bit, not by PlacedEffectHelper.
            NWN2InstanceFilter[] aFilterEnums = new NWN2InstanceFilter[] { NWN2InstanceFilter.Creature, NWN2InstanceFilter.Door, NWN2InstanceFilter.Encounter, NWN2InstanceFilter.Item, NWN2InstanceFilter.Placeable, NWN2InstanceFilter.Sound, NWN2InstanceFilter.StaticCamera, NWN2InstanceFilter.Store, NWN2InstanceFilter.Trigger, NWN2InstanceFilter.Waypoint, NWN2InstanceFilter.Environment, NWN2InstanceFilter.Tree, NWN2InstanceFilter.Light, NWN2InstanceFilter.PlacedEffect };
            Type[] aClasses = new Type[] { typeof(NWN2CreatureInstance), typeof(NWN2DoorInstance), typeof(NWN2EncounterInstance), typeof(NWN2ItemInstance), typeof(NWN2PlaceableInstance), typeof(NWN2SoundInstance), typeof(NWN2StaticCameraInstance), typeof(NWN2StoreInstance), typeof(NWN2TriggerInstance), typeof(NWN2WaypointInstance), typeof(NWN2EnvironmentInstance), typeof(NWN2TreeInstance), typeof(NWN2LightInstance), typeof(NWN2PlacedEffectInstance) };

            for (int i = 0; i < aFilterEnums.Length; i++)
            {
                if ((m_eSelectionFilter & aFilterEnums[i]) != 0 && aClasses[i].IsInstanceOfType(cInstance))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsCollisionMesh(String sPacketName)
        {
            // The suffix test ignores case. For example, "Wall01_C2" gives true and "wall01_c1"
            // gives false.
            String sCollisionMeshPacketName = sPacketName.ToLower();
            if (sCollisionMeshPacketName.EndsWith("_c2") || sCollisionMeshPacketName.EndsWith("_c3"))
            {
                return true;
            }
            return false;
        }

        public void UpdateTerrainSize(NWN2GameArea cArea, NetDisplayScene cScene)
        {
            byte[] aReturn = null;

            // Synchronous request: the terrain parameters are sent, and the call blocks until a
            // Terrain reply with the same message number arrives. The reply bytes are not used.
            // The flag sent is true when the area has no terrain.
            BeginSynchronizedOperation();
            Int32 iMessageNumber = TerrainParameters(cScene, cArea.Size.Width, cArea.Size.Height, 10, !cArea.HasTerrain, cArea.Name);
            WaitForMessageSynchronous(NetDisplayMessageType.Terrain, out aReturn, iMessageNumber);
            EndSynchronizedOperation();
        }

        public bool IsValidWalkWalkmeshLocation(NetDisplayObject cNDO)
        {
            byte[] aReturn = null;

            BeginSynchronizedOperation();
            // Same synchronous pattern, sending a walkmesh-location test for the object.
            Int32 iMessageNumber = TestIsValidWalkmeshLocation(cNDO);
            WaitForMessageSynchronous(NetDisplayMessageType.IsValidWalkmehsLocation, out aReturn, iMessageNumber);
            EndSynchronizedOperation();

            BinaryReader cReader = new BinaryReader(new MemoryStream(aReturn));
            // The first Int32 of the reply decides the result. Exactly 1 gives true, and any other
            // value gives false.
            return cReader.ReadInt32() == 1 ? true : false;
        }

        public void UpdateTerrainSize(NetDisplayScene cScene, Size cSize)
        {
            byte[] aReturn = null;

            BeginSynchronizedOperation();
            // Sends the size with the flag false and a fresh GUID as the name. Its 16 bytes encode
            // to a 24-character Base64 string that is new on every call.
            Int32 iMessageNumber = TerrainParameters(cScene, cSize.Width, cSize.Height, 10, false, Convert.ToBase64String(Guid.NewGuid().ToByteArray()));
            WaitForMessageSynchronous(NetDisplayMessageType.Terrain, out aReturn, iMessageNumber);
            EndSynchronizedOperation();
        }

        private void HandleSelectionMoving(byte[] cMessage, ref bool bCancel)
        {
            // Starts a move step on the active area viewer. The message bytes are ignored and
            // bCancel is never set, so the move always proceeds.
            if (IxvaBexMainForm.App.GetActiveViewer() is NWN2AreaViewer viewer)
            {
                viewer.BeginMoveStep();
            }
        }

        #endregion
    }
}
