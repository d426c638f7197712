using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace IxvaBex
{
	/// <summary>
	/// Where the main window was, how big it was and whether it was maximized, kept from one run
	/// to the next (AppWindow.xml).
	/// </summary>
	[Serializable]
	public class IxvaBexWindowPreferences
	{
		private Size m_cWindowSize = new Size(1024, 768);
		private Point m_cWindowPosition = new Point(0, 0);
		private FormWindowState m_eFormState = FormWindowState.Maximized;

		public IxvaBexWindowPreferences()
		{
		}

		/// <summary>
		/// The size of the window when it is not maximized.
		/// </summary>
		[Browsable(false)]
		public Size WindowSize
		{
			get { return m_cWindowSize; }
			set { m_cWindowSize = value; }
		}

		/// <summary>
		/// The top left of the window when it is not maximized.
		/// </summary>
		[Browsable(false)]
		public Point WindowPosition
		{
			get { return m_cWindowPosition; }
			set { m_cWindowPosition = value; }
		}

		public FormWindowState FormState
		{
			get { return m_eFormState; }
			set { m_eFormState = value; }
		}
	}
}
