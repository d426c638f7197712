/*
 * Applies a timed visual change to a game model as one event of a special effect: glow, a texture
 * override, a skin tint or a transparency level. Activate sends the chosen effect to the display
 * manager inside a synchronized operation and waits for the acknowledgement. It then keeps the
 * returned effect index together with the model, so Deactivate can remove exactly that effect.
 * Only the parameter matching GameModelEffectType is sent and saved to XML, so the texture name,
 * tint color and alpha fields each serve a subset of types. No definition file is used.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using ManagedElectron;
using DaltaVex.IO;
using DaltaVex.NetDisplay;
using DaltaVex.UI;
using DaltaVex.Utils;
using OEILocalization;

namespace DaltaVex.Effects
{
  [Serializable]
  public class SEFGameModelEffect : SEFEvent
  {
    private NWN2_GameModelEnums.NWN2_GameModelEffectType m_eEffectType;
    private string m_sTextureName = string.Empty;
    /// <summary>
    /// Alpha starts at 1 and the tint at white; these defaults remain when loaded XML belongs to
    /// another effect type.
    /// </summary>
    private float m_fAlpha = 1f;
    private Color m_cSkinTintColor = Color.White;
    private float m_fLerpInTime;
    private float m_fLerpOutTime;
    /// <summary>
    /// The index returned by the display side for the applied effect; it is meaningful only while
    /// m_cEffectModel is set.
    /// </summary>
    private int m_iEffectIndex;
    /// <summary>
    /// The model the effect was applied to, or null when nothing is applied; Deactivate uses it
    /// together with m_iEffectIndex.
    /// </summary>
    private NetDisplayModel m_cEffectModel;

    /// <summary>
    /// Hidden in the property grid and not used by Activate, and ResourceType returns 0.
    /// </summary>
    [Browsable(false)]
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

    public override NWN2_GameModelEnums.NWN2_SpecialEffectType EffectType
    {
      get
      {
        return NWN2_GameModelEnums.NWN2_SpecialEffectType.SET_GAMEMODEL_EFFECT;
      }
    }

    [Browsable(false)]
    public override ushort ResourceType
    {
      get
      {
        return 0;
      }
    }

    [OEIDescription(typeof (DaltaVexResourceDummy), "Description_Effects_SEFGameModelEffect_GameModelEffectType")]
    [OEICategory(typeof (DaltaVexResourceDummy), "Behavior")]
    public NWN2_GameModelEnums.NWN2_GameModelEffectType GameModelEffectType
    {
      get
      {
        return this.m_eEffectType;
      }
      set
      {
        this.m_eEffectType = value;
      }
    }

    [OEICategory(typeof (DaltaVexResourceDummy), "Behavior")]
    [OEIDescription(typeof (DaltaVexResourceDummy), "TextureName")]
    [Editor(typeof (TextureFileNameEditor), typeof (UITypeEditor))]
    public string TextureName
    {
      get
      {
        return this.m_sTextureName;
      }
      set
      {
        // Only the file name is kept; for example, a picked path such as folder/glow.dds is stored
        // as glow.dds.
        this.m_sTextureName = Path.GetFileName(value);
      }
    }

    [OEIDescription(typeof (DaltaVexResourceDummy), "Description_Effects_SEFGameModelEffect_Alpha")]
    [OEICategory(typeof (DaltaVexResourceDummy), "Behavior")]
    public float Alpha
    {
      get
      {
        return this.m_fAlpha;
      }
      set
      {
        this.m_fAlpha = value;
      }
    }

    [OEIDescription(typeof (DaltaVexResourceDummy), "Description_Effects_SEFGameModelEffect_SkinTintColor")]
    [OEICategory(typeof (DaltaVexResourceDummy), "Behavior")]
    public Color SkinTintColor
    {
      get
      {
        return this.m_cSkinTintColor;
      }
      set
      {
        this.m_cSkinTintColor = value;
      }
    }

    [OEICategory(typeof (DaltaVexResourceDummy), "Behavior")]
    [OEIDescription(typeof (DaltaVexResourceDummy), "Description_Effects_SEFGameModelEffect_LerpInTime")]
    public float LerpInTime
    {
      get
      {
        return this.m_fLerpInTime;
      }
      set
      {
        this.m_fLerpInTime = value;
      }
    }

    [OEICategory(typeof (DaltaVexResourceDummy), "Behavior")]
    [OEIDescription(typeof (DaltaVexResourceDummy), "Description_Effects_SEFGameModelEffect_LerpOutTime")]
    public float LerpOutTime
    {
      get
      {
        return this.m_fLerpOutTime;
      }
      set
      {
        this.m_fLerpOutTime = value;
      }
    }

    public SEFGameModelEffect()
    {
    }

    public SEFGameModelEffect(SerializationInfo cInfo, StreamingContext cContext)
      : base(cInfo, cContext)
    {
    }

    public override void Activate(NetDisplayScene cScene, NetDisplayObject cFirstObject, NetDisplayObject cSecondObject, NWN2_Attach cFirstAttach, NWN2_Attach cSecondAttach)
    {
      // Only a model can carry these effects, so any other first object leaves the event with no
      // applied effect; the second object and both attachments are never used.
      if (!(cFirstObject is NetDisplayModel))
        return;
      SynchronousNetDisplayManager instance = NetDisplayManager.Instance as SynchronousNetDisplayManager;
      // Begin and End bracket the send and the wait for the reply; the finally block makes End run
      // even if the wait or the read throws.
      try
      {
        instance.BeginSynchronizedOperation();
        int seq = 0;
        // This is the time the effect stays at full strength between fading in and fading out. For
        // example, MaximumDuration 5, LerpInTime 1 and LerpOutTime 1.5 give 2.5. A MaximumDuration
        // of 0 sends -1 instead.
        float duration = this.MaximumDuration - this.LerpInTime - this.LerpOutTime;
        if ((double) this.MaximumDuration == 0.0)
          duration = -1f;
        // Glow sends no extra value. The four texture overrides send the texture name, skin tint
        // sends the color and transparency sends Alpha. Each call returns the sequence number used
        // to match the reply.
        switch (this.GameModelEffectType)
        {
          case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_GLOW:
            seq = instance.AddGameModelEffect(cFirstObject as NetDisplayModel, this.GameModelEffectType, this.LerpInTime, this.LerpOutTime, duration);
            break;
          case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_NORMAL_TEXTURE_OVERRIDE:
          case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_SPECULAR_TEXTURE_OVERRIDE:
          case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_CUBE_MAP_OVERRIDE:
          case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_ILLUMINATION_COLOR_TEXTURE_OVERRIDE:
            seq = instance.AddGameModelEffect(cFirstObject as NetDisplayModel, this.GameModelEffectType, this.LerpInTime, this.LerpOutTime, duration, (object) this.TextureName);
            break;
          case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_SKIN_TINT:
            seq = instance.AddGameModelEffect(cFirstObject as NetDisplayModel, this.GameModelEffectType, this.LerpInTime, this.LerpOutTime, duration, (object) this.SkinTintColor);
            break;
          case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_TRANSPARENCY_LEVEL:
            seq = instance.AddGameModelEffect(cFirstObject as NetDisplayModel, this.GameModelEffectType, this.LerpInTime, this.LerpOutTime, duration, (object) this.Alpha);
            break;
        }
        // Waits for the AddGameModelEffectAck carrying that sequence number, then reads the effect
        // index as the first 32-bit integer of its payload.
        byte[] buffer = (byte[]) null;
        instance.WaitForMessageSynchronous(NetDisplayMessageType.AddGameModelEffectAck, out buffer, seq);
        using (BinaryReader binaryReader = new BinaryReader((Stream) new MemoryStream(buffer)))
          this.m_iEffectIndex = binaryReader.ReadInt32();
        // The model is recorded only after the index is read, so a failure earlier in the block
        // leaves Deactivate with nothing to remove.
        this.m_cEffectModel = cFirstObject as NetDisplayModel;
      }
      finally
      {
        instance.EndSynchronizedOperation();
      }
    }

    /// <summary>
    /// Removes the effect recorded by the last Activate and forgets the model, so a second call
    /// does nothing.
    /// </summary>
    public override void Deactivate()
    {
      if (this.m_cEffectModel == null)
        return;
      NetDisplayManager.Instance.RemoveGameModelEffect(this.m_cEffectModel, this.m_iEffectIndex);
      this.m_cEffectModel = (NetDisplayModel) null;
    }

    /// <summary>
    /// After the base fields, appends the effect type, the fade times and the one parameter that
    /// type uses; glow writes no parameter.
    /// </summary>
    public override void XmlSerialize(XmlDocument cDocument, XmlNode cParent)
    {
      base.XmlSerialize(cDocument, cParent);
      XmlUtils.WriteValue(cDocument, cParent, "GameModelEffectType", (object) this.GameModelEffectType);
      XmlUtils.WriteValue(cDocument, cParent, "LerpInTime", (object) this.LerpInTime);
      XmlUtils.WriteValue(cDocument, cParent, "LerpOutTime", (object) this.LerpOutTime);
      switch (this.GameModelEffectType)
      {
        case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_NORMAL_TEXTURE_OVERRIDE:
        case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_SPECULAR_TEXTURE_OVERRIDE:
        case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_CUBE_MAP_OVERRIDE:
        case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_ILLUMINATION_COLOR_TEXTURE_OVERRIDE:
          XmlUtils.WriteValue(cDocument, cParent, "Texture", this.TextureName);
          break;
        case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_SKIN_TINT:
          XmlUtils.WriteColor(cDocument, cParent, "SkinTintColor", this.SkinTintColor);
          break;
        case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_TRANSPARENCY_LEVEL:
          XmlUtils.WriteValue(cDocument, cParent, "Alpha", (object) this.Alpha);
          break;
      }
    }

    /// <summary>
    /// Mirrors XmlSerialize, reading the type first because it decides which parameter element
    /// follows; going through TextureName strips any folder from the stored texture.
    /// </summary>
    public override void XmlUnserialize(XmlDocument cDocument, XmlNode cParent)
    {
      base.XmlUnserialize(cDocument, cParent);
      TORMERENXmlReader tormerenXmlReader = new TORMERENXmlReader(cDocument, cParent);
      this.GameModelEffectType = (NWN2_GameModelEnums.NWN2_GameModelEffectType) tormerenXmlReader.ReadInt("GameModelEffectType");
      this.LerpInTime = tormerenXmlReader.ReadFloat("LerpInTime");
      this.LerpOutTime = tormerenXmlReader.ReadFloat("LerpOutTime");
      switch (this.GameModelEffectType)
      {
        case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_NORMAL_TEXTURE_OVERRIDE:
        case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_SPECULAR_TEXTURE_OVERRIDE:
        case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_CUBE_MAP_OVERRIDE:
        case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_ILLUMINATION_COLOR_TEXTURE_OVERRIDE:
          this.TextureName = tormerenXmlReader.ReadString("Texture");
          break;
        case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_SKIN_TINT:
          this.SkinTintColor = tormerenXmlReader.ReadColor("SkinTintColor");
          break;
        case NWN2_GameModelEnums.NWN2_GameModelEffectType.SGME_TRANSPARENCY_LEVEL:
          this.Alpha = tormerenXmlReader.ReadFloat("Alpha");
          break;
      }
    }
  }
}
