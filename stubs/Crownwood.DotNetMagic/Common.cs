// Stand-in for the Crownwood.DotNetMagic component library: the shared enumerations.
namespace Crownwood.DotNetMagic.Common
{
	/// <summary>The look a control draws itself with.</summary>
	public enum VisualStyle
	{
		IDE,
		IDE2005,
		Office2003,
		Office2007,
		Office2007Blue,
		VS2005Document
	}

	/// <summary>The direction a sequence of groups is laid out in.</summary>
	public enum LayoutDirection
	{
		Horizontal,
		Vertical
	}
}
