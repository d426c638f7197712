using System;
using System.Collections.Generic;

using DaltaVex.IO.GFF;

using IxvaBex.NWN2.Data;

namespace IxvaBex.NWN2.Groups
{
	/// <summary>
	/// The groups of an area. They are saved in the area's file, each member by its object ID.
	/// </summary>
	[Serializable]
	public class NWN2GroupCollection : List<NWN2Group>
	{
		private const string ListField = "Groups";

		/// <summary>
		/// The first of "Group1", "Group2", ... that no group of the area is named.
		/// </summary>
		public string GetTemporaryGroupName()
		{
			for (int i = 1; ; i++)
			{
				string sName = "Group" + i;
				if (!Exists(cGroup => string.Equals(cGroup.Name, sName, StringComparison.OrdinalIgnoreCase)))
					return sName;
			}
		}

		public void SaveIntoGFFStruct(GFFStruct cStruct)
		{
			GFFList cList = new GFFList();
			foreach (NWN2Group cGroup in this)
			{
				GFFStruct cGroupStruct = new GFFStruct();
				cGroup.SaveIntoGFFStruct(cGroupStruct);
				cList.StructList.Add(cGroupStruct);
			}
			cStruct.Fields.Add(GFFField.CreateGFFField(ListField, cList));
		}

		/// <summary>
		/// Adds the groups the struct holds; their members are looked up among the area's
		/// instances, so those must be loaded first.
		/// </summary>
		public void LoadFromGFFStruct(GFFStruct cStruct, NWN2GameArea cArea)
		{
			foreach (GFFStruct cGroupStruct in cStruct.GetListSafe(ListField).StructList)
			{
				NWN2Group cGroup = new NWN2Group();
				cGroup.Area = cArea;
				cGroup.LoadFromGFFStruct(cGroupStruct, cArea);
				Add(cGroup);
			}
		}
	}
}
