/*
 * A sink for verification results, each tagged with an NWN2VerifyOutputType, plus a call to clear
 * them.
 */
namespace IxvaBex.Plugins
{
	public interface INWN2VerifyOutput
	{
		void AddResult(NWN2VerifyOutputType cType, string sResult);
		void ClearVerifyOutput();
	}
}
