#region Using Directives


#endregion //Using Directives

namespace IxvaBex.Plugins
{
	/// <summary>
	/// Extends INWN2Plugin to add Process function for checking dirty areas/dirty campaign objects.
	/// </summary>
	public interface INWN2ProcessorPlugin : INWN2Plugin
	{
		/// <summary>
		/// oItem is typed object, so implementations must check its actual type.
		/// </summary>
		bool Process(object oItem);
	}
}
