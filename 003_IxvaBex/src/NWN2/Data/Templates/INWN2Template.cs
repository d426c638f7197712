/*
 * Top-level template contract: an object type, a name with a name-change handler, and GFF save and
 * load of the whole object, each taking a bIsBlueprint flag. It also offers copying from another
 * template and a BeginAppearanceUpdate/EndAppearanceUpdate pair, with CanUpdateAppearance as a
 * check.
 */
#region Using Directives

using DaltaVex.IO.GFF;

using IxvaBex.Data;

#endregion //Using Directives

namespace IxvaBex.NWN2.Data.Templates
{
	public interface INWN2Template
	{
		NWN2ObjectType ObjectType
		{
			get;
		}

		string Name
		{
			get;
		}

		NameChangedEventHandler NameChanged
		{
			get;
			set;
		}

		void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint);
		void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint);
		void CopyFromTemplate(INWN2Template cTemplate);
		void BeginAppearanceUpdate();
		void EndAppearanceUpdate();
		bool CanUpdateAppearance();
	}
}
