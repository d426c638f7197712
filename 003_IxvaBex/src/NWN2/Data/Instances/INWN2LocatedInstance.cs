/*
 * Contract for instances that have a place in the scene: position, orientation, lock flags, group
 * membership and change callbacks. Each callback kind has both an instance handler and a static
 * handler as separate settable delegates.
 */
using DaltaVex.TORMERENMath;
using DaltaVex.Utils;
using IxvaBex.NWN2.Groups;
using System.Numerics;

namespace IxvaBex.NWN2.Data.Instances
{
    /// <summary>
    /// Carries one instance's three lock flags in a single call.
    /// </summary>
    public delegate void LockPropertiesChangedHandler(INWN2SituatedInstance cInstance, bool bZLock, bool bLockPosition, bool bStackable);

    public interface INWN2SituatedInstance
    {
        Vector3Ser Position { get; set; }
        [System.ComponentModel.ReadOnly( true )]
        RHQuaternion Orientation { get; set; }
        bool HeightLock { get; set; }
        bool PositionLock { get; set; }
        bool Stackable { get; set; }
        NWN2Group Group { get; set; }
        /// <summary>
        /// NWN2MoveInstanceAction restores and reapplies positions through this property instead of
        /// Position.
        /// </summary>
        Vector3Ser PositionNoSnap { get; set; }
        [System.ComponentModel.Browsable(false)]
        PositionChangedHandler InstancePositionChanged { get; set; }
        [System.ComponentModel.Browsable( false )]
        OrientationChangedHandler InstanceOrientationChanged { get; set; }
        [System.ComponentModel.Browsable( false )]
        LockPropertiesChangedHandler InstanceLockPropertiesChanged { get; set; }

        [System.ComponentModel.Browsable( false )]
        PositionChangedHandler StaticPositionChangedHandler { get; set; }
        [System.ComponentModel.Browsable( false )]
        OrientationChangedHandler StaticOrientationChangedHandler { get; set; }
        [System.ComponentModel.Browsable( false )]
        LockPropertiesChangedHandler StaticLockPropertiesChangedHandler { get; set; }
        /// <summary>
        /// Takes a System.Numerics Vector3, whereas the position properties use Vector3Ser.
        /// </summary>
        void SyncPosition(Vector3 cPosition);
    }
}
