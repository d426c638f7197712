/*
 * Links selected trigger and door instances to a waypoint or door clicked in the area view. Attach
 * records the triggers and doors selected in the area viewer held in Tag, storing them in a static
 * collection shared by every instance of the class. A left click without Ctrl then runs a
 * synchronous pick, and HandlePickLinkDestination asks for confirmation and calls CreateLinks,
 * which sets LinkedTo and LinkedToType on each recorded instance. Attach must run before any
 * click, because the pick uses the panel that Attach stores.
 */
using System;
using System.Windows.Forms;
using System.Numerics;
using DaltaVex.UI.Input;
using OEILocalization;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.NetDisplay;
using IxvaBex.NWN2.Data.Templates;
using DaltaVex.NetDisplay;
using DaltaVex.UI;

namespace IxvaBex.NWN2.Views.Input
{
	public class CreateTransitionInputReceiver : IElectronPanelInputReceiver
	{
		/// <summary>
		/// Static, so it is shared by every receiver and is not cleared by Detach. Attach clears
		/// and refills it only when Tag is the active area viewer; otherwise the previous contents
		/// remain.
		/// </summary>
		private static NWN2InstanceCollection
			ms_cLinkingInstances = new NWN2InstanceCollection();

		private object
			m_oTag = null;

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
		/// True only for a non-empty collection holding nothing but doors; a single trigger makes
		/// it false.
		/// </summary>
		private bool IsLinkingDoors
		{
			get
			{
				bool bIsLinkingDoors = (ms_cLinkingInstances.Count > 0);
				foreach (object obj in ms_cLinkingInstances)
				{
					if (!(obj is NWN2DoorInstance))
					{
						bIsLinkingDoors = false;
						break;
					}
				}

				return bIsLinkingDoors;
			}
		}

        private DaltaVex.UI.ElectronPanel m_cPanel = null;
		public bool ProcessDialogKey(
			Keys keyData
			)
		{
			return true;
		}

		public void OnMouseDown(
			object oSender,
			EPMouseEventArgs eArgs
			)
		{
            // Ctrl+left click is left unhandled. A plain left click is always marked handled,
            // whether or not the pick finds anything.
            if (eArgs.Button == MouseButtons.Left && (Control.ModifierKeys & Keys.Control) == 0)
            {
                byte[] arPickResults = null;
                bool bCancel = false;

                // The pick request and the wait for its PickResults message, matched by sequence
                // number, run inside one synchronized operation.
                NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();

                int nSequence = NWN2NetDisplayManager.Instance.Pick(m_cPanel.NDWindow, eArgs.X, eArgs.Y, false);

                NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.PickResults, out arPickResults, nSequence);
                NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

                if (arPickResults != null)
                {
                    HandlePickLinkDestination(arPickResults, ref bCancel);
                }

                eArgs.Handled = true;
            }
		}

		public void Attach(
            DaltaVex.UI.ElectronPanel cPanel
			)
		{
            m_cPanel = cPanel;

            // Tag must hold the NWN2AreaViewer whose selection is to be linked.
            NWN2AreaViewer av = Tag as NWN2AreaViewer;

            if (av == null || IxvaBexMainForm.App.GetActiveViewer() != av)
                return;

            ms_cLinkingInstances.Clear();

            foreach (INWN2Instance inwn2i in av.SelectedInstances)
            {
                if (inwn2i is NWN2TriggerInstance || inwn2i is NWN2DoorInstance)
                {
                    ms_cLinkingInstances.Add(inwn2i);
                }
            }
		}

		public void OnMouseUp(
			object oSender,
			EPMouseEventArgs eArgs
			)
		{
			//do nothing
		}

		public void OnLostFocus(
			object oSender,
			EventArgs eArgs
			)
		{
		}

        public bool FocusOn(
            Vector3 cPosition
            )
        {
            return false;
        }

		public void OnKeyDown(
			object oSender,
			EPKeyEventArgs eArgs
			)
		{
		}

		public void Detach()
		{
            m_cPanel = null;
        }

		public void OnKeyUp(
			object oSender,
			EPKeyEventArgs eArgs
			)
		{
            //do nothing
		}

		public void OnMouseMove(
			object oSender,
			EPMouseEventArgs eArgs
			)
		{
			//nothing yet
		}

		public void OnMouseButtonHeld(
			object oSender,
			ref bool bCancel
			)
		{
			//nothing yet
		}

        public void OnKeyPress(
            object oSender, 
            EPKeyPressEventArgs eArgs)
        { }

        public void OnMouseWheel(
            object oSender,
            EPMouseEventArgs eArgs
            )
        { }

        public void OnMouseDrag(
            MousePanel cPanel,
            ref bool bCancel
            )
        {
        }

		private void HandlePickLinkDestination(
			byte[] cMessage,
			ref bool bCancel
			)
		{
            NDPickResultsMessage cMessaged = new NDPickResultsMessage(cMessage);

            // Results from another scene, an empty hit list or an empty linking set end the click
            // with no prompt.
            if (cMessaged.SceneID != m_cPanel.NDWindow.Scene.ID || cMessaged.Count == 0 || ms_cLinkingInstances.Count == 0)
            {
                return;
            }

			// Only the first object ID in the results is used; a hit that is neither a waypoint
			// nor a door is ignored.
			NetDisplayObject cObject = NWN2NetDisplayManager.Instance.Objects.GetObjectByID(cMessaged.ObjectIDs[0]);
			if (cObject == null)
				return;

			NWN2WaypointInstance cWaypoint = cObject.Tag as NWN2WaypointInstance;
			NWN2DoorInstance cDoor = cObject.Tag as NWN2DoorInstance;

			if (cWaypoint == null && cDoor == null)
				return;

			// can transition or link to these particular objects
			INWN2Instance
				cTarget = cWaypoint == null ? (INWN2Instance)cDoor : (INWN2Instance)cWaypoint;			
			
			// The confirmation defaults to No. When every recorded instance is a door and the
			// target is a door, a second prompt sets the direction: Yes links both ways, No links
			// one way, and Cancel links nothing.
			if (MessageBox.Show(
				string.Format(RMManager.GetString(GetType(), "ES_AreaKeyInputReceiver_HandlePickLinkDestination_MessageBox1"), ms_cLinkingInstances.Count.ToString(), cTarget.Name), 
				RMManager.GetString(GetType(), "ES_Global_MessageBox_Caption"), 
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.Question, 
				MessageBoxDefaultButton.Button2 ) == DialogResult.Yes)
			{
                //if we're opening a door, we have the chance to open it both ways
                if (cDoor != null && IsLinkingDoors)
                {
                    DialogResult
                        drResult = MessageBox.Show(
                        RMManager.GetString(GetType(), "ES_AreaKeyInputReceiver_HandlePickLinkDestination_MessageBox2"),
                        RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"),
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1);

                    if (drResult != DialogResult.Cancel)
                        CreateLinks(cTarget, (drResult == DialogResult.Yes));
                }
                else
                {
                    this.CreateLinks(cTarget, false);
                }
			}		
			bCancel = true;
		}

		/// <summary>
		/// Each trigger or door gets the target's Tag as LinkedTo, and a waypoint or door link type
		/// to match; the target must implement INWN2Object.
		/// </summary>
		private void CreateLinks(INWN2Instance cLinkTarget, bool bTwoWay)
		{
			INWN2Object
				cLinkTargetAsObject = cLinkTarget as INWN2Object;

			foreach(INWN2Instance inwn2i in ms_cLinkingInstances)
			{
				NWN2TriggerInstance
					cTrigger = inwn2i as NWN2TriggerInstance;
			
				NWN2DoorInstance
					cDoor = inwn2i as NWN2DoorInstance;

				if (cTrigger != null)
				{
					cTrigger.LinkedTo = cLinkTargetAsObject.Tag;
					cTrigger.LinkedToType = ( cLinkTarget is NWN2WaypointInstance ? DoorTransitionType.LinkToWaypoint : DoorTransitionType.LinkToDoor);
				}
				else if (cDoor != null)
				{
					cDoor.LinkedTo = cLinkTargetAsObject.Tag;
					cDoor.LinkedToType = ( cLinkTarget is NWN2WaypointInstance ? DoorTransitionType.LinkToWaypoint : DoorTransitionType.LinkToDoor);
				
					// Two-way linking points the target door back at this door. With several doors
					// selected, the target ends up linked to the last door in the collection.
					// Triggers never get a back link.
					if (bTwoWay)
					{
						NWN2DoorInstance
							cDoorTarget = cLinkTargetAsObject as NWN2DoorInstance;
						if (cDoorTarget != null)
						{
							cDoorTarget.LinkedTo = cDoor.Tag;
							cDoorTarget.LinkedToType = DoorTransitionType.LinkToDoor;
						}
					}
				}
			}
		}
	}
}
