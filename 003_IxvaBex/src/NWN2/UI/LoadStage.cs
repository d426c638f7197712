using System;

using IxvaBex.NWN2.UI;

namespace IxvaBex
{
	/// <summary>
	/// Tells the splash screen which step of a long load is running.
	/// </summary>
	public static class LoadStage
	{
		/// <summary>
		/// Shows the toolset string sKey, formatted with the arguments, on the splash screen while
		/// it is up. Once the splash screen has closed nothing is shown.
		/// </summary>
		public static void Show(string sKey, params object[] aArgs)
		{
			if (!NWN2SplashScreenForm.Showing)
			{
				return;
			}
			NWN2SplashScreenForm.Instance.LoadStatusText = String.Format(OEILocalization.RMManager.GetString(typeof(IxvaBexResourceDummy), sKey), aArgs);
		}
	}
}
