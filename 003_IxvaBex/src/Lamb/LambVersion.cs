using System;
using System.Diagnostics;

namespace IxvaBex
{
	/// <summary>
	/// LAMB's version, as the toolset dll's product version carries it ("LAMB &lt;version&gt;").
	/// </summary>
	public static class LambVersion
	{
		private const string VersionWord = "LAMB";

		/// <summary>
		/// "LAMB &lt;version&gt;" from the product version on, or "LAMB" without a version.
		/// </summary>
		public static string Name
		{
			get
			{
				string sProduct = FileVersionInfo.GetVersionInfo(typeof(LambVersion).Assembly.Location).ProductVersion;
				int iAt = string.IsNullOrEmpty(sProduct) ? -1 : sProduct.IndexOf(VersionWord + " ", StringComparison.Ordinal);
				return iAt < 0 ? VersionWord : sProduct.Substring(iAt);
			}
		}

		/// <summary>
		/// The window title's start, with LAMB's version before it.
		/// </summary>
		public static string TitleStart(string sTitle)
		{
			return Name + " " + sTitle;
		}
	}
}
