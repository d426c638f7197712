/*
 * Represents a store placed in a game area. It layers per-instance data (template reference,
 * comment, area, object id) and placement data (position, orientation, lock flags) over the store
 * template's fields, and keeps five item collections for the stock. The setters for position,
 * orientation and lock flags write into the placement data, then call the per-instance delegate
 * and after that the static event, so editors can react to each change. Saving writes the template
 * fields, then the instance data, then the placement data, then a StoreList of the five item lists
 * and the template ResRef, and loading reads them back in the same order. Blueprints convert to
 * instances and back through the static factory methods.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Numerics;
using IxvaBex.NWN2.Data.Templates;
using OEILocalization;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.TORMERENMath;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Instances;

/// <summary>
/// Marked serializable, but the handler, event and group fields are NonSerialized, so after
/// deserialization they are null until someone assigns them again.
/// </summary>
[Serializable]
public class NWN2StoreInstance : NWN2StoreTemplate, INWN2Instance, INWN2Template, INWN2SituatedInstance, INWN2Exportable
{
    /// <summary>
    /// Backing delegate for InstancePositionChanged; listeners are per object and are not carried
    /// through serialization.
    /// </summary>
    [NonSerialized]
    private PositionChangedHandler m_cPositionChanged;

    [NonSerialized]
    private OrientationChangedHandler m_cOrientationChanged;

    [NonSerialized]
    private LockPropertiesChangedHandler m_cLockPropertiesChanged;

    /// <summary>
    /// Group membership is runtime-only: it is neither serialized nor shown in the property grid.
    /// </summary>
    [NonSerialized]
    [Browsable(false)]
    private IxvaBex.NWN2.Groups.NWN2Group m_cGroup;

    /// <summary>
    /// The UTM resource this instance came from. Save writes its ResRef as the "ResRef" field, and
    /// Load resolves that field back into an entry.
    /// </summary>
    [ResourceEntry("UTM")]
    public IResourceEntry Template
    {
        get => m_cInstanceData.Template;
        set => m_cInstanceData.Template = value;
    }

    public string Comment
    {
        get => m_cInstanceData.Comment;
        set => m_cInstanceData.Comment = value;
    }

    [Browsable(false)]
    public GFFStruct DebugStruct
    {
        get => m_cInstanceData.DebugStruct;
        set => m_cInstanceData.DebugStruct = value;
    }

    [Browsable(false)]
    public NWN2GameArea Area
    {
        get => m_cInstanceData.Area;
        set => m_cInstanceData.Area = value;
    }

    [Browsable(false)]
    public Guid ObjectID
    {
        get => m_cInstanceData.ObjectID;
        set => m_cInstanceData.ObjectID = value;
    }

    /// <summary>
    /// After storing the flag, both the instance delegate and the static event receive all three
    /// current lock flags, not just the changed one, so a listener always gets a full snapshot.
    /// They fire even when the value did not change.
    /// </summary>
    public bool HeightLock
    {
        get => m_cSituatedData.HeightLock;
        set
        {
            m_cSituatedData.HeightLock = value;
            if (InstanceLockPropertiesChanged != null)
                InstanceLockPropertiesChanged(
                    this,
                    m_cSituatedData.HeightLock,
                    m_cSituatedData.PositionLock,
                    m_cSituatedData.Stackable);
            if (StaticLockPropertiesChanged != null)
                StaticLockPropertiesChanged(
                    this,
                    m_cSituatedData.HeightLock,
                    m_cSituatedData.PositionLock,
                    m_cSituatedData.Stackable);
        }
    }

    /// <summary>
    /// While this is true, the Position and PositionNoSnap setters return without storing anything
    /// and without raising events; SyncPosition is the only write that still gets through.
    /// </summary>
    public bool PositionLock
    {
        get => m_cSituatedData.PositionLock;
        set
        {
            m_cSituatedData.PositionLock = value;
            if (InstanceLockPropertiesChanged != null)
                InstanceLockPropertiesChanged(
                    this,
                    m_cSituatedData.HeightLock,
                    m_cSituatedData.PositionLock,
                    m_cSituatedData.Stackable);
            if (StaticLockPropertiesChanged != null)
                StaticLockPropertiesChanged(
                    this,
                    m_cSituatedData.HeightLock,
                    m_cSituatedData.PositionLock,
                    m_cSituatedData.Stackable);
        }
    }

    /// <summary>
    /// Follows the same notify pattern as HeightLock: store, then send the full flag triple to the
    /// instance delegate and the static event.
    /// </summary>
    [Browsable(false)]
    public bool Stackable
    {
        get => m_cSituatedData.Stackable;
        set
        {
            m_cSituatedData.Stackable = value;
            if (InstanceLockPropertiesChanged != null)
                InstanceLockPropertiesChanged(
                    this,
                    m_cSituatedData.HeightLock,
                    m_cSituatedData.PositionLock,
                    m_cSituatedData.Stackable);
            if (StaticLockPropertiesChanged != null)
                StaticLockPropertiesChanged(
                    this,
                    m_cSituatedData.HeightLock,
                    m_cSituatedData.PositionLock,
                    m_cSituatedData.Stackable);
        }
    }

    [Browsable(false)]
    [TypeConverter(typeof(Vector3TypeConverter))]
    public Vector3Ser Position
    {
        get => m_cSituatedData.Position;
        set
        {
            // A locked position silently drops the assignment; callers get no error and listeners
            // get no event.
            if (PositionLock)
                return;
            // Vector3 is a value type, so this keeps the old position even after the next line
            // replaces the stored one; it becomes the "old" value in the event args.
            var vector3Ser = (Vector3)m_cSituatedData.Position;
            m_cSituatedData.Position = value;
            // Height lock keeps only the old Z. Example: old (1,2,5), assigned (3,4,0) gives a
            // stored position of (3,4,5), and the event reports (1,2,5) to (3,4,5).
            if (HeightLock)
                m_cSituatedData.Position.Z = vector3Ser.Z;
            // The third argument is !HeightLock here, while PositionNoSnap always passes false;
            // that flag is the only difference between the two setters.
            if (InstancePositionChanged != null)
                InstancePositionChanged(this,
                    new PositionChangedEventArgs(vector3Ser, (Vector3)m_cSituatedData.Position,
                        !HeightLock));
            // The static event fires after the instance delegate and is shared by every store
            // instance; with no subscribers the setter just returns.
            if (StaticPositionChanged == null)
                return;
            StaticPositionChanged(this,
                new PositionChangedEventArgs(vector3Ser, (Vector3)m_cSituatedData.Position, !HeightLock));
        }
    }

    /// <summary>
    /// Same lock and height rules as Position, but the event flag is always false. Unlike Position,
    /// it has no Browsable(false), so it is the one the property grid shows.
    /// </summary>
    [TypeConverter(typeof(Vector3TypeConverter))]
    public Vector3Ser PositionNoSnap
    {
        get => m_cSituatedData.Position;
        set
        {
            if (PositionLock)
                return;
            var vector3Ser = (Vector3)m_cSituatedData.Position;
            m_cSituatedData.Position = value;
            if (HeightLock)
                m_cSituatedData.Position.Z = vector3Ser.Z;
            if (InstancePositionChanged != null)
                InstancePositionChanged(this,
                    new PositionChangedEventArgs(vector3Ser, (Vector3)m_cSituatedData.Position, false));
            if (StaticPositionChanged == null)
                return;
            StaticPositionChanged(this,
                new PositionChangedEventArgs(vector3Ser, (Vector3)m_cSituatedData.Position, false));
        }
    }

    /// <summary>
    /// ReadOnly only affects the property grid; code can still assign. No lock flag guards
    /// orientation. The old value is captured first so the event can report both.
    /// </summary>
    [ReadOnly(true)]
    public RHQuaternion Orientation
    {
        get => m_cSituatedData.Orientation;
        set
        {
            var orientation = m_cSituatedData.Orientation;
            m_cSituatedData.Orientation = value;
            if (InstanceOrientationChanged != null)
                InstanceOrientationChanged(this,
                    new OrientationChangedEventArgs(orientation, m_cSituatedData.Orientation));
            if (StaticOrientationChanged == null)
                return;
            StaticOrientationChanged(this,
                new OrientationChangedEventArgs(orientation, m_cSituatedData.Orientation));
        }
    }

    [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Heading"
    )]
    public float Heading
    {
        // Converts the quaternion to axis and angle, then negates the angle when the axis points
        // down, so a turn about -Z reads as negative. It then converts radians to degrees.
        // Example: π/2 about (0,0,-1) returns -90.
        get
        {
            var zero = Vector3.Zero;
            float radians = 0.0f;
            RHQuaternion.ToAxisAngle(m_cSituatedData.Orientation, ref zero, ref radians);
            if ((double)zero.Z < 0.0)
                radians = -radians;
            return radians * 57.29578f;
        }
        // Builds a rotation purely about +Z from degrees, so any tilt in the previous orientation
        // is lost. Example: 90 gives π/2 about (0,0,1). It goes through Orientation, so both
        // orientation listeners fire.
        set => Orientation =
            RHQuaternion.RotationAxis(new Vector3(0.0f, 0.0f, 1f), value * ((float)Math.PI / 180f));
    }

    /// <summary>
    /// Assigning replaces the whole delegate instead of adding to it, so setting this drops any
    /// listener attached earlier.
    /// </summary>
    [Browsable(false)]
    public PositionChangedHandler InstancePositionChanged
    {
        get => m_cPositionChanged;
        set => m_cPositionChanged = value;
    }

    [Browsable(false)]
    public OrientationChangedHandler InstanceOrientationChanged
    {
        get => m_cOrientationChanged;
        set => m_cOrientationChanged = value;
    }

    [Browsable(false)]
    public LockPropertiesChangedHandler InstanceLockPropertiesChanged
    {
        get => m_cLockPropertiesChanged;
        set => m_cLockPropertiesChanged = value;
    }

    /// <summary>
    /// Gives instance-level access to a static event. Assigning replaces the invocation list seen
    /// by every store instance, not just this one.
    /// </summary>
    [Browsable(false)]
    public PositionChangedHandler StaticPositionChangedHandler
    {
        get => StaticPositionChanged;
        set => StaticPositionChanged = value;
    }

    [Browsable(false)]
    public OrientationChangedHandler StaticOrientationChangedHandler
    {
        get => StaticOrientationChanged;
        set => StaticOrientationChanged = value;
    }

    [Browsable(false)]
    public LockPropertiesChangedHandler StaticLockPropertiesChangedHandler
    {
        get => StaticLockPropertiesChanged;
        set => StaticLockPropertiesChanged = value;
    }

    [Browsable(false)]
    public IxvaBex.NWN2.Groups.NWN2Group Group
    {
        get => m_cGroup;
        set => m_cGroup = value;
    }

    /// <summary>
    /// Uses the template's Name as the version-control name, so two stores with the same name share
    /// it.
    /// </summary>
    [Browsable(false)]
    public string VersionControlName => Name;

    /// <summary>
    /// Returns the backing array itself: replacing an element through it changes this instance's
    /// slots.
    /// </summary>
    [Browsable(false)]
    public NWN2InstanceStoreItemCollection[] Items => m_cItems;

    /// <summary>
    /// Slot 0 of m_cItems. The named properties map to slots as Armor 0, Miscellaneous 1, Potion 2,
    /// Ring 3, Weapon 4. Setters replace the whole collection in the slot.
    /// </summary>
    [Browsable(false)]
    [OEICategory(typeof(IxvaBexResourceDummy), "Items")]
    public NWN2InstanceStoreItemCollection ArmorItems
    {
        get => m_cItems[0];
        set => m_cItems[0] = value;
    }

    [Browsable(false)]
    [OEICategory(typeof(IxvaBexResourceDummy), "Items")]
    public NWN2InstanceStoreItemCollection MiscellaneousItems
    {
        get => m_cItems[1];
        set => m_cItems[1] = value;
    }

    [Browsable(false)]
    [OEICategory(typeof(IxvaBexResourceDummy), "Items")]
    public NWN2InstanceStoreItemCollection PotionItems
    {
        get => m_cItems[2];
        set => m_cItems[2] = value;
    }

    [Browsable(false)]
    [OEICategory(typeof(IxvaBexResourceDummy), "Items")]
    public NWN2InstanceStoreItemCollection RingItems
    {
        get => m_cItems[3];
        set => m_cItems[3] = value;
    }

    [Browsable(false)]
    [OEICategory(typeof(IxvaBexResourceDummy), "Items")]
    public NWN2InstanceStoreItemCollection WeaponItems
    {
        get => m_cItems[4];
        set => m_cItems[4] = value;
    }

    /// <summary>
    /// Static, so a subscriber hears position changes from every NWN2StoreInstance, with the sender
    /// as the first argument.
    /// </summary>
    public static event PositionChangedHandler StaticPositionChanged;

    public static event OrientationChangedHandler StaticOrientationChanged;

    public static event LockPropertiesChangedHandler StaticLockPropertiesChanged;

    /// <summary>
    /// Five slots, in the order used by the named item properties and by
    /// CreateInventoryFromBlueprint. The constructor fills each slot.
    /// </summary>
    private NWN2InstanceStoreItemCollection[] m_cItems = new NWN2InstanceStoreItemCollection[5];

    private NWN2InstanceData m_cInstanceData = new NWN2InstanceData();

    private NWN2SituatedInstanceData m_cSituatedData = new NWN2SituatedInstanceData();

    /// <summary>
    /// Fills every slot with an empty collection, so no slot is null before Load or
    /// CreateInventoryFromBlueprint.
    /// </summary>
    public NWN2StoreInstance()
    {
        for (var index = 0; index < 5; ++index)
            m_cItems[index] = new NWN2InstanceStoreItemCollection();
    }

    public void InitCtorData()
    {
    }

    /// <summary>
    /// A blueprint that is not a store blueprint, or a null one, yields an empty list. Otherwise
    /// differences in store data and object data are appended by reflection. Instance data,
    /// placement and the item lists are not part of the result.
    /// </summary>
    public ArrayList GetDifferencesFromBlueprint(
        IxvaBex.NWN2.Data.Blueprints.INWN2Blueprint cBlueprint)
    {
        var arrayList = new ArrayList();
        if (!(cBlueprint is IxvaBex.NWN2.Data.Blueprints.NWN2StoreBlueprint store))
            return arrayList;
        CommonUtils.ReflectionPropertyEquals((object)m_cStoreData, store.m_cStoreData, ref arrayList);
        CommonUtils.ReflectionPropertyEquals((object)m_cObjectData, store.m_cObjectData, ref arrayList);
        return arrayList;
    }

    /// <summary>
    /// Writes the position directly: no lock check, no height preservation and no events.
    /// </summary>
    public void SyncPosition(Vector3 cPosition) => m_cSituatedData.Position = (Vector3Ser)cPosition;

    /// <summary>
    /// Collects the template's export resources into a fresh collection.
    /// GetResourcesToVersionControl returns the same set.
    /// </summary>
    public ResourceEntryCollection GetResourcesToExport()
    {
        var resourceEntryCollection = new ResourceEntryCollection();
        resourceEntryCollection.Merge(base.GetResourcesToExport());
        return resourceEntryCollection;
    }

    public ResourceEntryCollection GetResourcesToVersionControl() => GetResourcesToExport();

    /// <summary>
    /// Wraps the template's dependencies in a new collection, so callers can change the result
    /// without touching the base.
    /// </summary>
    public ResourceEntryCollection GetResourceDependencies()
    {
        var resourceEntryCollection = new ResourceEntryCollection();
        resourceEntryCollection.Merge(base.GetResourceDependencies());
        return resourceEntryCollection;
    }

    public override void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
    {
        // Template fields are written first, then the instance fields, then the placement with the
        // X/Y/ZPosition field names, all into the same struct.
        base.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);
        m_cInstanceData.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);
        m_cSituatedData.SaveIntoGFFStruct(cStruct, bIsBlueprint, "XPosition", "YPosition", "ZPosition", false);
        var gffList1 = new GFFList();
        for (var index1 = 0; index1 < m_cItems.Length; ++index1)
        {
            var index2 = index1;
            // Slots 1 and 4 swap places in the list order. Loop indices 0 to 4 write slots
            // 0,4,2,3,1. Because each struct's StructType is set to its real slot, Load places it
            // by type and the swap round-trips. Example: the second StoreList entry has StructType
            // 4 and holds the weapon items.
            switch (index1)
            {
                case 1:
                    index2 = 4;
                    break;
                case 4:
                    index2 = 1;
                    break;
            }

            var cItem = m_cItems[index2];
            var gffStruct = new GFFStruct();
            var gffList2 = new GFFList();
            for (var index3 = 0; index3 < cItem.Count; ++index3)
            {
                var gffStruct1 = cItem[index3].SaveToStruct();
                // Each item's StructType is its position within its own list, starting at 0.
                gffStruct1.StructType = (uint)index3;
                gffList2.StructList.Add(gffStruct1);
            }

            gffStruct.Fields.Add(GFFField.CreateGFFField("ItemList", gffList2));
            gffStruct.StructType = (uint)index2;
            gffList1.StructList.Add(gffStruct);
        }

        // The template reference is saved by ResRef only, through SafeResRef, after the store
        // lists.
        cStruct.Fields.Add(GFFField.CreateGFFField("StoreList", gffList1));
        cStruct.Fields.Add(GFFField.CreateGFFField("ResRef",
            ResourceEntry.SafeResRef(m_cInstanceData.Template)));
    }

    public override void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
    {
        // Reads the same pieces Save wrote, in the same order: template fields, instance data,
        // then placement.
        base.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint);
        m_cInstanceData.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint, ResourceType);
        m_cSituatedData.LoadFromGFFStruct(cStruct, bIsBlueprint, "XPosition", "YPosition", "ZPosition", false);
        var listSafe = cStruct.GetListSafe("StoreList");
        for (var index = 0; index < listSafe.StructList.Count; ++index)
        {
            var gffStruct1 = listSafe.StructList[index];
            // Entries are routed by StructType, not by list position; this is what undoes Save's
            // 1/4 swap. A StructType of 5 or more indexes past the five-slot array and throws.
            var cItem = m_cItems[(int)gffStruct1.StructType];
            // Clearing makes loaded items replace the slot's contents. Slots that have no entry in
            // StoreList keep whatever they held before.
            cItem.Clear();
            foreach (GFFStruct structList in gffStruct1.GetListSafe("ItemList").StructList)
                cItem.Add(NWN2InstanceStoreItemInfo.CreateFromStruct(structList));
        }

        // The template is resolved from the saved ResRef as a UTM entry through the resource
        // manager, after the instance data has been loaded.
        m_cInstanceData.Template =
            ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("ResRef"),
                ObleLorTypes.GetResourceType("UTM"));
        // Only when the static debug switch is on does the instance keep a reference to the whole
        // loaded struct.
        if (!NWN2InstanceData.UseDebugStruct)
            return;
        m_cInstanceData.DebugStruct = cStruct;
    }

    public static NWN2StoreInstance CreateFromBlueprint(
        IxvaBex.NWN2.Data.Blueprints.NWN2StoreBlueprint cBlueprint)
    {
        // Starts from the constructor's five empty slots, so the inventory copy below fills fresh
        // collections.
        var cInstance = new NWN2StoreInstance();
        cInstance.CopyFromTemplate(cBlueprint);
        // The blueprint's own resource becomes the instance's template, so a later save writes the
        // blueprint's ResRef.
        cInstance.m_cInstanceData.Template = cBlueprint.Resource;
        cInstance.m_cInstanceData.Comment = cBlueprint.Comment;
        cInstance.CreateInventoryFromBlueprint(cBlueprint);
        return cInstance;
    }

    /// <summary>
    /// Pairs each blueprint collection with this instance's collection in the same slot order.
    /// Items are appended, not replaced. Entries whose item is null or a MissingResourceEntry are
    /// skipped.
    /// </summary>
    public void CreateInventoryFromBlueprint(
        IxvaBex.NWN2.Data.Blueprints.NWN2StoreBlueprint cBlueprint)
    {
        IxvaBex.NWN2.Data.Templates.NWN2BlueprintStoreItemCollection[] storeItemCollectionArray = new IxvaBex.NWN2.Data.Templates.NWN2BlueprintStoreItemCollection[5]
        {
            cBlueprint.ArmorItems,
            cBlueprint.MiscellaneousItems,
            cBlueprint.PotionItems,
            cBlueprint.RingItems,
            cBlueprint.WeaponItems
        };
        NWN2InstanceStoreItemCollection[] storeItemCollectionArray1 = new NWN2InstanceStoreItemCollection[5]
        {
            ArmorItems,
            MiscellaneousItems,
            PotionItems,
            RingItems,
            WeaponItems
        };
        for (var index1 = 0; index1 < storeItemCollectionArray.Length; ++index1)
        {
            var storeItemCollection1 = storeItemCollectionArray[index1];
            var storeItemCollection2 = storeItemCollectionArray1[index1];
            for (var index2 = 0; index2 < storeItemCollection1.Count; ++index2)
            {
                var storeItemInfo = storeItemCollection1[index2];
                if (storeItemInfo.Item != null && !(storeItemInfo.Item is MissingResourceEntry))
                {
                    var itemStoreItemInfo = new IxvaBex.NWN2.Data.Templates.NWN2InstanceStoreItemInfo();
                    // Each stock entry gets a new item instance built from the blueprint item's
                    // ResRef, not a shared object.
                    itemStoreItemInfo.Item = new NWN2ItemInstance(storeItemInfo.Item.ResRef);
                    itemStoreItemInfo.Droppable = storeItemInfo.Droppable;
                    itemStoreItemInfo.Pickpocketable = storeItemInfo.Pickpocketable;
                    storeItemCollection2.Add(itemStoreItemInfo);
                    itemStoreItemInfo.Infinite = storeItemInfo.Infinite;
                }
            }
        }
    }

    /// <summary>
    /// Builds a store blueprint from a placed store. It copies the template fields, the template
    /// ResRef and the comment, then rebuilds all five collections, turning each item instance back
    /// into its template reference.
    /// </summary>
    public static IxvaBex.NWN2.Data.Blueprints.NWN2StoreBlueprint CreateBlueprintFromInstance(
        NWN2StoreInstance cInstance,
        IResourceRepository cRepository,
        bool bNewName)
    {
        var blueprintFromInstance = new IxvaBex.NWN2.Data.Blueprints.NWN2StoreBlueprint();
        blueprintFromInstance.CopyFromTemplate(cInstance);
        blueprintFromInstance.TemplateResRef = cInstance.Template.ResRef;
        blueprintFromInstance.Comment = cInstance.Comment;
        blueprintFromInstance.ArmorItems = new IxvaBex.NWN2.Data.Templates.NWN2BlueprintStoreItemCollection();
        foreach (IxvaBex.NWN2.Data.Templates.NWN2InstanceStoreItemInfo armorItem in cInstance.ArmorItems)
        {
            var templateStoreItemInfo = new IxvaBex.NWN2.Data.Templates.NWN2BlueprintStoreItemInfo();
            // Each entry keeps its flags and inventory placement, but the item is reduced to its
            // template reference, so any per-instance item changes are not carried over.
            templateStoreItemInfo.Item = armorItem.Item.Template;
            templateStoreItemInfo.Droppable = armorItem.Droppable;
            templateStoreItemInfo.Pickpocketable = armorItem.Pickpocketable;
            templateStoreItemInfo.InventoryPosition = armorItem.InventoryPosition;
            templateStoreItemInfo.InInventory = armorItem.InInventory;
            templateStoreItemInfo.Infinite = armorItem.Infinite;
            blueprintFromInstance.ArmorItems.Add(templateStoreItemInfo);
        }

        blueprintFromInstance.MiscellaneousItems =
            new IxvaBex.NWN2.Data.Templates.NWN2BlueprintStoreItemCollection();
        foreach (IxvaBex.NWN2.Data.Templates.NWN2InstanceStoreItemInfo miscellaneousItem in cInstance
                     .MiscellaneousItems)
        {
            var templateStoreItemInfo = new IxvaBex.NWN2.Data.Templates.NWN2BlueprintStoreItemInfo();
            templateStoreItemInfo.Item = miscellaneousItem.Item.Template;
            templateStoreItemInfo.Droppable = miscellaneousItem.Droppable;
            templateStoreItemInfo.Pickpocketable = miscellaneousItem.Pickpocketable;
            templateStoreItemInfo.InventoryPosition = miscellaneousItem.InventoryPosition;
            templateStoreItemInfo.InInventory = miscellaneousItem.InInventory;
            templateStoreItemInfo.Infinite = miscellaneousItem.Infinite;
            blueprintFromInstance.MiscellaneousItems.Add(templateStoreItemInfo);
        }

        blueprintFromInstance.PotionItems = new IxvaBex.NWN2.Data.Templates.NWN2BlueprintStoreItemCollection();
        foreach (IxvaBex.NWN2.Data.Templates.NWN2InstanceStoreItemInfo potionItem in cInstance.PotionItems)
        {
            var templateStoreItemInfo = new IxvaBex.NWN2.Data.Templates.NWN2BlueprintStoreItemInfo();
            templateStoreItemInfo.Item = potionItem.Item.Template;
            templateStoreItemInfo.Droppable = potionItem.Droppable;
            templateStoreItemInfo.Pickpocketable = potionItem.Pickpocketable;
            templateStoreItemInfo.InventoryPosition = potionItem.InventoryPosition;
            templateStoreItemInfo.InInventory = potionItem.InInventory;
            templateStoreItemInfo.Infinite = potionItem.Infinite;
            blueprintFromInstance.PotionItems.Add(templateStoreItemInfo);
        }

        blueprintFromInstance.RingItems = new IxvaBex.NWN2.Data.Templates.NWN2BlueprintStoreItemCollection();
        foreach (IxvaBex.NWN2.Data.Templates.NWN2InstanceStoreItemInfo ringItem in cInstance.RingItems)
        {
            var templateStoreItemInfo = new IxvaBex.NWN2.Data.Templates.NWN2BlueprintStoreItemInfo();
            templateStoreItemInfo.Item = ringItem.Item.Template;
            templateStoreItemInfo.Droppable = ringItem.Droppable;
            templateStoreItemInfo.Pickpocketable = ringItem.Pickpocketable;
            templateStoreItemInfo.InventoryPosition = ringItem.InventoryPosition;
            templateStoreItemInfo.InInventory = ringItem.InInventory;
            templateStoreItemInfo.Infinite = ringItem.Infinite;
            blueprintFromInstance.RingItems.Add(templateStoreItemInfo);
        }

        blueprintFromInstance.WeaponItems = new IxvaBex.NWN2.Data.Templates.NWN2BlueprintStoreItemCollection();
        foreach (IxvaBex.NWN2.Data.Templates.NWN2InstanceStoreItemInfo weaponItem in cInstance.WeaponItems)
        {
            var templateStoreItemInfo = new IxvaBex.NWN2.Data.Templates.NWN2BlueprintStoreItemInfo();
            templateStoreItemInfo.Item = weaponItem.Item.Template;
            templateStoreItemInfo.Droppable = weaponItem.Droppable;
            templateStoreItemInfo.Pickpocketable = weaponItem.Pickpocketable;
            templateStoreItemInfo.InventoryPosition = weaponItem.InventoryPosition;
            templateStoreItemInfo.InInventory = weaponItem.InInventory;
            templateStoreItemInfo.Infinite = weaponItem.Infinite;
            blueprintFromInstance.WeaponItems.Add(templateStoreItemInfo);
        }

        // With bNewName the repository supplies a temporary ResRef derived from the template's
        // name; otherwise the blueprint reuses the template's ResRef.
        var cRes = bNewName
            ? cRepository.GetTempResRef(cInstance.Template.ResRef, blueprintFromInstance.ResourceType)
            : cInstance.Template.ResRef;
        blueprintFromInstance.Resource = cRepository.CreateResource(cRes, blueprintFromInstance.ResourceType);
        var cFile = new GFFFile();
        // The GFF header type is the file extension of the blueprint's resource type, and the save
        // runs with bIsBlueprint true.
        cFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(blueprintFromInstance.ResourceType);
        blueprintFromInstance.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);
        // The using declaration disposes the stream when the method's scope ends, which is after
        // Release and the return value are evaluated.
        using var stream = blueprintFromInstance.Resource.GetStream(true);
        cFile.Save(stream);
        blueprintFromInstance.Resource.Release();
        return blueprintFromInstance;
    }
}
