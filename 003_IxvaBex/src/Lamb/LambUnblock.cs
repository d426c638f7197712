using System;
using System.IO;
using System.Runtime.InteropServices;

namespace IxvaBex
{
	/// <summary>
	/// Clears the mark Windows puts on downloaded files (the Zone.Identifier stream) from the LAMB
	/// folder's files, so that its dlls and plug-ins load. Other systems have no such mark.
	/// </summary>
	public static class LambUnblock
	{
		private const string ZoneStream = ":Zone.Identifier";

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern bool DeleteFile(string sPath);

		public static void Use()
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
				return;
			foreach (string sFile in Directory.GetFiles(LambSettings.LambFolder, "*", SearchOption.AllDirectories))
			{
				DeleteFile(sFile + ZoneStream);
			}
		}
	}
}
