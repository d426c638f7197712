using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DaltaVex.Utils
{
	[ Serializable(), OEICollectionType( typeof(OEIHookPoint), null ) ]
	public class HookPointCollection	:	OEICollectionWithEvents
	{
		#region Operations
		public OEIHookPoint this[int iIndex]
		{
			get
			{
				return (OEIHookPoint)List[iIndex]; 
			}
		}

		/// <summary>
		/// Returns the first point whose name matches, ignoring case. A miss returns a new, empty
		/// OEIHookPoint that is not in the list, never null.
		/// </summary>
		public OEIHookPoint this[string sName]
		{
			get
			{
				foreach( OEIHookPoint cPoint in this )
					if( String.Compare( cPoint.Name, sName, true ) == 0 )
						return cPoint;

				return new OEIHookPoint();
			}
		}

		public int Add( OEIHookPoint cPoint )
		{
			return List.Add( cPoint );
		}

		public OEIHookPoint Remove( OEIHookPoint cPoint )
		{
			if( List.Contains( cPoint ) )
				List.Remove( cPoint );

			return cPoint;
		}

		/// <summary>
		/// An out-of-range index throws on the read before anything is removed.
		/// </summary>
		public OEIHookPoint Remove( int iIndex )
		{
			OEIHookPoint cPoint = this[iIndex];

			List.RemoveAt( iIndex );

			return cPoint;
		}

		public bool Contains( OEIHookPoint cPoint )
		{
			return List.Contains( cPoint );
		}
		#endregion
	}
}
