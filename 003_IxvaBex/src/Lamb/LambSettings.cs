using System;
using System.IO;

namespace IxvaBex
{
	/// <summary>
	/// Where LAMB keeps the toolset's settings, and the stock settings it ships for a first start.
	/// </summary>
	public static class LambSettings
	{
		/// <summary>
		/// The LAMB folder: the folder of the toolset dll.
		/// </summary>
		public static string LambFolder
		{
			get { return Path.GetDirectoryName(typeof(LambSettings).Assembly.Location); }
		}

		/// <summary>
		/// The user's settings folder, kept out of the LAMB folder so an update leaves it alone.
		/// </summary>
		public static string Folder
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LAMB"); }
		}

		/// <summary>
		/// The stock settings LAMB ships, copied into a new settings folder.
		/// </summary>
		public static string StockFolder
		{
			get { return Path.Combine(LambFolder, "Stock"); }
		}

		/// <summary>
		/// On the first start (no settings folder yet) makes the folder and copies the stock
		/// settings into it. True when this was the first start.
		/// </summary>
		public static bool CopyStock()
		{
			if (Directory.Exists(Folder))
				return false;
			Directory.CreateDirectory(Folder);
			if (Directory.Exists(StockFolder))
			{
				foreach (string sFile in Directory.GetFiles(StockFolder, "*", SearchOption.AllDirectories))
				{
					string sTarget = Path.Combine(Folder, sFile.Substring(StockFolder.Length).TrimStart(Path.DirectorySeparatorChar, '\\', '/'));
					Directory.CreateDirectory(Path.GetDirectoryName(sTarget));
					File.Copy(sFile, sTarget, false);
				}
			}
			return true;
		}

		/// <summary>
		/// Settings that are the user's own on a first start: the language the system shows, when
		/// LAMB has it and the stock settings name none.
		/// </summary>
		public static void FirstStart(IxvaBexGeneralPreferences cGeneral)
		{
			if (cGeneral.Language.Length == 0)
				cGeneral.Language = LambLanguage.Closest(System.Globalization.CultureInfo.InstalledUICulture);
		}
	}
}
