/*
 * Builds display models for items and creatures from 2DA tables and resource-existence checks. For
 * an item, UpdateAppearanceForItem either picks model slots by the item's ModelType or builds a
 * loot bag model. It then pushes the slots into the display model, copies tint and UV scroll to
 * each of the 39 body piece slots, and applies the shadow flags. For a creature,
 * UpdateAppearanceForCreature first runs the chunked-creature update and applies the per-axis
 * appearance scale. It then rebuilds the left, right and quiver attachments as child display
 * models, each built through the item path with bWielded set, and sets an animation stance from
 * the equipped items. Finally it replaces the creature's special effects, which are tracked by
 * display model ID in m_cCreatureSEFList and follow the creature through its PositionChanged
 * event.
 */
using System;
using System.Numerics;
using ManagedElectron;

using DaltaVex.IO;
using DaltaVex.Utils;

using DaltaVex.IO.MDB;

using DaltaVex.IO.TwoDA;

using NWN2Game;

using DaltaVex.NetDisplay;
using DaltaVex.TORMERENMath;

using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;

namespace IxvaBex.NWN2.NetDisplay
{
	/// <summary>
	/// NWN2-specific implementation of the NetDisplayManager.
	/// </summary>
	public partial class NWN2NetDisplayManager : DaltaVex.NetDisplay.SynchronousNetDisplayManager, System.IDisposable
	{
        /// <summary>
        /// Any exception inside the try, such as a non-numeric cell, a bad row or an unknown model
        /// type, is swallowed. In that case cNDM.Update and the tint copy are skipped, but the
        /// shadow flags at the end are still applied.
        /// </summary>
        public void UpdateAppearanceForItem( NWN2ItemInstance cItem, NetDisplayModel cNDM, bool bWielded)
        {
            // Fresh arrays are built on every call, so any slot the chosen builder does not fill
            // is passed to Update as null. The 39 model slots match the bound of the tint loop
            // below.
            NetDisplayModelSlot[] cNewModels = new NetDisplayModelSlot[ 39 ];
            NetDisplaySkeletonSlot[] cNewSkeletons = new NetDisplaySkeletonSlot[ 4 ];

            DaltaVex.IO.TwoDA.TwoDAFile cItemTwoDA = DaltaVex.IO.TwoDA.TwoDAManager.Instance.Get( "baseitems" );
            try
            {
                // int.Parse throws on an empty or non-numeric cell; the catch below absorbs it and
                // leaves cNDM unchanged.
                int iItemModelType = int.Parse( cItemTwoDA[ "ModelType" ][ cItem.BaseItem.Row ], System.Globalization.NumberFormatInfo.InvariantInfo );
                bool bUseLootBag = true;
                // An item in an inventory (Area null) or a wielded item uses its real model unless
                // UseLootBagModel is set. An item lying in an area and not wielded always falls
                // through to the loot bag. Example: Area set and bWielded false gives bUseLootBag
                // true.
                if (bWielded || cItem.Area == null)
                {
                    if (!cItem.UseLootBagModel)
                    {
                        bUseLootBag = false;
                        // ITEM_MODEL_NONE leaves every slot empty but still reaches Update. The
                        // default case throws, which the outer catch absorbs, so cNDM is then not
                        // updated at all.
                        switch( (NWN2_ItemModelType)iItemModelType )
                        {
                            case NWN2_ItemModelType.ITEM_MODEL_NONE:
                                break;

                            case NWN2_ItemModelType.ITEM_MODEL_SIMPLE:
                                UpdateAppearanceForSimpleItem( cItem, cNewModels, cNewSkeletons );
                                break;

                            case NWN2_ItemModelType.ITEM_MODEL_LAYERED:
                                UpdateAppearanceForLayeredItem( cItem, cNewModels, cNewSkeletons );
                                break;

                            case NWN2_ItemModelType.ITEM_MODEL_COMPOSITE:
                                UpdateAppearanceForCompositeItem(cItem, cNewModels, cNewSkeletons );
                                break;

                            default:
                                throw new Exception("Unknown item model type");
                        }
                    }
		        }

                // Items lying in an area, or flagged to use it, are shown with the loot bag model.
                if (bUseLootBag)
                {
                    string sLootBagModelName = DaltaVex.IO.TwoDA.TwoDAManager.Instance.Get("placeables")["NWN2_ModelName"][13];

                    // Only mesh data of rigid packets is loaded. The MDB file is disposed when the
                    // block ends; the slots keep only the model name and the packet names.
                    using (MDBFile p_loot_bagMDB = new MDBFile(new OEIResRef(sLootBagModelName), MDBFileLoadFlags.Meshes, new FourCC[] { FourCC.RigidType }))
                    {
                        int iModelPart = 0;
                        // Each rigid packet that is also a named packet takes the next free slot
                        // from 0 upward. Example: three such packets fill slots 0, 1 and 2, all
                        // attached to the root. An index past 38 would throw and be absorbed by
                        // the outer catch.
                        for (int iPacketIndex = 0; iPacketIndex < p_loot_bagMDB.Packets.Count; ++iPacketIndex)
                        {
                            if (p_loot_bagMDB.Packets[iPacketIndex].PacketType != FourCC.RigidType)
                                continue;

                            MDBNamedPacket quad = p_loot_bagMDB.Packets[iPacketIndex] as MDBNamedPacket;
                            if (quad != null)
                            {
                                cNewModels[iModelPart] = new NetDisplayModelSlot(sLootBagModelName,
                                                                                quad.Name,
                                                                                NWN2_GameModelEnums.NWN2_AnimatableSlot.ANIMATABLE_SLOT_ROOT,
                                                                                NWN2_GameModelEnums.ModelPacketType.GR2,
                                                                                NWN2_Attach.Attach_Root);
                                ++iModelPart;
                                continue;
                            }
                        }
                    }
                }
            
                // The new slot arrays replace the model's current ones. The loop below then
                // applies the item's single Tint and UVScroll to every body piece slot index from
                // 0 to 38.
                cNDM.Update( cNewModels, cNewSkeletons );
                // Copy tint data over from the item
                for( int i = 0; i < 39; ++i )
                {
                    AppearanceTint( cNDM, (NWN2_GameModelEnums.NWN2_BodyPieceSlot)i, cItem.Tint );
                    AppearanceUV( cNDM, (NWN2_GameModelEnums.NWN2_BodyPieceSlot)i, cItem.UVScroll );
                }
            }
            catch ( Exception )
            {
            }

            // This call sits outside the try, so the shadow flags are applied even when building
            // the model failed.
            UpdateShadows( cNDM, (int)cItem.CastsShadow, (int)cItem.ReceivesShadows );
        }

        /// <summary>
        /// Fills only slot 0. The resref is ItemClass followed by the two-digit ModelPart1; an
        /// existing MDB of that name is used directly. Otherwise the class-level MDB is used, with
        /// the specific name as the packet name. If neither exists, slot 0 stays null.
        /// </summary>
        public void UpdateAppearanceForSimpleItem( NWN2ItemInstance cItem, NetDisplayModelSlot[] cNewModels, NetDisplaySkeletonSlot[] cNewSkeletons )
	    {
            DaltaVex.IO.TwoDA.TwoDAFile cItemTwoDA = DaltaVex.IO.TwoDA.TwoDAManager.Instance.Get("baseitems");
            string sItemClass = cItemTwoDA["ItemClass"][cItem.BaseItem.Row];
            int iGenderSpecific = int.Parse(cItemTwoDA["GenderSpecific"][cItem.BaseItem.Row], System.Globalization.NumberFormatInfo.InvariantInfo);

            // The "00" format pads to at least two digits: 7 gives "07", 123 gives "123".
            string sVariationNumber = cItem.ModelPart1.ToString("00");

            // Determine which model we need to use to display this packet
            string sSpecificModelResRefString = sItemClass + sVariationNumber;
            if (ResourceManager.Instance.Exists(sSpecificModelResRefString, ObleLorTypes.GetResourceType("MDB")))
            {
                cNewModels[0] = new NetDisplayModelSlot(sSpecificModelResRefString,
                                                        sSpecificModelResRefString,
                                                        NWN2_GameModelEnums.NWN2_AnimatableSlot.ANIMATABLE_SLOT_ROOT,
                                                        NWN2_GameModelEnums.ModelPacketType.GR2,
                                                        NWN2_Attach.Attach_Root);
            }
            else if (ResourceManager.Instance.Exists(sItemClass, ObleLorTypes.GetResourceType("MDB")))
            {
                cNewModels[0] = new NetDisplayModelSlot(sItemClass,
                                                        sSpecificModelResRefString,
                                                        NWN2_GameModelEnums.NWN2_AnimatableSlot.ANIMATABLE_SLOT_ROOT,
                                                        NWN2_GameModelEnums.ModelPacketType.GR2,
                                                        NWN2_Attach.Attach_Root);
            }
        }

        public void UpdateAppearanceForLayeredItem( NWN2ItemInstance cItem, NetDisplayModelSlot[] cNewModels, NetDisplaySkeletonSlot[] cNewSkeletons )
        {
        }

        /// <summary>
        /// Fills slots 0, 1 and 2 from ModelPart1, ModelPart2 and ModelPart3, adding the suffixes
        /// _A, _B and _C. Each slot falls back to the class-level MDB as in the simple case.
        /// Example: ModelPart1 2 and ModelPart2 15 give the class name plus "02_A" and "15_B".
        /// </summary>
        public void UpdateAppearanceForCompositeItem(NWN2ItemInstance cItem, NetDisplayModelSlot[] cNewModels, NetDisplaySkeletonSlot[] cNewSkeletons)
        {
            DaltaVex.IO.TwoDA.TwoDAFile cItemTwoDA = DaltaVex.IO.TwoDA.TwoDAManager.Instance.Get("baseitems");
            string sItemClass = cItemTwoDA["ItemClass"][cItem.BaseItem.Row];
            int iGenderSpecific = int.Parse(cItemTwoDA["GenderSpecific"][cItem.BaseItem.Row], System.Globalization.NumberFormatInfo.InvariantInfo);

            string sModelPart1 = cItem.ModelPart1.ToString("00");
            string sModelPart2 = cItem.ModelPart2.ToString("00");
            string sModelPart3 = cItem.ModelPart3.ToString("00");

            // Determine which model we need to use to display this packet
            string sSpecificModel_A_ResRefString = sItemClass + sModelPart1 + "_A";
            if (ResourceManager.Instance.Exists(sSpecificModel_A_ResRefString, ObleLorTypes.GetResourceType("MDB")))
            {
                cNewModels[0] = new NetDisplayModelSlot(sSpecificModel_A_ResRefString,
                                                        sSpecificModel_A_ResRefString,
                                                        NWN2_GameModelEnums.NWN2_AnimatableSlot.ANIMATABLE_SLOT_ROOT,
                                                        NWN2_GameModelEnums.ModelPacketType.GR2,
                                                        NWN2_Attach.Attach_Root);
            }
            else if (ResourceManager.Instance.Exists(sItemClass, ObleLorTypes.GetResourceType("MDB")))
            {
                cNewModels[0] = new NetDisplayModelSlot(sItemClass,
                                                        sSpecificModel_A_ResRefString,
                                                        NWN2_GameModelEnums.NWN2_AnimatableSlot.ANIMATABLE_SLOT_ROOT,
                                                        NWN2_GameModelEnums.ModelPacketType.GR2,
                                                        NWN2_Attach.Attach_Root);
            }

            // Determine which model we need to use to display this packet
            string sSpecificModel_B_ResRefString = sItemClass + sModelPart2 + "_B";
            if (ResourceManager.Instance.Exists(sSpecificModel_B_ResRefString, ObleLorTypes.GetResourceType("MDB")))
            {
                cNewModels[1] = new NetDisplayModelSlot(sSpecificModel_B_ResRefString,
                                                        sSpecificModel_B_ResRefString,
                                                        NWN2_GameModelEnums.NWN2_AnimatableSlot.ANIMATABLE_SLOT_ROOT,
                                                        NWN2_GameModelEnums.ModelPacketType.GR2,
                                                        NWN2_Attach.Attach_Root);
            }
            else if (ResourceManager.Instance.Exists(sItemClass, ObleLorTypes.GetResourceType("MDB")))
            {
                cNewModels[1] = new NetDisplayModelSlot(sItemClass,
                                                        sSpecificModel_B_ResRefString,
                                                        NWN2_GameModelEnums.NWN2_AnimatableSlot.ANIMATABLE_SLOT_ROOT,
                                                        NWN2_GameModelEnums.ModelPacketType.GR2,
                                                        NWN2_Attach.Attach_Root);
            }

            // Determine which model we need to use to display this packet
            string sSpecificModel_C_ResRefString = sItemClass + sModelPart3 + "_C";
            if (ResourceManager.Instance.Exists(sSpecificModel_C_ResRefString, ObleLorTypes.GetResourceType("MDB")))
            {
                cNewModels[2] = new NetDisplayModelSlot(sSpecificModel_C_ResRefString,
                                                        sSpecificModel_C_ResRefString,
                                                        NWN2_GameModelEnums.NWN2_AnimatableSlot.ANIMATABLE_SLOT_ROOT,
                                                        NWN2_GameModelEnums.ModelPacketType.GR2,
                                                        NWN2_Attach.Attach_Root);
            }
            else if (ResourceManager.Instance.Exists(sItemClass, ObleLorTypes.GetResourceType("MDB")))
            {
                cNewModels[2] = new NetDisplayModelSlot(sItemClass,
                                                        sSpecificModel_C_ResRefString,
                                                        NWN2_GameModelEnums.NWN2_AnimatableSlot.ANIMATABLE_SLOT_ROOT,
                                                        NWN2_GameModelEnums.ModelPacketType.GR2,
                                                        NWN2_Attach.Attach_Root);
            }
        }

        /// <summary>
        /// The order of steps is fixed: body meshes, then scale, then the inventory attachments,
        /// then the shadows, then the special effects.
        /// </summary>
        private void UpdateAppearanceForCreature( NWN2CreatureInstance cInstance, NetDisplayModel cNDM )
        {
            DaltaVex.IO.TwoDA.TwoDAFile p_race2DA = DaltaVex.IO.TwoDA.TwoDAManager.Instance.Get("appearance");
            DaltaVex.IO.TwoDA.TwoDAColumn sizeScaleX = (p_race2DA["NWN2_Scale_X"]);
            DaltaVex.IO.TwoDA.TwoDAColumn sizeScaleY = (p_race2DA["NWN2_Scale_Y"]);
            DaltaVex.IO.TwoDA.TwoDAColumn sizeScaleZ = (p_race2DA["NWN2_Scale_Z"]);

            UpdateAppearanceForMultiMeshChunkedCreature(cInstance, cNDM, true);

            float fSizeScaleX = 1.0f;
            float fSizeScaleY = 1.0f;
            float fSizeScaleZ = 1.0f;
            
            // If any of the three scale columns is missing, all three axes keep 1.0. An individual
            // cell that fails to parse resets only its own axis to 1.0, because TryParse writes 0
            // on failure.
            if (sizeScaleX != null && sizeScaleY != null && sizeScaleZ != null) 
            {
                if (float.TryParse(sizeScaleX[(int)cInstance.AppearanceType.Row], System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out fSizeScaleX) == false)
                {
                    fSizeScaleX = 1.0f;
                }
                if (float.TryParse(sizeScaleY[(int)cInstance.AppearanceType.Row], System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out fSizeScaleY) == false)
                {
                    fSizeScaleY = 1.0f;
                }
                if (float.TryParse(sizeScaleZ[(int)cInstance.AppearanceType.Row], System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out fSizeScaleZ) == false)
                {
                    fSizeScaleZ = 1.0f;
                }
            }

            Vector3 v3 = (Vector3)cInstance.Scale;
            // The instance's own scale is multiplied axis by axis with the table's scale. Example:
            // instance scale (1, 1, 1.2) with table values of 0.5 on each axis gives (0.5, 0.5,
            // 0.6).
            cNDM.Scale = new Vector3( v3.X * fSizeScaleX, v3.Y * fSizeScaleY, v3.Z * fSizeScaleZ );

            UpdateAppearanceForCreatureInventory(cInstance, cNDM);
            UpdateShadows(cNDM, (int)cInstance.CastsShadow, (int)cInstance.ReceivesShadows);

            UpdateAppearanceForCreatureSpecialEffect(cInstance, cNDM);
        }

        /// <summary>
        /// Removes every object from the previous left, right and quiver attachments, both from
        /// that object's scene and from the manager's Objects, each under its own lock. It then
        /// clears those lists, so repeated calls do not pile up attachments. After that it builds
        /// fresh child models for the items equipped in the left and right hand.
        /// </summary>
        public void UpdateAppearanceForCreatureInventory(NWN2CreatureInstance cInstance, NetDisplayModel cNDM)
        {
            foreach( AttachmentObjectMatrixTuple cTuple in cNDM.Attachments[ (int)NWN2_Attach.Attach_Weapon_L ] )
            {
                lock( cTuple.AttachmentObject.Scene.Objects.SyncRoot )
                    cTuple.AttachmentObject.Scene.Objects.Remove( cTuple.AttachmentObject );
                lock( Objects.SyncRoot )
                    Objects.Remove( cTuple.AttachmentObject );
            }
            
            foreach( AttachmentObjectMatrixTuple cTuple in cNDM.Attachments[ (int)NWN2_Attach.Attach_Weapon_R ] )
            {
                lock( cTuple.AttachmentObject.Scene.Objects.SyncRoot )
                    cTuple.AttachmentObject.Scene.Objects.Remove( cTuple.AttachmentObject );
                lock( Objects.SyncRoot )
                    Objects.Remove( cTuple.AttachmentObject );
            }

            foreach( AttachmentObjectMatrixTuple cTuple in cNDM.Attachments[ (int)NWN2_Attach.Attach_Quiver ] )
            {
                lock( cTuple.AttachmentObject.Scene.Objects.SyncRoot )
                    cTuple.AttachmentObject.Scene.Objects.Remove( cTuple.AttachmentObject );
                lock( Objects.SyncRoot )
                    Objects.Remove( cTuple.AttachmentObject );
            }

            // The lists are cleared only after the loops, so nothing changes a list while it is
            // being iterated.
            cNDM.Attachments[ (int)NWN2_Attach.Attach_Weapon_L ].Clear();
            cNDM.Attachments[ (int)NWN2_Attach.Attach_Weapon_R ].Clear();
            cNDM.Attachments[ (int)NWN2_Attach.Attach_Quiver ].Clear();
   
            // A slot whose item is not an NWN2InstanceInventoryItem yields null and is skipped
            // below.
            NWN2InstanceInventoryItem cLeftHand = cInstance.EquippedItems[InventorySlot.LeftHand].Item as NWN2InstanceInventoryItem;
            NWN2InstanceInventoryItem cRightHand = cInstance.EquippedItems[InventorySlot.RightHand].Item as NWN2InstanceInventoryItem;

            DaltaVex.IO.TwoDA.TwoDAFile p_race2DA = DaltaVex.IO.TwoDA.TwoDAManager.Instance.Get("appearance");
	        DaltaVex.IO.TwoDA.TwoDAColumn scaleWeapon = (p_race2DA["WEAPONVISUALSCALE"]);
            DaltaVex.IO.TwoDA.TwoDAColumn creatureScale = (p_race2DA["NWN2_Scale"]);

            // Both factors start at 1.0. A missing column or an unparseable cell leaves 1.0,
            // because the failed TryParse is followed by a reset.
            float fWeaponScale = 1.0f;
            float fCreatureScale = 1.0f;
            if(scaleWeapon != null)
            {
                if (float.TryParse(scaleWeapon[(int)cInstance.AppearanceType.Row], System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out fWeaponScale) == false)
                {
                    fWeaponScale = 1.0f;
                }
            }

            if (creatureScale != null)
            {
                if (float.TryParse(creatureScale[(int)cInstance.AppearanceType.Row], System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out fCreatureScale) == false)
                {
                    fCreatureScale = 1.0f;
                }
            }

            Vector3 owner_scale = (Vector3)cInstance.Scale;
            // Weapon scale is the owner's instance scale divided by WEAPONVISUALSCALE. Example:
            // owner scale (1, 1, 1) with a cell of 2.0 gives (0.5, 0.5, 0.5). A cell of 0 parses
            // and gives infinite components.
            Vector3 weapon_scale = owner_scale * (1.0f / fWeaponScale);

            NWN2ItemInstance cLeftHandInstance = null;
            NWN2ItemInstance cRightHandInstance = null;

            DaltaVex.IO.TwoDA.TwoDAFile baseItemTwoDA = TwoDAManager.Instance.Get("baseitems");
            DaltaVex.IO.TwoDA.TwoDAColumn modelTypeColumn = baseItemTwoDA["WeaponWield"];

            // The creature's shadow flags are copied onto the item before its appearance is built.
            // This way the UpdateShadows call inside UpdateAppearanceForItem uses the creature's
            // settings.
            if (cLeftHand != null && cLeftHand.Item != null)
            {
                cLeftHandInstance = cLeftHand.Item;
                cLeftHandInstance.CastsShadow = cInstance.CastsShadow;
                cLeftHandInstance.ReceivesShadows = cInstance.ReceivesShadows;

                NetDisplayModel cLeftNDM = new NetDisplayModel();
                // HookedToID ties the child model to the creature's display model, and Tag keeps
                // the item it shows.
                cLeftNDM.ID = NetDisplayManager.Instance.NextObjectID;

                cLeftNDM.HookedToID = cNDM.ID;
                cLeftNDM.Tag = cLeftHand.Item;

                // The child is registered with the creature's scene and with the manager before
                // its appearance is built. These are the same two collections the teardown at the
                // top of this method removes it from.
                lock( cNDM.Scene.Objects.SyncRoot )
                    cNDM.Scene.Objects.Add(cLeftNDM);

                lock( Objects.SyncRoot )
                    Objects.Add(cLeftNDM);

                // Passing true for bWielded makes the item use its real model, unless the item
                // itself has UseLootBagModel set.
                UpdateAppearanceForItem(cLeftHandInstance, cLeftNDM, true);

                NWN2_Attach eAttachType = NWN2_Attach.Attach_Weapon_L;
                int iWeaponType = 0;
                // If the WeaponWield cell fails to parse, iWeaponType stays 0 and the item
                // attaches at the left weapon point.
                int.TryParse(modelTypeColumn[cLeftHandInstance.BaseItem.Row], System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out iWeaponType);

                // if the quivier is in the left hand, attach it somewhere else
                if (iWeaponType == (int)IxvaBex.NWN2.Rules.CNWBaseItem.WeaponWieldType.WWT_ARROW_QUIVER)
                {
                    eAttachType = NWN2_Attach.Attach_Quiver;
                }

                // Attached with an identity offset; only the attach point differs between a quiver
                // and a left-hand item.
                cNDM.Attachments[(int)eAttachType].Add(new AttachmentObjectMatrixTuple(cLeftNDM, DaltaVex.TORMERENMath.RHMatrix.Identity ));

                cLeftNDM.Scale = weapon_scale;
            }    
            
            if( cRightHand != null && cRightHand.Item != null )
            {
                cRightHandInstance = cRightHand.Item;
                cRightHandInstance.CastsShadow = cInstance.CastsShadow;
                cRightHandInstance.ReceivesShadows = cInstance.ReceivesShadows;

                NetDisplayModel cRightNDM = new NetDisplayModel();
                cRightNDM.ID = NetDisplayManager.Instance.NextObjectID;
                cRightNDM.Tag = cRightHand.Item;
                cRightNDM.HookedToID = cNDM.ID;

                lock( cNDM.Scene.Objects.SyncRoot )
                    cNDM.Scene.Objects.Add(cRightNDM);

                lock( Objects.SyncRoot )
                    Objects.Add(cRightNDM);

                UpdateAppearanceForItem(cRightHandInstance, cRightNDM, true);

                cNDM.Attachments[ (int)NWN2_Attach.Attach_Weapon_R ].Add( new AttachmentObjectMatrixTuple( cRightNDM, DaltaVex.TORMERENMath.RHMatrix.Identity ) );

                cRightNDM.Scale = weapon_scale;
            }
        // The stance is derived from the same two equipped slots, through
        // ComputeAnimationStanceForCreature.
        SetAnimationStance(new NetDisplayObjectCollection() { cNDM }, ComputeAnimationStanceForCreature(cInstance));
    }

    /// <summary>
    /// A left-hand item decides the stance on its own: a quiver gives Unarmed and anything else
    /// gives Weapon_1. Only when the left hand is empty does the right-hand item's WeaponWield
    /// value choose the stance, and with no item in either hand the result is Idle. Example: a bow
    /// in the right hand with a quiver in the left returns Unarmed, because the left hand is
    /// checked first.
    /// </summary>
    private NWN2_AnimationStance ComputeAnimationStanceForCreature(NWN2CreatureInstance cInstance)
    {
      NWN2InstanceInventoryItem cLeftHand = cInstance.EquippedItems[InventorySlot.LeftHand].Item as NWN2InstanceInventoryItem;
      NWN2InstanceInventoryItem cRightHand = cInstance.EquippedItems[InventorySlot.RightHand].Item as NWN2InstanceInventoryItem;

      NWN2ItemInstance cLeftHandInstance = null;
      NWN2ItemInstance cRightHandInstance = null;

      if( cLeftHand != null && cLeftHand.Item != null )
        cLeftHandInstance = cLeftHand.Item;
      if( cRightHand != null && cRightHand.Item != null )
        cRightHandInstance = cRightHand.Item;

      DaltaVex.IO.TwoDA.TwoDAFile baseItemTwoDA = TwoDAManager.Instance.Get("baseitems");
      DaltaVex.IO.TwoDA.TwoDAColumn modelTypeColumn = baseItemTwoDA["WeaponWield"];
      
      if( cRightHandInstance != null || cLeftHandInstance != null )
      {
        if (cLeftHandInstance != null)
        {
            int iWeaponType = 0;
            int.TryParse(modelTypeColumn[cLeftHandInstance.BaseItem.Row], System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out iWeaponType);
            if (iWeaponType == (int)IxvaBex.NWN2.Rules.CNWBaseItem.WeaponWieldType.WWT_ARROW_QUIVER)
            {
                return NWN2_AnimationStance.NWN2_AnimationStance_Unarmed;
            }
            else
            {
                return NWN2_AnimationStance.NWN2_AnimationStance_Weapon_1;
            }
        }
        else if ( cRightHandInstance != null )
        {
            int iWeaponType = 0;
            int.TryParse(modelTypeColumn[cRightHandInstance.BaseItem.Row], System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out iWeaponType);
            switch (iWeaponType)
            {
                case (int)IxvaBex.NWN2.Rules.CNWBaseItem.WeaponWieldType.WWT_BOW_WEAPON:
                    return ManagedElectron.NWN2_AnimationStance.NWN2_AnimationStance_Bow;

                case (int)IxvaBex.NWN2.Rules.CNWBaseItem.WeaponWieldType.WWT_XBOW_WEAPON:
                    return ManagedElectron.NWN2_AnimationStance.NWN2_AnimationStance_XBow;

                case (int)IxvaBex.NWN2.Rules.CNWBaseItem.WeaponWieldType.WWT_SLING_WEAPON:
                    return ManagedElectron.NWN2_AnimationStance.NWN2_AnimationStance_Launcher;

                // Pole and two-bladed weapons share the two-handed stance.
                case (int)IxvaBex.NWN2.Rules.CNWBaseItem.WeaponWieldType.WWT_POLE_WEAPON: //fall through
                case (int)IxvaBex.NWN2.Rules.CNWBaseItem.WeaponWieldType.WWT_TWO_BLADED_WEAPON: //fall through
                    return ManagedElectron.NWN2_AnimationStance.NWN2_AnimationStance_Weapon_2;

                case (int)IxvaBex.NWN2.Rules.CNWBaseItem.WeaponWieldType.WWT_SPEAR_WEAPON:
                    return ManagedElectron.NWN2_AnimationStance.NWN2_AnimationStance_Spear;


                case (int)IxvaBex.NWN2.Rules.CNWBaseItem.WeaponWieldType.WWT_THROWN_WEAPON:
                    return ManagedElectron.NWN2_AnimationStance.NWN2_AnimationStance_Launcher;

                // Any right-hand WeaponWield value not listed above maps to the Shield stance.
                default:
                    return NWN2_AnimationStance.NWN2_AnimationStance_Shield;
            }
        }
      }
      return NWN2_AnimationStance.NWN2_AnimationStance_Idle;
    }


        /// <summary>
        /// Removal runs before addition, so the creature ends up with a freshly built effect
        /// collection and exactly one PositionChanged subscription from this code.
        /// </summary>
        private void UpdateAppearanceForCreatureSpecialEffect( NWN2CreatureInstance cInstance, NetDisplayModel cNDM )
        {
            RemoveSpecialEffectsForCreature(cInstance, cNDM);
            AddSpecialEffectsForCreature(cInstance, cNDM);
        }

        private void RemoveSpecialEffectsForCreature( NWN2CreatureInstance cInstance, NetDisplayModel cNDM )
        {
            // When the creature has no tracked effects, nothing is removed and the handler is not
            // unsubscribed.
            if( cNDM == null || !m_cCreatureSEFList.ContainsKey( cNDM.ID ) )
                return;

            NetDisplayObjectCollection cSEFCollection = m_cCreatureSEFList[ cNDM.ID ];
            // The entry is removed from the dictionary before its objects are removed, so the
            // position handler finds nothing to move for this ID during teardown.
            m_cCreatureSEFList.Remove( cNDM.ID );

            foreach( NetDisplayObject cObject in cSEFCollection )
            {
                RemoveObject( cObject );
            }

            // Unsubscribing with a new delegate instance works because delegates compare equal by
            // target and method.
            cNDM.PositionChanged -= new PositionChangedHandler( HandleCreatureWithSpecialEffectsPositionChanged );
        }

        private void AddSpecialEffectsForCreature( NWN2CreatureInstance cInstance, NetDisplayModel cNDM )
        {
	        // No effect is created when the appearance SEF is null or a MissingResourceEntry.
	        if (cNDM != null && cInstance != null && cInstance.AppearanceSEF != null && !(cInstance.AppearanceSEF is DaltaVex.IO.MissingResourceEntry))
            {
                // The effect gets a new object ID and is registered with the manager and the
                // creature's scene before SetUpNetDisplaySEF runs. It is then attached to the
                // creature's root with an identity offset.
                NetDisplaySEF cSEF = new NetDisplaySEF();
                cSEF.ID = NetDisplayManager.Instance.NextObjectID;

                lock( Objects.SyncRoot )
                    Objects.Add( cSEF );

                lock( cNDM.Scene.Objects.SyncRoot )
                    cNDM.Scene.Objects.Add( cSEF );

                SetUpNetDisplaySEF( cInstance.AppearanceSEF, cSEF, cNDM );
                AttachObject( cSEF, cNDM, NWN2_Attach.Attach_Root, DaltaVex.TORMERENMath.RHMatrix.Identity );
                // This subscription is matched by the unsubscribe in
                // RemoveSpecialEffectsForCreature.
                cNDM.PositionChanged += new PositionChangedHandler( HandleCreatureWithSpecialEffectsPositionChanged );

                // Effects are grouped by the creature model's ID; the collection is created on the
                // first effect for that ID.
                NetDisplayObjectCollection cCollection = null;
                if( m_cCreatureSEFList.ContainsKey( cNDM.ID ) )
                {
                    cCollection = m_cCreatureSEFList[ cNDM.ID ];
                }
                else
                {
                    cCollection = new NetDisplayObjectCollection();
                    m_cCreatureSEFList.Add( cNDM.ID, cCollection );
                }

                cCollection.Add( cSEF );
            }
        }

        /// <summary>
        /// On every position change of a tracked creature, each effect in its collection is moved
        /// to the creature's position as an absolute move. Entries that are not NetDisplaySEF are
        /// skipped.
        /// </summary>
        private void HandleCreatureWithSpecialEffectsPositionChanged( object oSender, PositionChangedEventArgs eArgs )
        {
            NetDisplayModel cCreature = oSender as NetDisplayModel;

            if( cCreature == null || !m_cCreatureSEFList.ContainsKey( cCreature.ID ) )
                return;

            NetDisplayObjectCollection cSEFCollection = m_cCreatureSEFList[ cCreature.ID ];

            foreach( object cObject in cSEFCollection )
            {
                NetDisplaySEF cSEF = cObject as NetDisplaySEF;
                if( cSEF != null )
                {
                    cSEF.Position = cCreature.Position;
                    MoveObjects( new NetDisplayObjectCollection() { cSEF }, DaltaVex.NetDisplay.ChangeType.Absolute, false, cSEF.Position );
                }
            }
        }

        /// <summary>
        /// Returns the Prefix cell of armorvisualdata for the given row, with no fallback.
        /// </summary>
        private string GetPrefixForArmorType( int iRow )
        {
            DaltaVex.IO.TwoDA.TwoDAFile cArmorTypesTwoDA = DaltaVex.IO.TwoDA.TwoDAManager.Instance.Get("armorvisualdata");
            DaltaVex.IO.TwoDA.TwoDAColumn prefixColumn = cArmorTypesTwoDA["Prefix"];

            return prefixColumn[ iRow ];
        }

        /// <summary>
        /// Tries three candidate names in order and returns the first that exists as an MDB:
        /// base_prefix plus suffix plus the two-digit variation, then base_prefix, then base.
        /// Example: base "B", prefix "PR", suffix "S" and variation 3 try "B_PRS03", then "B_PR",
        /// then "B". On every path sActualBaseName ends up equal to sResult.
        /// </summary>
        private void GetArmorModelFileName( string sBaseName, int iArmorType, string sSuffix, int iVariation, ref string sResult, ref string sActualBaseName )
        {
            string sPrefix = GetPrefixForArmorType( iArmorType );

            sResult = sBaseName + "_" + sPrefix + sSuffix + iVariation.ToString( "00" );
            if( ResourceManager.Instance.Exists( sResult, DaltaVex.Utils.ObleLorTypes.GetResourceType( "MDB" ) ) )
            {
                sActualBaseName = sResult;
                return;
            }

            sResult = sBaseName + "_" + sPrefix;
            if( ResourceManager.Instance.Exists( sResult, DaltaVex.Utils.ObleLorTypes.GetResourceType( "MDB" ) ) )
            {
                sActualBaseName = sResult;
                return;
            }

            sResult = sBaseName;
            if( ResourceManager.Instance.Exists( sResult, DaltaVex.Utils.ObleLorTypes.GetResourceType( "MDB" ) ) )
            {
                sActualBaseName = sResult;
                return;
            }

            // if it doesn't exist at all, return a placeholder object.
            sResult = sBaseName + "_CL" + sSuffix + "01";
            sActualBaseName = sResult;
        }
    }
}
