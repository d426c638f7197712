/*
 * Places a billboard display object in a scene as one event of a special effect. Activate first
 * removes any billboard left from an earlier run. It then loads the billboard's settings from the
 * definition resource and registers the new object with both the scene and the global display
 * manager. Finally it moves the object to the event's position, offset by its parent group, and
 * attaches it to one of the two target objects. Deactivate undoes those registrations and empties
 * the event's display-object list, so the two calls can alternate any number of times.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Numerics;
using System.Runtime.Serialization;
using System.Xml;
using ManagedElectron;
using DaltaVex.IO;
using DaltaVex.NetDisplay;
using DaltaVex.Utils;

namespace DaltaVex.Effects
{
  [Serializable]
  public class SEFBillboard : SEFEvent
  {
    /// <summary>
    /// The billboard created by the last Activate, or null when none is live; it is non-serialized,
    /// so saved effects never carry a display object.
    /// </summary>
    [NonSerialized]
    private NetDisplayBillboard m_cBillboard = (NetDisplayBillboard) null;

    public override NWN2_GameModelEnums.NWN2_SpecialEffectType EffectType
    {
      get
      {
        return NWN2_GameModelEnums.NWN2_SpecialEffectType.SET_BILLBOARD;
      }
    }

    /// <summary>
    /// This attribute and ResourceType below both name the BBX resource type, so the definition
    /// file and the type lookup agree.
    /// </summary>
    [DaltaVex.Utils.ResourceEntry("BBX")]
    public override IResourceEntry DefinitionFile
    {
      get
      {
        return this.m_cDefinitionFile;
      }
      set
      {
        this.m_cDefinitionFile = value;
      }
    }

    [Browsable(false)]
    public override ushort ResourceType
    {
      get
      {
        return ObleLorTypes.GetResourceType("BBX");
      }
    }

    public SEFBillboard()
    {
    }

    public SEFBillboard(SerializationInfo cInfo, StreamingContext cContext)
      : base(cInfo, cContext)
    {
    }

    public override void Activate(NetDisplayScene cScene, NetDisplayObject cFirstObject, NetDisplayObject cSecondObject, NWN2_Attach cFirstAttach, NWN2_Attach cSecondAttach)
    {
      // Clears any billboard from a previous activation so that repeated activations don't stack
      // objects in the scene.
      this.Deactivate();
      // Without a usable definition there is nothing to show, so the event returns here with an
      // empty object list.
      if (this.DefinitionFile == null || this.DefinitionFile is MissingResourceEntry)
        return;
      System.IO.Stream stream = this.DefinitionFile.GetStream(false);
      this.m_cBillboard = new NetDisplayBillboard();
      // Each new billboard takes a fresh ID from the display manager before its settings are read
      // into it.
      this.m_cBillboard.ID = NetDisplayManager.Instance.NextObjectID;
      this.m_cBillboard.XmlUnserialize(stream);
      // The resource is released once its stream has been read into the billboard.
      this.DefinitionFile.Release();
      // The billboard goes into both the scene list and the manager's global list, each under that
      // collection's own lock; Deactivate removes it from the same two places.
      lock (cScene.Objects.SyncRoot)
        cScene.Objects.Add((NetDisplayObject) this.m_cBillboard);
      lock (NetDisplayManager.Instance.Objects.SyncRoot)
        NetDisplayManager.Instance.Objects.Add((NetDisplayObject) this.m_cBillboard);
      // World position is the event offset plus its group's position; for example, an event at
      // (1,0,0) in a group at (0,2,0) is placed at (1,2,0).
      Vector3 v = this.Position + this.ParentPosition;
      NetDisplayObject targetObject = cFirstObject;
      NWN2_Attach eTargetAttach = cFirstAttach;
      // The first object and attachment point are used unless the first attachment is NONE and the
      // second is not, in which case the second pair becomes the target.
      if (cFirstAttach == NWN2_Attach.NONE && cSecondAttach != NWN2_Attach.NONE)
      {
        targetObject = cSecondObject;
        eTargetAttach = cSecondAttach;
      }
      this.m_cBillboard.Position = v;
      NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection((object) this.m_cBillboard), ChangeType.Absolute, false, v);
      this.m_cBillboard.RefreshStateToRenderer();
      // Records the billboard in this event's NetDisplayObjects list, which Deactivate clears.
      lock (this.NetDisplayObjects.SyncRoot)
        this.NetDisplayObjects.Add((NetDisplayObject) this.m_cBillboard);
      // The attach offset is built from the event's own Position only, without the parent offset
      // added above.
      NetDisplayManager.Instance.AttachObject((NetDisplayObject) this.m_cBillboard, targetObject, eTargetAttach, TORMERENMath.RHMatrix.Translation(this.Position));
    }

    public override void Deactivate()
    {
      if (this.m_cBillboard != null)
      {
        // A billboard that is not in any scene skips the scene removal but is still taken off the
        // manager list.
        if (this.m_cBillboard.Scene != null)
        {
          lock (this.m_cBillboard.Scene.Objects.SyncRoot)
            this.m_cBillboard.Scene.Objects.Remove((NetDisplayObject) this.m_cBillboard);
        }
        lock (NetDisplayManager.Instance.Objects.SyncRoot)
          NetDisplayManager.Instance.Objects.Remove((NetDisplayObject) this.m_cBillboard);
        this.m_cBillboard = (NetDisplayBillboard) null;
      }
      // The object list is cleared even when no billboard existed.
      this.NetDisplayObjects.Clear();
    }

    /// <summary>
    /// The billboard writes and reads only the base event fields; its appearance comes from the
    /// definition file.
    /// </summary>
    public override void XmlSerialize(XmlDocument cDocument, XmlNode cParent)
    {
      base.XmlSerialize(cDocument, cParent);
    }

    public override void XmlUnserialize(XmlDocument cDocument, XmlNode cParent)
    {
      base.XmlUnserialize(cDocument, cParent);
    }
  }
}
