using System;
using System.Numerics;
using System.Windows.Forms;

namespace DaltaVex.UI.Input
{
	/// <summary>
	/// Receives the mouse and keyboard input of an ElectronPanel it is attached to.
	/// </summary>
	public interface IElectronPanelInputReceiver
	{
		void Attach( ElectronPanel cPanel );
		void Detach();
		void OnMouseUp( object oSender, EPMouseEventArgs eArgs );
		void OnMouseDown( object oSender, EPMouseEventArgs eArgs );
		void OnMouseDrag( MousePanel cPanel, ref bool bCancel );
		void OnMouseWheel( object oSender, EPMouseEventArgs eArgs );
		void OnMouseMove( object oSender, EPMouseEventArgs eArgs );
		void OnKeyUp( object oSender, EPKeyEventArgs eArgs );
		void OnKeyDown( object oSender, EPKeyEventArgs eArgs );
		void OnKeyPress( object oSender, EPKeyPressEventArgs eArgs );
		void OnMouseButtonHeld( object oSender, ref bool bCancel );
		void OnLostFocus( object oSender, EventArgs eArgs );
		bool ProcessDialogKey( Keys keyData );

		/// <summary>
		/// Turns the view to a point; false when the receiver does not move the view.
		/// </summary>
		bool FocusOn( Vector3 cPosition );
	}

	/// <summary>
	/// An input receiver that moves the camera, with a state that can be saved and put back.
	/// </summary>
	public interface IElectronPanelCameraInputReceiver : IElectronPanelInputReceiver
	{
		object CameraState { get; set; }
	}
}
