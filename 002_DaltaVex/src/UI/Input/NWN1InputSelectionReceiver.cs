/*
 * Turns mouse input on an ElectronPanel into scene selection. A click picks the nearest selectable
 * object and selects it with its group, Shift toggles it in the current selection, Ctrl selects
 * only the clicked object, and a plain right click opens the panel's context menu. A left drag
 * past a distance threshold draws a marquee and reselects everything picked inside it on every
 * drag update. Each pick brackets Pick or PickScreenRect and WaitForMessageSynchronous for that
 * call's sequence number inside Begin/EndSynchronizedOperation on the synchronous display manager.
 * OnMouseDown records the drag anchor and the object under the cursor, which OnMouseUp and
 * OnMouseWheel then read.
 */
using DaltaVex.IO;
using DaltaVex.NetDisplay;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Numerics;

namespace DaltaVex.UI.Input
{
	public class NWN1InputSelectionReceiver : IElectronPanelInputReceiver	
	{
		/// <summary>
		/// Static, so the setting is shared by every instance; the setter raises
		/// DragSelectionSettingChanged with a null sender.
		/// </summary>
		private static bool ms_bDragSelectionEnabled = true;
		public static EventHandler DragSelectionSettingChanged;
		/// <summary>
		/// Raised from OnMouseWheel with the wheel event args when Ctrl is held over a clicked
		/// object that has a Tag.
		/// </summary>
		public static EventHandler SelectionScaleChanged;

		private object m_oTag;
		private ElectronPanel m_cPanel;
		/// <summary>
		/// Modifier state captured at mouse down or mouse up and read later by the pick-result
		/// handlers.
		/// </summary>
		private bool m_bAddToSelection;
		private bool m_bSelectSingletonFromGroup;
		private bool m_bDisplayContextMenu;
		/// <summary>
		/// Scene selection captured when a drag starts; each Shift-drag update toggles against this
		/// fixed base rather than against the selection the previous update produced.
		/// </summary>
		private NetDisplayObjectCollection m_cSelectionWhenDragStarted = new NetDisplayObjectCollection();
		/// <summary>
		/// Stored with Y measured up from the bottom of the panel, so it lines up with the flipped
		/// coordinates passed to PickScreenRect.
		/// </summary>
		private Point m_cDragSelectAnchorLocation = new Point(0, 0);
		/// <summary>
		/// Nearest selectable object picked at the last left mouse down, or null when that pick
		/// found none.
		/// </summary>
		private NetDisplayObject m_cClickObject;
		private bool m_bIsDragSelecting;

		public object Tag
		{
			get { return m_oTag; }
			set { m_oTag = value; }
		}

		public static bool DragSelectionEnabled
		{
			get { return ms_bDragSelectionEnabled; }
			set
			{
				ms_bDragSelectionEnabled = value;
				if (DragSelectionSettingChanged != null)
				{
					DragSelectionSettingChanged(null, EventArgs.Empty);
				}
			}
		}

		public void Attach(ElectronPanel cPanel)
		{
			m_cPanel = cPanel;
		}

		public void Detach()
		{
			m_cPanel = null;
		}

		public void OnMouseUp(object oSender, EPMouseEventArgs eArgs)
		{
			// Nothing can happen without a synchronous ND manager.
			SynchronousNetDisplayManager cSyncManager = NetDisplayManager.Instance as SynchronousNetDisplayManager;

			// A mouse up that ends a drag only finishes the marquee and never also acts as a
			// click.
			if (m_bIsDragSelecting)
			{
				EndDragSelection();
				return;
			}

			// Running selection is basically impossible without synchronous ND.
			if ((cSyncManager == null) || ((eArgs.Button != MouseButtons.Left) && (eArgs.Button != MouseButtons.Right)) || ((eArgs.Button == MouseButtons.Right) && ((Control.ModifierKeys & Keys.Shift) != 0)))
			{
				// Leaves when there is no synchronous manager, when the button is neither left nor
				// right, or on Shift+right click.
				return;
			}

			// The sender must be a MousePanel whose Parent is an ElectronPanel, or the NDWindow
			// check throws.
			ElectronPanel cPanel = (oSender as MousePanel).Parent as ElectronPanel;

			if (cPanel.NDWindow == null)
			{
				return;
			}

			m_bAddToSelection = (Control.ModifierKeys & Keys.Shift) != 0;
			m_bSelectSingletonFromGroup = (Control.ModifierKeys & Keys.Control) != 0;
			// Only a right click with neither Shift nor Ctrl opens the menu; Ctrl+right click
			// therefore picks like a left click.
			m_bDisplayContextMenu = (eArgs.Button == MouseButtons.Right) && ((Control.ModifierKeys & Keys.Shift) == 0) && ((Control.ModifierKeys & Keys.Control) == 0);

			if (!m_bDisplayContextMenu)
			{
				byte[] cResults = null;
				bool bCanceled = false;
				// Begin and End enclose both the pick request and the wait for its reply, matched
				// by nSequence.
				cSyncManager.BeginSynchronizedOperation();
				int nSequence = cSyncManager.Pick(cPanel.NDWindow, eArgs.X, eArgs.Y, true);
				cSyncManager.WaitForMessageSynchronous(NetDisplayMessageType.PickResults, out cResults, nSequence);
				cSyncManager.EndSynchronizedOperation();

				// Without a reply nothing changes and SelectionChanged is not raised.
				if (cResults != null)
				{
					// Loop through picked objects to add them to the selection collection.
					HandleObjectPickResultsAddToSelection(cResults, ref bCanceled);
					return;
				}
			}
			else
			{
				// Marking the event handled tells the panel the right click was consumed.
				if (m_cPanel.DisplayContextMenu != null && m_bDisplayContextMenu)
				{
					m_cPanel.DisplayContextMenu(m_cPanel, EventArgs.Empty);
					eArgs.Handled = true;
				}
				m_bDisplayContextMenu = false;
			}
		}

		public void OnMouseDown(object oSender, EPMouseEventArgs eArgs)
		{
			// Any earlier drag state is reset so a new press starts fresh.
			m_bIsDragSelecting = false;
			SynchronousNetDisplayManager cSyncManager = NetDisplayManager.Instance as SynchronousNetDisplayManager;

			// Nothing can happen without a synchronous ND manager.
			if (cSyncManager == null || eArgs.Button != MouseButtons.Left)
			{
				return;
			}

			ElectronPanel cPanel = (oSender as MousePanel).Parent as ElectronPanel;
			// Y is flipped by the panel height, e.g. a click at y=100 in a 600-pixel-high panel
			// gives an anchor Y of 500.
			m_cDragSelectAnchorLocation = new Point(eArgs.X, (oSender as MousePanel).DisplayRectangle.Height - eArgs.Y);

			if (m_cPanel.NDWindow != null)
			{
				m_bAddToSelection = (Control.ModifierKeys & Keys.Shift) != 0;
				m_bSelectSingletonFromGroup = (Control.ModifierKeys & Keys.Control) != 0;

				m_cClickObject = null;
				byte[] cResults = null;
				bool bCanceled = false;

				cSyncManager.BeginSynchronizedOperation();
				int nSequence = cSyncManager.Pick(cPanel.NDWindow, eArgs.X, eArgs.Y, true);
				cSyncManager.WaitForMessageSynchronous(NetDisplayMessageType.PickResults, out cResults, nSequence);
				cSyncManager.EndSynchronizedOperation();

				if (cResults != null)
				{
					// Mouse down only records m_cClickObject; the selection changes on mouse up or
					// during a drag.
					HandleObjectPickResultsPreliminaryCheck(cResults, ref bCanceled);
				}
			}
		}

		public void OnMouseDrag(MousePanel cPanel, ref bool bCancel)
		{
			if (bCancel || !(NetDisplayManager.Instance is SynchronousNetDisplayManager) || !DragSelectionEnabled)
			{
				return;
			}

			SynchronousNetDisplayManager cSyncManager = NetDisplayManager.Instance as SynchronousNetDisplayManager;

			// Any other button, Ctrl or Alt cancels the marquee instead of extending it.
			if (!cPanel.LeftButton || cPanel.RightButton || cPanel.MiddleButton || cPanel.ControlKey || ((Control.ModifierKeys & Keys.Alt) != 0))
			{
				EndDragSelection();
				return;
			}

			if (!m_bIsDragSelecting)
			{
				// The squared distance must reach 1152, about 34 pixels. Moving 30 right and 20 up
				// gives 900 + 400 = 1300 and starts the drag; moving 20 and 20 gives 800 and
				// waits.
				if (new Vector2(cPanel.MouseX - m_cDragSelectAnchorLocation.X, cPanel.DisplayRectangle.Height - cPanel.MouseY - m_cDragSelectAnchorLocation.Y).LengthSquared() < 1152.0f) 
				{
					return;
				}

				// Save off the selection from when we started the drag.
				m_cSelectionWhenDragStarted.Clear();
				foreach (NetDisplayObject cObject in m_cPanel.NDWindow.Scene.Selection)
				{
					m_cSelectionWhenDragStarted.Add(cObject);
				}
			}

			m_bIsDragSelecting = true;

			Point cDragSelectCurrentLocation = new Point(cPanel.MouseX, cPanel.DisplayRectangle.Height - cPanel.MouseY);
			m_cPanel.NDWindow.DrawMarquee = true;
			// The size keeps its sign, so width or height is negative when the cursor is left of
			// or below the anchor.
			m_cPanel.NDWindow.MarqueeRectangle = new Rectangle(m_cDragSelectAnchorLocation, new Size(cDragSelectCurrentLocation.X - m_cDragSelectAnchorLocation.X, cDragSelectCurrentLocation.Y - m_cDragSelectAnchorLocation.Y));
			// Sends the marquee flag and rectangle to the display.
			NetDisplayManager.Instance.SetWindowProperty(m_cPanel.NDWindow);

			// The finally block ends the synchronized operation even when the wait or the handler
			// throws.
			try
			{
				cSyncManager.BeginSynchronizedOperation();
				byte[] cResults = null;
				bool bCanceled = false;
				int nSequence = cSyncManager.PickScreenRect(m_cPanel.NDWindow, m_cDragSelectAnchorLocation, cDragSelectCurrentLocation);
				cSyncManager.WaitForMessageSynchronous(NetDisplayMessageType.PickResults, out cResults, nSequence);

				if (cResults != null)
				{
					HandleDragSelectPickResults(cResults, ref bCanceled);
				}
			}
			finally
			{
				cSyncManager.EndSynchronizedOperation();
			}
		}

		/// <summary>
		/// Only Ctrl+wheel over a clicked object with a non-null Tag raises SelectionScaleChanged
		/// and marks the event handled.
		/// </summary>
		public void OnMouseWheel(object oSender, EPMouseEventArgs eArgs)
		{
			if ((eArgs.Delta != 0) && (m_cClickObject != null))
			{
				if ((null != m_cClickObject.Tag) && ((Control.ModifierKeys & Keys.Control) != 0) && (SelectionScaleChanged != null))
				{
					SelectionScaleChanged(this, eArgs);
					eArgs.Handled = true;
				}
			}
		}

		public void OnMouseMove(object oSender, EPMouseEventArgs eArgs)
		{
		}

		public void OnKeyUp(object oSender, EPKeyEventArgs eArgs)
		{
		}

		public void OnKeyDown(object oSender, EPKeyEventArgs eArgs)
		{
		}

		public void OnKeyPress(object oSender, EPKeyPressEventArgs eArgs)
		{
		}

		public void OnLostFocus(object oSender, EventArgs eArgs)
		{
		}

		public bool FocusOn(Vector3 cPosition)
		{
			return false;
		}

		public void OnMouseButtonHeld(object oSender, ref bool bCancel)
		{
		}

		/// <summary>
		/// Returns true for every key without inspecting it.
		/// </summary>
		public bool ProcessDialogKey(Keys keyData)
		{
			return true;
		}

		/// <summary>
		/// Does nothing unless a drag is active; it hides the marquee and raises SelectionChanged
		/// once for the whole drag, because the per-update handler does not raise it.
		/// </summary>
		private void EndDragSelection()
		{
			if (m_bIsDragSelecting)
			{
				m_bIsDragSelecting = false;
				m_cPanel.NDWindow.DrawMarquee = false;
				NetDisplayManager.Instance.SetWindowProperty(m_cPanel.NDWindow);

				if (m_cPanel.SelectionChanged != null)
				{
					m_cPanel.SelectionChanged(m_cPanel, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Replies from another scene are ignored, and SelectionChanged is not raised for them.
		/// </summary>
		private void HandleObjectPickResultsAddToSelection(byte[] cMessage, ref bool bCancel)
		{
			NDPickResultsMessage cResult = new NDPickResultsMessage(cMessage);

			// Make sure this is a result for this scene.
			if (cResult.SceneID != m_cPanel.NDWindow.Scene.ID)
			{
				return;
			}

			// Need to know which object reported the nearest distance to collision.
			float fClosestDistanceSquared = float.MaxValue;
			NetDisplayObject cClosestObject = null;

			// Keeps the selectable object with the smallest squared distance; on ties the earlier
			// entry wins.
			for (int nObjectIndex = 0; nObjectIndex < cResult.Count; ++nObjectIndex)
			{
				NetDisplayObject cObject = m_cPanel.NDWindow.Scene.Objects.GetObjectByID(cResult.ObjectIDs[nObjectIndex]);

				if (NetDisplayManager.Instance.ShouldObjectBeSelectable(cObject) && cResult.DistancesSquared[nObjectIndex] < fClosestDistanceSquared)
				{
					cClosestObject = cObject;
					fClosestDistanceSquared = cResult.DistancesSquared[nObjectIndex];
				}
			}

			object[] aSelectionTags = null;

			if (cClosestObject != null)
			{
				// Shift toggles the clicked object in a copy of the selection and adds its group
				// unless Ctrl is held. Group members already selected stay selected, e.g. with {A}
				// selected and B grouped with C, Shift-clicking B gives {A,B,C} and doing it again
				// gives {A,C}.
				if (m_bAddToSelection)
				{
					// Make a copy of the existing selection collection before making the changes... Selection collection isn't
					// change-notification enabled, so we want to change our copy and then overwrite the current selection collection.
					NetDisplayObjectCollection cSelection = new NetDisplayObjectCollection();

					for (int i = 0; i < m_cPanel.NDWindow.Scene.Selection.Count; ++i)
					{
						cSelection.Add(m_cPanel.NDWindow.Scene.Selection[i]);
					}

					if (!m_cPanel.NDWindow.Scene.Selection.Contains(cClosestObject))
					{
						cSelection.Add(cClosestObject);
					}
					else
					{
						cSelection.Remove(cClosestObject);
					}

					if (!m_bSelectSingletonFromGroup)
					{
						foreach (NetDisplayObject cGroupObject in NetDisplayManager.Instance.GetObjectsInGroup(cClosestObject))
						{
							if (!m_cPanel.NDWindow.Scene.Selection.Contains(cGroupObject) && !cSelection.Contains(cGroupObject))
							{
								cSelection.Add(cGroupObject);
							}
						}
					}

					aSelectionTags = new object[cSelection.Count];

					for (int i = 0; i < cSelection.Count; ++i)
					{
						aSelectionTags[i] = cSelection[i].Tag;
					}

					m_cPanel.NDWindow.Scene.SetSelection(aSelectionTags);
				}
				else
				{
					// Without Shift the selection is replaced only when the release hits the
					// object picked at mouse down, so pressing on A and releasing on B changes
					// nothing.
					if (m_cClickObject == cClosestObject)
					{
						NetDisplayObjectCollection cSelection = new NetDisplayObjectCollection();
						cSelection.Add(cClosestObject);

						if (!m_bSelectSingletonFromGroup)
						{
							foreach (NetDisplayObject cObject in NetDisplayManager.Instance.GetObjectsInGroup(cClosestObject))
							{
								if (!cSelection.Contains(cObject))
								{
									cSelection.Add(cObject);
								}
							}
						}

						aSelectionTags = new object[cSelection.Count];

						for (int i = 0; i < cSelection.Count; ++i)
						{
							aSelectionTags[i] = cSelection[i].Tag;
						}

						m_cPanel.NDWindow.Scene.SetSelection(aSelectionTags);
					}
				}
			}
			else if ((Control.ModifierKeys & Keys.Shift) == 0)
			{
				// Clicking empty space without Shift clears the selection; Shift is read live here
				// rather than from m_bAddToSelection.
				m_cPanel.NDWindow.Scene.Selection.Clear();
			}

			// Raised on every path that passed the scene check, even when no selection change was
			// made.
			if (m_cPanel.SelectionChanged != null)
			{
				m_cPanel.SelectionChanged(m_cPanel, EventArgs.Empty);
			}
			bCancel = true;
		}

		/// <summary>
		/// Runs the same nearest-object search as the add-to-selection handler but only stores the
		/// winner; on a miss m_cClickObject stays null as OnMouseDown left it.
		/// </summary>
		private void HandleObjectPickResultsPreliminaryCheck(byte[] cMessage, ref bool bCancel)
		{
			NDPickResultsMessage cResult = new NDPickResultsMessage(cMessage);

			// Make sure this is a result for this scene.
			if (cResult.SceneID != m_cPanel.NDWindow.Scene.ID)
			{
				return;
			}

			// Need to know which object reported the nearest distance to collision.
			float fClosestDistanceSquared = float.MaxValue;
			NetDisplayObject cClosestObject = null;

			for (int nObjectIndex = 0; nObjectIndex < cResult.Count; ++nObjectIndex)
			{
				NetDisplayObject cObject = m_cPanel.NDWindow.Scene.Objects.GetObjectByID(cResult.ObjectIDs[nObjectIndex]);

				if (NetDisplayManager.Instance.ShouldObjectBeSelectable(cObject) && cResult.DistancesSquared[nObjectIndex] < fClosestDistanceSquared)
				{
					cClosestObject = cObject;
					fClosestDistanceSquared = cResult.DistancesSquared[nObjectIndex];
				}
			}

			if (cClosestObject != null)
			{
				m_cClickObject = cClosestObject;
			}
			bCancel = true;
		}

		/// <summary>
		/// Rebuilds the selection from nothing on each drag update. Without Shift it is the union
		/// of picked objects and their groups. With Shift each picked object is toggled against the
		/// snapshot from drag start, e.g. base {A} dragged over A and B gives {B}. Group members
		/// are added in either mode unless Ctrl was held.
		/// </summary>
		private void HandleDragSelectPickResults(byte[] cMessage, ref bool bCancel)
		{
			NDPickResultsMessage cResult = new NDPickResultsMessage(cMessage);

			// Make sure this is a result for this scene.
			if (cResult.SceneID != m_cPanel.NDWindow.Scene.ID)
			{
				return;
			}

			// We're going to override the scene selection, so let's make a copy of it
			// before moving on.
			NetDisplayObjectCollection cSelection = new NetDisplayObjectCollection();

			if (m_bAddToSelection)
			{
				foreach (NetDisplayObject cObject in m_cSelectionWhenDragStarted)
				{
					cSelection.Add(cObject);
				}
			}
			for (int nObjectIndex = 0; nObjectIndex < cResult.Count; ++nObjectIndex)
			{
				NetDisplayObject cObject = m_cPanel.NDWindow.Scene.Objects.GetObjectByID(cResult.ObjectIDs[nObjectIndex]);

				if (NetDisplayManager.Instance.ShouldObjectBeSelectable(cObject))
				{
					if (m_bAddToSelection)
					{
						if (!cSelection.Contains(cObject))
						{
							cSelection.Add(cObject);
						}
						else
						{
							cSelection.Remove(cObject);
						}

						if (!m_bSelectSingletonFromGroup)
						{
							foreach (NetDisplayObject cGroupObject in NetDisplayManager.Instance.GetObjectsInGroup(cObject))
							{
								if (!cSelection.Contains(cGroupObject))
								{
									cSelection.Add(cGroupObject);
								}
							}
						}
					}
					else
					{
						if (!cSelection.Contains(cObject))
						{
							cSelection.Add(cObject);
						}

						if (!m_bSelectSingletonFromGroup)
						{
							foreach (NetDisplayObject cGroupObject in NetDisplayManager.Instance.GetObjectsInGroup(cObject))
							{
								if (!cSelection.Contains(cGroupObject))
								{
									cSelection.Add(cGroupObject);
								}
							}
						}
					}
				}
			}

			object[] aSelectionTags = new object[cSelection.Count];

			for (int i = 0; i < cSelection.Count; ++i)
			{
				aSelectionTags[i] = cSelection[i].Tag;
			}

			// The selection is applied by Tag, so each object's Tag identifies it to SetSelection.
			m_cPanel.NDWindow.Scene.SetSelection(aSelectionTags);
		}
	}
}
