/*
 * Holds one blueprint collection per NWN2ObjectType value and maps between object types, resource
 * extensions and collections. The constructor builds every collection and stores a
 * NWN2BlueprintSetInfoTuple in its Tag. Loading, saving and owner propagation all read the
 * extension, constructor type and owner from that tuple. LoadBlueprints first reads loose
 * directory files in parallel, then builds blueprints one entry at a time and reports failures in
 * one message box. Saving rewrites a loose file only when its GFF content differs from what is
 * already on disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.IO;
using IxvaBex.NWN2.Data.Templates;
using DaltaVex.Utils;
using DaltaVex.IO.GFF;
using DaltaVex.IO;
using OEILocalization;

namespace IxvaBex.NWN2.Data.Blueprints
{
	public class NWN2BlueprintSet : INWN2BlueprintSet
	{
		/// <summary>
		/// Filled by the constructor in Enum.GetValues order, while the typed properties index it
		/// by the enum's integer value, so the two agree only while NWN2ObjectType values run 0, 1,
		/// 2 and so on in declaration order.
		/// </summary>
		private NWN2BlueprintCollection[] m_cBlueprints;
		/// <summary>
		/// Mirrored into every collection's tuple by the BlueprintOwner setter, so collections can
		/// report their owner.
		/// </summary>
		private object m_oOwner;
        private NWN2BlueprintLocationType m_eBlueprintLocation;

        // Number of parallel reads used to warm the file cache during load.
        private const int ReadAheadThreads = 16;

		public NWN2BlueprintCollection Creatures
		{
			get
			{
				return m_cBlueprints[(int)NWN2ObjectType.Creature];
			}
		}

		public NWN2BlueprintCollection Doors
		{
			get
			{
				return m_cBlueprints[(int)NWN2ObjectType.Door];
			}
		}

		public NWN2BlueprintCollection Encounters
		{
			get
			{
				return m_cBlueprints[(int)NWN2ObjectType.Encounter];
			}
		}

		public NWN2BlueprintCollection Items
		{
			get
			{
				return m_cBlueprints[(int)NWN2ObjectType.Item];
			}
		}

		public NWN2BlueprintCollection Placeables
		{
			get
			{
				return m_cBlueprints[(int)NWN2ObjectType.Placeable];
			}
		}

		public NWN2BlueprintCollection Sounds
		{
			get
			{
				return m_cBlueprints[(int)NWN2ObjectType.Sound];
			}
		}

		public NWN2BlueprintCollection StaticCameras
		{
			get
			{
				return m_cBlueprints[(int)NWN2ObjectType.StaticCamera];
			}
		}

		public NWN2BlueprintCollection Stores
		{
			get
			{
				return m_cBlueprints[(int)NWN2ObjectType.Store];
			}
		}

		public NWN2BlueprintCollection Triggers
		{
			get
			{
				return m_cBlueprints[(int)NWN2ObjectType.Trigger];
			}
		}

		public NWN2BlueprintCollection Waypoints
		{
			get
			{
				return m_cBlueprints[(int)NWN2ObjectType.Waypoint];
			}
		}

		public NWN2BlueprintCollection Trees
		{
			get
			{
				return m_cBlueprints[(int)NWN2ObjectType.Tree];
			}
		}

		public NWN2BlueprintCollection EnvironmentObjects
		{
			get
			{
				return m_cBlueprints[(int)NWN2ObjectType.Environment];
			}
		}

		public NWN2BlueprintCollection Lights
		{
			get
			{
				return m_cBlueprints[(int)NWN2ObjectType.Light];
			}
		}

		public NWN2BlueprintCollection PlacedEffects
		{
			get
			{
				return m_cBlueprints[(int)NWN2ObjectType.PlacedEffect];
			}
		}

		public NWN2BlueprintCollection Prefabs
		{
			get
			{
				return m_cBlueprints[(int)NWN2ObjectType.Prefab];
			}
		}

		[Browsable(false)]
		public object BlueprintOwner
		{
			get
			{
				return m_oOwner;
			}
			set
			{
				m_oOwner = value;
				// Each collection's Tag is assumed to be a tuple, as the constructor sets it; a
				// collection without one would throw here.
				foreach (NWN2BlueprintCollection cList in BlueprintCollections)
				{
					NWN2BlueprintSetInfoTuple theTuple = cList.Tag as NWN2BlueprintSetInfoTuple;
					theTuple.Owner = value;
				}
			}
		}

        [Browsable(false)]
		public System.Collections.IList BlueprintCollections
		{

            get {
                // Returns a new ArrayList on each call, so adding to or removing from the returned
                // list leaves m_cBlueprints unchanged.
                if (m_cBlueprints != null) {
                    ArrayList theList = new ArrayList(m_cBlueprints.Length);
                    foreach (NWN2BlueprintCollection cList in m_cBlueprints) {
                        theList.Add(cList);
                    }

                    return theList;
                }

                return (null);

            }
        }

        public NWN2BlueprintLocationType BlueprintLocation {
            get {
                return (m_eBlueprintLocation);
            }
        }

		/// <summary>
		/// Creates a new set of blueprints of all types.
		/// </summary>
		public NWN2BlueprintSet( NWN2BlueprintLocationType eLocation)
		{
            m_eBlueprintLocation = eLocation;


			// Enum.GetValues returns the values sorted by their underlying number, which fixes the
			// order of cTypes, sTypes and m_cBlueprints.
			Array theTypes = Enum.GetValues(typeof(NWN2ObjectType));
			Type[] cTypes = new Type[theTypes.Length];
			string[] sTypes = new string[theTypes.Length];

			for (int i = 0; i < theTypes.Length; ++i)
			{
				switch((NWN2ObjectType)theTypes.GetValue(i))
				{
					case NWN2ObjectType.Creature:
						cTypes[i] = typeof(NWN2CreatureBlueprint);
						sTypes[i] = "UTC";
						break;
					case NWN2ObjectType.Door:
						cTypes[i] = typeof(NWN2DoorBlueprint);
						sTypes[i] = "UTD";
						break;
					case NWN2ObjectType.Encounter:
						cTypes[i] = typeof(NWN2EncounterBlueprint);
						sTypes[i] = "UTE";
						break;
					case NWN2ObjectType.Environment:
						cTypes[i] = typeof(NWN2EnvironmentBlueprint);
						sTypes[i] = "UEN";
						break;
					case NWN2ObjectType.Item:
						cTypes[i] = typeof(NWN2ItemBlueprint);
						sTypes[i] = "UTI";
						break;
					case NWN2ObjectType.Light:
						cTypes[i] = typeof(NWN2LightBlueprint);
						sTypes[i] = "ULT";
						break;
					case NWN2ObjectType.Placeable:
						cTypes[i] = typeof(NWN2PlaceableBlueprint);
						sTypes[i] = "UTP";
						break;
					case NWN2ObjectType.Sound:
						cTypes[i] = typeof(NWN2SoundBlueprint);
						sTypes[i] = "UTS";
						break;
					case NWN2ObjectType.StaticCamera:
						cTypes[i] = typeof(NWN2StaticCameraBlueprint);
						sTypes[i] = "USC";
						break;
					case NWN2ObjectType.Store:
						cTypes[i] = typeof(NWN2StoreBlueprint);
						sTypes[i] = "UTM";
						break;
					case NWN2ObjectType.Tree:
						cTypes[i] = typeof(NWN2TreeBlueprint);
						sTypes[i] = "UTR";
						break;
					case NWN2ObjectType.Trigger:
						cTypes[i] = typeof(NWN2TriggerBlueprint);
						sTypes[i] = "UTT";
						break;
					case NWN2ObjectType.Waypoint:
						cTypes[i] = typeof(NWN2WaypointBlueprint);
						sTypes[i] = "UTW";
						break;
					case NWN2ObjectType.PlacedEffect:
						cTypes[i] = typeof(NWN2PlacedEffectBlueprint);
						sTypes[i] = "UPE";
						break;
					case NWN2ObjectType.Prefab:
						cTypes[i] = typeof(IxvaBex.NWN2.Groups.NWN2Group);
						sTypes[i] = "PFB";
						break;

					// Absolutely do not remove this exception throw. It's here because
					// we've added item types before and NEEDED to update this list to add
					// the related constructor. Just add your object type in here with an
					// appropriate constructor and nothing (bad) should happen
					default:
						// Any enum member without a case here makes every construction of this
						// class throw, so a new object type needs its constructor type and
						// extension added here.
						throw new Exception("There's an object type that's defined that doesn't have a corresponding constructor type.");
				}
			}

			m_cBlueprints = new NWN2BlueprintCollection[theTypes.Length];
			//Store the ObjectType of the collection inside the tag so we can determine the type of the object reference
			//returned by events
			for (int i = 0; i < theTypes.Length; ++i)
			{
				m_cBlueprints[i] = new NWN2BlueprintCollection();
				// The tuple ties the collection to its object type, the type constructed from GFF,
				// and the extension used to find resources when loading.
				m_cBlueprints[i].Tag = new NWN2BlueprintSetInfoTuple( (NWN2ObjectType)theTypes.GetValue(i),
					cTypes[i], sTypes[i] );
			}
		}

		public static ArrayList GetResourceTypesForBlueprints()
		{
			// Lists fourteen of the extensions mapped in the constructor; PFB is not among them,
			// so prefab resources are left out of this list.
			return new ArrayList
				{
					ObleLorTypes.GetResourceType("UTC"),
					ObleLorTypes.GetResourceType("UTD"),
					ObleLorTypes.GetResourceType("UTE"),
					ObleLorTypes.GetResourceType("UTI"),
					ObleLorTypes.GetResourceType("UTP"),
					ObleLorTypes.GetResourceType("UTS"),
					ObleLorTypes.GetResourceType("USC"),
					ObleLorTypes.GetResourceType("UTM"),
					ObleLorTypes.GetResourceType("UTT"),
					ObleLorTypes.GetResourceType("UTW"),
					ObleLorTypes.GetResourceType("UTR"),
					ObleLorTypes.GetResourceType("UEN"),
					ObleLorTypes.GetResourceType("ULT"),
					ObleLorTypes.GetResourceType("UPE"),
				};
		}

		public bool Contains( INWN2Blueprint cBlueprint )
		{
			// The collection is chosen by the blueprint's own ObjectType, so a null blueprint or
			// an unmapped type throws instead of returning false.
			NWN2BlueprintCollection collection = this.GetBlueprintCollectionForType( cBlueprint.ObjectType );
			return collection.Contains( cBlueprint );
		}

		public NWN2BlueprintCollection GetBlueprintCollectionForType(
			NWN2ObjectType cType)
		{
			switch (cType)
			{
				case NWN2ObjectType.Creature:
					return this.Creatures;
				case NWN2ObjectType.Door:
					return this.Doors;
				case NWN2ObjectType.Encounter:
					return this.Encounters;
				case NWN2ObjectType.Environment:
					return this.EnvironmentObjects;
				case NWN2ObjectType.Item:
					return this.Items;
				case NWN2ObjectType.Light:
					return this.Lights;
				case NWN2ObjectType.Placeable:
					return this.Placeables;
				case NWN2ObjectType.Sound:
					return this.Sounds;
				case NWN2ObjectType.StaticCamera:
					return this.StaticCameras;
				case NWN2ObjectType.Store:
					return this.Stores;
				case NWN2ObjectType.Tree:
					return this.Trees;
				case NWN2ObjectType.Trigger:
					return this.Triggers;
				case NWN2ObjectType.Waypoint:
					return this.Waypoints;
				case NWN2ObjectType.PlacedEffect:
					return this.PlacedEffects;
				case NWN2ObjectType.Prefab:
					return this.Prefabs;

				default:
					// Reached for any enum value without a case, including values added to
					// NWN2ObjectType later.
					throw new Exception("Unknown object type");
			}
		}

		public NWN2BlueprintCollection GetBlueprintCollectionForResourceType(
			ushort usResourceType)
		{
			// Converts the numeric resource type to its extension text, then uses the string
			// overload; an extension with no case throws.
			return GetBlueprintCollectionForResourceType(
				ObleLorTypes.GetFileExtension(usResourceType));
		}

		public static NWN2ObjectType GetObjectTypeForBlueprintResourceType(
			string sResourceType)
		{
			switch (sResourceType)
			{
				case "UTC":
					return NWN2ObjectType.Creature;
				case "UTD":
					return NWN2ObjectType.Door;
				case "UTE":
					return NWN2ObjectType.Encounter;
				case "UTI":
					return NWN2ObjectType.Item;
				case "UTP":
					return NWN2ObjectType.Placeable;
				case "UTS":
					return NWN2ObjectType.Sound;
				case "USC":
					return NWN2ObjectType.StaticCamera;
				case "UTM":
					return NWN2ObjectType.Store;
				case "UTT":
					return NWN2ObjectType.Trigger;
				case "UTW":
					return NWN2ObjectType.Waypoint;
				case "ULT":
					return NWN2ObjectType.Light;
				case "UTR":
					return NWN2ObjectType.Tree;
				case "UEN":
					return NWN2ObjectType.Environment;
				case "UPE":
					return NWN2ObjectType.PlacedEffect;
				case "PFB":
					return NWN2ObjectType.Prefab;

				default:
					// The match is exact and case-sensitive, so "utc" is not treated as "UTC" and
					// throws.
					throw new Exception("Unknown resource type");
			}
		}

		public static NWN2ObjectType GetObjectTypeForBlueprintResourceType(
			ushort usResourceType)
		{
			return GetObjectTypeForBlueprintResourceType(
				ObleLorTypes.GetFileExtension(usResourceType));
		}

		public NWN2BlueprintCollection GetBlueprintCollectionForResourceType(
			string sResourceType)
		{
			switch (sResourceType)
			{
				case "UTC":
					return this.Creatures;
				case "UTD":
					return this.Doors;
				case "UTE":
					return this.Encounters;
				case "UTI":
					return this.Items;
				case "UTP":
					return this.Placeables;
				case "UTS":
					return this.Sounds;
				case "USC":
					return this.StaticCameras;
				case "UTM":
					return this.Stores;
				case "UTT":
					return this.Triggers;
				case "UTW":
					return this.Waypoints;
				case "ULT":
					return this.Lights;
				case "UTR":
					return this.Trees;
				case "UEN":
					return this.EnvironmentObjects;
				case "UPE":
					return this.PlacedEffects;
				case "PFB":
					return this.Prefabs;

				default:
					// The message includes the extension so the failing resource type can be
					// identified.
					throw new Exception("Unknown resource type " + sResourceType);
			}
		}

		public void SaveBlueprints()
		{
			foreach (NWN2BlueprintCollection cList in this.BlueprintCollections)
			{
				foreach (INWN2Blueprint item in cList)
				{
					try
					{
						// Each blueprint is saved on its own; an exception is shown in a message
						// box and the loop goes on to the next item.
						SaveIfChanged(item);
					}
					catch (Exception e)
					{
						MessageBox.Show(e.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Per-file dirty check: skip GFF+disk write when content is identical to disk.
		/// </summary>
		private static void SaveIfChanged(INWN2Blueprint cBlueprint)
		{
			// Blueprints not stored as a loose directory file, or whose file is not found, are
			// written without the comparison.
			DirectoryResourceEntry cDirEntry = cBlueprint.Resource as DirectoryResourceEntry;
			if (cDirEntry == null || !System.IO.File.Exists(cDirEntry.Filename))
			{
				cBlueprint.OEISerialize();
				return;
			}

			MemoryStream cMem = new MemoryStream();
			// Serializes into memory only to compare; when content differs, the blueprint is
			// serialized a second time by the parameterless call that writes it out.
			cBlueprint.OEISerialize(cMem);
			byte[] newBytes = cMem.ToArray();
			byte[] oldBytes = System.IO.File.ReadAllBytes(cDirEntry.Filename);
			// Compares by GFF content rather than by file time, so a blueprint that was touched
			// but not changed is not rewritten.
			if (GffContent.Same(oldBytes, newBytes))
			{
				return;
			}

			cBlueprint.OEISerialize();
		}

		public void LoadBlueprints(ResourceRepositoryCollection cRepositories)
        {
            // Warm the OS file cache with parallel reads before the serial
            // blueprint construction pass below.
            ReadAhead(cRepositories);

			List<string> cFailures = new List<string>();

			foreach (NWN2BlueprintCollection cList in this.BlueprintCollections)
			{
				// Clearing first means a repeat load replaces the collection instead of adding to
				// it.
				cList.Clear();

				NWN2BlueprintSetInfoTuple theTuple = cList.Tag as NWN2BlueprintSetInfoTuple;

				Type objType = theTuple.ConstructorType;
				LoadStage.Show("ES_LoadStage_Blueprints", theTuple.ObjectType);

                // Entries are added in repository order; nothing here removes a resource found in
                // more than one repository.
                foreach (IResourceRepository cRepository in cRepositories) {
                    foreach (IResourceEntry cEntry in cRepository.FindResourcesByType(ObleLorTypes.GetResourceType(theTuple.ResourceExtension))) {
                        try {
                            INWN2Blueprint theBlueprint = LoadBlueprint(cEntry, objType);
                            cList.Add(theBlueprint);
                        }
                        catch (Exception e) {
                            // Reflection wraps constructor exceptions in an inner exception, so
                            // the inner message is kept when present; one bad file is recorded and
                            // loading continues.
                            cFailures.Add(cEntry.FullName + ": " + (e.InnerException ?? e).Message);
                        }
                        finally {
                            // Released whether loading succeeded or failed.
                            cEntry.Release();
                        }
                    }
                }
			}

			// Called once after all types are loaded, so failures from every collection appear in
			// a single message.
			ShowLoadFailures(cFailures);
		}

        /// <summary>
        /// Prefetches loose-directory blueprint files into the OS file cache using
        /// parallel reads, so the subsequent serial GFF deserialize reads from cache.
        /// Every read result is discarded, so a failure here is safe.
        /// </summary>
        private void ReadAhead(ResourceRepositoryCollection cRepositories)
        {
            // Gathers paths across every collection and repository first, so the parallel read
            // covers all types in one pass.
            List<string> cFiles = new List<string>();

            foreach (NWN2BlueprintCollection cList in this.BlueprintCollections)
            {
                NWN2BlueprintSetInfoTuple cTuple = cList.Tag as NWN2BlueprintSetInfoTuple;
                ushort usResourceType = ObleLorTypes.GetResourceType(cTuple.ResourceExtension);

                foreach (IResourceRepository cRepository in cRepositories)
                {
                    // Only loose-directory entries have a stable absolute path. Entries inside an
                    // .erf/.key container are not plain files, so skip them here (they still load
                    // through the normal repository path afterwards).
                    cFiles.AddRange(cRepository
                        .FindResourcesByType(usResourceType)
                        .OfType<DirectoryResourceEntry>()
                        .Select(cEntry => System.IO.Path.Combine(
                            ResourceManager.Instance.BaseDirectory, cEntry.Filename)));
                }
            }

            // Reports the number of files about to be read, before the reads start.
            LoadStage.Show("ES_LoadStage_BlueprintFiles", cFiles.Count);

            System.Threading.Tasks.Parallel.ForEach(
                cFiles,
                new System.Threading.Tasks.ParallelOptions { MaxDegreeOfParallelism = ReadAheadThreads },
                ReadThrough);
        }

        private static void ReadThrough(string sFile)
        {
            try
            {
                // The returned bytes are discarded; the only aim is that the later deserialization
                // reads the file from the OS cache.
                System.IO.File.ReadAllBytes(sFile);
            }
            catch (System.IO.IOException)
            {
                // Read-ahead only warms the cache; a locked/missing entry is handled later.
            }
            catch (System.UnauthorizedAccessException)
            {
            }
        }

        private static void ShowLoadFailures(List<string> cFailures)
        {
            // With no failures, no message box is shown.
            if (cFailures.Count == 0)
            {
                return;
            }

            System.Text.StringBuilder cMessage = new System.Text.StringBuilder(
                string.Format(Str("ES_NWN2BlueprintSet_LoadFailures"), cFailures.Count));
            cMessage.AppendLine().AppendLine();

            // Lists at most 20 entries to keep the dialog a manageable size; for example, 25
            // failures list 20 lines and then the "more" line with 5.
            foreach (string sEntry in cFailures.Take(20))
            {
                cMessage.AppendLine(sEntry);
            }

            if (cFailures.Count > 20)
            {
                cMessage.AppendFormat(Str("ES_NWN2BlueprintSet_LoadFailuresMore"), cFailures.Count - 20);
            }

            MessageBox.Show(cMessage.ToString(), Str("ES_Generic_MessageBox_Caption"),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private static string Str(string sKey)
        {
            // Looks up a localized string by key from the resource set tied to
            // IxvaBexResourceDummy.
            return RMManager.GetString(typeof(IxvaBexResourceDummy), sKey);
        }



        /// <summary>
        /// Loads a single entry into the collection chosen by its resource type; an unmapped type
        /// throws before anything is added.
        /// </summary>
        public void LoadBlueprint(IResourceEntry cEntry) {

            NWN2BlueprintCollection cCollection = GetBlueprintCollectionForResourceType(cEntry.ResourceType);

			NWN2BlueprintSetInfoTuple theTuple = cCollection.Tag as NWN2BlueprintSetInfoTuple;

            Type theType = theTuple.ConstructorType;

            // Does not clear the collection first, so a blueprint already present can end up in
            // the collection twice.
            cCollection.Add(LoadBlueprint(cEntry, theType));
        }

        private INWN2Blueprint LoadBlueprint(IResourceEntry cEntry, Type cBlueprintType) {

            // Passes false to GetStream and reads the whole GFF from the stream before the
            // blueprint is constructed.
            Stream cStream = cEntry.GetStream(false);

			// The constructor type must have a public constructor that takes a GFFStruct;
			// otherwise GetConstructor returns null and the Invoke call throws.
			object theInstanceObject = cBlueprintType.GetConstructor(new [] {typeof(GFFStruct)})
							.Invoke(new object[] {new GFFFile(cStream).TopLevelStruct});

            // A constructed object that does not implement INWN2Blueprint becomes null here, and
            // the next line throws.
            INWN2Blueprint cBlueprint = theInstanceObject as INWN2Blueprint;

            cBlueprint.Resource = cEntry;
            // Each loaded blueprint takes the set's location, so every blueprint in a set reports
            // the same location.
            cBlueprint.BlueprintLocation = this.BlueprintLocation;

            return (cBlueprint);
        }

    }
}
