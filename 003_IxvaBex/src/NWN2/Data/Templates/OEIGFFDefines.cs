
namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// Labels of the GFF fields (and 2DA columns) the templates read and write under a shared name.
	/// </summary>
	public static class OEIGFFDefines
	{
		public const string Appearance = "Appearance";
		public const string CR = "CR";
		public const string GenericType = "GenericType";
		public const string LinkedTo = "LinkedTo";
		public const string LinkedToFlags = "LinkedToFlags";
		public const string LoadScreenID = "LoadScreenID";
		public const string MaximumOfType = "MaximumOfType";
		public const string MinimumOfType = "MinimumOfType";
		public const string OnFailToOpen = "OnFailToOpen";
		public const string Orientation = "Orientation";
		public const string PartyTransition = "PartyTransition";
		public const string ResRef = "ResRef";
		public const string SingleSpawn = "SingleSpawn";
		public const string Static = "Static";
		public const string StrRef = "StrRef";
	}
}
