/*
 * Common members of a game object: a localized name and description, a tag, a classification, a
 * script variable table and a read-only ushort resource type.
 */
#region Using Directives

using DaltaVex.Utils;

#endregion //Using Directives

namespace IxvaBex.NWN2.Data.Templates
{
	public interface INWN2Object
	{
		OEIExoLocString LocalizedName
		{
			get;
			set;
		}

		OEIExoLocString LocalizedDescription
		{
			get;
			set;
		}

		ushort ResourceType
		{
			get;
		}

		string Tag
		{
			get;
			set;
		}

		string Classification
		{
			get;
			set;
		}

		NWN2ScriptVarTable Variables
		{
			get;
			set;
		}
	}
}
