
/*
 * Contract for a set of blueprints held in one collection per object kind. It looks up the
 * matching collection by object type or resource type, tests membership, and loads and saves
 * blueprints. BlueprintLocation tells whether the set is at global, module or campaign level.
 */
using DaltaVex.IO;

using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.TypedCollections;

namespace IxvaBex.NWN2.Data.Blueprints
{
    public interface INWN2BlueprintSet
    {
        NWN2BlueprintCollection Creatures { get; }
        NWN2BlueprintCollection Doors { get; }
        NWN2BlueprintCollection Encounters { get; }
        NWN2BlueprintCollection Items { get; }
        NWN2BlueprintCollection Placeables { get; }
        NWN2BlueprintCollection Sounds { get; }
        NWN2BlueprintCollection StaticCameras { get; }
        NWN2BlueprintCollection Stores { get; }
        NWN2BlueprintCollection Triggers { get; }
        NWN2BlueprintCollection Waypoints { get; }
        NWN2BlueprintCollection Trees { get; }
        NWN2BlueprintCollection EnvironmentObjects { get; }
        NWN2BlueprintCollection Lights { get; }
        NWN2BlueprintCollection PlacedEffects { get; }
        /// <summary>
        /// Exposes the per-kind collections together as one list for code that walks every kind.
        /// </summary>
        System.Collections.IList BlueprintCollections { get; }
        object BlueprintOwner { get; set; }

        NWN2BlueprintLocationType BlueprintLocation { get; }

        bool Contains( INWN2Blueprint cBlueprint );

        NWN2BlueprintCollection GetBlueprintCollectionForType( NWN2ObjectType cType );

        /// <summary>
        /// The two overloads let the resource type be given as its numeric code or as a string.
        /// </summary>
        NWN2BlueprintCollection GetBlueprintCollectionForResourceType( ushort usResourceType );
        NWN2BlueprintCollection GetBlueprintCollectionForResourceType( string sResourceType );

        void SaveBlueprints();

        void LoadBlueprints( ResourceRepositoryCollection cRepositories );
        void LoadBlueprint( IResourceEntry cEntry );
    }
}
