using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace DaltaVex.Effects
{
	using DaltaVex.IO;
	using DaltaVex.IO.MDB;
	using NetDisplay;
	using DaltaVex.Utils;
	using ManagedElectron;
	using Vector3 = System.Numerics.Vector3;

	/// <summary>
	/// The SEFModel contains all the data associated with a model effect.
	/// </summary>
	[Serializable()]
	public class SEFModel : SEFEvent, ISerializable
	{
		private DaltaVex.IO.IResourceEntry m_cSkeletonFile;
		private DaltaVex.IO.IResourceEntry m_cSEFToPlayOnModel;
		private NWN2_AnimType m_eAnimationToPlay;
		private bool m_bLooping;
		[NonSerialized()] private DaltaVex.NetDisplay.NetDisplayModel m_cModel;

		//
		// Constructors.
		//
		public SEFModel() : base()
		{
		}
		/// <summary>
		/// Initializes the SEFModel for deserialization.
		/// </summary>
		public SEFModel(SerializationInfo cInfo, StreamingContext cContext) : base(cInfo, cContext)
		{
			// Keys must match the names written in GetObjectData.
			this.m_cSkeletonFile = cInfo.GetValue("m_cSkeletonFile", typeof(DaltaVex.IO.IResourceEntry)) as DaltaVex.IO.IResourceEntry;
			this.m_cSEFToPlayOnModel = cInfo.GetValue("m_cSEFToPlayOnModel", typeof(DaltaVex.IO.IResourceEntry)) as DaltaVex.IO.IResourceEntry;
			this.m_eAnimationToPlay = (NWN2_AnimType)cInfo.GetValue("m_eAnimationToPlay", typeof(NWN2_AnimType));
			// Looping and tint values are optional so that data written without them still loads.
			foreach (SerializationEntry cEntry in cInfo)
			{
				switch (cEntry.Name)
				{
					case "m_bLooping": this.m_bLooping = (bool)cEntry.Value; break;
					case "m_cTintColor1": this.m_cTint.Color1 = (System.Drawing.Color)cEntry.Value; break;
					case "m_cTintColor2": this.m_cTint.Color2 = (System.Drawing.Color)cEntry.Value; break;
					case "m_cTintColor3": this.m_cTint.Color3 = (System.Drawing.Color)cEntry.Value; break;
				}
			}
		}

		/// <summary>
		/// Returns the type of the effect.
		/// </summary>
		public override NWN2_GameModelEnums.NWN2_SpecialEffectType EffectType	{ get { return NWN2_GameModelEnums.NWN2_SpecialEffectType.models; } }

		/// <summary>
		/// The file used to define the model.
		/// </summary>
		[ResourceEntry("MDB")]
		public override DaltaVex.IO.IResourceEntry DefinitionFile
		{
			get { return this.m_cDefinitionFile; }
			set { this.m_cDefinitionFile = value; }
		}

		/// <summary>
		/// The type of this resource.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override ushort ResourceType { get { return Utils.ObleLorTypes.GetResourceType("MDB"); } }


		/// <summary>
		/// Skeleton used by the model.
		/// </summary>
		[ResourceEntry("GR2")]
		public DaltaVex.IO.IResourceEntry SkeletonFile { get { return this.m_cSkeletonFile; } set { this.m_cSkeletonFile = value; } }

		/// <summary>
		/// SEF used by the model when playing an animation.
		/// </summary>
		[ResourceEntry("SEF")]
		public DaltaVex.IO.IResourceEntry SEFToPlayOnModel { get { return this.m_cSEFToPlayOnModel; } set { this.m_cSEFToPlayOnModel = value; } }

		/// <summary>
		/// Animation the model plays.
		/// </summary>
		public NWN2_AnimType AnimationToPlay { get { return this.m_eAnimationToPlay; } set { this.m_eAnimationToPlay = value; } }

		/// <summary>
		/// Whether the animation played by the model loops.
		/// </summary>
		public bool Looping { get { return this.m_bLooping; } set { this.m_bLooping = value; } }

		private OEITintSet m_cTint = new OEITintSet();
		public OEITintSet TintSet { get { return m_cTint; } set { m_cTint = value; } }

		/// <summary>
		/// Serializes the SEFModel.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// Names must match those read in the deserializing constructor.
			info.AddValue("m_cSkeletonFile", this.m_cSkeletonFile);
			info.AddValue("m_cSEFToPlayOnModel", this.m_cSEFToPlayOnModel);
			info.AddValue("m_eAnimationToPlay", this.m_eAnimationToPlay);
			info.AddValue("m_bLooping", this.m_bLooping);
			info.AddValue("m_cTintColor1", this.m_cTint.Color1);
			info.AddValue("m_cTintColor2", this.m_cTint.Color2);
			info.AddValue("m_cTintColor3", this.m_cTint.Color3);
		}

		/// <summary>
		/// Activates this event.
		/// </summary>
		public override void Activate(DaltaVex.NetDisplay.NetDisplayScene cScene, DaltaVex.NetDisplay.NetDisplayObject cFirstObject, DaltaVex.NetDisplay.NetDisplayObject cSecondObject, NWN2_Attach cFirstAttach, NWN2_Attach cSecondAttach)
		{
			// Removes the models of any earlier activation before new ones are made.
			this.Deactivate();

			// Order matters: loading fills NetDisplayObjects, which the animation and the model
			// SEF read, and the attach to the first object with a Position offset comes last.
			if (this.DefinitionFile != null && !(this.DefinitionFile is DaltaVex.IO.MissingResourceEntry))
			{
				// Load all the models for this SEFModel.
				this.ActivateLoadModels(cScene, cFirstObject, cSecondObject, cFirstAttach, cSecondAttach);

				// If there was an animation to play on the models, then let's get the ball rolling!
				this.ActivatePlayAnimation();

				// Some models need to play SEF effects as part of their animations - this accomodates that.
				this.ActivatePlayModelSEF();

				// Now attach it to the first object.
				NetDisplayManager.Instance.AttachObject(m_cModel, cFirstObject, cFirstAttach, DaltaVex.TORMERENMath.RHMatrix.Translation(Position));
			}
		}

		/// <summary>
		/// Loads the model for this SEF model.
		/// </summary>
		private void ActivateLoadModels(NetDisplayScene cScene, DaltaVex.NetDisplay.NetDisplayObject cFirstObject, DaltaVex.NetDisplay.NetDisplayObject cSecondObject, NWN2_Attach cFirstAttach, NWN2_Attach cSecondAttach)
		{
			// The model is registered in the scene and manager collections before its slots are
			// filled.
			m_cModel = new NetDisplayModel();
			m_cModel.ID = NetDisplayManager.Instance.NextObjectID;

			// For now we need to make people aware of us - not the most elegant solution.
			lock (cScene.Objects.SyncRoot)
			{
				cScene.Objects.Add(m_cModel);
			}

			lock (NetDisplayManager.Instance.Objects.SyncRoot)
			{
				NetDisplayManager.Instance.Objects.Add(m_cModel);
			}

			// First we need to determine where the model gets positioned in the viewport.
			Vector3 cTransform = (this.Position + this.ParentPosition);
			if (cFirstObject != null)
			{
				cTransform = cTransform + cFirstObject.Position;
			}

			// Only slot 0 is ever filled, and only when a skeleton file is set.
			NetDisplaySkeletonSlot[] cSkeletons = new NetDisplaySkeletonSlot[4];

			// We need as many model slots to fill a physical character.
			NetDisplayModelSlot[] cSlots = new NetDisplayModelSlot[39];

			// The first slot is always the skeleton, so add that in order to load all subsequent slots.
			if (this.SkeletonFile != null && !(this.SkeletonFile is DaltaVex.IO.MissingResourceEntry))
			{
				// This gives us the directory of the skeleton file and the name of the skeleton file as the ResRef.
				// This is done to make sure that subsequenct animations load on the proper skeleton.
				cSkeletons[0] = new NetDisplaySkeletonSlot(SkeletonFile.ResRef.Value, false, string.Empty, 1, string.Empty, string.Empty);
			}

			// Packet i fills model slot i; packets beyond the last slot are skipped.
			using (MDBFile cModel = new MDBFile(DefinitionFile.ResRef, MDBFileLoadFlags.Minimal))
			{
				if (cModel.Packets.Count > 0)
				{
					for (int i = 0; i < cModel.Packets.Count; i++)
					{
						NWN2_GameModelEnums.ModelPacketType iModelType = MDBUtils.GetPacketTypeForFourCC(cModel.Packets[i].PacketType);
						// Skin packets and unnamed packets leave their slot empty.
						if (i < cSlots.Length && iModelType != NWN2_GameModelEnums.ModelPacketType.Skin && cModel.Packets[i] is MDBNamedPacket)
						{
							MDBNamedPacket cNamedPacket = cModel.Packets[i] as MDBNamedPacket;
							// Only packets whose name gives LOD 0 or below are loaded; a name
							// giving LOD 1 leaves its slot empty.
							if (MDBUtils.GetLODForPacketName(cNamedPacket.Name) <= 0)
							{
								cSlots[i] = new NetDisplayModelSlot(DefinitionFile.ResRef.Value, cNamedPacket.Name, NWN2_GameModelEnums.NWN2_AnimatableSlot.SE_Body, iModelType, NWN2_Attach.Root);
							}
						}
					}
				}
			}

			lock (NetDisplayObjects.SyncRoot)
			{
				// Must be in NetDisplayObjects before ActivatePlayAnimation and
				// ActivatePlayModelSEF, which read this list.
				NetDisplayObjects.Add(m_cModel);
			}

			m_cModel.Update(cSlots, cSkeletons);

			// Indexes 0 to 38 are cast to body piece slots, one per model slot.
			for (int i = 0 ; i < 39; i++)
			{
				NetDisplayManager.Instance.AppearanceTint(m_cModel, (NWN2_GameModelEnums.NWN2_BodyPieceSlot)i, this.TintSet);
			}
		}

		/// <summary>
		/// Loads and plays an animation on the models.
		/// </summary>
		private void ActivatePlayAnimation()
		{
			NetDisplayObjectCollection cObjects = new NetDisplayObjectCollection();
			foreach (NetDisplayObject cObject in this.NetDisplayObjects)
			{
				// Only model entries are animated.
				if (cObject is DaltaVex.NetDisplay.NetDisplayModel)
					cObjects.Add(cObject);
			}

			if (cObjects.Count > 0)
			{
				// The stance is set before the animation starts.
				NetDisplayManager.Instance.SetAnimationStance(cObjects, NWN2_AnimationStance.DualWield);
				// Looping is passed as its own argument; the Loop flag is set regardless of it.
				NetDisplayManager.Instance.AnimateObjects(cObjects, (int)this.AnimationToPlay, this.Looping, NWN2_AnimPlaybackFlags.Forward | NWN2_AnimPlaybackFlags.Loop |
				                                                                                             NWN2_AnimPlaybackFlags.NotifyEvents | NWN2_AnimPlaybackFlags.UsePauser);
			}
		}

		/// <summary>
		/// Plays an SEF on the model.
		/// </summary>
		private void ActivatePlayModelSEF()
		{
			if (this.SEFToPlayOnModel != null && !(this.SEFToPlayOnModel is MissingResourceEntry))
			{
				SEFGroup cGroup = new SEFGroup();
				// The group read from the SEF resource plays on this event's first display object,
				// which is the model.
				cGroup.XmlUnserialize(this.SEFToPlayOnModel.GetStream(false));
				if (NetDisplayObjects.Count > 0)
				{
					cGroup.FirstObject = NetDisplayObjects[0];
				}
				// The group is queued rather than added to Groups, so the manager's update thread
				// picks it up. Parent.Manager is set only while the parent group sits in a
				// manager's Groups.
				lock (Parent.Manager.GroupsToAdd.SyncRoot)
				{
					Parent.m_cChildGroup = cGroup;
					Parent.Manager.GroupsToAdd.Add(cGroup);
				}

				// Pairs with the GetStream call above, once the group has been read.
				this.SEFToPlayOnModel.Release();
			}
		}

		/// <summary>
		/// Deactivates this event.
		/// </summary>
		public override void Deactivate()
		{
			// Each entry is cast to NetDisplayModel, so an entry of any other type would throw
			// here. Manager removal happens only for models still in a scene.
			foreach (DaltaVex.NetDisplay.NetDisplayModel cModel in this.NetDisplayObjects)
			{
				if (cModel != null && cModel.Scene != null)
				{
					lock (cModel.Scene.Objects.SyncRoot)
					{
						cModel.Scene.Objects.Remove(cModel);
					}

					lock (NetDisplayManager.Instance.Objects.SyncRoot)
					{
						NetDisplayManager.Instance.Objects.Remove(cModel);
					}
				}
			}

			NetDisplayObjects.Clear();
		}

		/// <summary>
		/// Convers the stuff in this SEFModel to XML values.
		/// </summary>
		public override void XmlSerialize(System.Xml.XmlDocument cDocument, System.Xml.XmlNode cParent)
		{
			base.XmlSerialize(cDocument, cParent);
			// Resource entries are written as ResRefs and resolved back through ResourceManager
			// with the GR2 and SEF types on reading.
			Utils.XmlUtils.WriteValue(cDocument, cParent, "Skeleton",			DaltaVex.IO.ResourceEntry.SafeResRef(this.SkeletonFile));
			Utils.XmlUtils.WriteValue(cDocument, cParent, "SEFToPlayOnModel",	DaltaVex.IO.ResourceEntry.SafeResRef(this.SEFToPlayOnModel));
			Utils.XmlUtils.WriteValue(cDocument, cParent, "AnimationToPlay",	(int)m_eAnimationToPlay);
			Utils.XmlUtils.WriteColor(cDocument, cParent, "TintColor1", this.TintSet.Color1);
			Utils.XmlUtils.WriteColor(cDocument, cParent, "TintColor2", this.TintSet.Color2);
			Utils.XmlUtils.WriteColor(cDocument, cParent, "TintColor3", this.TintSet.Color3);
			// Written as 1 or 0; reading treats any nonzero value as true.
			Utils.XmlUtils.WriteValue(cDocument, cParent, "Looping",	(this.Looping ? 1 : 0));
		}

		/// <summary>
		/// Converts the stuff in this SEFModel from XML values.
		/// </summary>
		public override void XmlUnserialize(System.Xml.XmlDocument cDocument, System.Xml.XmlNode cParent)
		{
			base.XmlUnserialize(cDocument, cParent);

			TORMERENXmlReader cReader = new TORMERENXmlReader(cDocument, cParent);
			this.SkeletonFile =	DaltaVex.IO.ResourceManager.Instance.GetEntry(new Utils.OEIResRef(cReader.ReadString("Skeleton")), Utils.ObleLorTypes.GetResourceType("GR2"));
			this.SEFToPlayOnModel =	DaltaVex.IO.ResourceManager.Instance.GetEntry(new Utils.OEIResRef(cReader.ReadString("SEFToPlayOnModel")), Utils.ObleLorTypes.GetResourceType("SEF"));
			this.AnimationToPlay =	(NWN2_AnimType)cReader.ReadInt("AnimationToPlay");
			// A missing tint colour loads as White.
			if (cReader.Exists("TintColor1")) this.TintSet.Color1 = cReader.ReadColor("TintColor1");
			else this.TintSet.Color1 = System.Drawing.Color.White;
			if (cReader.Exists("TintColor2")) this.TintSet.Color2 = cReader.ReadColor("TintColor2");
			else this.TintSet.Color2 = System.Drawing.Color.White;
			if (cReader.Exists("TintColor3")) this.TintSet.Color3 = cReader.ReadColor("TintColor3");
			else this.TintSet.Color3 = System.Drawing.Color.White;
			// Without a Looping value, the current setting is kept.
			if (cReader.Exists("Looping"))		this.Looping =	(0 != cReader.ReadInt("Looping"));
		}
	}
}
