using System;
using System.Collections.Generic;

using Vector3 = System.Numerics.Vector3;

namespace DaltaVex.Effects 
{
	using IO;
	using NetDisplay;
	using DaltaVex.TORMERENMath;
	using Utils;
	using ManagedElectron;

	/// <summary>
	/// The LineParticleSystem contains all the data associated with a particle effect.
	/// </summary>
	[Serializable()]
	public class SEFLineParticleSystem : SEFEvent
	{
		#region Attributes
		/// <summary>
		/// The particle system that this SEFParticleSystem uses.
		/// </summary>
		[NonSerialized()] private NetDisplayLineParticleSystem m_cParticles;
		#endregion

		#region Properties
		/// <summary>
		/// Returns the type of the effect.
		/// </summary>
		public override NWN2_GameModelEnums.NWN2_SpecialEffectType EffectType	{ get { return NWN2_GameModelEnums.NWN2_SpecialEffectType.lineParticles; } }

		/// <summary>
		/// The file used to define the particle system.
		/// </summary>
		[ResourceEntry("IFX")]
		public override DaltaVex.IO.IResourceEntry DefinitionFile
		{
			get { return this.m_cDefinitionFile; }
			set { this.m_cDefinitionFile = value; }
		}

		/// <summary>
		/// The type of this resource.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override ushort ResourceType { get { return Utils.ObleLorTypes.GetResourceType("IFX"); } }
		#endregion

		#region Construction & Destruction
		/// <summary>
		/// Initializes the SEFLineParticleSystem.
		/// </summary>
		public SEFLineParticleSystem() : base()
		{

		}
		/// <summary>
		/// Initializes the SEFLineParticleSystem as deserialized.
		/// </summary>
		public SEFLineParticleSystem(System.Runtime.Serialization.SerializationInfo cInfo, System.Runtime.Serialization.StreamingContext cContext) : base(cInfo, cContext)
		{
		}
		#endregion

		#region Activate
		/// <summary>
		/// Activates this event.
		/// </summary>
		public override void Activate(DaltaVex.NetDisplay.NetDisplayScene cScene, DaltaVex.NetDisplay.NetDisplayObject cFirstObject, DaltaVex.NetDisplay.NetDisplayObject cSecondObject, NWN2_Attach cFirstAttach, NWN2_Attach cSecondAttach)
		{
			// Deactivate first.
			this.Deactivate();

			// Make sure we have a resource
			if (this.DefinitionFile == null || this.DefinitionFile is MissingResourceEntry)
				return;

			// Wrap the whole thing in a transaction, so the renderer treats it as one operation
			try
			{
				// Begin and End bracket the whole load and attach; the finally block keeps them
				// balanced even if loading throws.
				NetDisplayManager.Instance.BeginTransaction();

				// To actually make the emitter, we open a .ifx file and model the particle emitter after the XML data it contains.
				System.IO.Stream cEmitterStream = this.DefinitionFile.GetStream(false);
				m_cParticles = new NetDisplayLineParticleSystem();
				m_cParticles.ID = NetDisplayManager.Instance.NextObjectID;
				// The emitter takes its ID before its definition is read into it.
				m_cParticles.XmlUnserialize(cEmitterStream);
				this.DefinitionFile.Release();

				// Attach the emitter system to the target. This is ultimately the important bit.
				Vector3 cTransform = (Position + this.ParentPosition);
				// The emitter goes on the first object unless its attach is Root and the second's
				// is not, e.g. first Root and second a hand point selects the second object at
				// that point. If both are Root, the first object is kept.
				NetDisplayObject cTarget = cFirstObject;
				NWN2_Attach cAttach = cFirstAttach;
				if (cFirstAttach == NWN2_Attach.Root && cSecondAttach != NWN2_Attach.Root)
				{
					cTarget = cSecondObject;
					cAttach = cSecondAttach;
				}

				// Registered in scene, manager and NetDisplayObjects before the attach, each
				// collection under its own lock.
				lock (cScene.Objects.SyncRoot)
				{
					cScene.Objects.Add(m_cParticles);
				}

				lock (NetDisplayManager.Instance.Objects.SyncRoot)
				{
					NetDisplayManager.Instance.Objects.Add(m_cParticles);
				}

				lock (NetDisplayObjects.SyncRoot)
				{
					NetDisplayObjects.Add(m_cParticles);
				}
				// State is pushed to the renderer before AttachObject places the emitter.
				m_cParticles.RefreshStateToRenderer();
				// The offset from the attach point is Position alone, as a translation.
				NetDisplayManager.Instance.AttachObject(m_cParticles, cTarget, cAttach, RHMatrix.Translation(this.Position));
			}
			finally
			{
				// Runs on every path, including the early throw from GetStream or XmlUnserialize.
				NetDisplayManager.Instance.EndTransaction();
			}
		}
		#endregion

		/// <summary>
		/// Deactivates this event.
		/// </summary>
		public override void Deactivate()
		{
			if (m_cParticles != null)
			{
				// With no scene, only the manager's entry is removed.
				if (m_cParticles.Scene != null)
				{
					lock (m_cParticles.Scene.Objects.SyncRoot)
					{
						m_cParticles.Scene.Objects.Remove(m_cParticles);
					}
				}

				lock (NetDisplayManager.Instance.Objects.SyncRoot)
				{
					NetDisplayManager.Instance.Objects.Remove(m_cParticles);
				}

				// Clearing the field lets a repeat call skip the removals.
				m_cParticles = null;
			}

			this.NetDisplayObjects.Clear();
		}

		#region XML Serialization
		/// <summary>
		/// Convers the stuff in this SEFLineParticleSystem to XML values.
		/// </summary>
		public override void XmlSerialize(System.Xml.XmlDocument cDocument, System.Xml.XmlNode cParent)
		{
			// The line particle event keeps no XML values beyond those of the base event.
			base.XmlSerialize(cDocument, cParent);
		}

		/// <summary>
		/// Reads the contents of XML values into this SEFLineParticleSystem.
		/// </summary>
		public override void XmlUnserialize(System.Xml.XmlDocument cDocument, System.Xml.XmlNode cParent)
		{
			base.XmlUnserialize(cDocument, cParent);
		}
		#endregion
	}
}
