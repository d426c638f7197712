using System;
using System.IO;
using System.Windows.Forms;
using System.Numerics;

using DaltaVex.NetDisplay;
using DaltaVex.TORMERENMath;
using DaltaVex.UI.Input;

namespace DaltaVex.UI.Input
{
	/// <summary>
	/// Class defining a basic way to move objects in Electron
	/// </summary>
	public class NWN1InputFloatingMovementReceiver : IElectronPanelInputReceiver
	{	
        #region IElectronPanelInputReceiver Members

        private object                 m_oTag = null;
		/// <summary>
		/// Tag to store instance data about the receiver, if there is a need
		/// </summary>
		public object Tag 
		{
			get { return m_oTag; } 
			set { m_oTag = value; }
		}

		/// <summary>
		/// Attach receiver to an ElectronPanel instance
		/// </summary>
		public void Attach(ElectronPanel cPanel)
		{
			m_cPanel = cPanel;
		}
		/// <summary>
		/// Detach receiver from an ElectronPanel instance, blowing away any state
		/// </summary>
		public void Detach()
		{
			m_cPanel = null;
		}

		/// <summary>
		/// Handles manipulating an object if a viable object is clicked on
		/// </summary>
		public void OnMouseUp(object oSender, EPMouseEventArgs eArgs)
		{
			// Middle clicks and right clicks without Shift clear the drag and leave the event
			// unhandled.
			if (!(NetDisplayManager.Instance is SynchronousNetDisplayManager) || eArgs.Button == MouseButtons.Middle ||
				(eArgs.Button == MouseButtons.Right && (Control.ModifierKeys & Keys.Shift) == 0)) 
			{
				m_cDragObject = null;
				return;
			}

			// A click without a drag leaves the event unhandled.
			if (m_bWasMovingSelection)
			{
				eArgs.Handled = true;
			}

			m_cDragObject = null;
		}

		/// <summary>
		/// Set up the model for selection
		/// </summary>
		public void OnMouseDown(object oSender, EPMouseEventArgs eArgs)
		{
			// Reset on every press so that a drag from an earlier press cannot mark this click as
			// handled.
			m_bWasMovingSelection = false;

			SynchronousNetDisplayManager cManager = NetDisplayManager.Instance as SynchronousNetDisplayManager;
			if (cManager == null|| eArgs.Button == MouseButtons.Middle || 
				(eArgs.Button == MouseButtons.Right && (Control.ModifierKeys & Keys.Shift) == 0)) 
			{
				return;
			}

			ElectronPanel cSender = (oSender as MousePanel).Parent as ElectronPanel;
			if (m_cPanel.NDWindow != null)
			{	
				byte[] cMessage = null;
				bool		bCancel = false;
				// The pick and its wait are bracketed as one synchronized operation, and the
				// request ID ties the reply to this pick. A null reply is skipped.
				cManager.BeginSynchronizedOperation();
				int iRequestID = cManager.Pick(cSender.NDWindow, eArgs.X, eArgs.Y, false); //	Let the select happen to a  material, not terrain go straight to manipulation.  Also, no ends.
				cManager.WaitForMessageSynchronous(NetDisplayMessageType.PickResults, out cMessage, iRequestID);
				cManager.EndSynchronizedOperation();

				if (cMessage != null)
					HandleObjectPickResults(cMessage, ref bCancel);
			}
		}

		/// <summary>
		/// Handles manipulating an object if a viable object is dragged around
		/// </summary>
		/// <param name="cPanel">
		/// The panel the mouse drag occurred on
		/// </param>
		/// <param name="bCancel">
		/// Whether the event should be eaten or not
		/// </param>
		public void OnMouseDrag(MousePanel cPanel, ref bool bCancel)
		{
			if (!(NetDisplayManager.Instance is SynchronousNetDisplayManager) || m_cPanel.NDWindow == null || 
				m_cPanel.NDWindow.Scene.Selection.Count <= 0 || m_cDragObject == null) 
			{
				return;
			}

			m_bWasMovingSelection = true;

			if (cPanel.LeftButton)
			{
				Vector3 cMove = new Vector3();
				if(!cPanel.ShiftKey)
				{
					cMove.X = cPanel.XDelta * 0.01f;
					cMove.Y = -cPanel.YDelta * 0.01f;
					
					RHMatrix cMat = RHMatrix.RotationQuaternion(m_cPanel.CameraOrientation);

					cMove = cMat.TransformCoordinate(cMove);

					// Only the X and Y of the camera-turned step are kept, so a plain drag never
					// changes height. A 50 pixel drag gives 0.5 units before the turn.
					cMove.Z = 0;
					NetDisplayManager.Instance.MoveSelection(m_cPanel.NDWindow.Scene, 
						ChangeType.Relative, false, cMove);
				}
				else
				{
					// With Shift the drag changes only height: 0.01 units per pixel, so 50 pixels
					// give 0.5.
					cMove.Z = -cPanel.YDelta * 0.01f;
					NetDisplayManager.Instance.MoveSelection(m_cPanel.NDWindow.Scene, 
						ChangeType.Relative, false, cMove);
				}

				foreach (NetDisplayObject cObject in m_cPanel.NDWindow.Scene.Selection)
				{
					// The local Position copies are moved by the same delta that was sent as a
					// relative move, so later reads such as the drag offset math use the new
					// values.
					cObject.Position += cMove;
				}
			}

			if (cPanel.RightButton && (Control.ModifierKeys & Keys.Shift) != 0)
			{
				Vector3 cZaxis = new Vector3(0,0,1);
				RHMatrix cRotMat = RHMatrix.Identity;
				// The turn angle is 0.01 per pixel of horizontal drag about the world Z axis, so
				// 100 pixels give 1.0.
				cRotMat.Multiply(RHMatrix.RotationAxis(cZaxis,cPanel.XDelta * 0.01f));
				RHQuaternion cRot = RHQuaternion.RotationMatrix(cRotMat);
				NetDisplayManager.Instance.RotateSelection(m_cPanel.NDWindow.Scene, ChangeType.Relative, cRot);

				// Local axis stuff

				foreach (NetDisplayObject cObj in m_cPanel.NDWindow.Scene.Selection)
				{					
					// Quaternion multiplication is not commutative, so the operand order decides
					// how the turn combines with the existing orientation.
					cObj.Orientation = RHQuaternion.Multiply(cObj.Orientation,cRot);
				}

				if (m_cPanel.ObjectTransformChanged != null)
					m_cPanel.ObjectTransformChanged(m_cPanel.NDWindow.Scene.Selection);
			}
			
			bCancel = true;
		}

		/// <summary>
		/// Doesn't do anything, provided to fulfill the interface
		/// </summary>
		public void OnMouseWheel(object oSender, EPMouseEventArgs eArgs)
		{
		}

		/// <summary>
		/// Doesn't do anything, provided to fulfill the interface
		/// </summary>
		public void OnMouseMove(object oSender, EPMouseEventArgs eArgs)
		{
		}

		/// <summary>
		/// Doesn't do anything, provided to fulfill the interface
		/// </summary>
		public void OnKeyUp(object oSender, EPKeyEventArgs eArgs)
		{
		}

		/// <summary>
		/// Doesn't do anything, provided to fulfill the interface
		/// </summary>
		public void OnKeyDown(object oSender, EPKeyEventArgs eArgs)
		{
		}

		/// <summary>
		/// Doesn't do anything, provided to fulfill the interface
		/// </summary>
		public void OnLostFocus(object oSender, EventArgs eArgs)
		{
		}

		public void OnKeyPress(object oSender, EPKeyPressEventArgs eArgs)
		{
		}

		public void OnMouseButtonHeld(object oSender, ref bool bCancel)
		{
		}

		/// <summary>
		/// unimplemented
		/// </summary>
		public bool FocusOn(Vector3 cPosition)
		{
			return false;
		}

		/// <summary>
		/// Handle a dialog box keystroke
		/// </summary>
		public bool ProcessDialogKey(Keys keyData)
		{
			return true;
		}

		#endregion

		#region Private Methods + Members

		private void HandleObjectPickResults(byte[] cMessage, ref bool bCancel)
		{
			NDPickResultsMessage cResults = new NDPickResultsMessage(cMessage);
			// Results for another scene, or with no hits, leave the drag state untouched.
			if (cResults.SceneID != m_cPanel.NDWindow.Scene.ID || cResults.Count <= 0)
				return;

			int iIndex = 0;
			// Only the first hit that is already selected becomes the drag object, and the loop
			// stops there. Unselected hits never start a drag.
			for (iIndex = 0; iIndex < cResults.Count; iIndex++)
			{
				//	If we've selected an object that is part of the selection, 
				NetDisplayObject cPick = m_cPanel.NDWindow.Scene.Objects.GetObjectByID(cResults.ObjectIDs[iIndex]);
				if (m_cPanel.NDWindow.Scene.Selection.Contains(cPick))
				{
					//	Assume we're setting up for a drag
					m_cDragObject = cPick;

					SynchronousNetDisplayManager cManager = NetDisplayManager.Instance as SynchronousNetDisplayManager;
					if (cManager == null)
						return;

					byte[]	 cTerrainMessage = null;
					bool		bDragCancel = false;
					cManager.BeginSynchronizedOperation();
					int iRequestID = NetDisplayManager.Instance.TerrainPick(m_cPanel.NDWindow, m_cPanel.MousePanel.MouseX, m_cPanel.MousePanel.MouseY);
					cManager.WaitForMessageSynchronous(NetDisplayMessageType.TerrainPickResults, out cTerrainMessage, iRequestID);
					cManager.EndSynchronizedOperation();

					if (cTerrainMessage == null)
						break;

					HandleGetDragOffset(cTerrainMessage, ref bDragCancel);

					break;
				}
			}

			bCancel = true;
		}

		private void HandleMouseMoveObject(byte[] cMessage, ref bool bCancel)
		{
			// Message layout: int32 scene ID, int32 hit flag, then three floats for the hit point
			// when the flag is nonzero. A reply for another scene throws.
			BinaryReader	cReader = new BinaryReader (new MemoryStream(cMessage));
			if (cReader.ReadInt32() != m_cPanel.NDWindow.Scene.ID)
				throw new Exception("Got paint object location with wrong scene");

			if (cReader.ReadInt32() != 0)	//	If there was stuff under the mouse
			{
				//	Read Location
				float	fX = cReader.ReadSingle();
				float fY = cReader.ReadSingle();
				float fZ = cReader.ReadSingle();

				Vector3 cLocation		= new Vector3(fX, fY, fZ);
				if (m_cDragObject != null)
				{
					// The offset is where the cursor hit relative to the object at mouse-down, so
					// subtracting position plus offset from the new hit gives the relative step
					// that puts that grab point back under the cursor. An object at (10,5,0)
					// grabbed at (11,5,0) gives offset (1,0,0), and a later hit at (14,6,0) gives
					// a move of (3,1,0).
					cLocation.X -= m_cDragObject.Position.X + m_cPositionOffset.X;
					cLocation.Y -= m_cDragObject.Position.Y + m_cPositionOffset.Y;
					cLocation.Z -= m_cDragObject.Position.Z + m_cPositionOffset.Z;
					NetDisplayManager.Instance.MoveSelection(m_cPanel.NDWindow.Scene, ChangeType.Relative, true, cLocation);
				}
				else
				{
					NetDisplayManager.Instance.MoveSelection(m_cPanel.NDWindow.Scene, ChangeType.Absolute, true, cLocation);
				}
			}
		}

		private void HandleGetDragOffset(byte[] cMessage, ref bool bCancel)
		{
			BinaryReader	cReader = new BinaryReader (new MemoryStream(cMessage));
			if (cReader.ReadInt32() != m_cPanel.NDWindow.Scene.ID)
				throw new Exception("Got paint object location with wrong scene");

			if (cReader.ReadInt32() != 0)	//	If there was stuff under the mouse
			{				
				float	fX		= cReader.ReadSingle();
				float	fY		= cReader.ReadSingle();
				float	fZ		= cReader.ReadSingle();

				if (m_cDragObject != null)
				{
					// The offset is stored as hit minus object position. It is only rewritten when
					// the terrain pick hit something and a drag object is set; otherwise the
					// previous value remains.
					m_cPositionOffset = new Vector3(fX,fY,fZ);
					m_cPositionOffset -= m_cDragObject.Position;
				}
			}
		}

		private ElectronPanel		m_cPanel = null;
		/// <summary>
		/// Grab point minus drag object position, set at mouse-down from a terrain pick.
		/// </summary>
		private Vector3  m_cPositionOffset = new Vector3(0,0,0);
		private bool			m_bWasMovingSelection = false;
		private NetDisplayObject	m_cDragObject = null;		//	what we're actively dragging
		#endregion

	}

	/// <summary>
	/// Class defining a basic way to move objects in Electron
	/// </summary>
	public class NWN1InputGroundMovementReceiver : IElectronPanelInputReceiver
	{	
        #region IElectronPanelInputReceiver Members

        private object                 m_oTag = null;
		/// <summary>
		/// Tag to store instance data about the receiver, if there is a need
		/// </summary>
		public object Tag 
		{
			get { return m_oTag; } 
			set { m_oTag = value; }
		}

		/// <summary>
		/// Attach receiver to an ElectronPanel instance
		/// </summary>
		public void Attach(ElectronPanel cPanel)
		{
			m_cPanel = cPanel;
		}
		/// <summary>
		/// Detach receiver from an ElectronPanel instance, blowing away any state
		/// </summary>
		public void Detach()
		{
			m_cPanel = null;
		}

		/// <summary>
		/// Handles manipulating an object if a viable object is clicked on
		/// </summary>
		public void OnMouseUp(object oSender, EPMouseEventArgs eArgs)
		{
			// Every right or middle release clears the drag, and the event is left unhandled.
			if (!(NetDisplayManager.Instance is SynchronousNetDisplayManager) || eArgs.Button == MouseButtons.Middle ||
				eArgs.Button == MouseButtons.Right)
			{
				m_cDragObject = null;
				return;
			}

			// In this mode the release is only marked handled when a drag object was set as well.
			if (m_bWasMovingSelection && m_cDragObject != null)
			{
				eArgs.Handled = true;
			}

			m_cDragObject = null;
		}

		/// <summary>
		/// Set up the model for selection
		/// </summary>
		public void OnMouseDown(object oSender, EPMouseEventArgs eArgs)
		{
			m_bWasMovingSelection	= false;

			SynchronousNetDisplayManager cManager = NetDisplayManager.Instance as SynchronousNetDisplayManager;
			if (cManager == null|| eArgs.Button == MouseButtons.Middle || eArgs.Button == MouseButtons.Right)
			{
				return;
			}

			ElectronPanel cSender = (oSender as MousePanel).Parent as ElectronPanel;
			if (cSender.NDWindow != null)
			{	
				byte[] cMessage = null;
				bool		bCancel = false;
				cManager.BeginSynchronizedOperation();
				int iRequestID = cManager.Pick(cSender.NDWindow, eArgs.X, eArgs.Y, true); //	Object selection is ground based for now.
				cManager.WaitForMessageSynchronous(NetDisplayMessageType.PickResults, out cMessage, iRequestID);
				cManager.EndSynchronizedOperation();

				if (cMessage != null)
					HandleObjectPickResults(cMessage, ref bCancel);
			}
		}

		/// <summary>
		/// Handles manipulating an object if a viable object is dragged around
		/// </summary>
		/// <param name="cPanel">
		/// The panel the mouse drag occurred on
		/// </param>
		/// <param name="bCancel">
		/// Whether the event should be eaten or not
		/// </param>
		public void OnMouseDrag(MousePanel cPanel, ref bool bCancel)
		{
			SynchronousNetDisplayManager cManager = NetDisplayManager.Instance as SynchronousNetDisplayManager;
			if (cManager == null || m_cPanel.NDWindow == null || 
				m_cPanel.NDWindow.Scene.Selection.Count <= 0) 
			{
				return;
			}

			if (cPanel.LeftButton)
			{
				m_bWasMovingSelection = true;
				// Holding Control skips the terrain move.
				if (m_cDragObject != null && !cPanel.ControlKey)
				{
					bCancel = true;

					//	Terrain slam pick
					if((Control.ModifierKeys & Keys.Alt) == 0)
					{
						byte[] cMessage = null;
						bool		bInCancel = false;
						cManager.BeginSynchronizedOperation();
						int iRequestID = NetDisplayManager.Instance.TerrainPick(m_cPanel.NDWindow, m_cPanel.MousePanel.MouseX, m_cPanel.MousePanel.MouseY);
						cManager.WaitForMessageSynchronous(NetDisplayMessageType.TerrainPickResults, out cMessage, iRequestID);
						cManager.EndSynchronizedOperation();

						if (cMessage != null)
							HandleMouseMoveObject(cMessage, ref bInCancel);
					}
				}

				//	Move up and down
				if ((Control.ModifierKeys & Keys.Alt) != 0)
				{
					Vector3 cMove = new Vector3(0,0,1);
					// Height changes by 0.03 units per pixel of vertical drag, so 20 pixels give
					// 0.6.
					cMove *= -cPanel.YDelta * 0.03f;
					NetDisplayManager.Instance.MoveSelection(m_cPanel.NDWindow.Scene, 
						ChangeType.Relative, false, cMove);

					// Local axis stuff

					foreach (NetDisplayObject cObject in m_cPanel.NDWindow.Scene.Selection)
					{
						// The local Position copies are moved by the same delta that was sent as a
						// relative move, so later reads use the new values.
						cObject.Position += cMove;
					}

					if (m_cPanel.ObjectTransformChanged != null)
						m_cPanel.ObjectTransformChanged(m_cPanel.NDWindow.Scene.Selection);
				}
			}

			// Shift plus right drag rotates only while Control is up, and it needs no drag object.
			if (cPanel.RightButton && (Control.ModifierKeys & Keys.Shift) != 0 && (Control.ModifierKeys & Keys.Control) == 0)
			{
				m_bWasMovingSelection = true;
				bCancel = true;
				Vector3 cZaxis = new Vector3(0,0,1);
				RHMatrix cRotMat = RHMatrix.Identity;
				// The turn angle is 0.01 per pixel of horizontal drag about the world Z axis, so
				// 100 pixels give 1.0.
				cRotMat.Multiply(RHMatrix.RotationAxis(cZaxis,cPanel.XDelta * 0.01f));
				RHQuaternion cRot = RHQuaternion.RotationMatrix(cRotMat);

				// Local axis stuff

				foreach (NetDisplayObject cObj in m_cPanel.NDWindow.Scene.Selection)
				{					
					Vector3 cRotPoint = NetDisplayManager.Instance.GetGroupRotationPoint(cObj);
									
					// A lone selected object turns in place about its own position. With several
					// selected, each orbits the shared group rotation point.
					if (m_cPanel.NDWindow.Scene.Selection.Count == 1)
						cRotPoint = cObj.Position;

					// The position is made relative to the pivot, rotated and shifted back, so an
					// object 2 units from the pivot stays 2 units away and only its bearing about
					// Z changes.
					Vector3 cPos = cObj.Position - cRotPoint;

					cPos = cRotMat.TransformCoordinate(cPos);
					cObj.Position = cRotPoint + cPos;
					// Quaternion multiplication is not commutative, so the operand order decides
					// how the turn combines with the existing orientation.
					cObj.Orientation = RHQuaternion.Multiply(cObj.Orientation,cRot);
				}

				if (m_cPanel.ObjectTransformChanged != null)
					m_cPanel.ObjectTransformChanged(m_cPanel.NDWindow.Scene.Selection);
			}			
		}

		/// <summary>
		/// Handles changing the selected object's depth.
		/// </summary>
		/// <param name="eArgs">
		/// Standard mouse event arguments
		/// </param>
		public void OnMouseWheel(object oSender, EPMouseEventArgs eArgs)
		{
			if (NetDisplayManager.Instance is SynchronousNetDisplayManager && m_cPanel.NDWindow != null && 
				m_cPanel.NDWindow.Scene.Selection.Count > 0 && (Control.ModifierKeys & Keys.Shift) != 0)
			{
				m_bWasMovingSelection = true;
				Vector3 cMove = new Vector3(0,0,1);
				// One wheel step changes height by 0.001 per unit of Delta, so a Delta of 120
				// moves 0.12 units, and a positive Delta lowers the selection.
				cMove *= -eArgs.Delta * 0.001f;
				NetDisplayManager.Instance.MoveSelection(m_cPanel.NDWindow.Scene, 
					ChangeType.Relative, false, cMove);
				foreach (NetDisplayObject cObject in m_cPanel.NDWindow.Scene.Selection)
				{
					cObject.Position += cMove;
				}

				if (m_cPanel.ObjectTransformChanged != null)
					m_cPanel.ObjectTransformChanged(m_cPanel.NDWindow.Scene.Selection);

				eArgs.Handled = true;
			}
		}

		/// <summary>
		/// Doesn't do anything, provided to fulfill the interface
		/// </summary>
		public void OnMouseMove(object oSender, EPMouseEventArgs eArgs)
		{
		}

		/// <summary>
		/// Doesn't do anything, provided to fulfill the interface
		/// </summary>
		public void OnKeyUp(object oSender, EPKeyEventArgs eArgs)
		{
		}

		/// <summary>
		/// Doesn't do anything, provided to fulfill the interface
		/// </summary>
		public void OnKeyDown(object oSender, EPKeyEventArgs eArgs)
		{
		}

		public void OnKeyPress(object oSender, EPKeyPressEventArgs eArgs)
		{
		}

		public void OnMouseButtonHeld(object oSender, ref bool bCancel)
		{
		}


		/// <summary>
		/// Doesn't do anything, provided to fulfill the interface
		/// </summary>
		public void OnLostFocus(object oSender, EventArgs eArgs)
		{
		}

		/// <summary>
		/// unimplemented
		/// </summary>
		public bool FocusOn(Vector3 cPosition)
		{
			return false;
		}

		/// <summary>
		/// Handle a dialog box keystroke
		/// </summary>
		public bool ProcessDialogKey(Keys keyData)
		{
			return true;
		}
		#endregion

		#region Private Methods + Members

		private void HandleObjectPickResults(byte[] cMessage, ref bool bCancel)
		{
			NDPickResultsMessage cResults = new NDPickResultsMessage(cMessage);

			// Find the closest object

			m_cDragObject = null;

			// Squared distances order the hits the same way as true distances, so no square root
			// is needed. On a tie the earlier hit is kept because the test is strict.
			float fClosestPick = float.MaxValue;

			NetDisplayObject cClickedObject = null;

			for (int iIndex = 0; iIndex < cResults.Count; iIndex++)
			{
				NetDisplayObject cPick = m_cPanel.NDWindow.Scene.Objects.GetObjectByID(cResults.ObjectIDs[iIndex]);
				if (NetDisplayManager.Instance.ShouldObjectBeSelectable(cPick) && cResults.DistancesSquared[iIndex] < fClosestPick)
				{
					cClickedObject = cPick;
					fClosestPick = cResults.DistancesSquared[iIndex];
				}
			}

			if (cResults.SceneID != m_cPanel.NDWindow.Scene.ID || cClickedObject == null)
				return;

			//	If we've selected an object that is part of the selection,
			NetDisplayObjectCollection cObjects = m_cPanel.NDWindow.Scene.Objects.GetObjectsByTag(cClickedObject.Tag);

			// if any object in the group was clicked on, use the one that's not hidden

			if(cClickedObject.UserIndex != 0)
			{
				foreach(NetDisplayObject cObject in cObjects)
				{
					if(cObject.UserIndex == 0)
					{
						cClickedObject = cObject;
						break;
					}
				}
			}

			//	See if we clicked on the object or any of its group members
			bool bClickedOnSelectionMember = m_cPanel.NDWindow.Scene.Selection.Contains(cClickedObject);

			if (!bClickedOnSelectionMember)
			{
				foreach (NetDisplayObject cObject in cObjects)
				{
					if (m_cPanel.NDWindow.Scene.Selection.Contains(cObject))
					{
						bClickedOnSelectionMember = true;
						break;
					}
				}
			}

			// A selected but non-draggable object still blocks the drag, even when it or its group
			// is in the selection.
			if (!NetDisplayManager.Instance.ShouldObjectBeDraggable(cClickedObject))
				bClickedOnSelectionMember = false;

			if (bClickedOnSelectionMember)
			{
				//	Assume we're setting up for a drag
				m_cDragObject = cClickedObject;

				SynchronousNetDisplayManager cManager = NetDisplayManager.Instance as SynchronousNetDisplayManager;
				if (cManager == null)
					return;

				byte[]	 cTerrainMessage = null;
				bool		bDragCancel = false;
				cManager.BeginSynchronizedOperation();
				int iRequestID = NetDisplayManager.Instance.TerrainPick(m_cPanel.NDWindow, m_cPanel.MousePanel.MouseX, m_cPanel.MousePanel.MouseY);
				cManager.WaitForMessageSynchronous(NetDisplayMessageType.TerrainPickResults, out cTerrainMessage, iRequestID);
				cManager.EndSynchronizedOperation();

				if (cTerrainMessage != null)
					HandleGetDragOffset(cTerrainMessage, ref bDragCancel);
			}

			bCancel = true;
		}

		private void HandleMouseMoveObject(byte[] cMessage, ref bool bCancel)
		{
			BinaryReader	cReader = new BinaryReader (new MemoryStream(cMessage));
			if (cReader.ReadInt32() != m_cPanel.NDWindow.Scene.ID)
				throw new Exception("Got paint object location with wrong scene");

			if (cReader.ReadInt32() != 0)	//	If there was stuff under the mouse
			{
				//	Read Location
				Single X = cReader.ReadSingle();
				Single Y = cReader.ReadSingle();
				Single Z = cReader.ReadSingle();

				Vector3 cLocation = new Vector3(X, Y, Z);
				if (m_cDragObject != null)
				{
					// Same step as the floating mode: new hit minus the object's position minus
					// the grab offset. Position (10,5,0) with offset (1,0,0) and a hit at (14,6,0)
					// gives (3,1,0).
					cLocation.X -= m_cDragObject.Position.X + m_cPositionOffset.X;
					cLocation.Y -= m_cDragObject.Position.Y + m_cPositionOffset.Y;
					cLocation.Z -= m_cDragObject.Position.Z + m_cPositionOffset.Z;
					NetDisplayObjectCollection cSiblings = m_cPanel.NDWindow.Scene.Objects.GetObjectsByTag(m_cDragObject.Tag);
					// Objects sharing the dragged object's Tag move with the selection even when
					// they are not selected themselves, so a group is never split by a drag.
					NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(new object[] { m_cPanel.NDWindow.Scene.Selection, cSiblings }), ChangeType.Relative, true, cLocation);
				}
				else
					NetDisplayManager.Instance.MoveObjects(m_cPanel.NDWindow.Scene.Selection, ChangeType.Absolute, true, cLocation);

				if (m_cPanel.ObjectTransformChanged != null)
					m_cPanel.ObjectTransformChanged(m_cPanel.NDWindow.Scene.Selection);
			}
		}

		private void HandleGetDragOffset(byte[] cMessage, ref bool bCancel)
		{
			BinaryReader	cReader = new BinaryReader (new MemoryStream(cMessage));
			if (cReader.ReadInt32() != m_cPanel.NDWindow.Scene.ID)
				throw new Exception("Got paint object location with wrong scene");

			if (cReader.ReadInt32() != 0)	//	If there was stuff under the mouse
			{
				Single X = cReader.ReadSingle();
				Single Y = cReader.ReadSingle();
				Single Z = cReader.ReadSingle();

				if (m_cDragObject != null)
				{
					// Same rule as the floating mode: hit minus object position, kept unchanged
					// when nothing lies under the mouse.
					m_cPositionOffset = new Vector3(X, Y, Z);
					m_cPositionOffset -= m_cDragObject.Position;
				}
			}
		}

		private ElectronPanel			m_cPanel = null;
		private Vector3					m_cPositionOffset = new Vector3(0,0,0);
		private bool							m_bWasMovingSelection = false;
		private NetDisplayObject	m_cDragObject = null;		//	what we're actively dragging
		#endregion
	}
}
