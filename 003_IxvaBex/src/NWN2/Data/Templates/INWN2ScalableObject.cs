/*
 * Exposes a per-axis scale as a Vector3Ser that can be read and replaced.
 */
#region Using Directives

using DaltaVex.Utils;

#endregion //Using Directives

namespace IxvaBex.NWN2.Data.Templates
{
	public interface INWN2ScalableObject
	{
		Vector3Ser Scale
		{
			get;
			set;
		}
	}
}
