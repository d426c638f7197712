/*
 * Stores the tiles of one game area as a grid whose size is tracked in separate width and height
 * fields. Tiles are found by object id or by grid cell; a cell lookup goes through FindTile, which
 * tests each tile's bounds, and Add uses it to replace whatever already covers the new tile's
 * cell. FillWithTile builds a fresh grid, Resize grows or trims from the origin, and the
 * six-argument Resize changes each edge, shifting tile positions so the grid keeps starting at the
 * origin. New tiles are centred in their cell at the cell index times TILE_WIDHT plus half a
 * TILE_WIDHT.
 */
using System;
using System.Collections;
using System.Numerics;
using System.Drawing;

using IxvaBex.NWN2.NetDisplay;

using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;
using DaltaVex.NetDisplay;

namespace IxvaBex.NWN2.Data.TypedCollections
{
	public class NWN2GameAreaTileDataCollection : OEICollectionWithEvents
    {
        #region Members
        /// <summary>
        /// Resize treats every column at or beyond this count as missing and creates a tile for it,
        /// so it has to match the tiles actually held.
        /// </summary>
        private int m_iWidth;
        private int m_iHeight;
        private NWN2GameArea m_cArea;
        #endregion //Members

        #region Properties
        public NWN2GameAreaTileData this[int iIndex] 
        { 
            get { return (this.List[iIndex] as NWN2GameAreaTileData); }
            set { this.List[iIndex] = value; }
        }
        public NWN2GameAreaTileData this[Guid cGUID]
        {
            get
            {
                foreach (NWN2GameAreaTileData cTile in this)
                {
                    if (cTile.ObjectID == cGUID)
                    {
                        return cTile;
                    }
                }

                return null;
            }
        }
        /// <summary>
        /// The setter only replaces a tile that already covers the cell; for an empty cell it does
        /// nothing.
        /// </summary>
        public NWN2GameAreaTileData this[int iX, int iY] 
        { 
            get 
            {
				NWN2GameAreaTileData cTile = null;
				FindTile(iX, iY, out cTile);
				return cTile;
            }
            set
            {
				NWN2GameAreaTileData cTile = null;
				if (FindTile(iX, iY, out cTile))
				{
					this.List[this.List.IndexOf(cTile)] = value;
				}
            } 
        }

		public int Width { get{return m_iWidth;} }

		public int Height { get{return m_iHeight;} }

		/// <summary>
		/// Setting Size changes only the recorded dimensions; no tiles are added or removed.
		/// </summary>
		public Size Size
		{
			get{return new Size(Width, Height);}
			set
			{
				this.m_iWidth = value.Width;
				this.m_iHeight = value.Height;
			}
		}

		public NWN2GameArea Area{get{return m_cArea;} set{m_cArea = value;}}
        #endregion //Properties

        #region Constructors
		public NWN2GameAreaTileDataCollection(NWN2GameArea cArea)
		{
			this.Area = cArea;
		}
        #endregion //Constructors

        #region Methods
		public int Add(NWN2GameAreaTileData cTile)
		{
			// A tile already covering the same cell is removed first, so adding to an occupied
			// cell replaces the occupant instead of stacking a second tile.
			NWN2GameAreaTileData cOldTile = this[cTile.TileXPosition, cTile.TileYPosition];
            this.Remove(cOldTile);
            int i = this.List.Add(cTile);
			return i;
		}

		public NWN2GameAreaTileData Remove(NWN2GameAreaTileData cTile)
        {	// remove
            if (this.List.Contains(cTile))
                this.List.Remove(cTile);
            return cTile;
        }

		public NWN2GameAreaTileData Remove(int iIndex)
        {	// remove
            NWN2GameAreaTileData cTile = this[iIndex];
            this.List.RemoveAt(iIndex);
            return cTile;
        }

		public bool Contains(NWN2GameAreaTileData cTile)
        {	// contains?
            return this.List.Contains(cTile);
        }

		/// <summary>
		/// Returns the first tile in list order whose bounds hold the cell, using X and Y as
		/// inclusive lower limits and Width and Height as exclusive upper limits: bounds (2, 3, 4,
		/// 5) match columns 2 and 3 and rows 3 and 4. The out value is null whenever the result is
		/// false.
		/// </summary>
		public bool FindTile(int iX, int iY, out NWN2GameAreaTileData cOutTile)
		{
			foreach (NWN2GameAreaTileData cTile in this.List)
			{
				Rectangle cRect = cTile.GetTileBounds();
				
				int iMinX = cRect.X;
				int iMaxX = cRect.Width;
				int iMinY = cRect.Y;
				int iMaxY = cRect.Height;
				
				if (iX >= iMinX && iX < iMaxX &&
					iY >= iMinY && iY < iMaxY)
				{
					cOutTile = cTile;
					return true;
				}
			}

			cOutTile = null;
			return false;
		}

		/// <summary>
		/// Clears the collection and fills a width by height grid whose tiles all use the row of
		/// cRef, telling the display manager of each placement.
		/// </summary>
		public void FillWithTile(TwoDAReference cRef, int iWidth, int iHeight)
		{
			this.m_iWidth = iWidth;
			this.m_iHeight = iHeight;
			this.List.Clear();
			
			for ( int iY=0; iY < this.m_iHeight; ++iY )
			{
				for ( int iX=0; iX < this.m_iWidth; ++iX )
				{
					NWN2GameAreaTileData cTile = new NWN2GameAreaTileData(this.Area);
					cTile.HasWalkmesh = true;
					cTile.HasBeenPlaced = true;
					cTile.MetaTile = false;
					cTile.TileXPosition = iX;
					cTile.TileYPosition = iY;
					// Each tile gets its own new reference with only the Row copied, so no tile
					// shares cRef itself.
					cTile.Appearance = new TwoDAReference("tiles", "STRING_REF", true);
					cTile.Appearance.Row = cRef.Row;
					// Cell (2, 1) lands at 2 tile widths plus half a tile width in X and 1 tile
					// width plus half in Y, the centre of that cell.
					cTile.Position = (Vector3Ser)new Vector3(iX * NWN2GameAreaTileData.TILE_WIDHT + (NWN2GameAreaTileData.TILE_WIDHT / 2), iY * NWN2GameAreaTileData.TILE_WIDHT + (NWN2GameAreaTileData.TILE_WIDHT / 2), 0.0f);
					cTile.Variation = 0;
					
					this.Add(cTile);
					NWN2GameAreaTileData.AppearanceChanged(cTile, true, true);
					cTile.CreateDefaultHookedItems();

					NWN2NetDisplayManager.Instance.HandleTilePlaced(cTile);
				} 
			}
		}

		/// <summary>
		/// Removes the tile from the display and from Area.Tiles, not from this instance directly,
		/// then fills every cell its bounds covered with a fresh tile using the row of cRef.
		/// </summary>
		public void DeleteTile(NWN2GameAreaTileData cTile, TwoDAReference cRef)
		{
			Rectangle cRect = cTile.GetTileBounds();
			
			int iStartX = cRect.X;
			int iWidth = cRect.Width;
			int iStartY = cRect.Y;
			int iHeight = cRect.Height;

			((NetDisplayManager)NWN2NetDisplayManager.Instance).RemoveObject(((NetDisplayManager)NWN2NetDisplayManager.Instance).Objects.GetObjectByTag(cTile));

			this.Area.Tiles.Remove(cTile);
			
			for ( int iY=iStartY; iY < iHeight; ++iY )
			{
				for ( int iX=iStartX; iX < iWidth; ++iX )
				{
					NWN2GameAreaTileData cNewTile = new NWN2GameAreaTileData(this.Area);
					cNewTile.Position = (Vector3Ser)new Vector3(iX * NWN2GameAreaTileData.TILE_WIDHT + (NWN2GameAreaTileData.TILE_WIDHT / 2), iY * NWN2GameAreaTileData.TILE_WIDHT + (NWN2GameAreaTileData.TILE_WIDHT / 2), 0.0f);
					cNewTile.TileXPosition = iX;
					cNewTile.TileYPosition = iY;
					cNewTile.Appearance = new TwoDAReference("tiles", "STRING_REF", true);
					cNewTile.Appearance.Row = cRef.Row;
					this.Area.Tiles.Add(cNewTile);
					NWN2GameAreaTileData.AppearanceChanged(cNewTile, true, true);
				} 
			}
		}
		
		/// <summary>
		/// Tiles whose position lies at or past the new extent in world units are dropped, then
		/// every cell outside the old width or height gets a default-appearance tile. A 4 by 4 grid
		/// resized to 6 by 3 loses row 3 and gains columns 4 and 5 in rows 0 to 2.
		/// </summary>
		public void Resize(int iWidth, int iHeight)
		{
			float fNewWidth = iWidth * NWN2GameAreaTileData.TILE_WIDHT;
			float fNewHeight = iHeight * NWN2GameAreaTileData.TILE_WIDHT;
			// Tiles are gathered first and removed afterwards so the index loop never walks a list
			// that shrinks under it.
			ArrayList cRemoveList = new ArrayList();
			
			for ( int iTile = 0; iTile < this.List.Count; ++iTile )
			{
				NWN2GameAreaTileData cTile = this.List[iTile] as NWN2GameAreaTileData;
				if (cTile.Position.X >= fNewWidth ||
					cTile.Position.Y >= fNewHeight)
				{
					cRemoveList.Add(cTile);
				}
			}
			
			foreach ( NWN2GameAreaTileData cTile in cRemoveList )
			{
				this.List.Remove(cTile);
			}
			
			for ( int iY=0; iY < iHeight; ++iY )
			{
				for ( int iX=0; iX < iWidth; ++iX )
				{
					if ( iX >= this.m_iWidth ||
						 iY >= this.m_iHeight )
					{
						NWN2GameAreaTileData cTile = new NWN2GameAreaTileData(this.Area);
						cTile.Position = (Vector3Ser)new Vector3(iX * NWN2GameAreaTileData.TILE_WIDHT + (NWN2GameAreaTileData.TILE_WIDHT / 2), iY * NWN2GameAreaTileData.TILE_WIDHT + (NWN2GameAreaTileData.TILE_WIDHT / 2), 0.0f);
						cTile.Appearance = new TwoDAReference("tiles", "STRING_REF", true);
						cTile.Appearance.Row = NWN2GameAreaTileData.ms_cDefaultAppearance.Row;
						
						this.Add(cTile);
					}
				}
			}
			
			this.m_iWidth = iWidth;
			this.m_iHeight = iHeight;
		}
		
		/// <summary>
		/// Positive counts add and negative counts remove tiles on each edge, with west and south
		/// on the origin side. Positive west and south counts first shift every tile away from the
		/// origin; the west and south changes then run, updating width and height; negative west
		/// and south counts shift tiles back; east and north changes come last. With a 4 wide grid,
		/// iWest 2 moves tiles right two tile widths, fills columns 0 and 1 and makes the width 6;
		/// iEast 1 then adds column 6.
		/// </summary>
		public void Resize(int iWidth, int iHeight, int iNorth, int iEast, int iSouth, int iWest)
		{
			// offset current tiles before adding new ones
			float fOffsetX = 0.0f;
			float fOffsetY = 0.0f;
			if (iWest > 0 )
				fOffsetX = iWest * NWN2GameAreaTileData.TILE_WIDHT;
			if (iSouth > 0 )
				fOffsetY = iSouth * NWN2GameAreaTileData.TILE_WIDHT;
			foreach(NWN2GameAreaTileData tile in this.List)
			{
				tile.Position = (Vector3Ser)((Vector3)tile.Position + new Vector3(fOffsetX, fOffsetY, 0.0f));
			}

			// update the values
			// add west tiles
			if (iWest > 0)
			{
				// Subtracting Min(iSouth, 0) adds the size of a negative south change, so iHeight
				// 5 with iSouth -2 fills 7 rows.
				for ( int iY=0; iY < iHeight - System.Math.Min(iSouth, 0); ++iY )
				{
					for ( int iX=0; iX < iWest; ++iX )
					{
						NWN2GameAreaTileData cTile = new NWN2GameAreaTileData(this.Area);
						cTile.Position = (Vector3Ser)new Vector3(iX * NWN2GameAreaTileData.TILE_WIDHT + (NWN2GameAreaTileData.TILE_WIDHT / 2), iY * NWN2GameAreaTileData.TILE_WIDHT + (NWN2GameAreaTileData.TILE_WIDHT / 2), 0.0f);
						cTile.Appearance = new TwoDAReference("tiles", "STRING_REF", true);
						cTile.Appearance.Row = NWN2GameAreaTileData.ms_cDefaultAppearance.Row;
						this.Add(cTile);
					} 
				}
			}
			// remove west tiles
			else if (iWest < 0)
			{
				for ( int iY=0; iY < this.m_iHeight + System.Math.Max(iSouth, 0); ++iY )
				{
					for ( int iX = System.Math.Abs(iWest)-1; iX >=0 ; --iX )
					{
						NWN2GameAreaTileData cTile = null;
						FindTile(iX, iY, out cTile);
						if (cTile != null)
							this.Remove(cTile);
					} 
				}
			}
			this.m_iWidth += iWest;

			// add south tiles
			if (iSouth > 0)
			{
				// With iWest 2 and a width of 6 the south rows go under columns 2 to 5; with iWest
				// -1 and a width of 3 they go under columns 1 to 3, the columns left before the
				// later shift back.
				for ( int iX = System.Math.Abs(iWest); iX < this.m_iWidth + System.Math.Max(-iWest, 0); ++iX )
				{
					for ( int iY=0; iY < iSouth; ++iY )
					{
						NWN2GameAreaTileData cTile = new NWN2GameAreaTileData(this.Area);
						cTile.Position = (Vector3Ser)new Vector3(iX * NWN2GameAreaTileData.TILE_WIDHT + (NWN2GameAreaTileData.TILE_WIDHT / 2), iY * NWN2GameAreaTileData.TILE_WIDHT + (NWN2GameAreaTileData.TILE_WIDHT / 2), 0.0f);
						cTile.Appearance = new TwoDAReference("tiles", "STRING_REF", true);
						cTile.Appearance.Row = NWN2GameAreaTileData.ms_cDefaultAppearance.Row;
						this.Add(cTile);
					} 
				}
			}
			// remove south tiles
			else if (iSouth < 0)
			{
				// Tiles have not yet been shifted back after a west removal, so column indexes are
				// offset by the number of removed west columns.
				int iOffset = System.Math.Max(-iWest, 0);
				for ( int iX = 0; iX < this.m_iWidth; ++iX )
				{
					for ( int iY=System.Math.Abs(iSouth)-1; iY >= 0; --iY )
					{
						NWN2GameAreaTileData cTile = null;
						FindTile(iX+iOffset, iY, out cTile);
						if (cTile != null)
							this.Remove(cTile);
					} 
				}
			}
			this.m_iHeight += iSouth;

			// Negative west and south counts now move every remaining tile toward the origin by
			// that many tile widths.
			fOffsetX = 0.0f;
			fOffsetY = 0.0f;
			if (iWest < 0 )
				fOffsetX = iWest * NWN2GameAreaTileData.TILE_WIDHT;
			if (iSouth < 0 )
				fOffsetY = iSouth * NWN2GameAreaTileData.TILE_WIDHT;
			foreach(NWN2GameAreaTileData tile in this.List)
			{
				tile.Position = (Vector3Ser)((Vector3)tile.Position + new Vector3(fOffsetX, fOffsetY, 0.0f));
			}

			// east only
			if (iEast > 0)
			{
				for ( int iY=0; iY < this.m_iHeight; ++iY )
				{
					for ( int iX = this.m_iWidth; iX < this.m_iWidth + iEast; ++iX )
					{
						NWN2GameAreaTileData cTile = new NWN2GameAreaTileData(this.Area);
						cTile.Position = (Vector3Ser)new Vector3(iX * NWN2GameAreaTileData.TILE_WIDHT + (NWN2GameAreaTileData.TILE_WIDHT / 2), iY * NWN2GameAreaTileData.TILE_WIDHT + (NWN2GameAreaTileData.TILE_WIDHT / 2), 0.0f);
						cTile.Appearance = new TwoDAReference("tiles", "STRING_REF", true);
						cTile.Appearance.Row = NWN2GameAreaTileData.ms_cDefaultAppearance.Row;
						this.Add(cTile);
					} 
				}
			}
			else if (iEast < 0)
			{
				for ( int iY=0; iY < this.m_iHeight; ++iY )
				{
					// Clears from the last column down to width plus iEast, so width 7 with iEast
					// -2 clears columns 6 and 5.
					for ( int iX = this.m_iWidth-1; iX >= (this.m_iWidth + iEast); --iX )
					{
						NWN2GameAreaTileData cTile = null;
						FindTile(iX, iY, out cTile);
						if (cTile != null)
							this.List.Remove(cTile);
					} 
				}
			}
			this.m_iWidth += iEast;

			// north only
			if (iNorth > 0)
			{
				for ( int iX = 0; iX < this.m_iWidth; ++iX )
				{
					for ( int iY=this.m_iHeight; iY < this.m_iHeight + iNorth; ++iY )
					{
						NWN2GameAreaTileData cTile = new NWN2GameAreaTileData(this.Area);
						cTile.Position = (Vector3Ser)new Vector3(iX * NWN2GameAreaTileData.TILE_WIDHT + (NWN2GameAreaTileData.TILE_WIDHT / 2), iY * NWN2GameAreaTileData.TILE_WIDHT + (NWN2GameAreaTileData.TILE_WIDHT / 2), 0.0f);
						cTile.Appearance = new TwoDAReference("tiles", "STRING_REF", true);
						cTile.Appearance.Row = NWN2GameAreaTileData.ms_cDefaultAppearance.Row;
						this.Add(cTile);
					} 
				}
			}
			else if (iNorth < 0)
			{
				for ( int iX = 0; iX < this.m_iWidth; ++iX )
				{
					for ( int iY=this.m_iHeight-1; iY >= (this.m_iHeight + iNorth); --iY )
					{
						NWN2GameAreaTileData cTile = null;
						FindTile(iX, iY, out cTile);
						if (cTile != null)
							this.Remove(cTile);
					} 
				}
			}
			this.m_iHeight += iNorth;
		}
        #endregion //Methods
    }
}
