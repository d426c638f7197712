using System;
using System.Collections;

namespace DaltaVex.Utils
{
	/// <summary>
	/// A dictionary that tells its listeners of every insertion, removal and clearing. The
	/// handlers are public delegate fields, so callers may also combine them by hand.
	/// </summary>
	[Serializable]
	public class OEIDictionaryWithEvents : DictionaryBase
	{
		public delegate void ChangeHandler( OEIDictionaryWithEvents cDictionary, object oKey, object oValue );
		public delegate void ClearHandler( OEIDictionaryWithEvents cDictionary );

		[NonSerialized]
		public ChangeHandler Inserted;
		[NonSerialized]
		public ChangeHandler Removed;
		[NonSerialized]
		public ClearHandler Clearing;
		[NonSerialized]
		public ClearHandler Cleared;

		public bool Contains( object oKey )
		{
			return Dictionary.Contains( oKey );
		}

		public ICollection Keys
		{
			get { return Dictionary.Keys; }
		}

		public ICollection Values
		{
			get { return Dictionary.Values; }
		}

		protected override void OnInsertComplete( object key, object value )
		{
			if( Inserted != null )
				Inserted( this, key, value );
		}

		protected override void OnRemoveComplete( object key, object value )
		{
			if( Removed != null )
				Removed( this, key, value );
		}

		protected override void OnSetComplete( object key, object oldValue, object newValue )
		{
			if( oldValue != null && Removed != null )
				Removed( this, key, oldValue );
			if( Inserted != null )
				Inserted( this, key, newValue );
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
