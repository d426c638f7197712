/*
 * Builds and maintains the display objects that stand for a game area's instances.
 * CreateNDOForInstance picks an object kind from the instance type and user index, then registers
 * the object in its scene, in the manager's object list and in m_cObjectToNetDisplayMapping. For
 * lights, sounds and waypoints it calls itself to add the extra objects, then sets visibility,
 * starting animation, property locks and appearance. Creature appearance is gathered into parallel
 * per-slot arrays of models, tints and UV scrolls by several helpers, then sent in one Update
 * call, after which the tints and scrolls are applied. HandleInstancesClearing undoes the
 * registration for cleared templates.
 */
using System;
using System.Numerics;
using System.Collections.Generic;
using System.Drawing;

using IxvaBex.NWN2.Data;

using DaltaVex.NetDisplay;
using DaltaVex.Utils;
using DaltaVex.IO.TwoDA;
using DaltaVex.IO.MDB;
using NWN2_GameModelEnums;

using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.Instances;

namespace IxvaBex.NWN2.NetDisplay
{
	public partial class NWN2NetDisplayManager : SynchronousNetDisplayManager, IDisposable
	{
		#region Appearance

		/// <summary>
		/// For each of three extra-piece suffixes, loads only the bounds of the model
		/// "&lt;base&gt;_CL&lt;suffix&gt;01" and asks it for a part name for that suffix. With base
		/// "c_x" and "_ExtraB" the resref is "c_x_CL_ExtraB01". When a part is found, it fills the
		/// matching tail slot with the creature's own tint and UV scroll; otherwise that slot is
		/// left as it was.
		/// </summary>
		private void SetupCreatureExtraPieces( NWN2CreatureInstance cInstance, NetDisplayModelSlot[] cNewModels, OEITintSet[] cTints, OEIUVScrollSet[] cUVs, string sBaseName)
		{
			// The two arrays are paired by index, so they must keep the same length and order:
			// suffix i goes to model slot i.
			string[] szExtraSet = { "_ExtraA", "_ExtraB", "_ExtraC" };
			NWN2_GameModelEnums.NWN2_BodyPieceSlot[] cModelSlots = { NWN2_GameModelEnums.NWN2_BodyPieceSlot.Tail, NWN2_GameModelEnums.NWN2_BodyPieceSlot.TailB, NWN2_GameModelEnums.NWN2_BodyPieceSlot.TailC };

			for( int i = 0; i < szExtraSet.Length; ++i )
			{
				string szExtra = szExtraSet[i];

				string szTameableResRef = sBaseName + "_CL" + szExtra + "01";
				// The using block disposes the file whether or not a part is found.
				using( MDBFile cTameableMDB = new MDBFile( new OEIResRef( szTameableResRef ), MDBFileLoadFlags.BoundsOnly, new FourCC[] { FourCC.HelmType, FourCC.SkinType } ) )
				{
					string szHelmPart = cTameableMDB.GetPartName( szExtra, 1 );
					if( szHelmPart != null )
					{
						cNewModels[(int)cModelSlots[i]] = new NetDisplayModelSlot( szHelmPart, szHelmPart, NWN2_GameModelEnums.NWN2_AnimatableSlot.Root, NWN2_GameModelEnums.ModelPacketType.LOD0, ManagedElectron.NWN2_Attach.Invalid );
						cTints[(int)cModelSlots[i]] = cInstance.Tint;
						cUVs[(int)cModelSlots[i]] = cInstance.UVScroll;
					}
				}
			}
		}

		/// <summary>
		/// Builds "a_&lt;prefix&gt;_&lt;part&gt;&lt;type&gt;": prefix "x", part "Bracer" and type 3
		/// give "a_x_Bracer3".
		/// </summary>
		private string ConstructAccessoryName( string sPartName, string sPrefix, int iType )
		{
			return "a_" + sPrefix + "_" + sPartName + iType.ToString();
		}

		/// <summary>
		/// Returns the constructed name only if that model, loaded with bounds only and rigid
		/// packets, has a packet with exactly that name; otherwise it returns an empty string.
		/// </summary>
		private string GetAccessoryName( string sPartName, string sPrefix, int iType )
		{
			string szAccessoryName = ConstructAccessoryName( sPartName, sPrefix, iType );

			// The file is disposed on both return paths.
			using( MDBFile cAccessoryMDB = new MDBFile( new OEIResRef( szAccessoryName ), MDBFileLoadFlags.BoundsOnly, new FourCC[] { FourCC.RigidType } ) )
			{
				if( cAccessoryMDB.Packets.Count > 0 )
				{
					if( cAccessoryMDB.Packets.Contains( szAccessoryName ) )
					{
						return szAccessoryName;
					}
				}

				// No accessory for what we specified in the 2da.
				return string.Empty;
			}
		}

		/// <summary>
		/// Adds the chest accessories to the slot arrays and does nothing when the creature's
		/// AccessoryPrefix is empty. The accessory set comes from the worn item when it exists and
		/// armor is shown, and otherwise from the creature. Only the Chest piece's accessories are
		/// read.
		/// </summary>
		private void UpdateAppearanceForArmorAccessories( NWN2InstanceInventoryItem cInstanceItem, NWN2CreatureInstance cInstance, NetDisplaySkeletonSlot[] cNewSkeletons, NetDisplayModelSlot[] cNewModels, OEITintSet[] cTints, OEIUVScrollSet[] cUVs )
		{
			if( cInstance.AccessoryPrefix == string.Empty )
			{
				return;
			}

			// If the item is valid, use that instead of the instance	
			INWN2ArmorAccessorySet cArmorSet = ( cInstanceItem != null && cInstanceItem.Item != null && cInstance.NeverShowArmor == false ) ? cInstanceItem.Item : cInstance;

			// Chest first
			foreach( NWN2ArmorAccessory cArmorItem in cArmorSet.Chest.AllArmorAccessories )
			{
				// An Accessory value of 0 means none; any other value becomes the trailing number
				// of the model name.
				if( cArmorItem.Accessory != 0 )
				{
					// Bracers and cuffs are drawn only when the creature has no boots of its own
					// and the boots slot is empty or holds an invalid item. Every other accessory
					// type is drawn whenever it is set.
					bool bFeetCheck = ( cArmorItem.AccessoryType == NWN2Game.NWN2_CreatureAccessory.a_Bracer ||
										cArmorItem.AccessoryType == NWN2Game.NWN2_CreatureAccessory.a_Bracer2 ||
										cArmorItem.AccessoryType == NWN2Game.NWN2_CreatureAccessory.a_Cuff_L ||
										cArmorItem.AccessoryType == NWN2Game.NWN2_CreatureAccessory.a_Cuff_L2 ||
										cArmorItem.AccessoryType == NWN2Game.NWN2_CreatureAccessory.a_Cuff_R ||
										cArmorItem.AccessoryType == NWN2Game.NWN2_CreatureAccessory.a_Cuff_R2 );

					// The boots slot is read once per accessory, but it only matters when
					// bFeetCheck is true.
					NWN2EquipmentSlot feetInventory = cInstance.EquippedItems[ NWN2Game.InventorySlot.Boots ];
					NWN2InventoryItem feetItem = feetInventory.Item;

					if( bFeetCheck == false || ( cInstance.HasBoots == false && ( feetItem == null || feetItem.ValidItem == false ) ) )
					{
						// AccessoryType, cast to int, indexes three tables: the part name, the
						// model slot and the attachment bone.
						string szAccessoryName = GetAccessoryName( NWN2Game.NWN2GameGlobals.g_pcAccessoryNames[ (int)cArmorItem.AccessoryType ], cInstance.AccessoryPrefix, cArmorItem.Accessory );

						int iModelSlot = (int)NWN2Game.NWN2GameGlobals.g_cAccessoryIndexToModelSlotMapping[ (int)cArmorItem.AccessoryType ];
						// The slot is written even when GetAccessoryName returned an empty string.
						// A later accessory that maps to the same slot replaces an earlier one.
						cNewModels[iModelSlot] = new NetDisplayModelSlot( szAccessoryName, szAccessoryName, NWN2_GameModelEnums.NWN2_AnimatableSlot.Root, NWN2_GameModelEnums.ModelPacketType.BUMPTEX, NWN2Game.NWN2GameGlobals.g_pcAccessoryAttachmentBones[ (int)cArmorItem.AccessoryType ] );
						cTints[ iModelSlot ] = cArmorItem.Tint;
						cUVs[ iModelSlot ] = cArmorItem.Scroll;
					}
				}
			}
		}

		/// <summary>
		/// Reads the creature's wing row from the "wingmodel" table. That row sets skeleton slot 2
		/// every time, even when the row has no model name.
		/// </summary>
		private void UpdateWingForCreatureAppearance( NWN2CreatureInstance cInstance, NetDisplaySkeletonSlot[] cNewSkeletons, NetDisplayModelSlot[] cNewModels, OEITintSet[] cTints, OEIUVScrollSet[] cUVs )
		{
			TwoDAFile cWingModel = TwoDAManager.Instance.Get( "wingmodel" );
			TwoDAColumn cSkeletonColumn = cWingModel["NWN2_Skeleton_File"];
			TwoDAColumn cModelColumn = cWingModel["NWN2_ModelName"];
			TwoDAColumn cBaseAnimColumn = cWingModel["NWN2_BaseAnims"];
			// The skeleton and the base animations come from the same row.
			cNewSkeletons[2] = new NetDisplaySkeletonSlot( cSkeletonColumn[cInstance.Wings.Row], false, cBaseAnimColumn[cInstance.Wings.Row], (byte)NWN2_AppearanceFileFormat.SkeletalPart, string.Empty, string.Empty );
			string szResRef = cModelColumn[cInstance.Wings.Row];
			// The wing model is placed in model slot 5 only when the row names a model; the tint
			// and scroll of slot 5 are set either way.
			if( szResRef != string.Empty )
			{
				//load up named packets for the mdb, because wings are special and have a name on their packet
				using( MDBFile cWingsMDB = new MDBFile( new OEIResRef( szResRef ), MDBFileLoadFlags.BoundsOnly ) )
				{
					MDBNamedPacket cNamedPacket = null;
					// The loop stops at the first packet that is an MDBNamedPacket. If there is
					// none, the resref serves as both model and packet name.
					if( cWingsMDB.Packets.Count > 0 )
					{
						foreach( MDBPacket cPacket in ( cWingsMDB.Packets ) )
						{
							cNamedPacket = cPacket as MDBNamedPacket;
							if( cNamedPacket != null )
							{
								break;
							}
						}
					}
					if( cNamedPacket != null )
					{
						// Wings use the Cloth animatable slot, unlike the other pieces here, which
						// use Root or Tail.
						cNewModels[5] = new NetDisplayModelSlot( szResRef, cNamedPacket.Name, NWN2_GameModelEnums.NWN2_AnimatableSlot.Cloth, NWN2_GameModelEnums.ModelPacketType.LOD0, ManagedElectron.NWN2_Attach.Invalid );
					}
					else
					{
						cNewModels[5] = new NetDisplayModelSlot( szResRef, szResRef, NWN2_GameModelEnums.NWN2_AnimatableSlot.Cloth, NWN2_GameModelEnums.ModelPacketType.LOD0, ManagedElectron.NWN2_Attach.Invalid );
					}
				}
			}

			cTints[5] = cInstance.Tint;
			cUVs[5] = cInstance.UVScroll;
		}

		/// <summary>
		/// Same pattern as the wings, using the "tailmodel" table: skeleton slot 3 is always set,
		/// and model slot 6 is set only when the row names a model.
		/// </summary>
		private void UpdateTailForCreatureAppearance( NWN2CreatureInstance cInstance, NetDisplaySkeletonSlot[] cNewSkeletons, NetDisplayModelSlot[] cNewModels, OEITintSet[] cTints, OEIUVScrollSet[] cUVs )
		{
			TwoDAFile cTailModel = TwoDAManager.Instance.Get( "tailmodel" );
			TwoDAColumn cSkeletonColumn = cTailModel["NWN2_Skeleton_File"];
			TwoDAColumn cModelColumn = cTailModel["NWN2_ModelName"];
			TwoDAColumn cBaseAnimColumn = cTailModel["NWN2_BaseAnims"];
			cNewSkeletons[3] = new NetDisplaySkeletonSlot( cSkeletonColumn[cInstance.Tail.Row], false, cBaseAnimColumn[cInstance.Tail.Row], (byte)NWN2_AppearanceFileFormat.SkeletalPart, string.Empty, string.Empty );
			string szResRef = cModelColumn[cInstance.Tail.Row];
			if( szResRef != string.Empty )
			{
				// The packet name is the resref plus "01", so a model "t_x" uses packet "t_x01".
				cNewModels[ 6 ] = new NetDisplayModelSlot( szResRef, szResRef + "01", NWN2_GameModelEnums.NWN2_AnimatableSlot.Tail, NWN2_GameModelEnums.ModelPacketType.LOD0, ManagedElectron.NWN2_Attach.Invalid );
			}

			// Slot 6's tint and scroll are set even when no tail model was placed.
			cTints[6] = cInstance.Tint;
			cUVs[6] = cInstance.UVScroll;
		}
		/// <summary>
		/// Builds a creature's whole look from its parts and sends it to the display model: the
		/// skeleton of its appearance row; head, hair and the body and helm of the armor it wears
		/// (the equipped chest item's when bWornArmor is set and armor is shown, else its own);
		/// extra pieces, wings, tail and armor accessories; then the tint and UV scroll of every
		/// slot that has them. A '?' in an appearance model name stands for the gender, as in
		/// NWN2CreatureTemplate.GetModelPartPrefix.
		/// </summary>
		private void UpdateAppearanceForMultiMeshChunkedCreature( NWN2CreatureInstance cInstance, NetDisplayModel cNDM, bool bWornArmor )
		{
			// The model, tint and UV arrays share one index space, the body-piece slot. Entries no
			// helper fills stay null, and the final loop skips them.
			int iSlots = (int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.NW_NUM_APPEARANCE_SLOTS;
			NetDisplayModelSlot[] cNewModels = new NetDisplayModelSlot[ iSlots ];
			NetDisplaySkeletonSlot[] cNewSkeletons = new NetDisplaySkeletonSlot[ (int)NWN2_GameModelEnums.NWN2SkeletonSlot.NW_SKELETON_SLOT_SIZE ];
			OEITintSet[] cTints = new OEITintSet[ iSlots ];
			OEIUVScrollSet[] cUVs = new OEIUVScrollSet[ iSlots ];

			// Each part name comes from the creature's appearance row. A missing table or column
			// gives an empty string, which skips that piece.
			TwoDAFile cAppearance = TwoDAManager.Instance.Get( "appearance" );
			string sSkeleton = AppearancePart( cAppearance, "NWN2_Skeleton_File", cInstance );
			string sBodyBase = AppearancePart( cAppearance, "NWN2_Model_Body", cInstance );
			string sHelmBase = AppearancePart( cAppearance, "NWN2_Model_Helm", cInstance );
			string sHeadBase = AppearancePart( cAppearance, "NWN2_Model_Head", cInstance );
			string sHairBase = AppearancePart( cAppearance, "NWN2_Model_Hair", cInstance );

			// Only the primary skeleton is set here; skeleton slots 2 and 3 are filled by the wing
			// and tail helpers.
			if( sSkeleton != string.Empty )
			{
				cNewSkeletons[ (int)NWN2_GameModelEnums.NWN2SkeletonSlot.SKELETON_SLOT_PRIMARY ] = new NetDisplaySkeletonSlot( sSkeleton, false, string.Empty, 1, string.Empty, string.Empty );
			}

			// cChestItem is null when bWornArmor is false or the chest holds no instance item.
			// cArmor then falls back to the creature's own armor set, and the accessory helper
			// repeats the same choice from cChestItem.
			NWN2InstanceInventoryItem cChestItem = bWornArmor ? cInstance.EquippedItems[ NWN2Game.InventorySlot.Chest ].Item as NWN2InstanceInventoryItem : null;
			INWN2ArmorAccessorySet cArmor = ( cChestItem != null && cChestItem.Item != null && cInstance.NeverShowArmor == false ) ? (INWN2ArmorAccessorySet)cChestItem.Item : cInstance;

			if( sHeadBase != string.Empty )
			{
				// The head index is stored zero-based and padded to two digits: 0 gives "_Head01"
				// and 9 gives "_Head10". Hair below follows the same rule.
				string sHead = sHeadBase + "_Head" + ( cInstance.AppearanceHead + 1 ).ToString( "00" );
				SetCreaturePiece( cNewModels, cTints, cUVs, NWN2_GameModelEnums.NWN2_BodyPieceSlot.NW_APPEAR_SLOT_HEAD_MODEL, sHead, cInstance.TintHead, cInstance.UVScroll );
			}
			if( sHairBase != string.Empty )
			{
				string sHair = sHairBase + "_Hair" + ( cInstance.AppearanceHair + 1 ).ToString( "00" );
				SetCreaturePiece( cNewModels, cTints, cUVs, NWN2_GameModelEnums.NWN2_BodyPieceSlot.NW_APPEAR_SLOT_HAIR_FRONT, sHair, cInstance.TintHair, cInstance.UVScroll );
			}
			if( sBodyBase != string.Empty )
			{
				// Extra pieces depend on the body base name, so a creature without a body model
				// also gets no extra pieces.
				SetArmorPiece( cNewModels, cTints, cUVs, NWN2_GameModelEnums.NWN2_BodyPieceSlot.NW_APPEAR_SLOT_BODY_PART_CHEST, sBodyBase, "_Body", cArmor.Chest, cInstance );
				SetupCreatureExtraPieces( cInstance, cNewModels, cTints, cUVs, sBodyBase );
			}
			// The helm is skipped when the chosen armor set reports no helm, even if the
			// appearance row names a helm model.
			if( sHelmBase != string.Empty && cArmor.HasHelm )
			{
				SetArmorPiece( cNewModels, cTints, cUVs, NWN2_GameModelEnums.NWN2_BodyPieceSlot.kBodyPieceSlot_Helm, sHelmBase, "_Helm", cArmor.Helm, cInstance );
			}

			// These helpers run after the head, hair, body and helm, so in any slot they share,
			// their writes replace earlier ones; the accessory helper runs last.
			UpdateWingForCreatureAppearance( cInstance, cNewSkeletons, cNewModels, cTints, cUVs );
			UpdateTailForCreatureAppearance( cInstance, cNewSkeletons, cNewModels, cTints, cUVs );
			UpdateAppearanceForArmorAccessories( cChestItem, cInstance, cNewSkeletons, cNewModels, cTints, cUVs );

			// The models and skeletons are sent first; tints and scrolls are applied afterwards,
			// slot by slot, to the model just updated.
			cNDM.Update( cNewModels, cNewSkeletons );

			// Each index is cast back to a body-piece slot, so the arrays' order must match the
			// enum's.
			for( int i = 0; i < iSlots; ++i )
			{
				if( cTints[i] != null )
				{
					AppearanceTint( cNDM, (NWN2_GameModelEnums.NWN2_BodyPieceSlot)i, cTints[i] );
				}
				if( cUVs[i] != null )
				{
					AppearanceUV( cNDM, (NWN2_GameModelEnums.NWN2_BodyPieceSlot)i, cUVs[i] );
				}
			}
		}

		/// <summary>
		/// The appearance row's cell of the named column, with '?' made the creature's gender; empty
		/// when the table or the column is missing.
		/// </summary>
		private static string AppearancePart( TwoDAFile cAppearance, string sColumn, NWN2CreatureInstance cInstance )
		{
			// The column is only checked for existence here; the returned value comes from the
			// creature's GetModelPartPrefix for that column.
			TwoDAColumn cColumn = ( cAppearance == null ) ? null : cAppearance[ sColumn ];
			return ( cColumn == null ) ? string.Empty : cInstance.GetModelPartPrefix( sColumn );
		}

		private static void SetCreaturePiece( NetDisplayModelSlot[] cNewModels, OEITintSet[] cTints, OEIUVScrollSet[] cUVs, NWN2_GameModelEnums.NWN2_BodyPieceSlot eSlot, string sModel, OEITintSet cTint, OEIUVScrollSet cUV )
		{
			// Model and packet share the same name, with the Root animatable slot, LOD0 packets
			// and no attachment.
			cNewModels[ (int)eSlot ] = new NetDisplayModelSlot( sModel, sModel, NWN2_GameModelEnums.NWN2_AnimatableSlot.Root, NWN2_GameModelEnums.ModelPacketType.LOD0, ManagedElectron.NWN2_Attach.Invalid );
			cTints[ (int)eSlot ] = cTint;
			cUVs[ (int)eSlot ] = cUV;
		}

		/// <summary>
		/// An armor piece's model, &lt;base&gt;_&lt;prefix&gt;&lt;suffix&gt;&lt;variation&gt; as GetArmorModelFileName finds it
		/// (the variation is stored one less than the model's number), tinted with the piece.
		/// </summary>
		private void SetArmorPiece( NetDisplayModelSlot[] cNewModels, OEITintSet[] cTints, OEIUVScrollSet[] cUVs, NWN2_GameModelEnums.NWN2_BodyPieceSlot eSlot, string sBaseName, string sSuffix, INWN2ArmorPiece cPiece, NWN2CreatureInstance cInstance )
		{
			// A null piece leaves the slot untouched, so no model, tint or scroll is set for it.
			if( cPiece == null )
			{
				return;
			}
			string sModel = string.Empty;
			string sActualBaseName = string.Empty;
			// The stored variation is one less than the model's number, so variation 0 asks for
			// model 1. Only sModel is used afterwards.
			GetArmorModelFileName( sBaseName, cPiece.ArmorVisualType.Row, sSuffix, cPiece.ArmorVariation + 1, ref sModel, ref sActualBaseName );
			// Uses the piece's own base tint when it has one, and the creature's tint otherwise.
			SetCreaturePiece( cNewModels, cTints, cUVs, eSlot, sModel, cPiece.BaseTint ?? cInstance.Tint, cInstance.UVScroll );
		}
		#endregion

		#region Triggers/Animations

		/// <summary>
		/// Re-runs the state animation for every display object tagged with this template. Only
		/// doors and placeables are handled; other templates are ignored.
		/// </summary>
		private void HandleAnimationChange( INWN2Template cTemplate )
		{
			foreach( NetDisplayObject cNDO in Objects.GetObjectsByTag( cTemplate ) )
			{
				if( cTemplate is NWN2DoorTemplate )
				{
					UpdateAnimationForDoor( cTemplate as NWN2DoorTemplate, cNDO );
				}
				else if( cTemplate is NWN2PlaceableTemplate )
				{
					UpdateAnimationForPlaceable( cTemplate as NWN2PlaceableTemplate, cNDO );
				}
			}
		}

		/// <summary>
		/// Maps a door's current state to an animation. Closed locks animation 0 and resumes it.
		/// Opening1 plays 99 and Opening2 plays 100, each removed when it completes. Open hides the
		/// object.
		/// </summary>
		private void UpdateAnimationForDoor( NWN2DoorTemplate cTemplate, NetDisplayObject cNDO )
		{
			switch( cTemplate.DoorState )
			{
				case NWN2Game.NWN2_DoorState.Closed:
					{
						AnimateObjects( new NetDisplayObjectCollection( new NetDisplayObject[] { cNDO } ), 0, true, ManagedElectron.NWN2_AnimPlaybackFlags.Lock | ManagedElectron.NWN2_AnimPlaybackFlags.Resume );
						// Visibility is reapplied only when the template is also an instance.
						if( cTemplate is INWN2Instance )
						{
							cNDO.Visible = ShouldInstanceBeVisible( cTemplate as INWN2Instance );
						}
						break;
					}
				case NWN2Game.NWN2_DoorState.Opening1:
				case NWN2Game.NWN2_DoorState.Opening2:
					{
						AnimateObjects( new NetDisplayObjectCollection( new NetDisplayObject[] { cNDO } ), cTemplate.DoorState == NWN2Game.NWN2_DoorState.Opening1 ? 99 : 100, false, ManagedElectron.NWN2_AnimPlaybackFlags.Play | ManagedElectron.NWN2_AnimPlaybackFlags.DeleteOnCompletion );
						if( cTemplate is INWN2Instance )
						{
							cNDO.Visible = ShouldInstanceBeVisible( cTemplate as INWN2Instance );
						}
						break;
					}
				case NWN2Game.NWN2_DoorState.Open:
					{
						// Open hides the object outright, without asking ShouldInstanceBeVisible.
						cNDO.Visible = false;
						break;
					}
				default:
					{
						// Any state not listed throws, so adding a door state requires a new case
						// here and in SetupInitialAnimationForDoor.
						throw new Exception( "Unknown door state" );
					}
			}
		}

		/// <summary>
		/// Same scheme for placeables: Closed and Locked share the locked animation 0, Opening
		/// plays 97 once, Open hides the object and Destroyed changes nothing.
		/// </summary>
		private void UpdateAnimationForPlaceable( NWN2PlaceableTemplate cTemplate, NetDisplayObject cNDO )
		{
			switch( cTemplate.OpenState )
			{
				case NWN2Game.NWN2_PlaceableState.Closed:
				case NWN2Game.NWN2_PlaceableState.Locked:
					{
						AnimateObjects( new NetDisplayObjectCollection( new NetDisplayObject[] { cNDO } ), 0, true, ManagedElectron.NWN2_AnimPlaybackFlags.Lock | ManagedElectron.NWN2_AnimPlaybackFlags.Resume );
						if( cTemplate is INWN2Instance)
						{
							cNDO.Visible = ShouldInstanceBeVisible( cTemplate as INWN2Instance );
						}
						break;
					}
				case NWN2Game.NWN2_PlaceableState.Opening:
					{
						AnimateObjects( new NetDisplayObjectCollection( new NetDisplayObject[] { cNDO } ), 97, false, ManagedElectron.NWN2_AnimPlaybackFlags.Play | ManagedElectron.NWN2_AnimPlaybackFlags.DeleteOnCompletion );
						if( cTemplate is INWN2Instance)
						{
							cNDO.Visible = ShouldInstanceBeVisible( cTemplate as INWN2Instance );
						}
						break;
					}
				case NWN2Game.NWN2_PlaceableState.Open:
					{
						cNDO.Visible = false;
						break;
					}
				case NWN2Game.NWN2_PlaceableState.Destroyed:
					{
						break;
					}
				default:
					{
						throw new Exception( "Unknown placeable state" );
					}
			}
		}

		/// <summary>
		/// Used when an object is first created. It differs from the change handlers: closed states
		/// pause instead of resume, a placeable opening plays 96 instead of 97, and visibility is
		/// not set here.
		/// </summary>
		private void SetupInitialAnimation( INWN2Template cTemplate, NetDisplayObject cNDO )
		{
			if( cTemplate is NWN2DoorTemplate )
			{
				SetupInitialAnimationForDoor( cTemplate as NWN2DoorTemplate, cNDO );
			}
			else if( cTemplate is NWN2PlaceableTemplate )
			{
				SetupInitialAnimationForPlaceable( cTemplate as NWN2PlaceableTemplate, cNDO );
			}
		}

		private void SetupInitialAnimationForDoor( NWN2DoorTemplate cTemplate, NetDisplayObject cNDO )
		{
			switch( cTemplate.DoorState )
			{
				case NWN2Game.NWN2_DoorState.Closed:
					{
						AnimateObjects( new NetDisplayObjectCollection( new NetDisplayObject[] { cNDO } ), 0, true, ManagedElectron.NWN2_AnimPlaybackFlags.Lock | ManagedElectron.NWN2_AnimPlaybackFlags.Pause );
						break;
					}
				case NWN2Game.NWN2_DoorState.Opening1:
				case NWN2Game.NWN2_DoorState.Opening2:
					{
						AnimateObjects( new NetDisplayObjectCollection( new NetDisplayObject[] { cNDO } ), cTemplate.DoorState == NWN2Game.NWN2_DoorState.Opening1 ? 99 : 100, false, ManagedElectron.NWN2_AnimPlaybackFlags.Play | ManagedElectron.NWN2_AnimPlaybackFlags.DeleteOnCompletion );
						break;
					}
				case NWN2Game.NWN2_DoorState.Open:
					{
						cNDO.Visible = false;
						break;
					}
				default:
					{
						throw new Exception( "Unknown door state" );
					}
			}
		}

		private void SetupInitialAnimationForPlaceable( NWN2PlaceableTemplate cTemplate, NetDisplayObject cNDO )
		{
			switch( cTemplate.OpenState )
			{
				case NWN2Game.NWN2_PlaceableState.Closed:
				case NWN2Game.NWN2_PlaceableState.Locked:
					{
						AnimateObjects( new NetDisplayObjectCollection( new NetDisplayObject[] { cNDO } ), 0, true, ManagedElectron.NWN2_AnimPlaybackFlags.Lock | ManagedElectron.NWN2_AnimPlaybackFlags.Pause );
						break;
					}
				case NWN2Game.NWN2_PlaceableState.Opening:
					{
						AnimateObjects( new NetDisplayObjectCollection( new NetDisplayObject[] { cNDO } ), 96, false, ManagedElectron.NWN2_AnimPlaybackFlags.Play | ManagedElectron.NWN2_AnimPlaybackFlags.DeleteOnCompletion );
						break;
					}
				case NWN2Game.NWN2_PlaceableState.Open:
					{
						cNDO.Visible = false;
						break;
					}
				case NWN2Game.NWN2_PlaceableState.Destroyed:
					{
						break;
					}
				default:
					{
						throw new Exception( "Unknown placeable state" );
					}
			}
		}
		#endregion

		#region Helper Methods

		/// <summary>
		/// Copies a trigger's or encounter's geometry into a new vertex collection, so the polygon
		/// does not hold the instance's own list. Any other instance type throws.
		/// </summary>
		private void GetVerticesForInstance( INWN2Instance cInstance, out Vector3Collection cVertexList )
		{
			if( cInstance is NWN2TriggerInstance )
			{
				NWN2TriggerInstance cTrigger = cInstance as NWN2TriggerInstance;
				cVertexList = new Vector3Collection();
				foreach( Vector3 cVertex in cTrigger.Geometry )
				{
					cVertexList.Add( cVertex );
				} 
			}
			else if( cInstance is NWN2EncounterInstance )
			{
				NWN2EncounterInstance cEncounter = cInstance as NWN2EncounterInstance;
				cVertexList = new Vector3Collection();
				foreach( Vector3 cVertex in cEncounter.Geometry )
				{
					cVertexList.Add( cVertex );
				} 
			}
			else
			{
				cVertexList = null;
				throw new Exception( "Unknown instance type" );
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// For each cleared template that has display objects, drops its mapping entry and removes
		/// each of its objects from its scene and from the manager's list. Each removal takes the
		/// matching SyncRoot lock. Templates with no entry are skipped.
		/// </summary>
		private void HandleInstancesClearing( OEICollectionWithEvents cList )
		{
			foreach( INWN2Template cTemplate in cList )
			{
				List<NetDisplayObject> cObjects;
				if( m_cObjectToNetDisplayMapping.TryGetValue( cTemplate, out cObjects ) )
				{
					m_cObjectToNetDisplayMapping.Remove( cTemplate );
					foreach( NetDisplayObject cObject in cObjects )
					{
						lock( cObject.Scene.Objects.SyncRoot )
						{
							cObject.Scene.Objects.Remove( cObject );
						}
						lock( this.Objects.SyncRoot)
						{
							this.Objects.Remove( cObject );
						}
					}
				}
			}
		}

		/// <summary>
		/// The collection's Tag is taken as the area. User index 0 makes lights, sounds and
		/// waypoints create their extra objects as well.
		/// </summary>
		private void HandleInstanceInserted( OEICollectionWithEvents cList, int iIndex, object oValue )
		{
			NWN2GameArea cArea = cList.Tag as NWN2GameArea;
			CreateNDOForInstance( oValue as INWN2Instance, cArea, 0 );
		}
		#endregion

		#region Public Methods

		public NetDisplayObject CreateNDOForInstance( INWN2Instance cInstance, NWN2GameArea cArea, int iUserIndex )
		{
			// Finds the scene tagged with the area, then defers to the scene overload.
			NetDisplayScene cScene = this.Scenes.GetSceneByTag( cArea );

			return CreateNDOForInstance( cInstance, cScene, iUserIndex );
		}

		public NetDisplayObject CreateNDOForInstance( INWN2Instance cInstance, NetDisplayScene cScene, int iUserIndex )
		{
			NetDisplayObject cNDO = null;

			// Triggers and encounters become polygons built from their vertices; only
			// walkmesh-cutter triggers are flagged as affecting the walkmesh.
			if( cInstance is NWN2TriggerInstance ||
				cInstance is NWN2EncounterInstance )
			{
				NetDisplayPolygon cNewPoly = new NetDisplayPolygon();

				Vector3Collection cVertexList = null;
				GetVerticesForInstance( cInstance, out cVertexList );
				cNewPoly.VertexList = cVertexList;

				NWN2TriggerInstance cTrigger = cInstance as NWN2TriggerInstance;
				if( cTrigger != null && cTrigger.TriggerType == IxvaBex.NWN2.Data.Templates.TriggerResultType.WalkmeshCutter )
				{
					cNewPoly.IsAffectingWalkmesh = true;
				}
				else
				{
					cNewPoly.IsAffectingWalkmesh = false;
				}

				cNDO = cNewPoly;
			}
			else if( cInstance is NWN2LightInstance )
			{
				// Index 0 of a light is the light itself; any other index is a sphere.
				if( iUserIndex == 0 )
				{
					cNDO = new NetDisplayLightPoint();
				}
				else
				{
					cNDO = new NetDisplaySphere();
				}
			}
			else if( cInstance is NWN2PlacedEffectInstance )
			{
				cNDO = new NetDisplaySEF();
			}
			else if( cInstance is NWN2SoundInstance )
			{
				// A sound uses a model at index 0, a sphere at index 1 and a sound object at any
				// other index.
				switch( iUserIndex )
				{
					case 0:
						{
							cNDO = new NetDisplayModel();
							break;
						}
					case 1:
						{
							cNDO = new NetDisplaySphere();
							break;
						}
					default:
						{
							cNDO = new NetDisplaySound();
							break;
						}
				}
			}
			else if( cInstance is NWN2WaypointInstance )
			{
				// A waypoint uses a model at index 0 and a connector at any other index.
				if( iUserIndex == 0 )
				{
					cNDO = new NetDisplayModel();
				}
				else
				{
					cNDO = new NetDisplayConnector();
				}
			}
			else
			{
				// Every other instance type becomes a plain model, later dressed by
				// UpdateAppearanceForInstance.
				cNDO = new NetDisplayModel();
			}

			// The Tag links the object back to its instance; GetObjectsByTag in
			// HandleAnimationChange depends on that link.
			cNDO.ID = NextObjectID;
			cNDO.Tag = cInstance;
			cNDO.UserIndex = iUserIndex;

			// Instances that are not situated keep the object's default position and orientation.
			INWN2SituatedInstance cSituated = cInstance as INWN2SituatedInstance;
			if( cSituated != null )
			{
				cNDO.Orientation = cSituated.Orientation;
				cNDO.Position = cSituated.Position;
			}

			// The scene's list and the manager's list are each changed under their own SyncRoot
			// lock.
			lock( cScene.Objects.SyncRoot )
			{
				cScene.Objects.Add( cNDO );
			}

			lock( this.Objects.SyncRoot )
			{
				this.Objects.Add( cNDO );
			}

			//Store off in the mapping.
			if( !m_cObjectToNetDisplayMapping.ContainsKey( cInstance ) )
			{
				// The mapping holds one list per instance, so each extra object of a composite
				// instance is appended to the same list.
				List<NetDisplayObject> cList = new List<NetDisplayObject>();
				cList.Add( cNDO );
				m_cObjectToNetDisplayMapping.Add( cInstance, cList );
			}
			else
			{
				m_cObjectToNetDisplayMapping[cInstance].Add( cNDO );
			}

			//Hide the SEF if necessary
			if( cNDO is NetDisplaySEF && 
				( InstanceFilter & NWN2InstanceFilter.PlacedEffect ) == 0 )
			{
				( cNDO as NetDisplaySEF ).SetVisibleOnSEF( false );
			}

			//Create additional NetDisplayObjects for "composite" instances such as Lights, Sounds and Waypoints
			if( iUserIndex == 0 && ( cInstance is NWN2LightInstance || cInstance is NWN2SoundInstance || cInstance is NWN2WaypointInstance ) )
			{
				// This recursion builds the full set for each composite: a light gets a point and
				// a sphere, a waypoint gets a model and a connector, and a sound gets a model, a
				// sphere and a sound. Each extra object is fully set up before its parent
				// continues.
				CreateNDOForInstance( cInstance, cScene, iUserIndex + 1 );
			}
			else if( iUserIndex == 1 && cInstance is NWN2SoundInstance )
			{
				// Only sounds go on to index 2.
				CreateNDOForInstance( cInstance, cScene, iUserIndex + 1 );
			}

			// Visibility is set after the extra objects exist, and a hidden placed effect was
			// already handled through SetVisibleOnSEF above.
			cNDO.Visible = ShouldInstanceBeVisible( cInstance );

			//we need these two for EVERYONE that has 3d.
			SetupInitialAnimation( cInstance, cNDO );
			// Height, position and stacking locks come from the situated instance's own flags.
			LockProperties( cNDO, cSituated.HeightLock, cSituated.PositionLock, cSituated.Stackable );
			// Appearance is refreshed by instance, so this runs once for each object created for a
			// composite instance.
			UpdateAppearanceForInstance( cInstance );

			return cNDO;
		}

		/// <summary>
		/// Uses red as the flag colour when none is given.
		/// </summary>
		public NetDisplayObject CreateNDOForEncounterSpawnPoint( NWN2EncounterSpawnPoint cSpawn, NWN2GameArea cArea, int iUserIndex )
		{
			NetDisplayScene cScene = this.Scenes.GetSceneByTag( cArea );
			return CreateNDOForEncounterSpawnPoint( cSpawn, cScene, iUserIndex, Color.Red );
		}

		public NetDisplayObject CreateNDOForEncounterSpawnPoint( NWN2EncounterSpawnPoint cSpawn, NWN2GameArea cArea, int iUserIndex, Color cFlagColor )
		{
			NetDisplayScene cScene = this.Scenes.GetSceneByTag( cArea );
			return CreateNDOForEncounterSpawnPoint( cSpawn, cScene, iUserIndex, cFlagColor );
		}

		/// <summary>
		/// Builds a spawn-point marker as a single waypoint model in slot 0. The marker joins the
		/// scene and the manager's list only when a scene was found, but it is recorded in the
		/// mapping in every case.
		/// </summary>
		public NetDisplayObject CreateNDOForEncounterSpawnPoint( NWN2EncounterSpawnPoint cSpawn, NetDisplayScene cScene, int iUserIndex, Color cFlagColor )
		{
			NetDisplayModel cNDO = new NetDisplayModel();

			cNDO.ID = NextObjectID;
			cNDO.Tag = cSpawn;
			cNDO.UserIndex = iUserIndex;

			if( cSpawn != null )
			{
				cNDO.Orientation = cSpawn.Orientation;
				cNDO.Position = cSpawn.Position;
			}

			if( cScene != null )
			{
				lock( cScene.Objects.SyncRoot )
				{
					cScene.Objects.Add( cNDO );
				}

				lock( cScene.Objects.SyncRoot )
				{
					this.Objects.Add( cNDO );
				}
			}

			//Store off in the mapping.
			if( !m_cObjectToNetDisplayMapping.ContainsKey( cSpawn ) )
			{
				List<NetDisplayObject> cList = new List<NetDisplayObject>();
				cList.Add( cNDO );
				m_cObjectToNetDisplayMapping.Add( cSpawn, cList );
			}
			else
			{
				m_cObjectToNetDisplayMapping[cSpawn].Add( cNDO );
			}

			// These arrays are sized by the animatable-slot and body-piece counts, not by the
			// appearance-slot sizes used for creatures.
			NetDisplaySkeletonSlot[] cNewSkeletons = new NetDisplaySkeletonSlot[(int)NWN2_GameModelEnums.NWN2_AnimatableSlot.Count];
			NetDisplayModelSlot[] cNewModels = new NetDisplayModelSlot[(int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.Count];

			cNewModels[0] = new NetDisplayModelSlot( "ts_waypoint1", "ts_waypoint1", NWN2_GameModelEnums.NWN2_AnimatableSlot.Root, NWN2_GameModelEnums.ModelPacketType.BUMPTEX, ManagedElectron.NWN2_Attach.Invalid );
			cNDO.Update( cNewModels, cNewSkeletons );

			// Every body-piece slot, filled or not, gets the flag colour in all three tint
			// channels.
			for( int iPart = 0; iPart < (int)NWN2_GameModelEnums.NWN2_BodyPieceSlot.Count; ++iPart )
			{
				AppearanceTint( cNDO, (NWN2_GameModelEnums.NWN2_BodyPieceSlot)iPart, new OEITintSet( cFlagColor, cFlagColor, cFlagColor ) );
			}

			return cNDO;
		}
		#endregion
	}
}
