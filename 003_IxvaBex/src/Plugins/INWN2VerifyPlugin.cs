#region Using Directives

using IxvaBex.NWN2.Data;

#endregion

namespace IxvaBex.Plugins
{
	/// <summary>
	/// Extends INWN2Plugin to add a Verify function for checking the contents
	/// of a resource container.
	/// </summary>
	public interface INWN2VerifyPlugin : INWN2Plugin
	{
    	/// <summary>
    	/// eType chooses Fast or Full. Fast may skip parts of the container.
    	/// </summary>
    	void Verify(IxvaBexMainForm cApp, INWN2GameResourceContainer cContainer, NWN2ModuleVerificationType eType, 
			INWN2VerifyOutput cOutput);
	}
}
