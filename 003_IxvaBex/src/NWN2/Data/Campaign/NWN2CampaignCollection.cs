
/*
 * A typed wrapper over the event-raising collection base that holds NWN2Campaign objects. Its add
 * and remove methods pass through the base List.
 */
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Campaign
{
	[OEICollectionType(typeof(NWN2Campaign))]
	public class NWN2CampaignCollection : OEICollectionWithEvents
	{
		#region Accessors / Modifiers

		public NWN2Campaign this[int iIndex]
		{
			// The as cast gives null if the item at the index is not an NWN2Campaign.
			get { return List[iIndex] as NWN2Campaign;  }
		}

		public int Add(NWN2Campaign cCampaign)
		{
			return List.Add(cCampaign);
		}

		public NWN2Campaign Remove(NWN2Campaign cCampaign)
		{
			// Removing a campaign that is not in the list does nothing, and the campaign is still
			// returned.
			if (List.Contains(cCampaign)) List.Remove(cCampaign);

			return cCampaign;
		}

		public NWN2Campaign Remove(int iIndex)
		{
			NWN2Campaign cCampaign = this[iIndex];
			List.RemoveAt(iIndex);

			return cCampaign;
		}

		public bool Contains(NWN2Campaign cCampaign)
		{
			return List.Contains(cCampaign);
		}

		#endregion
	}
}
