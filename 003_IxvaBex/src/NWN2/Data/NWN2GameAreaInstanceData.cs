using System;
using System.Collections.Generic;
using System.IO;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.TypedCollections;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;

namespace IxvaBex.NWN2.Data
{
	/// <summary>
	/// Holds an area's placed object instances grouped by kind, along with area music and ambient
	/// sound choices and a script variable table, and reads and writes them as a GFF file of type
	/// "GIT ". Loading reads the audio settings from an "AreaProperties" struct and variables from
	/// "VarTable". It then clears each instance collection and fills it from its GFF list, creating
	/// objects of the matching type by reflection. Saving writes the same data back, with one list
	/// per collection. Comments live in a separate NWN2GameAreaCommentData and are copied to and
	/// from the instances by index, so each collection's order must match its comment list.
	/// </summary>
	public class NWN2GameAreaInstanceData : IOEISerializable
	{
		/// <summary>
		/// Each reference names a 2DA table and column; only its Row is read from or written to the
		/// file.
		/// </summary>
		public TwoDAReference AmbientSoundDaytime = new TwoDAReference("ambientsound", "Description", true);

		public TwoDAReference AmbientSoundNighttime = new TwoDAReference("ambientsound", "Description", true);

		public int AmbientSoundDaytimeVolume;

		public int AmbientSoundNighttimeVolume;

		public TwoDAReference EnvironmentalAudioEffects = new TwoDAReference("soundeax", "Description", true);

		public TwoDAReference MusicBattle = new TwoDAReference("ambientmusic", "Description", true);

		public TwoDAReference MusicDay = new TwoDAReference("ambientmusic", "Description", true);

		/// <summary>
		/// Matches the fallback used when the file has no MusicDelay field.
		/// </summary>
		public int MusicDelay = 500;

		public TwoDAReference MusicNight = new TwoDAReference("ambientmusic", "Description", true);

		public NWN2InstanceCollection Items = new NWN2InstanceCollection();

		public NWN2InstanceCollection Creatures = new NWN2InstanceCollection();

		public NWN2InstanceCollection Doors = new NWN2InstanceCollection();

		public NWN2InstanceCollection Stores = new NWN2InstanceCollection();

		public NWN2InstanceCollection Placeables = new NWN2InstanceCollection();

		public NWN2InstanceCollection Treasures = new NWN2InstanceCollection();

		public NWN2InstanceCollection Triggers = new NWN2InstanceCollection();

		public NWN2InstanceCollection Encounters = new NWN2InstanceCollection();

		public NWN2InstanceCollection Sounds = new NWN2InstanceCollection();

		public NWN2InstanceCollection Waypoints = new NWN2InstanceCollection();

		public NWN2InstanceCollection StaticCameras = new NWN2InstanceCollection();

		public NWN2InstanceCollection EnvironmentObjects = new NWN2InstanceCollection();

		public NWN2InstanceCollection Trees = new NWN2InstanceCollection();

		public NWN2InstanceCollection Lights = new NWN2InstanceCollection();

		public NWN2InstanceCollection PlacedEffects = new NWN2InstanceCollection();

		public NWN2ScriptVarTable Variables = new NWN2ScriptVarTable();

		public void OEIUnserialize(string sFilename)
		{
			using (FileStream fileStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				OEIUnserialize(fileStream);
				fileStream.Close();
			}
		}

		public void OEIUnserialize(Stream cStream)
		{
			GFFFile gffFile = new GFFFile(cStream);
			GFFStruct gFFStruct = gffFile.TopLevelStruct["AreaProperties"].Value as GFFStruct;
			AmbientSoundDaytime.Row = gFFStruct.GetIntSafe("AmbientSndDay", 0);
			AmbientSoundDaytimeVolume = gFFStruct.GetIntSafe("AmbientSndDayVol", 0);
			AmbientSoundNighttime.Row = gFFStruct.GetIntSafe("AmbientSndNight", 0);
			AmbientSoundNighttimeVolume = gFFStruct.GetIntSafe("AmbientSndNitVol", 0);
			EnvironmentalAudioEffects.Row = gFFStruct.GetIntSafe("EnvAudio", 0);
			MusicBattle.Row = gFFStruct.GetIntSafe("MusicBattle", 0);
			MusicDay.Row = gFFStruct.GetIntSafe("MusicDay", 0);
			// Only MusicDelay has a nonzero fallback (500); every other missing audio field reads
			// as 0.
			MusicDelay = gFFStruct.GetIntSafe("MusicDelay", 500);
			MusicNight.Row = gFFStruct.GetIntSafe("MusicNight", 0);
			Variables.LoadFromGFFList(gffFile.TopLevelStruct.GetListSafe("VarTable"));
			// Collections, labels and instance types are three parallel arrays matched by index.
			// Treasures is not among these fourteen kinds, so loading leaves it untouched.
			NWN2InstanceCollection[] array = new NWN2InstanceCollection[14]
			{
				Items, Creatures, Doors, Stores, Placeables, Triggers, Encounters, Sounds, Waypoints, StaticCameras,
				EnvironmentObjects, Trees, Lights, PlacedEffects
			};
			string[] array2 = new string[14]
			{
				"List", "Creature List", "Door List", "StoreList", "Placeable List", "TriggerList", "Encounter List", "SoundList", "WaypointList", "StaticCameraList",
				"EnvironmentList", "TreeList", "LightList", "PlacedFXList"
			};
			Type[] array3 = new Type[14]
			{
				typeof(NWN2ItemInstance),
				typeof(NWN2CreatureInstance),
				typeof(NWN2DoorInstance),
				typeof(NWN2StoreInstance),
				typeof(NWN2PlaceableInstance),
				typeof(NWN2TriggerInstance),
				typeof(NWN2EncounterInstance),
				typeof(NWN2SoundInstance),
				typeof(NWN2WaypointInstance),
				typeof(NWN2StaticCameraInstance),
				typeof(NWN2EnvironmentInstance),
				typeof(NWN2TreeInstance),
				typeof(NWN2LightInstance),
				typeof(NWN2PlacedEffectInstance)
			};
			for (int i = 0; i < array.Length; i++)
			{
				NWN2InstanceCollection nWN2InstanceCollection = array[i];
				// Clearing comes before the label check, so a kind absent from the file ends up
				// empty rather than keeping old instances.
				nWN2InstanceCollection.Clear();
				if (!gffFile.TopLevelStruct.Contains(array2[i]))
				{
					continue;
				}
				foreach (GFFStruct structList in (gffFile.TopLevelStruct[array2[i]].Value as GFFList).StructList)
				{
					// Needs a public parameterless constructor on each listed type; an object that
					// does not implement INWN2Instance is skipped.
					INWN2Instance iNWN2Instance = array3[i].GetConstructor(Type.EmptyTypes).Invoke(null) as INWN2Instance;
					if (iNWN2Instance != null)
					{
						iNWN2Instance.LoadEverythingFromGFFStruct(structList, false);
						nWN2InstanceCollection.Add(iNWN2Instance);
					}
				}
			}
		}

		public void OEISerialize(string sFilename)
		{
			using (FileStream fileStream = DaltaVex.Utils.CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				OEISerialize(fileStream);
				fileStream.Close();
			}
		}

		public void OEISerialize(Stream cStream)
		{
			GFFFile gffFile = new GFFFile();
			// Four-character GFF file type code; the trailing space belongs to it.
			gffFile.FileHeader.FileType = "GIT ";
			GFFStruct gFFStruct = new GFFStruct();
			gFFStruct.Fields.Add(GFFField.CreateGFFField("AmbientSndDay", AmbientSoundDaytime.Row));
			gFFStruct.Fields.Add(GFFField.CreateGFFField("AmbientSndDayVol", AmbientSoundDaytimeVolume));
			gFFStruct.Fields.Add(GFFField.CreateGFFField("AmbientSndNight", AmbientSoundNighttime.Row));
			gFFStruct.Fields.Add(GFFField.CreateGFFField("AmbientSndNitVol", AmbientSoundNighttimeVolume));
			gFFStruct.Fields.Add(GFFField.CreateGFFField("EnvAudio", EnvironmentalAudioEffects.Row));
			gFFStruct.Fields.Add(GFFField.CreateGFFField("MusicBattle", MusicBattle.Row));
			gFFStruct.Fields.Add(GFFField.CreateGFFField("MusicDay", MusicDay.Row));
			gFFStruct.Fields.Add(GFFField.CreateGFFField("MusicDelay", MusicDelay));
			gFFStruct.Fields.Add(GFFField.CreateGFFField("MusicNight", MusicNight.Row));
			// The audio settings are nested in their own struct, the layout that loading expects.
			gffFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("AreaProperties", gFFStruct));
			gffFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("VarTable", Variables.SaveToGFFList()));
			GFFList gFFList = new GFFList();
			GFFList gFFList2 = new GFFList();
			GFFList gFFList3 = new GFFList();
			GFFList gFFList4 = new GFFList();
			GFFList gFFList5 = new GFFList();
			GFFList gFFList6 = new GFFList();
			GFFList gFFList7 = new GFFList();
			GFFList gFFList8 = new GFFList();
			GFFList gFFList9 = new GFFList();
			GFFList gFFList10 = new GFFList();
			GFFList gFFList11 = new GFFList();
			GFFList gFFList12 = new GFFList();
			GFFList gFFList13 = new GFFList();
			GFFList gFFList14 = new GFFList();
			GFFList gFFList15 = new GFFList();
			// Collections, target lists, labels and struct-type codes are four parallel arrays of
			// fifteen, matched by index; here Treasures is written under "TreasureList".
			NWN2InstanceCollection[] array = new NWN2InstanceCollection[15]
			{
				Items, Creatures, Doors, Stores, Placeables, Treasures, Triggers, Encounters, Sounds, Waypoints,
				StaticCameras, EnvironmentObjects, Trees, Lights, PlacedEffects
			};
			GFFList[] array2 = new GFFList[15] { gFFList, gFFList2, gFFList3, gFFList4, gFFList5, gFFList6, gFFList7, gFFList8, gFFList9, gFFList10, gFFList11, gFFList12, gFFList13, gFFList14, gFFList15 };
			string[] array3 = new string[15]
			{
				"List", "Creature List", "Door List", "StoreList", "Placeable List", "TreasureList", "TriggerList", "Encounter List", "SoundList", "WaypointList",
				"StaticCameraList", "EnvironmentList", "TreeList", "LightList", "PlacedFXList"
			};
			GITItemTypeField[] array4 = new GITItemTypeField[15]
			{
				GITItemTypeField.Item,
				GITItemTypeField.Creature,
				GITItemTypeField.Door,
				GITItemTypeField.Store,
				GITItemTypeField.Placeable,
				GITItemTypeField.Trigger,
				GITItemTypeField.Trigger,
				GITItemTypeField.Encounter,
				GITItemTypeField.Sound,
				GITItemTypeField.Waypoint,
				GITItemTypeField.StaticCamera,
				GITItemTypeField.EnvironmentObject,
				GITItemTypeField.Tree,
				GITItemTypeField.Light,
				GITItemTypeField.PlacedEffect
			};
			for (int i = 0; i < array.Length; i++)
			{
				NWN2InstanceCollection nWN2InstanceCollection = array[i];
				GFFList gFFList16 = array2[i];
				foreach (INWN2Instance item in nWN2InstanceCollection)
				{
					GFFStruct gFFStruct2 = new GFFStruct();
					item.SaveEverythingIntoGFFStruct(gFFStruct2, false);
					// Set after the instance has saved itself, so this value replaces any
					// StructType the instance wrote.
					gFFStruct2.StructType = (uint)array4[i];
					gFFList16.StructList.Add(gFFStruct2);
				}
				// Added even when the collection is empty, so every label is present in the saved
				// file.
				gffFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField(array3[i], gFFList16));
			}
			gffFile.Save(cStream);
		}

		/// <summary>
		/// Pairs each comment list with its collection by index, in an order unlike the comment
		/// file's own label order; both arrays here must keep matching positions. Comment j goes to
		/// instance j only when that instance exists. With 3 creature comments and 2 creatures, the
		/// third comment is dropped. Instances beyond the comment count keep their current Comment.
		/// Trees and Treasures have no comment list.
		/// </summary>
		public void LoadCommentsFromCommentData(NWN2GameAreaCommentData cData)
		{
			List<string>[] array = new List<string>[13]
			{
				cData.CreatureComments, cData.DoorComments, cData.EncounterComments, cData.ItemComments, cData.LightComments, cData.PlaceableComments, cData.SoundComments, cData.StaticCameraComments, cData.StoreComments, cData.TriggerComments,
				cData.WaypointComments, cData.EnvironmentObjectComments, cData.PlacedEffectComments
			};
			NWN2InstanceCollection[] array2 = new NWN2InstanceCollection[13]
			{
				Creatures, Doors, Encounters, Items, Lights, Placeables, Sounds, StaticCameras, Stores, Triggers,
				Waypoints, EnvironmentObjects, PlacedEffects
			};
			for (int i = 0; i < array.Length; i++)
			{
				for (int j = 0; j < array[i].Count; j++)
				{
					if (j < array2[i].Count)
					{
						array2[i][j].Comment = array[i][j];
					}
				}
			}
		}

		public void SaveCommentsToCommentData(NWN2GameAreaCommentData cData)
		{
			List<string>[] array = new List<string>[13]
			{
				cData.CreatureComments, cData.DoorComments, cData.EncounterComments, cData.ItemComments, cData.LightComments, cData.PlaceableComments, cData.SoundComments, cData.StaticCameraComments, cData.StoreComments, cData.TriggerComments,
				cData.WaypointComments, cData.EnvironmentObjectComments, cData.PlacedEffectComments
			};
			NWN2InstanceCollection[] array2 = new NWN2InstanceCollection[13]
			{
				Creatures, Doors, Encounters, Items, Lights, Placeables, Sounds, StaticCameras, Stores, Triggers,
				Waypoints, EnvironmentObjects, PlacedEffects
			};
			for (int i = 0; i < array.Length; i++)
			{
				// Each list is cleared and rebuilt, so afterward it holds exactly one entry per
				// instance, in collection order, ready to be saved and reloaded by index.
				array[i].Clear();
				for (int j = 0; j < array2[i].Count; j++)
				{
					array[i].Add(array2[i][j].Comment);
				}
			}
		}
	}
}
