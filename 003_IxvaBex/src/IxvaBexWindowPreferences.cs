using System;
using System.Collections.Generic;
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
		private Rectangle m_cInventoryEditBounds = new Rectangle(100, 100, 800, 600);
		private List<GenericWindowPref> m_cGenericWindowPrefs = new List<GenericWindowPref>();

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

		/// <summary>
		/// Where the inventory editor was last shown.
		/// </summary>
		[Browsable(false)]
		public Rectangle InventoryEditBounds
		{
			get { return m_cInventoryEditBounds; }
			set { m_cInventoryEditBounds = value; }
		}

		/// <summary>
		/// Where other windows were last shown, each under its own name.
		/// </summary>
		[Browsable(false)]
		public List<GenericWindowPref> GenericWindowPrefs
		{
			get { return m_cGenericWindowPrefs; }
			set { m_cGenericWindowPrefs = value ?? new List<GenericWindowPref>(); }
		}

		public bool ContainsGenericWindowPref(string sName)
		{
			return FindGenericWindowPref(sName) != null;
		}

		/// <summary>
		/// The bounds kept under the name; an empty rectangle when none are.
		/// </summary>
		public Rectangle GetGenericWindowPref(string sName)
		{
			GenericWindowPref cPref = FindGenericWindowPref(sName);
			return (cPref == null) ? Rectangle.Empty : cPref.Bounds;
		}

		public void SetGenericWindowPref(string sName, Rectangle cBounds)
		{
			GenericWindowPref cPref = FindGenericWindowPref(sName);
			if (cPref == null)
			{
				cPref = new GenericWindowPref();
				cPref.Name = sName;
				m_cGenericWindowPrefs.Add(cPref);
			}
			cPref.Bounds = cBounds;
		}

		private GenericWindowPref FindGenericWindowPref(string sName)
		{
			return m_cGenericWindowPrefs.Find(c => c.Name == sName);
		}

		/// <summary>
		/// One window's bounds under its name.
		/// </summary>
		[Serializable]
		public class GenericWindowPref
		{
			public string Name;
			public Rectangle Bounds;
		}
	}
}
