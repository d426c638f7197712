using System;
using DaltaVex.Utils;

namespace DaltaVex.NetDisplay
{
	#region Class: NetDisplaySceneCollection
	/// <summary>
	/// A class to keep track of NetDisplayScenes - in a type-safe manner of course.
	/// </summary>
	public class NetDisplaySceneCollection: OEICollectionWithEvents
	{
        #region Properties
		//
		// An indexer to get the NetDisplayScene at the specified index...
		//
		public NetDisplayScene this [ int iIndex ]
		{
			get { return ( List[iIndex] as NetDisplayScene ); }
		}
        #endregion

        #region Methods

        #region Methods, reading
        //
		// Is the specified scene in this collection?
		//
		public bool Contains( NetDisplayScene cScene )
		{
			// Uses element equality, so the result depends on NetDisplayScene's Equals.
			return List.Contains( cScene );
		}

        //
        // Retrieve the scene from the list with the given ID.
        //
        public NetDisplayScene GetSceneByID( int iID )
        {
            // Linear scan. With duplicate IDs the first scene in list order wins.
            foreach ( NetDisplayScene scene in InnerList )
            {
                if ( scene.ID == iID )
                    return scene;
            }

            // No scene matches - return null
            return null;
        }

        //
        // Retrieve the scene from the list with the given Tag.
        //
        public NetDisplayScene GetSceneByTag( object oTag )
        {
            foreach ( NetDisplayScene scene in InnerList )
            {
                // == on object compares references. A boxed int tag, or an equal string held in a
                // different instance, will not match.
                if ( scene.Tag == oTag )
                    return scene;
            }

            // No scene matches - return null
            return null;
        }
        #endregion

        #region Methods, modifying
        //
		// Add a Scene into the collection... 
		//
		public int Add( NetDisplayScene cScene )
		{
			// Returns the index the scene was stored at.
			return List.Add( cScene );
		}

        //
		// Remove the specified scene from the list...
		//
		public NetDisplayScene Remove( NetDisplayScene cScene )
		{
			// A scene not in the list is ignored. The argument is returned either way.
			if ( List.Contains( cScene) )
				List.Remove( cScene );

            return cScene;
		}

		//
		// Remove the specified scene from the list...
		//
		public NetDisplayScene Remove( int iIndex )
		{
			// Read before RemoveAt so the removed scene can be returned.
			NetDisplayScene cScene = this[iIndex];
			List.RemoveAt( iIndex );

			return cScene;
		}
        #endregion

        #endregion
	}
	#endregion
}
