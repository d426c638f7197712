/*
 * Property-grid editor that resizes an area through its Size property. EditValue opens the size
 * dialog modally. On OK it asks the display manager to resize the area synchronously and stores
 * the new size. It resizes the tile grid for areas without terrain and moves the module's start
 * location when this area is the entry area. It then shifts every situated instance by the west
 * and south offsets, pulling any that fall outside back inside. It returns the area's Size, which
 * is unchanged if the dialog was cancelled.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Drawing;

using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Views;
using IxvaBex.NWN2.NetDisplay;

using DaltaVex.NetDisplay;
using DaltaVex.UI;
using DaltaVex.Actions;

namespace IxvaBex.NWN2.UI
{
    public class NWN2AreaSizeUITypeEditor : UITypeEditor
    {
        private IWindowsFormsEditorService m_cService = null;

        /// <summary>
        /// Modal makes the property grid show a button for this property that calls EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
        // Displays the UI for value selection.
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Each of these guards returns the incoming value unchanged, so the property keeps its
            // value whenever the editor cannot run.
            if (null == context || null == provider || null == context.Instance)
                return value;

            // Uses the IWindowsFormsEditorService to display a modal dialog in the Properties window
            m_cService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (null == m_cService)
                return value;

            if (value.GetType() != typeof(Size))
                return value;

            NWN2GameArea cArea = context.Instance as NWN2GameArea;
            if (null == cArea)
                return value;
            
            NWN2AreaSizeEditor cAreaSizeEditor = new NWN2AreaSizeEditor();
            // The dialog starts with zero offsets, so its NewSize begins as the current size
            // clamped while HasTerrain is still unset.
            cAreaSizeEditor.AreaSize = cArea.Size;
            cAreaSizeEditor.HasTerrain = cArea.HasTerrain;
            
            m_cService.ShowDialog(cAreaSizeEditor);

            using (new OEIWaitCursor())
	        {
                if (cAreaSizeEditor.DialogResult == DialogResult.OK)
                {
                    // Offsets and bounds are in world units. Terrain areas use 10 per unit plus
                    // 160; tile areas use 9 per unit. A terrain area with new width 8 and west
                    // offset 4 gives fNewWidth 240 and fTileOffsetX 40. A tile area with width 8
                    // and west 1 gives 72 and 9.
                    float fTileOffsetX = 0.0f, fTileOffsetZ = 0.0f, fNewWidth = 0.0f, fNewHeight = 0.0f;

                    if (cArea.HasTerrain)
                    {
                        fTileOffsetX = cAreaSizeEditor.West * 10.0f;
                        fTileOffsetZ = cAreaSizeEditor.South * 10.0f;
                        fNewWidth = ((cAreaSizeEditor.NewSize.Width * 10.0f) + 160.0f);
                        fNewHeight = ((cAreaSizeEditor.NewSize.Height * 10.0f) + 160.0f);
                    }
                    else
                    {
                        fTileOffsetX = cAreaSizeEditor.West * 9.0f;
                        fTileOffsetZ = cAreaSizeEditor.South * 9.0f;
                        fNewWidth = cAreaSizeEditor.NewSize.Width * 9.0f;
                        fNewHeight = cAreaSizeEditor.NewSize.Height * 9.0f;
                    }

                    //Must do this in a completely synchronous manner
                    byte[] pData;
                    // Begin and End bracket the request so that the AREAINFO reply matching
                    // iMessageID is awaited before any area data is changed.
                    NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
                    int iMessageID = NWN2NetDisplayManager.Instance.AreaResize(cArea.Name, NWN2NetDisplayManager.Instance.Scenes.GetSceneByTag(cArea), false,
                        !cArea.HasTerrain, false,
                        cAreaSizeEditor.NewSize.Width, cAreaSizeEditor.NewSize.Height,	
                        cAreaSizeEditor.North, cAreaSizeEditor.East, cAreaSizeEditor.South, cAreaSizeEditor.West);
                    NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.AREAINFO, out pData, iMessageID);
                    NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

                    ActionManager.Manager.Clear();
                    // The new size is stored only after the display reply has arrived.
                    cArea.Size = cAreaSizeEditor.NewSize;

                    // Only areas without terrain get their tile grid resized here; terrain areas
                    // skip this step.
                    if (!cArea.HasTerrain)
                        cArea.Tiles.Resize(cAreaSizeEditor.NewSize.Width, cAreaSizeEditor.NewSize.Height, cAreaSizeEditor.North, 
                            cAreaSizeEditor.East, cAreaSizeEditor.South, cAreaSizeEditor.West);

                    NWN2GameModule cModule = cArea.Module as NWN2GameModule;
                    if (cModule.ModuleInfo.EntryArea != null && cModule.ModuleInfo.EntryArea.Equals(cArea.AreaResource))
                    {
                        NWN2AreaViewer cViewer = IxvaBexMainForm.App.GetViewerForResource(cArea) as NWN2AreaViewer;
                        if (cViewer != null)
                        {
                            // The entry position moves by the same offset as the instances. This
                            // happens only when the area is the module's entry area and is open in
                            // an area viewer; the viewer's start marker is then moved to match.
                            cModule.ModuleInfo.EntryPosition += new System.Numerics.Vector3(fTileOffsetX, fTileOffsetZ, 0.0f);

                            cViewer.StartLocation.Position = cModule.ModuleInfo.EntryPosition;
                            NetDisplayObjectCollection ListToMove = new NetDisplayObjectCollection();
                            ListToMove.Add(cViewer.StartLocation);

                            NWN2NetDisplayManager.Instance.MoveObjects(ListToMove, ChangeType.Absolute, false, cViewer.StartLocation.Position);
                        }
                    }

                    NWN2InstanceCollection[] clctnsInstances = new NWN2InstanceCollection[] { cArea.Items, cArea.Creatures, cArea.Doors, cArea.Stores, 
                        cArea.Placeables, cArea.Treasures, cArea.Triggers, cArea.Encounters, cArea.Sounds, cArea.Waypoints, 
                        cArea.StaticCameras, cArea.EnvironmentObjects, cArea.Trees,  cArea.Lights, cArea.PlacedEffects };

                    foreach (NWN2InstanceCollection clctnInstance in clctnsInstances)
                    {
                        // Each instance is shifted by the west offset on X and the south offset on
                        // Y, with Z untouched. Its position lock is cleared during the move and
                        // restored afterwards.
                        foreach (INWN2SituatedInstance cInstance in clctnInstance)
                        {
                            bool bLock = cInstance.PositionLock;
                            cInstance.PositionLock = false;
                            cInstance.PositionNoSnap = cInstance.PositionNoSnap + new System.Numerics.Vector3(fTileOffsetX, fTileOffsetZ, 0.0f);

                            // Anything pushed outside 0..width or 0..height is placed 2.5 units
                            // inside the nearest edge. For instance, X of -3 becomes 2.5, and X of
                            // 250 in a 240-wide area becomes 237.5.
                            if (cInstance.Position.X < 0.0f)
                                cInstance.PositionNoSnap = new System.Numerics.Vector3(2.5f, cInstance.Position.Y, cInstance.Position.Z);
                            else if (cInstance.Position.X > fNewWidth)
                                cInstance.PositionNoSnap = new System.Numerics.Vector3(fNewWidth - 2.5f, cInstance.Position.Y, cInstance.Position.Z);

                            if (cInstance.Position.Y < 0.0f)
                                cInstance.PositionNoSnap = new System.Numerics.Vector3(cInstance.Position.X, 2.5f, cInstance.Position.Z);
                            else if (cInstance.Position.Y > fNewHeight)
                                cInstance.PositionNoSnap = new System.Numerics.Vector3(cInstance.Position.X, fNewHeight - 2.5f, cInstance.Position.Z);

                            cInstance.PositionLock = bLock;
                        }
                    }

                    IxvaBexMainForm.App.TerrainEditor.ResetSelectedTile();

                    // Raised last, after the size, tiles and instances have all been updated.
                    cArea.TriggerSizeChangeEvent();    
                }
            }

            // Returns the area's current size rather than the dialog's, so a cancelled dialog
            // yields the original size.
            return cArea.Size;
        }
    }
}
