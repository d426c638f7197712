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
			return oKey != null && Dictionary.Contains( oKey );
		}

		/// <summary>
		/// True when a string key equal to sKey but for case is held.
		/// </summary>
		public bool ContainsCaseInsensitive( string sKey )
		{
			foreach( object oKey in Dictionary.Keys )
			{
				if( string.Equals( oKey as string, sKey, StringComparison.OrdinalIgnoreCase ) )
					return true;
			}
			return false;
		}

		/// <summary>
		/// Moves the value under sOldKey to sNewKey without raising any event; nothing happens
		/// when sOldKey is not held.
		/// </summary>
		public void Rename( string sOldKey, string sNewKey )
		{
			if( !InnerHashtable.ContainsKey( sOldKey ) )
				return;
			object oValue = InnerHashtable[sOldKey];
			InnerHashtable.Remove( sOldKey );
			InnerHashtable[sNewKey] = oValue;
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
