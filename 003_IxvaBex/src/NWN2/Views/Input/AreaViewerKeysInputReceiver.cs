/*
 * Turns keyboard and mouse-wheel input into edits of the selection in the active NWN2AreaViewer.
 * OnKeyUp runs one-shot commands: deleting tiles, spawn points or instances, toggling lock and
 * stack flags, dropping a single instance to floaty height, and 45-degree yaw steps.
 * HandlePressedKeys reads the held keys in KeyMapping on each update and adds up a translation and
 * yaw, pitch and roll amounts scaled by UpdateDelta, then applies them to the viewer in one pass.
 * OnMouseWheel scales the selected scalable instances and records the change as one composite edit
 * action, keeping wheel state in m_iWheelCarried between events. The handlers that act look up the
 * active viewer themselves and do nothing when it is not an NWN2AreaViewer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Numerics;
using DaltaVex.UI.Input;
using DaltaVex.Utils;
using OEILocalization;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;

using DaltaVex.Actions;
using DaltaVex.NetDisplay;
using DaltaVex.TORMERENMath;
using DaltaVex.UI;

namespace IxvaBex.NWN2.Views.Input
{
	public class AreaViewerKeysInputReceiver : KeyInputReceiver
	{
        /// <summary>
        /// Passed by reference to LambWheel.TakeNotches on each wheel event, so whatever that call
        /// leaves in it carries over to the next event.
        /// </summary>
        private int m_iWheelCarried;

        /// <summary>
        /// Movement per millisecond of update time is the preference value times 0.0005: a speed of
        /// 10 gives 0.005, so a 20 ms update moves arrow-key input 0.1 units. The preference is
        /// read on each access, so a changed speed applies on the next update.
        /// </summary>
        public float KeyboardMovementRate
        {
            get
            {
                return IxvaBexPreferences.Instance.General.KeyboardMovementSpeed * 0.0005f;
            }
        }

        /// <summary>
        /// Same scaling as KeyboardMovementRate, but used only for the Ctrl+arrow and
        /// Ctrl+PageUp/PageDown rotations in HandlePressedKeys; numpad rotations use the movement
        /// rate instead.
        /// </summary>
        public float KeyboardRotationRate
        {
            get
            {
                return IxvaBexPreferences.Instance.General.KeyboardRotationSpeed * 0.0005f;
            }
        }

        public override void OnMouseDown(
			object oSender,
			EPMouseEventArgs eArgs
			)
		{
			//do nothing
		}

		public override void Attach(
			ElectronPanel cPanel
			)
        {
            base.Attach(cPanel);
        }

		public override void Detach()
		{
            base.Detach();
        }

		public override void OnMouseUp(
			object oSender,
			EPMouseEventArgs eArgs
			)
		{
			//do nothing
		}

        public override bool FocusOn(
            Vector3 cPosition
            )
        {
            return false;
        }

		/// <summary>
		/// method called from ElectronPanel KeyDown
		/// </summary>
		/// <param name="oSender">object that sent the event</param>
		/// <param name="eArgs">event arguments</param>
		public override void OnKeyDown(
			object oSender,
			EPKeyEventArgs eArgs
			)
		{
			base.OnKeyDown(oSender,eArgs);
		}

		/// <summary>
		/// The method called when the ElectronPanel registers
		/// a KeyUp event.  
		/// we can set eArgs.Handled to true if we handle the key
		/// to prevent the ElectronPanel "HandlePressedKeys" being called
		/// </summary>
		/// <param name="oSender">object that sent the event</param>
		/// <param name="eArgs">event arguments</param>
		public override void OnKeyUp(
			object oSender,
			EPKeyEventArgs eArgs
			)
		{
			NWN2AreaViewer av = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
			if (av == null)	return;

			RHQuaternion qRotation = RHQuaternion.Identity;
			// Base processing runs first; if it marks the event handled, none of the commands
			// below run.
			base.OnKeyUp(oSender,eArgs);
			if (eArgs.Handled) 
			{
				return;
			}
            

            // Ctrl+Shift+Left/Right turns the selection by pi/4 (45 degrees) per key release. The
            // event is not marked handled here, and the key chain below still runs, although
            // neither arrow key matches any of its branches.
            if (eArgs.Control == true && eArgs.Shift == true)
            {
                if (eArgs.KeyCode == Keys.Left)
                {
                    av.rotateSelectedObjectsYaw(-(float)Math.PI / 4, false);
                }
                else if (eArgs.KeyCode == Keys.Right)
                {
                    av.rotateSelectedObjectsYaw((float)Math.PI / 4, false);
                }
            }


            // Delete picks one of three paths by what is selected. Tile data is reset to the
            // default appearance. A selection made only of encounter spawn points is removed from
            // the selected encounter after a prompt. Everything else goes through
            // AreaContents.DeleteSelectedInstances.
            if (eArgs.KeyCode == Keys.Delete)
			{
				NetDisplayObjectCollection ndoc = av.SelectedNDOs;
				// After this block, bAllTileInstances is true only when at least one display
				// object is selected and every one carries an NWN2EncounterSpawnPoint tag; an
				// empty selection leaves it false.
				bool bAllTileInstances = (ndoc.Count == 1);
				if (bAllTileInstances)
				{
					if (!(ndoc[0].Tag is NWN2EncounterSpawnPoint))
						bAllTileInstances = false;

					// A single selected tile is reset to ms_cDefaultAppearance and the collection
					// is cleared; the flag is already false at this point, so the
					// instance-deletion path below still runs.
					if (ndoc[0].Tag is NWN2GameAreaTileData)
					{
						av.Area.Tiles.DeleteTile(ndoc[0].Tag as NWN2GameAreaTileData,NWN2GameAreaTileData.ms_cDefaultAppearance);
						ndoc.Clear();
					}
				}
				else
				{
					bool bAllSpawnPoints = (ndoc.Count > 0);
					if (bAllSpawnPoints)
					{
						ArrayList
							alkill = new ArrayList();
						foreach(NetDisplayObject ndo in ndoc)
						{
							if (!(ndo.Tag is NWN2EncounterSpawnPoint))
								bAllSpawnPoints = false;
							if (ndo.Tag is NWN2GameAreaTileData)
							{
								alkill.Add(ndo.Tag);
							}
						}
						foreach(NWN2GameAreaTileData tilek in alkill)
						{
							av.Area.Tiles.DeleteTile(tilek,NWN2GameAreaTileData.ms_cDefaultAppearance);
						}
					}
                    if (bAllSpawnPoints == true)
                    {
                        bAllTileInstances = true;
                    }
				}
				
				//delete trumps all - and will delete any encounterspawnpoints that are selected
				//we should not be able to select an encounterspawnpoint and a normal instance at the same time
				//for the same reason we can check one (either) of the instances
				if (bAllTileInstances)
				{
					// The spawn points are copied out of ndoc into their own collection before the
					// prompt, and the removal loop iterates that copy.
					NWN2EncounterSpawnPointCollection
						cSpawnpoints = new NWN2EncounterSpawnPointCollection();
					foreach(NetDisplayObject ndo in ndoc)
					{
						cSpawnpoints.Add(ndo.Tag as NWN2EncounterSpawnPoint);
					}
					//if we are in the process of deleting a bunch of spawnpoints, prompt here instead of the one spawnpoint at a time
					if (
						(MessageBox.Show(RMManager.GetString(this.GetType(),"ES_AreaKeyInputReceiver_OnKeyUp"),RMManager.GetString(this.GetType(),"ES_Generic_MessageBox_Caption"),MessageBoxButtons.YesNo,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2) == DialogResult.Yes)
						&& (bAllTileInstances)
						)
					{
						// Only a Yes answer removes them; the dialog's default button is No, so
						// pressing Enter keeps them.
						foreach (NWN2EncounterSpawnPoint spawnpoint in cSpawnpoints)
						{
							av.SelectedEncounter.SpawnPoints.Remove(spawnpoint);
						}
					}
				}
				else
				{
					CollectionBase
						cb = av.SelectedInstances;
					// True only for a non-empty selection made entirely of NWN2EncounterInstance
					// objects, and computed before DeleteSelectedInstances acts on that same
					// selection.
					bool
						bIsEncounterLinked = (cb.Count > 0);
					foreach(INWN2Instance inwn2i in cb)
					{
						if (!(inwn2i is NWN2EncounterInstance))
						{
							bIsEncounterLinked = false;
							break;
						}
					}

					IxvaBexMainForm.App.AreaContents.DeleteSelectedInstances(true);

					// For such a selection, the encounter spawn-point display objects are also
					// removed from the display, and the viewer's list of them is emptied.
					if (bIsEncounterLinked)
					{
						if (av.EncounterSpawnPointNDOs.Count > 0)
						{
							NetDisplayManager.Instance.RemoveObjects(av.EncounterSpawnPointNDOs);
							av.EncounterSpawnPointNDOs.Clear();
						}
					}
				}
                // Delete is marked handled on every path, including when the prompt was declined.
                eArgs.Handled = true;

			}
            else if (eArgs.KeyCode == Keys.OemOpenBrackets)
            {
            }
            else if (eArgs.KeyCode == Keys.OemCloseBrackets)
            {
            }
            else if (eArgs.KeyCode == Keys.S)
			{
                // Each toggle flips the flag per instance, so a mixed selection stays mixed with
                // its values swapped. The foreach casts every selected instance to
                // INWN2SituatedInstance, which throws InvalidCastException for one that does not
                // implement it.
                foreach (INWN2SituatedInstance ncia in av.SelectedInstances)
				{
                    ncia.Stackable = !ncia.Stackable;
				}
			}
			else if ((eArgs.KeyCode == Keys.L || eArgs.KeyCode == Keys.Multiply))
			{
                foreach (INWN2SituatedInstance ncia in av.SelectedInstances)
				{
                    ncia.PositionLock = !ncia.PositionLock;
				}
			}

			else if ((eArgs.KeyCode == Keys.Z && !eArgs.Control) || (eArgs.KeyCode == Keys.Divide))
			{
                // Z counts only without Ctrl; numpad Divide toggles the same flag.
                foreach (INWN2SituatedInstance ncia in av.SelectedInstances)
				{
                    ncia.HeightLock = !ncia.HeightLock;
				}
			}
			else if (eArgs.KeyCode == Keys.Space && av.SelectedInstances.Count == 1)
			{
				//move selected objects to terrain height + floaty
                NetDisplayObjectCollection
					ndoc = new NetDisplayObjectCollection();

                // Runs only with exactly one selected instance. Its display object is found by
                // tag, set to floaty height, and then moved by a zero relative offset.
                foreach (INWN2SituatedInstance ncia in av.SelectedInstances)
				{
					ndoc.Add(NetDisplayManager.Instance.Objects.GetObjectByTag(ncia));
				}

                NetDisplayManager.Instance.SetFloatyHeight(ndoc, true);
				NetDisplayManager.Instance.MoveObjects(ndoc,ChangeType.Relative,true, new Vector3(0,0,0));

			}
		}

		/// <summary>
		/// the method called when the mouse moves with a mouse button attached
		/// </summary>
		/// <param name="oSender">The object sending the event</param>
		/// <param name="eArgs">The EPMouseEventArgs containing relevant information</param>
		public override void OnMouseMove(
			object oSender,
			EPMouseEventArgs eArgs
			)
		{
			//nothing yet
		}

		public override void OnMouseButtonHeld(
			object oSender,
			ref bool bCancel
			)
		{
			//nothing yet
		}

        public override void OnKeyPress(
            object oSender,
            EPKeyPressEventArgs eArgs
            )
        { }

        public override void OnMouseWheel(
            object oSender,
            EPMouseEventArgs eArgs
            )
        {
            // The wheel scales only in SelectObjects mode and when LambWheel maps the current
            // modifier keys to Target.Value; otherwise the event is returned unhandled.
            if (NWN2AreaViewer.MouseMode != MouseMode.SelectObjects || LambWheel.TargetFor(Control.ModifierKeys) != LambWheel.Target.Value)
                return;

            NWN2AreaViewer viewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
            if (viewer == null)
                return;

            var scalables = ScalableSelection(viewer);
            // An empty scalable selection also leaves the event unhandled.
            if (scalables.Count == 0)
                return;

            int notches = LambWheel.TakeNotches(ref m_iWheelCarried, eArgs.Delta);
            if (notches != 0)
                ScaleSelection(viewer, scalables, notches);

            // Handled is set even when TakeNotches returns zero and nothing is scaled.
            eArgs.Handled = true;
        }

        /// <summary>
        /// Filters the viewer's selected instances down to those implementing INWN2ScalableObject,
        /// in selection order; returns an empty list when none do.
        /// </summary>
        internal static List<INWN2ScalableObject> ScalableSelection(NWN2AreaViewer cViewer)
        {
            var scalables = new List<INWN2ScalableObject>();
            foreach (INWN2Instance instance in cViewer.SelectedInstances)
            {
                INWN2ScalableObject scalable = instance as INWN2ScalableObject;
                if (scalable != null)
                    scalables.Add(scalable);
            }
            return scalables;
        }

        internal static void ScaleSelection(NWN2AreaViewer cViewer, List<INWN2ScalableObject> cScalables, int iNotches)
        {
            var actions = new List<IEditAction>();
            foreach (INWN2ScalableObject scalable in cScalables)
            {
                // Objects for which LambWheel.Scaled returns no value are skipped and get no
                // action entry.
                var scale = LambWheel.Scaled((Vector3)scalable.Scale, iNotches);
                if (!scale.HasValue)
                    continue;

                // The old Scale is captured before the assignment, so the PropertyChangeAction
                // holds both the before and after values.
                object old = scalable.Scale;
                scalable.Scale = (Vector3Ser)scale.Value;
                actions.Add(new PropertyChangeAction(new object[] { scalable },
                                                     TypeDescriptor.GetProperties(scalable)["Scale"],
                                                     old, scalable.Scale));
            }

            // If every object was skipped, nothing is recorded. Otherwise all changes from this
            // wheel step become one CompositeEditAction in the area's action context.
            if (actions.Count == 0)
                return;

            // AddContext for the area is called before GetContext fetches that same context.
            ActionManager.Manager.AddContext(cViewer.Area);
            ActionManager.Manager.GetContext(cViewer.Area).AddAction(new CompositeEditAction(actions.ToArray()));

            // Re-assigning the grid's selection to itself makes it pick up the new Scale values.
            NWN2PropertyGrid grid = IxvaBexMainForm.App.PropertiesView.Control as NWN2PropertyGrid;
            if (grid != null)
                grid.SelectedObjects = grid.SelectedObjects;
        }

        public override void OnMouseDrag(
            MousePanel cPanel,
            ref bool bCancel
            )
        {
            // do nothing
        }

        /// <summary>
        /// keyData includes modifier bits, so Shift+Left arrives as Keys.Left | Keys.Shift, matches
        /// no case and returns true; only the bare keys return false.
        /// </summary>
        public override bool ProcessDialogKey(
            Keys keyData
            )
        {
            // Any keys handled in the HandlePressedKeys() below should be added here.
            switch (keyData)
            {
                case Keys.PageUp: case Keys.PageDown: // Up/down
                case Keys.Left: case Keys.Up: case Keys.Right: case Keys.Down: // Forward/back/strafe
                    return false; // Don't lose key-press focus when this control sees these keys.
            }
            return true;
        }

		/// <summary>
		/// Runs once per update over the keys held in KeyMapping. Each key adds its share to
		/// vec3Translation or to the yaw, pitch or roll total, scaled by UpdateDelta.Milliseconds,
		/// which is the millisecond component of the TimeSpan (0 to 999). The totals are applied
		/// once at the end.
		/// </summary>
		protected override void HandlePressedKeys()
		{
			NWN2AreaViewer av = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
			if (av == null) 
			{
				return;
			}

			CollectionBase cbLinkingCreatures = av.SelectedInstances;
			Vector3 vec3Translation = Vector3.Zero;
			float fYawChange = 0.0f;
			float fPitchChange = 0.0f;
			float fRollChange = 0.0f;
			RHQuaternion qRotation = RHQuaternion.Identity;

			bool bMovementModified = false;
			bool bRotationModified = false;
			bool bObjectsModified = false;
            float fKeyboardMovementRate = KeyboardMovementRate;
            float fKeyboardRotationRate = KeyboardRotationRate;
			// The numpad keys and Add/Subtract use these values, which both start from the
			// movement rate for translation and rotation alike and are tripled while Shift is
			// held; the arrow and page keys use the plain rates.
			float fLinearValue = fKeyboardMovementRate;
			float fAngularValue = fKeyboardMovementRate;
			float fPrecision = 1.0f;
			if (KeyMapping[Keys.ShiftKey])
			{
				fLinearValue = fKeyboardMovementRate*3.0f;
				fAngularValue = fKeyboardMovementRate*3.0f;
			}

			// Without Ctrl, numpad moves use a tenth of the step. At a rate of 0.005 and a 20 ms
			// update, NumPad8 adds 0.005 × 20 × 0.1 = 0.01 to Y, or 0.1 with Ctrl held.
			if ((Control.ModifierKeys & Keys.Control) == 0)
			{
				fPrecision = 0.1f;
			}

			if (this.KeyMapping[Keys.Home])
			{
				av.setObjectsToViewMatrix();
			}

			if (this.KeyMapping[Keys.NumPad8])
			{
				bObjectsModified = true;
				Vector3 vec3NewTranslation = new Vector3(0, fPrecision, 0);
				vec3NewTranslation.Z = vec3Translation.Z;
				// Only the four numpad move keys set bMovementModified, true unless Alt is held;
				// it becomes the second argument of translateSelectedObjects. The arrow and page
				// keys never touch it.
				bMovementModified = !KeyMapping[Keys.Alt];

				vec3Translation += fLinearValue * this.UpdateDelta.Milliseconds * vec3NewTranslation; 
			}

			if (this.KeyMapping[Keys.NumPad4])
			{
				bMovementModified = !KeyMapping[Keys.Alt];
				bObjectsModified = true;
				Vector3 vec3NewTranslation = new Vector3(-fPrecision, 0, 0);
				vec3NewTranslation.Z = vec3Translation.Z;

				vec3Translation += fLinearValue * this.UpdateDelta.Milliseconds * vec3NewTranslation; 
			}

			if (this.KeyMapping[Keys.NumPad6])
			{
				bMovementModified = !KeyMapping[Keys.Alt];
				bObjectsModified = true;
				Vector3 vec3NewTranslation = new Vector3(fPrecision, 0, 0);
				vec3NewTranslation.Z = vec3Translation.Z;

				vec3Translation += fLinearValue * this.UpdateDelta.Milliseconds * vec3NewTranslation; 
			}

			if (this.KeyMapping[Keys.NumPad2])
			{
				bMovementModified = !KeyMapping[Keys.Alt];
				bObjectsModified = true;
				Vector3 vec3NewTranslation = new Vector3(0, -fPrecision, 0);
				vec3NewTranslation.Z = vec3Translation.Z;

				vec3Translation += fLinearValue * this.UpdateDelta.Milliseconds * vec3NewTranslation; 
			}

			// Only the numpad rotation keys set bRotationModified, which is passed to the rotate
			// calls; rotations coming only from Ctrl+arrow or Ctrl+page keys leave it false.
			if (this.KeyMapping[Keys.NumPad7])
			{
				bObjectsModified = true;
				bRotationModified = true;
				fYawChange -= fAngularValue * this.UpdateDelta.Milliseconds;
			}

			if (this.KeyMapping[Keys.NumPad9])
			{
				bObjectsModified = true;
				bRotationModified = true;
				fYawChange += fAngularValue * this.UpdateDelta.Milliseconds;
			}

			if (this.KeyMapping[Keys.NumPad1])
			{
				bObjectsModified = true;
				bRotationModified = true;
				fPitchChange -= fAngularValue * this.UpdateDelta.Milliseconds;
			}

			if (this.KeyMapping[Keys.NumPad3])
			{
				bObjectsModified = true;
				bRotationModified = true;
				fPitchChange += fAngularValue * this.UpdateDelta.Milliseconds;
			}

			if (this.KeyMapping[Keys.NumPad0])
			{
				bObjectsModified = true;
				bRotationModified = true;
				fRollChange += fAngularValue * this.UpdateDelta.Milliseconds;
			}

			if (this.KeyMapping[Keys.Decimal])
			{
				bObjectsModified = true;
				bRotationModified = true;
				fRollChange -= fAngularValue * this.UpdateDelta.Milliseconds;
			}

			// Add and Subtract change height directly and do not set bMovementModified.
			if (this.KeyMapping[Keys.Add])
			{
				bObjectsModified = true;
				vec3Translation.Z += fLinearValue * this.UpdateDelta.Milliseconds;
			}

			if (this.KeyMapping[Keys.Subtract])
			{
				bObjectsModified = true;
				vec3Translation.Z -= fLinearValue * this.UpdateDelta.Milliseconds;
			}

			// NumPad5 resets rotation at once, before the changes gathered in this update are
			// applied at the end.
			if (this.KeyMapping[Keys.NumPad5])
			{
				av.resetRotationSelectedObjects();
			}
	
			//so you can press shift left arrow and shift right arrow for motion blur
			if (this.KeyMapping[Keys.Left] && !this.KeyMapping[Keys.ShiftKey])
			{
				bObjectsModified = true;
				Vector3 vec3NewTranslation = new Vector3(-1, 0, 0);
				// Arrow directions are transformed by the camera orientation, so they follow the
				// view rather than the world axes. With Ctrl the same keys add yaw (Left/Right) or
				// pitch (Up/Down) at the rotation rate instead.
				vec3NewTranslation = HostPanel.CameraOrientation.TransformCoordinate(vec3NewTranslation);
				vec3NewTranslation.Z = vec3Translation.Z;
                if ((Control.ModifierKeys & Keys.Control) == 0)
                {
                    vec3Translation += fKeyboardMovementRate * this.UpdateDelta.Milliseconds * vec3NewTranslation;
                }
                else
				{
                    fYawChange -= fKeyboardRotationRate * this.UpdateDelta.Milliseconds;
				}
			}

			if (!this.KeyMapping[Keys.ShiftKey] && this.KeyMapping[Keys.Right])
			{
				bObjectsModified = true;
				Vector3 vec3NewTranslation = new Vector3(1, 0, 0);
				vec3NewTranslation = HostPanel.CameraOrientation.TransformCoordinate(vec3NewTranslation);
				vec3NewTranslation.Z = vec3Translation.Z;
                if ((Control.ModifierKeys & Keys.Control) == 0)
                {
                    vec3Translation += fKeyboardMovementRate * this.UpdateDelta.Milliseconds * vec3NewTranslation;
                }
                else
				{
                    fYawChange += fKeyboardRotationRate * this.UpdateDelta.Milliseconds;
				}
			}

			// Up and Down do not check Shift, unlike Left and Right.
			if (this.KeyMapping[Keys.Up])
			{
				bObjectsModified = true;
				Vector3 vec3NewTranslation = new Vector3(0, 1, 0);
				vec3NewTranslation = HostPanel.CameraOrientation.TransformCoordinate(vec3NewTranslation);
				vec3NewTranslation.Z = vec3Translation.Z;
                if ((Control.ModifierKeys & Keys.Control) == 0)
                {
                    vec3Translation += fKeyboardMovementRate * this.UpdateDelta.Milliseconds * vec3NewTranslation;
                }
                else
				{
                    fPitchChange -= fKeyboardRotationRate * this.UpdateDelta.Milliseconds;
				}
			}

			if (this.KeyMapping[Keys.Down])
			{
				bObjectsModified = true;
				Vector3 vec3NewTranslation = new Vector3(0, -1, 0);
				vec3NewTranslation = HostPanel.CameraOrientation.TransformCoordinate(vec3NewTranslation);
				vec3NewTranslation.Z = vec3Translation.Z;
                if ((Control.ModifierKeys & Keys.Control) == 0)
                {
                    vec3Translation += fKeyboardMovementRate * this.UpdateDelta.Milliseconds * vec3NewTranslation;
                }
                else
				{
                    fPitchChange += fKeyboardRotationRate * this.UpdateDelta.Milliseconds;
				}
			}

			// PageUp and PageDown move straight along world Z, not relative to the camera; with
			// Ctrl they roll instead.
			if (this.KeyMapping[Keys.PageUp])
			{
				bObjectsModified = true;
				if ((Control.ModifierKeys & Keys.Control) == 0)
				{
					vec3Translation.Z += fKeyboardMovementRate * this.UpdateDelta.Milliseconds;
				} 
				else
				{
					fRollChange += fKeyboardRotationRate * this.UpdateDelta.Milliseconds;
				}
			}

			if (this.KeyMapping[Keys.PageDown])
			{
				bObjectsModified = true;
				if ((Control.ModifierKeys & Keys.Control) == 0)
				{
					vec3Translation.Z -= fKeyboardMovementRate * this.UpdateDelta.Milliseconds;
				}
				else
				{
					fRollChange -= fKeyboardRotationRate * this.UpdateDelta.Milliseconds;
				}
			}

			// Changes are applied in a fixed order: translation, then yaw, roll and pitch. A zero
			// amount skips its call. bObjectsModified is set by any movement key, Ctrl rotations
			// included.
			if (bObjectsModified)
			{
				if (vec3Translation != Vector3.Zero)
				{
					av.translateSelectedObjects(vec3Translation, bMovementModified);
				}
				
				if (fYawChange != 0.0f)
				{
					av.rotateSelectedObjectsYaw(fYawChange, bRotationModified);
				}

				if (fRollChange != 0.0f)
				{
					av.rotateSelectedObjectsRoll(fRollChange, bRotationModified);
				}
				
				if (fPitchChange != 0.0f)
				{
					av.rotateSelectedObjectsPitch(fPitchChange, bRotationModified);
				}
			}
		}
	}
}
