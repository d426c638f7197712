using System;
using DaltaVex.Utils;

namespace DaltaVex.NetDisplay
{
	/// <summary>
	/// Collection class of transforms
	/// </summary>
	public class NetDisplayObjectCollection : OEICollectionWithEvents
	{
		/// <summary>
		/// Get when index is used on collection
		/// </summary>
		public NetDisplayObject this[int iIndex]
		{
			get {return List[iIndex] as NetDisplayObject;}
		}

		/// <summary>
		/// Default Constructor
		/// </summary>
		public NetDisplayObjectCollection()
		{

		}

		/// <summary>
		/// convenience constructor
		/// </summary>
		/// <param name="cObjects">a list of object args</param>
		public NetDisplayObjectCollection(params object[] cObjects)
		{
			// Collections are merged and display objects added once; any other argument type is
			// ignored. Passing the same model twice yields one entry.
			foreach (object cObject in cObjects)
			{
				if (cObject is NetDisplayObjectCollection)
				{
					MergeCollection( cObject as NetDisplayObjectCollection );
				}
				if (cObject is NetDisplayObject)
				{
					NetDisplayObject cClum = cObject as NetDisplayObject;
					if (!Contains(cClum))
						Add(cClum);
				}
			}
		}

		/// <summary>
		/// Add a transform object to collection
		/// </summary>
		/// <param name="cObject">Object to Add</param>
		/// <returns>Index of Created Object</returns>
		public int Add(NetDisplayObject cObject)
		{
			// No duplicate check here, unlike the convenience constructor and MergeCollection.
			return List.Add(cObject);
		}

		/// <summary>
		/// Add the objects of another collection that are not yet in this one
		/// </summary>
		/// <param name="cObjects">Collection of transform objects to Add</param>
		public void MergeCollection(NetDisplayObjectCollection cObjects)
		{
			foreach ( NetDisplayObject cObj in cObjects )
			{
				if ( !Contains(cObj) ) Add(cObj);				
			}
		}

		/// <summary>
		/// Remove a transform
		/// </summary>
		/// <param name="cObject">Transform to be removed</param>
		/// <returns>Transform</returns>
		public NetDisplayObject Remove(NetDisplayObject cObject)
		{
			// An object that is absent is ignored and still returned.
			if (List.Contains(cObject))
				List.Remove(cObject);

			return cObject;
		}

		/// <summary>
		/// Remove an transform
		/// </summary>
		/// <param name="iIndex">Zero based index of Transform</param>
		/// <returns>The Index Transform</returns>
		public NetDisplayObject Remove(int iIndex)
		{
			// Read before removal so it can be returned; an out-of-range index throws.
			NetDisplayObject cObject = this[iIndex];
			List.RemoveAt(iIndex);

			return cObject;
		}

		/// <summary>
		/// Check if an object is in the collection
		/// </summary>
		/// <param name="cObject"></param>
		/// <returns>bool</returns>
		public bool Contains(NetDisplayObject cObject)
		{
			return List.Contains(cObject);
		}

		/// <summary>
		/// Gets an object that has the specified tag
		/// </summary>
		/// <param name="oTag">The tag being searched for</param>
		/// <returns>returns object if found, null if not</returns>
		public NetDisplayObject GetObjectByTag(object oTag)
		{
			lock (this.SyncRoot) // lock down the inner list
			{
				foreach (NetDisplayObject cObject in InnerList)
				{
					// == on object compares references, so an equal string or boxed value held in
					// a different instance does not match.
					if (cObject.Tag == oTag)
						return cObject;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the first object that has the specified criteria
		/// </summary>
		/// <param name="oTag">Tag to search for</param>
		/// <returns>An object if found</returns>
		public NetDisplayObject GetObjectByTag(object oTag, int iUserIndex)
		{
			lock (this.SyncRoot) // lock down the inner list
			{
				foreach (NetDisplayObject cObject in InnerList)
				{
					// Returns the first object matching both the tag reference and the user index.
					if (cObject.Tag == oTag && cObject.UserIndex == iUserIndex)
						return cObject;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets all objects with a given tag
		/// </summary>
		/// <param name="oTag">Tag to search for</param>
		/// <returns>A collection of objects</returns>
		public NetDisplayObjectCollection GetObjectsByTag(object oTag)
		{
			// The result is a new collection; removing from it leaves this one unchanged.
			NetDisplayObjectCollection cObjects = new NetDisplayObjectCollection();
			
			lock (this.SyncRoot) // lock down the inner list
			{
				foreach (NetDisplayObject cObject in InnerList)
				{
					if (cObject.Tag == oTag)
						cObjects.Add(cObject);
				}

				return cObjects;
			}
		}

		/// <summary>
		/// Return an object based on the id
		/// </summary>
		public NetDisplayObject GetObjectByID(int iID)
		{
			lock (this.SyncRoot) // lock down the inner list
			{
				foreach (NetDisplayObject cObject in InnerList)
				{
					if (cObject.ID == iID)
						return cObject;
				}
			}

			return null;
		}

		/// <summary>
		/// Quickly pull together a list of tags to send
		/// to an app
		/// </summary>
		/// <returns>See names</returns>
		public System.Collections.ArrayList GetTags()
		{
			System.Collections.ArrayList cResults = new System.Collections.ArrayList();

			foreach (NetDisplayObject cObject in InnerList)
			{
				// Untagged objects are skipped, so the result can be shorter than the collection.
				if (cObject.Tag != null)
					cResults.Add(cObject.Tag);
			}

			return cResults;
		}
	}
}
