using System;
using System.ComponentModel;
using DaltaVex.Utils;
using ManagedElectron;
using NWN2_GameModelEnums;
using Sano.PersonalProjects.ColorPicker.Controls;

namespace DaltaVex.NetDisplay
{
	/// <summary>
	/// Summary description for NetDisplayModel.
	/// </summary>
	public class NetDisplayModel : NetDisplayObject
	{
		/// <summary>
		/// Skeletons
		/// </summary>
		private NetDisplaySkeletonSlot[] m_cSkeletons = new NetDisplaySkeletonSlot[4];

		/// <summary>
		/// Models
		/// </summary>
		private NetDisplayModelSlot[] m_cModels = new NetDisplayModelSlot[39];

		/// <summary>
		/// The saved pose for the model (during the current frame only)
		/// </summary>
		private NWN2_AnimationStance m_eStance;

		/// <summary>
		/// Is this model associated with a creature geometry object? (With walkmesh adjust?)
		/// </summary>
		private bool m_bAffectsWalkmesh = false;

		/// <summary>
		/// The collections to which attachments are attached.
		/// </summary>
		private TORMERENGenericCollectionWithEvents<AttachmentObjectMatrixTuple>[] m_cAttachments = new TORMERENGenericCollectionWithEvents<AttachmentObjectMatrixTuple>[28];

		/// <summary>
		/// The model slots
		/// </summary>
		[Browsable(false)]
		public NetDisplayModelSlot[] Models
		{
			get {return m_cModels;}
		}

		/// <summary>
		/// The animation stance of the model
		/// </summary>
		public NWN2_AnimationStance Stance
		{
			get {return m_eStance;}
			set
			{
				// Equal values send nothing. A real change reaches the manager wrapped alone in a
				// collection, since SetAnimationStance takes a collection.
				if (m_eStance != value)
				{
					m_eStance = value;
					NetDisplayManager.Instance.SetAnimationStance(new NetDisplayObjectCollection(this), m_eStance);
				}
			}
		}

		/// <summary>
		/// Does this model adjust the walkmesh?
		/// </summary>
		[Browsable(false)]
		public bool AffectsWalkmesh
		{
			get {return m_bAffectsWalkmesh;}
			set
			{
				// Only a real change is forwarded to the display manager, so setting the same
				// value again costs no message.
				if (m_bAffectsWalkmesh != value)
				{
					m_bAffectsWalkmesh = value;
					NetDisplayManager.Instance.SetAffectsWalkmesh(this, m_bAffectsWalkmesh);
				}
			}
		}

		/// <summary>
		/// The collections to which attachments are attached, one per attachment point.
		/// </summary>
		[Browsable(false)]
		public TORMERENGenericCollectionWithEvents<AttachmentObjectMatrixTuple>[] Attachments
		{
			get {return m_cAttachments;}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public NetDisplayModel()
		{
			// set up all the attachment point handlers
			SetupAttachmentHandlers();

			// set up all the model slots
			for (int i = 0; i < m_cModels.Length; i++)
			{
				// Slot i fills body piece i, so m_cModels holds one entry per NWN2_BodyPieceSlot
				// value from 0 to 38, and every later lookup indexes by that number.
				m_cModels[i] = new NetDisplayModelSlot(this, (NWN2_BodyPieceSlot)i);
			}

			// set up all the skeleton slots
			for (int iSkeleton = 0; iSkeleton < m_cSkeletons.Length; iSkeleton++)
			{
				// Skeleton slot i serves animatable slot i; GetSkeletonName and
				// GetBaseSkeletonName index by the enum value, so it must stay below 4.
				m_cSkeletons[iSkeleton] = new NetDisplaySkeletonSlot(this, (NWN2_AnimatableSlot)iSkeleton);
			}
		}

		/// <summary>
		/// Return the type to pass to the display system--
		/// </summary>
		/// <returns></returns>
		public override NetDisplayType GetDisplayType()
		{
			return NetDisplayType.NETDISPLAY_TYPE_MODEL;
		}

		/// <summary>
		/// Each of the 28 collections stands for one attachment point: its index in Attachments is
		/// the NWN2_Attach value sent when an object is inserted.
		/// </summary>
		private void SetupAttachmentHandlers()
		{
			// allocate the collections
			for (int i = 0; i < Attachments.Length; i++)
			{
				// Every collection is created before the handler loop below, which would otherwise
				// meet null entries.
				Attachments[i] = new TORMERENGenericCollectionWithEvents<AttachmentObjectMatrixTuple>();
			}

			// setup the delegates for all the collections
			foreach (TORMERENGenericCollectionWithEvents<AttachmentObjectMatrixTuple> list in Attachments)
			{
				list.Inserted += new TORMERENGenericCollectionWithEvents<AttachmentObjectMatrixTuple>.ChangeHandler(HandleAttachmentAdded);
				list.Removed += new TORMERENGenericCollectionWithEvents<AttachmentObjectMatrixTuple>.ChangeHandler(HandleAttachmentRemoved);				
			}
		}

		private void HandleAttachmentAdded(TORMERENGenericCollectionWithEvents<AttachmentObjectMatrixTuple> cList, int iIndex, AttachmentObjectMatrixTuple oValue)
		{
			
			// translate list to the x attach value
			int iType = 0;
			// Reference search from the raising collection back to its index; if none matches,
			// iType stays 0 and attach point 0 is sent.
			for (int j = 0; j < Attachments.Length; j++)
			{
				if (Attachments[j] == cList)
				{
					iType = j;
					break;
				}
			}

			// The tuple supplies both the object to attach and the matrix sent with it.
			NetDisplayManager.Instance.AttachObject(oValue.AttachmentObject, this, (NWN2_Attach)iType, oValue.AttachmentMatrix);
		}

		private void HandleAttachmentRemoved(TORMERENGenericCollectionWithEvents<AttachmentObjectMatrixTuple> cList, int iIndex, AttachmentObjectMatrixTuple oValue)
		{
			// attachment point is dissolved when the parent is set to null
			NetDisplayManager.Instance.AttachObject(oValue.AttachmentObject, null, (NWN2_Attach)iIndex, oValue.AttachmentMatrix);
		}

		/// <summary>
		/// Modify the visual model represented by this object
		/// using the attachment point system.
		/// </summary>
		/// <param name="iSlot">the slot on the model to fill</param>
		/// <param name="sFilename">The MDB file name</param>
		/// <param name="sPartName">The internal part name within the model</param>
		/// <param name="eSlot">The animatable slot to use</param>
		/// <param name="eType">The MDB collection to search</param>
		/// <param name="eAttach">the attachment point</param>
		public void ModifySlot(int iSlot, string sFilename, string sPartName, NWN2_AnimatableSlot eSlot, ModelPacketType eType, NWN2_Attach eAttach)
		{
			// Local slot state is written before the message so that Update compares against what
			// was last sent; iSlot must be 0 to 38.
			m_cModels[iSlot].Filename = sFilename;
			m_cModels[iSlot].PartName = sPartName;
			m_cModels[iSlot].Animatable = eSlot;
			m_cModels[iSlot].ModelType = eType;
			// Update resends this slot through this overload for as long as the flag stays true.
			m_cModels[iSlot].UsingAttachmentPoint = true;
			m_cModels[iSlot].AttachmentPoint = eAttach;
		
			NetDisplayManager.Instance.AppearanceModel(this, iSlot, sFilename, sPartName, eType, eSlot, eAttach);
		}

		/// <summary>
		/// Modify the visual model represented by this object
		/// using a spur/secondary point attachment point system.
		/// </summary>
		/// <param name="iSlot">the slot on the model to fill.</param>
		/// <param name="sFilename">The MDB file name.</param>
		/// <param name="sPartName">The internal part name within the model.</param>
		/// <param name="eSlot">The animatable slot to use.</param>
		/// <param name="eType">The MDB collection to search.</param>
		/// <param name="sBoneName">the attachment point</param>
		public void ModifySlot(int iSlot, string sFilename, string sPartName, NWN2_AnimatableSlot eSlot, ModelPacketType eType, string sBoneName)
		{
			m_cModels[iSlot].Filename = sFilename;
			m_cModels[iSlot].PartName = sPartName;
			m_cModels[iSlot].Animatable = eSlot;
			m_cModels[iSlot].ModelType = eType;
			// With the flag false, Update routes this slot back through the bone-name overload.
			m_cModels[iSlot].UsingAttachmentPoint = false;
			m_cModels[iSlot].AttachBoneName = sBoneName;

			NetDisplayManager.Instance.AppearanceModel(this, iSlot, sFilename, sPartName, eType, eSlot, sBoneName);
		}

		/// <summary>
		/// Modify the skeleton, for non-normal skeletons
		/// </summary>
		/// <param name="iSlot">The slot to fill--see the enum for NWN2_AnimatableSlot</param>
		/// <param name="sSkeletonName">Name of the skeleton</param>		
		/// <param name="bOffsetOff">If true, skip the model origin offset built into Electron</param>
		/// <param name="sBaseAnimationName">If non-null and non-empty, borrow the requested slot animation from this
		/// model filename instead of the named skeleton file</param>
		/// <param name="ucVariant">variant of skeleton to use.</param>
		public void ModifySkeleton(int iSlot, string sSkeletonName, bool bOffsetOff, string sBaseAnimationName, byte ucVariant, string sBaseSkeletonName, string sBaseCreatureName)
		{
			// iSlot must be 0 to 3; the slot keeps every argument so Update can detect changes
			// against it.
			m_cSkeletons[iSlot].SkeletonName = sSkeletonName;
			m_cSkeletons[iSlot].OffsetOff = bOffsetOff;
			// Base animations are used only for a non-null, non-empty name: null or "" gives
			// false, and this stored flag is the one sent to the manager.
			m_cSkeletons[iSlot].UseBaseAnims = (sBaseAnimationName != null && sBaseAnimationName != String.Empty);
			m_cSkeletons[iSlot].BaseAnimationName = sBaseAnimationName;
			m_cSkeletons[iSlot].Variant = ucVariant;
			m_cSkeletons[iSlot].BaseSkeletonName = sBaseSkeletonName;
			m_cSkeletons[iSlot].BaseCreatureName = sBaseCreatureName;

			NetDisplayManager.Instance.AppearanceSkeleton(this, iSlot, sSkeletonName, bOffsetOff, m_cSkeletons[iSlot].UseBaseAnims, sBaseAnimationName, ucVariant, sBaseSkeletonName, sBaseCreatureName);
		}

		/// <summary>
		/// Reach into the slots and get the filenames back out
		/// </summary>
		/// <param name="iSlot">the GUI list selection</param>
		/// <returns>filename if any</returns>
		public string GetModelSlotFilename(int iSlot)
		{
			// An out-of-range iSlot throws; a slot never filled returns String.Empty rather than
			// null.
			return m_cModels[iSlot].Filename;
		}

		/// <summary>
		/// Reach into the slots and get part names back out
		/// </summary>
		/// <param name="iSlot">the GUI list selection</param>
		/// <returns>part name if any</returns>
		public string GetModelSlotPartName(int iSlot)
		{
			return m_cModels[iSlot].PartName;
		}

		/// <summary>
		/// Reach into the slots and get skeletons back out
		/// </summary>
		/// <param name="eSlot">the GUI list selection</param>
		/// <returns>skeleton name if any</returns>
		public string GetSkeletonName(NWN2_AnimatableSlot eSlot)
		{
			// The enum value indexes the array directly, so values of 4 or more throw.
			return m_cSkeletons[(int)eSlot].SkeletonName;
		}

		/// <summary>
		/// Get the skeleton that serves as the pose source
		/// for a skeleton.
		/// </summary>
		/// <param name="eSlot">animatable slot of interest</param>
		/// <returns>pose source skeleton</returns>
		public string GetBaseSkeletonName(NWN2_AnimatableSlot eSlot)
		{
			return m_cSkeletons[(int)eSlot].BaseSkeletonName;
		}

		/// <summary>
		/// Push a set of appearance and pose changes
		/// </summary>
		/// <param name="cNewModels">The NLite-side parse of our data</param>
		/// <param name="cNewSkeletons">The NLite-side parse of our data</param>
		public void Update(NetDisplayModelSlot[] cNewModels, NetDisplaySkeletonSlot[] cNewSkeletons)
		{
			bool bChanged = false;
			// The bounds are fixed: cNewSkeletons needs at least 4 entries and cNewModels at least
			// 39, matching the array sizes.
			for (int i = 0; i < 4; i++)
			{
				// A null entry or an empty name means the slot should hold no skeleton.
				if (cNewSkeletons[i] != null && cNewSkeletons[i].SkeletonName != null && cNewSkeletons[i].SkeletonName != String.Empty)
				{
					// Names compare ignoring case, so "Foo" against "foo" counts as unchanged and
					// sends nothing.
					if (m_cSkeletons[i] == null || String.Compare(m_cSkeletons[i].SkeletonName, cNewSkeletons[i].SkeletonName, true) != 0
						|| m_cSkeletons[i].OffsetOff != cNewSkeletons[i].OffsetOff
						|| m_cSkeletons[i].UseBaseAnims != cNewSkeletons[i].UseBaseAnims
						|| String.Compare(m_cSkeletons[i].BaseAnimationName, cNewSkeletons[i].BaseAnimationName, true) != 0
						|| m_cSkeletons[i].Variant != cNewSkeletons[i].Variant
						|| String.Compare(m_cSkeletons[i].BaseSkeletonName, cNewSkeletons[i].BaseSkeletonName, true) != 0
						|| String.Compare(m_cSkeletons[i].BaseCreatureName, cNewSkeletons[i].BaseCreatureName, true) != 0)
					{
						ModifySkeleton(i, cNewSkeletons[i].SkeletonName, cNewSkeletons[i].OffsetOff, cNewSkeletons[i].BaseAnimationName,
							cNewSkeletons[i].Variant, cNewSkeletons[i].BaseSkeletonName, cNewSkeletons[i].BaseCreatureName);
						// Any skeleton change forces every model slot in the second loop to be
						// resent.
						bChanged = true;
					}
				}
				else if (m_cSkeletons[i].SkeletonName != string.Empty)
				{
					// Clearing goes out once: the stored name becomes empty, so the next Update
					// skips this slot. The variant resets to 1.
					ModifySkeleton(i, string.Empty, false, string.Empty, 1, string.Empty, string.Empty);
					bChanged = true;
				}
			}

			// rebuild slots as well
			for (int i = 0; i < 39; i++)
			{
				// A null entry means the slot should end up empty.
				if (cNewModels[i] != null)
				{
					// changing the skeleton invalidates EVERY other slot
					if (bChanged || String.Compare(m_cModels[i].Filename, cNewModels[i].Filename, true) != 0
						 || String.Compare(m_cModels[i].PartName, cNewModels[i].PartName, true) != 0
						 || m_cModels[i].Animatable != cNewModels[i].Animatable
						 || m_cModels[i].ModelType != cNewModels[i].ModelType
						 || m_cModels[i].UsingAttachmentPoint != cNewModels[i].UsingAttachmentPoint
						 || m_cModels[i].AttachmentPoint != cNewModels[i].AttachmentPoint
						 || m_cModels[i].AttachBoneName != cNewModels[i].AttachBoneName)
					{

						// The new descriptor's flag picks the overload, so a slot can switch
						// between an enum attach point and a bone name.
						if (cNewModels[i].UsingAttachmentPoint)
						{
							ModifySlot(i, cNewModels[i].Filename, cNewModels[i].PartName, cNewModels[i].Animatable,
								cNewModels[i].ModelType, cNewModels[i].AttachmentPoint);
						}
						else
						{
							ModifySlot(i, cNewModels[i].Filename, cNewModels[i].PartName, cNewModels[i].Animatable,
								cNewModels[i].ModelType, cNewModels[i].AttachBoneName);
						}
					}
				}
				else if (m_cModels[i].Filename != string.Empty || bChanged)
				{
					// An empty slot is cleared only while it still holds a file, or again after a
					// skeleton change, which invalidates every slot.
					ModifySlot(i, string.Empty, string.Empty, default(NWN2_AnimatableSlot),
						default(ModelPacketType), default(NWN2_Attach));
				}
			}
		}
	}
}
