


/*
 * Empty class with only a parameterless constructor and no behaviour.
 */
namespace IxvaBex.NWN2.UI.Cursors
{
	public class NWN2CursorDummy
	{
        public NWN2CursorDummy(){}
	}
}
