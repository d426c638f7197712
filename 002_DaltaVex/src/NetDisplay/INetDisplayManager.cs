/*
 * Declares the host-side controller for a separate rendering application and exposes two UInt16
 * ports, one for each direction. It holds connection flags, counters for new scene and object IDs,
 * and collections of scenes, windows and objects. Nearly every command takes one of these plus
 * plain values and returns an Int32. Settable NetDisplayMessageHandler properties are named after
 * message kinds, and several match a command by name, such as Pick and PickResultsMessageReceived.
 * Lifecycle comes as two pairs: Initialize with Shutdown, and StartRenderingApplication with
 * ShutdownRenderingApplication.
 */
using ManagedElectron;
using DaltaVex.TORMERENMath;
using System;
using System.Drawing;
using System.Numerics;
using System.Threading;

namespace DaltaVex.NetDisplay
{
    public interface INetDisplayManager
    {
        #region Member Variables
        /// <summary>
        /// Read-only through this interface; no setter is declared for either flag.
        /// </summary>
        bool Initialized { get; }
        bool Connected { get; }
        /// <summary>
        /// A UInt16 spans the full 0 to 65535 port number range.
        /// </summary>
        UInt16 PortHostToRenderer { get; }
        UInt16 PortRendererToHost { get; }
        /// <summary>
        /// Counters for the next scene and object IDs; see ResetIDs below.
        /// </summary>
        Int32 NextSceneID { get; }
        Int32 NextObjectID { get; }
        Int32 MagicNumber { get; }
        /// <summary>
        /// An IntPtr handle, the same type OpenWindow takes as cHandle.
        /// </summary>
        IntPtr FocusWindow { get; }
        Thread RenderingThread { get; }
        NetDisplayObjectCollection Objects { get; }
        NetDisplaySceneCollection Scenes { get; }
        NetDisplayWindowCollection Windows { get; }

        /// <summary>
        /// These are plain delegate properties, not events: assigning with = replaces every earlier
        /// handler, while += combines through a get followed by a set.
        /// </summary>
        NetDisplayMessageHandler NopMessageReceived { get; set; }
        NetDisplayMessageHandler HelloAckMessageReceived { get; set; }
        NetDisplayMessageHandler GoodbyeAckMessageReceived { get; set; }
        NetDisplayMessageHandler OpenAckMessageReceived { get; set; }
        NetDisplayMessageHandler CloseAckMessageReceived { get; set; }
        NetDisplayMessageHandler SelectMessageReceived { get; set; }
        NetDisplayMessageHandler PickResultsMessageReceived { get; set; }
        NetDisplayMessageHandler TerrainParametersAckMessageReceived { get; set; }
        NetDisplayMessageHandler TerrainIOAckMessageReceived { get; set; }
        NetDisplayMessageHandler TerrainPickResultsMessageReceived { get; set; }
        NetDisplayMessageHandler TerrainSelectResultsMessageReceived { get; set; }
        NetDisplayMessageHandler TerrainModifyAckMessageReceived { get; set; }
        NetDisplayMessageHandler WaterSelectResultsMessageReceived { get; set; }
        NetDisplayMessageHandler PolygonUpdateMessageReceived { get; set; }
        NetDisplayMessageHandler PlaceTileAckMessageReceived { get; set; }
        NetDisplayMessageHandler MoveObjectsAckMessageReceived { get; set; }
        NetDisplayMessageHandler MoveSelectionAckMessageReceived { get; set; }
        NetDisplayMessageHandler PrintDebugMessageReceived { get; set; }
        NetDisplayMessageHandler QueryAnimationAckMessageReceived { get; set; }
        #endregion

        #region Member Functions
        /// <summary>
        /// Initialize/Shutdown and StartRenderingApplication/ShutdownRenderingApplication are
        /// declared as two separate pairs.
        /// </summary>
        void Initialize();
        void Shutdown();

        void StartRenderingApplication();
        void ShutdownRenderingApplication();

        /// <summary>
        /// Each group query takes a single object and answers about its group: the full member
        /// collection, a rotation point and an offset.
        /// </summary>
        bool ShouldObjectBeSelectable(NetDisplayObject cObject);
        NetDisplayObjectCollection GetObjectsInGroup(NetDisplayObject cObject);
        Vector3 GetGroupRotationPoint(NetDisplayObject cObject);
        Vector3 GetGroupObjectOffset(NetDisplayObject cObject);

        void ResetIDs();

        /// <summary>
        /// Declared as a pair, both returning Int32 like the commands below.
        /// </summary>
        Int32 BeginTransaction();
        Int32 EndTransaction();

        /// <summary>
        /// The measurement comes back through the out Int64, which C# requires to be assigned
        /// before a normal return; the Int32 return is separate.
        /// </summary>
        Int32 LatencyTest(out Int64 lTestResult);

        /// <summary>
        /// AddScene and OpenWindow hand back the created object through out parameters, leaving the
        /// Int32 return free; RemoveScene and CloseWindow take those same objects back.
        /// </summary>
        Int32 AddScene(out NetDisplayScene cScene);
        Int32 RemoveScene(NetDisplayScene cScene);
        Int32 OpenWindow(IntPtr cHandle, NetDisplayScene cScene, Int32 windowIdx, out NetDisplayWindow cWindow);
        Int32 CloseWindow(NetDisplayWindow cWindow);

        /// <summary>
        /// Singular and plural forms exist; the plural ones take one NetDisplayObjectCollection so
        /// a batch goes in a single call.
        /// </summary>
        Int32 AddObjects(NetDisplayScene cScene, NetDisplayObjectCollection cObjects);
        Int32 AddObject(NetDisplayScene cScene, NetDisplayObject cObject);
        Int32 RemoveObjects(NetDisplayObjectCollection cObjects);
        Int32 RemoveObject(NetDisplayObject cObject);
        /// <summary>
        /// ePartNumber has no default, so it must be supplied even when bPart is false.
        /// </summary>
        Int32 ShowObjects(NetDisplayObjectCollection cObjects, bool bPart, NWN2_GameModelEnums.NWN2_BodyPieceSlot ePartNumber);
        Int32 HideObjects(NetDisplayObjectCollection cObjects, bool bPart, NWN2_GameModelEnums.NWN2_BodyPieceSlot ePartNumber);

        Int32 Select(NetDisplayScene cScene, NetDisplayObjectCollection cObjects);
        /// <summary>
        /// Picking comes in several forms: a window point, a ray with origin and direction, a
        /// screen rectangle between two Points, and, further down, a terrain point and PlanePick
        /// with an extra z.
        /// </summary>
        Int32 Pick(NetDisplayWindow cWindow, Int32 iX, Int32 iY, bool bReturnAll);
        Int32 PickRay(NetDisplayWindow cWindow, Vector3 cOrigin, Vector3 cDirection);
        Int32 PickScreenRect(NetDisplayWindow cWindow, Point cMin, Point cMax);

        /// <summary>
        /// A ChangeType tells whether the Vector3 or RHQuaternion amount is absolute or relative;
        /// only the move forms take bSnap.
        /// </summary>
        Int32 MoveSelection(NetDisplayScene cScene, ChangeType eType, bool bSnap, Vector3 cAmount);
        Int32 MoveObjects(NetDisplayObjectCollection cObjects, ChangeType eType, bool bSnap, Vector3 cAmount);
        Int32 RotateSelection(NetDisplayScene cScene, ChangeType eType, RHQuaternion qAmount);
        Int32 RotateObjects(NetDisplayObjectCollection cObjects, ChangeType eType, RHQuaternion qAmount);
        /// <summary>
        /// The camera variants take a window instead of a scene.
        /// </summary>
        Int32 MoveCamera(NetDisplayWindow cWindow, ChangeType eType, Vector3 cAmount);
        Int32 RotateCamera(NetDisplayWindow cWindow, ChangeType eType, RHQuaternion qAmount);

        /// <summary>
        /// These take collections, while QueryAnimation and SetAnimationProperties below act on a
        /// single NetDisplayModel.
        /// </summary>
        Int32 AnimateObjects(NetDisplayObjectCollection cObjects, Int32 iAnimationID, bool bLoop, NWN2_AnimPlaybackFlags eFlags);
        Int32 SetAnimationStance(NetDisplayObjectCollection cObjects, NWN2_AnimationStance eStance);
        Int32 LoadAnimationForAnimatable(NetDisplayObjectCollection cObjects, NWN2_GameModelEnums.NWN2_AnimatableSlot eSlot, NWN2_AnimType eAnim, string sFilename);

        Int32 LightParameters(NetDisplayScene cScene, NetDisplayLight cLight);
        Int32 SoundParameters(NetDisplayScene cScene, NetDisplaySound cSound);
        Int32 SceneSoundParameters(NetDisplayScene cScene);

        Int32 SphereParameters(NetDisplayScene cScene, NetDisplaySphere cSphere);
        Int32 TerrainParameters(NetDisplayScene cScene, Int32 iWidth, Int32 iHeight, Int32 iDivisionsPerTile, bool bInterior, string sPath);

        Int32 TerrainIO(NetDisplayScene cScene, Int32 iSave, bool bForceSave, bool bInterior, string sPath);
        Int32 TerrainPick(NetDisplayWindow cWindow, Int32 iX, Int32 iY);
        Int32 TerrainSelection(NetDisplayScene cScene, Vector3 cPosition);
        /// <summary>
        /// TerrainBrush and TerrainBrushKeepPrevPosition share every parameter except cPosition,
        /// which the second omits; the on/off switches are Int32, not bool.
        /// </summary>
        Int32 TerrainBrush(NetDisplayScene cScene, Int32 iCursorOnOff, Int32 iSelectionOnOff, Vector3 cPosition, float fInnerRadius, float fOuterRadius, float fValue, float fValue2, Int32 iColor, Int32 iCursorColor, string sTexture, TerrainModificationType eType);
        Int32 TerrainBrushKeepPrevPosition(NetDisplayScene cScene, Int32 iCursorOnOff, Int32 iSelectionOnOff, float fInnerRadius, float fOuterRadius, float fValue, float fValue2, Int32 iColor, Int32 iCursorColor, string sTexture, TerrainModificationType eType);
        /// <summary>
        /// Takes six texture names for the single tile at (iTileX, iTileY).
        /// </summary>
        Int32 TerrainTexture(NetDisplayScene cScene, Int32 iTileX, Int32 iTileY, string sTexture1, string sTexture2, string sTexture3, string sTexture4, string sTexture5, string sTexture6);
        Int32 TerrainTextureReplace(NetDisplayScene cScene, string sTextureOld, string sTextureNew);
        Int32 TerrainModify(NetDisplayScene cScene, TerrainModificationType eType, Int32 iTextureID);
        Int32 TerrainFlatten(NetDisplayScene cScene);
        Int32 TerrainConvert(NetDisplayScene cScene, bool bOutdoorsToIndoors, Int32 iAreaSizeX, Int32 iAreaSizeY, string sDefaultTile);

        Int32 PolygonUpdate(NetDisplayPolygon cPoly, Utils.Vector3Collection cVertices);
        Int32 TestIsValidWalkmeshLocation(NetDisplayObject cObject);
        Int32 SetObjectScale(NetDisplayObject cObject, Vector3 vScale);
        /// <summary>
        /// The two overloads differ only in the value type, so the argument's static type picks
        /// one: passing 2 calls the Int32 form, 2f the float form.
        /// </summary>
        Int32 GraphicsOptions(GraphicsOptions.NWN2_GraphicsOptionsSelector eOption, Int32 iNewValue);
        Int32 GraphicsOptions(GraphicsOptions.NWN2_GraphicsOptionsSelector eOption, float fNewValue);
        /// <summary>
        /// params object[] accepts any number of untyped values after eOption, so the compiler
        /// checks neither their count nor their types.
        /// </summary>
        Int32 SceneOptions(NetDisplayScene cScene, GraphicsOptions.NWN2_SceneOptionsSelector eOption, params object[] cParams);
        Int32 SkyRingParameters(NetDisplayScene cScene, Int32 iDirection, string sName);
        Int32 DayNightStageParameters(NetDisplayScene cScene, DayNightStage cStage);

        /// <summary>
        /// Each effect kind gets its own call with a type-specific selector enum plus a params
        /// array, so the compiler cannot catch a mismatch between selector and values.
        /// </summary>
        Int32 VisualEffectParameters(NetDisplayVisualEffect cEffect, NWN2_VisualEffectParameterType eType, params object[] cParams);
        Int32 ParticleSystemParameters(NetDisplayParticleSystem cSystem, NWN2_ParticleSystemParameterType eType, params object[] cParams);
        Int32 LineParticleSystemParameters(NetDisplayLineParticleSystem cSystem, NWN2_LineParticleSystemParameterType eType, params object[] cParams);
        Int32 BillboardParameters(NetDisplayBillboard cBillboard, NWN2_BillboardParameterType eType, params object[] cParams);
        Int32 LightningParameters(NetDisplayLightning cLightning, NWN2_LightningParameterType eType, params object[] cParams);
        Int32 BeamParameters(NetDisplayBeam cBeam, NWN2_BeamParameterType eType, params object[] cParams);
        Int32 TrailParameters(NetDisplayTrail cTrail, NWN2_TrailParameterType eType, params object[] cParams);
        Int32 ProjectedTextureParameters(NetDisplayProjectedTexture cPT, NWN2_ProjectedTextureParameterType eType, params object[] cParams);
        Int32 ReloadTextures(NetDisplayObject cObject);

        /// <summary>
        /// bSet sits before cParams because a params parameter must come last.
        /// </summary>
        Int32 ModelParameters(NetDisplayModel cModel, NWN2_GameModelEnums.NWN2_BodyPieceSlot cSlot, NWN2_ModelParameterType eType, bool bSet, params object[] cParams);

        /// <summary>
        /// Attachment has three forms: an enum point plus an offset matrix, a point given by name,
        /// or point to point between source and destination objects.
        /// </summary>
        Int32 AttachObject(NetDisplayObject cObject, NetDisplayObject cHost, NWN2_Attach eAttachmentPoint, RHMatrix cOffsetTransform);
        Int32 AttachObjectByName(NetDisplayObject cObject, NetDisplayObject cHost, string sAttachmentPointName);
        Int32 AttachPointToPoint(NetDisplayObject cObject, NetDisplayObject cSource, NetDisplayObject cDestination, NWN2_Attach eSourceAttach, NWN2_Attach eDestAttach);

        /// <summary>
        /// The two overloads differ only in the last argument: an NWN2_Attach value or a bone name
        /// string.
        /// </summary>
        Int32 AppearanceModel(NetDisplayObject cObject, Int32 iModelSlot, string sModelName, string sPacketName, NWN2_GameModelEnums.ModelPacketType eType, NWN2_GameModelEnums.NWN2_AnimatableSlot eSlot, NWN2_Attach eAttach);
        Int32 AppearanceModel(NetDisplayObject cObject, Int32 iModelSlot, string sModelName, string sPacketName, NWN2_GameModelEnums.ModelPacketType eType, NWN2_GameModelEnums.NWN2_AnimatableSlot eSlot, string sBoneName);
        /// <summary>
        /// The mask is a UInt64, giving 64 bit positions.
        /// </summary>
        Int32 AppearanceChunkMask(NetDisplayObject cObject, UInt64 ulChunkMask);
        Int32 AppearanceSkeleton(NetDisplayObject cObject, Int32 iSkeletonSlot, string sSkeletonName, bool bOffsetOff, bool bUseBaseAnimations, string sBaseAnimationName, Byte ucVariant, string sBaseSkeletonName, string sBaseCreatureName);

        Int32 AppearanceTree(NetDisplayObject cObject, string sModelName, Int32 iSeed, float fRadius);
        /// <summary>
        /// The tile takes sixteen further parameters; five consecutive bools, bFullUpdate through
        /// bSetDirty, share one type, so named arguments keep calls readable.
        /// </summary>
        Int32 AppearanceTile(NetDisplayTile cObject, string sTileName, Int32 iRotation, bool bMetaTile, Int32 x, Int32 y, Int32 width, Int32 height, bool bFullUpdate, bool bUpdateWalkmesh, bool bLoadWall, bool bLoadFloor, bool bSetDirty, string sFloorTexture, string sCeilingTexture, string sWallTexture, Int32 iAppearanceRow);
        Int32 AppearanceTint(NetDisplayObject cObject, NWN2_GameModelEnums.NWN2_BodyPieceSlot eSlot, Utils.OEITintSet cTint);
        Int32 AppearanceUV(NetDisplayObject cObject, NWN2_GameModelEnums.NWN2_BodyPieceSlot eSlot, Utils.OEIUVScrollSet cScroll);

        Int32 PlaceTile(NetDisplayWindow cWindow, Int32 iX, Int32 iY);

        /// <summary>
        /// Three independent lock flags are set in a single call.
        /// </summary>
        Int32 LockProperties(NetDisplayObject cObject, bool bZLock, bool bPositionLock, bool bStackable);
        Int32 SetGhostObjects(NetDisplayObjectCollection cObjects, bool bGhost);

        Int32 TimerSettings(bool bPause, bool bStep);

        /// <summary>
        /// The texture count travels beside the sNames array as a separate Int32.
        /// </summary>
        Int32 GrassParameters(NetDisplayScene cScene, float fWidth, float fDelta, Int32 iNumTextures, string[] sNames);

        /// <summary>
        /// Takes new X and Y sizes, then four per-edge Int32 values in the order north, east,
        /// south, west.
        /// </summary>
        Int32 AreaResize(string sAreaName, NetDisplayScene cScene, bool bStandardResize, bool bInterior, bool bAddBorder, Int32 iNewAreaSizeX, Int32 iNewAreaSizeY, Int32 iNorth, Int32 iEast, Int32 iSouth, Int32 iWest);

        Int32 SetAffectsWalkmesh(NetDisplayObject cObject, bool bAffects);

        Int32 PrintDebugMessage(string sMessage);

        Int32 ConnectorParameters(NetDisplayConnector cConnector);

        /// <summary>
        /// Matches QueryAnimationAckMessageReceived by name.
        /// </summary>
        Int32 QueryAnimation(NetDisplayModel cObject, Int32 iAnimationID);
        Int32 SetAnimationProperties(NetDisplayModel cObject, float fSpeed, float fCurrentTime);

        Int32 SetFloatyHeight(NetDisplayObjectCollection cObjects, bool bResetFloatyHeight);

        Int32 PlanePick(NetDisplayWindow cWindow, Int32 iX, Int32 iY, float z);
        Int32 WaterSelection(NetDisplayScene cScene, Vector3 cPosition);
        Int32 WaterProperties(NetDisplayScene cScene, NetDisplayWaterProperties cPropertes);

        Int32 Nop();
        Int32 GameSpecific(params object[] oObjects);

        /// <summary>
        /// Timing comes as three floats (lerp in, lerp out, length) ahead of the params values;
        /// removal takes an Int32 index.
        /// </summary>
        Int32 AddGameModelEffect(NetDisplayModel cModel, NWN2_GameModelEnums.NWN2_GameModelEffectType eEffectType, float fLerpInTime, float fLerpOutTime, float fEffectLength, params object[] oParams);
        Int32 RemoveGameModelEffect(NetDisplayModel cModel, Int32 iEffectIndex);

        Int32 ScreenshotWindow(NetDisplayWindow cWindow, string sFilename);

        Int32 IsValidBoneNameForSkeleton(string sSkeletonFilename, string sSkeletonName, string sBoneName);

        /// <summary>
        /// The Int32 returned here is the type ShowMemoryReport takes back as iMemoryBookmark.
        /// </summary>
        Int32 GetCurrentMemoryBookmark();
        Int32 ShowMemoryReport(Int32 iMemoryBookmark, string sFilename);

        /// <summary>
        /// Update is the only void member after ResetIDs; every command between them returns Int32.
        /// </summary>
        void Update();
        #endregion
    }
}
