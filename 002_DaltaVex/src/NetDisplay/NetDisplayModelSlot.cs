using System;
using System.IO;
using System.ComponentModel;
using DaltaVex.Utils;
using ManagedElectron;
using NWN2_GameModelEnums;

namespace DaltaVex.NetDisplay
{
	/// <summary>
	/// A descriptor for a model used in a Transform
	/// </summary>
	public class NetDisplayModelSlot
	{
		/// <summary>
		/// The MDB file to use to pull the object
		/// </summary>
		private string m_sFilename = String.Empty;

		/// <summary>
		/// The internal name of the specific model part
		/// within the MDB. Note that there can be multiple
		/// of these.
		/// </summary>
		private string m_sPartName = String.Empty;

		/// <summary>
		/// The animatable slot on the host model to use
		/// </summary>
		private NWN2_AnimatableSlot m_eSlot;

		/// <summary>
		/// The MDB search path for the operation
		/// </summary>
		private ModelPacketType m_eModelType;
		
		/// <summary>
		/// Should this node use an attachment point?
		/// </summary>
		private bool m_bUseAttachmentPoint = true;

		/// <summary>
		/// The host (aka parent) of this slot
		/// </summary>
		private NetDisplayModel m_cParent;

		/// <summary>
		/// The body piece slot this slot fills on the host
		/// </summary>
		private NWN2_BodyPieceSlot m_eModelSlot;

		/// <summary>
		/// the attachment point enumeration to use
		/// </summary>
		private NWN2_Attach m_eAttach;

		/// <summary>
		/// The secondary bone name
		/// </summary>
		private string m_sAttachBoneName = string.Empty;
		
		/// <summary>
		/// The filename of a model
		/// </summary>
		[Browsable(false)]
		public string Filename
		{
			get {return m_sFilename;}
			set {m_sFilename = value;}
		}

		/// <summary>
		/// The name of the model part within the file
		/// </summary>
		[Browsable(false)]
		public string PartName
		{
			get {return m_sPartName;}
			set {m_sPartName = value;}
		}

		/// <summary>
		/// the animatable slot
		/// </summary>
		[Browsable(false)]
		public NWN2_AnimatableSlot Animatable
		{
			get {return m_eSlot;}
			set {m_eSlot = value;}
		}

		/// <summary>
		/// MDB search path
		/// </summary>
		[Browsable(false)]
		public ModelPacketType ModelType
		{
			get {return m_eModelType;}
			set {m_eModelType = value;}
		}

		/// <summary>
		/// Should this node use an attachment point?
		/// </summary>
		[Browsable(false)]
		public bool UsingAttachmentPoint
		{
			get {return m_bUseAttachmentPoint;}
			set {m_bUseAttachmentPoint = value;}
		}

		/// <summary>
		/// the attachment point enumeration to use
		/// </summary>
		[Browsable(false)]
		public NWN2_Attach AttachmentPoint
		{
			get {return m_eAttach;}
			set {m_eAttach = value;}
		}

		[Browsable(false)]
		public string AttachBoneName
		{
			get {return m_sAttachBoneName;}
			set {m_sAttachBoneName = value;}
		}

		/// <summary>
		/// Show or hide
		/// </summary>
		[Browsable(false)]
		public bool Visible
		{
			// Write-only: it sends one show or hide message for this body piece and keeps no local
			// state to read back.
			set
			{
				if (value)
				{
					// Unlike NetDisplayObject.Visible, which passes false and a default slot, this
					// passes true and the slot's own body piece.
					NetDisplayManager.Instance.ShowObject(m_cParent, true, m_eModelSlot);
                }
                else
                {
					NetDisplayManager.Instance.HideObject(m_cParent, true, m_eModelSlot);
				}
			}
		}

		/// <summary>
		/// The diffuse material color of this slot.
		/// </summary>
		[Editor(typeof(Sano.PersonalProjects.ColorPicker.Controls.ColorPanelUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public System.Drawing.Color DiffuseMaterial
		{
			get 
			{
                // normal set/get plumbing==
                SynchronousNetDisplayManager xDisplay = NetDisplayManager.Instance as SynchronousNetDisplayManager;

				// Reset first so that a missing reply returns black rather than the last value
				// read by any slot; the scratch field is static and shared by all slots.
				ms_cScratchColor = System.Drawing.Color.Black;
				byte [] cResults = null;

                // we need to synchronize access here
                bool bCancel = false;
                // Reading requires NetDisplayManager.Instance to be a
                // SynchronousNetDisplayManager; with any other manager the as cast yields null and
                // this call throws. The request and its wait sit between Begin and End so the
                // reply is matched by iMessageID.
                xDisplay.BeginSynchronizedOperation(); // while we hold this
                // Called with false and no value, unlike the setter, which passes true and the new
                // colour.
                int iMessageID = xDisplay.ModelParameters(m_cParent, m_eModelSlot, NWN2_ModelParameterType.CB_MP_DIFFUSE, false); // get data
                
                // wait
				xDisplay.WaitForMessageSynchronous(NetDisplayMessageType.ModelParametersResults, out cResults, iMessageID);
                xDisplay.EndSynchronizedOperation();

				if (cResults != null)
				{
					// this is sketchy static parsing but it works
					HandleColorResults(cResults, ref bCancel);
				}

                // The value comes back through the static field that HandleColorResults fills.
                return ms_cScratchColor;
			}

			set 
            {
                // Bytes become 0..1 floats, for example R 255 gives 1.0 and R 51 gives 0.2; alpha
                // is not sent.
                NetDisplayManager.Instance.ModelParameters(m_cParent, m_eModelSlot,
                    NWN2_ModelParameterType.CB_MP_DIFFUSE, true, new System.Numerics.Vector3((float)(value.R / 255.0), (float)(value.G / 255.0), (float)(value.B / 255.0)));
            }
        }

		/// <summary>
		/// The specular color of this node
		/// </summary>
		[Editor(typeof(Sano.PersonalProjects.ColorPicker.Controls.ColorPanelUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public System.Drawing.Color SpecularMaterial
		{
			get 
            {
                SynchronousNetDisplayManager xDisplay = NetDisplayManager.Instance as SynchronousNetDisplayManager;

				// Same read sequence as DiffuseMaterial, asking for CB_MP_SPECULAR; a missing
				// reply gives black.
				ms_cScratchColor = System.Drawing.Color.Black;
				byte [] cResults = null;

                // we need to synchronize access here
                bool bCancel = false;
                xDisplay.BeginSynchronizedOperation(); // while we hold this
                int iMessageID = xDisplay.ModelParameters(m_cParent, m_eModelSlot, NWN2_ModelParameterType.CB_MP_SPECULAR, false); // get data
                
                // wait
				xDisplay.WaitForMessageSynchronous(NetDisplayMessageType.ModelParametersResults, out cResults, iMessageID);
                xDisplay.EndSynchronizedOperation();

				if (cResults != null)
				{
					// this is sketchy static parsing but it works
					HandleColorResults(cResults, ref bCancel);
				}

                return ms_cScratchColor;
			}
			
			set
            {
                // Same byte-to-float scaling as DiffuseMaterial; alpha is dropped.
                NetDisplayManager.Instance.ModelParameters(m_cParent, m_eModelSlot,
                    NWN2_ModelParameterType.CB_MP_SPECULAR, true, new System.Numerics.Vector3((float)(value.R / 255.0), (float)(value.G / 255.0), (float)(value.B / 255.0)));
            }
        }

		/// <summary>
		/// The specular power of this node
		/// </summary>
		public float Glossiness
		{
			get 
			{
                SynchronousNetDisplayManager xDisplay = NetDisplayManager.Instance as SynchronousNetDisplayManager;

				// Reset to 0 so a missing reply, or one without the glossiness tag, reads as 0.
				ms_fScratchFloat = 0.0f;
				byte [] cResults = null;

                // we need to synchronize access here
                bool bCancel = false;
                xDisplay.BeginSynchronizedOperation(); // while we hold this
                int iMessageID = xDisplay.ModelParameters(m_cParent, m_eModelSlot, NWN2_ModelParameterType.CB_MP_GLOSSINESS, false); // get data
                
                // wait
				xDisplay.WaitForMessageSynchronous(NetDisplayMessageType.ModelParametersResults, out cResults, iMessageID);
                xDisplay.EndSynchronizedOperation();

				if (cResults != null)
				{
					// this is sketchy static parsing but it works
					HandleGlossinessResults(cResults, ref bCancel);
				}

                return ms_fScratchFloat;
			}
			
			set { NetDisplayManager.Instance.ModelParameters(m_cParent, m_eModelSlot,
					NWN2_ModelParameterType.CB_MP_GLOSSINESS, true, value); }
		}

		/// <summary>
		/// The specular level of this model
		/// </summary>
		public float SpecularLevel
		{
			get 
			{
                SynchronousNetDisplayManager xDisplay = NetDisplayManager.Instance as SynchronousNetDisplayManager;

				// Same sequence as Glossiness; an unmatched reply reads as 0.
				ms_fScratchFloat = 0.0f;
				byte [] cResults = null;

                // we need to synchronize access here
                bool bCancel = false;
                xDisplay.BeginSynchronizedOperation(); // while we hold this
                int iMessageID = xDisplay.ModelParameters(m_cParent, m_eModelSlot, NWN2_ModelParameterType.CB_MP_SPECULARLEVEL, false); // get data
                
                // wait
				xDisplay.WaitForMessageSynchronous(NetDisplayMessageType.ModelParametersResults, out cResults, iMessageID);
                xDisplay.EndSynchronizedOperation();

				if (cResults != null)
				{
					// this is sketchy static parsing but it works
					HandleSpecularLevelResults(cResults, ref bCancel);
				}

                return ms_fScratchFloat;
			}
			
			set 
			{
                NetDisplayManager.Instance.ModelParameters(m_cParent, m_eModelSlot,
                    NWN2_ModelParameterType.CB_MP_SPECULARLEVEL, true, value);
            }
        }

		/// <summary>
		/// Handle a glossiness request
		/// </summary>
		/// <param name="cMessage">The message containing the glossiness</param>
		/// <param name="bCancel">ref if we should cancel or not.</param>
		private void HandleGlossinessResults(byte [] cMessage, ref bool bCancel)
		{
			if (bCancel)
				return;

			BinaryReader cReader = new BinaryReader(new MemoryStream(cMessage));

			// The first int is a type tag; only tag 3 is taken as glossiness, otherwise the
			// scratch value stays as reset.
			int iType = cReader.ReadInt32();
			if (iType == 3) {
				ms_fScratchFloat = cReader.ReadSingle();
			}
		}

		/// <summary>
		/// Handle a specular level request
		/// </summary>
		/// <param name="cMessage">The message containing the specular level</param>
		/// <param name="bCancel">ref if we should cancel or not.</param>
		private void HandleSpecularLevelResults(byte [] cMessage, ref bool bCancel)
		{
			if (bCancel)
				return;

			BinaryReader cReader = new BinaryReader(new MemoryStream(cMessage));

			int iType = cReader.ReadInt32();
			// Specular level replies must carry tag 2 to be read.
			if (iType == 2) {
				ms_fScratchFloat = cReader.ReadSingle();
			}
		}

		/// <summary>
		/// Handle a color request
		/// </summary>
		/// <param name="cMessage">The message containing the color</param>
		/// <param name="bCancel">ref if we should cancel or not.</param>
		private void HandleColorResults(byte [] cMessage, ref bool bCancel)
		{
			if (bCancel)
				return;

			BinaryReader cReader = new BinaryReader(new MemoryStream(cMessage));

			// The tag is read only to move past it; colour replies are accepted whatever it holds.
			int iType = cReader.ReadInt32();
			// Three floats in R, G, B order, scaled to bytes by truncation, so 0.5 gives 127. Each
			// must lie within 0..1: above 1 gives more than 255, which FromArgb rejects with an
			// exception.
			ms_cScratchColor = System.Drawing.Color.FromArgb((int)(cReader.ReadSingle() * 255), (int)(cReader.ReadSingle() * 255), (int)(cReader.ReadSingle() * 255));
		}

		/// <summary>
		/// scratch
		/// </summary>
		static float ms_fScratchFloat = 0.0f;
		/// <summary>
		/// Static, so every slot and every reader shares one value between the parse and the
		/// return.
		/// </summary>
		static System.Drawing.Color ms_cScratchColor = System.Drawing.Color.Black;

		/// <summary>
		/// Constructor
		/// </summary>
		public NetDisplayModelSlot(NetDisplayModel cParent, NWN2_BodyPieceSlot eSlot)
		{
			// Slots built here belong to a model and can forward visibility and material changes
			// for their body piece.
			m_cParent = cParent;
			m_eModelSlot = eSlot;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="sFilename">The MDB file name.</param>
		/// <param name="sPartName">The particular model within that MDB desired</param>
		/// <param name="eSlot">The animatable slot to use</param>
		/// <param name="eType">The MDB type and hence directory search path</param>
		/// <param name="eAttach">the attachment point</param>
		public NetDisplayModelSlot(string sFilename, string sPartName, NWN2_AnimatableSlot eSlot,
			ModelPacketType eType, NWN2_Attach eAttach)
		{
			// Descriptor form: the parent stays null and the body piece slot stays at its default.
			Filename = sFilename;
			PartName = sPartName;
			Animatable = eSlot;
			ModelType = eType;
			AttachmentPoint = eAttach;
			// Marks this descriptor for the NWN2_Attach overload of ModifySlot when Update applies
			// it.
			UsingAttachmentPoint = true;
		}

		/// <summary>
		/// Constructor; adapts for spurs and similar
		/// </summary>
		/// <param name="sFilename">The MDB file name.</param>
		/// <param name="sPartName">The particular model within that MDB desired</param>
		/// <param name="eSlot">The animatable slot to use</param>
		/// <param name="eType">The MDB type and hence directory search path</param>
		/// <param name="sAttachBone">the attachment point</param>
		public NetDisplayModelSlot(string sFilename, string sPartName, NWN2_AnimatableSlot eSlot,
			ModelPacketType eType, string sAttachBone)
		{
			Filename = sFilename;
			PartName = sPartName;
			Animatable = eSlot;
			ModelType = eType;
			AttachBoneName = sAttachBone;
			// Marks this descriptor for the bone-name overload; AttachmentPoint stays at its
			// default.
			UsingAttachmentPoint = false;
		}
	}
}
