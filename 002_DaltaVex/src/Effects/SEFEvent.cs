/*
 * Base for one timed event inside a special effect. It holds the settings every event type shares:
 * name, definition resource, delay, maximum duration, position and two attachment choices.
 * Activate and Deactivate are left to each derived effect. Timing is decided by
 * ShouldBeActiveAtTime, and the Active setter raises Triggered or Ended when the state flips. The
 * settings are stored two ways: as XML child values through XmlSerialize and XmlUnserialize, which
 * derived classes extend by calling the base first, and through ISerializable, where GetObjectData
 * pairs with the serialization constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Numerics;
using System.Runtime.Serialization;
using System.Xml;
using ManagedElectron;
using DaltaVex.IO;
using DaltaVex.NetDisplay;
using DaltaVex.TORMERENMath;
using DaltaVex.UI;
using DaltaVex.Utils;
using OEILocalization;

namespace DaltaVex.Effects
{
  [Serializable]
  public abstract class SEFEvent : ISEFEvent, ISerializable
  {
    private string m_sName = string.Empty;
    private Vector3Ser m_cPosition = Vector3.Zero;
    /// <summary>
    /// The second attachment object starts at STT_TARGET, while the first starts at its enum's
    /// default value.
    /// </summary>
    private SEFTargetType m_eSecondAttachmentObject = SEFTargetType.STT_TARGET;
    /// <summary>
    /// Display objects created by the current activation; it is not serialized, so saved data never
    /// holds them.
    /// </summary>
    [NonSerialized]
    private NetDisplayObjectCollection m_cNDOs = new NetDisplayObjectCollection();
    /// <summary>
    /// Protected so that each derived class's DefinitionFile property can read and write it
    /// directly.
    /// </summary>
    protected IResourceEntry m_cDefinitionFile;
    private float m_fDelay;
    /// <summary>
    /// Zero or a negative value means no time limit; see HasMaximumDuration.
    /// </summary>
    private float m_fMaxDuration;
    private bool m_bUseOrientedPosition;
    private NWN2_Attach m_eFirstAttachment;
    private NWN2_Attach m_eSecondAttachment;
    private SEFTargetType m_eFirstAttachmentObject;
    /// <summary>
    /// Assigned only in the Active setter, which keeps the Triggered and Ended events in step with
    /// it.
    /// </summary>
    private bool m_bActive;
    /// <summary>
    /// The owning group; it is not serialized, so it has to be set again after loading.
    /// </summary>
    [NonSerialized]
    private SEFGroup m_cParent;

    [OEIDescription(typeof (DaltaVexResourceDummy), "DefinitionFile")]
    [OEICategory(typeof (DaltaVexResourceDummy), "Behavior")]
    public abstract IResourceEntry DefinitionFile { get; set; }

    [Browsable(false)]
    public abstract ushort ResourceType { get; }

    [OEIDescription(typeof (DaltaVexResourceDummy), "EffectType")]
    [OEICategory(typeof (DaltaVexResourceDummy), "Event")]
    [ReadOnly(true)]
    public abstract NWN2_GameModelEnums.NWN2_SpecialEffectType EffectType { get; }

    [OEIDescription(typeof (DaltaVexResourceDummy), "Name")]
    [OEICategory(typeof (DaltaVexResourceDummy), "Event")]
    public string Name
    {
      get
      {
        return this.m_sName;
      }
      set
      {
        this.m_sName = value;
      }
    }

    [OEIDescription(typeof (DaltaVexResourceDummy), "Delay")]
    [OEICategory(typeof (DaltaVexResourceDummy), "Behavior")]
    public float Delay
    {
      get
      {
        return this.m_fDelay;
      }
      set
      {
        this.m_fDelay = value;
      }
    }

    [OEICategory(typeof (DaltaVexResourceDummy), "Behavior")]
    [OEIDescription(typeof (DaltaVexResourceDummy), "MaximumDuration")]
    public float MaximumDuration
    {
      get
      {
        return this.m_fMaxDuration;
      }
      set
      {
        this.m_fMaxDuration = value;
      }
    }

    /// <summary>
    /// True only for a strictly positive maximum; 0 means the event runs with no end.
    /// </summary>
    [Browsable(false)]
    public bool HasMaximumDuration
    {
      get
      {
        return (double) this.m_fMaxDuration > 0.0;
      }
    }

    [Browsable(false)]
    public bool Active
    {
      get
      {
        return this.m_bActive;
      }
      set
      {
        // Setting the current value again raises nothing. A change to true raises Triggered and a
        // change to false raises Ended, each only when a handler is attached.
        if (this.m_bActive == value)
          return;
        this.m_bActive = value;
        if (this.m_bActive && this.Triggered != null)
          this.Triggered((object) this, EventArgs.Empty);
        else if (!this.m_bActive && this.Ended != null)
          this.Ended((object) this, EventArgs.Empty);
      }
    }

    [TypeConverter(typeof (Vector3TypeConverter))]
    [OEIDescription(typeof (DaltaVexResourceDummy), "Position")]
    [OEICategory(typeof (DaltaVexResourceDummy), "Location")]
    public Vector3 Position
    {
      get
      {
        return this.m_cPosition;
      }
      // Every assignment raises PositionChanged with the old and new values, even when they are
      // equal.
      set
      {
        Vector3 oldPosition = this.m_cPosition;
        this.m_cPosition = value;
        if (this.PositionChanged == null)
          return;
        this.PositionChanged((object) this, new PositionChangedEventArgs(oldPosition, value, false));
      }
    }

    [OEIDescription(typeof (DaltaVexResourceDummy), "UseOrientedPosition")]
    [OEICategory(typeof (DaltaVexResourceDummy), "Location")]
    public bool UseOrientedPosition
    {
      get
      {
        return this.m_bUseOrientedPosition;
      }
      set
      {
        this.m_bUseOrientedPosition = value;
      }
    }

    [OEIDescription(typeof (DaltaVexResourceDummy), "FirstAttachment")]
    [OEICategory(typeof (DaltaVexResourceDummy), "Location")]
    public NWN2_Attach FirstAttachment
    {
      get
      {
        return this.m_eFirstAttachment;
      }
      set
      {
        this.m_eFirstAttachment = value;
      }
    }

    [OEICategory(typeof (DaltaVexResourceDummy), "Location")]
    [OEIDescription(typeof (DaltaVexResourceDummy), "SecondAttachment")]
    public NWN2_Attach SecondAttachment
    {
      get
      {
        return this.m_eSecondAttachment;
      }
      set
      {
        this.m_eSecondAttachment = value;
      }
    }

    [OEICategory(typeof (DaltaVexResourceDummy), "Location")]
    [OEIDescription(typeof (DaltaVexResourceDummy), "FirstAttachmentObject")]
    public SEFTargetType FirstAttachmentObject
    {
      get
      {
        return this.m_eFirstAttachmentObject;
      }
      set
      {
        this.m_eFirstAttachmentObject = value;
      }
    }

    [OEIDescription(typeof (DaltaVexResourceDummy), "SecondAttachmentObject")]
    [OEICategory(typeof (DaltaVexResourceDummy), "Location")]
    public SEFTargetType SecondAttachmentObject
    {
      get
      {
        return this.m_eSecondAttachmentObject;
      }
      set
      {
        this.m_eSecondAttachmentObject = value;
      }
    }

    [Browsable(false)]
    public NetDisplayObjectCollection NetDisplayObjects
    {
      get
      {
        return this.m_cNDOs;
      }
    }

    [Browsable(false)]
    public SEFGroup Parent
    {
      get
      {
        return this.m_cParent;
      }
      set
      {
        this.m_cParent = value;
      }
    }

    /// <summary>
    /// Offset from the owning group, or zero when the event has no group.
    /// </summary>
    public Vector3 ParentPosition
    {
      get
      {
        if (this.m_cParent != null)
          return this.m_cParent.Position;
        return Vector3.Zero;
      }
    }

    [Browsable(false)]
    public event EventHandler Triggered;

    [Browsable(false)]
    public event EventHandler Ended;

    public event PositionChangedHandler PositionChanged;

    public override string ToString()
    {
      return this.Name;
    }

    /// <summary>
    /// The start bound is inclusive and the end bound exclusive. For example, Delay 2 with
    /// MaximumDuration 3 gives true for 2 &lt;= t &lt; 5 and false at 5. With MaximumDuration 0 it
    /// stays true for every t from 2 on.
    /// </summary>
    public bool ShouldBeActiveAtTime(float fTime)
    {
      if ((double) fTime < (double) this.Delay || this.HasMaximumDuration && (double) fTime >= (double) this.Delay + (double) this.MaximumDuration)
        return false;
      return true;
    }

    /// <summary>
    /// Derived events create their display output here from the scene, the two target objects and
    /// the attachment points; Deactivate removes what Activate made.
    /// </summary>
    public abstract void Activate(NetDisplayScene cScene, NetDisplayObject cSourceObject, NetDisplayObject cDestObject, NWN2_Attach cSourceAttach, NWN2_Attach cDestAttach);

    public abstract void Deactivate();

    /// <summary>
    /// Writes each setting as a named child of cParent. Enums and the flag are stored as integers.
    /// The definition file is stored as its resource name plus the lowercase extension for
    /// ResourceType, which XmlUnserialize strips again. The First and Second properties are written
    /// under the Source and Target element names.
    /// </summary>
    public virtual void XmlSerialize(XmlDocument cDocument, XmlNode cParent)
    {
      new TORMERENXmlWriter(cDocument).CurrentNode = cParent;
      XmlUtils.WriteValue(cDocument, cParent, "Type", (object) (int) this.EffectType);
      XmlUtils.WriteValue(cDocument, cParent, "Name", this.Name);
      XmlUtils.WriteValue(cDocument, cParent, "DefinitionFile", ResourceEntry.SafeResRef(this.DefinitionFile).Value + "." + ObleLorTypes.GetFileExtension(this.ResourceType).ToLower());
      XmlUtils.WriteValue(cDocument, cParent, "DelayTime", (object) this.Delay);
      XmlUtils.WriteValue(cDocument, cParent, "MaxDuration", (object) this.MaximumDuration);
      XmlUtils.WriteVector(cDocument, cParent, "Position", this.Position);
      XmlUtils.WriteValue(cDocument, cParent, "UseOrientedPosition", (object) (this.UseOrientedPosition ? 1 : 0));
      XmlUtils.WriteValue(cDocument, cParent, "SourceAttachment", (object) (int) this.FirstAttachment);
      XmlUtils.WriteValue(cDocument, cParent, "TargetAttachment", (object) (int) this.SecondAttachment);
      XmlUtils.WriteValue(cDocument, cParent, "SourceAttachmentObject", (object) (int) this.FirstAttachmentObject);
      XmlUtils.WriteValue(cDocument, cParent, "TargetAttachmentObject", (object) (int) this.SecondAttachmentObject);
    }

    /// <summary>
    /// Reads the elements that XmlSerialize writes, in a different order. The definition file is
    /// looked up by name alone: the extension is dropped and ResourceType supplies the type. The
    /// two attachment-object reads pass fallbacks of 0 and 1 to the reader, while the other reads
    /// pass none.
    /// </summary>
    public virtual void XmlUnserialize(XmlDocument cDocument, XmlNode cParent)
    {
      TORMERENXmlReader tormerenXmlReader = new TORMERENXmlReader(cDocument, cParent);
      string name = Path.GetFileNameWithoutExtension(tormerenXmlReader.ReadString("DefinitionFile"));
      this.DefinitionFile = ResourceManager.Instance.GetEntry(new OEIResRef(name), this.ResourceType);
      this.Name = tormerenXmlReader.ReadString("Name");
      this.Delay = tormerenXmlReader.ReadFloat("DelayTime");
      this.MaximumDuration = tormerenXmlReader.ReadFloat("MaxDuration");
      // Because this goes through the Position setter, loading raises PositionChanged for any
      // attached handler.
      this.Position = tormerenXmlReader.ReadVector("Position");
      this.UseOrientedPosition = tormerenXmlReader.ReadInt("UseOrientedPosition") != 0;
      this.FirstAttachment = (NWN2_Attach) tormerenXmlReader.ReadInt("SourceAttachment");
      this.SecondAttachment = (NWN2_Attach) tormerenXmlReader.ReadInt("TargetAttachment");
      this.FirstAttachmentObject = (SEFTargetType) tormerenXmlReader.ReadInt("SourceAttachmentObject", 0);
      this.SecondAttachmentObject = (SEFTargetType) tormerenXmlReader.ReadInt("TargetAttachmentObject", 1);
    }

    /// <summary>
    /// Stores ten fields under keys equal to their field names, and the serialization constructor
    /// reads back exactly these keys. The display-object list, the parent and the active flag are
    /// not stored.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("m_sName", (object) this.m_sName);
      info.AddValue("m_fDelay", this.m_fDelay);
      info.AddValue("m_fMaxDuration", this.m_fMaxDuration);
      info.AddValue("m_cPosition", (object) this.m_cPosition);
      info.AddValue("m_bUseOrientedPosition", this.m_bUseOrientedPosition);
      info.AddValue("m_eFirstAttachment", (object) this.m_eFirstAttachment);
      info.AddValue("m_eSecondAttachment", (object) this.m_eSecondAttachment);
      info.AddValue("m_eFirstAttachmentObject", (object) this.m_eFirstAttachmentObject);
      info.AddValue("m_eSecondAttachmentObject", (object) this.m_eSecondAttachmentObject);
      info.AddValue("m_cDefinitionFile", (object) this.m_cDefinitionFile);
    }

    public SEFEvent()
    {
    }

    /// <summary>
    /// Restores the fields written by GetObjectData by assigning them directly, so no
    /// PositionChanged is raised; a loaded event starts inactive and without a parent.
    /// </summary>
    public SEFEvent(SerializationInfo cInfo, StreamingContext cContext)
    {
      this.m_sName = cInfo.GetString("m_sName");
      this.m_fDelay = cInfo.GetSingle("m_fDelay");
      this.m_fMaxDuration = cInfo.GetSingle("m_fMaxDuration");
      this.m_cPosition = (Vector3Ser) cInfo.GetValue("m_cPosition", typeof (Vector3Ser));
      this.m_bUseOrientedPosition = cInfo.GetBoolean("m_bUseOrientedPosition");
      this.m_eFirstAttachment = (NWN2_Attach) cInfo.GetValue("m_eFirstAttachment", typeof (NWN2_Attach));
      this.m_eSecondAttachment = (NWN2_Attach) cInfo.GetValue("m_eSecondAttachment", typeof (NWN2_Attach));
      this.m_eFirstAttachmentObject = (SEFTargetType) cInfo.GetValue("m_eFirstAttachmentObject", typeof (SEFTargetType));
      this.m_eSecondAttachmentObject = (SEFTargetType) cInfo.GetValue("m_eSecondAttachmentObject", typeof (SEFTargetType));
      // The as cast leaves the definition null if the stored value is not an IResourceEntry.
      this.m_cDefinitionFile = cInfo.GetValue("m_cDefinitionFile", typeof (IResourceEntry)) as IResourceEntry;
      this.m_cNDOs = new NetDisplayObjectCollection();
    }

    /// <summary>
    /// Receives the time since this event started; the base does nothing, and derived events may
    /// override it.
    /// </summary>
    public virtual void Update(float fTimeSinceStartOfEvent)
    {
    }
  }
}
