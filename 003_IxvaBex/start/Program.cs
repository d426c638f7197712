using System;
using System.Windows.Forms;

using IxvaBex.NWN2.UI;

namespace IxvaBex
{
	/// <summary>
	/// The toolset's start: the main window is made (its constructor moves to the game folder and
	/// takes the saved language), the splash screen shows while the window initializes, then the
	/// window runs until the toolset exits.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			IxvaBexMainForm.App = new IxvaBexMainForm();
			NWN2SplashScreenForm.Instance.Show();
			NWN2SplashScreenForm.Instance.Refresh();
			IxvaBexMainForm.App.StartupWindow();
			Application.Run(IxvaBexMainForm.App);
		}
	}
}
