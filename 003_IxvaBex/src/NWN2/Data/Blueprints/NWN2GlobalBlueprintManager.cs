/*
 * Keeps the application-wide (global) blueprints in one singleton that wraps an NWN2BlueprintSet
 * created with the Global location, and passes every INWN2BlueprintSet member through to it.
 * Initialize records the ResourceManager repositories on its first call and loads blueprints from
 * them on every call; Shutdown empties the collections again. The static helpers gather, for one
 * object type, the global collection together with the collections of the module held in Module
 * and of the active campaign. From those they find blueprints, list them, and build unused
 * temporary names. Further helpers pick a factory by object type to make instances from
 * blueprints, copies of blueprints, or blueprints from instances, and add each new blueprint to a
 * given set.
 */
using System.Collections;
using DaltaVex.Utils;
using DaltaVex.IO;
using System.Collections.Generic;
using System;
using IxvaBex.NWN2.Data.Campaign;
using IxvaBex.NWN2.Data.TypedCollections;
using OEILocalization;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.Instances;

namespace IxvaBex.NWN2.Data.Blueprints
{
	/// <summary>
	/// Holds no blueprint data of its own: the blueprints live in m_cBlueprints, and the module
	/// used by the static helpers lives in m_cModule, which both sit on the single Instance.
	/// </summary>
	public class NWN2GlobalBlueprintManager
			: INWN2BlueprintSet
	{
		#region INWN2BlueprintSet Members

		/// <summary>
		/// Each collection property in this region returns what the wrapped set returns for the
		/// same member and keeps no state of its own.
		/// </summary>
		public NWN2BlueprintCollection Creatures
		{
			get
			{
				return m_cBlueprints.Creatures;
			}
		}

		public NWN2BlueprintCollection Doors
		{
			get
			{
				return m_cBlueprints.Doors;
			}
		}

		public NWN2BlueprintCollection Encounters
		{
			get
			{
				return m_cBlueprints.Encounters;
			}
		}

		public NWN2BlueprintCollection Items
		{
			get
			{
				return m_cBlueprints.Items;
			}
		}

		public NWN2BlueprintCollection Placeables
		{
			get
			{
				return m_cBlueprints.Placeables;
			}
		}

		public NWN2BlueprintCollection Sounds
		{
			get
			{
				return m_cBlueprints.Sounds;
			}
		}

		public NWN2BlueprintCollection StaticCameras
		{
			get
			{
				return m_cBlueprints.StaticCameras;
			}
		}

		public NWN2BlueprintCollection Stores
		{
			get
			{
				return m_cBlueprints.Stores;
			}
		}

		public NWN2BlueprintCollection Triggers
		{
			get
			{
				return m_cBlueprints.Triggers;
			}
		}

		public NWN2BlueprintCollection Waypoints
		{
			get
			{
				return m_cBlueprints.Waypoints;
			}
		}

        public NWN2BlueprintCollection Trees
        {
            get
            {
                return m_cBlueprints.Trees;
            }
        }

        public NWN2BlueprintCollection EnvironmentObjects
        {
            get
            {
                return m_cBlueprints.EnvironmentObjects;
            }
        }

        public NWN2BlueprintCollection Lights
        {
            get
            {
                return m_cBlueprints.Lights;
            }
        }

        public NWN2BlueprintCollection PlacedEffects
        {
            get
            {
                return m_cBlueprints.PlacedEffects;
            }
        }

        public NWN2BlueprintCollection Prefabs
        {
            get
            {
                return m_cBlueprints.Prefabs;
            }
        }

        /// <summary>
        /// Reads and writes go straight to the wrapped set, so an owner set here is the owner that
        /// set reports.
        /// </summary>
        public object BlueprintOwner
        {
            get
            {
                return m_cBlueprints.BlueprintOwner;
            }
            set
            {
                m_cBlueprints.BlueprintOwner = value;
            }
        }

        /// <summary>
        /// Clear walks this list and casts each entry to NWN2BlueprintCollection, so every entry
        /// the wrapped set returns must be of that type.
        /// </summary>
        public IList BlueprintCollections
        {
            get
            {
                return m_cBlueprints.BlueprintCollections;
            }
        }

        /// <summary>
        /// Reports the location the wrapped set was built with, which is Global here.
        /// CreateCopyOfBlueprint and CreateBlueprintOfInstance copy this value onto the blueprints
        /// they add when this manager is the target set.
        /// </summary>
        public NWN2BlueprintLocationType BlueprintLocation
        {
            get
            {
                return m_cBlueprints.BlueprintLocation;
            }
        }

		#endregion

		/// <summary>
		/// Created by the static field initializer and never replaced, so every caller and static
		/// helper shares the same manager.
		/// </summary>
		public static NWN2GlobalBlueprintManager Instance
		{
			get
			{
				return ms_cInstance;
			}
		}

		/// <summary>
		/// GetBlueprintCollectionsForType reads the backing field through Instance, so the module
		/// set here is the one every static search, listing and naming helper uses. Leaving it null
		/// makes those helpers skip module blueprints.
		/// </summary>
		public NWN2GameModule Module
		{
			get
			{
				return m_cModule;
			}
			set
			{
				m_cModule = value;
			}
		}

		/// <summary>
		/// Create the blueprints collections (the globals don't currently hold a reference to
		/// a repository).  
		/// This is called from the application thread
		/// </summary>
		public void Initialize()
		{
			// first set up our global repositories
			if (!m_bFirstInitialization)
			{
				// start by adding repositories in the order they are currently installed in ResourceManager
				foreach (ResourceRepository cRepos in ResourceManager.Instance.Repositories)
				{
					// The list is filled only once, in the order ResourceManager held its
					// repositories at that moment. Repositories added to ResourceManager after the
					// first Initialize are never copied into m_cGlobalRepositories.
					m_cGlobalRepositories.Add(cRepos);
				}

				// Don't do it again
				m_bFirstInitialization = true;
			}

			// Runs on the first call and on every later call, and always uses the repository list
			// captured the first time.
			this.LoadBlueprints(m_cGlobalRepositories);
		}

		/// <summary>
		/// Run when the app is shut down
		/// </summary>
		public void Shutdown()
		{
			// Only the collections are emptied. The captured repositories and the
			// first-initialization flag stay, so a later Initialize loads again from the same
			// repositories.
			this.Clear();
		}

		/// <summary>
		/// Clear all the storage collections
		/// </summary>
		protected void Clear()
		{
            // Clear our blueprint sets
            foreach( NWN2BlueprintCollection cBlueprintSet in this.BlueprintCollections )
            {
                // Empties each collection in place. The collection objects stay, so references
                // already handed out through the properties keep pointing at the same, now empty,
                // collections.
                cBlueprintSet.Clear();
            }
        }

        /// <summary>
        /// Asks only the global set. Module and campaign blueprints are not consulted here, unlike
        /// in the static FindBlueprint.
        /// </summary>
        public bool Contains( INWN2Blueprint cBlueprint )
        {
            return m_cBlueprints.Contains( cBlueprint );
        }

        /// <summary>
        /// Returns the global collection for the type. GetBlueprintCollectionsForType uses this
        /// call to get the global part of its result.
        /// </summary>
        public IxvaBex.NWN2.Data.TypedCollections.NWN2BlueprintCollection GetBlueprintCollectionForType( IxvaBex.NWN2.Data.Templates.NWN2ObjectType cType )
        {
            return m_cBlueprints.GetBlueprintCollectionForType( cType );
        }

        /// <summary>
        /// Resolves through the wrapped set by numeric resource type; the string overload below
        /// does the same by resource type name.
        /// </summary>
        public IxvaBex.NWN2.Data.TypedCollections.NWN2BlueprintCollection GetBlueprintCollectionForResourceType( ushort usResourceType )
        {
            return m_cBlueprints.GetBlueprintCollectionForResourceType( usResourceType );
        }

        public IxvaBex.NWN2.Data.TypedCollections.NWN2BlueprintCollection GetBlueprintCollectionForResourceType( string sResourceType )
        {
            return m_cBlueprints.GetBlueprintCollectionForResourceType( sResourceType );
        }

        /// <summary>
        /// Saving is left entirely to the wrapped set; this manager adds no step before or after
        /// it.
        /// </summary>
        public void SaveBlueprints()
        {
            m_cBlueprints.SaveBlueprints();
        }

		/// <summary>
		/// Loads into the global set from whatever repositories the caller passes. Initialize
		/// passes the list it captured from ResourceManager.
		/// </summary>
		public void LoadBlueprints(ResourceRepositoryCollection cRepositories)
		{
			m_cBlueprints.LoadBlueprints(cRepositories);
		}

		/// <summary>
		/// Loads a single resource entry into the global set, without the repository walk done by
		/// LoadBlueprints.
		/// </summary>
		public void LoadBlueprint(IResourceEntry cEntry)
		{
			m_cBlueprints.LoadBlueprint(cEntry);
		}

		/// <summary>
		/// Scans the module collection, then the global one, then the campaign one, and returns the
		/// first blueprint whose Resource.ResRef equals cResRef. If the same ResRef is in both the
		/// module and the global collection, the module copy wins. Each flag only switches its own
		/// scan on or off. A null collection is skipped, and null comes back when nothing matches.
		/// </summary>
		public static INWN2Blueprint FindBlueprint( NWN2ObjectType cType, OEIResRef cResRef, bool bSearchGlobal, bool bSearchModule, bool bSearchCampaign )
		{
			NWN2BlueprintCollection cGlobalCollection = null;
			NWN2BlueprintCollection cModuleCollection = null;
			NWN2BlueprintCollection cCampaignCollection = null;
			// The three refs start as null and come back null for any source that is not present,
			// which the checks below rely on.
			GetBlueprintCollectionsForType( cType, ref cGlobalCollection, ref cModuleCollection, ref cCampaignCollection );

			// First, search the module for Blueprints according to the search behavior
			if( cModuleCollection != null && bSearchModule )
			{
				foreach( INWN2Blueprint cBlueprint in cModuleCollection )
				{
					// check res
					if (cBlueprint.Resource.ResRef.Equals(cResRef))
					{
						// Returning here stops the search, so later scans never run once the
						// module holds a match.
						return cBlueprint;
					}
				}
			}

			// Next, search the global blueprints according to search behavior
			if( cGlobalCollection != null && bSearchGlobal )
			{
				foreach( INWN2Blueprint cBlueprint in cGlobalCollection )
				{
					// check resource
					if (cBlueprint.Resource.ResRef.Equals(cResRef))
					{
						// Reached only when no module blueprint matched or the module scan was
						// skipped.
						return cBlueprint;
					}
				}
			}

			if( cCampaignCollection != null && bSearchCampaign )
			{
				foreach( INWN2Blueprint cBlueprint in cCampaignCollection )
				{
					// check resource
					if( cBlueprint.Resource.ResRef.Equals( cResRef ) )
					{
						// Campaign blueprints are searched last, so a match here is returned only
						// if neither the module nor the global collection had one.
						return cBlueprint;
					}
				}
			}

			// default return now
			return null;
		}

		/// <summary>
		/// Searches all three sources, in the order module, global, campaign.
		/// </summary>
		public static INWN2Blueprint FindBlueprint( NWN2ObjectType cType, OEIResRef cResRef )
		{
			return FindBlueprint(cType, cResRef, true, true, true);
		}

        /// <summary>
        /// Turns a resource entry into an object type and ResRef and searches all three sources. A
        /// null entry or a MissingResourceEntry returns null without any search.
        /// </summary>
        public static INWN2Blueprint FindBlueprint(IResourceEntry cEntry)
        {
            if (cEntry == null || cEntry is MissingResourceEntry)
            {
                return null;
            }

            // The object type is derived from the entry's resource type through NWN2BlueprintSet
            // before the search.
            return FindBlueprint(NWN2BlueprintSet.GetObjectTypeForBlueprintResourceType(cEntry.ResourceType), cEntry.ResRef);
        }

		/// <summary>
		/// Lists blueprints from the module, global and campaign sources together.
		/// </summary>
		public static NWN2BlueprintCollection GetBlueprintsOfType( NWN2ObjectType cType )
		{
			return GetBlueprintsOfType(cType, true, true, true);
		}

		/// <summary>
		/// Builds a new collection each call, filled in the order module, global, campaign. The
		/// code here does no filtering, so a ResRef found in two sources is added once per source.
		/// Adding to or removing from the result leaves the source collections unchanged.
		/// </summary>
		public static NWN2BlueprintCollection GetBlueprintsOfType( NWN2ObjectType cType, bool bGlobal, bool bModule, bool bCampaign )
		{
			// Collecting into a new collection keeps the listing apart from the source collections
			// it reads.
			NWN2BlueprintCollection cCombined = new NWN2BlueprintCollection();

			NWN2BlueprintCollection cGlobalCollection = null;
			NWN2BlueprintCollection cModuleCollection = null;
			NWN2BlueprintCollection cCampaignCollection = null;
			GetBlueprintCollectionsForType( cType, ref cGlobalCollection, ref cModuleCollection, ref cCampaignCollection );

            // module blueprints come first
            if (cModuleCollection != null && bModule)
            {
                // Module blueprints go in first, matching the lookup order FindBlueprint uses.
                foreach (INWN2Blueprint cBlueprint in cModuleCollection)
                {
                    cCombined.Add(cBlueprint);
                }
            }

			if (cGlobalCollection != null && bGlobal)
			{
				foreach( INWN2Blueprint cBlueprint in cGlobalCollection )
				{
					cCombined.Add( cBlueprint );
				}
			}

			if( cCampaignCollection != null && bCampaign )
			{
				foreach( INWN2Blueprint cBlueprint in cCampaignCollection )
				{
					cCombined.Add( cBlueprint );
				}
			}

			return cCombined;
		}

		/// <summary>
		/// Figure out which collections are for the passed object type, passing in three refs to receive the collections
		/// </summary>
		/// <param name="cType">The Object type of interest</param>
		/// <param name="cGlobalCollection">Will be filled by either the global blueprints or null</param>
		/// <param name="cModuleCollection">Will be filled by either the module's blueprints or null</param>
		/// <param name="cCampaignCollection">Will be filled by either the campaign's blueprints or null</param>
		private static void GetBlueprintCollectionsForType(NWN2ObjectType cType, ref NWN2BlueprintCollection cGlobalCollection, ref NWN2BlueprintCollection cModuleCollection, ref NWN2BlueprintCollection cCampaignCollection)
		{
			// The module comes from the singleton's field and the campaign from
			// NWN2CampaignManager's active campaign. Either can be null, and then its ref is set
			// to null.
			NWN2GameModule cModule = NWN2GlobalBlueprintManager.Instance.m_cModule;
			NWN2Campaign cCampaign = NWN2CampaignManager.Instance.ActiveCampaign;

			// The global collection is always asked for; only the module and campaign lookups are
			// guarded against a missing owner.
			cGlobalCollection = NWN2GlobalBlueprintManager.Instance.GetBlueprintCollectionForType(cType);
			cModuleCollection = cModule != null ? cModule.GetBlueprintCollectionForType(cType) : null;
			cCampaignCollection = cCampaign != null ? cCampaign.GetBlueprintCollectionForType(cType) : null;
		}

		/// <summary>
		/// Generates a temporary blueprint name
		/// </summary>
		public static string GetTemporaryBlueprintName(NWN2ObjectType cType, NWN2BlueprintLocationType eLocation)
		{
			NWN2BlueprintCollection cGlobalCollection = null;
			NWN2BlueprintCollection cModuleCollection = null;
			NWN2BlueprintCollection cCampaignCollection = null;
			GetBlueprintCollectionsForType(cType, ref cGlobalCollection, ref cModuleCollection, ref cCampaignCollection);
			
			// Depending on our type, figure out a base name
			String cBase = null;
			// Picks a localized base name for the type through RMManager. Any type without a case
			// below, including values added to NWN2ObjectType later, reaches the default branch
			// and throws.
			switch (cType)
			{
				case NWN2ObjectType.Creature:
				{
					cBase = RMManager.GetString(typeof(NWN2GlobalBlueprintManager), "ES_NWN2GlobalBlueprintManager_GTBN_Creature");
					break;
				}
				case NWN2ObjectType.Door:
				{
					cBase = RMManager.GetString(typeof(NWN2GlobalBlueprintManager), "ES_NWN2GlobalBlueprintManager_GTBN_Door");
					break;
				}
				case NWN2ObjectType.Encounter:
				{
					cBase = RMManager.GetString(typeof(NWN2GlobalBlueprintManager), "ES_NWN2GlobalBlueprintManager_GTBN_Encounter");
					break;
				}
				case NWN2ObjectType.Item:
				{
					cBase = RMManager.GetString(typeof(NWN2GlobalBlueprintManager), "ES_NWN2GlobalBlueprintManager_GTBN_Item");
					break;
				}
				case NWN2ObjectType.Placeable:
				{
					cBase = RMManager.GetString(typeof(NWN2GlobalBlueprintManager), "ES_NWN2GlobalBlueprintManager_GTBN_Placeable");
					break;
				}
				case NWN2ObjectType.Sound:
				{
					cBase = RMManager.GetString(typeof(NWN2GlobalBlueprintManager), "ES_NWN2GlobalBlueprintManager_GTBN_Sound");
					break;
				}
				case NWN2ObjectType.StaticCamera:
				{
					cBase = RMManager.GetString(typeof(NWN2GlobalBlueprintManager), "ES_NWN2GlobalBlueprintManager_GTBN_StaticCamera");
					break;
				}
				case NWN2ObjectType.Store:
				{
					cBase = RMManager.GetString(typeof(NWN2GlobalBlueprintManager), "ES_NWN2GlobalBlueprintManager_GTBN_Store");
					break;
				}
				case NWN2ObjectType.Tree:
				{
					cBase = RMManager.GetString(typeof(NWN2GlobalBlueprintManager), "ES_NWN2GlobalBlueprintManager_GTBN_Tree");
					break;
				}
				case NWN2ObjectType.Trigger:
				{
					cBase = RMManager.GetString(typeof(NWN2GlobalBlueprintManager), "ES_NWN2GlobalBlueprintManager_GTBN_Trigger");
					break;
				}
				case NWN2ObjectType.Waypoint:
				{
					cBase = RMManager.GetString(typeof(NWN2GlobalBlueprintManager), "ES_NWN2GlobalBlueprintManager_GTBN_Waypoint");
					break;
				}
				case NWN2ObjectType.Light:
				{
					cBase = RMManager.GetString(typeof(NWN2GlobalBlueprintManager), "ES_NWN2GlobalBlueprintManager_GTBN_Light");
					break;
				}
				case NWN2ObjectType.Environment:
				{
					cBase = RMManager.GetString(typeof(NWN2GlobalBlueprintManager), "ES_NWN2GlobalBlueprintManager_GTBN_EnvObj");
					break;
				}
				case NWN2ObjectType.PlacedEffect:
				{
					cBase = RMManager.GetString(typeof(NWN2GlobalBlueprintManager), "ES_NWN2GlobalBlueprintManager_GTBN_Effect");
					break;
				}
                case NWN2ObjectType.Prefab:
                {
                    cBase = RMManager.GetString(typeof(NWN2GlobalBlueprintManager), "ES_NWN2GlobalBlueprintManager_GTBN_Prefab");
                    break;
                }
				default:
				{
					// Thrown before any naming work is done, so the caller gets no name for an
					// unsupported type.
					throw new Exception("Unknown object type in GetTemporaryBlueprintName()");
				}
			}

			// Names are compared without regard to case, so a blueprint named with different
			// letter case still counts as taken.
			HashSet<string> cBlueprintNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			// All three sources are checked, whichever location the name is meant for, so the
			// result does not clash with any blueprint visible through the global, module or
			// campaign collections.
			foreach( NWN2BlueprintCollection cCollection in new NWN2BlueprintCollection[] { cGlobalCollection, cModuleCollection, cCampaignCollection })
			{
				if( cCollection != null )
				{
					foreach( INWN2Blueprint cBlueprint in cCollection )
					{
						cBlueprintNames.Add( cBlueprint.ResourceName.Value );
					}
				}
			}

			// Find a number to attach to the end of the type name
			int i = 1;
			// Counts up from 1 until the base plus the number is free. For example, with Base1 and
			// base2 already present, 1 and 2 are taken and the method returns Base3. Gaps are
			// reused: with only Base2 present it returns Base1.
			while (cBlueprintNames.Contains(cBase + i.ToString()))
			{
				++i;
			}

			return cBase + i.ToString();
		}

		/// <summary>
		/// Construct an instance from the passed blueprint
		/// </summary>
		/// <param name="cBlueprint">The blueprint to construct from</param>
		/// <returns></returns>
		public static IxvaBex.NWN2.Data.Instances.INWN2Instance CreateInstanceFromBlueprint( INWN2Blueprint cBlueprint )
		{
            // Chooses the instance factory from the blueprint's runtime class. Any blueprint that
            // matches none of these classes, and a null argument, reaches the final else and
            // throws.
            if (cBlueprint is NWN2CreatureBlueprint)
            {
                return IxvaBex.NWN2.Data.Instances.NWN2CreatureInstance.CreateFromBlueprint(cBlueprint as NWN2CreatureBlueprint);
            }
            else if (cBlueprint is NWN2DoorBlueprint)
            {
                return IxvaBex.NWN2.Data.Instances.NWN2DoorInstance.CreateFromBlueprint(cBlueprint as NWN2DoorBlueprint);
            }
            else if (cBlueprint is NWN2EncounterBlueprint)
            {
                return IxvaBex.NWN2.Data.Instances.NWN2EncounterInstance.CreateFromBlueprint(cBlueprint as NWN2EncounterBlueprint);
            }
            else if (cBlueprint is NWN2ItemBlueprint)
            {
                return IxvaBex.NWN2.Data.Instances.NWN2ItemInstance.CreateFromBlueprint(cBlueprint as NWN2ItemBlueprint);
            }
            else if( cBlueprint is NWN2LightBlueprint )
            {
                return IxvaBex.NWN2.Data.Instances.NWN2LightInstance.CreateFromBlueprint( cBlueprint as NWN2LightBlueprint );
            }
            else if (cBlueprint is NWN2PlaceableBlueprint)
            {
                return IxvaBex.NWN2.Data.Instances.NWN2PlaceableInstance.CreateFromBlueprint(cBlueprint as NWN2PlaceableBlueprint);
            }
            else if (cBlueprint is NWN2SoundBlueprint)
            {
                return IxvaBex.NWN2.Data.Instances.NWN2SoundInstance.CreateFromBlueprint(cBlueprint as NWN2SoundBlueprint);
            }
            else if (cBlueprint is NWN2StaticCameraBlueprint)
            {
                return IxvaBex.NWN2.Data.Instances.NWN2StaticCameraInstance.CreateFromBlueprint(cBlueprint as NWN2StaticCameraBlueprint);
            }
            else if (cBlueprint is NWN2StoreBlueprint)
            {
                return IxvaBex.NWN2.Data.Instances.NWN2StoreInstance.CreateFromBlueprint(cBlueprint as NWN2StoreBlueprint);
            }
            else if (cBlueprint is NWN2TreeBlueprint)
            {
                return IxvaBex.NWN2.Data.Instances.NWN2TreeInstance.CreateFromBlueprint(cBlueprint as NWN2TreeBlueprint);
            }
            else if (cBlueprint is NWN2TriggerBlueprint)
            {
                return IxvaBex.NWN2.Data.Instances.NWN2TriggerInstance.CreateFromBlueprint(cBlueprint as NWN2TriggerBlueprint);
            }
            else if (cBlueprint is NWN2WaypointBlueprint)
            {
                return IxvaBex.NWN2.Data.Instances.NWN2WaypointInstance.CreateFromBlueprint(cBlueprint as NWN2WaypointBlueprint);
            }
            else if (cBlueprint is NWN2EnvironmentBlueprint)
            {
                return IxvaBex.NWN2.Data.Instances.NWN2EnvironmentInstance.CreateFromBlueprint(cBlueprint as NWN2EnvironmentBlueprint);
            }
            else if (cBlueprint is NWN2PlacedEffectBlueprint)
            {
                return IxvaBex.NWN2.Data.Instances.NWN2PlacedEffectInstance.CreateFromBlueprint(cBlueprint as NWN2PlacedEffectBlueprint);
            }
            else
            {
                // Thrown instead of returning null, so callers receive either an instance or an
                // exception.
                throw new Exception("Bad blueprint in CreateInstanceFromBlueprint()");
            }
		}

		/// <summary>
		/// Makes a copy through the factory for the source blueprint's ObjectType, passing
		/// cRepository and bNewName along unchanged. It then adds the copy to cSet's collection for
		/// that type, stamped with cSet's location. An unknown type throws before anything is
		/// added.
		/// </summary>
		public static INWN2Blueprint CreateCopyOfBlueprint(INWN2Blueprint cBlueprint, INWN2BlueprintSet cSet, IResourceRepository cRepository, bool bNewName)
		{
			INWN2Blueprint cCopy = null;

			switch (cBlueprint.ObjectType)
			{
				case NWN2ObjectType.Creature:
				{
					// The source is converted with as, so a blueprint whose ObjectType does not
					// match its class reaches the factory as null.
					cCopy = NWN2CreatureBlueprint.CreateFromBlueprint( cBlueprint as NWN2CreatureBlueprint, cRepository, bNewName );
					break;
				}
				case NWN2ObjectType.Door:
				{
					cCopy = NWN2DoorBlueprint.CreateFromBlueprint( cBlueprint as NWN2DoorBlueprint, cRepository, bNewName );
					break;
				}
				case NWN2ObjectType.Encounter:
				{
					cCopy = NWN2EncounterBlueprint.CreateFromBlueprint( cBlueprint as NWN2EncounterBlueprint, cRepository, bNewName );
					break;
				}
                case NWN2ObjectType.Environment:
                {
                    cCopy = NWN2EnvironmentBlueprint.CreateFromBlueprint(cBlueprint as NWN2EnvironmentBlueprint, cRepository, bNewName);
                    break;
                }
				case NWN2ObjectType.Item:
				{
					cCopy = NWN2ItemBlueprint.CreateFromBlueprint( cBlueprint as NWN2ItemBlueprint, cRepository, bNewName );
					break;
				}
				case NWN2ObjectType.Light:
				{
					cCopy = NWN2LightBlueprint.CreateFromBlueprint( cBlueprint as NWN2LightBlueprint, cRepository, bNewName );
					break;
				}
				case NWN2ObjectType.Placeable:
				{
					cCopy = NWN2PlaceableBlueprint.CreateFromBlueprint( cBlueprint as NWN2PlaceableBlueprint, cRepository, bNewName );
					break;
				}
				case NWN2ObjectType.Sound:
				{
					cCopy = NWN2SoundBlueprint.CreateFromBlueprint( cBlueprint as NWN2SoundBlueprint, cRepository, bNewName );
					break;
				}
				case NWN2ObjectType.StaticCamera:
				{
					cCopy = NWN2StaticCameraBlueprint.CreateFromBlueprint( cBlueprint as NWN2StaticCameraBlueprint, cRepository, bNewName );
					break;
				}
				case NWN2ObjectType.Store:
				{
					cCopy = NWN2StoreBlueprint.CreateFromBlueprint( cBlueprint as NWN2StoreBlueprint, cRepository, bNewName );
					break;
				}
				case NWN2ObjectType.Tree:
				{
					cCopy = NWN2TreeBlueprint.CreateFromBlueprint( cBlueprint as NWN2TreeBlueprint, cRepository, bNewName );
					break;
				}
				case NWN2ObjectType.Trigger:
				{
					cCopy = NWN2TriggerBlueprint.CreateFromBlueprint( cBlueprint as NWN2TriggerBlueprint, cRepository, bNewName );
					break;
				}
				case NWN2ObjectType.Waypoint:
				{
					cCopy = NWN2WaypointBlueprint.CreateFromBlueprint( cBlueprint as NWN2WaypointBlueprint, cRepository, bNewName );
					break;
				}
                case NWN2ObjectType.PlacedEffect:
                {
                    cCopy = NWN2PlacedEffectBlueprint.CreateFromBlueprint( cBlueprint as NWN2PlacedEffectBlueprint, cRepository, bNewName );
                    break;
                }
                case NWN2ObjectType.Prefab:
                {
                    // Prefab copies are made through NWN2Group, which acts as the blueprint class
                    // for this type.
                    cCopy = IxvaBex.NWN2.Groups.NWN2Group.CreateFromBlueprint( cBlueprint as IxvaBex.NWN2.Groups.NWN2Group, cRepository, bNewName );
                    break;
                }
				default:
				{
					throw new Exception( "Unknown object type" );
				}
			}

			// The collection is chosen by the source's ObjectType, so the copy lands in the
			// matching collection of the target set, which may be global, module or campaign.
			NWN2BlueprintCollection cCollection = cSet.GetBlueprintCollectionForType( cBlueprint.ObjectType );
			// The location is set before the add, so the copy already carries the target set's
			// location when it enters the collection.
			cCopy.BlueprintLocation = cSet.BlueprintLocation;
			cCollection.Add( cCopy );
			return cCopy;
		}

		/// <summary>
		/// Makes a new blueprint from a placed instance through the factory for its ObjectType,
		/// then files it in cSet just as CreateCopyOfBlueprint files copies. Unlike that method, it
		/// returns null without changing cSet if the factory produces nothing.
		/// </summary>
		public static INWN2Blueprint CreateBlueprintOfInstance(INWN2Instance cInstance, INWN2BlueprintSet cSet, IResourceRepository cRepository, bool bNewName)
		{
			INWN2Blueprint cNew = null;

			switch (cInstance.ObjectType)
			{
				case NWN2ObjectType.Creature:
				{
					// The instance is converted with as, so an instance whose ObjectType does not
					// match its class reaches the factory as null.
					cNew = IxvaBex.NWN2.Data.Instances.NWN2CreatureInstance.CreateBlueprintFromInstance(cInstance as IxvaBex.NWN2.Data.Instances.NWN2CreatureInstance, cRepository, bNewName);
					break;
				}
				case NWN2ObjectType.Door:
				{
					cNew = IxvaBex.NWN2.Data.Instances.NWN2DoorInstance.CreateBlueprintFromInstance(cInstance as IxvaBex.NWN2.Data.Instances.NWN2DoorInstance, cRepository, bNewName);
					break;
				}
				case NWN2ObjectType.Encounter:
				{
					cNew = IxvaBex.NWN2.Data.Instances.NWN2EncounterInstance.CreateBlueprintFromInstance(cInstance as IxvaBex.NWN2.Data.Instances.NWN2EncounterInstance, cRepository, bNewName);
					break;
				}
                case NWN2ObjectType.Environment:
                {
                    cNew = IxvaBex.NWN2.Data.Instances.NWN2EnvironmentInstance.CreateBlueprintFromInstance(cInstance as IxvaBex.NWN2.Data.Instances.NWN2EnvironmentInstance, cRepository, bNewName);
                    break;
                }
				case NWN2ObjectType.Item:
				{
					cNew = IxvaBex.NWN2.Data.Instances.NWN2ItemInstance.CreateBlueprintFromInstance(cInstance as IxvaBex.NWN2.Data.Instances.NWN2ItemInstance, cRepository, bNewName);
					break;
				}
				case NWN2ObjectType.Light:
				{
					cNew = IxvaBex.NWN2.Data.Instances.NWN2LightInstance.CreateBlueprintFromInstance( cInstance as IxvaBex.NWN2.Data.Instances.NWN2LightInstance, cRepository, bNewName );
					break;
				}
				case NWN2ObjectType.Placeable:
				{
					cNew = IxvaBex.NWN2.Data.Instances.NWN2PlaceableInstance.CreateBlueprintFromInstance(cInstance as IxvaBex.NWN2.Data.Instances.NWN2PlaceableInstance, cRepository, bNewName);
					break;
				}
				case NWN2ObjectType.Sound:
				{
					cNew = IxvaBex.NWN2.Data.Instances.NWN2SoundInstance.CreateBlueprintFromInstance(cInstance as IxvaBex.NWN2.Data.Instances.NWN2SoundInstance, cRepository, bNewName);
					break;
				}
				case NWN2ObjectType.StaticCamera:
				{
					cNew = IxvaBex.NWN2.Data.Instances.NWN2StaticCameraInstance.CreateBlueprintFromInstance(cInstance as IxvaBex.NWN2.Data.Instances.NWN2StaticCameraInstance, cRepository, bNewName);
					break;
				}
				case NWN2ObjectType.Store:
				{
					cNew = IxvaBex.NWN2.Data.Instances.NWN2StoreInstance.CreateBlueprintFromInstance(cInstance as IxvaBex.NWN2.Data.Instances.NWN2StoreInstance, cRepository, bNewName);
					break;
				}
				case NWN2ObjectType.Tree:
				{
					cNew = IxvaBex.NWN2.Data.Instances.NWN2TreeInstance.CreateBlueprintFromInstance(cInstance as IxvaBex.NWN2.Data.Instances.NWN2TreeInstance, cRepository, bNewName);
					break;
				}
				case NWN2ObjectType.Trigger:
				{
					cNew = IxvaBex.NWN2.Data.Instances.NWN2TriggerInstance.CreateBlueprintFromInstance(cInstance as IxvaBex.NWN2.Data.Instances.NWN2TriggerInstance, cRepository, bNewName);
					break;
				}
				case NWN2ObjectType.Waypoint:
				{
					cNew = IxvaBex.NWN2.Data.Instances.NWN2WaypointInstance.CreateBlueprintFromInstance(cInstance as IxvaBex.NWN2.Data.Instances.NWN2WaypointInstance, cRepository, bNewName);
					break;
				}
                case NWN2ObjectType.PlacedEffect:
                {
                    cNew = IxvaBex.NWN2.Data.Instances.NWN2PlacedEffectInstance.CreateBlueprintFromInstance(cInstance as IxvaBex.NWN2.Data.Instances.NWN2PlacedEffectInstance, cRepository, bNewName);
                    break;
                }
                case NWN2ObjectType.Prefab:
                {
                    // Prefab blueprints are built from NWN2Group instances through NWN2Group.
                    cNew = IxvaBex.NWN2.Groups.NWN2Group.CreateBlueprintFromInstance(cInstance as IxvaBex.NWN2.Groups.NWN2Group, cRepository, bNewName);
                    break;
                }
				default:
				{
					throw new Exception("Unknown object type");
				}
			}

            // When the factory returns null, nothing is added to the set and no location is
            // stamped; the caller has to check for null.
            if (cNew == null)
            {
                return cNew;
            }

			// The collection is chosen by the instance's ObjectType, so the new blueprint goes
			// into the set's collection for the same kind of object.
			NWN2BlueprintCollection cCollection = cSet.GetBlueprintCollectionForType(cInstance.ObjectType);
			cNew.BlueprintLocation = cSet.BlueprintLocation;
			cCollection.Add(cNew);
			return cNew;
		}

		// Manages the actual collections
		private NWN2BlueprintSet m_cBlueprints = new NWN2BlueprintSet(NWN2BlueprintLocationType.Global);

		// Singleton to manage everything
		private static NWN2GlobalBlueprintManager ms_cInstance = new NWN2GlobalBlueprintManager();

		// Store the ones for the globals
		private ResourceRepositoryCollection m_cGlobalRepositories = new ResourceRepositoryCollection();

		/// <summary>
		/// Null until the Module setter is called; while null, the static helpers work only with
		/// the global and campaign collections.
		/// </summary>
		private NWN2GameModule m_cModule;

		// Set after our first initialization
		private bool m_bFirstInitialization;
	}
}
