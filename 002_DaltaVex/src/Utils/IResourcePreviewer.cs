using System.Windows.Forms;
using DaltaVex.IO.TwoDA;

namespace DaltaVex.Utils
{
	/// <summary>
	/// A control that shows a preview of the resource a picker has selected.
	/// </summary>
	public interface IResourcePreviewer
	{
		IO.IResourceEntry PreviewTarget { set; }
		UserControl PreviewControl { get; }
	}

	/// <summary>
	/// A control that shows a preview of the 2DA row a picker has selected.
	/// </summary>
	public interface I2DAPreviewer
	{
		TwoDAReference PreviewTarget { set; }
		UserControl PreviewControl { get; }
	}

	/// <summary>
	/// Gives the group a picker lists a resource under.
	/// </summary>
	public delegate ResourcePickGroup ResourcePickGrouping( IO.IResourceEntry cEntry );
}
