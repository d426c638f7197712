/*
 * Describes one file name, edited in a property grid through HakPakFileNameEditor, and a typed
 * collection of them. The collection reads, adds and removes through List, while its indexer
 * setter writes InnerList directly.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using DaltaVex.UI;

namespace DaltaVex.Utils
{
	#region HakPak
	[ Serializable() ]
	public class HakPak
	{
		#region Local Variables
		private string file;
		#endregion
		#region Overrides
		[ Editor(typeof(HakPakFileNameEditor), typeof(UITypeEditor ) ) ]
		public string FileName
		{
			get{ return file; }			
			set
			{
				// A null assignment is ignored and keeps the previous name.
				if( value != null )
					file = value;
			}
		}

		public override string ToString()
		{
			// Null until a name has been set.
			return file;
		}
		#endregion
		#region Constructor
		public HakPak()
		{
		}
		#endregion
	}
	#endregion
	#region HakPakCollection

	[ Serializable(), OEICollectionType( typeof(HakPak), new object[] {} ) ]
	public class HakPakCollection	:	OEICollectionWithEvents
	{
		#region Overrides
		public HakPak this[int iIndex]
		{
			// The cast throws if the slot holds something other than a HakPak.
			get{ return (HakPak)List[iIndex]; }
			set{ InnerList[iIndex] = value; }
		}

		public int Add( HakPak cHakPak )
		{
			return List.Add( cHakPak );
		}

		public HakPak Remove( HakPak cHakPak )
		{
			if( List.Contains( cHakPak ) )
				List.Remove( cHakPak );

			return cHakPak;
		}

		public HakPak Remove( int iIndex )
		{
			// The item is read before RemoveAt so it can be returned.
			HakPak cHakPak = this[iIndex];

			List.RemoveAt( iIndex );

			return cHakPak;
		}

		public bool Contains( HakPak cHakPak )
		{
			return List.Contains( cHakPak );
		}

		public int Size()
		{
			return List.Count;
		}
		#endregion
	}


	#endregion
}
