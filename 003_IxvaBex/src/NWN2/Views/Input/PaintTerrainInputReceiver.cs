/*
 * Turns mouse and keyboard input on a 3D panel into terrain and water brush work, talking to the
 * display manager through blocking request/reply pairs. Hover (no button held) picks a point and
 * moves the brush cursor there; holding the left button without Ctrl picks a point, moves the
 * brush, applies the modification and refreshes the editor UI. Picks that miss the terrain retry
 * against a flat plane at height zero. Attach must run before any input arrives, since nearly
 * every handler reads the stored panel. A drag in a non-water mode sets a flag that the next
 * mouse-up turns into one undo action, and mouse-down clears it.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

using DaltaVex.UI;
using DaltaVex.UI.Input;
using DaltaVex.NetDisplay;

using IxvaBex.NWN2.NetDisplay;
using IxvaBex.Actions;
using DaltaVex.Actions;
using System.Numerics;

namespace IxvaBex.NWN2.Views.Input
{
	/// <summary>
	/// Receives input only while attached to a panel; brush settings such as radii, values,
	/// colours, texture and mode are read from the main form's terrain editor on every call, not
	/// cached here.
	/// </summary>
	public class PaintTerrainInputReceiver : IElectronPanelInputReceiver
	{
		/// <summary>
		/// Set on every mouse move but not read anywhere in this class.
		/// </summary>
		private bool m_bMouseMoved = false;
		/// <summary>
		/// True when a held-button tick finds the mouse where it was on the previous tick, which
		/// makes the drag handler reuse the previous pick X/Y.
		/// </summary>
		private bool m_bFreezeMouse = false;
		/// <summary>
		/// Last unfrozen pick position, reused while the mouse is frozen; only X and Y are kept, so
		/// a frozen tick still takes Z from its new pick.
		/// </summary>
		private float m_fPrevPickX = -666;
		private float m_fPrevPickY = -666;
		/// <summary>
		/// Mouse position from the previous held-button tick. Starting at -666 means the first tick
		/// normally sees the mouse as moved, so the previous pick is filled before it can be
		/// reused.
		/// </summary>
		private int m_iLastMouseX = -666;
		private int m_iLastMouseY = -666;
		private object m_oTag = null;
		private ElectronPanel m_cPanel = null;
		/// <summary>
		/// Raised by the drag handlers in non-water modes, cleared on mouse-down, and checked on
		/// mouse-up to decide whether to record an undo action.
		/// </summary>
		private bool m_bDoUndo = false;

		/// <summary>
		/// Passed by ref to TakeNotches so whatever part of a wheel delta it does not turn into
		/// notches can persist to the next wheel event.
		/// </summary>
		int m_iWheelCarried;

		const int WM_SYSKEYDOWN = 0x0104; // .Net exposes WM_KEYDOWN and WM_SYSKEYUP, but not WM_SYSKEYDOWN
		const int VK_UNASSIGNED = 0xE8; // An unassigned virtual key
		/// <summary>
		/// Worked value: (1 &lt;&lt; 29) | 1 is 0x20000001.
		/// </summary>
		const int AltHeldParam = (1 << 29) | 1; // Bit 29 is the context code (Alt held); repeat count of one

		[DllImport("user32.dll")] static extern IntPtr DefWindowProc(IntPtr hWnd, int iMsg, IntPtr wParam, IntPtr lParam);

		public object Tag
		{
			get { return m_oTag; }
			set { m_oTag = value; }
		}

		/// <summary>
		/// Left-click without Ctrl is consumed so the panel does nothing else with it; Ctrl+left
		/// passes through.
		/// </summary>
		public void OnMouseDown( object oSender, EPMouseEventArgs eArgs )
		{
			if (((MouseEventArgs)eArgs).Button == System.Windows.Forms.MouseButtons.Left
				&& (Control.ModifierKeys & Keys.Control) == 0)
			{
				eArgs.Handled = true;
			}

			// A new press starts a fresh stroke, so an undo flag left over from an earlier stroke
			// cannot produce a second action.
			m_bDoUndo = false;
		}

		public void Attach(ElectronPanel cPanel)
		{
			// Precondition for the other handlers: they dereference this panel without checking
			// it, except Detach and the wheel handler.
			m_cPanel = cPanel;
		}

		public void Detach()
		{
			// Each link is checked because the panel, its window or its scene may already be gone
			// during teardown.
			if (m_cPanel != null &&
				m_cPanel.NDWindow != null &&
				m_cPanel.NDWindow.Scene != null)
			{
				// Sends one last brush call with zero flags and a zero position using the current
				// editor settings, before the panel reference is dropped.
				NWN2NetDisplayManager.Instance.TerrainBrush(m_cPanel.NDWindow.Scene, 0, 0,
					new Vector3(0, 0, 0),
					IxvaBexMainForm.App.TerrainEditor.InnerRadius,
					IxvaBexMainForm.App.TerrainEditor.OuterRadius,
					IxvaBexMainForm.App.TerrainEditor.TerrainValue,
					IxvaBexMainForm.App.TerrainEditor.TerrainValue2,
				   IxvaBexMainForm.App.TerrainEditor.TerrainBrushColor,
				   IxvaBexMainForm.App.TerrainEditor.CursorColor,
				   IxvaBexMainForm.App.TerrainEditor.TerrainBrushTexture,
					IxvaBexMainForm.App.TerrainEditor.TerrainMode);
			}
			m_cPanel = null;
		}

		public void OnMouseUp( object oSender, EPMouseEventArgs eArgs )
		{
			if (((MouseEventArgs)eArgs).Button == System.Windows.Forms.MouseButtons.Left
				&& (Control.ModifierKeys & Keys.Control) == 0)
			{
				eArgs.Handled = true;
			}
			else if (((MouseEventArgs)eArgs).Button == System.Windows.Forms.MouseButtons.Right)
			{

				// Right-button release switches the area viewer's mouse mode to terrain selection,
				// but only when the active viewer is an area viewer.
				if (IxvaBexMainForm.App.GetActiveViewer() is NWN2AreaViewer)
				{
					NWN2AreaViewer.MouseMode = MouseMode.SelectTerrain;
				}

				eArgs.Handled = true;
			}

			// Runs after either branch above, so even a Ctrl+left or right release ends a stroke
			// and records it if a drag had flagged it. The action is built from the scene and
			// records its modified state before it is pushed onto the manager.
			if (m_bDoUndo)
			{
				NWN2TerrainAction cAction = new NWN2TerrainAction(m_cPanel.NDWindow.Scene);
				cAction.RecordModifiedState();

				ActionManager.Manager.AddAction(cAction);
			}
		}

		public void OnMouseWheel( object oSender, EPMouseEventArgs eArgs )
		{
			// The modifier keys held decide which brush setting the wheel adjusts; with no
			// matching target the event is left unhandled for the panel.
			LambWheel.Target eTarget = LambWheel.TargetFor(Control.ModifierKeys);
			if (eTarget == LambWheel.Target.None)
				return;

			int iNotches = LambWheel.TakeNotches(ref m_iWheelCarried, ((MouseEventArgs)eArgs).Delta);
			// Zero notches can result from a small delta, in which case the brush stays unchanged
			// but the event is still consumed.
			if (iNotches != 0)
				IxvaBexMainForm.App.TerrainEditor.TurnBrushWheel(eTarget, iNotches);

			// Windows key repeat leaves Alt key dead until Alt-up.  To hack around this:
			// If we just changed the inner size from a mouse wheel, fire a WM_SYSKEYDOWN to start repeat.
			// Windows also ignores WM_SYSKEYDOWN if a key is already down so we use an unassigned virtual key (VK_UNASSIGNED)
			// And, .Net hides/ignores WM_SYSKEYDOWN so we go directly to DefWndProc API.
			if (eTarget == LambWheel.Target.InnerSize && m_cPanel != null)
				DefWindowProc(m_cPanel.Handle, WM_SYSKEYDOWN, ( IntPtr ) VK_UNASSIGNED, ( IntPtr ) AltHeldParam);

			eArgs.Handled = true;
		}

		public void OnMouseDrag( MousePanel cPanel, ref bool bCancel )
		{
			// Cancels the panel's own drag for left-without-Ctrl so the held-button handler paints
			// instead; Ctrl+left drags proceed.
			if (cPanel.LeftButton && (Control.ModifierKeys & Keys.Control) == 0)
			{
				bCancel = true;
			}
		}

		public void OnMouseMove( object oSender, EPMouseEventArgs eArgs )
		{
			MousePanel cPanel = oSender as MousePanel;

			m_bMouseMoved = true;
		   
			// Hover only: while any button is held, OnMouseButtonHeld does the picking instead.
			if (!cPanel.ButtonHeld)
			{
				byte[] cReply = null;
				bool bCancel = false;

				// Water modes pick against a horizontal plane at the editor's TerrainValue height
				// rather than the terrain surface. Each request is wrapped in
				// Begin/EndSynchronizedOperation and waits for the reply matching its message ID.
				if (IxvaBexMainForm.App.TerrainEditor.TerrainMode == TerrainModificationType.WE ||
					IxvaBexMainForm.App.TerrainEditor.TerrainMode == TerrainModificationType.WEAmount)
				{
					NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
					int iMessageID = NWN2NetDisplayManager.Instance.PlanePick(m_cPanel.NDWindow, cPanel.MouseX, cPanel.MouseY, IxvaBexMainForm.App.TerrainEditor.TerrainValue);
					NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.TerrainPickResults, out cReply, iMessageID);
					NWN2NetDisplayManager.Instance.EndSynchronizedOperation();
				}
				else
				{
					NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
					int iMessageID = NWN2NetDisplayManager.Instance.TerrainPick(m_cPanel.NDWindow, cPanel.MouseX, cPanel.MouseY);
					NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.TerrainPickResults, out cReply, iMessageID);
					NWN2NetDisplayManager.Instance.EndSynchronizedOperation();
				}

				// A null reply leaves the cursor where it was.
				if (cReply != null)
				{
					HandleMouseMoveTerrain(cReply, ref bCancel);
				}
			}
		}
		
		public void OnKeyUp( object oSender, EPKeyEventArgs eArgs )
		{
			// this space intentionally unoccupied
		}

		public void OnKeyDown( object oSender, EPKeyEventArgs  eArgs )
		{
			// Keys are forwarded with only their code and Shift state; other modifiers are not
			// passed.
			IxvaBexMainForm.App.TerrainEditor.ProcessTerrainKeys(eArgs.KeyCode, eArgs.Shift);
		}

		public void OnKeyPress( object oSender, EPKeyPressEventArgs  eArgs )
		{
		}

		public void OnMouseButtonHeld( object oSender, ref bool bCancel )
		{
			MousePanel cPanel = oSender as MousePanel;
			// Ignored unless the left button is held without Ctrl; in that case bCancel is left
			// untouched.
			if (!cPanel.LeftButton || (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) != 0) 
				return;

			byte[] cReply = null;
			bool bOtherCancel = false;

			// Water modes never freeze, so every tick's pick becomes the stored previous position.
			if (IxvaBexMainForm.App.TerrainEditor.TerrainMode == TerrainModificationType.WE ||
				IxvaBexMainForm.App.TerrainEditor.TerrainMode == TerrainModificationType.WEAmount)
			{
				NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
				int iMessageID = NWN2NetDisplayManager.Instance.PlanePick(m_cPanel.NDWindow, cPanel.MouseX, cPanel.MouseY, IxvaBexMainForm.App.TerrainEditor.TerrainValue);
				NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.TerrainPickResults, out cReply, iMessageID);
				NWN2NetDisplayManager.Instance.EndSynchronizedOperation();
				m_bFreezeMouse = false;
			}
			else
			{
				// Example: ticks at (100,50) then (100,50) again: the first stores the position
				// and unfreezes, the second freezes and the drag reuses the first tick's pick X/Y.
				if (m_iLastMouseX != cPanel.MouseX ||
					m_iLastMouseY != cPanel.MouseY)
				{
					m_iLastMouseX = cPanel.MouseX;
					m_iLastMouseY = cPanel.MouseY;

					m_bFreezeMouse = false;
				}
				else
				{
					m_bFreezeMouse = true;
				}

				NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
				int iMessageID = NWN2NetDisplayManager.Instance.TerrainPick(m_cPanel.NDWindow, cPanel.MouseX, cPanel.MouseY);
				NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.TerrainPickResults, out cReply, iMessageID);
				NWN2NetDisplayManager.Instance.EndSynchronizedOperation();
			}

			if (cReply != null)
			{
				HandleMouseDragTerrain(cReply, ref bOtherCancel);
			}

			// Always set once the left-without-Ctrl check passes, even when the pick returned no
			// reply.
			bCancel = true;
		}

		public void OnLostFocus( object oSender, EventArgs eArgs )
		{
		}

		public bool FocusOn( System.Numerics.Vector3 cPosition )
		{
			return false;
		}

		public bool ProcessDialogKey( Keys keyData )
		{
			return true;
		}

		#region Mouse handling
		/// <summary>
		/// Hover reply layout: scene ID (int32), hit flag (int32), then X, Y, Z (single). A reply
		/// for another scene throws rather than placing the cursor there.
		/// </summary>
		private void HandleMouseMoveTerrain( byte[] cMessage, ref bool bCancel )
		{
			if (bCancel)
				return;

			BinaryReader cReader = new BinaryReader( new MemoryStream( cMessage ));

			int iSceneID = cReader.ReadInt32();
			if (iSceneID != m_cPanel.NDWindow.Scene.ID)
			{
				throw new Exception( "Got move terrain location with wrong scene" );
			}

			int iPicked = cReader.ReadInt32();
			float fPickX = cReader.ReadSingle();
			float fPickY = cReader.ReadSingle();
			float fPickZ = cReader.ReadSingle();

			// this is causing a lot of packets on the pipe, but I think that's probably unavoidable
			if (iPicked == 0)
			{
				byte[] cReply = null;
				bool bOtherCancel = false;

				NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
				int iMessageID = NWN2NetDisplayManager.Instance.PlanePick(m_cPanel.NDWindow, m_cPanel.MousePanel.MouseX, m_cPanel.MousePanel.MouseY, 0);
				NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.TerrainPickResults, out cReply, iMessageID);
				NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

				if (cReply != null)
				{
					HandleMouseMoveTerrainOnPlane(cReply, ref bOtherCancel);
				}
				return;
			}

			// Moves the brush cursor only; hover never calls TerrainModify, so the terrain is not
			// changed here.
			NWN2NetDisplayManager.Instance.TerrainBrush(m_cPanel.NDWindow.Scene, 1, 1,
				new Vector3(fPickX, fPickY, fPickZ),
				IxvaBexMainForm.App.TerrainEditor.InnerRadius,
				IxvaBexMainForm.App.TerrainEditor.OuterRadius,
				IxvaBexMainForm.App.TerrainEditor.TerrainValue,
				IxvaBexMainForm.App.TerrainEditor.TerrainValue2,
				IxvaBexMainForm.App.TerrainEditor.TerrainBrushColor,
				IxvaBexMainForm.App.TerrainEditor.CursorColor,
				IxvaBexMainForm.App.TerrainEditor.TerrainBrushTexture,
				IxvaBexMainForm.App.TerrainEditor.TerrainMode);

			byte[] cResult = null;
			bool bOtherCancel2 = false;

			// In non-water modes the hovered point is also sent as a selection query, and the
			// reply goes to the editor's HandleSelectTerrain.
			if (IxvaBexMainForm.App.TerrainEditor.TerrainMode != TerrainModificationType.WE &&
				IxvaBexMainForm.App.TerrainEditor.TerrainMode != TerrainModificationType.WEAmount) // don't do this step for water
			{
				NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
				int iMessageID = NWN2NetDisplayManager.Instance.TerrainSelection(m_cPanel.NDWindow.Scene, new Vector3(fPickX, fPickY, fPickZ));
				NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.TerrainSelectResults, out cResult, iMessageID);
				NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

				if (cResult != null)
				{
					IxvaBexMainForm.App.TerrainEditor.HandleSelectTerrain(cResult, ref bOtherCancel2);
				}
			}
		}

		/// <summary>
		/// Handles the height-zero plane retry for hover: same reply layout and scene check, no
		/// further fallback, then the same cursor and selection steps as the terrain case.
		/// </summary>
		private void HandleMouseMoveTerrainOnPlane( byte[] cMessage, ref bool bCancel )
		{
			if (bCancel)
				return;

			BinaryReader cReader = new BinaryReader( new MemoryStream( cMessage ));

			int iSceneID = cReader.ReadInt32();
			if (iSceneID != m_cPanel.NDWindow.Scene.ID)
			{
				throw new Exception( "Got move terrain location with wrong scene" );
			}

			int iPicked = cReader.ReadInt32();
			float fPickX = cReader.ReadSingle();
			float fPickY = cReader.ReadSingle();
			float fPickZ = cReader.ReadSingle();

			if (iPicked == 0)
				return;

			NWN2NetDisplayManager.Instance.TerrainBrush(m_cPanel.NDWindow.Scene, 1, 1,
				new Vector3(fPickX, fPickY, fPickZ),
				IxvaBexMainForm.App.TerrainEditor.InnerRadius,
				IxvaBexMainForm.App.TerrainEditor.OuterRadius,
				IxvaBexMainForm.App.TerrainEditor.TerrainValue,
				IxvaBexMainForm.App.TerrainEditor.TerrainValue2,
				IxvaBexMainForm.App.TerrainEditor.TerrainBrushColor,
				IxvaBexMainForm.App.TerrainEditor.CursorColor,
				IxvaBexMainForm.App.TerrainEditor.TerrainBrushTexture,
				IxvaBexMainForm.App.TerrainEditor.TerrainMode);

			byte[] cResult = null;
			bool bOtherCancel = false;

			if (IxvaBexMainForm.App.TerrainEditor.TerrainMode != TerrainModificationType.WE &&
				IxvaBexMainForm.App.TerrainEditor.TerrainMode != TerrainModificationType.WEAmount) // don't do this step for water
			{
				NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
				int iMessageID = NWN2NetDisplayManager.Instance.TerrainSelection(m_cPanel.NDWindow.Scene, new Vector3(fPickX, fPickY, fPickZ));
				NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.TerrainSelectResults, out cResult, iMessageID);
				NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

				if (cResult != null)
				{
					IxvaBexMainForm.App.TerrainEditor.HandleSelectTerrain(cResult, ref bOtherCancel);
				}
			}
		}

		/// <summary>
		/// Paints one tick of a held left-button stroke. Reads the same reply layout, applies the
		/// frozen-position substitution, then moves the brush, modifies the terrain and refreshes
		/// the editor.
		/// </summary>
		private void HandleMouseDragTerrain( byte[] cMessage, ref bool bCancel )
		{
			if (bCancel)
				return;

			BinaryReader cReader = new BinaryReader( new MemoryStream( cMessage ));

			int iSceneID = cReader.ReadInt32();
			if (iSceneID != m_cPanel.NDWindow.Scene.ID)
			{
				throw new Exception( "Got move terrain location with wrong scene" );
			}

			int iPicked = cReader.ReadInt32();
			float fPickX = cReader.ReadSingle();
			float fPickY = cReader.ReadSingle();
			float fPickZ = cReader.ReadSingle();

			// The substitution happens before the miss check, so it also updates the stored
			// position on ticks whose pick missed.
			if(m_bFreezeMouse)
			{
				fPickY = m_fPrevPickY;
				fPickX = m_fPrevPickX;
			}
			else
			{
				m_fPrevPickX = fPickX;
				m_fPrevPickY = fPickY;
			}

			// On a miss, the unchanged mouse position is re-picked against the plane at height
			// zero and painted there; the frozen X/Y are not used on that path.
			if (iPicked == 0)
			{
				byte[] cReply = null;
				bool bOtherCancel = false;

				NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
				int iMessageID = NWN2NetDisplayManager.Instance.PlanePick(m_cPanel.NDWindow, m_cPanel.MousePanel.MouseX, m_cPanel.MousePanel.MouseY, 0);
				NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.TerrainPickResults, out cReply, iMessageID);
				NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

				if (cReply != null)
				{
					HandleMouseDragTerrainOnPlane(cReply, ref bOtherCancel);
				}
				return;
			}

			// The brush must be positioned before TerrainModify, which is sent without a position
			// and only the scene and modes.
			NWN2NetDisplayManager.Instance.TerrainBrush(m_cPanel.NDWindow.Scene, 1, 1,
				new Vector3(fPickX, fPickY, fPickZ),
				IxvaBexMainForm.App.TerrainEditor.InnerRadius,
				IxvaBexMainForm.App.TerrainEditor.OuterRadius,
				IxvaBexMainForm.App.TerrainEditor.TerrainValue,
				IxvaBexMainForm.App.TerrainEditor.TerrainValue2,
				IxvaBexMainForm.App.TerrainEditor.TerrainBrushColor,
				IxvaBexMainForm.App.TerrainEditor.CursorColor,
				IxvaBexMainForm.App.TerrainEditor.TerrainBrushTexture,
				IxvaBexMainForm.App.TerrainEditor.TerrainMode);

			// Only WE, not WEAmount, refreshes the water sliders after the brush moves.
			if (IxvaBexMainForm.App.TerrainEditor.TerrainMode == TerrainModificationType.WE)
			{
				IxvaBexMainForm.App.TerrainEditor.UpdateWaterSliders();
			}

			NWN2NetDisplayManager.Instance.TerrainModify(m_cPanel.NDWindow.Scene, IxvaBexMainForm.App.TerrainEditor.TerrainMode, IxvaBexMainForm.App.TerrainEditor.TextureMode);

			IxvaBexMainForm.App.TerrainEditor.ResetAllTextureButtons();

			byte[] cResult = null;
			bool bOtherCancel2 = false;

			NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
			// Unlike hover, this selection query runs in every mode, water included.
			int iMessageID2 = NWN2NetDisplayManager.Instance.TerrainSelection(m_cPanel.NDWindow.Scene, new Vector3(fPickX, fPickY, fPickZ));
			NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.TerrainSelectResults, out cResult, iMessageID2);
			NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

			if (cResult != null)
			{
				IxvaBexMainForm.App.TerrainEditor.HandleSelectTerrain(cResult, ref bOtherCancel2);
			}

			// Water strokes never set the undo flag, so mouse-up records no terrain action for
			// them.
			if (IxvaBexMainForm.App.TerrainEditor.TerrainMode != TerrainModificationType.WE &&
				IxvaBexMainForm.App.TerrainEditor.TerrainMode != TerrainModificationType.WEAmount)
			{
				m_bDoUndo = true;
			}
		}

		/// <summary>
		/// Plane-fallback drag: paints at the height-zero plane hit and flags undo for non-water
		/// modes, but skips the water slider refresh and the selection query that the terrain path
		/// performs.
		/// </summary>
		private void HandleMouseDragTerrainOnPlane( byte[] cMessage, ref bool bCancel )
		{
			if (bCancel)
				return;

			BinaryReader cReader = new BinaryReader( new MemoryStream( cMessage ));

			int iSceneID = cReader.ReadInt32();
			if (iSceneID != m_cPanel.NDWindow.Scene.ID)
			{
				throw new Exception( "Got move terrain location with wrong scene" );
			}

			int iPicked = cReader.ReadInt32();
			float fPickX = cReader.ReadSingle();
			float fPickY = cReader.ReadSingle();
			float fPickZ = cReader.ReadSingle();

			// A miss on the plane as well paints nothing and leaves the undo flag as it was.
			if (iPicked == 0)
				return;

			NWN2NetDisplayManager.Instance.TerrainBrush(m_cPanel.NDWindow.Scene, 1, 1,
				new Vector3(fPickX, fPickY, fPickZ),
				IxvaBexMainForm.App.TerrainEditor.InnerRadius,
				IxvaBexMainForm.App.TerrainEditor.OuterRadius,
				IxvaBexMainForm.App.TerrainEditor.TerrainValue,
				IxvaBexMainForm.App.TerrainEditor.TerrainValue2,
				IxvaBexMainForm.App.TerrainEditor.TerrainBrushColor,
				IxvaBexMainForm.App.TerrainEditor.CursorColor,
				IxvaBexMainForm.App.TerrainEditor.TerrainBrushTexture,
				IxvaBexMainForm.App.TerrainEditor.TerrainMode);

			NWN2NetDisplayManager.Instance.TerrainModify(m_cPanel.NDWindow.Scene, IxvaBexMainForm.App.TerrainEditor.TerrainMode, IxvaBexMainForm.App.TerrainEditor.TextureMode);

			IxvaBexMainForm.App.TerrainEditor.ResetAllTextureButtons();

			if (IxvaBexMainForm.App.TerrainEditor.TerrainMode != TerrainModificationType.WE &&
				IxvaBexMainForm.App.TerrainEditor.TerrainMode != TerrainModificationType.WEAmount)
			{
				m_bDoUndo = true;
			}
		}
		#endregion
	}
}
