/*
 * Exposes an object's tint as an OEITintSet that can be read and replaced.
 */
#region Using Directives

using DaltaVex.Utils;

#endregion //Using Directives

namespace IxvaBex.NWN2.Data.Templates
{
	public interface INWN2Tintable
	{
		OEITintSet Tint
		{
			get;
			set;
		}
	}
}
