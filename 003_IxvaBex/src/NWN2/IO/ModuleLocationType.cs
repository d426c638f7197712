#region Using Directives



#endregion //Using Directives

namespace IxvaBex.NWN2.IO
{
	/// <summary>
	/// Where is the module located?
	/// </summary>
	public enum ModuleLocationType
	{
		/// <summary>
		/// The module is in a temp area at TempModuleDirectory.
		/// </summary>
		Temporary,

		/// <summary>
		/// The module is an .mod file.
		/// </summary>
		File,

		/// <summary>
		/// The module is a directory of its erf contents.
		/// </summary>
		Directory
	}
}
