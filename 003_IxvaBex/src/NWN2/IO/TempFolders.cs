using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace IxvaBex.NWN2.IO
{
	// The Toolset creates temp0, temp1 and so on in Modules\ for new modules;
	// Close deletes such a folder, but one left behind by an earlier session
	// stays. Sweep away those that hold only the files of a new module.
	//
	// A folder with a subfolder or with any other file is spared.

	internal static class TempFolders
	{
		// Matches the process names of the Toolset.
		private const string ToolsetProcessPrefix = "IxvaBex";

		/// <summary>
		/// Digits only, so the temp_&lt;GUID&gt;_&lt;name&gt; folders of opened archives never
		/// match.
		/// </summary>
		private static readonly Regex NewModuleFolder = new Regex(
			"^temp[0-9]+$", RegexOptions.IgnoreCase);

		private static readonly HashSet<string> NewModuleFiles = new HashSet<string>(
			StringComparer.OrdinalIgnoreCase)
		{
			"module.ifo",
			"module.jrl",
			"moduledownloaderresources.xml",
			"repute.fac",
			"servers.xml",
		};

		// Only when no other Toolset runs: they share Modules\.
		public static void RemoveLeftovers(string sModulesDirectory)
		{
			if (Directory.Exists(sModulesDirectory) && !AnotherToolsetRuns())
			{
				Sweep(sModulesDirectory);
			}
		}

		// Names only, no running-process check.
		internal static int Sweep(string sModulesDirectory)
		{
			int iRemoved = 0;
			// Top level of Modules\ only.
			foreach (string sFolder in Directory.GetDirectories(sModulesDirectory))
			{
				// A folder that cannot be deleted is skipped and not counted.
				if (IsLeftover(sFolder) && Remove(sFolder))
				{
					iRemoved++;
				}
			}
			return iRemoved;
		}

		private static bool IsLeftover(string sFolder)
		{
			if (!NewModuleFolder.IsMatch(Path.GetFileName(sFolder)))
			{
				return false;
			}

			if (Directory.GetDirectories(sFolder).Length != 0)
			{
				return false;
			}

			foreach (string sFile in Directory.GetFiles(sFolder))
			{
				// Names are compared case-insensitively. An empty folder counts as a leftover.
				if (!NewModuleFiles.Contains(Path.GetFileName(sFile)))
				{
					return false;
				}
			}

			return true;
		}

		private static bool Remove(string sFolder)
		{
			try
			{
				// Recursive, though IsLeftover has already ruled out subfolders.
				Directory.Delete(sFolder, true);
				return true;
			}
			catch (IOException)
			{
				return false;
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
		}

		private static bool AnotherToolsetRuns()
		{
			int iOurId = Process.GetCurrentProcess().Id;
			foreach (Process cProcess in Process.GetProcesses())
			{
				using (cProcess)
				{
					// Case-insensitive prefix, so any process whose name starts with IxvaBex
					// counts, except this one by id.
					try
					{
						if (cProcess.Id != iOurId && cProcess.ProcessName.StartsWith(ToolsetProcessPrefix, StringComparison.OrdinalIgnoreCase))
						{
							return true;
						}
					}
					catch (InvalidOperationException)
					{
						// The process ended after it was listed: it runs no more.
					}
				}
			}

			return false;
		}
	}
}
