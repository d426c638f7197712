/*
 * Turns editor instances that are not creatures into NDM display state: placeable-likes, doors,
 * environment objects, placed effects, waypoints, lights, static cameras, stores, start locations,
 * the north marker, sounds and trees. The placeable-like paths read the instance's appearance row
 * from a 2DA file and open the MDB named in that row. They keep the named rigid or skin packets,
 * skipping those with an LOD above zero and collision meshes, and place them in a 39-entry slot
 * array. Then they fill the primary skeleton slot and pass both arrays to cNDM.Update. Checking
 * whether a bone exists uses a synchronous message round trip. Objects shown with several display
 * parts (waypoints, lights, sounds) use UserIndex to choose which part is being updated.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Drawing;
using IxvaBex.NWN2.Data.Instances;
using DaltaVex.IO;
using DaltaVex.IO.MDB;
using DaltaVex.IO.TwoDA;
using DaltaVex.NetDisplay;
using DaltaVex.Utils;
using DaltaVex.Effects;

namespace IxvaBex.NWN2.NetDisplay
{
	/// <summary>
	/// The singleton and main interface to NDM for NWN2.
	/// </summary>
	/// <remarks>
	/// This class doesn't necessarily have to be strictly a singleton, but many parts of NDM work
	/// with the idea of a single NDM instance. This is especially true of texture management and the
	/// use of other support libraries such as libMesh and ResMan.
	/// 
	/// Note that Dispose() should be called whenever NDM is no longer needed, to clean up its
	/// asynchronous processes and threads. (It is too forceful to do this in the class's destructor.)
	/// </remarks>
	public partial class NWN2NetDisplayManager : SynchronousNetDisplayManager, IDisposable
	{
		#region Appearance
		/// <summary>
		/// Rigid variant. The row comes from Appearance.Row of a placeable, door or environment
		/// instance, and any other instance type throws. Each kept rigid packet becomes one slot,
		/// attached to the skeleton name with a trailing "_skel" removed.
		/// </summary>
		private void UpdateAppearanceForRigidPlaceableLike(INWN2Instance cInstance, NetDisplayModel cNDM, TwoDAFile cFile)
		{
			NetDisplaySkeletonSlot[] skeletslots = new NetDisplaySkeletonSlot[(int)NWN2_GameModelEnums.NWN2SkeletonSlot.NW_SKELETON_SLOT_SIZE];
			// Slots are filled from index 0 in packet order, and the entries left over stay null.
			NetDisplayModelSlot[] slots = new NetDisplayModelSlot[39];

			TwoDAColumn cColumn1 = cFile.Columns["NWN2_ModelName"];
			TwoDAColumn cColumn2 = cFile.Columns["PlaceableModelType"];
			TwoDAColumn skeletonColumn = cFile.Columns["NWN2_Skeleton"];

			int cInstanceRowIndex = 0;
			if (cInstance is NWN2PlaceableInstance)
				cInstanceRowIndex = (cInstance as NWN2PlaceableInstance).Appearance.Row;
			else if (cInstance is NWN2DoorInstance)
				cInstanceRowIndex = (cInstance as NWN2DoorInstance).Appearance.Row;
			else if (cInstance is NWN2EnvironmentInstance)
				cInstanceRowIndex = (cInstance as NWN2EnvironmentInstance).Appearance.Row;
			else
				throw new Exception("Trying to update appearance for a placeable-like on a non-placeable-like instance.");

			// Only the primary skeleton slot is set, from the row's NWN2_Skeleton value, and the
			// other skeleton slots stay null.
			skeletslots[(int)NWN2_GameModelEnums.NWN2SkeletonSlot.SKELETON_SLOT_PRIMARY] = new NetDisplaySkeletonSlot(skeletonColumn[cInstanceRowIndex], false, string.Empty, (byte)1, string.Empty, string.Empty);
			string strSkel = skeletslots[(int)NWN2_GameModelEnums.NWN2SkeletonSlot.SKELETON_SLOT_PRIMARY].SkeletonName;
			// The test is case-insensitive, but Remove keeps the original casing of what remains.
			// For example, "PLC_Door_SKEL" has length 13, so Remove(8, 5) leaves "PLC_Door".
			if (strSkel.ToLower().EndsWith("_skel"))
				strSkel = strSkel.Remove(strSkel.Length - 5, 5);

			// Without support for animations and skeletons (largely an NDM-side shortcoming),
			//  we'll use the MDB itself to determine the components to display.
			using (MDBFile file = new MDBFile(new OEIResRef(cColumn1[cInstanceRowIndex]),
				MDBFileLoadFlags.LoadModelNodes,
				new FourCC[] { FourCC.RigidType }))
			{
				// Counts only the packets actually stored, so skipped LOD and collision packets
				// leave no gaps in the slot array.
				int placeableSlots = 0;
				foreach (MDBPacket pkt in file.Packets)
				{
					if (pkt.PacketType == FourCC.RigidType && pkt is MDBNamedPacket)
					{
						MDBNamedPacket namedPkt = pkt as MDBNamedPacket;
						// HACK LOD
						if (MDBUtils.GetLODForPacketName(namedPkt.Name) > 0 || IsCollisionMesh(namedPkt.Name))
							continue;

						// The packet name is normally used unchanged as the packet to display.
						string strNDMPacketName = namedPkt.Name;

						// The comparison with "PLC_IPoint" is exact and case-sensitive. On a
						// match, both the MDB and the packet name are replaced by "ts_ipoint".
						string strMDB = cColumn1[cInstanceRowIndex];
						// Special handling for our invisible "point" model used by glommers
						if (strMDB == "PLC_IPoint")
						{
							strMDB = "ts_ipoint";
							strNDMPacketName = "ts_ipoint";
						}

						slots[placeableSlots] = new NetDisplayModelSlot(strMDB,
							strNDMPacketName,
							NWN2_GameModelEnums.NWN2_AnimatableSlot.NONE,
							NWN2_GameModelEnums.ModelPacketType.Character,
							strSkel);
						placeableSlots++;
					}
				}
			}

			// Runs even when no packet matched, in which case every model slot is null.
			cNDM.Update(slots, skeletslots);
		}
		
		/// <summary>
		/// Skinned variant. It uses the same row lookup but loads only skin packets, marks them as
		/// Placeable packets with ATTACH_NONE, and sets the skeleton slot from the raw
		/// NWN2_Skeleton value without trimming "_skel". The skeleton slot is filled after the MDB
		/// is disposed.
		/// </summary>
		private void UpdateAppearanceForSkinnedPlaceableLike(INWN2Instance cInstance, NetDisplayModel cNDM, TwoDAFile cFile)
		{
			NetDisplaySkeletonSlot[] skeletslots = new NetDisplaySkeletonSlot[(int)NWN2_GameModelEnums.NWN2SkeletonSlot.NW_SKELETON_SLOT_SIZE];
			NetDisplayModelSlot[] slots = new NetDisplayModelSlot[39];

			TwoDAColumn cColumn1 = cFile.Columns["NWN2_ModelName"];
			TwoDAColumn skeletonColumn = cFile.Columns["NWN2_Skeleton"];
			TwoDAColumn cColumn2 = cFile.Columns["PlaceableModelType"];

			int cInstanceRowIndex = 0;
			if (cInstance is NWN2PlaceableInstance)
				cInstanceRowIndex = (cInstance as NWN2PlaceableInstance).Appearance.Row;
			else if (cInstance is NWN2DoorInstance)
				cInstanceRowIndex = (cInstance as NWN2DoorInstance).Appearance.Row;
			else if (cInstance is NWN2EnvironmentInstance)
				cInstanceRowIndex = (cInstance as NWN2EnvironmentInstance).Appearance.Row;
			else
				throw new Exception("Trying to update appearance for a placeable-like on a non-placeable-like instance.");

			// Without support for animations and skeletons (largely an NDM-side shortcoming),
			//  we'll use the MDB itself to determine the components to display.
			using (MDBFile file = new MDBFile(new OEIResRef(cColumn1[cInstanceRowIndex]),
				MDBFileLoadFlags.LoadModelNodes,
				new FourCC[] { FourCC.SkinType }))
			{
				int placeableSlots = 0;
				foreach (MDBPacket pkt in file.Packets)
				{
					if (pkt.PacketType == FourCC.SkinType && pkt is MDBNamedPacket)
					{
						MDBNamedPacket namedPkt = pkt as MDBNamedPacket;
						// HACK LOD
						if (MDBUtils.GetLODForPacketName(namedPkt.Name) > 0 || IsCollisionMesh(namedPkt.Name))
							continue;

						// The model name is read from the row again for each packet, and the
						// packet name is used unchanged.
						slots[placeableSlots] = new NetDisplayModelSlot(cColumn1[cInstanceRowIndex],
							namedPkt.Name,
							NWN2_GameModelEnums.NWN2_AnimatableSlot.NONE,
							NWN2_GameModelEnums.ModelPacketType.Placeable,
							ManagedElectron.NWN2_Attach.ATTACH_NONE);
						placeableSlots++;
					}
				}
			}

			skeletslots[(int)NWN2_GameModelEnums.NWN2SkeletonSlot.SKELETON_SLOT_PRIMARY] = new NetDisplaySkeletonSlot(skeletonColumn[cInstanceRowIndex], false, string.Empty, (byte)1, string.Empty, string.Empty);

			cNDM.Update(slots, skeletslots);
		}

		/// <summary>
		/// Rigid variant with a real skeleton. Each kept rigid packet attaches to the bone with the
		/// same name when the skeleton has such a bone, and otherwise to the skeleton name. Then
		/// the rigid packets of every attachment MDB listed in AttachedModelName are appended, with
		/// each packet attached to its own name, until all 39 slots are used.
		/// </summary>
		private void UpdateAppearanceForRigidPlaceableLikeWithSkeleton(INWN2Instance cInstance, NetDisplayModel cNDM, TwoDAFile cFile)
		{
			NetDisplaySkeletonSlot[] skeletslots = new NetDisplaySkeletonSlot[(int)NWN2_GameModelEnums.NWN2SkeletonSlot.NW_SKELETON_SLOT_SIZE];
			NetDisplayModelSlot[] slots = new NetDisplayModelSlot[39];

			TwoDAColumn cColumn1 = cFile.Columns["NWN2_ModelName"];
			TwoDAColumn cColumn2 = cFile.Columns["AttachedModelName"];
			TwoDAColumn skeletonColumn = cFile.Columns["NWN2_Skeleton"];
			TwoDAColumn cColumn3 = cFile.Columns["PlaceableModelType"];

			int cInstanceRowIndex = 0;
			if (cInstance is NWN2PlaceableInstance)
				cInstanceRowIndex = (cInstance as NWN2PlaceableInstance).Appearance.Row;
			else if (cInstance is NWN2DoorInstance)
				cInstanceRowIndex = (cInstance as NWN2DoorInstance).Appearance.Row;
			else if (cInstance is NWN2EnvironmentInstance)
				cInstanceRowIndex = (cInstance as NWN2EnvironmentInstance).Appearance.Row;
			else
				throw new Exception("Trying to update appearance for a placeable-like on a non-placeable-like instance.");

			// Declared outside the first using block because the attachment loop below keeps
			// filling slots from where the base model stopped.
			int placeableSlots = 0;
			// Note we do not fail if a packet is not found, we simply continue on
			using (MDBFile file = new MDBFile(new OEIResRef(cColumn1[cInstanceRowIndex]),
				MDBFileLoadFlags.LoadModelNodes,
				new FourCC[] { FourCC.RigidType }))
			{
				foreach (MDBPacket pkt in file.Packets)
				{
					if ( pkt.PacketType == FourCC.RigidType && pkt is MDBNamedPacket)
					{
						MDBNamedPacket namedPkt = pkt as MDBNamedPacket;
						// HACK LOD
						if (MDBUtils.GetLODForPacketName(namedPkt.Name) > 0 || IsCollisionMesh(namedPkt.Name))
							continue;

						string strBone = namedPkt.Name;

						// Each kept packet costs one synchronous round trip through
						// IsBoneValidForSkeleton, so a model with many packets waits once per
						// packet.
						if( !IsBoneValidForSkeleton( skeletonColumn[cInstanceRowIndex], namedPkt.Name ) )
							strBone = string.Empty;

						// A valid bone keeps its packet name as the attachment, and an unknown
						// bone falls back to the skeleton name from the row.
						if( strBone != string.Empty )
						{
							slots[placeableSlots] = new NetDisplayModelSlot(cColumn1[cInstanceRowIndex],
								namedPkt.Name,
								NWN2_GameModelEnums.NWN2_AnimatableSlot.NONE,
								NWN2_GameModelEnums.ModelPacketType.Character,
								strBone);
						}
						else
						{
							slots[placeableSlots] = new NetDisplayModelSlot(cColumn1[cInstanceRowIndex],
								namedPkt.Name,
								NWN2_GameModelEnums.NWN2_AnimatableSlot.NONE,
								NWN2_GameModelEnums.ModelPacketType.Character,
								skeletonColumn[cInstanceRowIndex]);
						}

						placeableSlots++;
					}
				}
			}

			skeletslots[(int)NWN2_GameModelEnums.NWN2SkeletonSlot.SKELETON_SLOT_PRIMARY] = new NetDisplaySkeletonSlot(skeletonColumn[cInstanceRowIndex], false, string.Empty, (byte)1, string.Empty, string.Empty);

			// The attachments are given as MDB names, not bones.  As such we must enumerate over the packets in the given MDB!
			//  Gross!
			StringCollection attachments = GetPlaceableLikeAttachmentNames(cColumn2[cInstanceRowIndex]);
			int iTransformSlot = 0;
			NetDisplayObject cNDO = base.Objects.GetObjectByTag(cInstance);
			foreach (string strMDBName in attachments)
			{
				// Stops before opening another attachment MDB once the array is full.
				if (placeableSlots >= 39)
					break;

				using (MDBFile file = new MDBFile(new OEIResRef(strMDBName),
					MDBFileLoadFlags.LoadModelNodes,
					new FourCC[] { FourCC.RigidType }))
				{
					bool bBreak = false;
					foreach (MDBPacket p in file.Packets)
					{
						if (p.PacketType == FourCC.RigidType && p is MDBNamedPacket)
						{
							MDBNamedPacket namedPkt = p as MDBNamedPacket;
							// HACK LOD
							if (MDBUtils.GetLODForPacketName(namedPkt.Name) > 0 || IsCollisionMesh(namedPkt.Name))
								continue;

							slots[placeableSlots] = new NetDisplayModelSlot(strMDBName,
								namedPkt.Name,
								NWN2_GameModelEnums.NWN2_AnimatableSlot.NONE,
								NWN2_GameModelEnums.ModelPacketType.Character,
								namedPkt.Name);
							placeableSlots++;
							// Checking right after each insert stops partway through a file.
							// bBreak then carries the stop out of the outer loop after the using
							// block has disposed the file.
							if (placeableSlots >= 39)
							{
								bBreak = true;
								break;
							}
						}
					}

					iTransformSlot++;
					if (bBreak)
						break;
				}
			}

			cNDM.Update(slots, skeletslots);
		}

		/// <summary>
		/// Expands the first run of '?' in an attachment name into numbered names. Numbering starts
		/// at 1 and is zero-padded to the length of the run, and it stops at the first name that
		/// has no MDB resource. For example, "plc_rope??" tries "plc_rope01", "plc_rope02" and so
		/// on. If "plc_rope01" is missing, the result is empty. A name without '?' is returned
		/// alone, without checking that it exists.
		/// </summary>
		private StringCollection GetPlaceableLikeAttachmentNames(string sBaseName)
		{
			StringCollection retArray = new StringCollection();

			int indexIn = sBaseName.IndexOf('?');
			if (indexIn >= 0)
			{
				int numDigits = 0;
				// Counts consecutive '?' characters from the first one, stopping at the end of the
				// string. Only this first run is replaced later.
				for (; indexIn + numDigits < sBaseName.Length && sBaseName[indexIn + numDigits] == '?'; ++numDigits)
				{
					// Counting number of '?'
				}
				int nameIndex = 1;
				while (true)
				{
					// A format string of '0' characters pads with zeros: with numDigits 2, 7
					// becomes "07", and 100 grows to "100" instead of being cut.
					string filler = nameIndex.ToString(new string('0', numDigits));
					string name = sBaseName.Remove(indexIn, numDigits);
					name = name.Insert(indexIn, filler);
					IResourceEntry entry = ResourceManager.Instance.GetEntry(new OEIResRef(name), ObleLorTypes.GetResourceType("MDB"));
					// Both a null entry and a MissingResourceEntry end the sequence, so any gap in
					// the numbering hides all later names.
					if (entry == null || entry is MissingResourceEntry)
						break;
					retArray.Add(name);
					++nameIndex;
				}

				return retArray;
			}
			else
			{
				retArray.Add(sBaseName);
			}

			return retArray;
		}

		/// <summary>
		/// Asks the display side whether sAttachmentPointName is a bone of the skeleton, sending
		/// the skeleton name with ".gr2" appended as the file. It waits for the acknowledge that
		/// carries the matching token, and a nonzero first Int32 in the reply means valid.
		/// </summary>
		private bool IsBoneValidForSkeleton( string sSkeletonName, string sAttachmentPointName )
		{
			try
			{
				BeginSynchronizedOperation();
				int iToken = IsValidBoneNameForSkeleton(sSkeletonName+".gr2", sSkeletonName, sAttachmentPointName);

				byte[] data;
				WaitForMessageSynchronous(NetDisplayMessageType.IsValidBoneNameForSkeletonAcknowledge, out data, iToken);
				bool retBool = false;
				using (MemoryStream ms = new MemoryStream(data))
				{
					using (BinaryReader reader = new BinaryReader(ms))
					{
						retBool = (reader.ReadInt32() != 0);
					}
				}
				return retBool;
			}
			finally
			{
				// Runs even when the wait or the read throws, so every Begin is paired with an
				// End.
				EndSynchronizedOperation();
			}
		}

		/// <summary>
		/// Doors read their rows from "doortypes", then shadow flags are applied after the
		/// appearance is rebuilt.
		/// </summary>
		private void UpdateAppearanceForDoor(NWN2DoorInstance cInstance, NetDisplayModel cNDM)
		{
			TwoDAFile cFile = TwoDAManager.Instance.Get("doortypes");
			UpdateAppearanceForPlaceableLike(cInstance, cNDM, cFile);
			base.UpdateShadows(cNDM, (int)cInstance.CastsShadow, (int)cInstance.ReceivesShadows);
		}

		/// <summary>
		/// Environment objects share the "placeables" 2DA table with placeables.
		/// </summary>
		private void UpdateAppearanceForEnvironmentObject(NWN2EnvironmentInstance cInstance, NetDisplayModel cNDM)
		{
			TwoDAFile cFile = TwoDAManager.Instance.Get("placeables");
			UpdateAppearanceForPlaceableLike(cInstance, cNDM, cFile);
			base.UpdateShadows(cNDM, (int)cInstance.CastsShadow, (int)cInstance.ReceivesShadows);
		}
		#endregion

		#region Specific Effects
		/// <summary>
		/// An active effect loads its resource, and an inactive one passes null, which only tears
		/// down the current group. The Tag is set afterwards so that whatever group cNDS.SEF then
		/// holds refers back to the instance.
		/// </summary>
		private void UpdateAppearanceForPlacedEffect(NWN2PlacedEffectInstance cInstance, NetDisplaySEF cNDS)
		{
			if (cInstance != null && cNDS != null)
			{
				if (cInstance.Active)
					SetUpNetDisplaySEF(cInstance.Effect, cNDS, null);
				else
					SetUpNetDisplaySEF(null, cNDS, null);
			}

			if (cNDS != null && cNDS.SEF != null)
				cNDS.SEF.Tag = cInstance;
		}

		/// <summary>
		/// First resets the current group and removes it from the scene's effect groups under that
		/// list's SyncRoot lock. When a present, non-missing resource is given, it builds a new
		/// SEFGroup from its XML stream and binds it. With no usable resource, cNDS.SEF still
		/// refers to the removed group.
		/// </summary>
		private void SetUpNetDisplaySEF(IResourceEntry cSEFResource, NetDisplaySEF cNDS, NetDisplayObject cObjectForBothSEFObjects)
		{
			if (cNDS.SEF != null)
			{
				cNDS.SEF.Reset();
				lock (cNDS.Scene.SpecialEffectsManager.Groups.SyncRoot)
				{
					cNDS.Scene.SpecialEffectsManager.Groups.Remove(cNDS.SEF);
				}
			}

			if (cSEFResource != null && !(cSEFResource is MissingResourceEntry))
			{
				// The stream is closed and the entry released only after the XML has been read. An
				// exception during the read skips both calls.
				Stream cStream = cSEFResource.GetStream(false);

				cNDS.SEF = new SEFGroup();
				cNDS.SEF.XmlUnserialize(cStream);

				cStream.Close();
				cSEFResource.Release();

				// Both ends of the effect use one object: the one supplied, or else the display
				// SEF itself.
				cNDS.SEF.FirstObject = (cObjectForBothSEFObjects != null) ? cObjectForBothSEFObjects : cNDS;
				cNDS.SEF.SecondObject = cNDS.SEF.FirstObject;

				cNDS.SEF.Position = cNDS.Position;

				// The group is added only after its objects and position are set, so the scene
				// never sees a half-configured group.
				lock (cNDS.Scene.SpecialEffectsManager.Groups.SyncRoot)
				{
					cNDS.Scene.SpecialEffectsManager.Groups.Add(cNDS.SEF);
				}
			}
		}
		#endregion

		/// <summary>
		/// UserIndex 0 is the waypoint model, and any other index is the arrow connector to the
		/// next waypoint in its chain. The model uses the waypoint 2DA NWN2_ModelName as both model
		/// and packet name, and every body piece slot then gets the instance tint.
		/// </summary>
		private void UpdateAppearanceForWaypoint(NWN2WaypointInstance cInstance, NetDisplayObject cNDO)
		{
			// Represents an actual waypoint, place to go
			if (cNDO.UserIndex == 0)
			{
				NetDisplayModel cNDM = cNDO as NetDisplayModel;
				NetDisplaySkeletonSlot[] skeletslots = new NetDisplaySkeletonSlot[(int)NWN2_GameModelEnums.NWN2SkeletonSlot.NW_SKELETON_SLOT_SIZE];
				NetDisplayModelSlot[] slots = new NetDisplayModelSlot[39];
				TwoDAColumn cColumn1 = TwoDAManager.Instance.Get("waypoint").Columns["NWN2_ModelName"];
				slots[0] = new NetDisplayModelSlot(cColumn1[cInstance.Appearance.Row],
					cColumn1[cInstance.Appearance.Row],
					NWN2_GameModelEnums.NWN2_AnimatableSlot.NONE,
					NWN2_GameModelEnums.ModelPacketType.Character,
					ManagedElectron.NWN2_Attach.ATTACH_NONE
				);
				cNDM.Update(slots, skeletslots);

				// The tint is applied after Update so it acts on the newly set slots.
				for (int i = 0; i < (int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.SIZE; ++i)
					AppearanceTint(cNDM,(NWN2_GameModelEnums.NWN2_BodyPieceSlot)i,cInstance.Tint);
			}
			// Represents the arrow connector to another waypoint
			else
			{
				// A waypoint outside any chain leaves its connector untouched.
				if (cInstance.WaypointChain == null)
					return;

				int iIndex = cInstance.WaypointChain.IndexOf(cInstance);
				if (iIndex < cInstance.WaypointChain.Count - 1)
				{
					NWN2WaypointInstance cNextWP = cInstance.WaypointChain[iIndex + 1];
					NetDisplayConnector cNDC = cNDO as NetDisplayConnector;
					if (cNextWP != null)
					{
						NetDisplayObject cNDOFirst = cNDO.Scene.Objects.GetObjectByTag(cInstance);
						NetDisplayObject cNDOLast = cNDO.Scene.Objects.GetObjectByTag(cNextWP);
						// The endpoints and the arrowhead are pushed only when an endpoint
						// actually changed, which avoids resending connector parameters on every
						// update.
						if (cNDC.FirstObject != cNDOFirst || cNDC.SecondObject != cNDOLast)
						{
							cNDC.Visible = true;
							cNDC.FirstObject = cNDOFirst;
							cNDC.SecondObject = cNDOLast;
							cNDC.DrawArrowhead = true;
							NetDisplayManager.Instance.ConnectorParameters(cNDC);
						}
					}
					else
					{
						// The next entry in the chain is null, so the connector is hidden without
						// touching its endpoints.
						cNDC.Visible = false;
					}
				}
				else
				{
					// Kinda moot
					NetDisplayConnector cNDC = cNDO as NetDisplayConnector;
					if (cNDC != null)
					{
						// The last waypoint in a chain has no successor. Its connector is hidden,
						// both ends point at the waypoint itself, and the arrowhead is turned off.
						NetDisplayObject cNDOFirst = cNDO.Scene.Objects.GetObjectByTag(cInstance);
						cNDC.Visible = false;
						cNDC.FirstObject = cNDOFirst;
						cNDC.SecondObject = cNDOFirst;
						cNDC.DrawArrowhead = false;
						NetDisplayManager.Instance.ConnectorParameters(cNDC);
					}
				}
			}
		}
		/// <summary>
		/// UserIndex 0 is the point light and 1 is the sphere showing its range. Any other index,
		/// or a display object of an unexpected type, is ignored.
		/// </summary>
		private void UpdateAppearanceForLight(NWN2LightInstance cInstance, NetDisplayObject cNDO)
		{
			// Represents the actual light source
			if (cNDO.UserIndex == 0)
			{
				NetDisplayLightPoint cNDL = cNDO as NetDisplayLightPoint;
				if (cNDL != null)
				{
					cNDL.Range = cInstance.Range;
					cNDL.SwitchOn = cInstance.IsOn;
					cNDL.Color = CommonUtils.SerializationClone(cInstance.Color) as LightIntensityPair;
					cNDL.LerpTargetColor = CommonUtils.SerializationClone(cInstance.LerpTargetColor) as LightIntensityPair;
					cNDL.Lerp = cInstance.Lerp;
					cNDL.LerpPeriod = cInstance.LerpPeriod;
					cNDL.Flicker = cInstance.Flicker;
					cNDL.FlickerVariance = cInstance.FlickerVariance;
					cNDL.FlickerRate = cInstance.FlickerRate;
					cNDL.FlickerType = cInstance.FlickerType;
					cNDL.CastsShadow = cInstance.CastsShadow;
					cNDL.ShadowIntensity = cInstance.ShadowIntensity;
					// Visibility is decided per instance before LightParameters sends the whole
					// state to the scene.
					cNDO.Visible = ShouldInstanceBeVisible(cInstance);
					NetDisplayManager.Instance.LightParameters(cNDO.Scene, cNDL);
				}
			}
			// Represents the bubble radius
			else if (cNDO.UserIndex == 1)
			{
				NetDisplaySphere cNDS = cNDO as NetDisplaySphere;
				if (cNDS != null)
				{
					// The sphere radius tracks the light's Range, and its visibility follows the
					// manager-wide ShowLightSpheres setting rather than the instance.
					cNDS.Radius = cInstance.Range;
					cNDS.color = Color.OrangeRed;
					cNDO.Visible = ShowLightSpheres;
					NetDisplayManager.Instance.SphereParameters(cNDO.Scene, cNDS);
				}
			}
		}

		/// <summary>
		/// Shows the fixed "ts_camera" model in slot 0, and no field of the instance is read.
		/// </summary>
		private void UpdateAppearanceForStaticCamera(NWN2StaticCameraInstance cInstance, NetDisplayModel cNDM)
		{
			// For now, just show the fixed shark-fin camera.
			NetDisplaySkeletonSlot[] skeletslots = new NetDisplaySkeletonSlot[(int)NWN2_GameModelEnums.NWN2SkeletonSlot.NW_SKELETON_SLOT_SIZE];
			NetDisplayModelSlot[] slots = new NetDisplayModelSlot[39];
			slots[0] = new NetDisplayModelSlot("ts_camera",
				"ts_camera",
				NWN2_GameModelEnums.NWN2_AnimatableSlot.NONE,
				NWN2_GameModelEnums.ModelPacketType.Character,
				ManagedElectron.NWN2_Attach.ATTACH_NONE
			);
			cNDM.Update(slots, skeletslots);
		}

		/// <summary>
		/// Stores are drawn with the "ts_waypoint1" model, and the instance is not read.
		/// </summary>
		private void UpdateAppearanceForStore(NWN2StoreInstance cInstance, NetDisplayModel cNDM)
		{
			NetDisplaySkeletonSlot[] skeletslots = new NetDisplaySkeletonSlot[(int)NWN2_GameModelEnums.NWN2SkeletonSlot.NW_SKELETON_SLOT_SIZE];
			NetDisplayModelSlot[] slots = new NetDisplayModelSlot[39];
			slots[0] = new NetDisplayModelSlot("ts_waypoint1",
				"ts_waypoint1",
				NWN2_GameModelEnums.NWN2_AnimatableSlot.NONE,
				NWN2_GameModelEnums.ModelPacketType.Character,
				ManagedElectron.NWN2_Attach.ATTACH_NONE
			);
			cNDM.Update(slots, skeletslots);
		}

		/// <summary>
		/// Public, and takes no instance: any model passed in shows "ts_startpos".
		/// </summary>
		public void UpdateAppearanceForStartLocation(NetDisplayModel cNDM)
		{
			// HACK: for now use a hardcoded model.
			NetDisplaySkeletonSlot[] skeletslots = new NetDisplaySkeletonSlot[(int)NWN2_GameModelEnums.NWN2SkeletonSlot.NW_SKELETON_SLOT_SIZE];
			NetDisplayModelSlot[] slots = new NetDisplayModelSlot[39];
			slots[0] = new NetDisplayModelSlot("ts_startpos",
				"ts_startpos",
				NWN2_GameModelEnums.NWN2_AnimatableSlot.NONE,
				NWN2_GameModelEnums.ModelPacketType.Character,
				ManagedElectron.NWN2_Attach.ATTACH_NONE
			);
			cNDM.Update(slots, skeletslots);
		}

		/// <summary>
		/// Public, and takes no instance: any model passed in shows "plc_north".
		/// </summary>
		public void UpdateAppearanceForNorthDirection(NetDisplayModel cNDM)
		{
			// HACK: for now use a hardcoded model.
			NetDisplaySkeletonSlot[] skeletslots = new NetDisplaySkeletonSlot[(int)NWN2_GameModelEnums.NWN2SkeletonSlot.NW_SKELETON_SLOT_SIZE];
			NetDisplayModelSlot[] slots = new NetDisplayModelSlot[39];
			slots[0] = new NetDisplayModelSlot("plc_north",
				"plc_north",
				NWN2_GameModelEnums.NWN2_AnimatableSlot.NONE,
				NWN2_GameModelEnums.ModelPacketType.Character,
				ManagedElectron.NWN2_Attach.ATTACH_NONE
			);
			cNDM.Update(slots, skeletslots);
		}

		/// <summary>
		/// UserIndex 0 is the marker model and 1 is a sphere whose radius is MaxDistance. Any other
		/// index is the sound emitter, which copies every playback setting. The sphere only has its
		/// radius and color changed here, and no parameters are pushed for it.
		/// </summary>
		public void UpdateAppearanceForSound(NWN2SoundInstance cInstance, NetDisplayObject cNDO)
		{
			if (cNDO.UserIndex == 0)
			{
				NetDisplayModel cNDM = cNDO as NetDisplayModel;
				if (cNDM != null)
				{
					NetDisplaySkeletonSlot[] skeletslots = new NetDisplaySkeletonSlot[(int)NWN2_GameModelEnums.NWN2SkeletonSlot.NW_SKELETON_SLOT_SIZE];
					NetDisplayModelSlot[] slots = new NetDisplayModelSlot[39];
					slots[0] = new NetDisplayModelSlot("ts_sound",
						"ts_sound",
						NWN2_GameModelEnums.NWN2_AnimatableSlot.NONE,
						NWN2_GameModelEnums.ModelPacketType.Character,
						ManagedElectron.NWN2_Attach.ATTACH_NONE
					);
					cNDM.Update(slots, skeletslots);
				}
			}
			else if (cNDO.UserIndex == 1)
			{
				NetDisplaySphere cNDS = cNDO as NetDisplaySphere;
				if (cNDS != null)
				{
					cNDS.Radius = cInstance.MaxDistance;
					cNDS.color = Color.BlueViolet;
				}
			}
			else
			{
				NetDisplaySound cNDSD = cNDO as NetDisplaySound;
				if (cNDSD != null)
				{
					cNDSD.Active = cInstance.Active;
					cNDSD.Continuous = cInstance.Continuous;
					cNDSD.Looping = cInstance.Looping;
					cNDSD.Interval = cInstance.Interval;
					cNDSD.IntervalVariation = cInstance.IntervalVariation;
					cNDSD.MaxDistance = cInstance.MaxDistance;
					cNDSD.MinDistance = cInstance.MinDistance;
					cNDSD.PitchVariation = cInstance.PitchVariation;
					cNDSD.Positional = cInstance.Positional;
					// Priority is passed as its row byte rather than as the value it names.
					cNDSD.Priority = cInstance.Priority.RowByte;
					cNDSD.Random = cInstance.Random;
					// Convert.ToByte throws OverflowException for a numeric value outside 0 to
					// 255.
					cNDSD.Volume = Convert.ToByte(cInstance.Volume);
					cNDSD.VolumeVariation = cInstance.VolumeVariation;

					// The sound list is rebuilt from scratch, so removed entries don't linger.
					// Each entry is stored as the sound's ResRef value.
					cNDSD.Sounds.Clear();
					for (int i = 0; i < cInstance.Sounds.Count; ++i)
						cNDSD.Sounds.Add(cInstance.Sounds[i].Sound.ResRef.Value);

					// Parameters are pushed only when the emitter is attached to a scene, and
					// otherwise the copied values just stay on the object.
					if (cNDSD.Scene != null)
					{
						NetDisplayManager.Instance.SoundParameters(cNDSD.Scene, cNDSD);
					}
				}
			}
		}




		/// <summary>
		/// Trees get their model from the "trees" 2DA and a radius from its optional "Radius"
		/// column, parsed with the invariant culture: "1.5" gives 1.5f in any locale. When the
		/// column is missing the radius is 0. When anything in the try throws, including a failed
		/// parse or AppearanceTree itself, the call is retried with radius 0.
		/// </summary>
		public void UpdateAppearanceForTree(NWN2TreeInstance cInstance, NetDisplayModel cNDM)
		{

			TwoDAFile cFile = TwoDAManager.Instance.Get("trees");
			TwoDAColumn col1 = cFile.Columns["Model"];
			TwoDAColumn col2 = cFile.Columns["Radius"];
			// The scale is set before AppearanceTree is called.
			cNDM.Scale = (System.Numerics.Vector3)cInstance.Scale;
			try
			{
				if (col2 != null)
					AppearanceTree(cNDM, col1[cInstance.Appearance.Row], (int)cInstance.Seed, float.Parse(col2[cInstance.Appearance.Row], System.Globalization.NumberFormatInfo.InvariantInfo));
				else
					AppearanceTree(cNDM, col1[cInstance.Appearance.Row], (int)cInstance.Seed, 0.0f);
			}
			catch (System.Exception)
			{
				AppearanceTree(cNDM, col1[cInstance.Appearance.Row], (int)cInstance.Seed, 0.0f);
			}
			// After the tree is built, it is marked as affecting the walkmesh, and then its shadow
			// flags are applied.
			cNDM.AffectsWalkmesh = true;
			base.UpdateShadows(cNDM, (int)cInstance.CastsShadow, (int)cInstance.ReceivesShadows);

		}
	}
}
