using IxvaBex.NWN2.Data.ConversationData;

namespace IxvaBex.NWN2.Data
{
	/// <summary>
	/// Conversation tree connector event args
	/// </summary>
	public struct NWN2ConversationConnectorEventArgs
	{
		/// <summary>
		/// Connectors
		/// </summary>
		public NWN2ConversationConnectorCollection Connectors;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="cColl">Collection</param>
		public NWN2ConversationConnectorEventArgs( NWN2ConversationConnectorCollection cColl )
		{
			// No null check is made, so a null collection is stored as passed.
			Connectors = cColl;
		}
	}
}
