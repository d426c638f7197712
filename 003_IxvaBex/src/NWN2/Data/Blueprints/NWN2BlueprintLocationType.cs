/*
 * Levels a blueprint can be stored at: global, module or campaign.
 */
using System;

namespace IxvaBex.NWN2.Data.Blueprints
{
    [Serializable]
    public enum NWN2BlueprintLocationType
    {
        Global,
        Module,
        Campaign,
    }
}
