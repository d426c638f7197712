using System.IO;

namespace IxvaBex
{
	/// <summary>
	/// The game folder that Setup records in the LAMB folder. The toolset reads the game's data
	/// from the working folder (the resource manager takes it as its base), so the game folder
	/// becomes the working folder before anything is read.
	/// </summary>
	public static class LambGameFolder
	{
		public const string FileName = "LAMB-game-folder.txt";

		/// <summary>
		/// The recorded game folder, or null when Setup recorded none.
		/// </summary>
		public static string Folder
		{
			get
			{
				string sFile = Path.Combine(LambSettings.LambFolder, FileName);
				if (!File.Exists(sFile))
					return null;
				string sFolder = File.ReadAllText(sFile).Trim();
				return sFolder.Length == 0 ? null : sFolder;
			}
		}

		public static void Use()
		{
			string sFolder = Folder;
			if (sFolder != null && Directory.Exists(sFolder))
				Directory.SetCurrentDirectory(sFolder);
		}
	}
}
