/*
 * Wraps an NWN2GameScript and forwards reads and writes of Name to it, with the property hidden
 * from the grid.
 */
using System.ComponentModel;


namespace IxvaBex.NWN2.Data.EditStubs
{
	public class NWN2GameScriptEditStub
	{
		NWN2GameScript m_cScript;
		[Browsable(false)]
		public string Name
		{
			get { return m_cScript.Name; }
			set { m_cScript.Name = value; }
		}
		
		public NWN2GameScriptEditStub(NWN2GameScript cScript)
		{
			m_cScript = cScript;
		}
	}
}
