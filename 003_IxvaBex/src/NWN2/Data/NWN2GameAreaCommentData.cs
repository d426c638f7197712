/*
 * Keeps one list of comment strings for each kind of placed object in an area, and reads and
 * writes those lists as a GFF file. Both directions walk a fixed array of GFF labels and a
 * parallel array of the thirteen lists, matched by index. Loading appends the "Comment" string of
 * each struct under a present label, in file order. Saving builds a fresh GFF of type "GIC " with
 * one list field per label and one single-field struct per string. A comment is tied to its object
 * only by its position within its list.
 */
using System.Collections.Generic;
using System.IO;
using DaltaVex.IO;
using DaltaVex.IO.GFF;

namespace IxvaBex.NWN2.Data
{
	public class NWN2GameAreaCommentData : IOEISerializable
	{
		public List<string> CreatureComments = new List<string>();

		public List<string> DoorComments = new List<string>();

		public List<string> EncounterComments = new List<string>();

		public List<string> ItemComments = new List<string>();

		public List<string> PlaceableComments = new List<string>();

		public List<string> SoundComments = new List<string>();

		public List<string> StoreComments = new List<string>();

		public List<string> TriggerComments = new List<string>();

		public List<string> WaypointComments = new List<string>();

		public List<string> StaticCameraComments = new List<string>();

		public List<string> LightComments = new List<string>();

		public List<string> EnvironmentObjectComments = new List<string>();

		public List<string> PlacedEffectComments = new List<string>();

		/// <summary>
		/// Opens the file for shared reading and hands the stream to the stream overload, which
		/// does all the parsing.
		/// </summary>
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
			// Label i belongs to list i in the next array, so both arrays must keep the same order
			// and length; the item list is stored under the bare label "List".
			string[] array = new string[13]
			{
				"Creature List", "Door List", "Encounter List", "List", "Placeable List", "SoundList", "StoreList", "TriggerList", "WaypointList", "StaticCameraList",
				"Light List", "EnvironmentList", "PlacedFXList"
			};
			List<string>[] array2 = new List<string>[13]
			{
				CreatureComments, DoorComments, EncounterComments, ItemComments, PlaceableComments, SoundComments, StoreComments, TriggerComments, WaypointComments, StaticCameraComments,
				LightComments, EnvironmentObjectComments, PlacedEffectComments
			};
			// Nothing is cleared first, so entries already in a list stay and loaded comments are
			// added after them.
			for (int i = 0; i < array.Length; i++)
			{
				string key = array[i];
				List<string> list = array2[i];
				GFFField gFFField = gffFile.TopLevelStruct[key];
				// A label missing from the file skips that kind and leaves its list as it was.
				if (gFFField != null)
				{
					GFFList gFFList = gFFField.Value as GFFList;
					foreach (GFFStruct @struct in gFFList.StructList)
					{
						list.Add(@struct.GetStringSafe("Comment"));
					}
				}
			}
		}

		/// <summary>
		/// Creates or overwrites the file, even one marked read-only, and writes through the stream
		/// overload.
		/// </summary>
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
			// The GFF header file type is a four-character code, so the trailing space is part of
			// the value.
			gffFile.FileHeader.FileType = "GIC ";
			string[] array = new string[13]
			{
				"Creature List", "Door List", "Encounter List", "List", "Placeable List", "SoundList", "StoreList", "TriggerList", "WaypointList", "StaticCameraList",
				"Light List", "EnvironmentList", "PlacedFXList"
			};
			List<string>[] array2 = new List<string>[13]
			{
				CreatureComments, DoorComments, EncounterComments, ItemComments, PlaceableComments, SoundComments, StoreComments, TriggerComments, WaypointComments, StaticCameraComments,
				LightComments, EnvironmentObjectComments, PlacedEffectComments
			};
			for (int i = 0; i < array.Length; i++)
			{
				string label = array[i];
				List<string> list = array2[i];
				GFFList gFFList = new GFFList();
				GFFField field = GFFField.CreateGFFField(label, gFFList);
				// The field is attached before it is filled, and structs are then added to the
				// same list object it holds. A kind with no comments still gets an empty list
				// field.
				gffFile.TopLevelStruct.Fields.Add(field);
				foreach (string item in list)
				{
					GFFStruct gFFStruct = new GFFStruct();
					GFFField field2 = GFFField.CreateGFFField("Comment", item);
					gFFStruct.Fields.Add(field2);
					gFFList.StructList.Add(gFFStruct);
				}
			}
			gffFile.Save(cStream);
		}
	}
}
