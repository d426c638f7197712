namespace IxvaBex.Plugins
{
	/// <summary>
	/// Specify what type of module verification is being requested. A fast verification may not operate
	/// on all areas of a module, or the entire available contents of the module.
	/// </summary>
	public enum NWN2ModuleVerificationType
	{
		/// <summary>
		/// A fast module verification process. This process may not operate on all items in a module.
		/// </summary>
		Fast,

		/// <summary>
		/// A full module verification process. This process may take more time than the <see cref="NWN2ModuleVerificationType.Fast"/> type
		/// process, but it will operate on all items in the module.
		/// </summary>
		Full
	}
}
