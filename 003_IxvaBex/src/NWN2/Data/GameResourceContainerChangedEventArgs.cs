using System;

namespace IxvaBex.NWN2.Data
{
	/// <summary>
	/// Event Args for the OnGffGameResourceContainerChanged that is called for
	/// iterface items and has and Old and a New Container as Payload
	/// </summary>
	public class GameResourceContainerChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Both fields are set only by the constructor and exposed read-only, so every handler sees
		/// the same pair.
		/// </summary>
		INWN2GameResourceContainer m_cOldContainer = null;
		INWN2GameResourceContainer m_cNewContainer = null;
			
		/// <summary>
		/// Old Container
		/// </summary>
		public INWN2GameResourceContainer OldContainer
		{
			get { return m_cOldContainer; }
		}
		/// <summary>
		/// New Container
		/// </summary>
		public INWN2GameResourceContainer NewContainer
		{
			get { return m_cNewContainer; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="cOldContainer">Previous Container that the Items belonged to</param>
		/// <param name="cNewContainer">New container where the item should reside</param>
		public GameResourceContainerChangedEventArgs( INWN2GameResourceContainer cOldContainer, INWN2GameResourceContainer cNewContainer )
		{
			// There is no null check, so a null container is passed on to listeners as given.
			m_cOldContainer = cOldContainer;
			m_cNewContainer = cNewContainer;
		}
	}
}
