// Stand-in for the game's IRenderer64 renderer: what it knows of the host's windows, cameras, areas and objects, from the messages it was sent, and the picks and sizes it answers from them. It draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Windows.Forms;

namespace IRenderer
{
	/// <summary>
	/// Keeps, from the host's messages, each window's scene and camera, each scene's ground (its
	/// size in tiles, interior or not) and each object's place, and answers the requests that
	/// ask about them. Messages are known by their names in the host's message type enum; a pick
	/// looks through the window's camera onto the ground plane (height 0), with a 45 degree view
	/// over the window's height.
	/// </summary>
	internal class RendererScenes
	{
		private const float FieldOfView = (float)(Math.PI / 4);
		// An object is under the pointer when it shows within this many pixels of it.
		private const float PickRadius = 16.0f;

		private class Window
		{
			public IntPtr Handle;
			public int Scene;
			public Vector3 Position;
			public Quaternion Orientation = Quaternion.Identity;
		}

		private class Thing
		{
			public int Scene;
			public Vector3 Position;
			public bool Hidden;
			public bool Ghost;
			public bool Locked;
		}

		private readonly Type m_tMessageTypes;
		private readonly Type m_tTerrainModifications;
		private readonly int m_iPolygonType;
		private readonly Dictionary<int, Window> m_cWindows = new Dictionary<int, Window>();
		private readonly Dictionary<int, RendererTerrain> m_cGrounds = new Dictionary<int, RendererTerrain>();
		private readonly Dictionary<int, Thing> m_cThings = new Dictionary<int, Thing>();
		private readonly Dictionary<int, List<int>> m_cSelections = new Dictionary<int, List<int>>();

		/// <param name="tMessageTypes">the host's message type enum</param>
		/// <param name="tDisplayTypes">the host's display object type enum</param>
		/// <param name="tTerrainModifications">the host's terrain modification enum</param>
		public RendererScenes(Type tMessageTypes, Type tDisplayTypes, Type tTerrainModifications)
		{
			m_tMessageTypes = tMessageTypes;
			m_tTerrainModifications = tTerrainModifications;
			m_iPolygonType = (int)Enum.Parse(tDisplayTypes, "NETDISPLAY_TYPE_POLYGON");
		}

		/// <summary>
		/// Takes in a message from the host and gives the answers it calls for: answer type and
		/// payload, each sent with the request's ID.
		/// </summary>
		public List<KeyValuePair<int, byte[]>> Take(int iType, byte[] aPayload)
		{
			List<KeyValuePair<int, byte[]>> cAnswers = new List<KeyValuePair<int, byte[]>>();
			BinaryReader r = new BinaryReader(new MemoryStream(aPayload));
			switch (Enum.GetName(m_tMessageTypes, iType))
			{
				case "Open":
					WindowOf(r.ReadInt32()).Scene = r.ReadInt32();
					break;
				case "Close":
					m_cWindows.Remove(r.ReadInt32());
					break;
				case "RemoveScene":
					int iRemoved = r.ReadInt32();
					m_cGrounds.Remove(iRemoved);
					m_cSelections.Remove(iRemoved);
					foreach (int iID in new List<int>(m_cThings.Keys))
						if (m_cThings[iID].Scene == iRemoved)
							m_cThings.Remove(iID);
					break;
				case "CameraMove":
					Window cMoved = WindowOf(r.ReadInt32());
					bool bAbsolute = r.ReadInt32() == 0;
					Vector3 vAmount = ReadVector(r);
					cMoved.Position = bAbsolute ? vAmount : cMoved.Position + vAmount;
					break;
				case "CameraRotate":
					Window cTurned = WindowOf(r.ReadInt32());
					bool bSet = r.ReadInt32() == 0;
					Quaternion qAmount = ReadQuaternion(r);
					cTurned.Orientation = bSet ? qAmount : qAmount * cTurned.Orientation;
					break;
				case "TerrainParameters":
					int iSized = r.ReadInt32();
					int iWide = r.ReadInt32(), iLong = r.ReadInt32();
					r.ReadInt32();
					m_cGrounds[iSized] = new RendererTerrain(iWide, iLong, r.ReadInt32() != 0);
					break;
				case "AreaResize":
					// Scene, standard or not, inside or not, border or not, the new width and
					// height, and the tiles added north, east, south and west.
					int iScene = r.ReadInt32();
					r.ReadInt32();
					RendererTerrain cResized = GroundOf(iScene, r.ReadInt32() != 0);
					r.ReadInt32();
					int iNewWidth = r.ReadInt32(), iNewHeight = r.ReadInt32();
					r.ReadInt32();
					r.ReadInt32();
					int iSouth = r.ReadInt32();
					m_cGrounds[iScene] = cResized.Resized(iNewWidth, iNewHeight, r.ReadInt32(), iSouth);
					cAnswers.Add(Answer("AREAINFO", iScene, iNewWidth, iNewHeight));
					break;
				case "TerrainIO":
					// 0 loads the terrain file, 1 saves it, 2 bakes it.
					int iFileScene = r.ReadInt32(), iIO = r.ReadInt32();
					r.ReadInt32();
					bool bInside = r.ReadInt32() != 0;
					string sFile = ReadText(r);
					try
					{
						if (iIO == 0 && File.Exists(sFile))
							m_cGrounds[iFileScene] = RendererTerrain.Load(sFile, bInside);
						else if (iIO == 1)
							GroundOf(iFileScene, bInside).Save(sFile);
						else if (iIO == 2)
							GroundOf(iFileScene, bInside).Bake(sFile);
					}
					catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
					{
						// The file could not be read or written; the host checks what is on disk.
					}
					cAnswers.Add(Answer(iIO == 0 ? "LoadTerrainResponse" : "TerrainIO"));
					break;
				case "TerrainBrush":
				case "TerrainBrushKeepPrevPosition":
					RendererTerrain cBrushed = GroundOf(r.ReadInt32(), false);
					r.ReadInt32();
					r.ReadInt32();
					if (iType == TypeOf("TerrainBrush"))
						cBrushed.BrushAt = ReadVector(r);
					cBrushed.Inner = r.ReadSingle();
					cBrushed.Outer = r.ReadSingle();
					cBrushed.Value = r.ReadSingle();
					cBrushed.Value2 = r.ReadSingle();
					r.ReadInt32();
					r.ReadInt32();
					r.ReadInt32();
					cBrushed.BrushTexture = ReadText(r);
					break;
				case "TerrainModify":
					// Objects on the changed ground stand on it again: their new places follow.
					int iModified = r.ReadInt32();
					RendererTerrain cModified = GroundOf(iModified, false);
					cModified.Modify(Enum.GetName(m_tTerrainModifications, r.ReadInt32()), r.ReadInt32());
					List<KeyValuePair<int, Thing>> cLifted = new List<KeyValuePair<int, Thing>>();
					foreach (KeyValuePair<int, Thing> cPair in m_cThings)
						if (cPair.Value.Scene == iModified && Vector2.Distance(new Vector2(cPair.Value.Position.X, cPair.Value.Position.Y), new Vector2(cModified.BrushAt.X, cModified.BrushAt.Y)) <= cModified.Outer)
							cLifted.Add(cPair);
					cAnswers.Add(new KeyValuePair<int, byte[]>(TypeOf("TerrainModifyAck"), RendererTerrain.Data(w =>
					{
						w.Write(cLifted.Count);
						foreach (KeyValuePair<int, Thing> cPair in cLifted)
						{
							cPair.Value.Position.Z = cModified.HeightAt(cPair.Value.Position.X, cPair.Value.Position.Y);
							w.Write(cPair.Key);
							WriteVector(w, cPair.Value.Position);
						}
					})));
					break;
				case "TerrainUndo":
					GroundOf(r.ReadInt32(), false).Undo(r.ReadInt32() != 0, r.ReadInt32() != 0);
					cAnswers.Add(Answer("TerrainUndoAck", 0));
					break;
				case "TerrainSelection":
					// The tile at the point, and its six texture layers.
					int iSelected = r.ReadInt32();
					RendererTerrain cSelected = GroundOf(iSelected, false);
					int iTileX, iTileY;
					cSelected.TileAt(ReadVector(r), out iTileX, out iTileY);
					cAnswers.Add(new KeyValuePair<int, byte[]>(TypeOf("TerrainSelectResults"), RendererTerrain.Data(w =>
					{
						w.Write(iSelected);
						w.Write(iTileX);
						w.Write(iTileY);
						foreach (string sLayer in cSelected.Layers(iTileX, iTileY))
							w.Write(sLayer);
					})));
					break;
				case "TerrainTexture":
					RendererTerrain cTextured = GroundOf(r.ReadInt32(), false);
					string[] aLayers = cTextured.Layers(r.ReadInt32(), r.ReadInt32());
					for (int i = 0; i < aLayers.Length; i++)
						aLayers[i] = ReadText(r);
					break;
				case "TerrainTextureReplace":
					GroundOf(r.ReadInt32(), false).ReplaceTexture(ReadText(r), ReadText(r));
					break;
				case "WaterSelection":
					// 1 when the tile holds no water; else 0, its level and its look.
					int iWatered = r.ReadInt32();
					RendererTerrain cWatered = GroundOf(iWatered, false);
					cWatered.TileAt(ReadVector(r), out cWatered.WaterX, out cWatered.WaterY);
					float fLevel = cWatered.WaterAt(cWatered.WaterX, cWatered.WaterY);
					RendererTerrain.WaterLook cLook = cWatered.LookAt(cWatered.WaterX, cWatered.WaterY);
					cAnswers.Add(new KeyValuePair<int, byte[]>(TypeOf("WaterSelectionResults"), RendererTerrain.Data(w =>
					{
						w.Write(float.IsNaN(fLevel) ? 1 : 0);
						w.Write(iWatered);
						w.Write(cWatered.WaterX);
						w.Write(cWatered.WaterY);
						if (!float.IsNaN(fLevel))
						{
							w.Write(fLevel);
							Array.ForEach(cLook.Values, w.Write);
							Array.ForEach(cLook.NormalMaps, w.Write);
						}
					})));
					break;
				case "WaterProperties":
					// Colour, ripple, smoothness, refraction bias and power, the layers' scroll
					// directions, rates and angles, and their normal maps.
					RendererTerrain cWater = GroundOf(r.ReadInt32(), false);
					float[] aIn = new float[20];
					for (int i = 0; i < aIn.Length; i++)
						aIn[i] = r.ReadSingle();
					RendererTerrain.WaterLook cSet = cWater.LookAt(cWater.WaterX, cWater.WaterY);
					int[] aOrder = { 6, 7, 0, 1, 2, 3, 4, 5, 14, 15, 16, 17, 18, 19, 11, 12, 13, 8, 9, 10 };
					for (int i = 0; i < aOrder.Length; i++)
						cSet.Values[aOrder[i]] = aIn[i];
					for (int i = 0; i < 3; i++)
						cSet.NormalMaps[i] = ReadText(r);
					break;
				case "AddObjects":
					AddObjects(r);
					break;
				case "RemoveObjects":
					foreach (int iID in ReadIDs(r))
						m_cThings.Remove(iID);
					break;
				case "MoveObjects":
					List<int> cIDs = ReadIDs(r);
					bool bTo = r.ReadInt32() == 0;
					r.ReadInt32();
					Vector3 vMove = ReadVector(r);
					// The frame that shows the move follows it, then the acknowledgement: after a
					// move by an amount it tells where the objects ended up (count, then each one's
					// ID and place); after a move to a point they stand where the host put them.
					// Objects locked in place are not moved by an amount.
					List<KeyValuePair<int, Thing>> cShifted = new List<KeyValuePair<int, Thing>>();
					foreach (int iID in cIDs)
						if (m_cThings.ContainsKey(iID) && (bTo || !m_cThings[iID].Locked))
						{
							m_cThings[iID].Position = bTo ? vMove : m_cThings[iID].Position + vMove;
							if (!bTo)
								cShifted.Add(new KeyValuePair<int, Thing>(iID, m_cThings[iID]));
						}
					cAnswers.Add(Answer("NDMT_FRAME"));
					cAnswers.Add(Places("MoveObjectsAck", cShifted));
					break;
				case "Select":
					// Count, scene, then the selected objects' IDs.
					int iSelectedCount = r.ReadInt32();
					List<int> cSelection = m_cSelections[r.ReadInt32()] = new List<int>();
					for (int i = 0; i < iSelectedCount; i++)
						cSelection.Add(r.ReadInt32());
					break;
				case "LockProperties":
					int iLocked = r.ReadInt32();
					r.ReadInt32();
					bool bLocked = r.ReadInt32() != 0;
					Set(iLocked, t => t.Locked = bLocked);
					break;
				case "MoveSelection":
					// The scene's selected objects not locked in place move to the point or by the
					// amount; the answer tells their new places: count, then each one's ID and place.
					List<int> cSelectedIDs;
					m_cSelections.TryGetValue(r.ReadInt32(), out cSelectedIDs);
					bool bToPoint = r.ReadInt32() == 0;
					r.ReadInt32();
					Vector3 vBy = ReadVector(r);
					List<KeyValuePair<int, Thing>> cSelectionShifted = new List<KeyValuePair<int, Thing>>();
					foreach (int iID in cSelectedIDs ?? new List<int>())
						if (m_cThings.ContainsKey(iID) && !m_cThings[iID].Locked)
						{
							m_cThings[iID].Position = bToPoint ? vBy : m_cThings[iID].Position + vBy;
							cSelectionShifted.Add(new KeyValuePair<int, Thing>(iID, m_cThings[iID]));
						}
					cAnswers.Add(Places("MoveSelectionAck", cSelectionShifted));
					break;
				case "ShowObjects":
				case "HideObjects":
					bool bHide = Enum.GetName(m_tMessageTypes, iType) == "HideObjects";
					int iCount = r.ReadInt32();
					// A part of a model shown or hidden leaves the object as it is.
					if (r.ReadInt32() == 0)
						for (int i = 0; i < iCount; i++)
							Set(r.ReadInt32(), t => t.Hidden = bHide);
					break;
				case "Ghost":
					List<int> cGhosts = ReadIDs(r);
					bool bGhost = r.ReadInt32() != 0;
					foreach (int iID in cGhosts)
						Set(iID, t => t.Ghost = bGhost);
					break;
				case "TerrainPick":
				case "PlanePick":
					Window cWindow = WindowOf(r.ReadInt32());
					int iX = r.ReadInt32(), iY = r.ReadInt32();
					float? fPlane = iType == TypeOf("PlanePick") ? r.ReadSingle() : (float?)null;
					Vector3 vPoint;
					bool bHit = GroundPoint(cWindow, iX, iY, fPlane, out vPoint);
					byte[] aPoint = RendererTerrain.Data(w => { w.Write(cWindow.Scene); w.Write(bHit ? 1 : 0); WriteVector(w, vPoint); });
					cAnswers.Add(new KeyValuePair<int, byte[]>(TypeOf("TerrainPickResults"), aPoint));
					if (iType == TypeOf("TerrainPick"))
						cAnswers.Add(new KeyValuePair<int, byte[]>(TypeOf("NMT__OBJECT_PICK_TERRAIN_POINT"), aPoint));
					break;
				case "PolygonUpdate":
					// The new corners are taken; none is refused.
					cAnswers.Add(Answer("POLYGON_UPDATE_RESULT", 0));
					break;
				case "PlaceTile":
					// The tile under the pointer, inside: scene, found or not, its column and row,
					// and the point's X and Y. The tile tools and the hook point search read it.
					Window cTiled = WindowOf(r.ReadInt32());
					Vector3 vOnFloor;
					RendererTerrain cFloor;
					bool bOnTile = GroundPoint(cTiled, r.ReadInt32(), r.ReadInt32(), 0.0f, out vOnFloor) && m_cGrounds.TryGetValue(cTiled.Scene, out cFloor) && cFloor.Interior;
					byte[] aTile = RendererTerrain.Data(w => { w.Write(cTiled.Scene); w.Write(bOnTile ? 1 : 0); w.Write((int)(vOnFloor.X / 9.0f)); w.Write((int)(vOnFloor.Y / 9.0f)); w.Write(vOnFloor.X); w.Write(vOnFloor.Y); });
					cAnswers.Add(new KeyValuePair<int, byte[]>(TypeOf("PlaceTileAck"), aTile));
					cAnswers.Add(new KeyValuePair<int, byte[]>(TypeOf("PickResults"), aTile));
					break;
				case "Pick":
					Window cPickIn = WindowOf(r.ReadInt32());
					Vector2 vAt = new Vector2(r.ReadInt32(), r.ReadInt32());
					bool bAll = r.ReadInt32() != 0;
					cAnswers.Add(PickResults(cPickIn, v => Vector2.Distance(v, vAt) <= PickRadius, bAll));
					break;
				case "PickScreenRect":
					Window cRectIn = WindowOf(r.ReadInt32());
					// The rectangle's corners count from the window's top edge.
					float fHigh = SizeOf(cRectIn).Y;
					Vector2 vMin = new Vector2(r.ReadInt32(), fHigh - r.ReadInt32());
					Vector2 vMax = new Vector2(r.ReadInt32(), fHigh - r.ReadInt32());
					cAnswers.Add(PickResults(cRectIn, v => v.X >= Math.Min(vMin.X, vMax.X) && v.X <= Math.Max(vMin.X, vMax.X) && v.Y >= Math.Min(vMin.Y, vMax.Y) && v.Y <= Math.Max(vMin.Y, vMax.Y), true));
					break;
			}
			return cAnswers;
		}

		private void AddObjects(BinaryReader r)
		{
			int iScene = r.ReadInt32();
			int iCount = r.ReadInt32();
			for (int i = 0; i < iCount; i++)
			{
				int iID = r.ReadInt32();
				if (r.ReadInt32() == m_iPolygonType)
				{
					r.ReadBytes(r.ReadInt32() * 12);
				}
				Vector3 vPosition = ReadVector(r);
				ReadQuaternion(r);
				bool bVisible = r.ReadBoolean();
				m_cThings[iID] = new Thing { Scene = iScene, Position = vPosition, Hidden = !bVisible };
			}
		}

		/// <summary>
		/// The point under the pixel: on the ground, or on the level plane at the given height;
		/// none when the view misses it or the point lies off the area.
		/// </summary>
		private bool GroundPoint(Window cWindow, int iX, int iY, float? fPlane, out Vector3 vPoint)
		{
			vPoint = Vector3.Zero;
			Vector3 vRay;
			if (!Ray(cWindow, new Vector2(iX, iY), out vRay))
				return false;
			RendererTerrain cGround;
			m_cGrounds.TryGetValue(cWindow.Scene, out cGround);
			if (fPlane != null || cGround == null || cGround.Interior)
			{
				if (vRay.Z > -1e-6f)
					return false;
				vPoint = cWindow.Position + vRay * (((fPlane ?? 0.0f) - cWindow.Position.Z) / vRay.Z);
			}
			else
			{
				// Along the view, a quarter unit at a time, to where it first goes under the ground.
				float t = 0;
				for (vPoint = cWindow.Position; vPoint.Z > cGround.HeightAt(vPoint.X, vPoint.Y); vPoint = cWindow.Position + vRay * t)
				{
					if ((t += 0.25f) > 4000)
						return false;
				}
				vPoint.Z = cGround.HeightAt(vPoint.X, vPoint.Y);
			}
			return cGround == null || (vPoint.X >= 0 && vPoint.Y >= 0 && vPoint.X <= cGround.Extent(cGround.Width) && vPoint.Y <= cGround.Extent(cGround.Height));
		}

		private RendererTerrain GroundOf(int iScene, bool bInterior)
		{
			RendererTerrain cGround;
			if (!m_cGrounds.TryGetValue(iScene, out cGround))
			{
				cGround = new RendererTerrain(0, 0, bInterior);
				m_cGrounds[iScene] = cGround;
			}
			return cGround;
		}

		private static string ReadText(BinaryReader r)
		{
			return System.Text.Encoding.UTF8.GetString(r.ReadBytes(Math.Max(r.ReadInt32(), 0)));
		}

		/// <summary>
		/// The camera looks along its own Y axis, with X to the right and Z up. Pixels count
		/// from the window's left and bottom edges, as the host's mouse panel gives them.
		/// </summary>
		private static bool Ray(Window cWindow, Vector2 vPixel, out Vector3 vRay)
		{
			vRay = Vector3.Zero;
			Vector2 vSize = SizeOf(cWindow);
			if (vSize.X <= 0 || vSize.Y <= 0)
				return false;
			Quaternion q = Quaternion.Conjugate(cWindow.Orientation);
			float fHalf = (float)Math.Tan(FieldOfView / 2);
			float fRight = (2 * vPixel.X / vSize.X - 1) * fHalf * vSize.X / vSize.Y;
			float fUp = (2 * vPixel.Y / vSize.Y - 1) * fHalf;
			vRay = Vector3.Normalize(Vector3.Transform(Vector3.UnitY, q) + fRight * Vector3.Transform(Vector3.UnitX, q) + fUp * Vector3.Transform(Vector3.UnitZ, q));
			return true;
		}

		/// <summary>
		/// Where a point shows in the window, in pixels; false when it lies behind the camera.
		/// </summary>
		private static bool Pixel(Window cWindow, Vector3 vPoint, out Vector2 vPixel)
		{
			vPixel = Vector2.Zero;
			Vector2 vSize = SizeOf(cWindow);
			Quaternion q = Quaternion.Conjugate(cWindow.Orientation);
			Vector3 vTo = vPoint - cWindow.Position;
			float fAhead = Vector3.Dot(vTo, Vector3.Transform(Vector3.UnitY, q));
			if (fAhead <= 0 || vSize.Y <= 0)
				return false;
			float fHalf = (float)Math.Tan(FieldOfView / 2);
			float fRight = Vector3.Dot(vTo, Vector3.Transform(Vector3.UnitX, q)) / fAhead / (fHalf * vSize.X / vSize.Y);
			float fUp = Vector3.Dot(vTo, Vector3.Transform(Vector3.UnitZ, q)) / fAhead / fHalf;
			vPixel = new Vector2((fRight + 1) * vSize.X / 2, (fUp + 1) * vSize.Y / 2);
			return true;
		}

		private static Vector2 SizeOf(Window cWindow)
		{
			Control cControl = Control.FromHandle(cWindow.Handle);
			return cControl == null ? Vector2.Zero : new Vector2(cControl.ClientSize.Width, cControl.ClientSize.Height);
		}

		/// <summary>
		/// Count, scene, then for each object shown where asked (nearest the camera first; only
		/// that one unless all are asked for): its ID, place and squared distance.
		/// </summary>
		private KeyValuePair<int, byte[]> PickResults(Window cWindow, Predicate<Vector2> cUnder, bool bAll)
		{
			List<KeyValuePair<int, Thing>> cHits = new List<KeyValuePair<int, Thing>>();
			foreach (KeyValuePair<int, Thing> cPair in m_cThings)
			{
				Vector2 vPixel;
				if (cPair.Value.Scene == cWindow.Scene && !cPair.Value.Hidden && !cPair.Value.Ghost && Pixel(cWindow, cPair.Value.Position, out vPixel) && cUnder(vPixel))
					cHits.Add(cPair);
			}
			cHits.Sort((a, b) => Vector3.DistanceSquared(a.Value.Position, cWindow.Position).CompareTo(Vector3.DistanceSquared(b.Value.Position, cWindow.Position)));
			if (!bAll && cHits.Count > 1)
				cHits.RemoveRange(1, cHits.Count - 1);
			return new KeyValuePair<int, byte[]>(TypeOf("PickResults"), RendererTerrain.Data(w =>
			{
				w.Write(cHits.Count);
				w.Write(cWindow.Scene);
				foreach (KeyValuePair<int, Thing> cHit in cHits)
				{
					w.Write(cHit.Key);
					WriteVector(w, cHit.Value.Position);
					w.Write(Vector3.DistanceSquared(cHit.Value.Position, cWindow.Position));
				}
			}));
		}

		private Window WindowOf(int iHandle)
		{
			Window cWindow;
			if (!m_cWindows.TryGetValue(iHandle, out cWindow))
			{
				cWindow = new Window { Scene = -1 };
				m_cWindows[iHandle] = cWindow;
			}
			cWindow.Handle = new IntPtr(iHandle);
			return cWindow;
		}

		private void Set(int iID, Action<Thing> cChange)
		{
			Thing cThing;
			if (m_cThings.TryGetValue(iID, out cThing))
				cChange(cThing);
		}

		private int TypeOf(string sName)
		{
			return (int)Enum.Parse(m_tMessageTypes, sName);
		}

		private KeyValuePair<int, byte[]> Answer(string sType, params int[] aValues)
		{
			return new KeyValuePair<int, byte[]>(TypeOf(sType), RendererTerrain.Data(w => Array.ForEach(aValues, w.Write)));
		}

		/// <summary>
		/// An answer telling where objects stand: count, then each one's ID and place.
		/// </summary>
		private KeyValuePair<int, byte[]> Places(string sType, List<KeyValuePair<int, Thing>> cPlaced)
		{
			return new KeyValuePair<int, byte[]>(TypeOf(sType), RendererTerrain.Data(w =>
			{
				w.Write(cPlaced.Count);
				foreach (KeyValuePair<int, Thing> cPair in cPlaced)
				{
					w.Write(cPair.Key);
					WriteVector(w, cPair.Value.Position);
				}
			}));
		}

		private static List<int> ReadIDs(BinaryReader r)
		{
			List<int> cIDs = new List<int>();
			for (int i = r.ReadInt32(); i > 0; i--)
				cIDs.Add(r.ReadInt32());
			return cIDs;
		}

		private static Vector3 ReadVector(BinaryReader r)
		{
			return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
		}

		private static void WriteVector(BinaryWriter w, Vector3 v)
		{
			w.Write(v.X);
			w.Write(v.Y);
			w.Write(v.Z);
		}

		/// <summary>
		/// On the wire a rotation is W, then X, Y, Z.
		/// </summary>
		private static Quaternion ReadQuaternion(BinaryReader r)
		{
			float w = r.ReadSingle();
			return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), w);
		}
	}
}
