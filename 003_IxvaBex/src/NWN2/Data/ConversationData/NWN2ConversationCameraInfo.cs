/*
 * Holds one conversation camera's override settings (mode, static camera tag, shot type, movement
 * and two offsets with an orientation) and loads and saves them as a GFF struct under fixed field
 * names. Each property setter stores the value and then raises OnChanged, so an editor that
 * subscribes hears about every edit. CreateFromStruct writes the fields directly, so loading never
 * raises OnChanged. SaveToStruct writes back the same field names that CreateFromStruct reads.
 * ToString builds the summary text for the current mode, using GetDescription for the shot type.
 */
using System;
using System.Numerics;
using System.ComponentModel;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using DaltaVex.UI;
using DaltaVex.TORMERENMath;
using IxvaBex.NWN2.Data.Templates;

namespace IxvaBex.NWN2.Data.ConversationData
{
	/// <summary>
	/// Stores the settings for a camera, created for each actor and the player
	/// </summary>
	[Serializable]
	[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
        public class NWN2ConversationCameraInfo
	{
            /// <summary>
            /// Parameterless callback, so listeners learn only that something changed, not which
            /// property.
            /// </summary>
            public delegate void OnChangeEventHandler();

            /// <summary>
            /// Starting at None makes a new instance show as "Random" in ToString until a mode is
            /// set.
            /// </summary>
            private NWN2ConversationCameraOverrideMode m_eMode = NWN2ConversationCameraOverrideMode.None;
            private string m_sStaticCameraTag = "";
            private NWN2ConversationCameraShotType m_eShotType = NWN2ConversationCameraShotType.CloseUp;
            private NWN2ConversationCameraMovementType m_eMovementType = NWN2ConversationCameraMovementType.None;
            /// <summary>
            /// The offsets and orientation are left out of binary serialization; they persist only
            /// through the GFF struct in SaveToStruct and CreateFromStruct.
            /// </summary>
            [NonSerialized]
            private Vector3 m_cOffset1;
            [NonSerialized]
            private Vector3 m_cOffset2;
            [NonSerialized]
            private RHQuaternion m_cOrientation = RHQuaternion.Identity;
            /// <summary>
            /// Hidden from the property grid and not serialized. It stays null until a listener
            /// assigns it, and every setter checks for null before calling it.
            /// </summary>
            [NonSerialized, Browsable(false)]
            public OnChangeEventHandler OnChanged = null;

            #region Accessors

            /// <summary>
            /// Each setter below follows the same pattern: store first, then notify. It raises
            /// OnChanged even when the new value equals the old one.
            /// </summary>
            public NWN2ConversationCameraOverrideMode Mode
            {
				get { return m_eMode; }
				set 
				{
					m_eMode = value;
					if (OnChanged != null)
					{
						OnChanged();
					}
				}
            }

            /// <summary>
            /// These attributes attach the tag picker editor, with its filter set to
            /// NWN2ObjectType.StaticCamera.
            /// </summary>
            [EditorAttribute(typeof(OEITagUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
            [OEITagEditFilter(NWN2ObjectType.StaticCamera)]
            public string StaticCamera
            {
                get { return m_sStaticCameraTag; }
                set
                {
                    m_sStaticCameraTag = value;
                    if (OnChanged != null)
                    {
                        OnChanged();
                    }
                }
            }

            public NWN2ConversationCameraShotType ShotType
            {
				get { return m_eShotType; }
				set
				{
					m_eShotType = value;
					if (OnChanged != null)
					{
						OnChanged();
					}
				}
            }

            public NWN2ConversationCameraMovementType MovementType
            {
                get { return m_eMovementType; }
                set
                {
                    m_eMovementType = value;
                    if (OnChanged != null)
                    {
                        OnChanged();
                    }
                }
            }

            /// <summary>
            /// Hidden from the property grid, though it can still be set in code, which raises
            /// OnChanged.
            /// </summary>
            [Browsable(false), TypeConverterAttribute(typeof(Vector3TypeConverter))]
            public Vector3 Offset1
            {
                get { return m_cOffset1; }
                set 
                { 
					m_cOffset1 = value; 
					if (OnChanged != null)
					{
						OnChanged();
					}
                }
            }

            [Browsable(false), TypeConverterAttribute(typeof(Vector3TypeConverter))]
            public Vector3 Offset2
            {
                get { return m_cOffset2; }
                set 
				{
					m_cOffset2 = value;
					if (OnChanged != null)
					{
						OnChanged();
					}
				}
            }

            /// <summary>
            /// Read-only only in the property grid; code can still assign it through the public
            /// setter, which notifies listeners.
            /// </summary>
            [ReadOnlyAttribute(true)]
            public RHQuaternion Orientation 
            {
                get { return m_cOrientation; } 
            	set
            	{
            		m_cOrientation = value;
            		if (OnChanged != null)
					{
            			OnChanged();
					}
            	}
            } 

            #endregion

            public override string ToString()
            {
                // For example, StaticCamera mode with tag "cam01" and movement None gives "Static
                // Camera (cam01) (Movement: None)".
                switch (m_eMode)
                {
                    case NWN2ConversationCameraOverrideMode.None:
                        {
                            return "Random";
                        }
                    case NWN2ConversationCameraOverrideMode.StaticCamera:
                        {
                            return "Static Camera (" + m_sStaticCameraTag + ") (Movement: " + m_eMovementType.ToString() + ")";
                        }
                    case NWN2ConversationCameraOverrideMode.UserDefined:
                        {
                            return "Shot Type: " + GetDescription(m_eShotType) + " (Movement: " + m_eMovementType.ToString() + ")";
                        }
                    default:
                        // Reached for any mode value outside the three listed cases.
                        throw new Exception("Unknown mode");
                }
            }

            public static NWN2ConversationCameraInfo CreateFromStruct(GFFStruct cStruct)
            {
                NWN2ConversationCameraInfo cInfo = new NWN2ConversationCameraInfo();
                
                // A missing integer field falls back to 0, which the cast turns into the enum
                // member with value 0.
                cInfo.m_eMode = (NWN2ConversationCameraOverrideMode)cStruct.GetIntSafe("OverrideMode", 0);
                cInfo.m_sStaticCameraTag = cStruct.GetStringSafe("StaticCamera");
                cInfo.m_eShotType = (NWN2ConversationCameraShotType)cStruct.GetIntSafe("ShotType", 0);
                cInfo.m_eMovementType = (NWN2ConversationCameraMovementType)cStruct.GetIntSafe("MovementType", 0);
                cInfo.m_cOffset1 = GFFStruct.GetVector3(cStruct.GetStructSafe("Offset1"), "x", "y", "z");
                cInfo.m_cOffset2 = GFFStruct.GetVector3(cStruct.GetStructSafe("Offset2"), "x", "y", "z");
                cInfo.m_cOrientation = GFFStruct.GetQuaternion(cStruct.GetStructSafe("Orientation"));

				// Collapses any stored mode ordered above StaticCamera into UserDefined, so
				// ToString does not reach its throwing default for those values.
				if (cInfo.m_eMode > NWN2ConversationCameraOverrideMode.StaticCamera)
				{
					// Update user data
					cInfo.m_eMode = NWN2ConversationCameraOverrideMode.UserDefined;
				}
                return cInfo;
            }

            /// <summary>
            /// Builds a new struct on each call, with the fields in a fixed order. Offsets use
            /// lowercase "x", "y", "z" keys, matching what CreateFromStruct reads.
            /// </summary>
            public GFFStruct SaveToStruct()
            {
                GFFStruct cStruct = new GFFStruct()
                {
                    Fields = { GFFField.CreateGFFField("OverrideMode", (int)m_eMode),
                               GFFField.CreateGFFField("StaticCamera", m_sStaticCameraTag),
                               GFFField.CreateGFFField("ShotType", (int)m_eShotType),
                               GFFField.CreateGFFField("MovementType", (int)m_eMovementType),
                               GFFField.CreateGFFField("Offset1", GFFStruct.SaveVector3(m_cOffset1, "x", "y", "z")),
                               GFFField.CreateGFFField("Offset2", GFFStruct.SaveVector3(m_cOffset2, "x", "y", "z")),
                               GFFField.CreateGFFField("Orientation", GFFStruct.SaveQuaternion(m_cOrientation)) }
                };

                return cStruct;
            }


            /// <summary>
            /// Retrives the Description string bound to a DescriptionAttribute
            /// </summary>
            /// <param name="value">an enum</param>
            /// <returns>enum Description or if not defined the ToString value</returns>
            static public string GetDescription(Enum value)
            {
                // Looks up the enum member's field by its name and reads its DescriptionAttribute.
                // For example, a member marked [Description("Close Up")] returns "Close Up", while
                // an unmarked member returns its own name.
                DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes.Length == 0)
                {
                    return value.ToString();
                }
                else
                {
                    return attributes[0].Description;
                }
            }
	}
}
