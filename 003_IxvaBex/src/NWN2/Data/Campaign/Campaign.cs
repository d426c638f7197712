using System;
using System.IO;
using System.Collections.Generic;


namespace IxvaBex.NWN2.Data.Campaign
{
	/// <summary>
	/// Decides which campaign to use when a module tries to open or close.
	/// </summary>
	internal static class CampaignChoice
	{
		/// <summary>
		/// The module has no campaign.
		/// </summary>
		public const int NoCampaign = -1;

		/// <summary>
		/// No decision can be made. Ask the user.
		/// </summary>
		public const int Ask = -2;

		/// <summary>
		/// Nothing has been decided yet.
		/// </summary>
		private const int Undecided = -3;

		/// <summary>
		/// Decides which campaign to use when a module tries to open or close.
		/// </summary>
		/// <param name="moduleId">The module's campaign ID.</param>
		/// <param name="ids">The campaign IDs, one for each campaign in folders.</param>
		/// <param name="folders">
		/// The folders which are allowed to use the campaigns, one for each campaign in ids.
		/// </param>
		/// <param name="hasFiles">
		/// Whether the campaign is in files, one for each campaign in ids.
		/// </param>
		/// <param name="remembered">
		/// <para>The campaign's filesystem folder, if the user has decided for it before.</para>
		/// <para>Or, if the user has decided against a campaign, an empty string.</para>
		/// <para>Or, if the user hasn't decided about campaigns, null.</para>
		/// </param>
		/// <param name="opening">True if a module is being opened.</param>
		/// <param name="active">The index of the open campaign, if any.</param>
		/// <returns>
		/// <para>The index of the campaign ID to use (in ids, folders, and hasFiles).</para>
		/// <para>Or NoCampaign to exclude all campaigns.</para>
		/// <para>Or Ask to ask the user which campaign to use.</para>
		/// </returns>
		public static int Choose(
			Guid moduleId, IList<Guid> ids, IList<string> folders, IList<bool> hasFiles,
			string remembered, bool opening, int active
		)
		{
			// When opening, the user's remembered folder decides. When closing, the open campaign
			// is kept only while its ID still matches the module's. Either way Undecided falls
			// through to matching by ID, so Choose never returns Undecided.
			int chosen = opening ? Remembered(folders, remembered) : Kept(ids, moduleId, active);
			return chosen == Undecided ? ById(ids, hasFiles, moduleId) : chosen;
		}

		/// <summary>
		/// Decides which campaign to use when the user cancels deciding.
		/// </summary>
		/// <param name="moduleId">The module's campaign ID.</param>
		/// <param name="ids">The campaign IDs.</param>
		/// <param name="hasFiles">
		/// Whether the campaign is in files, one for each campaign in ids.
		/// </param>
		/// <returns>
		/// <para>The index of the campaign ID to use (in ids and hasFiles).</para>
		/// <para>Or NoCampaign to exclude all campaigns.</para>
		/// </returns>
		public static int Cancelled(Guid moduleId, IList<Guid> ids, IList<bool> hasFiles)
		{
			if (moduleId == Guid.Empty)
			{
				return NoCampaign;
			}
			// Unlike ById, the first match with files wins, so duplicate IDs never lead to asking.
			for (int i = 0; i < ids.Count; i++)
			{
				if (ids[i] == moduleId && hasFiles[i])
				{
					return i;
				}
			}
			return NoCampaign;
		}

		/// <summary>
		/// True if two paths name the same folder.
		/// </summary>
		/// <param name="a">The folder to test.</param>
		/// <param name="b">Folder to test.</param>
		public static bool SameFolder(string a, string b)
		{
			// The comparison is case-insensitive. Null and empty both normalise to "", so they
			// count as the same folder.
			return String.Equals(
				NormalFolder(a), NormalFolder(b), StringComparison.OrdinalIgnoreCase
			);
		}

		/// <summary>
		/// Turns a path into its full form without trailing separators, so "C:\Games\" and
		/// "C:\Games" compare equal. Null or empty gives "", and a path GetFullPath rejects is
		/// returned as given. Relative paths resolve against the current directory.
		/// </summary>
		public static string NormalFolder(string sFolder)
		{
			if (String.IsNullOrEmpty(sFolder))
			{
				return "";
			}
			try
			{
				return Path.GetFullPath(sFolder).TrimEnd(
					Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar
				);
			}
			catch (Exception)
			{
				return sFolder;
			}
		}

		/// <summary>
		/// Decides which campaign to use when the remembered answer from the user is about campaigns.
		/// </summary>
		/// <param name="folders">
		/// The folders which are allowed to use the campaigns.
		/// </param>
		/// <param name="remembered">
		/// <para>The campaign's filesystem folder, if the user has decided for it before.</para>
		/// <para>Or, if the user has decided against a campaign, an empty string.</para>
		/// <para>Or, if the user hasn't decided about campaigns, null.</para>
		/// </param>
		/// <returns>
		/// <para>The index of the campaign ID to use (in ids, folders, and hasFiles).</para>
		/// <para>Or NoCampaign to exclude all campaigns.</para>
		/// <para>Or Undecided if the remembered answer wasn't about campaigns.</para>
		/// </returns>
		private static int Remembered(IList<string> folders, string remembered)
		{
			if (remembered == null)
			{
				return Undecided;
			}
			if (remembered.Length == 0)
			{
				return NoCampaign;
			}
			int i = IndexOf(folders, remembered);
			// A remembered folder that is no longer in folders counts as no answer, not as a
			// refusal.
			if (i < 0)
			{
				return Undecided;
			}
			return i;
		}

		/// <summary>
		/// The index of a campaign folder.
		/// </summary>
		/// <param name="folders">
		/// The folders which are allowed to use the campaigns.
		/// </param>
		/// <param name="folder">The folder to find.</param>
		/// <returns>
		/// <para>The index of the campaign ID to use (in ids, folders, and hasFiles).</para>
		/// <para>Or -1 if the folder isn't a campaign.</para>
		/// </returns>
		private static int IndexOf(IList<string> folders, string folder)
		{
			for (int i = 0; i < folders.Count; i++)
			{
				if (SameFolder(folders[i], folder))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Decides which campaign to use when the campaign has to be the same for the duration of
		/// the module.
		/// </summary>
		/// <param name="ids">The campaign IDs.</param>
		/// <param name="moduleId">The module's campaign ID.</param>
		/// <param name="active">The index of the open campaign.</param>
		/// <returns>
		/// <para>The index of the campaign ID to use (in ids, folders, and hasFiles).</para>
		/// <para>Or Undecided if the open campaign's ID doesn't match the module's.</para>
		/// </returns>
		private static int Kept(IList<Guid> ids, Guid moduleId, int active)
		{
			// active < 0 is tested first so ids is never indexed with a negative value. A
			// non-negative active must be below ids.Count.
			if (active < 0 || ids[active] != moduleId)
			{
				return Undecided;
			}
			return active;
		}

		/// <summary>
		/// Decides which campaign to use by matching the module's campaign ID.
		/// </summary>
		/// <param name="ids">The campaign IDs.</param>
		/// <param name="hasFiles">Whether each campaign is in files.</param>
		/// <param name="moduleId">The module's campaign ID.</param>
		/// <returns>
		/// <para>The index of the campaign ID to use (in ids, folders, and hasFiles).</para>
		/// <para>Or NoCampaign to exclude all campaigns.</para>
		/// <para>Or Ask to ask the user which campaign to use.</para>
		/// </returns>
		private static int ById(IList<Guid> ids, IList<bool> hasFiles, Guid moduleId)
		{
			if (moduleId == Guid.Empty)
			{
				return NoCampaign;
			}
			// Starting at Ask means no match also yields Ask. A second match with files returns
			// Ask at once; for example, ids at 0 and 3 both matching gives Ask.
			int chosen = Ask;
			for (int i = 0; i < ids.Count; i++)
			{
				if (ids[i] == moduleId && hasFiles[i])
				{
					if (chosen != Ask)
					{
						return Ask;
					}
					chosen = i;
				}
			}
			return chosen;
		}
	}

	/// <summary>
	/// Tells whether a campaign sits in one of the game's own campaign folders.
	/// </summary>
	internal static class CampaignPlace
	{
		/// <summary>
		/// True if a folder holds a campaign which sits in one of campaign folders; for example,
		/// Documents\Neverwinter Nights 2\campaigns.
		/// </summary>
		/// <param name="sFolder">The folder to test.</param>
		/// <param name="cCampaignsFolders">The campaign folders.</param>
		public static bool InGameFolders(string sFolder, IEnumerable<string> cCampaignsFolders)
		{
			string normal = CampaignChoice.NormalFolder(sFolder);
			// The folder's parent must itself be one of the campaign folders, so only campaigns
			// directly inside one count; for example, ...\campaigns\Mine has the parent
			// ...\campaigns. A root path has no parent and gives false.
			string containing = String.IsNullOrEmpty(normal) ? null : Path.GetDirectoryName(normal);
			if (String.IsNullOrEmpty(containing))
			{
				return false;
			}
			foreach (string campaigns in cCampaignsFolders)
			{
				if (CampaignChoice.SameFolder(containing, campaigns))
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// The campaign definitions, in filesystem folders and in files.
	/// </summary>
	internal sealed class CampaignRepository : BlueprintFolderRepository
	{
		/// <param name="sDirectory">
		/// The directory to contain other folders, where the campaign folders and .rwd files are.
		/// </param>
		public CampaignRepository(string sDirectory)
			: base(sDirectory, () => IxvaBexPreferences.Instance.General.CampaignBlueprintFolder)
		{ }
	}

	/// <summary>
	/// The campaign folder changes watched by the pack panel.
	/// </summary>
	internal static class CampaignWatch
	{
		/// <summary>
		/// The top-level campaign folder which a changed path belongs to, or null when the
		/// change cannot alter the pack panel's campaign list.
		/// </summary>
		public static string FolderToList(string sRelative, string sCampaignFileName)
		{
			if (String.IsNullOrEmpty(sRelative))
			{
				return null;
			}

			// Both separator kinds split the path. Empty pieces from doubled or trailing
			// separators are dropped, so "Mine\" gives one part.
			string[] parts = sRelative.Split(
				new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar },
				StringSplitOptions.RemoveEmptyEntries
			);

			if (parts.Length == 1)
			{
				return parts[0];
			}
			// Inside a folder, only the campaign file one level down counts, so "Mine\<campaign
			// file>" gives "Mine". Deeper paths give null.
			if (parts.Length == 2 &&
				String.Equals(parts[1], sCampaignFileName, StringComparison.OrdinalIgnoreCase))
			{
				return parts[0];
			}

			return null;
		}
	}
}
