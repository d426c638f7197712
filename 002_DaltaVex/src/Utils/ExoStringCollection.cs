/*
 * Wraps the base collection's List so callers add, remove, find and index TORMERENExoString items
 * without casting.
 */
using System;
using System.Numerics;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DaltaVex.Utils
{
	/// <summary>
	/// Typed accessors over the base collection's List, holding TORMERENExoString items.
	/// </summary>
	[ Serializable, OEICollectionType( typeof(TORMERENExoString), null ) ]
	public class ExoStringCollection	:	OEICollectionWithEvents
	{
		#region Overrides
		public TORMERENExoString this[int iIndex]
		{
			get
			{
				// The as cast gives null for an item of another type instead of throwing.
				return List[iIndex] as TORMERENExoString;
			}
		}

		public int Add( TORMERENExoString cString )
		{
			return List.Add( cString );
		}

		public TORMERENExoString Remove( TORMERENExoString cString )
		{
			// Removing a string that is not in the list does nothing and still returns the
			// argument.
			if( List.Contains( cString ) )
				List.Remove( cString );

			return cString;
		}

		public TORMERENExoString Remove( int iIndex )
		{
			// The item is read before RemoveAt so it can be returned.
			TORMERENExoString cString = this[iIndex];

			List.RemoveAt( iIndex );

			return cString;
		}

		public bool Contains( TORMERENExoString cString )
		{
			return List.Contains( cString );
		}
		#endregion
	}
}
