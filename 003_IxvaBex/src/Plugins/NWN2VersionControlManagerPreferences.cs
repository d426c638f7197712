using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Xml.Serialization;

using DaltaVex.IO;

namespace IxvaBex.Plugins
{
	/// <summary>
	/// Which version control provider the toolset uses. The provider is kept in the file by its
	/// plugin Name and found again among the loaded plugins.
	/// </summary>
	[Serializable]
	public class NWN2VersionControlManagerPreferences : IOEISerializable
	{
		/// <summary>
		/// what to call when the value changes
		/// </summary>
		public static EventHandler PreferencesChanged;

		private string m_sProviderName = "";

		public NWN2VersionControlManagerPreferences()
		{
		}

		/// <summary>
		/// The plugin Name of the chosen provider; empty for none.
		/// </summary>
		[Browsable(false)]
		public string ProviderName
		{
			get { return m_sProviderName; }
			set { m_sProviderName = value ?? ""; }
		}

		/// <summary>
		/// The chosen provider among the loaded plugins, or null.
		/// </summary>
		[XmlIgnore]
		[Editor(typeof(VersionControlProviderUITypeEditor), typeof(UITypeEditor))]
		public INWN2VersionControlPlugin Provider
		{
			get
			{
				if (m_sProviderName == "" || IxvaBexMainForm.PluginHost == null)
				{
					return null;
				}
				return IxvaBexMainForm.PluginHost.Plugins.Find(m_sProviderName) as INWN2VersionControlPlugin;
			}
			set { m_sProviderName = (value == null) ? "" : value.Name; }
		}

		public void OEISerialize(Stream cStream)
		{
			new XmlSerializer(typeof(NWN2VersionControlManagerPreferences)).Serialize(cStream, this);
		}

		public void OEISerialize(string sFilename)
		{
			using (FileStream cStream = new FileStream(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				OEISerialize(cStream);
			}
		}

		public void OEIUnserialize(Stream cStream)
		{
			NWN2VersionControlManagerPreferences cRead = (NWN2VersionControlManagerPreferences)new XmlSerializer(typeof(NWN2VersionControlManagerPreferences)).Deserialize(cStream);
			m_sProviderName = cRead.m_sProviderName;
		}

		public void OEIUnserialize(string sFilename)
		{
			using (FileStream cStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				OEIUnserialize(cStream);
			}
		}
	}
}
