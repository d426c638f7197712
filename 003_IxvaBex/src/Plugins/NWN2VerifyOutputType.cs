/*
 * Three severities for a verification result: 0 warning, 1 error and 2 information.
 */
namespace IxvaBex.Plugins
{
	public enum NWN2VerifyOutputType
	{
		Warning,
		Error,
		Information
	}
}
