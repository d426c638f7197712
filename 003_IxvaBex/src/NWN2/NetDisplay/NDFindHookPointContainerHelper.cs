using System;
using System.IO;
using System.Numerics;

using DaltaVex.Utils;
using DaltaVex.TORMERENMath;
using DaltaVex.NetDisplay;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Views;


namespace IxvaBex.NWN2.NetDisplay
{
	/// <summary>
	/// Performs a find hook point operation in NetDisplay and returns the results
	/// </summary>
	public class NDFindHookPointContainerHelper
	{
		private OEIHookPoint m_cFoundHookPoint;
		private OEIHookPoint m_cSnapPointOnHookable; // The hook point on the hookable instance/tile that matches the HookPoint.

		private INWN2HookPointContainer m_cFoundHookPointContainer;
		private NWN2InstanceCollection m_cIgnoreList;
		private NWN2InstanceCollection m_cSelection;

		// There are cases where we want to place a tile next to the one we are over (readhookpoint) because it is not passible to put the mouse ABOVE the tile hook point.
		// so lets find the tile, where does it think it is?
		private bool m_bFoundTile = false;
		private bool m_bFoundTileHookPoint = false;
		private NWN2GameAreaTileData m_cFoundTile;
		private float m_fFoundTileX, m_fFoundTileY;
		private OEIHookPoint m_cFoundTileHookPoint;

		private bool m_bWasHookingSelection;

		private NetDisplayWindow m_cWindow;
		/// <summary>
		/// Shared by every helper, so the direction test compares each call's first hit with the
		/// previous call's. Before any pick has been stored, the previous position is the zero
		/// vector.
		/// </summary>
		private static Vector3 ms_cCurrentPickPosition;
		private static Vector3 ms_cPreviousPickPosition;
		private readonly Picks m_cPicks;

		public bool Success
		{
			get { return m_cFoundHookPointContainer != null; }
		}

		public OEIHookPoint FoundHookPoint
		{
			get { return m_cFoundHookPoint; }
			set { m_cFoundHookPoint = value; }
		}

		public OEIHookPoint HookableSnapPoint
		{
			get { return m_cSnapPointOnHookable; }
			set { m_cSnapPointOnHookable = value; }
		}

		public INWN2HookPointContainer FoundHookPointContainer
		{
			get { return m_cFoundHookPointContainer; }
			set { m_cFoundHookPointContainer = value; }
		}

		public NDFindHookPointContainerHelper(NetDisplayWindow cWindow, int iX, int iY, NWN2InstanceCollection cIgnore, NWN2InstanceCollection cSelection)
			: this(cWindow, cIgnore, cSelection, new Picks(cWindow, iX, iY))
		{
		}

		public NDFindHookPointContainerHelper(NetDisplayWindow cWindow, NWN2InstanceCollection cIgnore, NWN2InstanceCollection cSelection, Picks cPicks)
		{
			m_cWindow = cWindow;
			m_cIgnoreList = cIgnore;
			m_cSelection = cSelection;
			m_cPicks = cPicks;

			bool bCancel = false;
			if (cPicks.Objects != null)
			{
				HandleFindHookPointContainer(cPicks.Objects, ref bCancel);
			}
		}

		private void HandleFindHookPointContainer(byte[] cMessage, ref bool bCancel)
		{
			// First check the placeable under the mouse

			NDPickResultsMessage cResults = new NDPickResultsMessage(cMessage);

			if (cResults.SceneID != m_cWindow.Scene.ID)
			{
				return;
			}

			if (cResults.Count > 0)
			{
				ms_cCurrentPickPosition = cResults.HitLocations[0];
			}

			INWN2HookPointContainer cFoundContainer = null;
			OEIHookPoint cFoundHookPoint = new OEIHookPoint();
			OEIHookPoint cSnapPointOnHookable = new OEIHookPoint();
			bool bFoundSomething = false;

			for (int i = 0; i < cResults.Count; ++i)
			{
				NetDisplayObject cNDObject = m_cWindow.Scene.Objects.GetObjectByID(cResults.ObjectIDs[i]);
				if (cNDObject != null && cNDObject.Tag != null
					&& ! m_cIgnoreList.Contains(cNDObject.Tag as INWN2Instance)
					&& ! m_cSelection.Contains(cNDObject.Tag as INWN2Instance))
				{
					cFoundContainer = cNDObject.Tag as INWN2HookPointContainer;

					if (cFoundContainer != null
						&& Vector3.Dot(cNDObject.Position - ms_cPreviousPickPosition, ms_cCurrentPickPosition - ms_cPreviousPickPosition) >= 0.0f)
					{
						// The pick point is in model space of the feature
						// When getting nearest hook points we wanna dot from hook point to the pick point in the model relative of the model
						// So, make the pick world->model space of the feature.
						RHQuaternion cRHInverseOrientation = cNDObject.Orientation;
						// Hook point positions are stored in model space, so the hit is
						// untranslated and then unrotated to be measured against them.
						cRHInverseOrientation.Invert();
						Vector3 cPickModelSpace = (cResults.HitLocations[i] - cNDObject.Position);
						cPickModelSpace = cRHInverseOrientation.TransformCoordinate(cPickModelSpace);


						// The foreach casts every selected instance to INWN2HookableInstance, so
						// the selection must hold only hookables.
						foreach (INWN2HookableInstance cHookable in m_cSelection)
						{
							// Within 5 model units. The first object hit and the first selected
							// hookable that matches end the search, even if a later one is nearer.
							if (GetNearestCompatibleHookPoint(cFoundContainer, cHookable, cPickModelSpace, 5.0f, ref cFoundHookPoint, ref cSnapPointOnHookable))
							{
								bFoundSomething = true;
								break;
							}
						}

						if (bFoundSomething)
						{
							break;
						}
					}
				}
			}

			// Now check the possilbe Tile it may lay on (those must lack a hook point)
			m_bFoundTile = false;
			m_bFoundTileHookPoint = false;
			// The tile is queried only when no object matched, because reading Tile costs a
			// synchronous round trip to NetDisplay.
			if (! bFoundSomething)
			{
				byte[] cTileMessage = m_cPicks.Tile;
				bool bTileCancel = false;
				if (cTileMessage != null)
				{
					HandlePlaceTile(cTileMessage, ref bTileCancel);
				}
			}

			// On the tile path the snap point on the hookable stays the empty hook point created
			// above.
			if (m_bFoundTileHookPoint)
			{
				cFoundContainer = m_cFoundTile;
				cFoundHookPoint = m_cFoundTileHookPoint;
				bFoundSomething = true;
			}

			// When nothing matches, the properties keep their prior values, so Success stays false
			// unless set from outside.
			if (bFoundSomething)
			{
				FoundHookPointContainer = cFoundContainer;
				FoundHookPoint = cFoundHookPoint;
				HookableSnapPoint = cSnapPointOnHookable;
			}
			
			// Updated only after all tests, so this call's direction test used the position stored
			// by the prior call.
			if (cResults.Count > 0)
			{
				ms_cPreviousPickPosition = cResults.HitLocations[0];
			}
		}

		private void HandlePlaceTile(byte[] cMessage, ref bool bCancel)
		{
			if (bCancel)
			{
				return;
			}

			// Got answer from GetTile
			BinaryReader cReader = new BinaryReader(new MemoryStream(cMessage));

			// Reply layout: scene ID, found flag, tile X and Y indices, then two floats.
			if (cReader.ReadInt32() != m_cWindow.Scene.ID)
			{
				throw new Exception("Got pick back for the wrong scene");
			}

			// A zero flag means no tile under the mouse.
			if (cReader.ReadInt32() == 0)
				return;

			m_bFoundTile = true;
			int iX = cReader.ReadInt32();
			int iY = cReader.ReadInt32();
			float fX = cReader.ReadSingle();
			float fY = cReader.ReadSingle();

			// get the tile from those vars
			NWN2AreaViewer cView = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
			if (cView == null)
				return;

			m_cFoundTile = cView.Area.Tiles[iX, iY];
			m_fFoundTileX = fX;
			m_fFoundTileY = fY;

			if (m_cFoundTile == null)
				return;
			
			// No hook-point on a tile on top of a floor so we have to go from that.
			float fMinDist = 4.0f;

			m_bFoundTileHookPoint = false;
			foreach (OEIHookPoint cTileHookPoint in m_cFoundTile.HookPoints)
			{
				bool bFoundHookable = false;
				INWN2SituatedInstance cSituatedInstance = null;
				// Check if we are close to TileHookPoint
				foreach (INWN2HookableInstance inwn2hookableinst in m_cSelection)
				{
					if (cTileHookPoint.HookType == inwn2hookableinst.HookableInstanceType && inwn2hookableinst is INWN2SituatedInstance)
					{
						bFoundHookable = true;
						cSituatedInstance = inwn2hookableinst as INWN2SituatedInstance;
						break;
					}
				}

				if (bFoundHookable)
				{
					// Need to map this hookPoint position to a world coordinates
					Vector3 cTileHookPointPosWorld = (Vector3)cTileHookPoint.Position;

					// Rotates the tile-local offset about Z. For Rotated90, (1, 0) becomes (0,
					// -1). An unrotated tile keeps the offset, and Z is never changed.
					switch (m_cFoundTile.Orientation)
					{
						case TileOrientation.Rotated90:
							cTileHookPointPosWorld.X = cTileHookPoint.Position.Y;
							cTileHookPointPosWorld.Y = -cTileHookPoint.Position.X;
							break;
						case TileOrientation.Rotated270:
							cTileHookPointPosWorld.X = -cTileHookPoint.Position.Y;
							cTileHookPointPosWorld.Y = cTileHookPoint.Position.X;
							break;
						case TileOrientation.Rotated180:
							cTileHookPointPosWorld.X = -cTileHookPoint.Position.X;
							cTileHookPointPosWorld.Y = -cTileHookPoint.Position.Y;
							break;
					}

					if (Vector3.Dot(cTileHookPointPosWorld + (Vector3)m_cFoundTile.Position - ms_cPreviousPickPosition, ms_cCurrentPickPosition - ms_cPreviousPickPosition) >= 0.0f)
					{
						// check in world coordinate the distance between cTileHook Point and position of token to snap
						float fTokenDist = ((Vector3)cSituatedInstance.Position - (cTileHookPointPosWorld + (Vector3)m_cFoundTile.Position)).Length();

						if (fTokenDist < fMinDist)
						{
							m_bFoundTileHookPoint = true;
							fMinDist = fTokenDist;
							m_cFoundTileHookPoint = cTileHookPoint;
						}
					}
				}
			}
		}

		/// <summary>
		/// Picks the container hook point nearest the model-space hit, within the threshold, whose
		/// type and size match the instance. When the instance is itself a container, it also
		/// reports the instance's matching hook point nearest to it in world space. Otherwise that
		/// output is an empty hook point.
		/// </summary>
		private static bool GetNearestCompatibleHookPoint(INWN2HookPointContainer cContainer, INWN2HookableInstance cInstance, Vector3 cModelSpaceHit,
			float fMaxDistanceThreshold, ref OEIHookPoint cHookPoint, ref OEIHookPoint cPointThatWasHooked)
		{
			float fMinDist = fMaxDistanceThreshold;
			bool bFound = false;

			foreach (OEIHookPoint cPoint in cContainer.HookPoints)
			{
				OEIHookPoint cBestPoint = new OEIHookPoint();

				if (cPoint.HookType == cInstance.HookableInstanceType &&
					cPoint.HookSize == cInstance.HookableInstanceSize)
				{
					if (cInstance is INWN2HookPointContainer)
					{
						// MaxValue lets the first matching instance point always become the best
						// one.
						float fSnapDist = float.MaxValue;

						// Nested snapping.
						// What one of the hook points get's me closest to the snap point?
						foreach (OEIHookPoint cInstancePoint in (cInstance as INWN2HookPointContainer).HookPoints)
						{
							if ((cInstancePoint.HookType == cInstance.HookableInstanceType) &&
							    (cInstancePoint.HookSize == cInstance.HookableInstanceSize))
							{
								INWN2SituatedInstance cInst = (cInstance as INWN2SituatedInstance);
								INWN2SituatedInstance cContain = (cContainer as INWN2SituatedInstance);

								Vector3 cContinerHookableWorldSpace = cContain.Orientation.TransformCoordinate(cPoint.Position) + cContain.Position;
								Vector3 cInstancePointWorldSpace = cInst.Orientation.TransformCoordinate(cInstancePoint.Position) + cInst.Position;
								Vector3 cDist = cContinerHookableWorldSpace - cInstancePointWorldSpace;

								float fInstPointSnapDist = cDist.Length();

								if (fInstPointSnapDist < fSnapDist)
								{
									fSnapDist = fInstPointSnapDist;
									cBestPoint = cInstancePoint;
								}
							}
						}
					}

					Vector3 cDistance = cModelSpaceHit - cPoint.Position;
					float fDistance = cDistance.Length();
					// Strict comparison keeps the earlier point on ties. The ref outputs stay
					// untouched when nothing is within the threshold.
					if (fDistance < fMinDist)
					{
						fMinDist = fDistance;
						bFound = true;

						cHookPoint = cPoint;
						cPointThatWasHooked = cBestPoint;
					}
				}
			}
			return bFound;
		}



		/// <summary>
		/// The object pick runs synchronously in the constructor. The tile query is deferred until
		/// Tile is first read.
		/// </summary>
		public class Picks
		{
			readonly NetDisplayWindow m_cWindow;
			readonly int m_iX;
			readonly int m_iY;
			readonly byte[] m_cObjects;
			bool m_bTileAsked = false;
			byte[] m_cTile;
			public byte[] Objects
			{
				get { return m_cObjects; }
			}

			public byte[] Tile
			{
				get
				{
					if (!m_bTileAsked)
					{
						// Set before the request, so the reply, even a null one, is fetched only
						// once and then cached.
						m_bTileAsked = true;
						NWN2NetDisplayManager cManager = NWN2NetDisplayManager.Instance;
						cManager.BeginSynchronizedOperation();
						int id = ((NetDisplayManager)cManager).PlaceTile(m_cWindow, m_iX, m_iY);
						cManager.WaitForMessageSynchronous(NetDisplayMessageType.PlaceTileAck, out m_cTile, id);
						cManager.EndSynchronizedOperation();
					}

					return m_cTile;
				}
			}

			public Picks(NetDisplayWindow cWindow, int iX, int iY)
			{
				m_cWindow = cWindow;
				m_iX = iX;
				m_iY = iY;

				NWN2NetDisplayManager cManager = NWN2NetDisplayManager.Instance;
				cManager.BeginSynchronizedOperation();
				int id = ((NetDisplayManager)cManager).Pick(cWindow, iX, iY, true);
				cManager.WaitForMessageSynchronous(NetDisplayMessageType.PickResults, out m_cObjects, id);
				cManager.EndSynchronizedOperation();
			}
		}


	}

	class NWN2CreaturePacketNameSlotTuple
	{
		private string m_sSuffix = String.Empty;
		private NWN2_GameModelEnums.NWN2_BodyPieceSlot m_eSlot;
		private bool m_bMandatory;

		public NWN2_GameModelEnums.NWN2_BodyPieceSlot Slot
		{
			get
			{
				return m_eSlot;
			}
			set
			{
				m_eSlot = value;
			}
		}

		public string Suffix
		{
			get
			{
				return m_sSuffix;
			}
			set
			{
				m_sSuffix = value;
			}
		}

		public bool Mandatory
		{
			get
			{
				return m_bMandatory;
			}
			set
			{
				m_bMandatory = value;
			}
		}

		private NWN2_GameModelEnums.NWN2_AnimatableSlot m_eAnimatableSlot;

		public NWN2_GameModelEnums.NWN2_AnimatableSlot AnimatableSlot
		{
			get
			{
				return m_eAnimatableSlot;
			}
			set
			{
				m_eAnimatableSlot = value;
			}
		}

		/// <summary>
		/// Just a tuple creating a relation between an names model slot and the suffix of the file
		/// to be used for rhat slot.
		/// </summary>
		/// <param name="eSlot"></param>
		/// <param name="sSuffix"></param>
		/// <param name="bMandatory"></param>
		/// <param name="eAnimatableSlot"></param>
		internal NWN2CreaturePacketNameSlotTuple(NWN2_GameModelEnums.NWN2_BodyPieceSlot eSlot, string sSuffix, bool bMandatory, NWN2_GameModelEnums.NWN2_AnimatableSlot eAnimatableSlot)
		{
			m_eSlot = eSlot;
			m_sSuffix = sSuffix;
			m_bMandatory = bMandatory;
			m_eAnimatableSlot = eAnimatableSlot;
		}
	}
}
