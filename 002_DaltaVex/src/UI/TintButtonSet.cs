using System;
using System.Drawing;
using System.Windows.Forms;
using DaltaVex.Utils;

namespace DaltaVex.UI
{
	/// <summary>
	/// Three colour buttons side by side that edit the colours of a tint set in place; each
	/// change raises TintChanged.
	/// </summary>
	public class TintButtonSet : UserControl
	{
		private readonly ColorButton[] m_cButtons = new ColorButton[3];
		private OEITintSet m_cTint = new OEITintSet();
		private bool m_bResetting;

		public event EventHandler TintChanged;

		public TintButtonSet()
		{
			Size = new Size( 132, 20 );
			for( int i = m_cButtons.Length - 1; i >= 0; i-- )
			{
				ColorButton cButton = new ColorButton();
				cButton.Name = "colorButton" + ( i + 1 );
				cButton.Dock = DockStyle.Left;
				cButton.TabIndex = i;
				int iIndex = i;
				cButton.ColorChanged = delegate( object oSender, Color cColor ) { HandleColorChanged( iIndex, cColor ); };
				m_cButtons[i] = cButton;
				Controls.Add( cButton );
			}
			LayoutButtons();
		}

		/// <summary>
		/// The tint set edited; the buttons show its colours.
		/// </summary>
		public OEITintSet Tint
		{
			get { return m_cTint; }
			set
			{
				m_cTint = value ?? new OEITintSet();
				ResetTintButtons();
			}
		}

		/// <summary>
		/// Shows the tint set's colours on the buttons again.
		/// </summary>
		public void ResetTintButtons()
		{
			m_bResetting = true;
			try
			{
				for( int i = 0; i < m_cButtons.Length; i++ )
					m_cButtons[i].Color = m_cTint[i];
			}
			finally
			{
				m_bResetting = false;
			}
		}

		protected override void OnResize( EventArgs e )
		{
			base.OnResize( e );
			LayoutButtons();
		}

		private void LayoutButtons()
		{
			foreach( ColorButton cButton in m_cButtons )
			{
				if( cButton != null )
					cButton.Width = ClientSize.Width / m_cButtons.Length;
			}
		}

		private void HandleColorChanged( int iIndex, Color cColor )
		{
			if( m_bResetting )
				return;
			switch( iIndex )
			{
				case 0: m_cTint.Color1 = cColor; break;
				case 1: m_cTint.Color2 = cColor; break;
				default: m_cTint.Color3 = cColor; break;
			}
			if( TintChanged != null )
				TintChanged( this, EventArgs.Empty );
		}
	}
}
