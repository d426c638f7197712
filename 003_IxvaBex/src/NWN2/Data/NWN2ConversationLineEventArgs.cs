using IxvaBex.NWN2.Data.ConversationData;

namespace IxvaBex.NWN2.Data
{
	/// <summary>
	/// Conversation tree line event args
	/// </summary>
	public struct NWN2ConversationLineEventArgs
	{
		/// <summary>
		/// Lines
		/// </summary>
		public NWN2ConversationLineCollection Lines;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="cColl">Collection</param>
		public NWN2ConversationLineEventArgs( NWN2ConversationLineCollection cColl )
		{
			// No null check is made, so a null collection is stored as passed.
			Lines = cColl;
		}
	}
}
