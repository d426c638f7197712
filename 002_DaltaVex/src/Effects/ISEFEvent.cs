using System;
using System.Xml;
using System.ComponentModel;
using ManagedElectron;
using DaltaVex.IO;
using DaltaVex.NetDisplay;
using System.Drawing.Design;
using OEILocalization;
using System.Numerics;

namespace DaltaVex.Effects
{
    /// <summary>
    /// Describes an object that can be an attachment target for an effect.
    /// </summary>
    public interface ISEFEvent
    {
        /// <summary>
        /// The name of the event.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The amount of time that passes before this event should activate.
        /// </summary>
        float Delay { get; set; }

        /// <summary>
        /// The maximum amount of time that this event should be active.
        /// </summary>
        float MaximumDuration { get; set; }

        /// <summary>
        /// Whether or not this event has a maximum amount of time that it should be active.
        /// </summary>
        bool HasMaximumDuration { get; }

        /// <summary>
        /// Whether or not the event is currently active.
        /// </summary>
        [ReadOnly(true)]
        bool Active { get; set; }

        /// <summary>
        /// The backing file that holds the definition for this event.
        /// </summary>
        IResourceEntry DefinitionFile { get; set; }

        /// <summary>
        /// The resource type of the backing file.
        /// </summary>
        ushort ResourceType { get; }

        /// <summary>
        /// The type of the effect.
        /// </summary>
        [Browsable(false)]
        NWN2_GameModelEnums.NWN2_SpecialEffectType EffectType { get; }

        /// <summary>
        /// The position of the event relative to its owner.
        /// </summary>
        Vector3 Position { get; set; }
        
        /// <summary>
        /// The attachment point where the first group should be bound in the game model.
        /// </summary>
        NWN2_Attach FirstAttachment { get; set; }

        /// <summary>
        /// The attachment point where the second group should be bound in the game model.
        /// </summary>
        NWN2_Attach SecondAttachment { get; set; }

        /// <summary>
        /// The first attachment object.
        /// </summary>
        SEFTargetType FirstAttachmentObject { get; set; }

        /// <summary>
        /// The second attachment object.
        /// </summary>
        SEFTargetType SecondAttachmentObject { get; set; }
        /// <summary>
        /// The objects this effect owns.
        /// </summary>
        NetDisplayObjectCollection NetDisplayObjects { get; }

        /// <summary>
        /// The effect that actually owns this event.
        /// </summary>
        SEFGroup Parent { get; set; }

        /// <summary>
        /// The parent position of the event.
        /// </summary>
        Vector3 ParentPosition { get; }

        /// <summary>
        /// Occurs when the event is triggered.
        /// </summary>
        event EventHandler Triggered;

        /// <summary>
        /// Occurs when the event is ended.
        /// </summary>
        event EventHandler Ended;

        /// <summary>
        /// Activates the event.
        /// </summary>
        /// <param name="cScene"></param>
        /// <param name="cFirstObject"></param>
        /// <param name="cSecondObject"></param>
        /// <param name="cFirstAttach"></param>
        /// <param name="cSecondAttach"></param>
        void Activate(NetDisplayScene cScene, NetDisplayObject cFirstObject, NetDisplayObject cSecondObject, NWN2_Attach cFirstAttach, NWN2_Attach cSecondAttach);

        /// <summary>
        /// Deactivates the event.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Returns whether or not the event should become active given the current time.
        /// </summary>
        /// <param name="fTime"></param>
        /// <returns></returns>
        bool ShouldBeActiveAtTime(float fTime);

        /// <summary>
        /// Serializes itself into XML.
        /// </summary>
        /// <param name="cDocument"></param>
        /// <param name="cParent"></param>
        void XmlSerialize(XmlDocument cDocument, XmlNode cParent);

        /// <summary>
        /// Unserializes itself from XML.
        /// </summary>
        /// <param name="cDocument"></param>
        /// <param name="cParent"></param>
        void XmlUnserialize(XmlDocument cDocument, XmlNode cParent);

        /// <summary>
        /// Updates the effect event.
        /// </summary>
        /// <param name="fTimeSinceStartOfEvent"></param>
        void Update(float fTimeSinceStartOfEvent);     
    }

    /// <summary>
    /// Enumerates the types of blends available with the projected textures editor.
    /// </summary>
    [TypeConverter(typeof(LocalizedEnumTypeConverter))]
    [Editor(typeof(LocalizedEnumUITypeEditor), typeof(UITypeEditor))]
    public enum ProjectedTextureBlendType
    {
        /// <summary>
        /// Shown through LocalizedEnumTypeConverter, so each name is also the key used to look up
        /// its display text.
        /// </summary>
        Additive,
        DestMultiply,
        SourceMultiply,
        Other
    }
}
