/*
 * Serves as the abstract host side of a link to a separate rendering application. Concrete
 * subclasses implement every command: scenes, windows, objects, picking, camera, terrain, effects,
 * appearance and diagnostics. This base class holds the state they share: the object, scene and
 * window collections, the port numbers for each direction, the renderer thread, and one delegate
 * slot per kind of message coming back from the renderer. It also hands out scene, object and
 * message IDs from counters guarded by one mutex. The constructor registers the instance in a
 * static slot, so `Instance` and the static day/night default work only after a subclass has been
 * constructed.
 */
using ManagedElectron;
using static ManagedElectron.GraphicsOptions;
using NWN2_GameModelEnums;
using DaltaVex.TORMERENMath;
using DaltaVex.Utils;
using System;
using System.Drawing;
using System.Net.Sockets;
using System.Numerics;
using System.Threading;
using Vector3 = System.Numerics.Vector3;

namespace DaltaVex.NetDisplay
{
	/// <summary>
	/// The class is abstract, so only a subclass can be created, and each subclass construction
	/// runs the base constructor below, which allows one registered instance at a time.
	/// </summary>
	public abstract class NetDisplayManager : INetDisplayManager
	{
		#region Vars

		/// <summary>
		/// The collections are created by field initializers, which run before the base constructor
		/// body. They are therefore never null, even while a subclass constructor is still running.
		/// </summary>
		protected NetDisplayObjectCollection m_cObjects = new NetDisplayObjectCollection ();
		protected NetDisplaySceneCollection  m_cScenes  = new NetDisplaySceneCollection  ();
		protected NetDisplayWindowCollection m_cWindows = new NetDisplayWindowCollection ();
		
		/// <summary>
		/// A single mutex guards all three ID counters. A thread taking a scene ID therefore blocks
		/// another thread taking an object or message ID at the same moment.
		/// </summary>
		private   Mutex m_cIDMutex = new Mutex ();

		/// <summary>
		/// There is one port per direction, host to renderer and renderer to host. Both are
		/// protected so that a subclass can assign them; they are exposed publicly as read-only
		/// properties.
		/// </summary>
		protected ushort  m_usPortHostToRenderer;
		protected ushort  m_usPortRendererToHost;

		/// <summary>
		/// This thread is held here for the subclass and exposed read/write through
		/// `RenderingThread`; the base class never starts or joins it.
		/// </summary>
		protected Thread  m_cRendererThread;

		/// <summary>
		/// The counters start at 0 and each getter returns the current value before incrementing.
		/// The first scene ID is 0, the next is 1, and so on.
		/// </summary>
		private int m_iNextSceneID   = 0;
		private int m_iNextObjectID  = 0;
		private int m_iNextMessageID = 0;

		/// <summary>
		/// This field is set only by the constructor, and nothing in this class clears it. Once one
		/// manager exists, `Instance` keeps returning it.
		/// </summary>
		private static NetDisplayManager ms_cInstance = null;

		#endregion // Vars

		#region Message handlers

		// Handlers for messages coming from the rendering application
		private NetDisplayMessageHandler m_cNopMessageReceived;
		/// <summary>
		/// Each slot stays null until a caller assigns it through the matching property. The base
		/// class stores these delegates but never invokes them itself.
		/// </summary>
		private NetDisplayMessageHandler m_cHelloAckMessageReceived;
		private NetDisplayMessageHandler m_cGoodbyeAckMessageReceived;
		private NetDisplayMessageHandler m_cOpenAckMessageReceived;
		private NetDisplayMessageHandler m_cCloseAckMessageReceived;
		private NetDisplayMessageHandler m_cSelectMessageReceived;
		private NetDisplayMessageHandler m_cPickResultsMessageReceived;
		private NetDisplayMessageHandler m_cTerrainParametersAckMessageReceived;
		private NetDisplayMessageHandler m_cTerrainIOAckMessageReceived;
		private NetDisplayMessageHandler m_cTerrainPickResultsMessageReceived;
		private NetDisplayMessageHandler m_cTerrainSelectResultsMessageReceived;
		private NetDisplayMessageHandler m_cTerrainModifyAckMessageReceived;
		private NetDisplayMessageHandler m_cTerrainUndoMessageReceived;
		private NetDisplayMessageHandler m_cWaterSelectResultsMessageReceived;
		private NetDisplayMessageHandler m_cPolygonUpdateMessageReceived;
		private NetDisplayMessageHandler m_cPlaceTileAckMessageReceived;
		private NetDisplayMessageHandler m_cMoveObjectsAckMessageReceived;
		private NetDisplayMessageHandler m_cMoveSelectionAckMessageReceived;
		private NetDisplayMessageHandler m_cPrintDebugMessageReceived;
		private NetDisplayMessageHandler m_cQueryAnimationAckMessageReceived;

		#endregion // Message handlers

		#region Public functions

		public abstract bool Initialized { get; }
		public abstract bool Connected { get; }
		public abstract int MagicNumber { get; }
		public abstract IntPtr FocusWindow { get; }

		public abstract void Initialize ();
		public abstract void Shutdown ();

		public abstract void StartRenderingApplication ();
		public abstract void ShutdownRenderingApplication ();

		public abstract int BeginTransaction ();
		public abstract int EndTransaction ();

		public abstract int LatencyTest (out long lTestResult);

		public abstract int AddScene (out NetDisplayScene cScene);
		public abstract int RemoveScene (NetDisplayScene cScene);

		public abstract int OpenWindow (IntPtr cHandle, NetDisplayScene cScene, int windowId, out NetDisplayWindow cWindow);
		public abstract int CloseWindow (NetDisplayWindow cWindow);
		public abstract int SetWindowProperty (NetDisplayWindow cWindow);

		public abstract int AddObjects (NetDisplayScene cScene, NetDisplayObjectCollection cObjects);
		public abstract int AddObject (NetDisplayScene cScene, NetDisplayObject cObject);
		public abstract int RemoveObjects (NetDisplayObjectCollection cObjects);
		public abstract int RemoveObject (NetDisplayObject cObject);

		public abstract int ShowObjects (NetDisplayObjectCollection cObjects, bool bPart, NWN2_BodyPieceSlot ePartNumber);
		public abstract int HideObjects (NetDisplayObjectCollection cObjects, bool bPart, NWN2_BodyPieceSlot ePartNumber);

		/// <summary>
		/// Wraps the single object in a new one-element collection and forwards it to the batch
		/// `ShowObjects`. A subclass therefore only implements the collection form, and both paths
		/// send the same command.
		/// </summary>
		public int ShowObject (NetDisplayObject cObject, bool bPart, NWN2_BodyPieceSlot ePartNumber)
		{
			NetDisplayObjectCollection cObjects = new NetDisplayObjectCollection ();
			cObjects.Add (cObject);
			return ShowObjects (cObjects, bPart, ePartNumber);
		}

		/// <summary>
		/// Mirrors `ShowObject`: it builds a one-element collection and defers to the abstract
		/// batch `HideObjects`, passing `bPart` and `ePartNumber` through unchanged.
		/// </summary>
		public int HideObject (NetDisplayObject cObject, bool bPart, NWN2_BodyPieceSlot ePartNumber)
		{
			NetDisplayObjectCollection cObjects = new NetDisplayObjectCollection ();
			cObjects.Add (cObject);
			return HideObjects (cObjects, bPart, ePartNumber);
		}

		public abstract int Select (NetDisplayScene cScene, NetDisplayObjectCollection cObjects);
		
		public abstract int Pick (NetDisplayWindow cWindow, int iX, int iY, bool bReturnAll);
		public abstract int PickRay (NetDisplayWindow cWindow, Vector3 cOrigin, Vector3 cDirection);
		public abstract int PickScreenRect (NetDisplayWindow cWindow, Point cMin, Point cMax);

		public abstract int MoveSelection (NetDisplayScene cScene, ChangeType eType, bool bSnap, Vector3 cAmount);
		public abstract int MoveObjects (NetDisplayObjectCollection cObjects, ChangeType eType, bool bSnap, Vector3 cAmount);

		public abstract int RotateSelection (NetDisplayScene cScene, ChangeType eType, RHQuaternion qAmount);
		public abstract int RotateObjects (NetDisplayObjectCollection cObjects, ChangeType eType, RHQuaternion qAmount);
		/// <summary>
		/// Same single-object wrapper pattern as `ShowObject`, forwarding to `RotateObjects` with
		/// the same change type and quaternion. There is no single-object move wrapper, so moving
		/// one object goes through `MoveObjects` with a collection.
		/// </summary>
		public int RotateObject (NetDisplayObject cObject, ChangeType eType, RHQuaternion qAmount)
		{
			NetDisplayObjectCollection cObjects = new NetDisplayObjectCollection ();
			cObjects.Add (cObject);
			return RotateObjects (cObjects, eType, qAmount);
		}

		public abstract int MoveCamera (NetDisplayWindow cWindow, ChangeType eType, Vector3 cAmount);
		public abstract int RotateCamera (NetDisplayWindow cWindow, ChangeType eType, RHQuaternion qAmount);

		public abstract int AnimateObjects (NetDisplayObjectCollection cObjects, int iAnimationID, bool bLoop, NWN2_AnimPlaybackFlags eFlags);
		public abstract int SetAnimationStance (NetDisplayObjectCollection cObjects, NWN2_AnimationStance eStance);
		public abstract int LoadAnimationForAnimatable (NetDisplayObjectCollection cObjects, NWN2_AnimatableSlot eSlot, NWN2_AnimType eAnim, string sFilename);

		public abstract int LightParameters (NetDisplayScene cScene, NetDisplayLight cLight);
		public abstract int SoundParameters (NetDisplayScene cScene, NetDisplaySound cSound);
		public abstract int SceneSoundParameters (NetDisplayScene cScene);
		public abstract int SphereParameters (NetDisplayScene cScene, NetDisplaySphere cSphere);

		public abstract int TerrainParameters (NetDisplayScene cScene, int iWidth, int iHeight, int iDivisionsPerTile, bool bInterior, string sPath);
		public abstract int TerrainIO (NetDisplayScene cScene, int iSave, bool bForceSave, bool bInterior, string sPath);
		public abstract int TerrainPick (NetDisplayWindow cWindow, int iX, int iY);
		public abstract int TerrainSelection (NetDisplayScene cScene, Vector3 cPosition);
		public abstract int TerrainBrush (NetDisplayScene cScene, int iCursorOnOff, int iSelectionOnOff, Vector3 cPosition, float fInnerRadius, float fOuterRadius, float fValue, float fValue2, int iColor, int iCursorColor, string sTexture, TerrainModificationType eType);
		public abstract int TerrainBrushKeepPrevPosition (NetDisplayScene cScene, int iCursorOnOff, int iSelectionOnOff, float fInnerRadius, float fOuterRadius, float fValue, float fValue2, int iColor, int iCursorColor, string sTexture, TerrainModificationType eType);
		public abstract int TerrainTexture (NetDisplayScene cScene, int iTileX, int iTileY, string sTexture1, string sTexture2, string sTexture3, string sTexture4, string sTexture5, string sTexture6);
		public abstract int TerrainTextureReplace (NetDisplayScene cScene, string sTextureOld, string sTextureNew);
		public abstract int TerrainModify (NetDisplayScene cScene, TerrainModificationType eType, int iTextureID);
		public abstract int TerrainFlatten (NetDisplayScene cScene);
		public abstract int TerrainConvert (NetDisplayScene cScene, bool bOutdoorsToIndoors, int iAreaSizeX, int iAreaSizeY, string sDefaultTile);
		public abstract int TerrainUndo (NetDisplayScene cScene, bool bRecordState, bool bRedo);

		public abstract int PolygonUpdate (NetDisplayPolygon cPoly, Vector3Collection cVertices);

		public abstract int SetObjectScale (NetDisplayObject cObject, Vector3 vScale);

		public abstract int GraphicsOptions (NWN2_GraphicsOptionsSelector eOption, int iNewValue);
		public abstract int GraphicsOptions (NWN2_GraphicsOptionsSelector eOption, float fNewValue);

		public abstract int SceneOptions (NetDisplayScene cScene, NWN2_SceneOptionsSelector eOption, params object[] cParams);

		public abstract int SkyRingParameters (NetDisplayScene cScene, int iDirection, string sName);
		public abstract int DayNightStageParameters (NetDisplayScene cScene, DayNightStage cStage);
		
		public abstract int VisualEffectParameters (NetDisplayVisualEffect cEffect, NWN2_VisualEffectParameterType eType, params object[] cParams);
		public abstract int ParticleSystemParameters (NetDisplayParticleSystem cSystem, NWN2_ParticleSystemParameterType eType, params object[] cParams);
		public abstract int LineParticleSystemParameters (NetDisplayLineParticleSystem cSystem, NWN2_LineParticleSystemParameterType eType, params object[] cParams);
		public abstract int BillboardParameters (NetDisplayBillboard cBillboard, NWN2_BillboardParameterType eType, params object[] cParams);
		public abstract int LightningParameters (NetDisplayLightning cLightning, NWN2_LightningParameterType eType, params object[] cParams);
		public abstract int BeamParameters (NetDisplayBeam cBeam, NWN2_BeamParameterType eType, params object[] cParams);
		public abstract int TrailParameters (NetDisplayTrail cTrail, NWN2_TrailParameterType eType, params object[] cParams);
		public abstract int ProjectedTextureParameters (NetDisplayProjectedTexture cPT, NWN2_ProjectedTextureParameterType eType, params object[] cParams);
		public abstract int ReloadTextures (NetDisplayObject cObject);

		public abstract int ModelParameters (NetDisplayModel cModel, NWN2_BodyPieceSlot cSlot, NWN2_ModelParameterType eType, bool bSet, params object[] cParams);

		public abstract int AttachObject (NetDisplayObject cObject, NetDisplayObject cHost, NWN2_Attach eAttachmentPoint, RHMatrix cOffsetTransform);
		public abstract int AttachObjectByName (NetDisplayObject cObject, NetDisplayObject cHost, string sAttachmentPointName);
		public abstract int AttachPointToPoint (NetDisplayObject cObject, NetDisplayObject cSource, NetDisplayObject cDestination, NWN2_Attach eSourceAttach, NWN2_Attach eDestAttach);

		public abstract int PlaceTile (NetDisplayWindow cWindow, int iX, int iY);
		public abstract int GrassParameters (NetDisplayScene cScene, float fWidth, float fDelta, int iNumTextures, string[] sNames);

		public abstract int AreaResize (string sAreaName, NetDisplayScene cScene, bool bStandardResize, bool bInterior, bool bAddBorder, int iNewAreaSizeX, int iNewAreaSizeY, int iNorth, int iEast, int iSouth, int iWest);

		public abstract int LockProperties (NetDisplayObject cObject, bool bZLock, bool bPositionLock, bool bStackable);
		public abstract int SetGhostObjects (NetDisplayObjectCollection cObjects, bool bGhost);

		public abstract int TimerSettings (Boolean bPause, Boolean bStep);

		public abstract int AppearanceModel (NetDisplayObject cObject, int iModelSlot, string sModelName, string sPacketName, ModelPacketType eType, NWN2_AnimatableSlot eSlot, NWN2_Attach eAttach);
		public abstract int AppearanceModel (NetDisplayObject cObject, int iModelSlot, string sModelName, string sPacketName, ModelPacketType eType, NWN2_AnimatableSlot eSlot, string sBoneName);
		public abstract int AppearanceChunkMask (NetDisplayObject cObject, ulong ulChunkMask);
		public abstract int AppearanceSkeleton (NetDisplayObject cObject, int iSkeletonSlot, string sSkeletonName, bool bOffsetOff, bool bUseBaseAnimations, string sBaseAnimationName, byte ucVariant, string sBaseSkeletonName, string sBaseCreatureName);
		public abstract int AppearanceTree (NetDisplayObject cObject, string sModelName, int iSeed, float fRadius);
		public abstract int AppearanceTile (NetDisplayTile cObject, string sTileName, int iRotation, bool bMetaTile, int x, int y, int width, int height, Boolean bFullUpdate, Boolean bUpdateWalkmesh, Boolean bLoadWall, Boolean bLoadFloor, Boolean bSetDirty, string sFloorTexture, string sCeilingTexture, string sWallTexture, int iAppearanceRow);
		public abstract int AppearanceTint (NetDisplayObject cObject, NWN2_BodyPieceSlot eSlot, OEITintSet cTint);
		public abstract int AppearanceUV (NetDisplayObject cObject, NWN2_BodyPieceSlot eSlot, OEIUVScrollSet cScroll);

		public abstract int SetAffectsWalkmesh (NetDisplayObject cObject, bool bAffects);

		public abstract int PrintDebugMessage (string sMessage);

		public abstract int ConnectorParameters (NetDisplayConnector cConnector);

		public abstract int QueryAnimation (NetDisplayModel cObject, int iAnimationID);
		public abstract int SetAnimationProperties (NetDisplayModel cObject, float fSpeed, float fCurrentTime);

		public abstract int SetFloatyHeight (NetDisplayObjectCollection cObjects, bool bResetFloatyHeight);

		public abstract int PlanePick (NetDisplayWindow cWindow, int iX, int iY, float z);

		public abstract int WaterSelection (NetDisplayScene cScene, Vector3 cPosition);
		public abstract int WaterProperties (NetDisplayScene cScene, NetDisplayWaterProperties cPropertes);

		public abstract int GetCurrentMemoryBookmark ();
		public abstract int ShowMemoryReport (int iMemoryBookmark, string sFilename);

		// This is a no-op; it's used to test connectivity and latency
		public abstract int Nop ();

		// Used for game-specific communication with the host
		public abstract int GameSpecific (params object[] oObjects);
		public abstract int AddGameModelEffect (NetDisplayModel cModel, NWN2_GameModelEffectType eEffectType, float fLerpInTime, float fLerpOutTime, float fEffectLength, params object[] oParams);
		public abstract int RemoveGameModelEffect (NetDisplayModel cModel, int iEffectIndex);

		public abstract int TestIsValidWalkmeshLocation (NetDisplayObject cObject);

		public abstract int ScreenshotWindow (NetDisplayWindow cWindow, string sFilename);

		public abstract int IsValidBoneNameForSkeleton (string sSkeletonFilename, string sSkeletonName, string sBoneName);

		public abstract void Update ();
		#endregion // Public functions

		#region Behavior queries

		/// <summary>
		/// A subclass answers these behaviour questions per object; this class only declares them
		/// and never calls them.
		/// </summary>
		public abstract bool ShouldObjectBeSelectable (NetDisplayObject cObject);
		public abstract bool ShouldObjectBeDraggable (NetDisplayObject cObject);
		public abstract NetDisplayObjectCollection GetObjectsInGroup (NetDisplayObject cObject);
		public abstract Vector3 GetGroupRotationPoint (NetDisplayObject cObject);
		public abstract Vector3 GetGroupObjectOffset (NetDisplayObject cObject);

		#endregion

		#region Schmucky getters

		/// <summary>
		/// Read-only here; the value is whatever the subclass stored in `m_usPortHostToRenderer`.
		/// </summary>
		public ushort PortHostToRenderer
		{
			get { return m_usPortHostToRenderer; }
		}

		public ushort PortRendererToHost
		{
			get { return m_usPortRendererToHost; }
		}

		/// <summary>
		/// Reading this property has a side effect: every read consumes one ID. A caller must read
		/// it once and keep the value, because reading it twice for the same scene would use up two
		/// different IDs.
		/// </summary>
		public int NextSceneID
		{
			get
			{
				// The mutex makes the read-then-increment atomic across threads. Without it, two
				// threads could read the same value and be given duplicate IDs. The wait and
				// release happen on the same thread, which a `Mutex` requires.
				m_cIDMutex.WaitOne ();
				int result = m_iNextSceneID++; 
				m_cIDMutex.ReleaseMutex ();
				return result;
			}
		}

		/// <summary>
		/// Works the same way as `NextSceneID` but on its own counter. An object ID and a scene ID
		/// can therefore have the same number, for example both 0 on first use.
		/// </summary>
		public int NextObjectID
		{
			get
			{
				m_cIDMutex.WaitOne ();
				int result = m_iNextObjectID++; 
				m_cIDMutex.ReleaseMutex ();
				return result;
			}
		}

		/// <summary>
		/// This counter is protected, so only subclasses draw message IDs. It shares the same mutex
		/// as the scene and object counters.
		/// </summary>
		protected int NextMessageID
		{
			get
			{
				m_cIDMutex.WaitOne ();
				int result = m_iNextMessageID++; 
				m_cIDMutex.ReleaseMutex ();
				return result;
			}
		}

		/// <summary>
		/// These properties return the live collections themselves rather than copies. Anything a
		/// caller adds or removes changes the manager's own state.
		/// </summary>
		public NetDisplayObjectCollection Objects { get { return m_cObjects; } }
		public NetDisplaySceneCollection  Scenes  { get { return m_cScenes; } }
		public NetDisplayWindowCollection Windows { get { return m_cWindows; } }

		/// <summary>
		/// The thread reference is read and written without any locking. Whatever assigns it last
		/// determines what later readers see.
		/// </summary>
		public Thread RenderingThread
		{
			get { return m_cRendererThread; }
			set { m_cRendererThread = value; }
		}
		
		#endregion // Schmucky getters

		#region Schmucky setters

		/// <summary>
		/// Each handler property assigns with `=`, so setting it replaces the previously stored
		/// delegate instead of adding to it. To have several listeners, a caller has to combine the
		/// delegates before assigning them, or use `+=` on the property, which reads, combines and
		/// writes back.
		/// </summary>
		public NetDisplayMessageHandler NopMessageReceived
		{
			get { return m_cNopMessageReceived; }
			set { m_cNopMessageReceived = value; }
		}

		public NetDisplayMessageHandler HelloAckMessageReceived
		{
			get { return m_cHelloAckMessageReceived; }
			set { m_cHelloAckMessageReceived = value; }
		}

		public NetDisplayMessageHandler GoodbyeAckMessageReceived
		{
			get { return m_cGoodbyeAckMessageReceived; }
			set { m_cGoodbyeAckMessageReceived = value; }
		}

		public NetDisplayMessageHandler OpenAckMessageReceived
		{
			get { return m_cOpenAckMessageReceived; }
			set { m_cOpenAckMessageReceived = value; }
		}

		public NetDisplayMessageHandler CloseAckMessageReceived
		{
			get { return m_cCloseAckMessageReceived; }
			set { m_cCloseAckMessageReceived = value; }
		}

		public NetDisplayMessageHandler SelectMessageReceived
		{
			get { return m_cSelectMessageReceived; }
			set { m_cSelectMessageReceived = value; }
		}

		public NetDisplayMessageHandler PickResultsMessageReceived
		{
			get { return m_cPickResultsMessageReceived; }
			set { m_cPickResultsMessageReceived = value; }
		}

		/// <summary>
		/// Like the other handler properties, setting this to null clears the slot, after which no
		/// terrain-parameter acknowledgement handler is held.
		/// </summary>
		public NetDisplayMessageHandler TerrainParametersAckMessageReceived
		{
			get { return m_cTerrainParametersAckMessageReceived; }
			set { m_cTerrainParametersAckMessageReceived = value; }
		}

		public NetDisplayMessageHandler TerrainIOAckMessageReceived
		{
			get { return m_cTerrainIOAckMessageReceived; }
			set { m_cTerrainIOAckMessageReceived = value; }
		}

		public NetDisplayMessageHandler TerrainPickResultsMessageReceived
		{
			get { return m_cTerrainPickResultsMessageReceived; }
			set { m_cTerrainPickResultsMessageReceived = value; }
		}

		public NetDisplayMessageHandler TerrainSelectResultsMessageReceived
		{
			get { return m_cTerrainSelectResultsMessageReceived; }
			set { m_cTerrainSelectResultsMessageReceived = value; }
		}

		public NetDisplayMessageHandler TerrainModifyAckMessageReceived
		{
			get { return m_cTerrainModifyAckMessageReceived; }
			set { m_cTerrainModifyAckMessageReceived = value; }
		}

		public NetDisplayMessageHandler TerrainUndoMessageReceived
		{
			get { return m_cTerrainUndoMessageReceived; }
			set { m_cTerrainUndoMessageReceived = value; }
		}

		public NetDisplayMessageHandler WaterSelectResultsMessageReceived
		{
			get { return m_cWaterSelectResultsMessageReceived; }
			set { m_cWaterSelectResultsMessageReceived = value; }
		}

		public NetDisplayMessageHandler PolygonUpdateMessageReceived
		{
			get { return m_cPolygonUpdateMessageReceived; }
			set { m_cPolygonUpdateMessageReceived = value; }
		}

		public NetDisplayMessageHandler PlaceTileAckMessageReceived
		{
			get { return m_cPlaceTileAckMessageReceived; }
			set { m_cPlaceTileAckMessageReceived = value; }
		}

		/// <summary>
		/// This property and `MoveSelectionAckMessageReceived` are separate slots, so object moves
		/// and selection moves can be handled by different delegates.
		/// </summary>
		public NetDisplayMessageHandler MoveObjectsAckMessageReceived
		{
			get { return m_cMoveObjectsAckMessageReceived; }
			set { m_cMoveObjectsAckMessageReceived = value; } 
		}

		public NetDisplayMessageHandler MoveSelectionAckMessageReceived
		{
			get { return m_cMoveSelectionAckMessageReceived; }
			set { m_cMoveSelectionAckMessageReceived = value; } 
		}

		public NetDisplayMessageHandler PrintDebugMessageReceived
		{
			get { return m_cPrintDebugMessageReceived; }
			set { m_cPrintDebugMessageReceived = value; } 
		}

		public NetDisplayMessageHandler QueryAnimationAckMessageReceived
		{
			get { return m_cQueryAnimationAckMessageReceived; }
			set { m_cQueryAnimationAckMessageReceived = value; }
		}
		#endregion // Schmucky setters

		#region Other schmucky stuff

		/// <summary>
		/// Sets the scene and object counters back to 0, so the next `NextSceneID` and the next
		/// `NextObjectID` both return 0 again. The message counter is left as it is and keeps
		/// counting. This runs without taking `m_cIDMutex`.
		/// </summary>
		public void ResetIDs ()
		{
			m_iNextSceneID   = 0;
			m_iNextObjectID  = 0;
		}

		/// <summary>
		/// Returns null until the first subclass constructor has run; after that it returns that
		/// single registered manager.
		/// </summary>
		public static NetDisplayManager Instance
		{
			get { return ms_cInstance; }
		}

		#endregion // Other schmucky stuff


		/// <summary>
		/// The field is static, so the default stage is shared process-wide rather than stored per
		/// manager, and it starts as `DayNightStageType.Default`.
		/// </summary>
		private static DayNightStageType ms_eDefaultDayNightStage = DayNightStageType.Default;

		/// <summary>
		/// The getter only returns the stored stage. The setter stores the new stage and then
		/// pushes a refresh to every scene the singleton holds.
		/// </summary>
		public static DayNightStageType DefaultDayNightStage
		{ 
			get
			{
				return ms_eDefaultDayNightStage;
			}
			set
			{
				// The value is stored before the scenes are refreshed, so each scene's refresh can
				// already read the new default through the getter.
				ms_eDefaultDayNightStage = value;

				// This dereferences `Instance`, so a manager must already be constructed. If none
				// exists, a `NullReferenceException` is thrown after the static value has been
				// changed. The refresh runs for every scene even when the new value equals the old
				// one.
				foreach ( NetDisplayScene cScene in Instance.m_cScenes )
					cScene.RefreshDayNightCycleToRenderer ();
			}
		}
		
		/// <summary>
		/// The base constructor runs before the subclass constructor body. `Instance` therefore
		/// points at the object before the subclass has finished initialising, and code that reads
		/// `Instance` during that window sees a partly built manager.
		/// </summary>
		public NetDisplayManager ()
		{
			// The check and the assignment are not locked. The single-instance rule is enforced
			// only for constructions that happen one after another.
			if (ms_cInstance == null)
			{
				ms_cInstance = this;
			}
			else
			{
				// A second construction while an instance is registered throws. The partly built
				// object is then unreachable, and the existing registration is kept.
				throw new Exception ("There can only be one NetDisplayManager at a time! Please file this crash log as a bug, so the root cause of this problem can be determined.");
			}
		}
	}
}
