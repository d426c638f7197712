using System;
using System.Windows.Forms;

namespace DaltaVex.UI
{
	/// <summary>
	/// Shows the wait cursor from creation until Dispose, which puts back the cursor that was
	/// shown before.
	/// </summary>
	public class OEIWaitCursor : IDisposable
	{
		private Cursor m_cPrevious;
		private bool m_bDisposed;

		public OEIWaitCursor()
		{
			m_cPrevious = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
		}

		public void Dispose()
		{
			if( m_bDisposed )
				return;
			m_bDisposed = true;
			Cursor.Current = m_cPrevious ?? Cursors.Default;
		}
	}
}
