/*
 * Wraps a WAV resource entry for property editing and keeps such entries in an event-raising
 * collection with typed indexing, add, remove and lookup.
 */
using System;
using DaltaVex.Utils;
using DaltaVex.IO;
using OEILocalization;

namespace IxvaBex.NWN2.Data.Templates
{
	[Serializable]
	public class NWN2SoundEntry
	{
		[ OEICategory( typeof( IxvaBexResourceDummy ), "Sound" ), ResourceEntryAttribute( "WAV" ) ]
		public IResourceEntry Sound
		{
			get  { return m_cSound;  }
			set  { m_cSound = value;  }
		}
		private IResourceEntry m_cSound;

		/// <summary>
		/// Returns an empty string when no sound is set, so a blank entry shows as empty text
		/// instead of failing on a null reference.
		/// </summary>
		public override string ToString()
		{
			if ( m_cSound == null)
				return string.Empty;

			return Sound.ToString();
		}
	}
	
	[Serializable]
	[OEICollectionType(typeof(NWN2SoundEntry))]
	public class NWN2SoundEntryCollection : OEICollectionWithEvents
	{
		public NWN2SoundEntry this[ int iIndex ] 
		{
			get
			{
				return List[ iIndex ] as NWN2SoundEntry;
			}
		}

		public int Add( NWN2SoundEntry cClass )
		{
			return List.Add( cClass );
		}
		
		/// <summary>
		/// Returns the argument even when it was not in the list.
		/// </summary>
		public NWN2SoundEntry Remove( NWN2SoundEntry cClass )
		{
			if( List.Contains( cClass ) )
				List.Remove( cClass );
			return cClass;
		}
		
		public NWN2SoundEntry Remove( int iIndex )
		{
			NWN2SoundEntry cClass = this[ iIndex ];
			List.RemoveAt( iIndex );
			return cClass;
		}
		
		public bool Contains( NWN2SoundEntry cClass )
		{
			return List.Contains( cClass );
		}
	}
}
