using System;
using IxvaBex.NWN2.Data.Templates;

namespace IxvaBex.NWN2.UI
{
    /// <summary>
    /// Marks a property as a blueprint resource of the given object type.
    /// </summary>
    public class BlueprintResourceAttribute : Attribute
    {
        /// <summary>
        /// BlueprintResourceEntryUITypeEditor reads this to choose which blueprints its drop-down
        /// lists. It falls back to Creature when the attribute is absent.
        /// </summary>
        public NWN2ObjectType ObjectType;

        public BlueprintResourceAttribute(NWN2ObjectType cType)
        {
            ObjectType = cType;
        }
    }
}
