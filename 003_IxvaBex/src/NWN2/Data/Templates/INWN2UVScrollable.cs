/*
 * Exposes an object's UV scroll settings as an OEIUVScrollSet that can be read and replaced.
 */
#region Using Directives

using DaltaVex.Utils;

#endregion //Using Directives

namespace IxvaBex.NWN2.Data.Templates
{
	public interface INWN2UVScrollable
	{
		OEIUVScrollSet UVScroll
		{
			get;
			set;
		}
	}
}
