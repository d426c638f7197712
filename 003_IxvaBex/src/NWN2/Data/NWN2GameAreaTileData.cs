using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Numerics;
using OEILocalization;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using DaltaVex.IO.MDB;
using DaltaVex.Utils;
using DaltaVex.TORMERENMath;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Views;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Groups;

namespace IxvaBex.NWN2.Data
{
		/// <summary>
		/// Data for one area tile: which model row it shows (from the tiles or metatiles table),
		/// its variation, rotation, world and grid position, span in cells, tints, UV scrolling and
		/// wall/floor/ceiling textures. Tiles sit on a 9-unit grid, and the texture rows follow the
		/// tileset default unless a texture was picked.
		/// </summary>
		public class NWN2GameAreaTileData : INWN2SituatedInstance, INWN2HookPointContainer

		{

				internal NWN2TintableObjectData m_cTintDataWall = new NWN2TintableObjectData();

				internal NWN2TintableObjectData m_cTintDataFloor = new NWN2TintableObjectData();
				/// <summary>
				/// True means the texture row follows the tileset default and is re-resolved
				/// whenever the appearance changes.
				/// </summary>
				private bool m_UseDefaultFloorTexture = true;
				private bool m_UseDefaultCeilingTexture = true;
				private bool m_UseDefaultWallTexture = true;

				[NonSerialized]
				private PositionChangedHandler m_cPositionChanged;
				[NonSerialized]
				private OrientationChangedHandler m_cOrientationChanged;
				[NonSerialized]
				private LockPropertiesChangedHandler m_cLockPropertiesChanged;
				[NonSerialized]
				[Browsable(false)]
				private NWN2Group m_cGroup;

				public static event PositionChangedHandler StaticPositionChanged;
				public static event OrientationChangedHandler StaticOrientationChanged;
				public static event LockPropertiesChangedHandler StaticLockPropertiesChanged;

				public static event PositionChangedHandler PositionChanged;
				public static event OrientationChangedHandler OrientationChanged;
				public static event LockPropertiesChangedHandler LockPropertiesChanged;
				/// <summary>
				/// This is a public static field, not an event. It is shared by every tile, and
				/// assigning it replaces all earlier handlers.
				/// </summary>
				public static TileAppearanceChangedHandler AppearanceChanged;


				private TileOrientation m_cOrientation;
				private int m_cVariation;
				private bool m_bIsMetaTile;
				/// <summary>
				/// The side of a tile in metres; tile (x, y) covers x * TILE_WIDHT to (x + 1) * TILE_WIDHT.
				/// </summary>
				public const float TILE_WIDHT = 9.0f;

				public static TwoDAReference ms_cDefaultAppearance = null;
				private bool m_bHasWalkmesh;


				[ReadOnly(true)]
				public bool HeightLock
				{
						get { return false; }
						set { }
				}


				[ReadOnly(true)]
				public bool PositionLock
				{
						get { return false; }
						set { }
				}


				[ReadOnly(true)]
				public bool Stackable
				{
						get { return false; }
						set { }
				}


				[ReadOnly(true)]
				RHQuaternion INWN2SituatedInstance.Orientation
				{
						get
						{
								switch (this.Orientation)
								{
										// Rotations are about Z in radians: pi/2, pi and 3pi/2. An
										// enum value outside these four throws.
										case TileOrientation.Normal:
												return RHQuaternion.Identity;
										case TileOrientation.Rotated90:
												return RHQuaternion.RotationZ(1.5707964F);
										case TileOrientation.Rotated180:
												return RHQuaternion.RotationZ(3.1415927F);
										case TileOrientation.Rotated270:
												return RHQuaternion.RotationZ(4.712389F);
										default:
												throw new Exception("Unknown tile orientation");
								}
						}
						set { }
				}


				[Browsable(false)]
				public PositionChangedHandler InstancePositionChanged
				{
						get { return m_cPositionChanged; }
						set { m_cPositionChanged = value; }
				}


				[Browsable(false)]
				public OrientationChangedHandler InstanceOrientationChanged
				{
						get { return m_cOrientationChanged; }
						set { m_cOrientationChanged = value; }
				}


				[Browsable(false)]
				public LockPropertiesChangedHandler InstanceLockPropertiesChanged
				{
						get { return m_cLockPropertiesChanged; }
						set { m_cLockPropertiesChanged = value; }
				}


				/// <summary>
				/// These wrap static events, so assigning through any one tile replaces the handler
				/// for all tiles.
				/// </summary>
				[Browsable(false)]
				public PositionChangedHandler StaticPositionChangedHandler
				{
						get { return StaticPositionChanged; }
						set { StaticPositionChanged = value; }
				}


				[Browsable(false)]
				public OrientationChangedHandler StaticOrientationChangedHandler
				{
						get { return StaticOrientationChanged; }
						set { StaticOrientationChanged = value; }
				}


				[Browsable(false)]
				public LockPropertiesChangedHandler StaticLockPropertiesChangedHandler
				{
						get { return StaticLockPropertiesChanged; }
						set { StaticLockPropertiesChanged = value; }
				}


				[Browsable(false)]
				public NWN2Group Group
				{
						get { return m_cGroup; }
						set { m_cGroup = value; }
				}

				public HookPointCollection HookPoints
				{
						get { return m_cHookPointContainerData.HookPoints; }
						set { m_cHookPointContainerData.HookPoints = value; }
				}

				private PositionChangedHandler m_cHookContainerMoved;

				public PositionChangedHandler HookContainerMoved
				{
						get { return m_cHookContainerMoved; }
						set { m_cHookContainerMoved = value; }
				}

				public NWN2InstanceCollection HookedObjects
				{
						get { return m_cHookedObjects; }
						set { m_cHookedObjects = value; }
				}

				internal TwoDAReference m_cWallTexture = new TwoDAReference("TexturesTileWall", "LABEL", false, -1);

				///This is NWN2's area tile texture selection, by default it is set to the tileset's default, however if the designer selects a new texture from this list, it will override the tileset's default 
				[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Appearance"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2GameAreaTile_WallTexture")]
				public TwoDAReference WallTexture
				{
						set
						{
								// This is a reference comparison. Any different object marks the
								// texture as chosen, so later appearance changes no longer replace
								// it.
								if (this.m_cWallTexture != value)
								{
										m_UseDefaultWallTexture = false; // since they are choosing a new one, they don't want to use the default
										this.m_cWallTexture = value; // set it
										if (AppearanceChanged != null)
										{
												AppearanceChanged(this, true, false); // update the visuals
										}
								}
						}
						get { return this.m_cWallTexture; }
				}

				internal TwoDAReference m_cFloorTexture = new TwoDAReference("TexturesTileFloor", "LABEL", false, -1);

				[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Appearance"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2GameAreaTile_WallTexture")]
				public TwoDAReference FloorTexture
				{
						set
						{
								if (this.m_cFloorTexture != value)
								{
										m_UseDefaultFloorTexture = false; // since they are choosing a new one, they don't want to use the default
										this.m_cFloorTexture = value; // set it
										if (AppearanceChanged != null)
										{
												AppearanceChanged(this, true, false); // update the visuals
										}
								}
						}
						get { return this.m_cFloorTexture; }
				}

				internal TwoDAReference m_cCeilingTexture = new TwoDAReference("TexturesTileCeiling", "LABEL", false, -1);

				[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Appearance"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2GameAreaTile_WallTexture")]
				public TwoDAReference CeilingTexture
				{
						set
						{
								if (this.m_cCeilingTexture != value)
								{
										m_UseDefaultCeilingTexture = false; // since they are choosing a new one, they don't want to use the default
										this.m_cCeilingTexture = value; // set it
										if (AppearanceChanged != null)
										{
												AppearanceChanged(this, true, false); // update the visuals
										}
								}
						}
						get { return this.m_cCeilingTexture; }
				}


				/// <summary>
				/// Tint and scroll changes pass false for bUpdateMesh. Only model and texture
				/// changes ask for a mesh update.
				/// </summary>
				[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Appearance"), NWN2ExportableProperty(NWN2ExportablePropertyType.Tint), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2GameAreaTile_TintFloor"), StartExpanded]
				public OEITintSet TintFloor
				{
						get { return m_cTintDataFloor.Tint; }
						set
						{
								// The old set is unsubscribed before replacement so it no longer
								// triggers redraws of this tile. A null value leaves no
								// subscription.
								if (m_cTintDataFloor.Tint != null)
								{
										m_cTintDataFloor.Tint.TintChanged -= new EventHandler(this.HandleTintChanged);
								}

								m_cTintDataFloor.Tint = value;

								if (m_cTintDataFloor.Tint != null)
								{
										m_cTintDataFloor.Tint.TintChanged += new EventHandler(this.HandleTintChanged);
								}

								if (AppearanceChanged != null)
								{
										AppearanceChanged(this, false, false);
								}
						}
				}

				[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Appearance"), NWN2ExportableProperty(NWN2ExportablePropertyType.Tint), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2GameAreaTile_TintWall"), StartExpanded]
				public OEITintSet TintWall
				{
						get { return m_cTintDataWall.Tint; }
						set
						{
								if (m_cTintDataWall.Tint != null)
								{
										m_cTintDataWall.Tint.TintChanged -= new EventHandler(this.HandleTintChanged);
								}

								m_cTintDataWall.Tint = value;

								if (m_cTintDataWall.Tint != null)
								{
										m_cTintDataWall.Tint.TintChanged += new EventHandler(this.HandleTintChanged);
								}

								if (AppearanceChanged != null)
								{
										AppearanceChanged(this, false, false);
								}
						}
				}

				[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_NWN2GameAreaTile_UVScrollFloor")]
				public OEIUVScrollSet UVScrollFloor
				{
						get { return m_cScrollDataFloor.UVScroll; }
						set
						{
								if (m_cScrollDataFloor.UVScroll != null)
								{
										m_cScrollDataFloor.UVScroll.UVScrollChanged -= new EventHandler(this.HandleUVScrollChanged);
								}

								m_cScrollDataFloor.UVScroll = value;

								if (m_cScrollDataFloor.UVScroll != null)
								{
										m_cScrollDataFloor.UVScroll.UVScrollChanged += new EventHandler(this.HandleUVScrollChanged);
								}

								if (AppearanceChanged != null)
								{
										AppearanceChanged(this, false, false);
								}
						}

				}

				[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_NWN2GameAreaTile_UVScrollWall")]
				public OEIUVScrollSet UVScrollWall
				{
						get { return m_cScrollDataWall.UVScroll; }
						set
						{
								if (m_cScrollDataWall.UVScroll != null)
								{
										m_cScrollDataWall.UVScroll.UVScrollChanged -= new EventHandler(this.HandleUVScrollChanged);
								}

								m_cScrollDataWall.UVScroll = value;

								if (m_cScrollDataWall.UVScroll != null)
								{
										m_cScrollDataWall.UVScroll.UVScrollChanged += new EventHandler(this.HandleUVScrollChanged);
								}

								if (AppearanceChanged != null)
								{
										AppearanceChanged(this, false, false);
								}
						}
				}


				[Browsable(false)]
				public string TileModelName
				{
						get
						{
								if (!MetaTile)
								{
										TwoDAFile cWang = TwoDAManager.Instance.Get("tiles");
										TwoDAColumn cTileTypeColumn = cWang.Columns["TILE_TYPE"];
										TwoDAColumn cTilesetColumn = cWang.Columns["TILESET"];

										// Plain tile models end in the 1-based variation as two
										// digits. Variation 0 gives the suffix "01". Meta tile
										// names have no variation part.
										return "TL_" + cTilesetColumn[Appearance.Row] + "_" + cTileTypeColumn[Appearance.Row] + "_" + (this.Variation + 1).ToString("00");
								}

								TwoDAFile cWang2 = TwoDAManager.Instance.Get("metatiles");
								TwoDAColumn cTileNameColumn = cWang2.Columns["NAME"];
								TwoDAColumn cTilesetColumn2 = cWang2.Columns["TILESET"];

								return "TL_" + cTilesetColumn2[Appearance.Row] + "_" + cTileNameColumn[Appearance.Row];
						}
				}

				[ReadOnly(true)]
				public TwoDAReference Appearance
				{
						get
						{
								return m_cAppearance;
						}
						set
						{
								m_cAppearance = value;

								// MetaTile must already be set, because it picks the table the row
								// is read from. CopyTile and LoadFromGFFStruct set it first.
								if (!MetaTile)
								{
										// We change the appearance, which may change the numvariations
										TwoDAColumn cVariationColumn = TwoDAManager.Instance.Get("tiles").Columns["VARIATIONS"];

										// If the column does not parse, the error is shown and the
										// previous variation count stays.
										try
										{
												m_cNumVariations = Int32.Parse(cVariationColumn[m_cAppearance.Row], NumberFormatInfo.InvariantInfo);
										}
										catch (Exception e)
										{
												MessageBox.Show(e.ToString());
										}

										// The current variation is clamped so that TileModelName
										// does not name a variation the new row lacks.
										if (m_cVariation >= m_cNumVariations)
										{
												m_cVariation = m_cNumVariations - 1;
										}
										// Plain tiles always span one cell. Only meta tiles take
										// their span from the X and Y columns.
										m_iWidth = 1;
										m_iHeight = 1;
								}
								else
								{
										TwoDAFile cWang = TwoDAManager.Instance.Get("metatiles");

										TwoDAColumn cTileWidthColumn = cWang.Columns["X"];
										TwoDAColumn cTileHeightColumn = cWang.Columns["Y"];

										try
										{
												m_iWidth = Int32.Parse(cTileWidthColumn[m_cAppearance.Row], NumberFormatInfo.InvariantInfo);
												m_iHeight = Int32.Parse(cTileHeightColumn[m_cAppearance.Row], NumberFormatInfo.InvariantInfo);
										}
										catch (Exception e)
										{
												MessageBox.Show(e.ToString());
										}
								}

								// Textures that have no row, or that still follow the default, are
								// re-resolved for the new tileset. A texture picked through the
								// setters keeps its row.
								if (this.WallTexture.Row < 0 || (m_UseDefaultWallTexture == true))
								{
										m_cWallTexture.Row = FindDefaultTexture("TexturesTileWall");
										m_UseDefaultWallTexture = true; // since they didn't select one, they want to use the default 
								}

								if (this.FloorTexture.Row < 0 || (m_UseDefaultFloorTexture == true))
								{
										m_cFloorTexture.Row = FindDefaultTexture("TexturesTileFloor");
										m_UseDefaultFloorTexture = true; // since they didn't select one, they want to use the default 
								}

								if (this.CeilingTexture.Row < 0 || (m_UseDefaultCeilingTexture == true))
								{
										m_cCeilingTexture.Row = FindDefaultTexture("TexturesTileCeiling");
										m_UseDefaultCeilingTexture = true; // since they didn't select one, they want to use the default 
								}

								if ((AppearanceChanged != null))
								{
										AppearanceChanged(this, true, false);
								}

								// The model name depends on the appearance, so attachment points
								// are reloaded from the new model.
								UpdateHookPoints(false);
						}
				}

				[ReadOnly(true)]
				public int Variation
				{
						get { return m_cVariation; }
						set
						{
								// Out-of-range values wrap instead of failing, so stepping past
								// either end cycles. With 3 variations, -1 gives 2 and 3 gives 0.
								// Any value at or past the end also gives 0, since this is not a
								// modulo.
								if (value < 0)
								{
										m_cVariation = m_cNumVariations - 1;
								}
								else if (value >= m_cNumVariations)
								{
										m_cVariation = 0;
								}
								else
								{
										m_cVariation = value;
								}

								if ((AppearanceChanged != null))
								{
										AppearanceChanged(this, true, false);
								}

								UpdateHookPoints(false);
						}
				}

				[ReadOnly(true)]
				public TileOrientation Orientation
				{
						get { return this.m_cOrientation; }
						set
						{
								// The old rotation is read before the field changes, so the event
								// carries both the old and the new value.
								RHQuaternion cOrientation = ((INWN2SituatedInstance)this).Orientation;

								this.m_cOrientation = value;

								if ((AppearanceChanged != null))
								{
										AppearanceChanged(this, true, false);
								}

								if (OrientationChanged != null)
								{
										OrientationChanged(this, new OrientationChangedEventArgs(cOrientation, ((INWN2SituatedInstance)this).Orientation));
								}
						}
				}

				private Vector3 m_cPosition = new Vector3(0.0F, 0.0F, 0.0F);
				private Guid m_cGuid = Guid.NewGuid();


				[ReadOnly(true), TypeConverter(typeof(Vector3TypeConverter))]
				public Vector3Ser Position
				{
						get { return (Vector3Ser)m_cPosition; }
						set
						{
								Vector3 old_pos = m_cPosition;
								m_cPosition = (Vector3)value;
								// Floor rather than a cast, so negative coordinates map to the
								// cell below. Example: X=20.5 gives column 2, and X=-0.5 gives -1,
								// not 0.
								this.TileXPosition = (int)Math.Floor((Position.X / 9));
								this.TileYPosition = (int)Math.Floor((Position.Y / 9));

								if (InstancePositionChanged != null)
								{
										// HeightLock is always false, so this flag is always true
										// here. PositionNoSnap passes false instead.
										InstancePositionChanged(this, new PositionChangedEventArgs(old_pos, m_cPosition, !this.HeightLock));
								}

								if (StaticPositionChanged != null)
								{
										StaticPositionChanged(this, new PositionChangedEventArgs(old_pos, m_cPosition, !this.HeightLock));
								}

								if (this.m_cHookContainerMoved != null)
								{
										this.m_cHookContainerMoved(this, new PositionChangedEventArgs(old_pos, m_cPosition, false));
								}
						}
				}

				[ReadOnly(true), TypeConverter(typeof(Vector3TypeConverter))]
				public Vector3Ser PositionNoSnap
				{
						get { return Position; }
						set
						{
								Vector3 old_pos = m_cPosition;
								m_cPosition = (Vector3)value;
								this.TileXPosition = (int)Math.Floor((Position.X / 9));
								this.TileYPosition = (int)Math.Floor((Position.Y / 9));

								if (InstancePositionChanged != null)
								{
										InstancePositionChanged(this, new PositionChangedEventArgs(old_pos, m_cPosition, false));
								}

								if (StaticPositionChanged != null)
								{
										StaticPositionChanged(this, new PositionChangedEventArgs(old_pos, m_cPosition, false));
								}

								if (this.m_cHookContainerMoved != null)
								{
										this.m_cHookContainerMoved(this, new PositionChangedEventArgs(old_pos, m_cPosition, false));
								}
						}
				}


				private TwoDAReference m_cAppearance = new TwoDAReference("tiles", "STRING_REF", true);
				private int m_cNumVariations = 1;


				[ReadOnly(true)]
				public int NumVariations
				{
						get { return m_cNumVariations; }
				}


				[ReadOnly(true)]
				public bool HasWalkmesh
				{
						get { return m_bHasWalkmesh; }
						set { m_bHasWalkmesh = value; }
				}

				private NWN2HookPointContainerData m_cHookPointContainerData = new NWN2HookPointContainerData();
				private NWN2InstanceCollection m_cHookedObjects = new NWN2InstanceCollection();
				private NWN2UVScrollableObjectData m_cScrollDataWall = new NWN2UVScrollableObjectData();
				private NWN2UVScrollableObjectData m_cScrollDataFloor = new NWN2UVScrollableObjectData();



				[ReadOnly(true)]
				public bool HasBeenPlaced
				{
						get { return m_bHasBeenPlaced; }
						set { m_bHasBeenPlaced = value; }
				}


				[ReadOnly(true)]
				public Guid ObjectID
				{
						get { return m_cGuid; }
						set { m_cGuid = value; }
				}


				private NWN2GameArea m_cArea;

				[ReadOnly(true), TypeConverter(typeof(ToStringTypeConverter))]
				public NWN2GameArea Area
				{
						get { return m_cArea; }
						set { m_cArea = value; }
				}


				private int m_iXPosition;
				private int m_iYPosition;
				private int m_iWidth = 1;
				private int m_iHeight = 1;
				private bool m_bHasBeenPlaced;


				[ReadOnly(true)]
				public int TileXPosition
				{
						get { return m_iXPosition; }
						set { m_iXPosition = value; }
				}


				[ReadOnly(true)]
				public int TileYPosition
				{
						get { return m_iYPosition; }
						set { m_iYPosition = value; }
				}


				[ReadOnly(true)]
				public int TileWidth
				{
						get { return m_iWidth; }
						set { m_iWidth = value; }
				}


				[ReadOnly(true)]
				public int TileHeight
				{
						get { return m_iHeight; }
						set { m_iHeight = value; }
				}


				[ReadOnly(true)]
				public bool MetaTile
				{
						get { return m_bIsMetaTile; }
						set { m_bIsMetaTile = value; }
				}


				/// <summary>
				/// bUpdateMesh is true for model, variation, rotation and texture changes. Every
				/// call in this class passes false for bUpdateWalkmesh.
				/// </summary>
				public delegate void TileAppearanceChangedHandler(NWN2GameAreaTileData cTemplate, bool bUpdateMesh, bool bUpdateWalkmesh);


				public NWN2GameAreaTileData(NWN2GameArea cArea)
				{
						if (ms_cDefaultAppearance != null) // Prevent the area from showing up blank to start with...
						{
								m_cAppearance.RowWORD = ms_cDefaultAppearance.RowWORD;
						}

						Area = cArea;

						// The default sets built by the field initialisers are subscribed here.
						// The property setters handle any later replacement.
						m_cTintDataFloor.Tint.TintChanged += new EventHandler(this.HandleTintChanged);
						m_cTintDataWall.Tint.TintChanged += new EventHandler(this.HandleTintChanged);

						m_cScrollDataFloor.UVScroll.UVScrollChanged += new EventHandler(this.HandleUVScrollChanged);
						m_cScrollDataWall.UVScroll.UVScrollChanged += new EventHandler(this.HandleUVScrollChanged);


						// This makes sure the row stored is not -1, but rather pointing to some legitimate strref
						m_cWallTexture.Row = FindDefaultTexture("TexturesTileWall");
						m_cFloorTexture.Row = FindDefaultTexture("TexturesTileFloor");
						m_cCeilingTexture.Row = FindDefaultTexture("TexturesTileCeiling");
				}

				public void CopyTile(NWN2GameAreaTileData srcTile)
				{
						// The order matters. MetaTile picks the table used by the Appearance
						// setter, and Appearance sets the variation count that the Variation
						// setter wraps against.
						this.MetaTile = srcTile.MetaTile;
						this.TileXPosition = srcTile.TileXPosition;
						this.TileYPosition = srcTile.TileYPosition;

						TwoDAReference tileRef = null;
						if (!srcTile.MetaTile)
						{
								tileRef = new TwoDAReference("tiles", "STRING_REF", true);
						}
						else
						{
								tileRef = new TwoDAReference("metatiles", "STRING_REF", true);
						}
						tileRef.RowWORD = srcTile.Appearance.RowWORD;


						this.Appearance = tileRef;
						// The Position setter recomputes the grid cell from the world position,
						// replacing the values copied above.
						this.Position = srcTile.Position;
						this.Orientation = srcTile.Orientation;
						this.Variation = srcTile.Variation;
						// CopyFrom fills the existing tint sets, so the change subscriptions made
						// in the constructor stay in place.
						this.TintWall.CopyFrom(srcTile.TintWall);
						this.TintFloor.CopyFrom(srcTile.TintFloor);
						this.UVScrollFloor = new OEIUVScrollSet(srcTile.UVScrollFloor.U, srcTile.UVScrollFloor.V, srcTile.UVScrollFloor.Scroll);
						this.UVScrollWall = new OEIUVScrollSet(srcTile.UVScrollWall.U, srcTile.UVScrollWall.V, srcTile.UVScrollWall.Scroll);
						this.WallTexture = new TwoDAReference("TexturesTileWall", "LABEL", false, srcTile.WallTexture.Row);
						this.FloorTexture = new TwoDAReference("TexturesTileFloor", "LABEL", false, srcTile.FloorTexture.Row);
						this.CeilingTexture = new TwoDAReference("TexturesTileCeiling", "LABEL", false, srcTile.CeilingTexture.Row);
						// The texture setters above clear the use-default flags whenever the
						// reference differs. Copying the flags afterwards restores the source
						// tile's choice.
						this.m_UseDefaultCeilingTexture = srcTile.m_UseDefaultCeilingTexture;
						this.m_UseDefaultFloorTexture = srcTile.m_UseDefaultFloorTexture;
						this.m_UseDefaultWallTexture = srcTile.m_UseDefaultWallTexture;
				}


				/// <summary>
				/// This sets the world position only. The grid cell is not recomputed and no
				/// position event is raised.
				/// </summary>
				public void SyncPosition(Vector3 cPosition)
				{
						m_cPosition = cPosition;
				}


				public void LoadHookPoints()
				{
						UpdateHookPoints(false);
				}


				public void CreateDefaultHookedItems()
				{
						UpdateHookPoints(true);
				}

				private void HandleTintChanged(object sender, EventArgs e)
				{
						if (AppearanceChanged != null)
						{
								AppearanceChanged(this, false, false);	// Tells the touchup window to reapply itself
						}
				}

				private void HandleUVScrollChanged(object sender, EventArgs e)
				{
						if (AppearanceChanged != null)
						{
								AppearanceChanged(this, false, false);	// Tells the touchup window to reapply itself
						}
				}


				public void UpdateHookPoints(bool bCreateDoors)
				{
						TwoDAFile cWang = TwoDAManager.Instance.Get("tiles");
						string sTileModelName = TileModelName;

						// The list is cleared first so that a reload does not duplicate points. An
						// empty model name leaves the tile with none.
						this.HookPoints.Clear();

						if (sTileModelName == string.Empty)
						{
								return;
						}

						// Only hook-point packets are requested. Other packet types in the model
						// are skipped by the cast check.
						using (MDBFile cMDBFile = new MDBFile(new OEIResRef(sTileModelName), MDBFileLoadFlags.ExternalReference, new FourCC[] { FourCC.HookPointType }))
						{
								foreach (MDBPacket cPacket in cMDBFile.Packets)
								{
										MDBHookPoint cHook = cPacket as MDBHookPoint;

										if (cHook != null)
										{
												OEIHookPoint cOEIHook = new OEIHookPoint(cHook);
												this.HookPoints.Add(cOEIHook);
										}
								}
						}

						if (bCreateDoors)
						{
								// This runs only for CreateDefaultHookedItems. A plain reload must
								// not add a second set of hooked items.
								NWN2TemplateUtils.CreateDefaultHookedItems(this, cWang, Appearance.Row);   // Should only be called when making new tile
						}
				}


				public void SaveToGFFStruct(GFFStruct cStruct)
				{
						// MetaTile is written as 0 or 1. LoadFromGFFStruct treats any value other
						// than 1 as false.
						cStruct.Fields.Add(GFFField.CreateGFFField("MetaTile", System.Convert.ToInt32(m_bIsMetaTile)));
						cStruct.Fields.Add(GFFField.CreateGFFField("Appearance", m_cAppearance.RowWORD));
						cStruct.Fields.Add(GFFField.CreateGFFField("Variation", m_cVariation));

						GFFStruct cVector3 = GFFStruct.SaveVector3(m_cPosition, "x", "y", "z");
						cStruct.Fields.Add(GFFField.CreateGFFField("Position", cVector3));

						cStruct.Fields.Add(GFFField.CreateGFFField("Orientation", (int)m_cOrientation));
						cStruct.Fields.Add(GFFField.CreateGFFField("GUID", m_cGuid.ToByteArray()));

						GFFStruct wallTintStruct = new GFFStruct();
						m_cTintDataWall.SaveIntoGFFStruct(wallTintStruct);
						cStruct.Fields.Add(GFFField.CreateGFFField("WallTint", wallTintStruct));

						GFFStruct floorTintStruct = new GFFStruct();
						m_cTintDataFloor.SaveIntoGFFStruct(floorTintStruct);
						cStruct.Fields.Add(GFFField.CreateGFFField("FloorTint", floorTintStruct));

						GFFStruct wallScrollStruct = new GFFStruct();
						m_cScrollDataWall.SaveIntoGFFStruct(wallScrollStruct);
						cStruct.Fields.Add(GFFField.CreateGFFField("WallScroll", wallScrollStruct));

						GFFStruct floorScrollStruct = new GFFStruct();
						m_cScrollDataFloor.SaveIntoGFFStruct(floorScrollStruct);
						cStruct.Fields.Add(GFFField.CreateGFFField("FloorScroll", floorScrollStruct));

						// the textures might have changed, so lets save them
						cStruct.Fields.Add(GFFField.CreateGFFField("WallTexture", WallTexture.Row));
						cStruct.Fields.Add(GFFField.CreateGFFField("FloorTexture", FloorTexture.Row));
						cStruct.Fields.Add(GFFField.CreateGFFField("CeilingTexture", CeilingTexture.Row));
				}


				public void LoadFromGFFStruct(GFFStruct cStruct)
				{
						// MetaTile is read before Appearance is assigned, because the Appearance
						// setter reads it to pick its table.
						m_bIsMetaTile = (cStruct.GetIntSafe("MetaTile", 0) == 1);
						m_cAppearance.RowWORD = cStruct.GetWordSafe("Appearance", 0);
						// Re-assigning the same reference runs the setter, which recomputes the
						// variation count, span, default textures and attachment points.
						Appearance = m_cAppearance;
						// The saved variation goes straight to the field, bypassing the wrap in
						// the Variation setter.
						m_cVariation = cStruct.GetIntSafe("Variation", 0);
						GFFStruct cVector3 = cStruct.GetStructSafe("Position");
						// Through the property, this sets the grid cell and raises the position
						// events.
						Position = (Vector3Ser)GFFStruct.GetVector3(cVector3, "x", "y", "z");
						// The field is set directly, so no orientation or appearance event is
						// raised for the loaded rotation.
						m_cOrientation = (TileOrientation)cStruct.GetIntSafe("Orientation", 0);

						// Without a saved GUID, the tile keeps the GUID generated when it was
						// constructed.
						if (cStruct.Contains("GUID"))
						{
								m_cGuid = new Guid(cStruct["GUID"].Value as byte[]);
						}

						if (TileModelName != "TL_SI_RRRR_01")
						{
								this.HasBeenPlaced = true;
						}

						// CON-104906 - Tile will now always be assumed to have a walkmesh, to remove things
						// like the "float tile" warning when you place a new tile.
						this.HasWalkmesh = true;

						if (m_bIsMetaTile)
						{
								TwoDAFile cMetaTilesFile = TwoDAManager.Instance.Get("metatiles");

								TwoDAColumn cTileWidthColumn = cMetaTilesFile.Columns["X"];
								TwoDAColumn cTileHeightColumn = cMetaTilesFile.Columns["Y"];

								try
								{
										m_iWidth = Int32.Parse(cTileWidthColumn[m_cAppearance.Row], NumberFormatInfo.InvariantInfo);
										m_iHeight = Int32.Parse(cTileHeightColumn[m_cAppearance.Row], NumberFormatInfo.InvariantInfo);
								}
								catch (Exception e)
								{
										MessageBox.Show(e.ToString());
								}
						}
						else
						{
								m_iWidth = 1;
								m_iHeight = 1;
						}

						TileXPosition = (int)Math.Floor((Position.X / 9));
						TileYPosition = (int)Math.Floor((Position.Y / 9));

						GFFStruct cWallTint = cStruct.GetStructSafe("WallTint");
						m_cTintDataWall.LoadFromGFFStruct(cWallTint);

						GFFStruct cFloorTint = cStruct.GetStructSafe("FloorTint");
						m_cTintDataFloor.LoadFromGFFStruct(cFloorTint);

						GFFStruct cWallScroll = cStruct.GetStructSafe("WallScroll");
						m_cScrollDataWall.LoadFromGFFStruct(cWallScroll);

						GFFStruct cFloorScroll = cStruct.GetStructSafe("FloorScroll");
						m_cScrollDataFloor.LoadFromGFFStruct(cFloorScroll);

						// The rows are written straight into the references, bypassing the
						// setters, so the use-default flags keep whatever the Appearance
						// assignment above left. A missing field gives -1, which triggers the
						// default lookup below.
						this.WallTexture.Row = cStruct.GetIntSafe("WallTexture", -1);
						this.FloorTexture.Row = cStruct.GetIntSafe("FloorTexture", -1);
						this.CeilingTexture.Row = cStruct.GetIntSafe("CeilingTexture", -1);

						if (this.WallTexture.Row < 0)
						{ // not a valid texture, use the default
								m_cWallTexture.Row = FindDefaultTexture("TexturesTileWall");
								m_UseDefaultWallTexture = true; // since they didn't select one, they want to use the default                                
						}
						if (this.FloorTexture.Row < 0)
						{ // not a valid texture, use the default
								m_cFloorTexture.Row = FindDefaultTexture("TexturesTileFloor");
								m_UseDefaultFloorTexture = true; // since they didn't select one, they want to use the default                                
						}
						if (this.CeilingTexture.Row < 0)
						{ // not a valid texture, use the default
								m_cCeilingTexture.Row = FindDefaultTexture("TexturesTileCeiling");
								m_UseDefaultCeilingTexture = true; // since they didn't select one, they want to use the default                                
						}
				}

				/// <summary>
				/// Helper method for getting the correct default texture for the wall (2da for walls has defaults throughout for different tilesets, etc)
				/// </summary>
				/// <param name="TwoDAName">the 2da name to search</param>
				/// <returns>the row number of the default for this tileset</returns>
				private int FindDefaultTexture(string TwoDAName)
				{
						TwoDAFile cTextureFile = TwoDAManager.Instance.Get(TwoDAName);
						TwoDAFile cTilesFile = null;
						if (!this.MetaTile)
						{
								cTilesFile = TwoDAManager.Instance.Get("tiles");
						}
						else
						{
								cTilesFile = TwoDAManager.Instance.Get("metatiles");
						}

						if (cTextureFile == null || cTilesFile == null)
						{
								return 0;
						}

						TwoDAColumn cTextureTilesetColumn = cTextureFile.Columns["TileSetID"];
						TwoDAColumn cTextureDefaultsColumn = cTextureFile.Columns["DEFAULT"];

						TwoDAColumn cTilesTilesetColumn = cTilesFile.Columns["TILESET"];
						if (cTilesTilesetColumn == null)
						{
								return 0;
						}

						for (int i = 0; i < cTextureTilesetColumn.Count; i++)
						{
								if (cTextureDefaultsColumn[i].ToUpperInvariant() == "YES")
								{
										if (cTextureTilesetColumn[i].ToUpperInvariant().Equals(cTilesTilesetColumn[Appearance.Row].ToUpperInvariant()))
										{
												return i;
										}
								}
						}
						return 0;
				}

				public Rectangle GetTileBounds()
				{
						Rectangle cBounds = new Rectangle();

						switch (Orientation)
						{
								case TileOrientation.Normal:
										cBounds.X = TileXPosition;
										cBounds.Y = TileYPosition;
										// Width and Height receive the far edge (start plus span),
										// not the span. Example: X=3, TileWidth=2 gives Width=5.
										cBounds.Width = cBounds.X + TileWidth;
										cBounds.Height = cBounds.Y + TileHeight;
										break;
								// The anchor cell becomes the far corner, so the start is pulled
								// back by the span and the spans swap. Example: a 2x3 tile at
								// (10,4) gives X=8, Y=4, Width=11, Height=6.
								case TileOrientation.Rotated270:
										cBounds.X = TileXPosition - TileHeight + 1;
										cBounds.Y = TileYPosition;
										cBounds.Width = cBounds.X + TileHeight;
										cBounds.Height = cBounds.Y + TileWidth;
										break;
								// Both starts are pulled back. Example: a 2x3 tile at (10,4) gives
								// X=9, Y=2, Width=11, Height=4.
								case TileOrientation.Rotated180:
										cBounds.X = TileXPosition - TileWidth + 1;
										cBounds.Y = TileYPosition - TileHeight + 1;
										cBounds.Width = cBounds.X + TileWidth;
										cBounds.Height = cBounds.Y + TileHeight;
										break;
								case TileOrientation.Rotated90:
										cBounds.X = TileXPosition;
										cBounds.Y = TileYPosition - TileWidth + 1;
										cBounds.Width = cBounds.X + TileHeight;
										cBounds.Height = cBounds.Y + TileWidth;
										break;
						}

						return cBounds;
				}
		}
}
