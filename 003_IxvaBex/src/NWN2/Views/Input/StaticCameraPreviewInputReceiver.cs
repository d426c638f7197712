/*
 * Moves a set of placed instances with the arrow keys, in each instance's own frame.
 * ProcessDialogKey returns false for the four arrow keys and true for every other key. The mouse
 * handlers are empty. HandlePressedKeys uses KeyMapping and UpdateDelta from KeyInputReceiver to
 * build a pan delta scaled by elapsed milliseconds. It then rotates that delta by each instance's
 * orientation and adds it to the instance's position.
 */
using System.Numerics;
using System.Windows.Forms;

using DaltaVex.UI;
using DaltaVex.UI.Input;
using DaltaVex.TORMERENMath;
using DaltaVex.Utils;

using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.TypedCollections;

namespace IxvaBex.NWN2.Views.Input
{
	public class StaticCameraPreviewInputReceiver : KeyInputReceiver
	{
		private NWN2InstanceCollection			m_cInstances = null;

		public NWN2InstanceCollection Instances
		{
			get { return m_cInstances; }
			set { m_cInstances = value; }
		}

		public override bool ProcessDialogKey(Keys keyData)
		{
			if( keyData == Keys.Left
			||	keyData == Keys.Right
			||	keyData == Keys.Up
			||	keyData == Keys.Down )
			{
				return false;
			}

			return true;
		}

		public override void OnMouseDown(object oSender, EPMouseEventArgs eArgs)
		{
		}
		
		public override void Attach( ElectronPanel cPanel )
		{
			base.Attach( cPanel );
		}

		public override void Detach()
		{
			base.Detach();
		}
	
		public override void OnMouseUp( object oSender, EPMouseEventArgs eArgs )
		{
		}

		public override bool FocusOn( Vector3 cPosition )
		{
			return false;
		}

		public override void OnKeyDown(object oSender, EPKeyEventArgs eArgs)
		{
			base.OnKeyDown( oSender, eArgs );
		}

		public override void OnKeyUp(object oSender, EPKeyEventArgs eArgs)
		{
			base.OnKeyUp( oSender, eArgs );
		}

		public override void OnMouseMove(object oSender, EPMouseEventArgs eArgs)
		{
		}

		public override void OnMouseButtonHeld(object oSender, ref bool bCancel)
		{
		}

		public override void OnKeyPress(object oSender, EPKeyPressEventArgs eArgs)
		{
		}

		public override void OnMouseWheel(object oSender, EPMouseEventArgs eArgs)
		{
		}

		public override void OnMouseDrag(MousePanel cPanel, ref bool bCancel)
		{
		}

		protected override void HandlePressedKeys()
		{
			// With no instance collection assigned, key presses do nothing.
			if( m_cInstances == null )
			{
				return;
			}

			// Example: an UpdateDelta of 16 ms gives 0.0003 * 16 = 0.0048 per axis for this
			// update. Opposite keys held together cancel to zero on that axis, but still count as
			// a pan.
			const float kfPanRate = 0.0003f;

			// Handle movement of an object in the scene
			Vector3		cPanDelta = Vector3.Zero;
			bool		bDidPan = false;

			if( KeyMapping[ Keys.Left ] == true )
			{
				cPanDelta.X -= kfPanRate * UpdateDelta.Milliseconds;
				bDidPan = true;
			}
			if( KeyMapping[ Keys.Right ] == true )
			{
				cPanDelta.X += kfPanRate * UpdateDelta.Milliseconds;
				bDidPan = true;
			}
			if( KeyMapping[ Keys.Up ] == true )
			{
				// Up and Down move along the local Z axis, and Left and Right along the local X
				// axis.
				cPanDelta.Z += kfPanRate * UpdateDelta.Milliseconds;
				bDidPan = true;
			}
			if( KeyMapping[ Keys.Down ] == true )
			{
				cPanDelta.Z -= kfPanRate * UpdateDelta.Milliseconds;
				bDidPan = true;
			}

			// Early out if nothing is pressed
			if( bDidPan == false )
			{
				return;
			}

			// Move them in local space and convert it into world space
			foreach( INWN2SituatedInstance cInstance in Instances )
			{
				Vector3 cWorldDelta = cPanDelta;
				// Rotating by the instance's orientation makes the arrows follow each instance's
				// facing, so instances facing different ways move in different world directions.
				cWorldDelta = RHMatrix.RotationQuaternion( cInstance.Orientation ).TransformCoordinate( cWorldDelta );

				// The position is cast to Vector3 for the addition and back to Vector3Ser for
				// storage.
				cInstance.Position = (Vector3Ser)((Vector3)cInstance.Position + cWorldDelta);
			}
		}
	}
}
