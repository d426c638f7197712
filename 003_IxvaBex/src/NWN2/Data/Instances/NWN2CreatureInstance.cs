/*
 * Represents a creature placed in an area. It extends the creature template with per-placement
 * data held in three members: instance data (template link, comment, area and object ID), situated
 * data (position, orientation and the height, position and stacking locks) and a list of carried
 * items. CreateFromBlueprint builds an instance by copying a creature blueprint and turning each
 * resolvable blueprint item into a new item instance. CreateBlueprintFromInstance runs the other
 * way and can also write the result into a repository. Saving and loading use one GFF struct, in
 * this order: base template, instance data, position, equipped slots, then the carried item list.
 * The setters for position, orientation and the locks notify this object's own handler first and
 * then the static event shared by every creature instance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Numerics;

using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Groups;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using DaltaVex.TORMERENMath;
using VisualHint.SmartPropertyGrid;
using OEILocalization;
using NWN2Game;

namespace IxvaBex.NWN2.Data.Instances
{
[Serializable]
public class NWN2CreatureInstance : NWN2CreatureTemplate, INWN2Instance, INWN2Template, INWN2SituatedInstance, INWN2Exportable
{
    /// <summary>
    /// The per-object change handlers are NonSerialized, so a deserialized or serialization-cloned
    /// copy starts with none attached.
    /// </summary>
    [NonSerialized]
    private PositionChangedHandler m_cPositionChanged;

    [NonSerialized]
    private OrientationChangedHandler m_cOrientationChanged;

    [NonSerialized]
    private LockPropertiesChangedHandler m_cLockPropertiesChanged;

    /// <summary>
    /// The group link is NonSerialized as well, so it is not carried through serialization, and it
    /// is hidden from the property grid.
    /// </summary>
    [NonSerialized, Browsable(false)]
    private NWN2Group m_cGroup;

    /// <summary>
    /// Carried items that are not in an equipment slot. They are saved under ItemList and rebuilt
    /// from scratch on load.
    /// </summary>
    private NWN2InstanceInventoryItemCollection m_cInventoryItems = new NWN2InstanceInventoryItemCollection();

    private NWN2InstanceData m_cInstanceData = new NWN2InstanceData();

    private NWN2SituatedInstanceData m_cSituatedData = new NWN2SituatedInstanceData();

    public NWN2CreatureInstance() 
    {
        Init();
    }

    /// <summary>
    /// Marks the equipped collection as instance data and gives every slot an empty instance item
    /// wrapper. SaveEverythingIntoGFFStruct skips a wrapper whose inner Item is null, so these
    /// placeholders are never written.
    /// </summary>
    private void Init()
    {
        EquippedItems.IsBlueprints = false;
        for (int i = 0; i < EquippedItems.Count; i ++)
        {
            EquippedItems[i].Item = new NWN2InstanceInventoryItem();
        }
    }

    // INWN2Instance methods

    public ArrayList GetDifferencesFromBlueprint(INWN2Blueprint cBlueprint)
    {
        // Returns an empty list, not null, when the argument is not a creature blueprint, so
        // callers can iterate the result without a null check.
        ArrayList cChangeList = new ArrayList();

        NWN2CreatureBlueprint cCreatureBlueprint = cBlueprint as NWN2CreatureBlueprint;

        if (cCreatureBlueprint == null)
        {
            return cChangeList;
        }

        // Creature data and general object data are compared separately, and both calls receive
        // the same list by reference, so the differences from both comparisons end up in one
        // result.
        CommonUtils.ReflectionPropertyEquals(m_cCreatureData, cCreatureBlueprint.m_cCreatureData, ref cChangeList);
        CommonUtils.ReflectionPropertyEquals(m_cObjectData, cCreatureBlueprint.m_cObjectData, ref cChangeList);


        return cChangeList;
    }

    /// <summary>
    /// Writes the position straight into the situated data. It bypasses the PositionLock and
    /// HeightLock checks and raises none of the change events that the Position setter raises.
    /// </summary>
    public void SyncPosition(Vector3 cPosition)
    {
        m_cSituatedData.Position = cPosition;
    }

    // INWN2Exportable methods

    public ResourceEntryCollection GetResourcesToExport()
    {
        ResourceEntryCollection cResources = new ResourceEntryCollection();

        // The export set is only the base template's resources, merged into a new collection so
        // the caller gets its own collection object.
        cResources.Merge(base.GetResourcesToExport());

        return cResources;
    }

    public ResourceEntryCollection GetResourcesToVersionControl()
    {
        // The version-controlled resources are the same set as the exported ones.
        return GetResourcesToExport();
    }

    public ResourceEntryCollection GetResourceDependencies()
    {
        ResourceEntryCollection cResources = new ResourceEntryCollection();
        
        cResources.Merge(base.GetResourceDependencies());

        return cResources;
    }

    // NWN2Template methods

    public override void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
    {
        // The base template fields go first, then the instance data, then the position fields
        // named XPosition, YPosition and ZPosition.
        base.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);
        m_cInstanceData.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);

        // Position
        m_cSituatedData.SaveIntoGFFStruct(cStruct, bIsBlueprint,
            "XPosition",
            "YPosition",
            "ZPosition",
            false);
            

        // Only filled equipment slots are written. A slot is skipped when it has no wrapper, a
        // wrapper of another type, or an empty wrapper such as the ones Init creates.
        GFFList cEquipped = new GFFList();
        for (int i = 0; i < this.EquippedItems.Count; i ++)
        {
            NWN2InstanceInventoryItem cItem = this.EquippedItems[i].Item as NWN2InstanceInventoryItem;
            if (cItem != null && cItem.Item != null)
            {
                GFFStruct cItemStruct = new GFFStruct();
                // On load, each equipped struct is matched to a slot only through its StructType,
                // which is read as an InventorySlot.
                this.EquippedItems[i].SaveToStruct(cItemStruct);
                cEquipped.StructList.Add(cItemStruct);
            }
        }

        cStruct.Fields.Add(GFFField.CreateGFFField("Equip_ItemList", cEquipped));

        cEquipped = new GFFList();
        for (int i = 0; i < m_cInventoryItems.Count; i++)
        {
            NWN2InstanceInventoryItem cItem = m_cInventoryItems[i];

            GFFStruct cItemStruct = new GFFStruct();

            cItem.SaveToStruct(cItemStruct);

            // Each carried item's StructType is its list position (0, 1, 2, ...). Load does not
            // read this value back and simply appends items in list order.
            cItemStruct.StructType = (uint) i;

            cEquipped.StructList.Add(cItemStruct);
        }

        cStruct.Fields.Add(GFFField.CreateGFFField("ItemList", cEquipped));
    }

    public override void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
    {
        // Reads in the same order that SaveEverythingIntoGFFStruct writes.
        base.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint);
        m_cInstanceData.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint, ResourceType);

        // Position
        m_cSituatedData.LoadFromGFFStruct(cStruct, bIsBlueprint,
            "XPosition",
            "YPosition",
            "ZPosition",
            false);

        GFFList cEquippedStructs = cStruct.GetListSafe("Equip_ItemList");
        foreach (GFFStruct cItemStruct in cEquippedStructs.StructList)
        {
            // The slot id in StructType is converted to a collection index. A new slot object then
            // replaces the old one, is marked non-blueprint and is given an instance item wrapper
            // before reading its data. Slots with no struct in the list keep whatever they held
            // before the load.
            int iIndex             = NWN2CreatureTemplate.ConvertEquipmentSlotToIndex((InventorySlot)cItemStruct.StructType);
            EquippedItems[iIndex]  = new NWN2EquipmentSlot((InventorySlot)cItemStruct.StructType);
            EquippedItems[iIndex].Item = new NWN2InstanceInventoryItem();
            EquippedItems[iIndex].IsBlueprint = false;
            EquippedItems[iIndex].LoadFromGFFStruct(cItemStruct);
        }

        // The carried list is cleared first, so loading replaces the items rather than appending
        // to them.
        m_cInventoryItems.Clear();

        cEquippedStructs = cStruct.GetListSafe("ItemList");

        foreach (GFFStruct cItemStruct in cEquippedStructs.StructList)
        {
            NWN2InstanceInventoryItem cItem = new NWN2InstanceInventoryItem();
            cItem.LoadFromGFFStruct(cItemStruct);
            m_cInventoryItems.Add(cItem);
        }

        // Keeps the raw struct on the instance data only when the UseDebugStruct switch is on.
        if (NWN2InstanceData.UseDebugStruct)
        {
            m_cInstanceData.DebugStruct = cStruct;
        }
    }

    // Events

    public static event PositionChangedHandler StaticPositionChanged;

    public static event OrientationChangedHandler StaticOrientationChanged;

    public static event LockPropertiesChangedHandler StaticLockPropertiesChanged;

    // Properties

    [ResourceEntryAttribute("UTC")]
    [OEIDescriptionAttribute(typeof (IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Template")]
    public IResourceEntry Template
    {
        // CreateFromBlueprint sets this to the blueprint's resource, and
        // CreateBlueprintFromInstance reads its ResRef.
        get { return m_cInstanceData.Template; }
        set { m_cInstanceData.Template = value; }
    }
    [OEIDescriptionAttribute(typeof (IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Comment")]
    public string Comment
    {
        get { return m_cInstanceData.Comment; }
        set { m_cInstanceData.Comment = value; }
    }

    [Browsable(false)]
    public GFFStruct DebugStruct
    {
        get { return m_cInstanceData.DebugStruct; }
        set { m_cInstanceData.DebugStruct = value; }
    }

    [Browsable(false)]
    public NWN2GameArea Area
    {
        get { return m_cInstanceData.Area; }
        set { m_cInstanceData.Area = value; }
    }

    [Browsable(false)]
    public Guid ObjectID
    {
        get { return m_cInstanceData.ObjectID; }
        set { m_cInstanceData.ObjectID = value; }
    }

    [OEIDescriptionAttribute(typeof (IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_HeightLock")]
    public bool HeightLock
    {
        get 
        {
            return m_cSituatedData.HeightLock; 
        }
        set
        {
            // Each lock setter stores its value and then reports all three current lock flags,
            // first to the instance handler and then to the static event. It fires even when the
            // value did not change.
            m_cSituatedData.HeightLock = value;

            if (InstanceLockPropertiesChanged != null)
            {
                InstanceLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
            }
            if (StaticLockPropertiesChanged != null)
            {
                StaticLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
            }
        }
    }
    [OEIDescriptionAttribute(typeof (IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionLock")]
    public bool PositionLock
    {
        get 
        {
            return m_cSituatedData.PositionLock; 
        }
        set
        {
            // Uses the same notification pattern as HeightLock.
            m_cSituatedData.PositionLock = value;

            if (InstanceLockPropertiesChanged != null)
            {
                InstanceLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
            }
            if (StaticLockPropertiesChanged != null)
            {
                StaticLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
            }
        }
    }
    [OEIDescriptionAttribute(typeof (IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Stackable")]
    public bool Stackable
    {
        get 
        {
            return m_cSituatedData.Stackable; 
        }
        set
        {
            // Uses the same notification pattern as HeightLock.
            m_cSituatedData.Stackable = value;

            if (InstanceLockPropertiesChanged != null)
            {
                InstanceLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
            }
            if (StaticLockPropertiesChanged != null)
            {
                StaticLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
            }
        }
    }

    [Browsable(false)]
    [TypeConverter(typeof (Vector3TypeConverter))]
    public Vector3Ser Position
    {
        get 
        {
            return m_cSituatedData.Position;
        }
        set
        {
            // While PositionLock is set, the assignment is silently ignored and no event fires.
            if (!this.PositionLock)
            {
                Vector3 cOldPosition = m_cSituatedData.Position;
                m_cSituatedData.Position = value;

                // With HeightLock on, a move from (1,2,5) to (3,4,9) stores (3,4,5): X and Y
                // change but Z keeps its old value.
                if (this.HeightLock)
                {
                    m_cSituatedData.Position.Z = cOldPosition.Z;
                }

                if (InstancePositionChanged != null)
                {
                    // The events carry the old and stored positions. The third argument is true
                    // only when HeightLock is off.
                    InstancePositionChanged(this, new PositionChangedEventArgs(cOldPosition, m_cSituatedData.Position, !this.HeightLock));
                }
                if (StaticPositionChanged != null)
                {
                    StaticPositionChanged(this, new PositionChangedEventArgs(cOldPosition, m_cSituatedData.Position, !this.HeightLock));
                }
            }
        }
    }

    [TypeConverter(typeof (Vector3TypeConverter))]
    [OEIDescriptionAttribute(typeof (IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionNoSnap")]
    public Vector3Ser PositionNoSnap
    {
        get { return m_cSituatedData.Position; }
        // Follows the same lock rules as Position, but the events' third argument is always false.
        set
        {
            if (!this.PositionLock)
            {
                Vector3 cOldPosition = m_cSituatedData.Position;
                m_cSituatedData.Position = value;

                if (this.HeightLock)
                {
                    m_cSituatedData.Position.Z = cOldPosition.Z;
                }

                if (InstancePositionChanged != null)
                {
                    InstancePositionChanged(this, new PositionChangedEventArgs(cOldPosition, m_cSituatedData.Position, false));
                }
                if (StaticPositionChanged != null)
                {
                    StaticPositionChanged(this, new PositionChangedEventArgs(cOldPosition, m_cSituatedData.Position, false));
                }
            }
        }
    }

    [ReadOnly(true)]
    public RHQuaternion Orientation
    {
        get { return m_cSituatedData.Orientation; }
        set
        {
            // Orientation has no lock check, so every assignment is stored and both orientation
            // events fire.
            RHQuaternion cOldOrientation = m_cSituatedData.Orientation;

            m_cSituatedData.Orientation = value;

            if (InstanceOrientationChanged != null)
            {
                InstanceOrientationChanged(this, new OrientationChangedEventArgs(cOldOrientation, m_cSituatedData.Orientation));
            }
            if (StaticOrientationChanged != null)
            {
                StaticOrientationChanged(this, new OrientationChangedEventArgs(cOldOrientation, m_cSituatedData.Orientation));
            }
        }
    }
    
    [OEIDescriptionAttribute(typeof (IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Heading")]
    [PropertyFeel("trackbaredit")]
    [PropertyValidator(typeof(PropertyValidatorMinMax), new object[] { 0, 359 })]
    public int Heading
    {
        get
        {
            Vector3 cAxis   = Vector3.Zero;
            float   fAngle  = 0.0f;
            
            // The axis returned by ToAxisAngle may point down. When its Z is negative, the angle
            // is negated so the result describes the same turn about +Z.
            RHQuaternion.ToAxisAngle(m_cSituatedData.Orientation, ref cAxis, ref fAngle);
            
            if (cAxis.Z < 0)
            {
                fAngle = -fAngle;
            }

            // Negative angles are wrapped by whole turns; for example, -π/2 becomes 3π/2.
            while (fAngle < 0)
            {
                fAngle += 2 * (float)Math.PI;
            }

            // Converts radians to whole degrees, for example 3π/2 ≈ 4.712 × 57.295776 ≈ 270.
            return (int)Math.Round(fAngle * 57.295776f);
        }
        set
        {
            // Replaces the orientation with a pure rotation about +Z, discarding any tilt, and
            // assigns through Orientation so the orientation events fire. For example, 90 becomes
            // 90 × 0.017453292 ≈ 1.5708.
            Orientation = RHQuaternion.RotationAxis(new Vector3(0.0f, 0.0f, 1.0f), value * 0.017453292f);
        }
    }

    [Browsable(false)]
    public PositionChangedHandler InstancePositionChanged
    {
        get { return m_cPositionChanged; }
        set { m_cPositionChanged = value; }
    }

    [Browsable(false)]
    public OrientationChangedHandler InstanceOrientationChanged
    {
        get { return m_cOrientationChanged; }
        set { m_cOrientationChanged = value; }
    }

    [Browsable(false)]
    public LockPropertiesChangedHandler InstanceLockPropertiesChanged
    {
        get { return m_cLockPropertiesChanged; }
        set { m_cLockPropertiesChanged = value; }
    }

    [Browsable(false)]
    public PositionChangedHandler StaticPositionChangedHandler
    {
        get { return StaticPositionChanged; }
        // These accessors read and write the static events, so assigning through any instance
        // replaces the handler list for every creature instance.
        set { StaticPositionChanged = value; }
    }

    [Browsable(false)]
    public OrientationChangedHandler StaticOrientationChangedHandler
    {
        get { return StaticOrientationChanged; }
        set { StaticOrientationChanged = value; }
    }

    [Browsable(false)]
    public LockPropertiesChangedHandler StaticLockPropertiesChangedHandler
    {
        get { return StaticLockPropertiesChanged; }
        set { StaticLockPropertiesChanged = value; }
    }

    [Browsable(false)]
    public NWN2Group Group
    {
        get { return m_cGroup; }
        set { m_cGroup = value; }
    }

    [Browsable(false)]
    public string VersionControlName
    {
        get
        {
            return Name;
        }
    }

    [Browsable(false)]
    [OEICategoryAttribute(typeof (IxvaBexResourceDummy), "Behavior")]
    public NWN2InstanceInventoryItemCollection Inventory
    {
        get
        {
            return m_cInventoryItems;
        }
        set
        {
            // Replaces the collection reference instead of copying items into it, then raises
            // ClassificationChanged if anything is subscribed.
            m_cInventoryItems = value;
            if (ClassificationChanged != null)
            {
                ClassificationChanged(this, EventArgs.Empty);
            }
        }
    }


    // Static methods

        
    public static NWN2CreatureInstance CreateFromBlueprint(NWN2CreatureBlueprint cBlueprint)
    {
        NWN2CreatureInstance cInstance = new NWN2CreatureInstance();
        
        // Copies the template fields first, then links the instance to the blueprint's resource
        // and comment, then builds fresh item instances for the slots and the carried list.
        cInstance.CopyFromTemplate(cBlueprint);
        cInstance.m_cInstanceData.Template   = cBlueprint.Resource;
        cInstance.m_cInstanceData.Comment    = cBlueprint.Comment;

        cInstance.CreateEquippedItemsFromBlueprint(cBlueprint);
        cInstance.CreateInventoryFromBlueprint(cBlueprint);
        return cInstance;   
    }

    public void CreateEquippedItemsFromBlueprint(NWN2CreatureBlueprint cBlueprint)
    {
        // Every existing slot item is reset to null first. Slots that the blueprint leaves empty
        // or cannot resolve therefore end up null, not holding the empty wrapper that Init
        // creates.
        for (int i = 0; i < EquippedItems.Count; i ++)
        {
            if (EquippedItems[i] != null)
            {
                EquippedItems[i].Item = null;
            }
        }

        // Slot order must match, because blueprint slot i is copied into this creature's slot i.
        for (int i = 0; i < cBlueprint.EquippedItems.Count; i ++)
        {
            NWN2BlueprintInventoryItem cItem = cBlueprint.EquippedItems[i].Item as NWN2BlueprintInventoryItem;

            // Empty slots and MissingResourceEntry items are skipped, and so is any item whose
            // blueprint lookup does not return an item blueprint.
            if (cItem != null && cItem.Item != null && ! (cItem.Item is MissingResourceEntry))
            {
                NWN2ItemBlueprint cItemBlueprint = NWN2GlobalBlueprintManager.FindBlueprint(cItem.Item) as NWN2ItemBlueprint;

                if (cItemBlueprint != null)
                {
                    NWN2InstanceInventoryItem cSlot = new NWN2InstanceInventoryItem();
                    this.EquippedItems[i].Item = cSlot;

                    // Each equipped item becomes its own new item instance. Only Droppable and
                    // Pickpocketable are taken from the blueprint's slot wrapper.
                    cSlot.Item = NWN2ItemInstance.CreateFromBlueprint(cItemBlueprint);
                    
                    cSlot.Droppable           = cItem.Droppable;
                    cSlot.Pickpocketable      = cItem.Pickpocketable;
                }
            }
        }
    }

    public void CreateInventoryFromBlueprint(NWN2CreatureBlueprint cBlueprint)
    {
        Inventory.Clear();

        for (int i = 0; i < cBlueprint.Inventory.Count; i++)
        {
            NWN2BlueprintInventoryItem cItem = cBlueprint.Inventory[i];

            // Uses the same filtering as the equipped slots. Skipped items leave no gap, so list
            // positions can differ from the blueprint's.
            if (cItem.Item != null && ! (cItem.Item is MissingResourceEntry))
            {
                NWN2ItemBlueprint cItemBlueprint = NWN2GlobalBlueprintManager.FindBlueprint(cItem.Item) as NWN2ItemBlueprint;

                if (cItemBlueprint != null)
                {
                    NWN2InstanceInventoryItem cInstItem = new NWN2InstanceInventoryItem();

                    cInstItem.Item = NWN2ItemInstance.CreateFromBlueprint(cItemBlueprint);

                    cInstItem.Droppable = cItem.Droppable;
                    cInstItem.Pickpocketable = cItem.Pickpocketable;

                    Inventory.Add(cInstItem);
                }
            }
        }
    }

    public static NWN2CreatureBlueprint CreateBlueprintFromInstance(NWN2CreatureInstance cInstance, IResourceRepository cRepository, bool bNewName)
    {
        NWN2CreatureBlueprint cBlueprint = new NWN2CreatureBlueprint();

        // Does the reverse of CreateFromBlueprint. The blueprint's Resource starts as the
        // instance's template and is replaced only if a repository is given.
        cBlueprint.CopyFromTemplate(cInstance);
        
        cBlueprint.Resource       = cInstance.Template;
        cBlueprint.Comment        = cInstance.Comment;

        cBlueprint.TemplateResRef = cInstance.Template.ResRef;
        cBlueprint.EquippedItems  = (NWN2EquipmentSlotCollection) CommonUtils.SerializationClone(cInstance.EquippedItems);

        cBlueprint.EquippedItems = new NWN2EquipmentSlotCollection();

        // The first 18 slots are read by index, so both slot collections need at least 18 entries.
        // A slot is converted only when its wrapper is non-null and reports ValidItem.
        for (int i = 0; i < 18; i++)
        {
            if (cInstance.EquippedItems[i].Item != null && cInstance.EquippedItems[i].Item.ValidItem)
            {
                cBlueprint.EquippedItems[i].Item = new NWN2BlueprintInventoryItem(cInstance.EquippedItems[i].Item as NWN2InstanceInventoryItem);
            }
        }

        cBlueprint.Inventory    = new NWN2BlueprintInventoryItemCollection();

        // Every carried item is converted, with no validity filter, unlike the equipped slots.
        foreach (NWN2InstanceInventoryItem cItem in cInstance.Inventory)
        {
            NWN2BlueprintInventoryItem cBpItem = new NWN2BlueprintInventoryItem(cItem);
            cBlueprint.Inventory.Add(cBpItem);
        }

        // With no repository, the blueprint exists only in memory.
        if (cRepository != null)
        {
            // When bNewName is set, the repository supplies a temporary ResRef derived from the
            // template's ResRef; otherwise the template's own ResRef is used.
            OEIResRef cResRef = bNewName ? cRepository.GetTempResRef(cInstance.Template.ResRef, cBlueprint.ResourceType) : cInstance.Template.ResRef;
            cBlueprint.Resource = cRepository.CreateResource(cResRef, cBlueprint.ResourceType);
            GFFFile cFile         = new GFFFile();
            // The file type comes from the blueprint's resource type, and the struct is saved with
            // bIsBlueprint set to true.
            cFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(cBlueprint.ResourceType);
            cBlueprint.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);

            using (Stream cStream = cBlueprint.Resource.GetStream(true))
            {
                cFile.Save(cStream);
                // Release is called after the file is written but before the stream is disposed at
                // the end of the using block.
                cBlueprint.Resource.Release();
            }
        }

        return cBlueprint;
    }
}

}
