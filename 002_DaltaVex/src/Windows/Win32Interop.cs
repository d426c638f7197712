namespace DaltaVex.Windows
{
	#region Win32Interop Class
	/// <summary>
	/// Holds Win32 system command values for the screensaver and monitor power
	/// </summary>
	public class Win32Interop
	{
		#region [Public] [Const] Message Commands

		/// <summary>
		/// Decimal forms of the Win32 SC_SCREENSAVE and SC_MONITORPOWER system command values.
		/// </summary>
		public const uint SC_SCREENSAVE = 61760;
		public const uint SC_MONITORPOWER = 61808;

		#endregion

		#region Constructor

		/// <summary>
		/// Default Constructor
		/// </summary>
		public Win32Interop()
		{
		}

		#endregion
	}
	#endregion
}
