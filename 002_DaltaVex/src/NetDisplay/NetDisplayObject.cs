using System;
using System.Numerics;
using DaltaVex.Utils;
using DaltaVex.TORMERENMath;
using ManagedElectron;
using NWN2_GameModelEnums;
using System.ComponentModel;
using System.Drawing.Design;

namespace DaltaVex.NetDisplay
{
	/// <summary>
	/// Summary description for NetDisplayObject.
	/// </summary>
	public abstract class NetDisplayObject
	{
		/// <summary>
		/// This object's instance ID
		/// </summary>
		private int m_iID;
		
		/// <summary>
		/// Which object this object is now "underneath"
		/// </summary>
		private int m_iHookedToID = -1;
		/// <summary>
		/// An arbitrary index assigned by the application
		/// </summary>
		private int m_iUserIndex;

		/// <summary>
		/// The orientation quaternion for the object.
		/// </summary>
		private RHQuaternion m_cOrientation = RHQuaternion.Identity;

		/// <summary>
		/// The model position
		/// </summary>
		private System.Numerics.Vector3 m_cPosition;
		
		/// <summary>
		/// Is the model visible?
		/// </summary>
		private bool m_bVisible = true;

		/// <summary>
		/// The display name of the object.
		/// </summary>
		private string m_sDisplayName = string.Empty;

		/// <summary>
		/// The model scale
		/// </summary>
		private System.Numerics.Vector3 m_cScale = new System.Numerics.Vector3(1.0f, 1.0f, 1.0f);

		/// <summary>
		/// Is the model selectable by the mouse?
		/// </summary>
		private bool m_bSelectable = true;

		/// <summary>
		/// The application "tag" (e.g. the 3resources::Base^)
		/// </summary>
		private object m_oTag;

		/// <summary>
		/// The scene of which the model is apart
		/// </summary>
		private NetDisplayScene m_cScene;

		/// <summary>
		/// The type of the object
		/// </summary>
		public abstract NetDisplayType GetDisplayType();

		/// <summary>
		/// The Instance ID of the display object
		/// </summary>
		[ReadOnly(true)]
		public int ID
		{
			get {return m_iID;}
			set {m_iID = value;}
		}

		/// <summary>
		/// The instance ID of the node this display object
		/// is animated with
		/// </summary>
		[ReadOnly(true)]
		public int HookedToID
		{
			// Starts at -1 until a caller sets it.
			get {return m_iHookedToID;}
			set {m_iHookedToID = value;}
		}

		/// <summary>
		/// User index of the display object
		/// </summary>
		[ReadOnly(true)]
		public int UserIndex
		{
			get {return m_iUserIndex;}
			set {m_iUserIndex = value;}
		}

		/// <summary>
		/// The display object's name
		/// </summary>
		[ReadOnly(true)]
		public string DisplayName
		{
			get {return m_sDisplayName;}
			set {m_sDisplayName = value;}
		}

		/// <summary>
		/// Is the model selectable by the mouse?
		/// </summary>
		public bool Selectable
		{
			get {return m_bSelectable;}
			set {m_bSelectable = value;}
		}

		/// <summary>
		/// The display object's current position
		/// </summary>
		[TypeConverter(typeof(Vector3TypeConverter))]
		public System.Numerics.Vector3 Position
		{
			get {return m_cPosition;}
			set
			{
				// The old value is kept so listeners get both. The event fires on every set, even
				// an equal one, and no message goes to the display manager from here.
				System.Numerics.Vector3 cOldPosition = m_cPosition;
				m_cPosition = value;

				if (PositionChanged != null)
					PositionChanged(this, new PositionChangedEventArgs(cOldPosition, value, true));
			}
		}

		/// <summary>
		/// The display object's current orientation
		/// </summary>
		[ReadOnly(true)]
		public RHQuaternion Orientation
		{
			get {return m_cOrientation;}
			set
			{
				RHQuaternion cOldOrientation = m_cOrientation;
				m_cOrientation = value;
				// Only the stored copy is normalized, so reading back can differ from the value
				// assigned.
				m_cOrientation.Normalize();

				if (OrientationChanged != null)
					OrientationChanged(this, new OrientationChangedEventArgs(cOldOrientation, value));
			}
		}

		/// <summary>
		/// Show or hide this object
		/// </summary>
		public bool Visible
		{
			get {return m_bVisible;}
			set
			{
				// no redundant msgs
				if (m_bVisible != value)
				{
					// Show and hide go out for the whole object, with false and a default body
					// piece.
					if (value)
					{
						NetDisplayManager.Instance.ShowObject(this, false, default(NWN2_BodyPieceSlot));
					}
					else
					{
						NetDisplayManager.Instance.HideObject(this, false, default(NWN2_BodyPieceSlot));                        
					}
				}

				// Stored after any message, and on every set.
				m_bVisible = value;
			}
		}

		/// <summary>
		/// The display object's current scale
		/// </summary>
		[TypeConverter(typeof(Vector3TypeConverter))]
		public System.Numerics.Vector3 Scale
		{
			get {return m_cScale;}
			set {
				// Unlike Visible, every set sends a message, even when the scale is unchanged.
				m_cScale = value;
                NetDisplayManager.Instance.SetObjectScale(this, m_cScale);
			}
		}

		/// <summary>
		/// Application tag
		/// </summary>
		public object Tag
		{
			get {return m_oTag;}
			set {m_oTag = value;}
		}

		/// <summary>
		/// The scene of which the model is apart
		/// </summary>
		[Browsable(false)]
		public NetDisplayScene Scene
		{
			get {return m_cScene;}
			set {m_cScene = value;}
		}

		/// <summary>
		/// The object's position changed
		/// </summary>
		[Browsable(false)]
		public event PositionChangedHandler PositionChanged;

		/// <summary>
		/// The object's orientation changed
		/// </summary>
		[Browsable(false)]
		public event OrientationChangedHandler OrientationChanged;

		/// <summary>
		/// Constructor
		/// </summary>
		public NetDisplayObject()
		{

		}

		/// <summary>
		/// Sync the position without sending a message--please do not use this unless you know what you are doing
		/// </summary>
		/// <param name="cNewPosition" type="Vector">new position</param>
		public void SyncPosition(System.Numerics.Vector3 cNewPosition)
		{
			// Writes only the field: PositionChanged is not raised, so listeners keep the old
			// position.
			m_cPosition = cNewPosition;
		}
	}
}
