/*
 * Sets the module's entry point from the viewport. A left click with no modifier keys
 * terrain-picks the clicked point. The module info then gets the viewer's area, that point and an
 * identity orientation. Tag must hold the owning NWN2AreaViewer. Left-drags with no modifiers set
 * bCancel.
 */
using System;
using System.Numerics;
using System.IO;

using DaltaVex.NetDisplay;
using DaltaVex.UI;
using DaltaVex.UI.Input;
using DaltaVex.TORMERENMath;

using IxvaBex.NWN2.NetDisplay;
using IxvaBex.NWN2.Data;

namespace IxvaBex.NWN2.Views.Input
{
	/// <summary>
	/// This input will handle setting the module start location in the viewport
	/// </summary>
	public class SetStartLocationInputReceiver : IElectronPanelInputReceiver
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
			// Modifiers must be exactly None, so holding Shift, Ctrl or Alt turns the click into a
			// no-op here.
			if( eArgs.Button == System.Windows.Forms.MouseButtons.Left &&
				System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.None )
			{
				// Send the pick message off and wait for a response.  Once it comes back, call HandlePickResults directly.
				byte[] cBytes = null;
				bool bHandled = false;

				NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
				int nRequest = NWN2NetDisplayManager.Instance.TerrainPick( m_cPanel.NDWindow, eArgs.X, eArgs.Y );
				NWN2NetDisplayManager.Instance.WaitForMessageSynchronous( NetDisplayMessageType.TerrainPickResults, out cBytes, nRequest );
				NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

				if (cBytes != null)
				{
					HandleSetStartLocation(cBytes, ref bHandled );
				}

				// The click is marked handled even if no reply arrived.
				eArgs.Handled = true;
			}
		}

		public void OnMouseWheel(object oSender, EPMouseEventArgs eArgs)
		{
		}

		public void OnMouseDrag(MousePanel cPanel, ref bool bCancel)
		{
			if( cPanel.LeftButton && System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.None )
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

		public bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
		{
			return true;
		}

		/// <summary>
		/// Decodes the bytes from the pick sent from the render window and sets the module's start location
		/// </summary>
        /// <param name="cMessage"></param>
        /// <param name="bCancel"></param>
		private void HandleSetStartLocation( byte[] cMessage, ref bool bCancel )
		{
			if( bCancel == true )
			{
				return;
			}

			// The reply holds an int32 scene ID, an int32 terrain flag, then X, Y and Z as floats.
			// A scene mismatch throws, and a zero flag (no terrain hit) leaves the entry point
			// unchanged.
			BinaryReader cReader = new BinaryReader( new MemoryStream( cMessage ) );

			if (cReader.ReadInt32() != m_cPanel.NDWindow.Scene.ID)
			{
				throw new Exception( "Got set start location back for the wrong scene" );
			}

			int nTerrainFlags = cReader.ReadInt32();
			float fX = cReader.ReadSingle();
			float fY = cReader.ReadSingle();
			float fZ = cReader.ReadSingle();

			if( nTerrainFlags != 0 )
			{
				// cViewer is read from Tag without a null check. A module that is not an
				// NWN2GameModule leaves the entry data as it was.
				NWN2AreaViewer			cViewer = Tag as NWN2AreaViewer;
				NWN2GameModule			cModule = cViewer.Area.Module as NWN2GameModule;

				if( cModule != null )
				{
					cModule.ModuleInfo.EntryArea = cViewer.Area.AreaResource;
					cModule.ModuleInfo.EntryPosition = new Vector3( fX, fY, fZ );
					// Each placement resets the facing to identity, so any earlier entry
					// orientation is lost.
					cModule.ModuleInfo.EntryOrientation = RHQuaternion.Identity;
				}
			}
		}
	}
}
