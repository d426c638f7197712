/*
 * Enumerations and a small record type for conversation data: connector kinds, show-once rules,
 * and camera movement, override and shot settings. Most of the enums carry the localized type
 * converter and UI editor, so property editors show translated names; some are also marked
 * [Serializable].
 */
using System;
using System.ComponentModel;

namespace IxvaBex.NWN2.Data.ConversationData
{
    /// <summary>
    /// Kinds of connector between conversation lines; it has no converter attribute, so it does not
    /// get the localized editor.
    /// </summary>
    [Serializable]
    public enum NWN2ConversationConnectorType
    {
        Entry,
        Reply,
        StartingEntry,
    }

    [Serializable]
    [TypeConverter(typeof(OEILocalization.LocalizedEnumTypeConverter))]
    [System.ComponentModel.Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public enum NWN2ConversationShowOnceType
    {
        Always,
        OncePerConversation,
        OncePerSpeaker,
        OncePerModule,
    }

    [TypeConverter(typeof(OEILocalization.LocalizedEnumTypeConverter))]
    [System.ComponentModel.Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public enum NWN2ConversationCameraMovementType
    {
        None,
        Track,
        Pan,
    }

    [TypeConverter(typeof(OEILocalization.LocalizedEnumTypeConverter))]
    [System.ComponentModel.Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public enum NWN2ConversationCameraOverrideMode
    {
        None,
        StaticCamera,
        UserDefined,
    }

    /// <summary>
    /// Description attributes give display text for the members whose identifiers run several words
    /// together.
    /// </summary>
    [TypeConverter(typeof(OEILocalization.LocalizedEnumTypeConverter))]
    [System.ComponentModel.Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public enum NWN2ConversationCameraShotType
    {
        [Description("Close Up")]
        CloseUp,
        Medium,
        Long,
        [Description("Over The Shoulder")]
        OverTheShoulder,
        [Description("Two Shot")]
        TwoShot,
        Establishing,
        [Description("Top Down")]
        TopDown,
        [Description("Behind The Head")]
        BehindTheHead,
        [Description("Two Shot")]
        WormsEye,
        Torso,
        [Description("3/4th Shot")]
        ThreeFourthShot,
        [Description("Walk By")]
        WalkBy,
        Side,
    }

    /// <summary>
    /// Pairs a main question node with a target line as one serializable value.
    /// </summary>
    [Serializable]
    public struct NWN2MQNInfoTuple
    {
        public NWN2ConversationLine MainQuestionNode;
        public NWN2ConversationLine Target;
    }
}
