using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DaltaVex.Utils
{
	[ Serializable(), TORMERENCollectionType( typeof(TORMERENHookPoint), null ) ]
	public class HookPointCollection	:	TORMERENCollectionWithEvents
	{
		#region Operations
		public TORMERENHookPoint this[int iIndex]
		{
			get
			{
				return (TORMERENHookPoint)List[iIndex]; 
			}
		}

		/// <summary>
		/// Returns the first point whose name matches, ignoring case. A miss returns a new, empty
		/// TORMERENHookPoint that is not in the list, never null.
		/// </summary>
		public TORMERENHookPoint this[string sName]
		{
			get
			{
				foreach( TORMERENHookPoint cPoint in this )
					if( String.Compare( cPoint.Name, sName, true ) == 0 )
						return cPoint;

				return new TORMERENHookPoint();
			}
		}

		public int Add( TORMERENHookPoint cPoint )
		{
			return List.Add( cPoint );
		}

		public TORMERENHookPoint Remove( TORMERENHookPoint cPoint )
		{
			if( List.Contains( cPoint ) )
				List.Remove( cPoint );

			return cPoint;
		}

		/// <summary>
		/// An out-of-range index throws on the read before anything is removed.
		/// </summary>
		public TORMERENHookPoint Remove( int iIndex )
		{
			TORMERENHookPoint cPoint = this[iIndex];

			List.RemoveAt( iIndex );

			return cPoint;
		}

		public bool Contains( TORMERENHookPoint cPoint )
		{
			return List.Contains( cPoint );
		}
		#endregion
	}
}
