/*
 * Integer value with a display name, which ToString returns.
 */
namespace DaltaVex.UI
{
	internal class StanceTuple
	{
		internal int		Value;
		internal string		Name = string.Empty;

		internal StanceTuple()
		{
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
