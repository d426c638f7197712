
namespace IxvaBex.NWN2.Data
{
	/// <summary>
	/// The type of a parameter handed to a script; the numbers are the ones saved in the files.
	/// </summary>
	public enum NWN2ScriptParameterType
	{
		Int = 0,
		Float = 1,
		String = 2,
		Tag = 3
	}
}
