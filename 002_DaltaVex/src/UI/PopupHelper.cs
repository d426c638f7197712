using System;
using System.Drawing;
using System.Windows.Forms;

namespace DaltaVex.UI
{
	/// <summary>
	/// A borderless window that drops down below a control and holds one control filling it.
	/// It closes when it loses focus or Escape is pressed; Cancelled then tells the owner to
	/// keep its old value.
	/// </summary>
	public class PopupHelper : Form
	{
		private bool m_bCancelled;
		private bool m_bClosing;

		public PopupHelper()
		{
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ControlBox = false;
			Text = string.Empty;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			TopMost = true;
		}

		/// <summary>
		/// True when the popup was closed without a choice.
		/// </summary>
		public bool Cancelled
		{
			get { return m_bCancelled; }
		}

		/// <summary>
		/// The wanted place and size, moved as needed to lie on the screen.
		/// </summary>
		public Rectangle DesiredBounds
		{
			get { return Bounds; }
			set
			{
				Rectangle cArea = Screen.FromRectangle( value ).WorkingArea;
				Rectangle cBounds = value;
				cBounds.Width = Math.Min( cBounds.Width, cArea.Width );
				cBounds.Height = Math.Min( cBounds.Height, cArea.Height );
				cBounds.X = Math.Max( cArea.Left, Math.Min( cBounds.X, cArea.Right - cBounds.Width ) );
				cBounds.Y = Math.Max( cArea.Top, Math.Min( cBounds.Y, cArea.Bottom - cBounds.Height ) );
				Bounds = cBounds;
			}
		}

		protected override void OnControlAdded( ControlEventArgs e )
		{
			base.OnControlAdded( e );
			e.Control.Dock = DockStyle.Fill;
		}

		protected override void OnDeactivate( EventArgs e )
		{
			base.OnDeactivate( e );
			CloseCancelled();
		}

		protected override bool ProcessDialogKey( Keys keyData )
		{
			if( keyData == Keys.Escape )
			{
				CloseCancelled();
				return true;
			}
			return base.ProcessDialogKey( keyData );
		}

		protected override void OnFormClosing( FormClosingEventArgs e )
		{
			m_bClosing = true;
			base.OnFormClosing( e );
			if( e.Cancel )
				m_bClosing = false;
		}

		private void CloseCancelled()
		{
			if( m_bClosing || IsDisposed )
				return;
			m_bCancelled = true;
			Close();
		}
	}
}
