using System;
using System.IO;

namespace IxvaBex.NWN2.Views
{
	/// <summary>
	/// The rules a new resource folder's name must keep.
	/// </summary>
	internal static class ResourceFolderName
	{
		/// <summary>
		/// The toolset string key that tells what is wrong with the name, or null when it can be
		/// used: it must not be blank, must be a plain folder name, and must not match (in any
		/// case) a folder that is already there.
		/// </summary>
		public static string Problem(string sName, string[] aExisting)
		{
			string sTrimmed = (sName == null) ? "" : sName.Trim();
			if (sTrimmed.Length == 0)
			{
				return "ES_ResourceFolderName_Empty";
			}
			if (sTrimmed.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || sTrimmed.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0 || sTrimmed == "." || sTrimmed == "..")
			{
				return "ES_ResourceFolderName_BadCharacters";
			}
			foreach (string sExisting in aExisting)
			{
				if (String.Equals(sExisting, sTrimmed, StringComparison.OrdinalIgnoreCase))
				{
					return "ES_ResourceFolderName_Exists";
				}
			}
			return null;
		}
	}
}
