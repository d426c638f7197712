/*
 * Turns mouse and key input on a tile-based area view into tile selection, painting, turning and
 * marquee selection. Each mouse action asks the display manager for a synchronous pick at the
 * cursor and reads back a binary reply of scene ID, picked object ID, tile X and Y, then a float X
 * and Y, which the Handle methods decode. In Paint mode a ghost tile follows the cursor and the
 * tiles under its footprint are hidden and remembered; wherever the ghost moves or turns,
 * PushGhostTile, ShowUnderGhostTile and HideUnderGhostTile are called in that order. Placing or
 * turning a multi-cell tile removes the tiles it overlaps and refills their leftover cells with
 * default single tiles. Mode and the drag-selection setting are static, so every instance shares
 * them.
 */
using DaltaVex.IO.TwoDA;
using DaltaVex.NetDisplay;
using DaltaVex.UI;
using DaltaVex.UI.Input;
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using IxvaBex.NWN2.NetDisplay;
using IxvaBex.NWN2.Data;
using System.Numerics;

namespace IxvaBex.NWN2.Views.Input
{
    /// <summary>
    /// Serves one panel between Attach and Detach; the handlers dereference m_cPanel, so they
    /// expect Attach to have run first.
    /// </summary>
    public class TileInputReceiver : IElectronPanelInputReceiver
    {
        /// <summary>
        /// Paint stamps the ghost tile on a left click; Select picks existing tiles.
        /// </summary>
        public enum TileMode
        {
            Paint = 0,
            Select,
        };

        /// <summary>
        /// Static, so a mode change made through any instance, including the reset in Attach,
        /// affects every receiver.
        /// </summary>
        private static TileMode ms_eTileMode = TileMode.Select;
        private static bool ms_bDragSelectionEnabled = true;
        /// <summary>
        /// Raised with a null sender by the DragSelectionEnabled setter on every assignment, even
        /// when the value does not change.
        /// </summary>
        public static EventHandler DragSelectionSettingChanged;

        //Tag
        private object m_oTag;
        public object Tag
        {
            get {return m_oTag;}
            set {m_oTag = value;}
        }
        //Tag

        public static bool DragSelectionEnabled
        {
            get { return ms_bDragSelectionEnabled; }
            set
            {
                ms_bDragSelectionEnabled = value;
                if(DragSelectionSettingChanged != null)
                {
                    DragSelectionSettingChanged(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Set by Attach and cleared by Detach; every handler that reads a pick reply uses it to
        /// compare scene IDs.
        /// </summary>
        private ElectronPanel m_cPanel;
        /// <summary>
        /// Tile that OnKeyDown acts on when not painting. It is set by a single-click selection or
        /// after a placement, and cleared at the start of each ghost move or place.
        /// </summary>
        private NWN2GameAreaTileData m_cSelectedTile = null;
        /// <summary>
        /// Preview tile that follows the cursor; while it is non-null a left click places instead
        /// of selects, and drag selection does not start.
        /// </summary>
        private NWN2GameAreaTileData m_cMouseGhostTile = null;

        /// <summary>
        /// Tiles whose display objects HideUnderGhostTile made invisible; ShowUnderGhostTile makes
        /// them visible again and empties the list.
        /// </summary>
        private System.Collections.ArrayList m_cUnderGhostTileList = new ArrayList();
        /// <summary>
        /// Current multi-tile selection built by clicks and drags; handlers copy it into an object
        /// array before passing it to the scene.
        /// </summary>
        private System.Collections.ArrayList m_cSelectedTiles = new ArrayList();

        /// <summary>
        /// Captured from the Shift key on each mouse-up, before HandleSelectTile processes the
        /// click.
        /// </summary>
        private bool m_bAddingToSelection = false;

        private bool m_bIsDragSelecting = false;
        /// <summary>
        /// Read only by altHandleDragSelectPickResults, where it chooses between toggling picked
        /// tiles and only adding them.
        /// </summary>
        private bool m_bAddToSelection = false;
        /// <summary>
        /// Snapshot of the scene selection taken in OnMouseDrag when a drag first passes its start
        /// threshold.
        /// </summary>
        private NetDisplayObjectCollection m_cSelectionWhenDragStarted = new NetDisplayObjectCollection();
        /// <summary>
        /// Mouse-down point with Y flipped so the origin is at the bottom (Y = panel height - mouse
        /// Y), the same frame used for the marquee rectangle in OnMouseDrag.
        /// </summary>
        private Point m_cDragSelectAnchorLocation = new Point(0,0);
        /// <summary>
        /// Tile under the mouse-down point, or (-1, -1) when that pick returned nothing;
        /// HandleDragSelectPickResults uses it as the fixed corner of the dragged tile rectangle.
        /// </summary>
        private Point m_cDragSelectStartTile = new Point(0, 0);
 
        /// <summary>
        /// HandleGetTile switches this to Paint; selection handlers, Escape, Attach and cancelled
        /// picks switch it back to Select.
        /// </summary>
        public static TileMode Mode
        {
            set { ms_eTileMode = value; }
            get { return ms_eTileMode; }
        }

        /// <summary>
        /// The setter works in a fixed order. It first removes the old ghost's display object and
        /// reshows the tiles it hid, then stores the new value and creates a hidden display object
        /// for it. Assigning null therefore only clears the ghost.
        /// </summary>
        public NWN2GameAreaTileData MouseGhostTile
        {
            set
            {
                RemoveGhostTile();
                m_cMouseGhostTile = value;
                AddGhostTile();
            }
            get { return m_cMouseGhostTile; }
        }

        /// <summary>
        /// A plain left press records the anchor point and the tile under the cursor, so a later
        /// drag can build a tile rectangle. A plain right press is only marked handled, and presses
        /// with Ctrl held are left unhandled.
        /// </summary>
        public void OnMouseDown(object oSender, EPMouseEventArgs eArgs)
        {
            if (eArgs.Handled)
            {
                return;
            }

            if (eArgs.Button == MouseButtons.Left)
            {
                if ((Control.ModifierKeys & Keys.Control) == 0)
                {
                    byte[] cMessage = null;

                    m_bIsDragSelecting = false;
                    m_cDragSelectAnchorLocation = new Point(eArgs.X, m_cPanel.DisplayRectangle.Height - eArgs.Y);

                    // The pick request and the wait for its PickResults reply run inside one
                    // synchronized operation; the ID returned by PlaceTile matches the reply to
                    // the request.
                    NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
                    int nPickID = NWN2NetDisplayManager.Instance.PlaceTile(m_cPanel.NDWindow, eArgs.X, eArgs.Y);
                    NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.PickResults, out cMessage, nPickID);
                    NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

                    // With no reply the start tile becomes (-1, -1), and
                    // HandleDragSelectPickResults then takes the first tile the drag reaches as
                    // the start.
                    if (cMessage == null)
                    {
                        m_cDragSelectStartTile = new Point(-1, -1);
                        eArgs.Handled = true;
                        return;
                    }

                    BinaryReader cReader = new BinaryReader(new MemoryStream(cMessage));
                    int nSceneID = cReader.ReadInt32();
                    // A reply for another scene is raised as an exception rather than ignored.
                    if (nSceneID != m_cPanel.NDWindow.Scene.ID)
                    {
                        throw new Exception("Got pick back for the wrong scene");
                    }

                    // The object ID is read only to advance the reader to the tile coordinates.
                    int nObjectID = cReader.ReadInt32();
                    int nTilePositionX = cReader.ReadInt32();
                    int nTilePositionY = cReader.ReadInt32();
                    m_cDragSelectStartTile = new Point(nTilePositionX, nTilePositionY);

                    eArgs.Handled = true;
                }
            }
            else if (eArgs.Button == MouseButtons.Right)
            {
                if ((Control.ModifierKeys & Keys.Control) == 0)
                {
                    eArgs.Handled = true;
                }
            }
        }

        /// <summary>
        /// Besides storing the panel, Attach resets the shared mode to Select for all instances.
        /// </summary>
        public void Attach(ElectronPanel cPanel)
        {
            m_cPanel = cPanel;

            TileInputReceiver.Mode = TileMode.Select;
        }

        /// <summary>
        /// Removes the ghost's display object and reshows the tiles under it before dropping the
        /// panel; handlers reached after Detach would dereference a null panel.
        /// </summary>
        public void Detach()
        {
            RemoveGhostTile();

            m_cPanel = null;
        }

        /// <summary>
        /// Runs after a multi-cell meta tile turns. Every other tile whose bounds overlap the
        /// turned tile's new bounds is removed from display and area, and its cells outside the new
        /// bounds get default tiles. Then every cell of the old bounds outside the new bounds also
        /// gets a default tile. Example: a tile covering (3,4) and (4,4) turned to cover (3,4) and
        /// (3,5) frees (4,4), which gets a default tile, while a tile at (3,5) is removed.
        /// </summary>
        private void RefreshTilesAfterRotate(NWN2GameAreaTileData cTile, Rectangle cOldRect)
        {
            // The active viewer is used without a null check, so an area viewer must be active
            // when this runs.
            NWN2AreaViewer cViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;

            Rectangle cTileRect = cTile.GetTileBounds();
            int nTX1 = cTileRect.X;
            // Width and Height from GetTileBounds are used as exclusive end coordinates, not
            // sizes; every bounds read in this class follows that convention.
            int nTX2 = cTileRect.Width;
            int nTY1 = cTileRect.Y;
            int nTY2 = cTileRect.Height;

            //Check to see if we need to remove old wire frames.
            for (int i = 0; i < cViewer.Area.Tiles.Count; )
            {
                NWN2GameAreaTileData cTileData = cViewer.Area.Tiles[i] as NWN2GameAreaTileData;
                // Skips empty entries and the turned tile itself, which is matched by object ID.
                if (cTileData == null || (cTileData.ObjectID == cTile.ObjectID))
                {
                    ++i;
                    continue;
                }

                Rectangle cRect = cTileData.GetTileBounds();

                // The other tile's bounds are clamped to the area grid so refilled cells stay
                // inside it.
                int nDX1 = Math.Max(0, cRect.X);
                int nDX2 = Math.Min(cViewer.Area.Tiles.Width, cRect.Width);
                int nDY1 = Math.Max(0, cRect.Y);
                int nDY2 = Math.Min(cViewer.Area.Tiles.Height, cRect.Height);

                // Separation test on half-open ranges: there is no overlap when, on either axis,
                // one range starts at or after the other ends.
                if ((nDX1 >= nTX2) || (nTX1 >= nDX2) || (nDY1 >= nTY2) || (nTY1 >= nDY2))
                {
                    ++i;
                    continue;
                }

                NWN2NetDisplayManager.Instance.RemoveObject(NWN2NetDisplayManager.Instance.Objects.GetObjectByTag(cTileData));
                cViewer.Area.Tiles.Remove(cTileData);

                // Only a multi-cell tile can have cells left over; a single-cell tile that
                // overlaps lies wholly inside the new bounds.
                if ((cTileData.TileWidth > 1) || (cTileData.TileHeight > 1))
                {
                    // Here x walks rows and y walks columns, so y supplies the X coordinates
                    // below.
                    for (int x = nDY1; x < nDY2; x++)
                    {
                        for (int y = nDX1; y < nDX2; y++)
                        {
                            // Cells inside the turned tile's bounds belong to it, so only cells
                            // outside them receive a default tile.
                            if ((x < nTY1) || (x >= nTY2) || (y < nTX1) || (y >= nTX2))
                            {
                                NWN2GameAreaTileData cNewTile = new NWN2GameAreaTileData(cViewer.Area);

                                // Cells are 9 units wide and the position is the cell center;
                                // column 2, row 1 gives (22.5, 13.5, 0).
                                cNewTile.Position = new Vector3(y * 9f + 4.5f,
                                                                x * 9f + 4.5f,
                                                                0);
                                cNewTile.TileXPosition = y;
                                cNewTile.TileYPosition = x;

                                // A new reference into the tiles table, pointed at the default
                                // appearance row.
                                cNewTile.Appearance = new TwoDAReference("tiles", "STRING_REF", true);
                                cNewTile.Appearance.Row = NWN2GameAreaTileData.ms_cDefaultAppearance.Row;

                                cViewer.Area.Tiles.Add(cNewTile);

                                // Called after the tile joins the area so that the display shows
                                // it.
                                NWN2GameAreaTileData.AppearanceChanged(cNewTile, true, true);
                            }
                        }
                    }
                }
            }

            // The turned tile is redrawn before the cells it gave up are filled.
            NWN2GameAreaTileData.AppearanceChanged(cTile, true, true);

            // The old bounds are clamped to the grid; each cell in them outside the new bounds
            // gets a default tile.
            int nDX1s = Math.Max(0, cOldRect.X);
            int nDX2s = Math.Min(cViewer.Area.Tiles.Width, cOldRect.Width);
            int nDY1s = Math.Max(0, cOldRect.Y);
            int nDY2s = Math.Min(cViewer.Area.Tiles.Height, cOldRect.Height);

            for (int x = nDY1s; x < nDY2s; x++)
            {
                for (int y = nDX1s; y < nDX2s; y++)
                {
                    if ((x < nTY1) || (x >= nTY2) || (y < nTX1) || (y >= nTX2))
                    {
                        NWN2GameAreaTileData cNewTile = new NWN2GameAreaTileData(cViewer.Area);

                        cNewTile.Position = new Vector3(y * 9f + 4.5f,
                                                        x * 9f + 4.5f,
                                                        0);
                        cNewTile.TileXPosition = y;
                        cNewTile.TileYPosition = x;

                        cNewTile.Appearance = new TwoDAReference("tiles", "STRING_REF", true);
                        cNewTile.Appearance.Row = NWN2GameAreaTileData.ms_cDefaultAppearance.Row;

                        cViewer.Area.Tiles.Add(cNewTile);

                        NWN2GameAreaTileData.AppearanceChanged(cNewTile, true, true);
                    }
                }
            }
        }

        /// <summary>
        /// Right and Left turn a tile one step, Up and Down change its variation, and Escape drops
        /// the ghost. The target is the ghost when not in Select mode, otherwise the selected tile;
        /// with neither, every key is ignored.
        /// </summary>
        public void OnKeyDown(object oSender, EPKeyEventArgs eArgs)
        {
            NWN2GameAreaTileData cTile = null;

            if (Mode != TileMode.Select && m_cMouseGhostTile != null)
            {
                cTile = m_cMouseGhostTile;
            }
            else
            {
                cTile = m_cSelectedTile;
            }

            if (cTile == null)
            {
                return;
            }

            // Orientation advances modulo 4, so 3 wraps to 0.
            if (eArgs.KeyCode == Keys.Right)
            {
                // Bounds are captured before turning so RefreshTilesAfterRotate knows which cells
                // the tile left.
                Rectangle cOldRect = cTile.GetTileBounds();

                cTile.Orientation = (TileOrientation)(((int)cTile.Orientation + 1) % 4);

                // With a ghost present only the ghost is clamped and its hidden footprint
                // recomputed; the area changes only for a multi-cell meta tile.
                if (MouseGhostTile != null)
                {
                    PushGhostTile();
                    ShowUnderGhostTile();
                    HideUnderGhostTile();
                }
                else
                {
                    if (cTile.MetaTile && ((cTile.TileWidth > 1) || (cTile.TileHeight > 1)))
                    {
                        RefreshTilesAfterRotate(cTile, cOldRect);
                    }
                }
            }
            else if (eArgs.KeyCode == Keys.Left)
            {
                Rectangle cOldRect = cTile.GetTileBounds();

                // Stepping back from 0 gives -1, which wraps to 3.
                int nOrientation = (int)cTile.Orientation - 1;
                if (nOrientation < 0)
                {
                    nOrientation = 3;
                }
                cTile.Orientation = (TileOrientation)nOrientation;

                if (MouseGhostTile != null)
                {
                    PushGhostTile();
                    ShowUnderGhostTile();
                    HideUnderGhostTile();
                }
                else
                {
                    if (cTile.MetaTile && ((cTile.TileWidth > 1) || (cTile.TileHeight > 1)))
                    {
                        RefreshTilesAfterRotate(cTile, cOldRect);
                    }
                }

            }
            else if (eArgs.KeyCode == Keys.Up)
            {
                // Up and Down step the variation by one per press.
                cTile.Variation++;
            }
            else if (eArgs.KeyCode == Keys.Down)
            {
                cTile.Variation--;
            }
            else if (eArgs.KeyCode == Keys.Escape)
            {
                // Setting MouseGhostTile to null removes the ghost's display object and reshows
                // the tiles it hid.
                Mode = TileMode.Select;
                MouseGhostTile = null;
            }
            else
            {
                //DO NOTHING AND LEAVE
                return;
            }
        }

        public void OnKeyPress(object oSender, EPKeyPressEventArgs eArgs)
        {
        }

        public void OnMouseButtonHeld(object oSender, ref bool bCancel)
        {
        }

        public void OnLostFocus(object oSender, System.EventArgs eArgs)
        {
        }

        /// <summary>
        /// Returns false for every position; this receiver does no focusing.
        /// </summary>
        public bool FocusOn(Vector3 cPosition)
        {
            return false;
        }

        /// <summary>
        /// Returns false for the four arrow keys and true for any other key, so arrows are reported
        /// apart from the rest; OnKeyDown is where the arrows act.
        /// </summary>
        public bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Left:
                    return false;
                case Keys.Right:
                    return false;
                case Keys.Up:
                    return false;
                case Keys.Down:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Moves the ghost on each mouse move in Paint mode. The selected tile is cleared first,
        /// even on cancel. On a hit in an area without terrain the ghost takes the picked cell and
        /// world position, then is clamped into the area and its footprint re-hidden.
        /// </summary>
        private void HandleGhostTile(byte[] cMessage, ref bool bCancel)
        {
            m_cSelectedTile = null;

            if (bCancel)
            {
                return;
            }

            BinaryReader cReader = new BinaryReader(new MemoryStream(cMessage));
            int nSceneID = cReader.ReadInt32();
            if (nSceneID != m_cPanel.NDWindow.Scene.ID)
            {
                throw new Exception("Got pick back for the wrong scene");
            }
            int nPickObjectID = cReader.ReadInt32();
            // Object ID 0 means the pick hit nothing, and the ghost stays where it was.
            if (nPickObjectID != 0)
            {
                int nTilePositionX = cReader.ReadInt32();
                int nTilePositionY = cReader.ReadInt32();
                float nX = cReader.ReadSingle();
                float nY = cReader.ReadSingle();

                NWN2AreaViewer cViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
                if (cViewer != null && !cViewer.Area.HasTerrain)
                {
                    m_cMouseGhostTile.TileXPosition = nTilePositionX;
                    m_cMouseGhostTile.TileYPosition = nTilePositionY;
                    m_cMouseGhostTile.Position = new Vector3(nX, nY, 0.0f);
                    PushGhostTile();
                    ShowUnderGhostTile();
                    HideUnderGhostTile();
                }
            }
        }

        /// <summary>
        /// On a left click with a ghost. In Paint mode it stamps a copy of the ghost into the area;
        /// in any other mode it only selects the tile under the cursor. It returns early on cancel,
        /// on a missed pick, or when the area has terrain or no tile view exists.
        /// </summary>
        private void HandlePlaceTile(byte[] cMessage, ref bool bCancel)
        {
            m_cSelectedTile = null;

            if (bCancel)
            {
                return;
            }

            BinaryReader cReader = new BinaryReader(new MemoryStream(cMessage));
            int nSceneID = cReader.ReadInt32();
            if (nSceneID != m_cPanel.NDWindow.Scene.ID)
            {
                throw new Exception("Got pick back for the wrong scene");
            }
            int nPickObjectID = cReader.ReadInt32();
            if (nPickObjectID == 0)
            {
                return;
            }

            int nTilePositionX = cReader.ReadInt32();
            int nTilePositionY = cReader.ReadInt32();
            float nX = cReader.ReadSingle();
            float nY = cReader.ReadSingle();

            NWN2AreaViewer cViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
            if (cViewer == null || cViewer.Area.HasTerrain || IxvaBexMainForm.App.TileView == null)
            {
                return;
            }

            if (Mode == TileMode.Paint)
            {
                // Ghost bounds as half-open ranges; each occupied cell inside them is cleared
                // before the new tile goes in.
                Rectangle cGhostTile = m_cMouseGhostTile.GetTileBounds();
                int nGX1 = cGhostTile.X;
                int nGX2 = cGhostTile.Width;
                int nGY1 = cGhostTile.Y;
                int nGY2 = cGhostTile.Height;

                for (int y = nGY1; y < nGY2; y++)
                {
                    for (int x = nGX1; x < nGX2; x++)
                    {
                        // An existing tile there is removed from display and area, and its cells
                        // outside the ghost footprint get default tiles. Example: painting a 1x1
                        // ghost on (5,5) over a tile covering (4..5, 4..5) removes it and fills
                        // (4,4), (5,4) and (4,5).
                        if(cViewer.Area.Tiles[x, y] != null)
                        {
                            Rectangle cCurTile = cViewer.Area.Tiles[x, y].GetTileBounds();
                            int nCX1 = cCurTile.X;
                            int nCX2 = cCurTile.Width;
                            int nCY1 = cCurTile.Y;
                            int nCY2 = cCurTile.Height;

                            NWN2NetDisplayManager.Instance.RemoveObject(NWN2NetDisplayManager.Instance.Objects.GetObjectByTag(cViewer.Area.Tiles[x, y]));
                            cViewer.Area.Tiles.Remove(cViewer.Area.Tiles[x, y]);

                            for (int y2 = nCY1; y2 < nCY2; y2++)
                            {
                                for (int x2 = nCX1; x2 < nCX2; x2++)
                                {
                                    if ((y2 < nGY1) || (y2 >= nGY2) || (x2 < nGX1) || (x2 >= nGX2))
                                    {
                                        NWN2GameAreaTileData cNewTile = new NWN2GameAreaTileData(cViewer.Area);

                                        cNewTile.Position = new Vector3(x2 * 9f + 4.5f,
                                                                        y2 * 9f + 4.5f,
                                                                        0);
                                        cNewTile.TileXPosition = x2;
                                        cNewTile.TileYPosition = y2;

                                        cNewTile.Appearance = new TwoDAReference("tiles", "STRING_REF", true);
                                        cNewTile.Appearance.Row = NWN2GameAreaTileData.ms_cDefaultAppearance.Row;

                                        cViewer.Area.Tiles.Add(cNewTile);

                                        NWN2GameAreaTileData.AppearanceChanged(cNewTile, true, true);
                                    }
                                }
                            }
                        }
                    }
                }

                // The placed tile is a new object filled by CopyTile, and the ghost stays in place
                // for further painting.
                NWN2GameAreaTileData cMouseTile = new NWN2GameAreaTileData(cViewer.Area);
                // These flags are set before CopyTile; drag selection only gathers tiles whose
                // HasBeenPlaced is true.
                cMouseTile.HasWalkmesh = true;
                cMouseTile.HasBeenPlaced = true;

                //Copy the ghost tile into it.
                cMouseTile.CopyTile(m_cMouseGhostTile);
                cViewer.Area.Tiles.Add(cMouseTile);

                NWN2GameAreaTileData.AppearanceChanged(cMouseTile, true, true);

                // Default hooked items are created after the tile has joined the area and the
                // display.
                cMouseTile.CreateDefaultHookedItems();
                // Afterwards the selected tile is whatever the grid holds at the picked cell.
                m_cSelectedTile = cViewer.Area.Tiles[nTilePositionX, nTilePositionY];

                NWN2NetDisplayManager.Instance.HandleTilePlaced(cMouseTile);
            }
            else
            {
                m_cSelectedTile = cViewer.Area.Tiles[nTilePositionX, nTilePositionY];
            }
        }

        /// <summary>
        /// Copies the picked tile's properties into a new ghost and enters Paint mode, so later
        /// clicks stamp copies of it. A cancel or a miss returns to Select mode and removes any
        /// ghost. Paint mode is entered whenever the area qualifies, even if the picked cell is
        /// empty, in which case the ghost is unchanged.
        /// </summary>
        private void HandleGetTile(byte[] cMessage, ref bool bCancel)
        {
            if (bCancel)
            {
                Mode = TileMode.Select;
                RemoveGhostTile();
                return;
            }

            BinaryReader cReader = new BinaryReader(new MemoryStream(cMessage));
            int nSceneID = cReader.ReadInt32();
            if (nSceneID != m_cPanel.NDWindow.Scene.ID)
            {
                throw new Exception("Got pick back for the wrong scene");
            }
            int nPickObjectID = cReader.ReadInt32();
            if (nPickObjectID == 0)
            {
                Mode = TileMode.Select;
                RemoveGhostTile();
                return;
            }

            int nTilePositionX = cReader.ReadInt32();
            int nTilePositionY = cReader.ReadInt32();
            float nX = cReader.ReadSingle();
            float nY = cReader.ReadSingle();

            NWN2AreaViewer cViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
            if (cViewer != null && !cViewer.Area.HasTerrain && IxvaBexMainForm.App.TileView != null)
            {
                Mode = TileMode.Paint;
                if (cViewer.Area.Tiles[nTilePositionX, nTilePositionY] != null)
                {
                    // A separate tile object is filled field by field from the picked one, so
                    // turning the ghost leaves the picked tile alone.
                    NWN2GameAreaTileData cTileData = new NWN2GameAreaTileData(cViewer.Area);
                    cTileData.MetaTile = cViewer.Area.Tiles[nTilePositionX, nTilePositionY].MetaTile;
                    cTileData.Position = cViewer.Area.Tiles[nTilePositionX, nTilePositionY].Position;
                    cTileData.Appearance.RowWORD = cViewer.Area.Tiles[nTilePositionX, nTilePositionY].Appearance.RowWORD;
                    cTileData.Orientation = cViewer.Area.Tiles[nTilePositionX, nTilePositionY].Orientation;
                    cTileData.Variation = cViewer.Area.Tiles[nTilePositionX, nTilePositionY].Variation;
                    cTileData.TileWidth = cViewer.Area.Tiles[nTilePositionX, nTilePositionY].TileWidth;
                    cTileData.TileHeight = cViewer.Area.Tiles[nTilePositionX, nTilePositionY].TileHeight;
                    cTileData.TileXPosition = cViewer.Area.Tiles[nTilePositionX, nTilePositionY].TileXPosition;
                    cTileData.TileYPosition = cViewer.Area.Tiles[nTilePositionX, nTilePositionY].TileYPosition;
                    cTileData.TintFloor = cViewer.Area.Tiles[nTilePositionX, nTilePositionY].TintFloor;
                    cTileData.TintWall = cViewer.Area.Tiles[nTilePositionX, nTilePositionY].TintWall;
                    cTileData.UVScrollFloor = cViewer.Area.Tiles[nTilePositionX, nTilePositionY].UVScrollFloor;
                    cTileData.UVScrollWall = cViewer.Area.Tiles[nTilePositionX, nTilePositionY].UVScrollWall;

                    // Assigning MouseGhostTile removes any earlier ghost and creates a hidden
                    // display object; the calls after it clamp the ghost and hide the tiles
                    // beneath.
                    MouseGhostTile = cTileData;
                    PushGhostTile();
                    ShowUnderGhostTile();
                    HideUnderGhostTile();
                }
            }
        }

        /// <summary>
        /// Finishes a marquee drag: turns the marquee off, then, if tiles were gathered, sends them
        /// to the scene, fires SelectionChanged and opens a property panel, passing the first
        /// tile's model name. Returns at once if no drag is in progress.
        /// </summary>
        private void EndDragSelection()
        {
            if(!m_bIsDragSelecting)
            {
                return;
            }

            m_bIsDragSelecting = false;
            // The marquee flag reaches the display only when SetWindowProperty sends the window
            // state.
            m_cPanel.NDWindow.DrawMarquee = false;
            NetDisplayManager.Instance.SetWindowProperty(m_cPanel.NDWindow);

            object[] cSelection = new object[m_cSelectedTiles.Count];
            // With nothing gathered the marquee is still cleared, but the selection and panels are
            // left as they were.
            if (m_cSelectedTiles.Count == 0)
            {
                return;
            }

            for (int i = 0; i < m_cSelectedTiles.Count; i++)
            {
                {
                    cSelection[i] = m_cSelectedTiles[i];
                }
            }

            NWN2GameAreaTileData cTile = cSelection[0] as NWN2GameAreaTileData;

            NWN2AreaViewer cViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
            if (cViewer != null)
            {
                m_cPanel.NDWindow.Scene.SetSelection(cSelection);

                if (m_cPanel.SelectionChanged != null)
                {
                    m_cPanel.SelectionChanged(m_cPanel, System.EventArgs.Empty);
                }

                IxvaBexMainForm.App.CreateNewPropertyPanel(cSelection, cViewer.Area, false, cTile.TileModelName);
            }
        }

        /// <summary>
        /// Handles a click without a ghost. With Shift held and a non-empty selection the picked
        /// tile is added once; otherwise it replaces the selection and becomes the tile OnKeyDown
        /// acts on. A click on an empty cell clears the scene selection but leaves m_cSelectedTiles
        /// as it was.
        /// </summary>
        private void HandleSelectTile(byte[] cMessage, ref bool bCancel)
        {
            if (bCancel)
            {
                Mode = TileMode.Select;
                RemoveGhostTile();
                return;
            }

            BinaryReader cReader = new BinaryReader(new MemoryStream(cMessage));
            int nSceneID = cReader.ReadInt32();
            if (nSceneID != m_cPanel.NDWindow.Scene.ID)
            {
                throw new Exception("Got pick back for the wrong scene");
            }
            int nPickObjectID = cReader.ReadInt32();
            int nTilePositionX = cReader.ReadInt32();
            int nTilePositionY = cReader.ReadInt32();
            float nX = cReader.ReadSingle();
            float nY = cReader.ReadSingle();

            NWN2AreaViewer cViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
            if (cViewer == null || cViewer.Area.HasTerrain || IxvaBexMainForm.App.TileView == null)
            {
                return;
            }

            Mode = TileMode.Select;

            NWN2GameAreaTileData cSelTile = cViewer.Area.Tiles[nTilePositionX, nTilePositionY];
            if (cSelTile != null)
            {
                // Adding with Shift leaves m_cSelectedTile unchanged, so the arrow keys keep
                // acting on the earlier tile.
                if ((m_bAddingToSelection) && (m_cSelectedTiles.Count >= 1))
                {
                    if (!m_cSelectedTiles.Contains(cSelTile))
                    {
                        m_cSelectedTiles.Add(cSelTile);
                    }
                }
                else
                {
                    m_cSelectedTiles.Clear();
                    m_cSelectedTiles.Add(cSelTile);
                    m_cSelectedTile = cSelTile;
                }

                object[] cSelection = new object[m_cSelectedTiles.Count];
                int j = 0;
                foreach(object oObject in m_cSelectedTiles)
                {
                    cSelection[j] = oObject;
                    j++;
                }

                m_cPanel.NDWindow.Scene.SetSelection(cSelection);

                if (m_cPanel.SelectionChanged != null)
                {
                    m_cPanel.SelectionChanged(m_cPanel, System.EventArgs.Empty);
                }

                IxvaBexMainForm.App.CreateNewPropertyPanel(cSelection, cViewer.Area, false, cSelTile.TileModelName);
            }
            else
            {
                m_cPanel.NDWindow.Scene.Selection.Clear();

                if (m_cPanel.SelectionChanged != null)
                {
                    m_cPanel.SelectionChanged(m_cPanel, System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Removes the ghost's display object and drops the ghost, then reshows hidden tiles in
        /// every case, including when there was no ghost.
        /// </summary>
        private void RemoveGhostTile()
        {
            if (m_cMouseGhostTile != null)
            {
                NetDisplayObject cOldMouseTileObject = NWN2NetDisplayManager.Instance.Objects.GetObjectByTag(m_cMouseGhostTile);
                NWN2NetDisplayManager.Instance.RemoveObject(cOldMouseTileObject);
                m_cMouseGhostTile = null;
            }
            ShowUnderGhostTile();
        }

        /// <summary>
        /// Creates the ghost's display object hidden; OnMouseMove makes it visible on a move in
        /// Paint mode.
        /// </summary>
        private void AddGhostTile()
        {
            if (m_cMouseGhostTile != null)
            {
                NetDisplayObject cMouseTileObject = NWN2NetDisplayManager.Instance.CreateNDOForTile(m_cMouseGhostTile, m_cPanel.NDWindow.Scene, false, false, 0);
                cMouseTileObject.Visible = false;
            }
        }

        /// <summary>
        /// Tiles whose display object is gone are skipped; the list is emptied either way.
        /// </summary>
        private void ShowUnderGhostTile()
        {
            if (m_cUnderGhostTileList.Count == 0)
            {
                return;
            }

            foreach (NWN2GameAreaTileData cNWN2Tile in m_cUnderGhostTileList)
            {
                NetDisplayObject cObject = NWN2NetDisplayManager.Instance.Objects.GetObjectByTag(cNWN2Tile);
                if (cObject != null)
                {
                    cObject.Visible = true;
                }
            }

            m_cUnderGhostTileList.Clear();
        }

        /// <summary>
        /// Hides each tile in the ghost's footprint and records it for ShowUnderGhostTile. Entries
        /// are added without clearing the list, so calling this without ShowUnderGhostTile first
        /// leaves the old footprint hidden until the next ShowUnderGhostTile.
        /// </summary>
        private void HideUnderGhostTile()
        {
            NWN2AreaViewer cViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
            if ((cViewer == null) || cViewer.Area.HasTerrain || (m_cMouseGhostTile == null))
            {
                return;
            }

            Rectangle cGhostTile = m_cMouseGhostTile.GetTileBounds();
            int nX1 = cGhostTile.X;
            int nX2 = cGhostTile.Width;
            int nY1 = cGhostTile.Y;
            int nY2 = cGhostTile.Height;

            for (int y = nY1; y < nY2; y++)
            {
                for (int x = nX1; x < nX2; x++)
                {
                    // The footprint is expected inside the grid; PushGhostTile, called just
                    // before, clamps it there.
                    NWN2GameAreaTileData cUnderTile = cViewer.Area.Tiles[x, y] as NWN2GameAreaTileData;
                    if (cUnderTile != null)
                    {
                        NetDisplayObject cObject = NWN2NetDisplayManager.Instance.Objects.GetObjectByTag(cUnderTile);
                        if (cObject != null)
                        {
                            cObject.Visible = false;
                        }

                        m_cUnderGhostTileList.Add(cUnderTile);
                    }
                }
            }
        }

        /// <summary>
        /// Slides the ghost back inside the area when its footprint crosses an edge, keeping its
        /// size, then recenters its world position on the resulting cell. Example: in an area 8
        /// wide, a ghost at column 7 whose footprint runs 7 to 9 shifts by 1 to column 6, footprint
        /// 6 to 8, X = 6 * 9 + 4.5 = 58.5.
        /// </summary>
        private void PushGhostTile()
        {
            NWN2AreaViewer cViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
            if ((cViewer == null) || (cViewer.Area.HasTerrain))
            {
                return;
            }

            Rectangle cGhostTile = m_cMouseGhostTile.GetTileBounds();
            int nX1 = cGhostTile.X;
            int nX2 = cGhostTile.Width;
            int nY1 = cGhostTile.Y;
            int nY2 = cGhostTile.Height;
            int nTilePositionX2 = m_cMouseGhostTile.TileXPosition;
            int nTilePositionY2 = m_cMouseGhostTile.TileYPosition;

            try
            {
                // A negative start shifts the ghost right by the overshoot; footprint -1 to 1 at
                // column 0 becomes 0 to 2 at column 1.
                if (nX1 < 0)
                {
                    nTilePositionX2 += Math.Abs(nX1);
                    nX2 += Math.Abs(nX1);
                    nX1 = 0;
                }

                if (nY1 < 0)
                {
                    nTilePositionY2 += Math.Abs(nY1);
                    nY2 += Math.Abs(nY1);
                    nY1 = 0;
                }

                // The near edges are checked first, so a footprint wider than the area ends up
                // aligned to the far edge.
                if (nX2 > cViewer.Area.Size.Width)
                {
                    nTilePositionX2 -= (nX2 - cViewer.Area.Size.Width);
                    nX1 -= (nX2 - cViewer.Area.Size.Width);
                    nX2 = cViewer.Area.Size.Width;
                }

                if (nY2 > cViewer.Area.Size.Height)
                {
                    nTilePositionY2 -= (nY2 - cViewer.Area.Size.Height);
                    nY1 -= (nY2 - cViewer.Area.Size.Height);
                    nY2 = cViewer.Area.Size.Height;
                }
            }
            catch (System.OverflowException) { }

            m_cMouseGhostTile.TileXPosition = nTilePositionX2;
            m_cMouseGhostTile.TileYPosition = nTilePositionY2;
            m_cMouseGhostTile.Position = new Vector3(nTilePositionX2 * 9f + 4.5f, nTilePositionY2 * 9f + 4.5f, 0);
            // The ghost is redrawn with both AppearanceChanged flags false, unlike the placed
            // tiles.
            NWN2GameAreaTileData.AppearanceChanged(m_cMouseGhostTile, false, false);
        }

        /// <summary>
        /// Builds a selection from a multi-object pick reply, ignoring replies for other scenes.
        /// When m_bAddToSelection is set it starts from the drag-start snapshot and toggles each
        /// picked tile in or out; otherwise it only adds picked tiles. Objects whose tag is not
        /// tile data are skipped.
        /// </summary>
        private void altHandleDragSelectPickResults(byte[] cMessage, ref bool bCancel, MousePanel cPanel)
        {
            NDPickResultsMessage cPickMessage = new NDPickResultsMessage(cMessage);
            if (cPickMessage.SceneID != m_cPanel.NDWindow.Scene.ID)
            {
                return;
            }

            NetDisplayObjectCollection cTempSelection = new NetDisplayObjectCollection();
            if(m_bAddToSelection)
            {
                foreach(NetDisplayObject cObject in m_cSelectionWhenDragStarted)
                {
                    cTempSelection.Add(cObject);
                }
            }

            for (int i = 0; i < cPickMessage.Count; ++i)
            {
                NetDisplayObject cPickObject = m_cPanel.NDWindow.Scene.Objects.GetObjectByID(cPickMessage.ObjectIDs[i]);
                NWN2GameAreaTileData cTileData = cPickObject.Tag as NWN2GameAreaTileData;
                if (cTileData != null)
                {
                    if (m_bAddToSelection)
                    {
                        //If it is on the list subtract, if not add it.
                        if (!cTempSelection.Contains(cPickObject))
                        {
                            cTempSelection.Add(cPickObject);
                        }
                        else
                        {
                            cTempSelection.Remove(cPickObject);
                        }
                    }
                    else
                    {
                        //Add it to list.
                        if (!cTempSelection.Contains(cPickObject))
                        {
                            cTempSelection.Add(cPickObject);
                        }
                    }
                }
            }

            // The scene selection receives the tags, which hold the tile data, not the display
            // objects.
            object[] cObjectArray = new object[cTempSelection.Count];
            for (int i = 0; i < cTempSelection.Count; ++i)
            {
                cObjectArray[i] = cTempSelection[i].Tag;
            }

            m_cPanel.NDWindow.Scene.SetSelection(cObjectArray);
        }

        /// <summary>
        /// Runs on each drag step. It picks the tile under the current mouse, treats it and the
        /// start tile as opposite corners, and selects every placed tile in that inclusive
        /// rectangle. The incoming message is ignored and replaced by a fresh pick, and without
        /// Shift the earlier tiles are dropped first, so the selection follows the marquee.
        /// </summary>
        private void HandleDragSelectPickResults(byte[] cMessage, ref bool bCancel, MousePanel cPanel)
        {
            if (bCancel)
            {
                Mode = TileMode.Select;
                RemoveGhostTile();
                return;
            }
            //Ignore picks at or beyond the edge of the panel.
            if (cPanel.MouseX >= cPanel.Width - 2 || cPanel.MouseY >= cPanel.Height - 2 || cPanel.MouseX < 1 || cPanel.MouseY < 1)
            {
                return;
            }

            cMessage = null;
            NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
            int nPickID = NWN2NetDisplayManager.Instance.PlaceTile(m_cPanel.NDWindow, cPanel.MouseX, cPanel.MouseY);
            NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.PickResults, out cMessage, nPickID);
            NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

            if (cMessage == null)
            {
                return;
            }

            BinaryReader cReader = new BinaryReader(new MemoryStream(cMessage));
            int nSceneID = cReader.ReadInt32();
            if (nSceneID != m_cPanel.NDWindow.Scene.ID)
            {
                throw new Exception("Got pick back for the wrong scene");
            }
            int nObjectID = cReader.ReadInt32();
            int nTilePositionX = cReader.ReadInt32();
            int nTilePositionY = cReader.ReadInt32();
            Point cFinalTilePosition = new Point(nTilePositionX, nTilePositionY);

            NWN2AreaViewer cViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
            if (cViewer == null || cViewer.Area.HasTerrain || IxvaBexMainForm.App.TileView == null)
            {
                return;
            }

            Mode = TileMode.Select;

            //If we are not adding to the selection remove the previous tiles.
            if (!cPanel.ShiftKey)
            {
                m_cSelectedTiles.Clear();
            }

            int nMaxTileX = cViewer.Area.Tiles.Width;
            int nMaxTileY = cViewer.Area.Tiles.Height;

            // A start of -1 from a missed mouse-down pick is replaced by the current tile, so the
            // rectangle starts where the drag first meets the grid.
            if ((m_cDragSelectStartTile.X == -1) || (m_cDragSelectStartTile.Y == -1))
            {
                if ((cFinalTilePosition.X != -1) && (cFinalTilePosition.Y != -1))
                {
                    m_cDragSelectStartTile.X = cFinalTilePosition.X;
                    m_cDragSelectStartTile.Y = cFinalTilePosition.Y;
                }
            }
            // A start tile at or past the grid's far edge is likewise replaced when the current
            // tile lies inside.
            if ((m_cDragSelectStartTile.X >= nMaxTileX) || (m_cDragSelectStartTile.Y >= nMaxTileY))
            {
                if ((cFinalTilePosition.X < nMaxTileX) && (cFinalTilePosition.Y < nMaxTileY))
                {
                    m_cDragSelectStartTile.X = cFinalTilePosition.X;
                    m_cDragSelectStartTile.Y = cFinalTilePosition.Y;
                }
            }
            if ((m_cDragSelectStartTile.X == -1) || (m_cDragSelectStartTile.Y == -1))
            {
                if ((m_cDragSelectStartTile.X >= nMaxTileX) || (m_cDragSelectStartTile.Y >= nMaxTileY))
                {
                    if ((cFinalTilePosition.X == -1) && (cFinalTilePosition.Y == -1) && 
                        (cFinalTilePosition.X < nMaxTileX) && (cFinalTilePosition.Y < nMaxTileY))
                    {
                        // We really, really, really should not be here.
                        return;
                    }
                }
            }

            //Now lets go ahead and fill in the selection.
            int nX1 = Math.Min(cFinalTilePosition.X, m_cDragSelectStartTile.X);
            int nX2 = Math.Max(cFinalTilePosition.X, m_cDragSelectStartTile.X);
            int nY1 = Math.Min(cFinalTilePosition.Y, m_cDragSelectStartTile.Y);
            int nY2 = Math.Max(cFinalTilePosition.Y, m_cDragSelectStartTile.Y);

            // Both ends are inclusive: start (2,5) and current (4,3) give columns 2 to 4 and rows
            // 3 to 5, nine cells.
            for (int x = nX1; x <= nX2; ++x)
            {
                for (int y = nY1; y <= nY2; ++y)
                {
                    NWN2GameAreaTileData cSelTile = cViewer.Area.Tiles[x, y];
                    // Only tiles flagged HasBeenPlaced are taken, and Contains keeps each tile
                    // object in the list once.
                    if ((cSelTile != null) && (!m_cSelectedTiles.Contains(cSelTile)) && (cSelTile.HasBeenPlaced))
                    {
                        m_cSelectedTiles.Add(cSelTile);
                    }
                }
            }

            for (int y = nY1; y <= nY2; ++y)
            {
                for (int x = nX1; x <= nX2; ++x)
                {
                    NWN2GameAreaTileData cSelTile = cViewer.Area.Tiles[x, y];
                    if ((cSelTile != null) && (!m_cSelectedTiles.Contains(cSelTile)) && (cSelTile.HasBeenPlaced))
                    {
                        m_cSelectedTiles.Add(cSelTile);
                    }
                }
            }

            //Now that we have all the tiles we can go ahead and add them all.
            object[] cSelectionArray = new object[m_cSelectedTiles.Count];
            for (int i = 0; i < m_cSelectedTiles.Count; ++i)
            {
                {
                    cSelectionArray[i] = m_cSelectedTiles[i];
                }
            }

            // The scene selection updates live during the drag; SelectionChanged and the property
            // panel wait for EndDragSelection.
            m_cPanel.NDWindow.Scene.SetSelection(cSelectionArray);
        }

        /// <summary>
        /// A release after a drag only finishes the marquee. Any other release counts as a click: a
        /// plain left click selects with no ghost or places with one, and a plain right click with
        /// a ghost turns it one step.
        /// </summary>
        public void OnMouseUp(object oSender, EPMouseEventArgs eArgs)
        {
            if (m_bIsDragSelecting)
            {
                //Gets us out of everything else.
                eArgs.Handled = true;
                EndDragSelection();
                return;
            }
            m_cPanel.NDWindow.DrawMarquee = false;
            NetDisplayManager.Instance.SetWindowProperty(m_cPanel.NDWindow);

            byte[] cMessage = null;
            bool bParam = false;
            // The Shift state decides in HandleSelectTile whether the click adds to the selection.
            if ((Control.ModifierKeys & Keys.Shift) != 0)
            {
                m_bAddingToSelection = true;
            }
            else
            {
                m_bAddingToSelection = false;
            }

            if (eArgs.Button == MouseButtons.Left)
            {
                if ((Control.ModifierKeys & Keys.Control) == 0)
                {
                    // Both branches make the same pick; only the handler differs, chosen by
                    // whether a ghost exists.
                    if (m_cMouseGhostTile == null)
                    {
                        NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
                        int nPickID = NWN2NetDisplayManager.Instance.PlaceTile(m_cPanel.NDWindow, eArgs.X, eArgs.Y);
                        NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.PickResults, out cMessage, nPickID);
                        NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

                        if (cMessage != null)
                        {
                            HandleSelectTile(cMessage, ref bParam);
                        }
                    }
                    else
                    {
                        NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
                        int nPickID = NWN2NetDisplayManager.Instance.PlaceTile(m_cPanel.NDWindow, eArgs.X, eArgs.Y);
                        NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.PickResults, out cMessage, nPickID);
                        NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

                        if (cMessage != null)
                        {
                            HandlePlaceTile(cMessage, ref bParam);
                        }
                    }
                    eArgs.Handled = true;
                }
            }
            if (eArgs.Button == MouseButtons.Right)
            {
                if (((Control.ModifierKeys & Keys.Control) == 0) && m_cMouseGhostTile != null)
                {
                    // Same step as the Right key: orientation + 1 modulo 4, so 3 wraps to 0.
                    m_cMouseGhostTile.Orientation = (TileOrientation)(((int)m_cMouseGhostTile.Orientation + 1) % 4); 
                    PushGhostTile();
                    ShowUnderGhostTile();
                    HideUnderGhostTile();

                    eArgs.Handled = true;
                }
            }
        }

        public void OnMouseWheel(object oSender, EPMouseEventArgs eArgs)
        {
           
        }     

        /// <summary>
        /// Drives marquee selection while the left button is held without Ctrl. bCancel is set to
        /// true before checking whether drag selection is allowed, which needs no ghost, a
        /// SynchronousNetDisplayManager and the setting on.
        /// </summary>
        public void OnMouseDrag(MousePanel cPanel, ref bool bCancel)
        {
            if (bCancel || !cPanel.LeftButton || ((Control.ModifierKeys & Keys.Control) != 0))
            {
                return;
            }

            bCancel = true;

            if (m_cMouseGhostTile != null || !(NetDisplayManager.Instance is SynchronousNetDisplayManager) || !DragSelectionEnabled)
            {
                return;
            }

            bCancel = true;
            // Another button, Ctrl on the panel or Alt ends any drag in progress.
            if ((!cPanel.LeftButton) || cPanel.RightButton || cPanel.MiddleButton || cPanel.ControlKey || ((Control.ModifierKeys & Keys.Alt) != 0))
            {
                EndDragSelection();
                return;
            }

            if (!m_bIsDragSelecting)
            {
                // A drag starts only once the mouse is at least sqrt(1152), about 33.9 pixels,
                // from the anchor, both points in flipped Y. Example: a move of 24 right and 24 up
                // gives 576 + 576 = 1152, just enough.
                if ((new Vector2((float)(cPanel.MouseX - m_cDragSelectAnchorLocation.X), (float)((cPanel.DisplayRectangle.Height - cPanel.MouseY) - m_cDragSelectAnchorLocation.Y)).LengthSquared() < 1152))
                {
                    return;
                }

                // The selection at drag start is captured once, when the threshold is first
                // crossed.
                m_cSelectionWhenDragStarted.Clear();
                foreach (NetDisplayObject cObject in m_cPanel.NDWindow.Scene.Selection)
                {
                    m_cSelectionWhenDragStarted.Add(cObject);
                }
            }
            m_bIsDragSelecting = true;
            Point cNewLocation = new Point(cPanel.MouseX, cPanel.DisplayRectangle.Height - cPanel.MouseY);
            m_cPanel.NDWindow.DrawMarquee = true;

            // The size is negative when dragging left or down from the anchor, and the rectangle
            // is passed as it is.
            m_cPanel.NDWindow.MarqueeRectangle = new Rectangle(m_cDragSelectAnchorLocation, new Size(cNewLocation.X - m_cDragSelectAnchorLocation.X, cNewLocation.Y - m_cDragSelectAnchorLocation.Y));
            NetDisplayManager.Instance.SetWindowProperty(m_cPanel.NDWindow);

            byte[] cMessage = null;
            bool bParam = false;
            // A null message is passed because the handler makes its own pick at the mouse
            // position.
            HandleDragSelectPickResults(cMessage, ref bParam, cPanel);
        }

        /// <summary>
        /// In Paint mode with a ghost and no drag in progress, it shows the ghost's display object
        /// and moves the ghost to the tile under the cursor through a synchronous pick.
        /// </summary>
        public void OnMouseMove(object oSender, EPMouseEventArgs eArgs)
        {
            if ((!m_bIsDragSelecting) && (Mode == TileMode.Paint) && MouseGhostTile != null)
            {
                if (!NWN2NetDisplayManager.Instance.Objects.GetObjectByTag(MouseGhostTile).Visible)
                {
                    NWN2NetDisplayManager.Instance.Objects.GetObjectByTag(MouseGhostTile).Visible = true;
                }

                byte[] cMessage = null;
                bool bParam = false;

                NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
                int nPickID = NWN2NetDisplayManager.Instance.PlaceTile(m_cPanel.NDWindow, eArgs.X, eArgs.Y);
                NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.PickResults, out cMessage, nPickID);
                NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

                if (cMessage != null)
                {
                    HandleGhostTile(cMessage, ref bParam);
                }
                eArgs.Handled = true;
            }
        }

        public void OnKeyUp(object oSender, EPKeyEventArgs eArgs)
        {
        }
    }  //class Tile InputReceiver
}
