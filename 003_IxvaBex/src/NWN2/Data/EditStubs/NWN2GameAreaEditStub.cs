/*
 * Wraps an NWN2GameArea and passes its Name through for reading and writing, with the property
 * hidden from the grid.
 */
using System.ComponentModel;


namespace IxvaBex.NWN2.Data.EditStubs
{
	public class NWN2GameAreaEditStub
	{
		NWN2GameArea m_cArea;
		[Browsable(false)]
		public string Name
		{
			get { return m_cArea.Name; }
			set { m_cArea.Name = value; }
		}
		
		public NWN2GameAreaEditStub(NWN2GameArea cArea)
		{
			m_cArea = cArea;
		}
	}
}
