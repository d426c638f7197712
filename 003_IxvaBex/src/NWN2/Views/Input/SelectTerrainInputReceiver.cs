/*
 * Handles terrain and water selection in the viewport. A left click without Ctrl terrain-picks the
 * clicked point, then asks the renderer for a water or terrain selection at that point, depending
 * on the terrain editor's mode, and hands the reply to the editor. A right click switches the area
 * viewer's mouse mode to terrain painting. Each renderer request is a blocking begin, request,
 * wait and end sequence. Left-drags without Ctrl set bCancel.
 */
using System;
using System.Windows.Forms;
using System.Numerics;
using System.IO;

using DaltaVex.NetDisplay;
using DaltaVex.UI;
using DaltaVex.UI.Input;

using IxvaBex.NWN2.NetDisplay;

namespace IxvaBex.NWN2.Views.Input
{
	/// <summary>
	/// This input will handle selecting terrain and water in the viewport
	/// </summary>
	public class SelectTerrainInputReceiver : IElectronPanelInputReceiver
	{
		private object			m_oTag;

		private ElectronPanel	m_cPanel;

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

		public void OnMouseDown( object oSender, EPMouseEventArgs eArgs )
		{
			if( eArgs.Button == MouseButtons.Right && eArgs.Button == MouseButtons.Left &&
				(Control.ModifierKeys&Keys.Control) == 0 )
			{
				eArgs.Handled = true;
			}
		}
		
		public void Attach( ElectronPanel cPanel )
		{
			m_cPanel = cPanel;
		}

		public void Detach()
		{
			m_cPanel = null;
		}
	
		public void OnMouseUp( object oSender, EPMouseEventArgs eArgs )
		{
			// Ctrl+left clicks are not handled here and are left to the panel.
			if( eArgs.Button == MouseButtons.Left &&
				(Control.ModifierKeys&Keys.Control) == 0 )
			{
				// Send the pick message off and wait for a response.  Once it comes back, call HandlePickResults directly.
				byte[] cBytes = null;
				bool bHandled = false;

				// The terrain pick is awaited before HandleSelectTerrain sends its own second
				// request, so the two exchanges never overlap.
				NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
				int nRequest = NWN2NetDisplayManager.Instance.TerrainPick( m_cPanel.NDWindow, eArgs.X, eArgs.Y );
				NWN2NetDisplayManager.Instance.WaitForMessageSynchronous( NetDisplayMessageType.TerrainPickResults, out cBytes, nRequest );
				NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

				if (cBytes != null)
				{
					HandleSelectTerrain(cBytes, ref bHandled );
				}

				// The click is marked handled even when no reply came back.
				eArgs.Handled = true;
			}
			else if( eArgs.Button == MouseButtons.Right )
			{
				// The static mouse mode changes only if the active viewer is an NWN2AreaViewer,
				// but the right click is marked handled either way.
				NWN2AreaViewer cAreaViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;

				if( cAreaViewer != null )
				{
					NWN2AreaViewer.MouseMode = MouseMode.PaintTerrain;
				}

				eArgs.Handled = true;
			}
		}

		public void OnMouseWheel(object oSender, EPMouseEventArgs eArgs)
		{
		}

		public void OnMouseDrag(MousePanel cPanel, ref bool bCancel)
		{
			if( cPanel.LeftButton && (Control.ModifierKeys&Keys.Control) == 0 )
			{
				bCancel = true;
			}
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
		/// Decodes the bytes from the pick sent from the render window and updates the terrain editor
		/// </summary>
		/// <param name="cMessage"></param>
		/// <param name="bCancel"></param>
		private void HandleSelectTerrain( byte[] cMessage, ref bool bCancel )
		{
			// OnMouseUp always passes false here, so the early return does not happen from that
			// caller.
			if( bCancel == true )
			{
				return;
			}

			// The reply holds an int32 scene ID, an int32 terrain flag, then X, Y and Z as floats.
			// A scene mismatch throws, and a zero flag means no terrain hit, so no selection is
			// requested.
			BinaryReader cReader = new BinaryReader( new MemoryStream( cMessage ) );

			if (cReader.ReadInt32() != m_cPanel.NDWindow.Scene.ID)
			{
				throw new Exception( "Got pick back for the wrong scene" );
			}

			int nTerrainFlags = cReader.ReadInt32();
			float fX = cReader.ReadSingle();
			float fY = cReader.ReadSingle();
			float fZ = cReader.ReadSingle();

			if (nTerrainFlags == 0)
			{
				return;
			}

			byte[]			cPickResultBytes = null;
			bool			bProcessSelection = false;

			// Water and WaterMask modes ask for a water selection, and every other mode asks for a
			// terrain selection. In both cases the terrain point just read is sent, and the
			// editor's flag is not read back.
			if (IxvaBexMainForm.App.TerrainEditor.TerrainMode == DaltaVex.NetDisplay.TerrainModificationType.Water ||
				IxvaBexMainForm.App.TerrainEditor.TerrainMode == DaltaVex.NetDisplay.TerrainModificationType.WaterMask)
			{
                NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
                int nRequest = NWN2NetDisplayManager.Instance.WaterSelection( m_cPanel.NDWindow.Scene, new Vector3( fX, fY, fZ ) );
                NWN2NetDisplayManager.Instance.WaitForMessageSynchronous( NetDisplayMessageType.WaterSelectionResults, out cPickResultBytes, nRequest );
                NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

				if( cPickResultBytes != null )
				{
					IxvaBexMainForm.App.TerrainEditor.HandleSelectWater(cPickResultBytes, ref bProcessSelection );
				}
			}
			else
			{
				NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
				int nRequest = NWN2NetDisplayManager.Instance.TerrainSelection( m_cPanel.NDWindow.Scene, new Vector3( fX, fY, fZ ) );
				NWN2NetDisplayManager.Instance.WaitForMessageSynchronous( NetDisplayMessageType.TerrainSelectResults, out cPickResultBytes, nRequest );
				NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

				if( cPickResultBytes != null )
				{
					IxvaBexMainForm.App.TerrainEditor.HandleSelectTerrain(cPickResultBytes, ref bProcessSelection );
				}
			}
		}
	}
}
