/*
 * Lets the user pick selected objects in the viewport and then move or rotate them, using blocking
 * request-and-reply exchanges with the display manager. A mouse-down that is not a camera gesture
 * sends an object pick and remembers a selected object under the cursor as the drag object.
 * Left-drag then terrain-picks the cursor on each step and shifts the selection in the XY plane
 * toward it. Alt+left-drag raises or lowers the selection, and right-drag rotates each selected
 * object. Drag state lives in m_cDragObject and m_bWasMovingSelection, which mouse-down and drag
 * set and mouse-up reads or clears.
 */
using System;
using System.Windows.Forms;
using System.Numerics;
using System.IO;

using DaltaVex.NetDisplay;
using DaltaVex.UI;
using DaltaVex.UI.Input;
using DaltaVex.TORMERENMath;

namespace IxvaBex.NWN2.Views.Input
{
	/// <summary>
	/// This input will handle selecting and moving objects in the viewport
	/// </summary>
	public class SelectCameraInputReceiver : IElectronPanelInputReceiver
	{
		private object			m_oTag;

		private int				MouseDownX = 0;
		private int				MouseDownY = 0;

		private ElectronPanel	m_cPanel;
		/// <summary>
		/// Reset at every mouse-down and set by any left or right drag over a non-empty selection.
		/// Mouse-up reads it to decide whether the release is marked handled.
		/// </summary>
		private bool			m_bWasMovingSelection;

		/// <summary>
		/// A selected object that was under the cursor at mouse-down. While it is null, a plain
		/// left-drag does no XY move.
		/// </summary>
		private NetDisplayObject	m_cDragObject;

		public object Tag
		{
			get
			{
				return m_oTag;
			}
			set
			{
				m_oTag = value;
			}
		}
		
		/// <summary>
		/// Every handler reads m_cPanel's NDWindow and scene selection, so input must only arrive
		/// between Attach and Detach.
		/// </summary>
		public void Attach( ElectronPanel cPanel )
		{
			m_cPanel = cPanel;
		}

		public void Detach()
		{
			m_cPanel = null;
		}


		/// <summary>
		/// Clears the drag object on every path. The first test mirrors the camera-gesture test in
		/// OnMouseDown, so middle and plain right releases are left unhandled.
		/// </summary>
		public void OnMouseUp( object oSender, EPMouseEventArgs eArgs )
		{
			NetDisplayManager cManager = NetDisplayManager.Instance;

			if 
			(
				!(cManager is SynchronousNetDisplayManager) ||
				eArgs.Button == MouseButtons.Middle || 
				(
					eArgs.Button == MouseButtons.Right &&
					(Control.ModifierKeys & Keys.Shift) == 0 &&
					(Control.ModifierKeys & Keys.Alt) == 0
				)
			)
			{
				m_cDragObject = null;
				return;
			}

			// A release is marked handled only if a drag moved or rotated the selection since the
			// last mouse-down.
			if( m_bWasMovingSelection )
			{
				eArgs.Handled = true;
			}

			m_cDragObject = null;
		}

		/// <summary>
		/// Picks only for non-camera presses. For example, Shift+right-click or a left click sends
		/// a pick, while a plain right-click or a middle-click does not.
		/// </summary>
		public void OnMouseDown( object oSender, EPMouseEventArgs eArgs )
		{
			m_bWasMovingSelection = false;

			SynchronousNetDisplayManager cManager = NetDisplayManager.Instance as SynchronousNetDisplayManager;

			if 
			( // If we're paused and we're not doing a camera movement
				cManager != null && 
				eArgs.Button != MouseButtons.Middle &&
				(
					(
						eArgs.Button != MouseButtons.Right ||
						(Control.ModifierKeys & Keys.Shift) != 0 ||
						(Control.ModifierKeys & Keys.Alt) != 0
					)
				)
			)
			{
				// Send the pick message off and wait for a response.  Once it comes back, call HandlePickResults directly.

				ElectronPanel cElecPanel = ((oSender as MousePanel).Parent) as ElectronPanel;

				// The sender is cast to MousePanel and its Parent to ElectronPanel, so cElecPanel
				// is null if the sender is nested any other way.
				byte[] cBytes = null;
				// The Begin/End pair brackets both the request and the wait for the PickResults
				// reply tagged with nRequest, so the reply is read before this handler returns.
				cManager.BeginSynchronizedOperation();
				int nRequest = cManager.Pick(cElecPanel.NDWindow, eArgs.X, eArgs.Y, false);
				cManager.WaitForMessageSynchronous( NetDisplayMessageType.PickResults, out cBytes, nRequest );
				cManager.EndSynchronizedOperation();

				bool bHandled = false;

				// With no reply, m_cDragObject keeps whatever value it already had.
				if (cBytes != null)
				{
					HandleObjectPickResults( cBytes, ref bHandled );
				}
			}
		}

		/// <summary>
		/// Runs on each drag step with per-step cursor deltas. It does nothing without a
		/// synchronous manager or with an empty selection. bCancel is set for right-drags, and for
		/// left-drags that have a drag object and no Ctrl.
		/// </summary>
		public void OnMouseDrag(MousePanel cPanel, ref bool bCancel)
		{
			SynchronousNetDisplayManager cManager = NetDisplayManager.Instance as SynchronousNetDisplayManager;

			if( cManager == null || m_cPanel.NDWindow.Scene.Selection.Count <= 0 )
			{
				return;
			}

			if( cPanel.LeftButton )
			{
				m_bWasMovingSelection = true;
				// A Ctrl+left-drag, or a drag that began away from the selection, skips the XY
				// move.
				if( m_cDragObject != null && cPanel.ControlKey == false )
				{
					bCancel = true;
					if( (Control.ModifierKeys & Keys.Alt) == 0 )
					{
						// They're moving an object in the XY plane.
						byte[] cBytes = null;

						bool bHandled = false;

						cManager.BeginSynchronizedOperation();
						int nRequest = NetDisplayManager.Instance.TerrainPick( m_cPanel.NDWindow, cPanel.MouseX, cPanel.MouseY );
						cManager.WaitForMessageSynchronous( NetDisplayMessageType.TerrainPickResults, out cBytes, nRequest );
						cManager.EndSynchronizedOperation();

						if (cBytes != null)
						{
							HandleMouseMoveObject( cBytes, ref bHandled );
						}
					}
				}

				// This block runs whether or not a drag object exists. Example: YDelta -50 (cursor
				// moved up) gives cDelta = (0,0,1) * (50 * 0.02) = (0,0,1.0).
				if( (Control.ModifierKeys & Keys.Alt) != 0)
				{
					// They're moving an object along the Z axis
					const float kfZMoveVal = 0.02f;

					Vector3	cDelta = new Vector3(0,0,1);
					cDelta *= (-cPanel.YDelta) * kfZMoveVal;

					// The same relative delta goes to the renderer and to the local objects, so
					// both copies of each position move together.
					NetDisplayManager.Instance.MoveSelection( m_cPanel.NDWindow.Scene, ChangeType.Relative, false, cDelta );

					foreach( NetDisplayObject cObj in m_cPanel.NDWindow.Scene.Selection )
					{
						cObj.Position = cObj.Position + cDelta;
					}

					// Listeners get the whole selection after the local positions have changed.
					if( m_cPanel.ObjectTransformChanged != null )
					{
						m_cPanel.ObjectTransformChanged( m_cPanel.NDWindow.Scene.Selection );
					}
				}
			}

			if( cPanel.RightButton )
			{
				// Rotation gives each selected object its own orientation, worked out from that
				// object's current axes.
				m_bWasMovingSelection = true;
				bCancel = true;

				// for each object in the scene
				foreach( NetDisplayObject cObj in m_cPanel.NDWindow.Scene.Selection )
				{
					const float kfZRotVal = 0.01f;
					const float kfYRotVal = 0.01f;

					RHQuaternion	cOrientation = RHQuaternion.Identity;

					Vector3 cForwardVector = new Vector3(0,0,1);
					Vector3 cRightVector = new Vector3(1,0,0);
					Vector3 cUpVector = new Vector3(0,1,0);

					RHMatrix cIdentity = RHMatrix.Identity;

					// These are the object's local forward, right and up directions expressed in
					// world space.
					cForwardVector = cObj.Orientation.TransformCoordinate(cForwardVector);
					cRightVector = cObj.Orientation.TransformCoordinate(cRightVector);
					cUpVector = cObj.Orientation.TransformCoordinate(cUpVector);

					// With Alt and no Ctrl, cOrientation becomes this single rotation about the up
					// vector and is later sent as an absolute orientation. Example: XDelta 100
					// gives an angle of -1.0.
					if( (Control.ModifierKeys & Keys.Alt) != 0  &&
						cPanel.ControlKey == false )
					{
						RHQuaternion		cZRotation = RHQuaternion.Identity;

						cZRotation.RotateAxis( cUpVector, (-cPanel.XDelta)*kfZRotVal );
						cOrientation = cZRotation;
					}
					else
					{
						RHQuaternion		cWorldRotation = RHQuaternion.Identity;
						RHQuaternion		cXRotation = RHQuaternion.Identity;
						RHQuaternion		cYRotation = RHQuaternion.Identity;

						// This takes us from positive X to negative X.  Equals zero when delta X is zero.
						float fYRotation = (cPanel.YDelta)*kfYRotVal;
						// Wraps the angle into [-π, π]. Example: YDelta 400 gives 4.0, and one
						// pass subtracts 2π, giving about -2.283.
						while( fYRotation < -Math.PI )
						{
							fYRotation += (float)(Math.PI*2);
						}
						while( fYRotation > Math.PI )
						{
							fYRotation -= (float)(Math.PI*2);
						}

						// This takes us from positive Y to negative Y.  Equals zero when delta Y is zero.
						float fXRotation = (cPanel.XDelta)*kfYRotVal;
						// The same wrap is applied to the horizontal angle, which also uses the
						// kfYRotVal rate.
						while( fXRotation < -Math.PI )
						{
							fXRotation += (float)(Math.PI*2);
						}
						while( fXRotation > Math.PI )
						{
							fXRotation -= (float)(Math.PI*2);
						}

						// Vertical motion turns about the object's right axis and horizontal
						// motion about its forward axis. cWorldRotation is built with a zero angle
						// about the up vector.
						cXRotation.RotateAxis( cRightVector, -fYRotation );
						cYRotation.RotateAxis( cForwardVector, -fXRotation );
						cWorldRotation.RotateAxis( cUpVector, 0 );

						cOrientation = cObj.Orientation;

						// The combination order is X then Y, then the world rotation, then that
						// result applied to the object's current orientation.
						cXRotation.Multiply( cYRotation );

						// Apply the world rotation
						cWorldRotation.Multiply( cXRotation );

						cOrientation.Multiply( cWorldRotation );
						// The result is rebuilt from a right-handed look-at matrix. It faces where
						// the rotated +Y axis points, with world +Z as up, so any roll about that
						// facing direction is discarded.
						cOrientation = RHQuaternion.RotationMatrix( RHMatrix.LookAtRH( Vector3.Zero, cOrientation.TransformCoordinate(Vector3.UnitY), Vector3.UnitZ ) );
					}

					// The renderer is sent the absolute orientation first, and then the local
					// object is updated to match.
					NetDisplayManager.Instance.RotateObject( cObj, ChangeType.Absolute, cOrientation );

					cObj.Orientation = cOrientation;
				}

				if( m_cPanel.ObjectTransformChanged != null )
				{
					m_cPanel.ObjectTransformChanged( m_cPanel.NDWindow.Scene.Selection );
				}
			}
		}

		public void OnMouseWheel(object oSender, EPMouseEventArgs eArgs)
		{
		}

		public void OnMouseMove(object oSender, EPMouseEventArgs eArgs)
		{
		}

		public void OnKeyUp( object oSender, EPKeyEventArgs eArgs )
		{
		}

		public void OnKeyDown( object oSender, EPKeyEventArgs eArgs )
		{
		}

		public void OnKeyPress( object oSender, EPKeyPressEventArgs eArgs )
		{
		}

		public void OnMouseButtonHeld(object oSender, ref bool bCancel)
		{
		}

		public void OnLostFocus(object oSender, EventArgs eArgs)
		{
		}

		public bool FocusOn(Vector3 cPosition)
		{
			return false;
		}

		public bool ProcessDialogKey(Keys keyData)
		{
			return true;
		}

		/// <summary>
		/// Decodes the bytes from the pick sent from the render window and remembers the selected object under the mouse
		/// </summary>
		/// <param name="cMessage"></param>
		/// <param name="bCancel"></param>
		private void HandleObjectPickResults( byte[] cMessage, ref bool bCancel )
		{
			// A reply for another scene returns early, leaving the drag object null and bCancel
			// unchanged. If several picked objects are selected, the last one in message order
			// becomes the drag object.
			NDPickResultsMessage cPickMessage = new NDPickResultsMessage( cMessage );

			m_cDragObject = null;

			if( cPickMessage.SceneID != m_cPanel.NDWindow.Scene.ID )
			{
				return;
			}

			for( int nObject = 0; nObject < cPickMessage.Count; nObject++ )
			{
				NetDisplayObject cObj = m_cPanel.NDWindow.Scene.Objects.GetObjectByID( cPickMessage.ObjectIDs[ nObject ] );

				if( m_cPanel.NDWindow.Scene.Selection.Contains( cObj ) )
				{
					m_cDragObject = cObj;
				}
			}

			bCancel = true;
		}

		/// <summary>
		/// Decodes the terrain location of the mouse sent from the render window and moves the selection there
		/// </summary>
		/// <param name="cMessage"></param>
		/// <param name="bCancel"></param>
		private void HandleMouseMoveObject( byte[] cMessage, ref bool bCancel )
		{
			// The reply holds an int32 scene ID, an int32 terrain flag, then X, Y and Z as floats.
			// A scene mismatch throws, and a zero flag means the cursor missed the terrain, so
			// nothing moves.
			BinaryReader cReader = new BinaryReader( new MemoryStream( cMessage ) );

			if (cReader.ReadInt32() != m_cPanel.NDWindow.Scene.ID)
			{
				throw new Exception( "Got paint object location with wrong scene" );
			}

			int nTerrainFlags = cReader.ReadInt32();
			float fX = cReader.ReadSingle();
			float fY = cReader.ReadSingle();
			float fZ = cReader.ReadSingle();

			if( nTerrainFlags != 0 )
			{
				// We were able to get a point on the terrain

				Vector3 cMoveVec = new Vector3( fX, fY, fZ );

				if( m_cDragObject != null )
				{
					// Example: a hit at (10,5,2) with the drag object at (8,4,1) gives a delta of
					// (2,1,0). This puts the drag object under the cursor in XY and leaves every
					// object's height unchanged.
					cMoveVec.X -= m_cDragObject.Position.X;
					cMoveVec.Y -= m_cDragObject.Position.Y;
					cMoveVec.Z = 0;

					NetDisplayManager.Instance.MoveSelection( m_cPanel.NDWindow.Scene, ChangeType.Relative, false, cMoveVec );
				}
				else
				{
					NetDisplayManager.Instance.MoveSelection( m_cPanel.NDWindow.Scene, ChangeType.Absolute, true, cMoveVec );
				}
			}
		}
	}
}
