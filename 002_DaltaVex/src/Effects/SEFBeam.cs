/*
 * Implements the beam kind of special-effect event. Activate reads the BFX definition resource
 * into a new NetDisplayBeam, registers it with the scene and with the global NetDisplayManager,
 * and places it at the effect's offset from its parent. When both endpoints are given, it also
 * attaches the beam between two display objects. Deactivate undoes those registrations and drops
 * the beam, so calls are meant to pair Activate then Deactivate. XML serialization adds nothing
 * beyond the base event.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Xml;

using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.NetDisplay;

namespace DaltaVex.Effects
{
	[Serializable()]
	public class SEFBeam : SEFEvent
	{
		/// <summary>
		/// Not serialized, so a deserialized effect holds no beam until Activate builds one.
		/// </summary>
		[NonSerialized]
		private NetDisplayBeam m_cBeam;

		[ResourceEntry("BFX")]
		public override IResourceEntry DefinitionFile { get { return m_cDefinitionFile; } set { m_cDefinitionFile = value; } }
		public override NWN2_GameModelEnums.NWN2_SpecialEffectType EffectType { get { return NWN2_GameModelEnums.NWN2_SpecialEffectType.e_beam; } }

		[Browsable(false)]
		public override ushort ResourceType { get { return ObleLorTypes.GetResourceType("BFX"); } }

		public SEFBeam()
		{
		}

		public SEFBeam(SerializationInfo cInfo, StreamingContext cContext)
		:base(cInfo, cContext)
		{
		}

		public override void Activate(NetDisplayScene cScene, NetDisplayObject cFirstObject, NetDisplayObject cSecondObject, ManagedElectron.NWN2_Attach cFirstAttach, ManagedElectron.NWN2_Attach cSecondAttach)
		{
			// With no definition, or a MissingResourceEntry placeholder, nothing is created, and
			// Deactivate later only clears NetDisplayObjects.
			if (DefinitionFile != null && !(DefinitionFile is MissingResourceEntry))
			{
				System.IO.Stream cStream = DefinitionFile.GetStream(false);

				m_cBeam = new NetDisplayBeam();
				m_cBeam.ID = NetDisplayManager.Instance.NextObjectID;
				m_cBeam.XmlUnserialize(cStream);

				DefinitionFile.Release();

				lock(cScene.Objects.SyncRoot)
				{
					cScene.Objects.Add(m_cBeam);
				}

				lock (NetDisplayManager.Instance.Objects.SyncRoot)
				{
					NetDisplayManager.Instance.Objects.Add(m_cBeam);
				}

				// The beam sits at the effect's own position offset by its parent's, and
				// MoveObjects then applies that same point as an absolute move.
				m_cBeam.Position = Position + ParentPosition;

				NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(new object[] { m_cBeam }), ChangeType.Absolute, false, m_cBeam.Position);
				
				m_cBeam.RefreshStateToRenderer();


				lock (NetDisplayObjects.SyncRoot)
				{
					NetDisplayObjects.Add(m_cBeam);
				}

				// Attachment needs both objects and two attach points other than None; otherwise
				// the beam stays where it was placed.
				if (cFirstObject != null && cSecondObject != null && cFirstAttach != ManagedElectron.NWN2_Attach.None && cSecondAttach != ManagedElectron.NWN2_Attach.None)
				{
					NetDisplayManager.Instance.AttachPointToPoint(m_cBeam, cFirstObject, cSecondObject, cFirstAttach, cSecondAttach);
				}
			}
		}

		public override void Deactivate()
		{
			if (m_cBeam != null)
			{
				// The beam is removed from the scene it reports itself in, not from one passed in,
				// and only when it has one.
				if (m_cBeam.Scene != null)
				{
					lock (m_cBeam.Scene.Objects.SyncRoot)
					{
						m_cBeam.Scene.Objects.Remove(m_cBeam);
					}
				}

				lock (NetDisplayManager.Instance.Objects.SyncRoot)
				{
					NetDisplayManager.Instance.Objects.Remove(m_cBeam);
				}

				m_cBeam = null;
			}

			NetDisplayObjects.Clear();
		}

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
