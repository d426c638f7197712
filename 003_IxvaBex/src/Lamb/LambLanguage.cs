using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;

namespace IxvaBex
{
	/// <summary>
	/// The language the toolset is shown in: a culture name, "en-US" or one whose translated
	/// resources LAMB carries in a subfolder of that name.
	/// </summary>
	public static class LambLanguage
	{
		public const string Default = "en-US";

		/// <summary>
		/// The general preferences file, which keeps the chosen language between starts.
		/// </summary>
		public static string PreferencesFile
		{
			get { return Path.Combine(LambSettings.Folder, "GeneralPreferences.xml"); }
		}

		/// <summary>
		/// The languages LAMB carries.
		/// </summary>
		public static List<string> Available()
		{
			List<string> cNames = new List<string>();
			cNames.Add(Default);
			string sResources = Path.GetFileNameWithoutExtension(typeof(LambLanguage).Assembly.Location) + ".resources.dll";
			if (Directory.Exists(LambSettings.LambFolder))
			{
				foreach (string sDir in Directory.GetDirectories(LambSettings.LambFolder))
				{
					string sName = Path.GetFileName(sDir);
					if (File.Exists(Path.Combine(sDir, sResources)) && IsCulture(sName) && !cNames.Contains(sName))
						cNames.Add(sName);
				}
			}
			return cNames;
		}

		/// <summary>
		/// The carried language nearest to a culture: the same culture, else one of its language,
		/// else the default.
		/// </summary>
		public static string Closest(CultureInfo cCulture)
		{
			List<string> cNames = Available();
			foreach (string sName in cNames)
			{
				if (string.Equals(sName, cCulture.Name, StringComparison.OrdinalIgnoreCase))
					return sName;
			}
			foreach (string sName in cNames)
			{
				if (new CultureInfo(sName).TwoLetterISOLanguageName == cCulture.TwoLetterISOLanguageName)
					return sName;
			}
			return Default;
		}

		/// <summary>
		/// Shows the toolset in the language the saved preferences chose, from here on. Runs
		/// before any form is made and before the preferences are loaded.
		/// </summary>
		public static void Use()
		{
			string sName = "";
			try
			{
				if (File.Exists(PreferencesFile))
				{
					XmlDocument cDocument = new XmlDocument();
					cDocument.Load(PreferencesFile);
					XmlElement cLanguage = cDocument.DocumentElement["Language"];
					if (cLanguage != null)
						sName = cLanguage.InnerText.Trim();
				}
			}
			catch (XmlException)
			{
			}
			if (!IsCulture(sName))
				return;
			CultureInfo cCulture = new CultureInfo(sName);
			Thread.CurrentThread.CurrentUICulture = cCulture;
			CultureInfo.DefaultThreadCurrentUICulture = cCulture;
		}

		/// <summary>
		/// Keeps the preferences naming a language LAMB carries: with none or another chosen, the
		/// one shown now.
		/// </summary>
		public static void Keep(IxvaBexGeneralPreferences cGeneral)
		{
			if (!Available().Contains(cGeneral.Language))
				cGeneral.Language = Closest(Thread.CurrentThread.CurrentUICulture);
		}

		private static bool IsCulture(string sName)
		{
			if (string.IsNullOrEmpty(sName))
				return false;
			try
			{
				return !new CultureInfo(sName).IsNeutralCulture;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		/// <summary>
		/// Offers the carried languages in the preferences grid.
		/// </summary>
		public class Names : StringConverter
		{
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return true;
			}

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				return new StandardValuesCollection(Available());
			}
		}
	}
}
