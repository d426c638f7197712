using System;
using System.ComponentModel;
using System.Numerics;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Groups;
using DaltaVex.Utils;
using DaltaVex.IO.GFF;
using DaltaVex.TORMERENMath;

namespace IxvaBex.NWN2.Data.Templates
{
	#region NWN2EncounterSpawnPoint
	/// <summary>
	/// Encapsulates an encounter spawn point.
	/// </summary>
	[Serializable]
	public class NWN2EncounterSpawnPoint : INWN2SituatedInstance
	{
		#region Object Methodss
		/// <summary>
		/// Overriden to display the value as a string.
		/// </summary>
		/// <returns>The string representation of the object.</returns>
		public override string ToString()
		{
			// Formats the position as "(X, Y, Z)".
			return "(" + m_cSituatedData.Position.X + ", " + m_cSituatedData.Position.Y + ", " + m_cSituatedData.Position.Z + ")";
		}
		#endregion

		#region Static Methods

		/// <summary>
		/// Instance look for the static events
		/// </summary>
		static public event PositionChangedHandler StaticPositionChanged;

		/// <summary>
		/// Instance look for the static events
		/// </summary>
		static public event OrientationChangedHandler StaticOrientationChanged;

		/// <summary>
		/// Instance look for the static events
		/// </summary>
		static public event LockPropertiesChangedHandler StaticLockPropertiesChanged;
		#endregion

		#region Properties

        /// <summary>
        /// Gets/sets whether the object's height is locked.
        /// </summary>
        public bool HeightLock
        {
            get { return m_cSituatedData.HeightLock; }
            set
            {
                m_cSituatedData.HeightLock = value;
                // The instance handler runs before the static one. Both receive the full lock
                // state after the change, not just the flag that changed. Every set raises both
                // events, even when the value is unchanged.
                if (null != this.InstanceLockPropertiesChanged)
                {
                    InstanceLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
                }
                if (null != NWN2EncounterSpawnPoint.StaticLockPropertiesChanged)
                {
                    StaticLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
                }
            }
        }
        /// <summary>
        /// Gets/sets whether the object's position is locked.
        /// </summary>
        /// <remarks>Owning properties should enforce position locks in thier setters.
        /// i.e. If position is locked you shouldn't be able to set the position of the object!</remarks>
        public bool PositionLock
        {
            get { return m_cSituatedData.PositionLock; }
            set
            {
                // The value is stored before the handlers run, so they read the new state.
                m_cSituatedData.PositionLock = value;
                if (null != this.InstanceLockPropertiesChanged)
                {
                    InstanceLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
                }
                if (null != StaticLockPropertiesChanged)
                {
                    StaticLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
                }
            }
        }
        #region NoEditor

        /// <summary>
        /// Gets/sets whether the object is stackable.
        /// </summary>
        [Browsable(false)]
        public bool Stackable
        {
            get { return m_cSituatedData.Stackable; }
            set
            {
                // Stackable changes are reported through the same lock event as HeightLock and
                // PositionLock.
                m_cSituatedData.Stackable = value;
                if (null != this.InstanceLockPropertiesChanged)
                {
                    InstanceLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
                }
                if (null != StaticLockPropertiesChanged)
                {
                    StaticLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
                }
            }
        }

        /// <summary>
        /// Gets/sets the object's position in the world.
        /// </summary>
        [Browsable(false)]
        [TypeConverter(typeof(Vector3TypeConverter))]
        public Vector3Ser Position
        {
            get { return m_cSituatedData.Position; }
            set
            {
                // The old value is captured before assignment so the event args can carry both
                // positions.
                Vector3 oldValue = (Vector3)m_cSituatedData.Position;
                m_cSituatedData.Position = value;
                if (null != this.InstancePositionChanged)
                {
                    // The third argument is !HeightLock, so a height-locked point reports false
                    // here. PositionNoSnap always passes false, and that is the only difference
                    // between the two setters.
                    InstancePositionChanged(this, new PositionChangedEventArgs(oldValue, (Vector3)m_cSituatedData.Position, !HeightLock));
                }

                if (null != StaticPositionChanged)
                {
                    StaticPositionChanged(this, new PositionChangedEventArgs(oldValue, (Vector3)m_cSituatedData.Position, !HeightLock));
                }
            }
        }

        /// <summary>
        /// Gets/sets the object's position in the world without snapping.
        /// </summary>
        [TypeConverter(typeof(Vector3TypeConverter))]
        public Vector3Ser PositionNoSnap
        {
            get { return m_cSituatedData.Position; }
            set
            {
                Vector3 oldValue = (Vector3)m_cSituatedData.Position;
                m_cSituatedData.Position = value;
                if (null != this.InstancePositionChanged)
                {
                    InstancePositionChanged(this, new PositionChangedEventArgs(oldValue, (Vector3)m_cSituatedData.Position, false));
                }

                if (null != StaticPositionChanged)
                {
                    StaticPositionChanged(this, new PositionChangedEventArgs(oldValue, (Vector3)m_cSituatedData.Position, false));
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets/sets the object's orientation in the world.
        /// </summary>
        [ReadOnly(true)]
        public RHQuaternion Orientation
        {
            get { return m_cSituatedData.Orientation; }
            set
            {
                // The old orientation is captured before assignment for the event args.
                RHQuaternion oldValue = m_cSituatedData.Orientation;
                m_cSituatedData.Orientation = value;
                if (null != this.InstanceOrientationChanged)
                {
                    InstanceOrientationChanged(this, new OrientationChangedEventArgs(oldValue, m_cSituatedData.Orientation));
                }
                if (null != StaticOrientationChanged)
                {
                    StaticOrientationChanged(this, new OrientationChangedEventArgs(oldValue, m_cSituatedData.Orientation));
                }
            }
        }
        /// <summary>
        /// Instance look if values in situated change.
        /// </summary>
        [Browsable(false)]
        public PositionChangedHandler InstancePositionChanged
        {
            // These handlers live in fields marked NonSerialized, so they are null after
            // deserialization and must be attached again.
            get { return m_cPositionChanged; }
            set { m_cPositionChanged = value; }
        }
        /// <summary>
        /// Instance look if values in situated change.
        /// </summary>
        [Browsable(false)]
        public OrientationChangedHandler InstanceOrientationChanged
        {
            get { return m_cOrientationChanged; }
            set { m_cOrientationChanged = value; }
        }
        /// <summary>
        /// Instance look if values in situated change.
        /// </summary>
        [Browsable(false)]
        public LockPropertiesChangedHandler InstanceLockPropertiesChanged
        {
            get { return m_cLockPropertiesChanged; }
            set { m_cLockPropertiesChanged = value; }
        }

        #region INWN2SituatedInstance Members

        /// <summary>
        /// Static version of the position change event
        /// </summary>
        [Browsable(false)]
        public PositionChangedHandler StaticPositionChangedHandler
        {
            // Assigning through any instance replaces the shared static invocation list for every
            // spawn point. Assigning null removes all static handlers.
            get { return NWN2EncounterSpawnPoint.StaticPositionChanged; }
            set { NWN2EncounterSpawnPoint.StaticPositionChanged = value; }
        }

        /// <summary>
        /// Static version of the orientation change event
        /// </summary>
        [Browsable(false)]
        public OrientationChangedHandler StaticOrientationChangedHandler
        {
            get { return NWN2EncounterSpawnPoint.StaticOrientationChanged; }
            set { NWN2EncounterSpawnPoint.StaticOrientationChanged = value; }
        }

        /// <summary>
        /// static version of the lock properties change event
        /// </summary>
        [Browsable(false)]
        public LockPropertiesChangedHandler StaticLockPropertiesChangedHandler
        {
            get { return NWN2EncounterSpawnPoint.StaticLockPropertiesChanged; }
            set { NWN2EncounterSpawnPoint.StaticLockPropertiesChanged = value; }
        }

        #endregion

        /// <summary>
        /// The <see cref="IxvaBex.NWN2.Groups.NWN2Group"/> the item belongs to.
        /// </summary>
        public NWN2Group Group
        {
            get { return m_cGroup; }
            set { m_cGroup = value; }
        }
		#endregion

		#region Instance member
        /// <summary>
        /// This is the serialized state: position, orientation and the three lock flags all live
        /// here.
        /// </summary>
        NWN2SituatedInstanceData m_cSituatedData = new NWN2SituatedInstanceData();
        #endregion

		#region Non-Serialized Data
		/// <summary>
		/// Handlers and Group are not serialized and come back null after deserialization.
		/// </summary>
		[NonSerialized]
		private PositionChangedHandler m_cPositionChanged;
		[NonSerialized]
		private OrientationChangedHandler m_cOrientationChanged;
        [NonSerialized]
        private LockPropertiesChangedHandler m_cLockPropertiesChanged;
		[NonSerialized]
		[Browsable(false)]
		private NWN2Group m_cGroup;
		#endregion

		#region Serialization Methods
		/// <summary>
		/// Creates an <see cref="NWN2EncounterSpawnPoint"/> from a struct.
		/// </summary>
		/// <param name="cStruct">The struct to read from.</param>
		/// <returns>The populated <see cref="NWN2EncounterSpawnPoint"/> object.</returns>
		public static NWN2EncounterSpawnPoint CreateFromStruct(GFFStruct cStruct)
		{
			NWN2EncounterSpawnPoint cSpawnPoint = new NWN2EncounterSpawnPoint();
			// This goes through the Position setter, so instance and static handlers fire during
			// load. The old value passed is that of a freshly constructed point.
			cSpawnPoint.Position = (Vector3Ser)GFFStruct.GetVector3(cStruct, "X", "Y", "Z");
			// A missing orientation field loads as 0. The angle is applied as a rotation about the
			// -Z axis.
			float fOrientation = cStruct.GetFloatSafe(OEIGFFDefines.Orientation, 0);

            // past RH Z-up orientation
            cSpawnPoint.Orientation = RHQuaternion.RotationAxis(new Vector3(0, 0, -1), fOrientation);
			return cSpawnPoint;
		}

		public GFFStruct SaveToStruct()
		{
            GFFStruct cStruct = GFFStruct.SaveVector3((Vector3)Position, "X", "Y", "Z");
            Vector3 vNorthVector = new Vector3(0, 1, 0);   // mirror reflect into LH space
            // The north vector (0,1,0) is rotated and its heading measured with Atan2. Subtracting
            // π/2 makes north read as 0. Example: identity orientation gives (0,1,0), Atan2(1,0) =
            // π/2, and π/2 − π/2 = 0. The result lies in (−3π/2, π/2].
            vNorthVector = Orientation.TransformCoordinate(vNorthVector);
            float fOrientation = (float)Math.Atan2(vNorthVector.Y, vNorthVector.X) - (float)(Math.PI / 2);

			cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.Orientation, fOrientation));

			return cStruct;
		}

        /// <summary>
        /// Syncs the position without fireing off an event to say the position changed
        /// </summary>
        /// <param name="cPosition"></param>
        public void SyncPosition(Vector3 cPosition)
        {
            // This writes straight to the situated data, so no handler fires. Listeners keep their
            // previous view of the position.
            m_cSituatedData.Position = (Vector3Ser)cPosition;
        }
		#endregion
	}
	#endregion
}
