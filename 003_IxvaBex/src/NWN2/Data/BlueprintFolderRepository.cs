/*
 * Creation reads the folder setting through the delegate on every call, so a changed setting
 * applies at once. The target folder is never created here; it is looked up among the
 * ResourceManager's mounted directory repositories by path. When no such repository is mounted, or
 * the type is not a blueprint, creation falls back to this directory. Temporary-name checks also
 * cover every mounted directory repository beneath this one, so a generated name cannot clash with
 * a file in a subfolder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IxvaBex.NWN2.Data.Campaign;
using DaltaVex.IO;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data
{
	/// <summary>
	/// Directory repository that routes newly created blueprint resources into
	/// the configured blueprint subfolder, when that subfolder is mounted as a
	/// repository. Resources this repository already holds are updated in place.
	/// </summary>
	internal class BlueprintFolderRepository : DirectoryResourceRepository
	{
		// Blueprint extensions that are routed into the blueprint folder.
		private static readonly HashSet<string> BlueprintTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"utc", "uti", "utp", "utd", "ute", "utm", "uts", "utt", "utw", "ult", "upe", "utr", "uen"
		};

		/// <summary>
		/// Returns the raw subfolder setting; FolderFor trims it and treats null or blank as
		/// routing switched off.
		/// </summary>
		private readonly Func<string> m_cFolderSetting;

		internal BlueprintFolderRepository(string sDirectory, Func<string> cFolderSetting)
			: base(sDirectory)
		{
			m_cFolderSetting = cFolderSetting;
		}

		public override IResourceEntry CreateResource(OEIResRef cName, ushort usResourceType)
		{
			// A real entry here wins over routing, even for a blueprint type, so an existing file
			// is not duplicated into the subfolder.
			DirectoryResourceRepository cHome = IsReal(FindResource(cName, usResourceType))
				? null // already owned by this repository; in-place update
				: HomeFor(usResourceType);
			if (cHome == null)
			{
				return base.CreateResource(cName, usResourceType);
			}
			// If the subfolder repository already holds the name, that entry is returned instead
			// of creating a second copy.
			IResourceEntry cHomeEntry = cHome.FindResource(cName, usResourceType);
			return IsReal(cHomeEntry)
				? cHomeEntry
				: cHome.CreateResource(cName, usResourceType);
		}

		protected override bool IsTempNameTaken(OEIResRef cName, ushort usResourceType)
		{
			return base.IsTempNameTaken(cName, usResourceType)
				|| InFolders(cName, usResourceType);
		}

		private bool InFolders(OEIResRef cName, ushort usResourceType)
		{
			// The trailing separator keeps a sibling such as "C:\mod2" from matching the prefix
			// "C:\mod\".
			string sSelf = Path.GetFullPath(DirectoryName).TrimEnd('\\') + "\\";
			foreach (object cItem in ResourceManager.Instance.Repositories)
			{
				DirectoryResourceRepository cOther = cItem as DirectoryResourceRepository;
				if (cOther != null && cOther != this
					&& Path.GetFullPath(cOther.DirectoryName).StartsWith(sSelf, StringComparison.OrdinalIgnoreCase)
					&& IsReal(cOther.FindResource(cName, usResourceType)))
				{
					return true;
				}
			}
			return false;
		}

		internal static string FolderFor(string sExtension, string sSetting)
		{
			// Example: setting "  bp  " with extension "utc" gives "bp"; extension "nss", or a
			// setting of "   ", gives null.
			string sTrimmed = (sSetting ?? "").Trim();
			if (sTrimmed.Length == 0 || !BlueprintTypes.Contains(sExtension ?? ""))
			{
				return null;
			}
			return sTrimmed;
		}

		private DirectoryResourceRepository HomeFor(ushort usResourceType)
		{
			// Extension yields "" for an unknown type, which is never in BlueprintTypes, so no
			// folder is chosen.
			string sFolder = FolderFor(Extension(usResourceType), m_cFolderSetting());
			return sFolder != null
				? Mounted(Path.Combine(DirectoryName, sFolder))
				: null;
		}

		private DirectoryResourceRepository Mounted(string sPath)
		{
			foreach (object cItem in ResourceManager.Instance.Repositories)
			{
				DirectoryResourceRepository cRepository = cItem as DirectoryResourceRepository;
				// Excluding this repository stops a setting that resolves back to this directory
				// from routing a resource to itself.
				if (cRepository != null && cRepository != this
					&& CampaignChoice.SameFolder(cRepository.DirectoryName, sPath))
				{
					return cRepository;
				}
			}
			return null;
		}

		private static bool IsReal(IResourceEntry cEntry)
		{
			// A MissingResourceEntry placeholder counts as absent, the same as null.
			return cEntry != null && !(cEntry is MissingResourceEntry);
		}

		private static string Extension(ushort usResourceType)
		{
			// Example: ".UTC" becomes "utc", matching the form stored in BlueprintTypes.
			string sFileExtension = ObleLorTypes.GetFileExtension(usResourceType);
			return !string.IsNullOrEmpty(sFileExtension)
				? sFileExtension.TrimStart('.').ToLowerInvariant()
				: "";
		}
	}
}
