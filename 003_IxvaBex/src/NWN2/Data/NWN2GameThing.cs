/*
 * A named thing that may belong to an area. Setting Name first asks the area to rename its entry
 * from the old name to the new one, then stores the name and raises NameChanged with both names.
 * The Area setter keeps only NWN2GameArea values and stores null for any other value. The four
 * serialization methods do nothing.
 */
using System;
using IxvaBex.Data;
using System.IO;

namespace IxvaBex.NWN2.Data
{
	public class NWN2GameThing : IGameThing
	{
		NWN2GameArea m_cArea;
		NameChangedEventHandler m_cNameChanged;

		#region IGameThing Members

		private string m_sName = "";
		public string Name
		{
			get
			{
				return m_sName;
			}
			set
			{
				String sOldName = m_sName;

				if (Area != null)
				{
					Area.RenameThing(m_sName, value);
				}
				m_sName = value;

				if (NameChanged != null)
				{
					NameChanged(this, new NameChangedEventArgs(this, sOldName, m_sName));
				}
			}
		}

		#endregion


		#region IGameThing Members

		public IxvaBex.Data.IGameArea Area
		{
			get { return m_cArea; }
			set
			{
				m_cArea = value as NWN2GameArea;
			}
		}

		public NameChangedEventHandler NameChanged
		{
			get { return m_cNameChanged; }
			set { m_cNameChanged = value; }
		}

		#endregion

		#region IOEISerializable Members

		public void OEISerialize(string sFilename)
		{
		}

		public void OEISerialize(Stream cStream)
		{
		}

		public void OEIUnserialize(string sFilename)
		{
		}

		public void OEIUnserialize(Stream cStream)
		{
		}

		#endregion
	}
}
