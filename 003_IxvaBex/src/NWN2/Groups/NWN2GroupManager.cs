using System.Collections.Generic;
using System.Windows.Forms;

using DaltaVex.Utils;

using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.TypedCollections;

namespace IxvaBex.NWN2.Groups
{
	/// <summary>
	/// Makes, dissolves, finds and exports the groups of the areas' instances.
	/// </summary>
	public class NWN2GroupManager
	{
		private static readonly NWN2GroupManager ms_cInstance = new NWN2GroupManager();

		public static NWN2GroupManager Instance
		{
			get { return ms_cInstance; }
		}

		/// <summary>
		/// Puts the situated ones of the instances into a new group of that name in their area;
		/// each leaves the group it was in before.
		/// </summary>
		public NWN2Group GroupInstances(NWN2InstanceCollection cInstances, string sName)
		{
			List<INWN2Instance> cMembers = new List<INWN2Instance>();
			foreach (INWN2Instance cInstance in cInstances)
			{
				if (cInstance is INWN2SituatedInstance)
					cMembers.Add(cInstance);
			}
			if (cMembers.Count == 0)
				return null;

			NWN2Group cGroup = new NWN2Group();
			cGroup.Name = sName;
			cGroup.Area = cMembers[0].Area;
			foreach (INWN2Instance cInstance in cMembers)
			{
				NWN2Group cOld = ((INWN2SituatedInstance)cInstance).Group;
				if (cOld != null && cOld.GroupCollection.Count > 1)
				{
					cOld.RemoveObjectFromGroup(cInstance);
				}
				else if (cOld != null)
				{
					// Its last member leaving dissolves the old group.
					((INWN2SituatedInstance)cInstance).Group = null;
					if (cOld.Area != null)
						cOld.Area.Groups.Remove(cOld);
				}
				cGroup.AddObjectToGroup(cInstance);
			}
			if (cGroup.Area != null)
				cGroup.Area.Groups.Add(cGroup);
			return cGroup;
		}

		/// <summary>
		/// Dissolves every group that one of the instances is in.
		/// </summary>
		public void UngroupInstances(NWN2InstanceCollection cInstances)
		{
			foreach (INWN2Instance cInstance in cInstances)
			{
				INWN2SituatedInstance cSituated = cInstance as INWN2SituatedInstance;
				if (cSituated == null || cSituated.Group == null)
					continue;
				NWN2Group cGroup = cSituated.Group;
				foreach (INWN2Instance cMember in cGroup.GroupCollection)
				{
					INWN2SituatedInstance cSituatedMember = cMember as INWN2SituatedInstance;
					if (cSituatedMember != null)
						cSituatedMember.Group = null;
				}
				if (cGroup.Area != null)
					cGroup.Area.Groups.Remove(cGroup);
			}
		}

		/// <summary>
		/// True when every instance is in one and the same group.
		/// </summary>
		public bool CheckIfAllInstancesAreInSameGroup(NWN2InstanceCollection cInstances)
		{
			NWN2Group cFound = null;
			foreach (INWN2Instance cInstance in cInstances)
			{
				INWN2SituatedInstance cSituated = cInstance as INWN2SituatedInstance;
				if (cSituated == null || cSituated.Group == null)
					return false;
				if (cFound != null && cFound != cSituated.Group)
					return false;
				cFound = cSituated.Group;
			}
			return cFound != null;
		}

		public INWN2Group GetGroupThatContainsInstance(INWN2Instance cInstance)
		{
			INWN2SituatedInstance cSituated = cInstance as INWN2SituatedInstance;
			return cSituated == null ? null : cSituated.Group;
		}

		/// <summary>
		/// Saves the group with its members, as a prefab file the user picks.
		/// </summary>
		public void ExportGroup(NWN2Group cGroup)
		{
			if (cGroup == null)
				return;
			string sExtension = ObleLorTypes.GetFileExtension(cGroup.ResourceType);
			using (SaveFileDialog cDialog = new SaveFileDialog())
			{
				cDialog.DefaultExt = sExtension;
				cDialog.Filter = "*." + sExtension + "|*." + sExtension;
				cDialog.FileName = cGroup.Name;
				if (cDialog.ShowDialog() == DialogResult.OK)
					cGroup.OEISerialize(cDialog.FileName);
			}
		}
	}
}
