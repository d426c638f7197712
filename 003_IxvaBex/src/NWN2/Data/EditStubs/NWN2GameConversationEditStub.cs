/*
 * Wraps an NWN2GameConversation and passes reads and writes of Name straight to it, with the
 * property hidden from the property grid.
 */
using System.ComponentModel;


namespace IxvaBex.NWN2.Data.EditStubs
{
	public class NWN2GameConversationEditStub
	{
		NWN2GameConversation m_cConversation;
		[Browsable(false)]
		public string Name
		{
			get { return m_cConversation.Name; }
			set { m_cConversation.Name = value; }
		}
		
		public NWN2GameConversationEditStub(NWN2GameConversation cConv)
		{
			m_cConversation = cConv;
		}
	}
}
