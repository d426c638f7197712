/*
 * Wraps the List of OEICollectionWithEvents as a typed list of ERFResource, with lookup by
 * position or by resref and type (a linear scan that returns the first match or null), plus add
 * and remove.
 */
using System;
using System.Diagnostics;

using DaltaVex.Utils;

namespace DaltaVex.IO.ERF
{
	public class ERFResourceCollection : OEICollectionWithEvents
	{
		public ERFResource this[ int iIndex ]
		{
			get
			{
				Debug.Assert( iIndex >= 0 && iIndex < List.Count,
							 "ERFResourceCollection index out of bounds." );
				return List[iIndex] as ERFResource;
			}
		}

		public ERFResource this[ OEIResRef cResRef, ushort usResourceType ]
		{
			get
			{
				foreach ( ERFResource cRes in this )
				{
					if ( cRes.ResRef.Equals( cResRef ) && cRes.ResourceType == usResourceType )
					{
						return cRes;
					}
				}
				return null;
			}
		}

		public int Add( ERFResource cResource )
		{
			return List.Add( cResource );
		}

		public ERFResource Remove( ERFResource cResource )
		{
			// Removing a resource that is not in the list does nothing, and the argument is
			// returned either way.
			if ( List.Contains( cResource ) )
			{
				List.Remove( cResource );
			}
			return cResource;
		}

		public ERFResource Remove( int iIndex )
		{
			// Reading through the indexer first lets its Debug.Assert catch an index out of range
			// before RemoveAt.
			ERFResource pResource = this[iIndex];
			List.RemoveAt( iIndex );
			return pResource;
		}

		public bool Contains( ERFResource cResource )
		{
			return List.Contains( cResource );
		}
	}
}
