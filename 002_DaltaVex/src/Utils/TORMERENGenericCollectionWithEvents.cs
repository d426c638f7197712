/*
 * A Collection<T> that reports changes through public delegate fields. Inserted and Removed fire
 * after the change. Clearing fires before the list is emptied and Cleared after it. The handlers
 * are NonSerialized, so serializing the list leaves its listeners out, and a deserialized list
 * starts with none.
 */
using System;
using System.Collections.ObjectModel;

namespace DaltaVex.Utils
{
	/// <summary>
	/// A typed list that tells its listeners of every insertion, removal and clearing.
	/// </summary>
	[Serializable]
	public class TORMERENGenericCollectionWithEvents<T> : Collection<T>
	{
		public delegate void ChangeHandler( TORMERENGenericCollectionWithEvents<T> cList, int iIndex, T oValue );
		public delegate void ClearHandler( TORMERENGenericCollectionWithEvents<T> cList );

		[NonSerialized]
		public ChangeHandler Inserted;
		[NonSerialized]
		public ChangeHandler Removed;
		[NonSerialized]
		public ClearHandler Clearing;
		[NonSerialized]
		public ClearHandler Cleared;

		protected override void InsertItem( int index, T item )
		{
			base.InsertItem( index, item );
			if( Inserted != null )
				Inserted( this, index, item );
		}

		protected override void RemoveItem( int index )
		{
			// The item is read before it is removed so that Removed can report it.
			T oItem = this[index];
			base.RemoveItem( index );
			if( Removed != null )
				Removed( this, index, oItem );
		}

		protected override void SetItem( int index, T item )
		{
			T oOld = this[index];
			base.SetItem( index, item );
			// A replacement is reported as a Removed of the old item followed by an Inserted of
			// the new one at the same index.
			if( Removed != null )
				Removed( this, index, oOld );
			if( Inserted != null )
				Inserted( this, index, item );
		}

		protected override void ClearItems()
		{
			// Clearing fires while the items are still present; clearing raises no Removed for
			// each item.
			if( Clearing != null )
				Clearing( this );
			base.ClearItems();
			if( Cleared != null )
				Cleared( this );
		}
	}
}
