/*
 * Pairs a quest name with an entry ID, edited through a custom UI type editor.
 */
using System;





namespace IxvaBex.NWN2.Data.ConversationData
{
	#region Main Question Strutures
	[Serializable]
	[System.ComponentModel.Editor( typeof(NWN2.UI.NWN2QuestTupleUITypeEditor), typeof(System.Drawing.Design.UITypeEditor) )]
	public class NWN2QuestTuple
	{
		private string	m_sQuestName		= string.Empty;
		private uint	m_uiQuestEntryID;

		public string Quest
		{
			get { return this.m_sQuestName; }
			set { this.m_sQuestName = value; }
		}

		public uint Entry
		{
			get { return this.m_uiQuestEntryID; }
			set { this.m_uiQuestEntryID = value; }
		}

		public override string ToString()
		{
			// A quest named "Q" with entry 3 shows as "Q (3)"; an empty name shows as empty
			// whatever the ID.
			if( this.m_sQuestName != string.Empty )
			{
				return this.m_sQuestName + " (" + this.m_uiQuestEntryID.ToString() + ")";
			}

			return string.Empty;
		}
	}
	#endregion
}
