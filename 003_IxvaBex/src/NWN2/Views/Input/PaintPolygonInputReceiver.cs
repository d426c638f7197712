/*
 * Lets the user draw a trigger or encounter polygon in an area view by left-clicking on the
 * terrain. A left click without Ctrl runs a synchronous terrain pick and passes the reply to
 * HandlePaintObject. That method does one of three things: it creates a new instance from the
 * active blueprint palette, restarts a polygon given to StartRedrawPolygon at the clicked point,
 * or appends a vertex relative to the instance's position. A right click ends the drawing, clears
 * the state and raises PolygonCompleted if a polygon was in progress. Attach subscribes to the
 * area's trigger and encounter collections so that removing or clearing the instance being drawn
 * also drops its display object.
 */
using System;
using System.Windows.Forms;
using DaltaVex.UI;
using IxvaBex.NWN2.NetDisplay;
using DaltaVex.UI.Input;
using IxvaBex.NWN2.Data.Instances;
using DaltaVex.NetDisplay;
using System.IO;
using DaltaVex.Utils;
using Vector3 = System.Numerics.Vector3;

namespace IxvaBex.NWN2.Views.Input
{
	public class PaintPolygonInputReceiver : IElectronPanelInputReceiver
	{
		public object Tag
		{
			get
			{
				return this.m_oTag;
			}
			set
			{
				this.m_oTag = value;
			}
		}
		public event EventHandler PolygonCompleted;
		public void OnMouseDown(object oSender, EPMouseEventArgs eArgs)
		{
			// Ctrl+left clicks are not marked handled, so they stay available to other input
			// handling.
			if (eArgs.Button == MouseButtons.Left && (Control.ModifierKeys & Keys.Control) == Keys.None)
			{
				byte[] array = null;
				bool flag = false;
				// TerrainPick returns a request ID, and the wait matches the TerrainPickResults
				// reply to that ID; the Begin/End pair brackets the round trip.
				NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
				int nRequestID = NWN2NetDisplayManager.Instance.TerrainPick(this.m_cPanel.NDWindow, eArgs.X, eArgs.Y);
				NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.TerrainPickResults, out array, nRequestID);
				NWN2NetDisplayManager.Instance.EndSynchronizedOperation();
				// If no reply arrives, nothing is painted, but the click is still consumed.
				if (array != null)
				{
					this.HandlePaintObject(array, ref flag);
				}
				eArgs.Handled = true;
				return;
			}
			else if (eArgs.Button == MouseButtons.Right)
			{
				// This is read before Reset clears m_cPolyDraw, so PolygonCompleted fires only
				// when a polygon was actually being drawn.
				bool flag2 = this.m_cPolyDraw != null;
				this.Reset();
				eArgs.Handled = true;
				if (flag2 && this.PolygonCompleted != null)
				{
					this.PolygonCompleted(this, EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Handlers on the previous viewer are removed before it is replaced, so attaching twice
		/// does not subscribe twice. If the active viewer is not an NWN2AreaViewer, no collection
		/// events are watched.
		/// </summary>
		public void Attach(ElectronPanel cPanel)
		{
			this.m_cPanel = cPanel;
			if (this.m_cViewer != null)
			{
				this.RemoveEventHandlers();
			}
			this.m_cViewer = (IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer);
			if (this.m_cViewer != null)
			{
				this.m_cViewer.Area.Triggers.Removed += this.HandleInstanceRemoved;
				this.m_cViewer.Area.Encounters.Removed += this.HandleInstanceRemoved;
				this.m_cViewer.Area.Triggers.Clearing += this.HandleInstancesClearing;
				this.m_cViewer.Area.Encounters.Clearing += this.HandleInstancesClearing;
			}
		}
		/// <summary>
		/// Reset runs before the handlers are removed while m_cViewer is still set, because
		/// RemoveEventHandlers needs the viewer to find the collections.
		/// </summary>
		public void Detach()
		{
			this.Reset();
			this.RemoveEventHandlers();
			this.m_cViewer = null;
			this.m_cPanel = null;
		}
		private void RemoveEventHandlers()
		{
			if (this.m_cViewer != null)
			{
				this.m_cViewer.Area.Triggers.Removed -= this.HandleInstanceRemoved;
				this.m_cViewer.Area.Encounters.Removed -= this.HandleInstanceRemoved;
				this.m_cViewer.Area.Triggers.Clearing -= this.HandleInstancesClearing;
				this.m_cViewer.Area.Encounters.Clearing -= this.HandleInstancesClearing;
			}
		}
		public void OnMouseUp(object oSender, EPMouseEventArgs eArgs)
		{
			// These are the same button conditions as in OnMouseDown, so the release of any click
			// consumed there is consumed too.
			if (eArgs.Button == MouseButtons.Left && (Control.ModifierKeys & Keys.Control) == Keys.None)
				eArgs.Handled = true;
			else if (eArgs.Button == MouseButtons.Right)
				eArgs.Handled = true;
		}
		public void OnMouseWheel(object oSender, EPMouseEventArgs eArgs)
		{
		}
		public void OnMouseDrag(MousePanel cPanel, ref bool bCancel)
		{
			// Cancelling the drag keeps a plain left press a single paint click.
			if (cPanel.LeftButton && (Control.ModifierKeys & Keys.Control) == Keys.None)
				bCancel = true;
		}
		public void OnMouseMove(object oSender, EPMouseEventArgs eArgs)
		{
		}
		public void OnKeyUp(object oSender, EPKeyEventArgs eArgs)
		{
		}
		public void OnKeyDown(object oSender, EPKeyEventArgs eArgs)
		{
			// Escape switches the shared static mouse mode back to object selection; this
			// receiver's own state is not reset here.
			if (eArgs.KeyCode == Keys.Escape)
				NWN2AreaViewer.MouseMode = MouseMode.SelectObjects;
		}
		public void OnKeyPress(object oSender, EPKeyPressEventArgs eArgs)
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
			// Every key is reported as processed.
			return true;
		}
		private void HandlePaintObject(byte[] cMessage, ref bool bCancel)
		{
			if (bCancel)
				return;

			// The reply is laid out as an int32 scene ID, an int32 tag and three singles for the
			// hit point. A reply for a different scene throws, and a zero tag ends the click with
			// no change.
			BinaryReader binaryReader = new BinaryReader(new MemoryStream(cMessage));
			if (binaryReader.ReadInt32() != this.m_cPanel.NDWindow.Scene.ID)
				throw new Exception("Got paint polygon location with wrong scene");
			int tag = binaryReader.ReadInt32();
			float pX = binaryReader.ReadSingle();
			float pY = binaryReader.ReadSingle();
			float pZ = binaryReader.ReadSingle();
			if (tag == 0)
				return;

			// In adding mode every click appends one vertex to the polygon whose Tag is a trigger
			// or an encounter; any other Tag is ignored.
			if (this.m_bAddingToPolygon)
			{
				if (this.m_cPolyDraw.Tag is NWN2TriggerInstance)
				{
					// Vertices are stored relative to the instance position: with the position at
					// (10,20,0), a click at (12,25,0) adds (2,5,0).
					Vector3 v = new Vector3(pX, pY, pZ);
					v -= (Vector3)(this.m_cPolyDraw.Tag as NWN2TriggerInstance).Position;
					(this.m_cPolyDraw.Tag as NWN2TriggerInstance).Geometry.Add(v);
					this.m_cPolyDraw.AddVertex(v);

					// The full geometry is sent, and the code blocks until the
					// POLYGON_UPDATE_RESULT with the matching request ID arrives.
					SynchronousNetDisplayManager syncDisplay = NetDisplayManager.Instance as SynchronousNetDisplayManager;
					syncDisplay.BeginSynchronizedOperation();
					int msgReq = NWN2NetDisplayManager.Instance.PolygonUpdate(this.m_cPolyDraw, (this.m_cPolyDraw.Tag as NWN2TriggerInstance).Geometry);
					cMessage = null;
                    syncDisplay.WaitForMessageSynchronous(NetDisplayMessageType.POLYGON_UPDATE_RESULT, out cMessage, msgReq);
					syncDisplay.EndSynchronizedOperation();
					if (cMessage != null)
					{
						BinaryReader br = new BinaryReader(new MemoryStream(cMessage));
						int iPointIndex = br.ReadInt32();
						// A nonzero reply removes that point from both the display vertex list and
						// the instance geometry so the two stay in step, then shows a localized
						// notice.
						if (iPointIndex != 0)
						{
							this.m_cPolyDraw.VertexList.Remove(iPointIndex);
							(this.m_cPolyDraw.Tag as NWN2TriggerInstance).Geometry.Remove(iPointIndex);
							MessageBox.Show(OEILocalization.RMManager.GetString(GetType(), "ES_PaintPolygonInputReceiver_HandlePaintObject_MessageBox"), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
					}
				}
				else if (this.m_cPolyDraw.Tag is NWN2EncounterInstance)
				{
					Vector3 v = new Vector3(pX, pY, pZ);
					v -= (Vector3)(this.m_cPolyDraw.Tag as NWN2EncounterInstance).Position;
					(this.m_cPolyDraw.Tag as NWN2EncounterInstance).Geometry.Add(v);
					this.m_cPolyDraw.AddVertex(v);

					SynchronousNetDisplayManager syncDisplay = NetDisplayManager.Instance as SynchronousNetDisplayManager;
					syncDisplay.BeginSynchronizedOperation();
					int msgReq = NWN2NetDisplayManager.Instance.PolygonUpdate(this.m_cPolyDraw, (this.m_cPolyDraw.Tag as NWN2EncounterInstance).Geometry);
					cMessage = null;
                    syncDisplay.WaitForMessageSynchronous(NetDisplayMessageType.POLYGON_UPDATE_RESULT, out cMessage, msgReq);
					syncDisplay.EndSynchronizedOperation();
					if (cMessage != null)
					{
						BinaryReader br = new BinaryReader(new MemoryStream(cMessage));
						int iPointIndex = br.ReadInt32();
						if (iPointIndex != 0)
						{
							this.m_cPolyDraw.VertexList.Remove(iPointIndex);
							(this.m_cPolyDraw.Tag as NWN2EncounterInstance).Geometry.Remove(iPointIndex);
							MessageBox.Show(OEILocalization.RMManager.GetString(GetType(), "ES_PaintPolygonInputReceiver_HandlePaintObject_MessageBox"), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
					}
				}
			}
			else
			{
				// A polygon handed in through StartRedrawPolygon lands here on its first click.
				// The instance moves to the clicked point and its geometry restarts as a single
				// origin vertex.
				if (this.m_cPolyDraw != null)
				{
					if (this.m_cPolyDraw.Tag is NWN2TriggerInstance)
					{
						Vector3 v = new Vector3(pX, pY, pZ);
						(this.m_cPolyDraw.Tag as NWN2TriggerInstance).Position = (Vector3Ser)v;
						(this.m_cPolyDraw.Tag as NWN2TriggerInstance).Geometry.Clear();
						(this.m_cPolyDraw.Tag as NWN2TriggerInstance).Geometry.Add(Vector3.Zero);
						this.m_cPolyDraw.VertexList.Clear();
						this.m_cPolyDraw.AddVertex(Vector3.Zero);
						// The trigger path sends the update without waiting for a result, unlike
						// the encounter path below.
						NWN2NetDisplayManager.Instance.PolygonUpdate(this.m_cPolyDraw, (this.m_cPolyDraw.Tag as NWN2TriggerInstance).Geometry);
					}
					else if (this.m_cPolyDraw.Tag is NWN2EncounterInstance)
					{
						Vector3 v = new Vector3(pX, pY, pZ);
						(this.m_cPolyDraw.Tag as NWN2EncounterInstance).Position = (Vector3Ser)v;
						(this.m_cPolyDraw.Tag as NWN2EncounterInstance).Geometry.Clear();
						(this.m_cPolyDraw.Tag as NWN2EncounterInstance).Geometry.Add(Vector3.Zero);
						this.m_cPolyDraw.VertexList.Clear();
						this.m_cPolyDraw.AddVertex(Vector3.Zero);

						SynchronousNetDisplayManager syncDisplay = NetDisplayManager.Instance as SynchronousNetDisplayManager;
						syncDisplay.BeginSynchronizedOperation();
						int msgReq = NWN2NetDisplayManager.Instance.PolygonUpdate(this.m_cPolyDraw, (this.m_cPolyDraw.Tag as NWN2EncounterInstance).Geometry);
						cMessage = null;
                        syncDisplay.WaitForMessageSynchronous(NetDisplayMessageType.POLYGON_UPDATE_RESULT, out cMessage, msgReq);
						syncDisplay.EndSynchronizedOperation();
						if (cMessage != null)
						{
							BinaryReader br = new BinaryReader(new MemoryStream(cMessage));
							int iPointIndex = br.ReadInt32();
							if (iPointIndex != 0)
							{
								this.m_cPolyDraw.VertexList.Remove(iPointIndex);
								(this.m_cPolyDraw.Tag as NWN2EncounterInstance).Geometry.Remove(iPointIndex);
								MessageBox.Show(OEILocalization.RMManager.GetString(GetType(), "ES_PaintPolygonInputReceiver_HandlePaintObject_MessageBox"), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							}
						}
					}

					// Adding mode is set even when the Tag is neither type, so later clicks go to
					// the appending branch and do nothing.
					this.m_bAddingToPolygon = true;
				}
				else
				{
					// With no polygon, a new instance is created at the click from the active
					// palette, and its display object is looked up by tag in this panel's scene.
					INWN2Instance nwn2Instance = IxvaBexMainForm.App.BlueprintView.CreateNewInstance(IxvaBexMainForm.App.BlueprintView.ActivePalette, new Vector3(pX, pY, pZ));
					NetDisplayObject netDisplayObject = NWN2NetDisplayManager.Instance.Scenes.GetSceneByID(this.m_cPanel.NDWindow.Scene.ID).Objects.GetObjectByTag(nwn2Instance);
					this.m_cPolyDraw = (netDisplayObject as NetDisplayPolygon);

					// If the display object is not a polygon, m_cPolyDraw stays null and adding
					// mode is not entered, so the next click tries to create an instance again.
					if (this.m_cPolyDraw != null)
					{
						// The first vertex is the origin, which is the instance position itself.
						this.m_cPolyDraw.AddVertex(Vector3.Zero);
						if (this.m_cPolyDraw.Tag is NWN2TriggerInstance)
						{
							NWN2NetDisplayManager.Instance.PolygonUpdate(this.m_cPolyDraw, (this.m_cPolyDraw.Tag as NWN2TriggerInstance).Geometry);
						}
						else if (this.m_cPolyDraw.Tag is NWN2EncounterInstance)
						{
							NWN2NetDisplayManager.Instance.PolygonUpdate(this.m_cPolyDraw, (this.m_cPolyDraw.Tag as NWN2EncounterInstance).Geometry);
						}

						this.m_bAddingToPolygon = true;

						if (nwn2Instance != null)
						{
							// Floaty height is applied to every display object tagged with the new
							// instance, followed by a relative move of zero.
							NetDisplayObjectCollection objects = NWN2NetDisplayManager.Instance.Objects.GetObjectsByTag(nwn2Instance);
							NWN2NetDisplayManager.Instance.SetFloatyHeight(objects, true);
							NetDisplayManager.Instance.MoveObjects(objects, DaltaVex.NetDisplay.ChangeType.Relative, true, new System.Numerics.Vector3(0, 0, 0));
						}
					}
				}
			}
		}
		/// <summary>
		/// Only the drawing state is cleared; the polygon already drawn stays in the scene.
		/// </summary>
		public void Reset()
		{
			this.m_bAddingToPolygon = false;
			this.m_cPolyDraw = null;
		}
		private void HandleInstanceRemoved(OEICollectionWithEvents cList, int index, object oValue)
		{
			// Tag is compared by reference with the removed item, so only removal of the exact
			// instance being drawn has any effect.
			if (this.m_cPolyDraw == null || this.m_cPolyDraw.Tag != oValue)
			{
				return;
			}
			if (this.m_cPolyDraw.Scene != null)
			{
				// The scene's object collection is changed under its SyncRoot lock.
				lock (this.m_cPolyDraw.Scene.Objects.SyncRoot)
				{
					this.m_cPolyDraw.Scene.Objects.Remove(this.m_cPolyDraw);
				}
			}
			this.m_cPolyDraw = null;
			this.m_bAddingToPolygon = false;
		}
		private void HandleInstancesClearing(OEICollectionWithEvents cList)
		{
			if (this.m_cViewer == null || this.m_cPolyDraw == null || this.m_cPolyDraw.Tag == null)
			{
				return;
			}

			bool bDelete = false;

			// A clear only matters when the cleared collection holds the kind of instance being
			// drawn, for example a trigger while Triggers is cleared.
			if (this.m_cPolyDraw.Tag is NWN2TriggerInstance && cList == this.m_cViewer.Area.Triggers)
			{
				bDelete = true;
			}
			if (this.m_cPolyDraw.Tag is NWN2EncounterInstance && cList == this.m_cViewer.Area.Encounters)
			{
				bDelete = true;
			}
			if (!bDelete)
			{
				return;
			}
			if (this.m_cPolyDraw.Scene != null)
			{
				lock (this.m_cPolyDraw.Scene.Objects.SyncRoot)
				{
					this.m_cPolyDraw.Scene.Objects.Remove(this.m_cPolyDraw);
				}
			}
			this.m_cPolyDraw = null;
			this.m_bAddingToPolygon = false;
		}
		public void StartRedrawPolygon(NetDisplayPolygon cPolygon)
		{
			// m_bAddingToPolygon is left as it is. When it is false, the next click repositions
			// the instance and restarts its geometry rather than appending.
			this.m_cPolyDraw = cPolygon;
		}
		private object m_oTag;
		private ElectronPanel m_cPanel;
		/// <summary>
		/// True once the current polygon has its origin vertex; left clicks then append vertices.
		/// </summary>
		private bool m_bAddingToPolygon;
		/// <summary>
		/// The display polygon being drawn; its Tag holds the trigger or encounter instance whose
		/// Geometry is edited.
		/// </summary>
		private NetDisplayPolygon m_cPolyDraw;
		/// <summary>
		/// The area viewer whose trigger and encounter collections are watched; it is set in Attach
		/// and cleared in Detach.
		/// </summary>
		private NWN2AreaViewer m_cViewer;
	}
}
