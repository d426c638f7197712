using System;
using DaltaVex.IO;
using DaltaVex.NetDisplay;
using DaltaVex.TORMERENMath;
using DaltaVex.Utils;

using ManagedElectron;
using Vector3 = System.Numerics.Vector3;

namespace DaltaVex.Effects
{
	/// <summary>
	/// The SEFLightning contains all the data associated with a lightning effect.
	/// </summary>
	[Serializable()]
	public class SEFLightning : SEFEvent
	{
		// Need to mark these missing because of serialization
		[NonSerialized()] private DaltaVex.NetDisplay.NetDisplayLightning m_cLightning;

		#region Properties
		/// <summary>
		/// The file used to define this lightning.
		/// </summary>
		[ResourceEntry("LFX")]
		public override DaltaVex.IO.IResourceEntry DefinitionFile
		{
			get { return this.m_cDefinitionFile; }
			set { this.m_cDefinitionFile = value; }
		}

		/// <summary>
		/// Returns the type of the effect.
		/// </summary>
		public override NWN2_GameModelEnums.NWN2_SpecialEffectType EffectType	{ get { return NWN2_GameModelEnums.NWN2_SpecialEffectType.lightning; } }

		/// <summary>
		/// The type of this resource.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override ushort ResourceType { get { return Utils.ObleLorTypes.GetResourceType("LFX"); } }
		#endregion

		#region Construction & Destruction
		/// <summary>
		/// Initializes the SEFLightning.
		/// </summary>
		public SEFLightning() : base()
		{
		}
		/// <summary>
		/// Initializes the SEFLightning as deserialized.
		/// </summary>
		public SEFLightning(System.Runtime.Serialization.SerializationInfo cInfo, System.Runtime.Serialization.StreamingContext cContext) : base(cInfo, cContext)
		{
		}
		#endregion

		#region Activate
		/// <summary>
		/// Activates this event.
		/// </summary>
		public override void Activate(DaltaVex.NetDisplay.NetDisplayScene cScene, DaltaVex.NetDisplay.NetDisplayObject cFirstObject, DaltaVex.NetDisplay.NetDisplayObject cSecondObject, NWN2_Attach cFirstAttach, NWN2_Attach cSecondAttach)
		{
			// With no definition file, or a MissingResourceEntry, nothing is created and the event
			// stays inert.
			if (this.DefinitionFile != null && !(this.DefinitionFile is MissingResourceEntry))
			{
				// Open the LFX file and create a lightning object.
				System.IO.Stream cLightningStream = this.DefinitionFile.GetStream(false);
				m_cLightning = new NetDisplayLightning();
				// The display object takes the next manager-wide ID before its definition is read
				// into it.
				m_cLightning.ID = NetDisplayManager.Instance.NextObjectID;
				m_cLightning.XmlUnserialize(cLightningStream);
				// Pairs with the GetStream call above.
				this.DefinitionFile.Release();

				// Add this as an object in the scene and in the object collection
				lock (cScene.Objects.SyncRoot)
				{
					// The bolt is registered in both the scene and the manager collections, each
					// under its own lock; Deactivate removes it from both.
					cScene.Objects.Add(m_cLightning);
				}

				// Add this as an object in the object collection
				lock (NetDisplayManager.Instance.Objects.SyncRoot)
				{
					NetDisplayManager.Instance.Objects.Add(m_cLightning);
				}

				// Hook our object up to the hierarchy.
				Vector3 cTransform = (Position + this.ParentPosition);
				// Position is relative to ParentPosition, e.g. Position (1,0,0) with
				// ParentPosition (0,2,0) places the bolt at (1,2,0).
				m_cLightning.Position = cTransform;
				// Absolute move to the position just assigned, so the manager sees the same
				// placement.
				NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(m_cLightning), DaltaVex.NetDisplay.ChangeType.Absolute, false, m_cLightning.Position);

				m_cLightning.RefreshStateToRenderer();

				lock (NetDisplayObjects.SyncRoot)
				{
					// NetDisplayObjects is the list Deactivate clears.
					NetDisplayObjects.Add(m_cLightning);
				}

				// A bolt is strung between two points only when both objects exist and neither
				// attach is Root; otherwise it stays at the computed position.
				if (cFirstObject != null && cSecondObject != null && cFirstAttach != NWN2_Attach.Root && cSecondAttach != NWN2_Attach.Root)
				{
					NetDisplayManager.Instance.AttachPointToPoint(m_cLightning, cFirstObject, cSecondObject, cFirstAttach, cSecondAttach);	
				}
			}
		}
		#endregion

		/// <summary>
		/// Deactivates this event.
		/// </summary>
		public override void Deactivate()
		{
			// A repeat call finds m_cLightning null and only clears NetDisplayObjects.
			if (m_cLightning != null)
			{
				// With no scene, only the manager's entry is removed.
				if (m_cLightning.Scene != null)
				{
					lock (m_cLightning.Scene.Objects.SyncRoot)
					{
						m_cLightning.Scene.Objects.Remove(m_cLightning);
					}
				}

				lock (NetDisplayManager.Instance.Objects.SyncRoot)
				{
					NetDisplayManager.Instance.Objects.Remove(m_cLightning);
				}

				m_cLightning = null;
			}

			this.NetDisplayObjects.Clear();
		}

		#region XML Serialization
		/// <summary>
		/// Convers the stuff in this SEFLightning to XML values.
		/// </summary>
		public override void XmlSerialize(System.Xml.XmlDocument cDocument, System.Xml.XmlNode cParent)
		{
			// Lightning keeps no XML values beyond those of the base event.
			base.XmlSerialize(cDocument, cParent);
		}

		/// <summary>
		/// Reads the contents of XML values into this SEFLightning.
		/// </summary>
		public override void XmlUnserialize(System.Xml.XmlDocument cDocument, System.Xml.XmlNode cParent)
		{
			base.XmlUnserialize(cDocument, cParent);
		}
		#endregion
	}
}
