

namespace IxvaBex.NWN2.Data.Campaign
{
    /// <summary>
    /// Prototype to handle events that the active campaign has changed
    /// </summary>
    /// <param name="cOldCampaign">Campaign that is now inactive/deactivated</param>
    /// <param name="cNewCampaign">Campaign that is now active</param>
    public delegate void ActiveCampaignChangedHandler( NWN2Campaign cOldCampaign, NWN2Campaign cNewCampaign );
}
