using System.ComponentModel;
using System;
using DaltaVex.IO;
using DaltaVex.UI;
using DaltaVex.Utils;
using DaltaVex.Effects;

using ManagedElectron;
using System.Numerics;
using DaltaVex.TORMERENMath;

namespace DaltaVex.NetDisplay
{
	#region Class: NetDisplaySEF
	/// <summary>
	/// Display object standing in for an SEFGroup. Moving it moves every display object of the
	/// group by the same amount.
	/// </summary>
	public class NetDisplaySEF: NetDisplayObject
	{
		
		#region Fields
		private SEFGroup m_cGroup;
		#endregion

        #region Properties
        //
        // The SEFGroup behind this NetDisplay object.
        //
        [ Browsable( false ) ]
        public SEFGroup SEF
        {
            get { return m_cGroup; }
            set { m_cGroup = value; }
        }
        #endregion

        #region Methods
        public NetDisplaySEF()
		{
            // Hooked for the object's whole lifetime. Moves before SEF is set are ignored.
            this.PositionChanged += new PositionChangedHandler(HandlePositionChanged);
		}

		public override NetDisplayType GetDisplayType()
		{
			return NetDisplayType.NETDISPLAY_TYPE_SEF;
		}

        #region Event Handlers
        //
        // Handle the SEF being moved!
        //
        private void HandlePositionChanged(object oSender,PositionChangedEventArgs eArgs)
        {
            // Exit if we're not initialized
            if ( SEF == null )
                return;

            // Move okay... let's start moving everything!  Since NetDisplay objects have pretty non-const
            // change event handling, we will calculate the difference in translation between the scene change
            // and the object change, and let the object tell us the new translation.
            NetDisplayObjectCollection cSceneObjects = SEF.GetAllNetDisplayObjects();
            // Delta against the group's old position. For example, new (5,0,0) minus old (2,0,0)
            // gives (3,0,0), applied to every object.
            Vector3 translation = (Vector3)eArgs.NewPosition - SEF.Position;

            NetDisplayManager manager = NetDisplayManager.Instance;

            // Each object's stored Position is shifted by the delta before the renderer is moved
            // by it, so a manager that sets the moved objects to the places the renderer reports
            // does not shift them a second time.
            foreach ( NetDisplayObject nObj in cSceneObjects )
                nObj.Position += translation;
            // Move
            manager.MoveObjects(cSceneObjects,ChangeType.Relative,false,translation);

            // Updated last. Doing it earlier would make the delta above zero.
            SEF.Position = (Vector3)eArgs.NewPosition;
        }
        #endregion

        //
        // Remove the SEF from the NetDisplay preview (if necessary) and add the GC group to be cleaned up.
        //
        public void RemoveSEF()
        {
            // Nothing to remove until a group is set.
            if ( SEF == null )
                return;

            // Remove all objects from the scene!
            NetDisplayManager.Instance.RemoveObjects(SEF.GetAllNetDisplayObjects());

            // Normal (not tagged) objects within SEFs are completely removed from the scene and are not recreated when the SEF is moved between multiple scenes,
            // so removing the above objects is sufficient for normal objects.  However, tagged objects within SEFs are only removed in such a way that they are
            // still able to be recreated - this happens when they are moved in and out of multiple scenes to stay visible - so we must add them manually to
            // cleanup.
            if ( Scene == null )
                return;

            // The group is queued on this object's scene's effects manager, so with no scene it is
            // never queued for cleanup.
            lock ( Scene.SpecialEffectsManager.GroupsToRemove.SyncRoot )
            {
                Scene.SpecialEffectsManager.GroupsToRemove.Add( SEF );
            }
        }

        #region Set Properties
        //
        // Sets all objects on the SEF's visibility
        //
        public void SetVisibleOnSEF(bool bVisible)
        {
            if ( SEF == null )
                return;

            // Only the group's display objects change visibility. The SEF object itself is
            // untouched.
            foreach ( NetDisplayObject nObj in SEF.GetAllNetDisplayObjects() )
                nObj.Visible = bVisible;
        }
        #endregion
        #endregion
	}
	#endregion
}
