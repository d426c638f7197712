using System;


namespace IxvaBex
{
	[Serializable]
	public class IxvaBexPropertyGridPreferences
	{
		/// <summary>
		/// Defaults to true; a file lacking this element leaves it true, since XmlSerializer only
		/// sets what it reads.
		/// </summary>
		private bool m_bPreviewWindow = true;
		public bool DefaultPreviewWindow
		{
			get { return m_bPreviewWindow; }
			set { m_bPreviewWindow = value; }
		}

		/// <summary>
		/// what to call when the value changes
		/// </summary>
		public static EventHandler PreferencesChanged;
		
		public IxvaBexPropertyGridPreferences()
		{
			
		}

	}

	class IxvaBexResourceDummy
	{
		// This is just a fake empty class so we have a place to 
		// create the resource manager at startup.
		public IxvaBexResourceDummy()
		{
		}
	}
}
