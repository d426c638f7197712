using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DaltaVex.IO.GFF
{
	/// <summary>
	/// Ordered structs of a list field. Entries are cast to GFFStruct when read.
	/// </summary>
	public class GFFList
	{
		// Start of Variables //
		private GFFStructCollection m_cStructs = new GFFStructCollection();
		// End of Variables //

		public GFFStruct this[int index]
		{
			get
			{
				return (GFFStruct)m_cStructs[index];
			}
			set
			{
				if (m_cStructs.Capacity < index)
				{
					m_cStructs.Capacity = index + 1;
				}

				m_cStructs[index] = value;
			}
		}

		// Start of Properties //
		public GFFStructCollection StructList
		{
			get
			{
				return m_cStructs;
			}
		}
		// End of Properties //
	}
}
