/*
 * Contract for a placed instance of a template: its source template resource, comment, owning
 * area, object ID and a comparison against a blueprint. DebugStruct holds a GFF structure and is
 * hidden from property browsing.
 */
using System;
using System.Collections;

using DaltaVex.IO;

using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Templates;
using DaltaVex.IO.GFF;

using OEILocalization;


namespace IxvaBex.NWN2.Data.Instances
{
    public interface INWN2Instance : INWN2Template
    {
        [OEICategory( typeof( IxvaBexResourceDummy ), "Misc" )]
        IResourceEntry Template { get; }
        [OEICategory( typeof( IxvaBexResourceDummy ), "Misc" )]
        string Comment { get; set; }
        [System.ComponentModel.Browsable( false )]
        GFFStruct DebugStruct { get; set; }
        /// <summary>
        /// Typed to the concrete NWN2GameArea, unlike the interface-typed IGameThing.Area.
        /// </summary>
        [OEICategory( typeof( IxvaBexResourceDummy ), "Misc" )]
        NWN2GameArea Area { get; set; }
        [OEICategory( typeof( IxvaBexResourceDummy ), "Misc" )]
        Guid ObjectID { get; set; }

        /// <summary>
        /// Finds the differences between this instance and its blueprint
        /// </summary>
        /// <param name="cBlueprint">The blueprint</param>
        /// <returns>The list of fields that differ</returns>
        [OEICategory( typeof( IxvaBexResourceDummy ), "Misc" )]
        ArrayList GetDifferencesFromBlueprint( INWN2Blueprint cBlueprint );
    }
}
