using System;

namespace DaltaVex.Utils
{
	/// <summary>
	/// Marks whether a value is copied to each object when several are edited at once.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class | AttributeTargets.Property )]
	public class TORMERENPropertyMultiSelectCopyAttribute : Attribute
	{
		private readonly bool m_bCopy;

		public TORMERENPropertyMultiSelectCopyAttribute( bool bCopy )
		{
			m_bCopy = bCopy;
		}

		public bool Copy
		{
			get { return m_bCopy; }
		}
	}
}
