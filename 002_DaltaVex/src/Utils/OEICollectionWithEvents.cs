using System;
using System.Collections;

namespace DaltaVex.Utils
{
	/// <summary>
	/// A list that tells its listeners of every insertion, removal and clearing. The handlers
	/// are public delegate fields, so callers may also combine them by hand.
	/// </summary>
	[Serializable]
	public class OEICollectionWithEvents : CollectionBase
	{
		public delegate void ChangeHandler( OEICollectionWithEvents cList, int iIndex, object oValue );
		public delegate void ClearHandler( OEICollectionWithEvents cList );

		[NonSerialized]
		public ChangeHandler Inserted;
		[NonSerialized]
		public ChangeHandler Removed;
		[NonSerialized]
		public ClearHandler Clearing;
		[NonSerialized]
		public ClearHandler Cleared;

		[NonSerialized]
		private object m_oTag;

		/// <summary>
		/// Whatever the owner wants to keep with the list; it is not copied with it.
		/// </summary>
		public object Tag
		{
			get { return m_oTag; }
			set { m_oTag = value; }
		}

		/// <summary>
		/// The object to lock while the list is read or changed from several threads.
		/// </summary>
		public object SyncRoot
		{
			get { return InnerList.SyncRoot; }
		}

		/// <summary>
		/// The items' texts in list order, joined by ", " (the inventory and store pages show a
		/// list so); "" for an empty list.
		/// </summary>
		public override string ToString()
		{
			string[] asItems = new string[ InnerList.Count ];
			for( int i = 0; i < asItems.Length; i++ )
				asItems[i] = Convert.ToString( InnerList[i] );
			return string.Join( ", ", asItems );
		}

		/// <summary>
		/// The items in list order.
		/// </summary>
		public object[] ToArray()
		{
			return InnerList.ToArray();
		}

		public int IndexOf( object oValue )
		{
			return List.IndexOf( oValue );
		}

		/// <summary>
		/// Moves an item one place nearer the start; no event is raised.
		/// </summary>
		public void MoveTowardsFront( object oValue )
		{
			int iIndex = InnerList.IndexOf( oValue );
			if( iIndex > 0 )
			{
				InnerList.RemoveAt( iIndex );
				InnerList.Insert( iIndex - 1, oValue );
			}
		}

		/// <summary>
		/// Moves an item one place nearer the end; no event is raised.
		/// </summary>
		public void MoveTowardsBack( object oValue )
		{
			int iIndex = InnerList.IndexOf( oValue );
			if( iIndex >= 0 && iIndex < InnerList.Count - 1 )
			{
				InnerList.RemoveAt( iIndex );
				InnerList.Insert( iIndex + 1, oValue );
			}
		}

		protected override void OnInsertComplete( int index, object value )
		{
			if( Inserted != null )
				Inserted( this, index, value );
		}

		protected override void OnRemoveComplete( int index, object value )
		{
			if( Removed != null )
				Removed( this, index, value );
		}

		protected override void OnSetComplete( int index, object oldValue, object newValue )
		{
			if( Removed != null )
				Removed( this, index, oldValue );
			if( Inserted != null )
				Inserted( this, index, newValue );
		}

		protected override void OnClear()
		{
			if( Clearing != null )
				Clearing( this );
		}

		protected override void OnClearComplete()
		{
			if( Cleared != null )
				Cleared( this );
		}
	}
}
