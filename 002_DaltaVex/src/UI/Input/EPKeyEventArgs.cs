using System.Windows.Forms;

namespace DaltaVex.UI.Input
{
	/// <summary>
	/// A key event passed on to the input receivers of an ElectronPanel.
	/// </summary>
	public class EPKeyEventArgs : KeyEventArgs
	{
		public EPKeyEventArgs( KeyEventArgs eArgs ) : base( eArgs.KeyData )
		{
		}
	}

	/// <summary>
	/// A key press passed on to the input receivers of an ElectronPanel.
	/// </summary>
	public class EPKeyPressEventArgs : KeyPressEventArgs
	{
		public EPKeyPressEventArgs( KeyPressEventArgs eArgs ) : base( eArgs.KeyChar )
		{
		}
	}
}
