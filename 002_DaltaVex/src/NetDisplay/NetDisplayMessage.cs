/*
 * Builds and parses the length-prefixed binary messages exchanged with the display application.
 * Each builder method first calls PrepareBaseMessage. That call replaces m_cBuffer with a new
 * fixed-size array, writes a 12-byte header of size, MessageID and message type, and returns a
 * writer placed at the payload; the builder then writes its fields in a fixed order and closes the
 * writer. Because every builder overwrites m_cBuffer, an instance holds only the message most
 * recently built or read, exposed through Data. ReadMessage fills the same buffer from a stream
 * but keeps only the type and payload, which MessageType and MessageSpecificData then decode.
 * Sizes are computed before anything is written, so each method's size arithmetic and its write
 * order must stay in step.
 */
using DaltaVex.Utils;
using DaltaVex.TORMERENMath;
using DaltaVex.NetDisplay;
using ManagedElectron;
using System;
using System.Net.Sockets;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Numerics;
using System.Reflection;
using System.Windows.Forms;

namespace DaltaVex.NetDisplay
{
	/// <summary>
	/// Base message class.  All other messages are derived from this.
	/// </summary>
	[Serializable]
	public class NetDisplayMessage : INetDisplayMessage
	{
		/// <summary>
		/// Holds the bytes of the current message. After a builder call it is the full wire image
		/// (size, ID, type, payload). After ReadMessage it holds only the type and payload, because
		/// the size and ID are consumed from the stream. It stays null until one of these runs.
		/// </summary>
		byte[] m_cBuffer;
		/// <summary>
		/// Returns the buffer array itself, not a copy, so changes made through it alter this
		/// message. A later builder call swaps in a new array and leaves earlier references
		/// pointing at the old one.
		/// </summary>
		public byte[] Data
		{
			get { return m_cBuffer; }
		}

		/// <summary>
		/// Copies every byte after the first Int32 of Data. In a buffer filled by ReadMessage that
		/// first Int32 is the type, so the result is the payload alone. Throws if Data is still
		/// null or shorter than four bytes.
		/// </summary>
		public byte[] MessageSpecificData
		{
			get { BinaryReader reader = new BinaryReader(new MemoryStream(Data, 4, Data.Length - 4)); return reader.ReadBytes(Data.Length - 4); }
		}

		/// <summary>
		/// Decodes the first Int32 of m_cBuffer as a NetDisplayMessageType, which is where
		/// ReadMessage leaves the type field. Throws if the buffer is still null.
		/// </summary>
		public NetDisplayMessageType MessageType
		{
			get { BinaryReader reader = new BinaryReader(new MemoryStream(m_cBuffer)); return (NetDisplayMessageType)reader.ReadInt32(); }
		}

		//! a unique integer identifier for each message
		int m_iMessageID;

		/// <summary>
		/// The ID is copied into the header when a message is built, so it must be set before a
		/// builder is called; changing it afterward leaves the bytes already in m_cBuffer
		/// unchanged. ReadMessage overwrites it with the ID read from the stream.
		/// </summary>
		public int MessageID
		{
			get { return m_iMessageID; }
			set { m_iMessageID = value; }
		}

		/// <summary>
		/// Creates an empty message whose buffer stays null until a builder or ReadMessage fills
		/// it, so Data, MessageType and MessageSpecificData cannot be used before then.
		/// </summary>
		public NetDisplayMessage()
		{
		}

		/// <summary>
		/// Helper function that allocates enough space for the final message and sets it up properly.  Returns the binary
		/// writer to the proper location for non-headed message content.
		/// </summary>
		/// <param name="eType">The type of message this is</param>
		/// <param name="iAdditionalLength">The number of bytes that the additional content will occupy</param>
		/// <returns></returns>
		private BinaryWriter PrepareBaseMessage(NetDisplayMessageType eType, int iAdditionalLength)
		{
			// Twelve header bytes (size, ID, type) plus the payload. The array has a fixed length,
			// and a MemoryStream built over an existing array cannot grow. Writing past
			// iAdditionalLength therefore throws NotSupportedException, and writing less leaves
			// zero bytes at the end that the size field still counts.
			m_cBuffer = new byte[sizeof(Int32) + sizeof(Int32) + sizeof(Int32) + iAdditionalLength];
			BinaryWriter writer = new BinaryWriter(new MemoryStream(m_cBuffer));

			// The size field counts the type field plus the payload, but not itself or the ID. For
			// a 16-byte payload it is 4 + 16 = 20, inside a 28-byte buffer. ReadMessage depends on
			// this because it reads exactly that many bytes after the ID.
			writer.Write((int)(sizeof(Int32) + iAdditionalLength));
			// MessageID is read at this moment, which is why it has to be set before the builder
			// runs.
			writer.Write((int)MessageID);
			writer.Write((int)eType);

			// The writer is left at offset 12, right after the type, so callers write their
			// payload fields straight after the header.
			return writer;
		}



		/// <summary>
		/// Message used to synch with the display application.  The display application should respond back
		/// with the same message, containing one additional piece of data, a magic number that the editor
		/// sends and the display verifies by responding with N+1
		/// </summary>
		/// <param name="cFocusWindowHandle"></param>
		/// <param name="iMagicNumber"></param>
		public void Hello(IntPtr cFocusWindowHandle, int iMagicNumber)
		{
			// Four Int32 fields follow: magic number, assembly build number, window handle and
			// process ID. That gives a 16-byte payload, a 28-byte buffer and a size field of 20.
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.Hello, sizeof(Int32) + sizeof(Int32) + sizeof(Int32) + sizeof(Int32));
			// The magic number goes first, ahead of the version, handle and process ID, and the
			// display must read them in this order.
			writer.Write((int)iMagicNumber);

			System.Reflection.AssemblyName assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName();
			// Only the Build component of the executing assembly's version is sent, so builds that
			// differ only in major, minor or revision numbers send the same value.
			writer.Write((int)assemblyName.Version.Build);
			// The explicit IntPtr-to-int conversion throws OverflowException when the handle value
			// does not fit in 32 bits. The same cast appears wherever a window handle is sent.
			writer.Write((int)cFocusWindowHandle);
			writer.Write((int)Process.GetCurrentProcess().Id);

			// Closing the writer also closes the MemoryStream. The bytes stay in m_cBuffer because
			// the stream wrote directly into that array.
			writer.Close();
		}

		/// <summary>
		/// Disconnect the app
		/// </summary>
		public void Goodbye()
		{
			// Header-only message: a 12-byte buffer whose size field is 4, covering just the type.
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.Goodbye, 0);
			writer.Close();
		}

		/// <summary>
		/// Calling this sets the beginning point in a batch of updates to scenes, objects, etc.  This is mostly to avoid too many updates/renders.
		/// It helps to batch often-called commands like "select objects" and "move objects"
		/// </summary>
		public void BeginTransaction()
		{
			// Like Goodbye, only the header is sent. Nothing here makes sure an EndTransaction
			// follows, so pairing the two is up to the caller.
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.BeginTransaction, 0);
			writer.Close();
		}

		/// <summary>
		/// called to end a batch of updates
		/// </summary>
		public void EndTransaction()
		{
			// Header only, and it is not checked against an earlier BeginTransaction.
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.EndTransaction, 0);
			writer.Close();
		}

		/// <summary>
		/// Calling this will send back a NetDisplayMessage of the same type containing the number of ticks passed in
		/// </summary>
		/// <param name="iTicks"></param>
		public void LatencyTest(long iTicks)
		{
			// An 8-byte payload holding the 64-bit tick count, so the buffer is 20 bytes and the
			// size field is 12.
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.LatencyTest, sizeof(Int64));
			// The cast keeps the Int64 overload, so all eight bytes are written and the full tick
			// value can come back unchanged.
			writer.Write((long)iTicks);
			writer.Close();
		}


        /// <summary>
        /// Sends a no op message to the display app
        /// </summary>
        public void Nop()
        {
            // Header only, with a size field of 4.
            BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.Nop, 0);
            writer.Close();
        }

		/// <summary>
		/// Adds a new scene
		/// </summary>
		/// <param name="iScene">Scene ID</param>
		public void AddScene(int iScene)
		{
			// Four-byte payload holding only the scene ID. RemoveScene uses the same layout under
			// its own message type.
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AddScene, sizeof(Int32));
			writer.Write((int)iScene);
			writer.Close();
		}

        /// <summary>
        /// Sends a message to the Display to open a window
        /// </summary>
        /// <param name="cHandle">The handle of the child window</param>
        /// <param name="iScene">The scene ID</param>
        /// <param name="windowId">The window ID</param>
        public void OpenWindow(IntPtr cHandle, int iScene, int windowId)
        {
            // Twelve payload bytes: window handle, scene ID and window ID, in that order.
            BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.Open, sizeof(Int32) + sizeof(Int32) + sizeof(Int32));

            writer.Write((int)cHandle);
            writer.Write((int)iScene);
            writer.Write(windowId);

            writer.Close();
        }

        /// <summary>
        /// Sends a message to the Display to close a window
        /// </summary>
        /// <param name="cHandle">The handle of the child window to close</param>
        public void CloseWindow(IntPtr cHandle)
        {
            // Only the handle identifies the window to close; no scene or window ID is sent.
            BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.Close, sizeof(Int32));
            writer.Write((int)cHandle);
            writer.Close();
        }

		/// <summary>
		/// Removes a scene, and all objects from the scene will be removed from the display
		/// </summary>
		/// <param name="iScene"></param>
		public void RemoveScene(int iScene)
		{
			// Same four-byte layout as AddScene.
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.RemoveScene, sizeof(Int32));
			writer.Write((int)iScene);
			writer.Close();
		}

		public void Mouse()
		{
			// Header-only message with no coordinates or button state attached.
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.Mouse, 0);
			writer.Close();
		}

		/// <summary>
		/// Adds a collection of new objects to a scene
		/// </summary>
		/// <param name="cObjects"></param>
		/// <param name="iScene"></param>
		public void AddObjects(NetDisplayObjectCollection cObjects, int iScene)
		{
			// Bytes per object before any polygon data: ID 4, display type 4, position 12,
			// orientation 16, and one byte for Visible, because BinaryWriter writes a bool as a
			// single byte. That is 37 in all.
			int iTotalBytes = sizeof(Int32) + sizeof(Int32) + sizeof(float) * 3 + sizeof(float) * 4 + sizeof(bool);
			// Scene ID and object count add 8. For two objects, one of them a polygon with 3
			// vertices, the total is 4 + 2*37 + 4 = 82, plus the polygon's 3*12 + 4 = 40, giving
			// 122.
			int iSize = sizeof(Int32) + iTotalBytes * cObjects.Count + sizeof(Int32);

			//we also need to add an entry for polygon sizes
			foreach (NetDisplayObject cObject in cObjects)
			{
				// Polygons carry an extra vertex count and one 12-byte vector per vertex, written
				// by WriteAddObjectDataInternal. This sizing pass must pick out the same objects
				// that method treats as polygons.
				if (cObject is NetDisplayPolygon)
				{
					NetDisplayPolygon cPoly = cObject as NetDisplayPolygon;
					iSize += cPoly.VertexCount * 3 * 4 + 4;
				}
			}

			// The message type is AddObjects even when only one object is sent; AddObject builds
			// the same layout with a count of 1.
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AddObjects, iSize);

			writer.Write((int)iScene);
			// The count written here equals the number of records that follow, because the loop
			// below walks the same collection.
			writer.Write((int)cObjects.Count);

			foreach (NetDisplayObject cObject in cObjects)
			{
				// Every record goes through the shared helper, so AddObject and AddObjects produce
				// identical bytes for each object.
				WriteAddObjectDataInternal(cObject, writer);
			}

			writer.Close();
		}

		/// <summary>
		/// Add a new object to the scene
		/// </summary>
		/// <param name="cObject"></param>
		/// <param name="iScene"></param>
		public void AddObject(NetDisplayObject cObject, int iScene)
		{
			// Same 37-byte record size as in AddObjects.
			int iTotalBytes = sizeof(Int32) + sizeof(Int32) + sizeof(float) * 3 + sizeof(float) * 4 + sizeof(bool);
			// Scene ID, one record and the count field: 4 + 37 + 4 = 45 bytes for an object that
			// is not a polygon.
			int iSize = sizeof(Int32) + iTotalBytes + sizeof(Int32);

			//we also need to add an entry for polygon sizes
			if (cObject is NetDisplayPolygon)
			{
				NetDisplayPolygon cPoly = cObject as NetDisplayPolygon;
				// A polygon adds its vertex-count field plus 12 bytes per vertex, so a 4-vertex
				// polygon brings the payload to 45 + 52 = 97.
				iSize += cPoly.VertexCount * 3 * 4 + 4;
			}

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AddObjects, iSize);

			writer.Write((int)iScene);
			// A literal count of 1 makes this payload identical to an AddObjects message with a
			// one-element collection.
			writer.Write((int)1);

			WriteAddObjectDataInternal(cObject, writer);

			writer.Close();
		}

		/// <summary>
		/// Writes one object record in the order ID, display type, optional polygon vertex block,
		/// position, orientation, Visible. The sizing in AddObject and AddObjects assumes exactly
		/// this order and these widths.
		/// </summary>
		private void WriteAddObjectDataInternal(NetDisplayObject cObject, BinaryWriter cWriter)
		{
			cWriter.Write((int)cObject.ID);
			cWriter.Write((int)cObject.GetDisplayType());

			if (cObject is NetDisplayPolygon)
			{
				NetDisplayPolygon cPoly = cObject as NetDisplayPolygon;
				// The vertex count comes before the vertices so the reader knows how many vectors
				// to consume. It is taken from VertexCount while the loop walks VertexList, so
				// those two must agree.
				cWriter.Write((int)cPoly.VertexCount);

				// Each vertex is sent relative to the object's position: a vertex at (5,0,0) on a
				// polygon positioned at (4,0,0) goes out as (1,0,0).
				foreach (Vector3 cVertex in cPoly.VertexList)
					CommonUtils.WriteVector3(cWriter, cVertex - cObject.Position); //we send the vertex positions relative to the polygon's position
			}

			// Position and orientation come after any vertex data, so a reader must check the
			// display type before it can locate these fields.
			CommonUtils.WriteVector3(cWriter, cObject.Position);
			CommonUtils.WriteQuaternion(cWriter, cObject.Orientation);
			// Visible is written as a one-byte bool, the only single-byte field in the record,
			// which is why the size sums use sizeof(bool).
			cWriter.Write(cObject.Visible);
		}

		public void RemoveObjects(NetDisplayObjectCollection cObjects)
		{
			// A count field plus four bytes per ID, so removing three objects takes 16 bytes.
			int iSize = sizeof(Int32) + cObjects.Count * sizeof(Int32);

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.RemoveObjects, iSize);
			writer.Write((int)cObjects.Count);

			foreach (NetDisplayObject cObject in cObjects)
			{
				// Only the IDs are sent, in collection order.
				writer.Write((int)cObject.ID);
			}

			writer.Close();
		}

		public void RemoveObject(NetDisplayObject cObject)
		{
			// Wraps the single object in a new collection so that one removal reuses the batch
			// layout with a count of 1.
			NetDisplayObjectCollection cObjects = new NetDisplayObjectCollection();
			cObjects.Add(cObject);
			RemoveObjects(cObjects);
		}

		/// <summary>
		/// Sets visibility of objects to true
		/// </summary>
		/// <param name="cObjects">The objects to change visibility on</param>
		/// <param name="bPart">If this is a model, you can pass part=true to only hide/show the part rather than the entire model</param>
		/// <param name="ePartNumber">If this is a model, this indicates which part to show the bPart is true</param>
		public void ShowObjects(NetDisplayObjectCollection cObjects, bool bPart, NWN2_GameModelEnums.NWN2_BodyPieceSlot ePartNumber)
		{
			// Example: two objects with bPart true need 4 + 4 + 4 + 2*4 = 20 bytes. With bPart
			// false the slot field is left out and 16 bytes suffice.
			int iPacketSize = sizeof(Int32) + //number of objects 
				sizeof(Int32) + //whether we pass a part number
				(bPart ? sizeof(Int32) : 0) + //a slot 
				sizeof(Int32) * cObjects.Count; //the IDs of the objects
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.ShowObjects, iPacketSize);

			writer.Write((int)cObjects.Count);
			// The flag is sent as a full Int32 and tells the reader whether a slot field comes
			// before the IDs.
			writer.Write((int)(bPart ? 1 : 0));
			if (bPart)
				writer.Write((int)ePartNumber);

			foreach (NetDisplayObject cObject in cObjects)
			{
				writer.Write((int)cObject.ID);
			}

			writer.Close();
		}

		//same as above except toggles visibility off
		public void HideObjects(NetDisplayObjectCollection cObjects, bool bPart, NWN2_GameModelEnums.NWN2_BodyPieceSlot ePartNumber)
		{
			// Same layout and sizing as ShowObjects; only the message type differs.
			int iPacketSize = sizeof(Int32) +
					sizeof(Int32) +
					(bPart ? sizeof(Int32) : 0) +
					sizeof(Int32) * cObjects.Count;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.HideObjects, iPacketSize);

			writer.Write((int)cObjects.Count);
			writer.Write((int)(bPart ? 1 : 0));
			if (bPart)
				writer.Write((int)ePartNumber);

			foreach (NetDisplayObject cObject in cObjects)
			{
				writer.Write((int)cObject.ID);
			}

			writer.Close();
		}

		/// <summary>
		/// Completely selects the provided list of objects
		/// </summary>
		/// <param name="cObjects"></param>
		public void Select(NetDisplayScene cScene, NetDisplayObjectCollection cObjects)
		{
			// Count, scene ID and one Int32 per entry. Null entries still take a slot, so the
			// count includes them.
			int iSize = sizeof(Int32) + sizeof(Int32) + cObjects.Count * sizeof(Int32);

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.Select, iSize);
			// The count comes before the scene ID here, the reverse of the scene-first order used
			// by AddObjects.
			writer.Write((int)cObjects.Count);
			writer.Write((int)cScene.ID);

			foreach (NetDisplayObject cObject in cObjects)
			{
				// A null entry is sent as ID -1 instead of being skipped, which keeps the number
				// of IDs equal to the count already written.
				if (cObject != null)
				{
					writer.Write((int)cObject.ID);
				}
				else
					writer.Write((int)-1);
			}

			writer.Close();
		}

		/// <summary>
		/// Pick an object in the scene. Returns an ObjectList message in response.
		/// </summary>
		/// <param name="cWindow">The window in the display with which to pick</param>
		/// <param name="iX">The X position to pick</param>
		/// <param name="iY">The Y position to pick</param>
		/// <param name="bReturnAll">If true, we should pick all that are underneath the mouse</param>
		public void Pick(NetDisplayWindow cWindow, int iX, int iY, bool bReturnAll)
		{
			// Handle, X, Y and the return-all flag: 16 bytes.
			int iSize = sizeof(Int32) * 4;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.Pick, iSize);

			writer.Write((int)cWindow.Handle);
			writer.Write((int)iX);
			writer.Write((int)iY);
			// bReturnAll is sent as an Int32 of 1 or 0, not as a one-byte bool.
			writer.Write((int)(bReturnAll ? 1 : 0));
			writer.Close();
		}

		/// <summary>
		/// Pick an object with a ray
		/// </summary>
		public void PickRay(NetDisplayWindow cWindow, Vector3 cOrigin, Vector3 cDirection)
		{
			// Handle plus two vectors: 4 + 12 + 12 = 28 bytes, which is the seven Int32-sized
			// slots.
			int iSize = (sizeof(Int32) * 7);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.PickRay, iSize);

			writer.Write((int)cWindow.Handle);
			// The origin is written before the direction.
			CommonUtils.WriteVector3(writer, cOrigin);
			CommonUtils.WriteVector3(writer, cDirection);

			writer.Close();
		}

		/// <summary>
		/// Pick objects in a screen rectangle
		/// </summary>
		public void PickScreenRect(NetDisplayWindow cWindow, Point cMin, Point cMax)
		{
			// Handle plus the X and Y of both corners: 20 bytes.
			int iSize = (sizeof(Int32) * 5);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.PickScreenRect, iSize);

			writer.Write((int)cWindow.Handle);
			// The corners are sent as given, with no check that cMin lies above and to the left of
			// cMax.
			writer.Write((int)cMin.X);
			writer.Write((int)cMin.Y);
			writer.Write((int)cMax.X);
			writer.Write((int)cMax.Y);
			writer.Close();
		}

		/// <summary>
		/// Repositions the selected objects
		/// </summary>
		/// <param name="cScene">The scene these objects belong to</param>
		/// <param name="eType">What type of change this is (relative, absolute, restore, etc.)</param>
		/// <param name="bSnap">Whether we should snap the final positions to 0.1</param>
		/// <param name="cAmount">The amount to add (or for modes where it doesn't apply, the amount to set, etc.)</param>
		public void MoveSelection(NetDisplayScene cScene, ChangeType eType, bool bSnap, Vector3 cAmount)
		{
			// Scene ID, change type, snap flag and a 12-byte vector: 24 bytes.
			int iSize = sizeof(Int32) * 6;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.MoveSelection, iSize);
			writer.Write(cScene.ID);
			writer.Write((int)eType);
			// Snap is sent as an Int32 of 1 or 0.
			writer.Write((int)(bSnap ? 1 : 0));
			CommonUtils.WriteVector3(writer, cAmount);
			writer.Close();
		}

		/// <summary>
		/// Rotates the selected objects
		/// </summary>
		/// <param name="cScene">The scene these objects belong to</param>
		/// <param name="eType">What type of change this is (Exact, World, or Object)</param>
		/// <param name="qRotation"></param>
		public void RotateSelection(NetDisplayScene cScene, ChangeType eType, RHQuaternion qRotation)
		{
			// Same 24 bytes as MoveSelection, but the slot used there for the snap flag goes to
			// the quaternion's fourth component: scene 4, type 4, quaternion 16.
			int iSize = sizeof(Int32) * 6;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.RotateSelection, iSize);
			writer.Write(cScene.ID);
			writer.Write((int)eType);
			CommonUtils.WriteQuaternion(writer, qRotation);
			writer.Close();
		}

		/// <summary>
		/// Repositions the given objects
		/// </summary>
		/// <param name="cObjects">The objects to change</param>
		/// <param name="eType">What type of change this is (relative, absolute, restore, etc.)</param>
		/// <param name="bSnap">Whether we should snap the final positions to 0.1</param>
		/// <param name="cAmount">The amount to add (or for modes where it doesn't apply, the amount to set, etc.)</param>
		public void MoveObjects(NetDisplayObjectCollection cObjects, ChangeType eType, bool bSnap, Vector3 cAmount)
		{
			// The layout is count, IDs, change type, snap flag, vector, which comes to 24 + 4N
			// bytes; moving three objects takes 36.
			int iSize = sizeof(Int32) * 2 + sizeof(Int32) * cObjects.Count + sizeof(Int32) + 3 * sizeof(Int32);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.MoveObjects, iSize);
			// Unlike the selection variant, no scene ID is sent; the objects are identified by ID
			// alone.
			writer.Write(cObjects.Count);

			foreach (NetDisplayObject cObject in cObjects)
			{
				writer.Write(cObject.ID);
			}

			// The change type comes after the ID list, so its offset depends on the count.
			writer.Write((int)eType);
			writer.Write((int)(bSnap ? 1 : 0));
			CommonUtils.WriteVector3(writer, cAmount);
			writer.Close();
		}

		/// <summary>
		/// Rotates the given objects
		/// </summary>
		/// <param name="cObjects">The objects to change</param>
		/// <param name="eType">What type of change this is (Exact, World, or Object)</param>
		/// <param name="qRotation"></param>
		public void RotateObjects(NetDisplayObjectCollection cObjects, ChangeType eType, RHQuaternion qRotation)
		{
			// Count, IDs, change type and quaternion: 24 + 4N bytes. That is the same total as
			// MoveObjects, with the snap field replaced by the fourth quaternion component.
			int iSize = sizeof(Int32) + sizeof(Int32) * cObjects.Count + sizeof(Int32) + 4 * sizeof(Int32);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.RotateObjects, iSize);
			writer.Write(cObjects.Count);

			foreach (NetDisplayObject cObject in cObjects)
			{
				writer.Write(cObject.ID);
			}

			writer.Write((int)eType);
			CommonUtils.WriteQuaternion(writer, qRotation);
			writer.Close();
		}

		/// <summary>
		/// Determines if the object is on a walkmesh, sends back a BooleanValue message
		/// </summary>
		/// <param name="cObject"></param>
		public void IsValidWalkmeshLocation(NetDisplayObject cObject)
		{
			// Four-byte payload holding only the object ID.
			int iSize = sizeof(Int32);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.IsValidWalkmehsLocation, iSize);
			writer.Write(cObject.ID);
			writer.Close();
		}

		/// <summary>
		/// Change a camera's position
		/// </summary>
		/// <param name="cHandle">Window handle of the camera</param>
		/// <param name="cAmount">Amount to set</param>
		public void MoveCamera(IntPtr cHandle, ChangeType eType, Vector3 cAmount)
		{
			// Handle, change type and a 12-byte vector: 20 bytes.
			int iSize = sizeof(Int32) + sizeof(Int32) + sizeof(Int32) * 3;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.CameraMove, iSize);
			// The camera is addressed by its window handle rather than by a scene or object ID.
			writer.Write((int)cHandle);
			writer.Write((int)eType);
			CommonUtils.WriteVector3(writer, cAmount);
			writer.Close();
		}

		/// <summary>
		/// Change a camera's rotation
		/// </summary>
		/// <param name="cHandle">Window handle of the camera</param>
		/// <param name="eType">Type of change: Relative, restore, or absolute</param>
		/// <param name="qRotation">Rotation</param>
		public void RotateCamera(IntPtr cHandle, ChangeType eType, RHQuaternion qRotation)
		{
			// Handle, change type and a 16-byte quaternion: 24 bytes.
			int iSize = sizeof(Int32) + sizeof(Int32) + sizeof(Int32) * 4;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.CameraRotate, iSize);
			writer.Write((int)cHandle);
			writer.Write((int)eType);
			CommonUtils.WriteQuaternion(writer, qRotation);
			writer.Close();
		}

		/// <summary>
		/// Apply an animation to a group of objects
		/// </summary>
		/// <param name="cObjects">The objects to animate</param>
		/// <param name="iAnimationID">The ID of the animation</param>
		/// <param name="bLoop">True to loop</param>
		public void AnimateObjects(NetDisplayObjectCollection cObjects, int iAnimationID, bool bLoop, NWN2_AnimPlaybackFlags eFlags)
		{
			// Count, animation ID, loop flag, playback flags and one ID per object: 16 + 4N bytes.
			int iSize = sizeof(Int32) * 4 + sizeof(Int32) * cObjects.Count;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AnimateObjects, iSize);
			// Unlike MoveObjects, the fixed fields come before the ID list here.
			writer.Write(cObjects.Count);
			writer.Write(iAnimationID);
			writer.Write((int)(bLoop ? 1 : 0));
			writer.Write((int)eFlags);
			foreach (NetDisplayObject cObject in cObjects)
				writer.Write((int)cObject.ID);
			writer.Close();
		}

		/// <summary>
		/// Apply a animation stance to a set of objects
		/// </summary>
		/// <param name="cObjects">The objects</param>
		/// <param name="eStance">The animation stance</param>
		public void SetAnimationStance(NetDisplayObjectCollection cObjects, NWN2_AnimationStance eStance)
		{
			// Count, stance and the IDs: 8 + 4N bytes.
			int iSize = sizeof(Int32) * 2 + sizeof(Int32) * cObjects.Count;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.SetAnimationStance, iSize);
			writer.Write(cObjects.Count);
			writer.Write((int)eStance);
			foreach (NetDisplayObject cObject in cObjects)
				writer.Write((int)cObject.ID);
			writer.Close();
		}

		/// <summary>
		/// Loads an animation into a specific animatable slot
		/// </summary>
		/// <param name="cObjects">The objects to load animations onto</param>
		/// <param name="eSlot">The animatable slot to load the animations onto</param>
		/// <param name="eAnim">The NWN2 animation type (walk, idle, etc., not file name)</param>
		/// <param name="sFilename">The filename of the animation to load</param>
		public void LoadAnimationForAnimatable(NetDisplayObjectCollection cObjects, NWN2_GameModelEnums.NWN2_AnimatableSlot eSlot, NWN2_AnimType eAnim, string sFilename)
		{
			// Count, slot, animation type and the IDs, plus the file name. The string's share
			// comes from GetPascalMBCSStringLength, which must match the bytes
			// WritePascalIntString writes for the same string; every string in this class relies
			// on that pairing.
			int iSize = sizeof(Int32) * 3 + sizeof(Int32) * cObjects.Count + CommonUtils.GetPascalMBCSStringLength(sFilename);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.LoadAnimationForAnimatable, iSize);
			writer.Write(cObjects.Count);
			// The IDs come before the slot and animation type here, so those fixed fields sit
			// after a block whose length varies.
			foreach (NetDisplayObject cObject in cObjects)
				writer.Write((int)cObject.ID);
			writer.Write((int)eSlot);
			writer.Write((int)eAnim);
			// The file name is last, so its variable length never moves the fixed fields.
			CommonUtils.WritePascalIntString(writer, sFilename);
			writer.Close();
		}

		/// <summary>
		/// Modifies the parameters of a light in a scene
		/// </summary>
		/// <param name="cScene">The scene the light is part of</param>
		/// <param name="cLight">The light</param>
		public void LightParameters(NetDisplayScene cScene, NetDisplayLight cLight)
		{
			//calculate the size of this packet based on the light types
			int iSize = 0;
			// Both supported light kinds reserve 27 Int32-sized slots. Any other light type throws
			// before PrepareBaseMessage runs, so the previous buffer is left untouched.
			if (cLight is NetDisplayLightPoint)
				iSize = sizeof(Int32) * 27; //intensity x2, float range, diffuse color, specular color, diffuse lerp color, specular lerp color, sceneId, object id certain bool etc.
			else if (cLight is NetDisplayLightDirectional)
				iSize = sizeof(Int32) * 27;
			else
				throw new Exception("Unknown light type");

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.LightParameters, iSize);
			// Scene ID, light ID and display type open the payload, followed by the colour block
			// that both light kinds share.
			writer.Write(cScene.ID);
			writer.Write(cLight.ID);
			writer.Write((int)cLight.GetDisplayType());

			// The switch state is sent as an Int32 of 1 or 0 rather than a one-byte bool.
			writer.Write((int)(cLight.SwitchOn ? 1 : 0));
			writer.Write(cLight.Color.Intensity);
			writer.Write(cLight.LerpTargetColor.Intensity);

			// The current diffuse and specular colours come first, then the lerp target's pair:
			// four vectors in all.
			CommonUtils.WriteVector3(writer, cLight.Color.DiffuseColorVector3);
			CommonUtils.WriteVector3(writer, cLight.Color.SpecularColorVector3);

			CommonUtils.WriteVector3(writer, cLight.LerpTargetColor.DiffuseColorVector3);
			CommonUtils.WriteVector3(writer, cLight.LerpTargetColor.SpecularColorVector3);

			// Point lights add range and shadow settings; directional lights add a direction
			// vector instead. A light that matches neither test has already thrown above.
			if (cLight is NetDisplayLightPoint)
			{
				NetDisplayLightPoint cLightPoint = cLight as NetDisplayLightPoint;
				writer.Write(cLightPoint.Range);

				writer.Write((int)(cLight.CastsShadow ? 1 : 0));
				writer.Write(cLight.ShadowIntensity);
			}

			if (cLight is NetDisplayLightDirectional)
			{
				NetDisplayLightDirectional cLightPoint = cLight as NetDisplayLightDirectional;
				// The three direction components are gathered into a Vector3 and written with
				// WriteVector3.
				Vector3 cDir = new Vector3(cLightPoint.DirectionX, cLightPoint.DirectionY, cLightPoint.DirectionZ);
				CommonUtils.WriteVector3(writer, cDir);
			}

			// The lerp and flicker fields close the payload for both light kinds, after the
			// kind-specific block.
			writer.Write((int)(cLight.Lerp ? 1 : 0));
			writer.Write((int)(cLight.Flicker ? 1 : 0));
			writer.Write(cLight.FlickerVariance);
			writer.Write(cLight.FlickerRate);
			writer.Write((int)cLight.FlickerType);
			writer.Write(cLight.LerpPeriod);
			writer.Close();
		}

		/// <summary>
		/// Modifies the parameters of a sound object in a scene
		/// </summary>
		/// <param name="cScene">The scene the object is part of</param>
		/// <param name="cSound">The sound</param>
		public void SoundParameters(NetDisplayScene cScene, NetDisplaySound cSound)
		{
			//calculate the size of this packet based on the sound list
			int iSize = sizeof(Int32) * 2       // scene and object IDs
					  + sizeof(Int32) * 5       // overall bool params
					  + sizeof(Int32)           // number of sounds in the list
					  + 23;                     // interval, interval variation, ranges, pitch, priority, volume, etc.
			// Each sound name adds its Pascal string length to the fixed part.
			for (int i = 0; i < cSound.Sounds.Count; i++)
				iSize += CommonUtils.GetPascalMBCSStringLength(cSound.Sounds[i]);

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.SoundParameters, iSize);
			writer.Write(cScene.ID);
			writer.Write(cSound.ID);

			// Booleans are sent as Int32 values of 1 or 0, mixed in with the numeric fields; the
			// order of these writes is the layout.
			writer.Write((int)(cSound.Active ? 1 : 0));
			writer.Write((int)(cSound.Continuous ? 1 : 0));
			writer.Write((int)(cSound.Looping ? 1 : 0));
			writer.Write(cSound.Interval);
			writer.Write(cSound.IntervalVariation);
			writer.Write(cSound.MaxDistance);
			writer.Write(cSound.MinDistance);
			writer.Write(cSound.PitchVariation);
			writer.Write((int)(cSound.Positional ? 1 : 0));
			writer.Write(cSound.Priority);
			writer.Write((int)(cSound.Random ? 1 : 0));
			writer.Write(cSound.Volume);
			writer.Write(cSound.VolumeVariation);

			// The name count comes before the names so the reader knows how many strings follow.
			// An empty list sends a count of 0 and no strings.
			writer.Write((int)cSound.Sounds.Count);
			for (int i = 0; i < cSound.Sounds.Count; i++)
				CommonUtils.WritePascalIntString(writer, cSound.Sounds[i]);

			writer.Close();
		}

		/// <summary>
		/// Modifies the parameters of the scene's sound settings
		/// </summary>
		/// <param name="cScene">The scene the object is part of</param>
		public void SceneSoundParameters(NetDisplayScene cScene)
		{
			//calculate the size of this packet based on the sound names
			int iSize = sizeof(Int32) +
				  CommonUtils.GetPascalMBCSStringLength(cScene.AmbientSoundDaytime) +
				  CommonUtils.GetPascalMBCSStringLength(cScene.AmbientSoundNight) +
				 CommonUtils.GetPascalMBCSStringLength(cScene.MusicBattle) +
				 CommonUtils.GetPascalMBCSStringLength(cScene.MusicDay) +
				  CommonUtils.GetPascalMBCSStringLength(cScene.MusicNight)
				  + sizeof(Int32) * 4;

			// Scene ID, then five Pascal strings in this order: daytime ambient, night ambient,
			// battle music, day music, night music. Four 4-byte values follow.
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.SceneSoundParameters, iSize);
			writer.Write(cScene.ID);
			CommonUtils.WritePascalIntString(writer, cScene.AmbientSoundDaytime);
			CommonUtils.WritePascalIntString(writer, cScene.AmbientSoundNight);
			CommonUtils.WritePascalIntString(writer, cScene.MusicBattle);
			CommonUtils.WritePascalIntString(writer, cScene.MusicDay);
			CommonUtils.WritePascalIntString(writer, cScene.MusicNight);
			// The four trailing values come after every string, so their offsets depend on the
			// string lengths.
			writer.Write(cScene.AmbientSoundDaytimeVolume);
			writer.Write(cScene.AmbientSoundNightVolume);
			writer.Write(cScene.EnvironmentalAudio);
			writer.Write(cScene.MusicDelay);

			writer.Close();
		}

		/// <summary>
		/// Scene ID, sphere ID, radius and colour: 16 bytes.
		/// </summary>
		public void SphereParameters(NetDisplayScene cScene, NetDisplaySphere cSphere)
		{
			int iSize = sizeof(Int32) * 4;

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.SphereParameters, iSize);
			writer.Write(cScene.ID);
			writer.Write(cSphere.ID);
			writer.Write(cSphere.Radius);
			// The colour is sent as its packed 32-bit ARGB value.
			writer.Write((Int32)cSphere.color.ToArgb());
			writer.Close();
		}


		/// <summary>
		/// Sets parameters for the outdoor terrain
		/// </summary>
		/// <param name="cScene">The scene</param>
		/// <param name="iWidth">width of the area</param>
		/// <param name="iHeight">height of the area</param>
		/// <param name="iDivisionsPerTile">Number of divisions per tile</param>
		/// <param name="bInterior">False if this is exterior (used in message)</param>
		/// <param name="sPath">The area path (used in message)</param>
		public void TerrainParameters(NetDisplayScene cScene, int iWidth, int iHeight, int iDivisionsPerTile, bool bInterior, string sPath)
		{
			// Scene ID, width, height, divisions and the interior flag take 20 bytes, followed by
			// the path.
			int iSize = sizeof(Int32) * 5 + CommonUtils.GetPascalMBCSStringLength(sPath);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.TerrainParameters, iSize);
			writer.Write(cScene.ID);
			writer.Write((int)iWidth);
			writer.Write((int)iHeight);
			writer.Write((int)iDivisionsPerTile);
			// False sends 0, which marks an exterior area.
			writer.Write((int)(bInterior ? 1 : 0));
			CommonUtils.WritePascalIntString(writer, sPath);
			writer.Close();
		}

		/// <summary>
		/// Like TerrainParameters, but with a save selector and a force-save flag in place of the
		/// dimensions: 16 bytes plus the path.
		/// </summary>
		public void TerrainIO(NetDisplayScene cScene, int iSave, bool bForceSave, bool bInterior, string sPath)
		{
			int iSize = sizeof(Int32) * 4 + CommonUtils.GetPascalMBCSStringLength(sPath);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.TerrainIO, iSize);
			writer.Write(cScene.ID);
			// iSave is passed through as a plain Int32; its value is not checked here.
			writer.Write((int)iSave);
			writer.Write((int)(bForceSave ? 1 : 0));
			writer.Write((int)(bInterior ? 1 : 0));
			CommonUtils.WritePascalIntString(writer, sPath);
			writer.Close();
		}

		public void TerrainPick(NetDisplayWindow cWindow, int iX, int iY)
		{
			// Handle, X and Y: 12 bytes.
			int iSize = sizeof(Int32) * 3;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.TerrainPick, iSize);
			writer.Write((int)cWindow.Handle);
			writer.Write((int)iX);
			writer.Write((int)iY);
			writer.Close();
		}

		public void SetWindowProperty(NetDisplayWindow cWindow)
		{
			// Handle, widescreen flag, marquee flag, the marquee's four edges and the active flag:
			// eight Int32 values, 32 bytes.
			int iSize = sizeof(Int32) * 8;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.SetWindowProperty, iSize);
			writer.Write((int)cWindow.Handle);
			writer.Write((int)(cWindow.WidescreenMode ? 1 : 0));
			writer.Write((int)(cWindow.DrawMarquee ? 1 : 0));
			// The edges are sent as left, top, right, bottom, even when DrawMarquee is false.
			writer.Write((int)cWindow.MarqueeRectangle.Left);
			writer.Write((int)cWindow.MarqueeRectangle.Top);
			writer.Write((int)cWindow.MarqueeRectangle.Right);
			writer.Write((int)cWindow.MarqueeRectangle.Bottom);
			writer.Write((int)(cWindow.ActiveWindow ? 1 : 0));
			writer.Close();
		}

		public void TerrainSelection(NetDisplayScene cScene, Vector3 cPosition)
		{
			// Scene ID and a 12-byte position: 16 bytes.
			int iSize = sizeof(Int32) * 4;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.TerrainSelection, iSize);
			writer.Write((int)cScene.ID);
			CommonUtils.WriteVector3(writer, cPosition);
			writer.Close();
		}

		/// <summary>
		/// Sets terrain brush
		/// </summary>
		/// <param name="cScene">Scene in which to set</param>
		/// <param name="iCursorOnOff">Cursor On/Off</param>
		/// <param name="iSelectionOnOff">Selection On/Off</param>
		/// <param name="fInnerRadius">Inner radius of the brush</param>
		/// <param name="fOuterRadius">Outer radius of the brush</param>
		/// <param name="iColor">Terrain Height</param>
		public void TerrainBrushKeepPrevPosition(NetDisplayScene cScene, int iCursorOnOff, int iSelectionOnOff, float fInnerRadius, float fOuterRadius, float fValue, float fValue2, int iColor, int iCursorColor, string sTexture, TerrainModificationType eType)
		{
			// 40 bytes: scene ID, two on/off values, four floats, two colours and the modification
			// type, followed by the texture name.
			int iSize = sizeof(Int32) * 8 + sizeof(Int32) + sizeof(Int32) + CommonUtils.GetPascalMBCSStringLength(sTexture);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.TerrainBrushKeepPrevPosition, iSize);
			writer.Write((int)cScene.ID);
			writer.Write((int)iCursorOnOff);
			writer.Write((int)iSelectionOnOff);
			writer.Write(fInnerRadius);
			writer.Write(fOuterRadius);
			writer.Write(fValue);
			writer.Write(fValue2);
			writer.Write(iColor);
			writer.Write(iCursorColor);
			writer.Write((int)eType);
			// The texture name is written last, after the modification type, even though it comes
			// earlier in the parameter list.
			CommonUtils.WritePascalIntString(writer, sTexture);
			writer.Close();
		}

		/// <summary>
		/// Sets terrain brush
		/// </summary>
		/// <param name="cScene">Scene in which to set</param>
		/// <param name="iCursorOnOff">Cursor On/Off</param>
		/// <param name="iSelectionOnOff">Selection On/Off</param>
		/// <param name="cPosition">Position</param>
		/// <param name="fInnerRadius">Inner radius of the brush</param>
		/// <param name="fOuterRadius">Outer radius of the brush</param>
		/// <param name="iColor">Terrain Height</param>
		public void TerrainBrush(NetDisplayScene cScene, int iCursorOnOff, int iSelectionOnOff, Vector3 cPosition, float fInnerRadius, float fOuterRadius, float fValue, float fValue2, int iColor, int iCursorColor, string sTexture, TerrainModificationType eType)
		{
			// The 40 bytes of TerrainBrushKeepPrevPosition plus a 12-byte position, giving 52
			// bytes before the texture name.
			int iSize = sizeof(Int32) * 11 + sizeof(Int32) + sizeof(Int32) + CommonUtils.GetPascalMBCSStringLength(sTexture);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.TerrainBrush, iSize);
			writer.Write((int)cScene.ID);
			writer.Write((int)iCursorOnOff);
			writer.Write((int)iSelectionOnOff);
			// The position sits between the on/off values and the radii. It is the only field that
			// TerrainBrushKeepPrevPosition leaves out.
			CommonUtils.WriteVector3(writer, cPosition);
			writer.Write(fInnerRadius);
			writer.Write(fOuterRadius);
			writer.Write(fValue);
			writer.Write(fValue2);
			writer.Write(iColor);
			writer.Write(iCursorColor);
			writer.Write((int)eType);
			CommonUtils.WritePascalIntString(writer, sTexture);
			writer.Close();
		}

		/// <summary>
		/// Sets the textures for a tile
		/// </summary>
		public void TerrainTexture(NetDisplayScene cScene, int iTileX, int iTileY, string sTexture1, string sTexture2, string sTexture3, string sTexture4, string sTexture5, string sTexture6)
		{
			// Scene ID and tile X and Y take 12 bytes, and each of the six texture names adds its
			// Pascal length.
			int iSize = sizeof(Int32) * 3 +
				CommonUtils.GetPascalMBCSStringLength(sTexture1) +
				CommonUtils.GetPascalMBCSStringLength(sTexture2) +
				CommonUtils.GetPascalMBCSStringLength(sTexture3) +
				CommonUtils.GetPascalMBCSStringLength(sTexture4) +
				CommonUtils.GetPascalMBCSStringLength(sTexture5) +
				CommonUtils.GetPascalMBCSStringLength(sTexture6);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.TerrainTexture, iSize);
			writer.Write(cScene.ID);
			writer.Write(iTileX);
			writer.Write(iTileY);
			// The six names go out in parameter order with no count, so the reader must take
			// exactly six strings.
			CommonUtils.WritePascalIntString(writer, sTexture1);
			CommonUtils.WritePascalIntString(writer, sTexture2);
			CommonUtils.WritePascalIntString(writer, sTexture3);
			CommonUtils.WritePascalIntString(writer, sTexture4);
			CommonUtils.WritePascalIntString(writer, sTexture5);
			CommonUtils.WritePascalIntString(writer, sTexture6);
			writer.Close();
		}

		public void TerrainTextureReplace(NetDisplayScene cScene, string sTextureOld, string sTextureNew)
		{
			// Scene ID plus the old and new texture names.
			int iSize = sizeof(Int32) * 1 +
			CommonUtils.GetPascalMBCSStringLength(sTextureOld) +
			CommonUtils.GetPascalMBCSStringLength(sTextureNew);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.TerrainTextureReplace, iSize);
			writer.Write(cScene.ID);
			// The old name goes before the new one; swapping the arguments reverses the
			// replacement.
			CommonUtils.WritePascalIntString(writer, sTextureOld);
			CommonUtils.WritePascalIntString(writer, sTextureNew);
			writer.Close();
		}

		/// <summary>
		/// Set options on terrain
		/// </summary>
		/// <param name="cScene">Scene in which to modify</param>
		/// <param name="eType">Type of operation to do</param>
		/// <param name="iTextureID">Texture ID to apply</param>
		public void TerrainModify(NetDisplayScene cScene, TerrainModificationType eType, int iTextureID)
		{
			// Scene ID, modification type and texture ID: 12 bytes.
			int iSize = sizeof(Int32) * 3;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.TerrainModify, iSize);
			writer.Write((int)cScene.ID);
			writer.Write((int)eType);
			writer.Write((int)iTextureID);
			writer.Close();
		}

		/// <summary>
		/// Flattens tiles under selected objects
		/// </summary>
		/// <param name="cScene">Scene in which to flatten objects</param>
		public void TerrainFlatten(NetDisplayScene cScene)
		{
			// The object list is the scene's current selection, read once so that the count and
			// the IDs come from the same collection.
			NetDisplayObjectCollection cSelectionList = cScene.Selection;
			// A count plus one ID per object. An empty selection still sends a 4-byte payload
			// holding a count of 0.
			int iSize = sizeof(Int32) * (cSelectionList.Count + 1);

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.TerrainFlatten, iSize);
			writer.Write(cSelectionList.Count);
			foreach (NetDisplayObject cObject in cSelectionList)
			{
				writer.Write(cObject.ID);
			}
			writer.Close();
		}

		/// <summary>
		/// Converts the outdoor area in Scene X into an indoor area
		/// </summary>
		/// <param name="cScene">Scene in which to convert</param>
		/// <param name="bOutdoorsToIndoors">Whether to convert to indoors or to outdoors</param>
		/// <param name="iAreaSizeX">Size of the new area in X (for Indoors to Indoors)</param>
		/// <param name="iAreaSizeY">Size of the new area in Y (for Indoors to Indoors)</param>
		/// <param name="sDefaultTile">Name of the new default tile (for Indoors to Indoors)</param>
		public void TerrainConvert(NetDisplayScene cScene, bool bOutdoorsToIndoors, int iAreaSizeX, int iAreaSizeY, string sDefaultTile)
		{
			// Scene ID, direction flag and two sizes take 16 bytes, followed by the default tile
			// name.
			int iSize = sizeof(Int32) * 4 + CommonUtils.GetPascalMBCSStringLength(sDefaultTile);

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.TerrainConvert, iSize);
			writer.Write((int)cScene.ID);
			// 1 converts outdoors to indoors and 0 goes the other way. The sizes and tile name are
			// sent in both cases.
			writer.Write((int)(bOutdoorsToIndoors ? 1 : 0));
			writer.Write((int)iAreaSizeX);
			writer.Write((int)iAreaSizeY);
			CommonUtils.WritePascalIntString(writer, sDefaultTile);

			writer.Close();
		}

		/// <summary>
		/// Performs an undo or a redo
		/// </summary>
		/// <param name="cScene">Scene in which to undo/redo</param>
		public void TerrainUndo(NetDisplayScene cScene, bool bRecordState, bool bRedo)
		{
			// Scene ID and two flags of 1 or 0: 12 bytes.
			int iSize = sizeof(Int32) * 3;

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.TerrainUndo, iSize);
			writer.Write((int)cScene.ID);
			writer.Write((int)(bRecordState ? 1 : 0));
			writer.Write((int)(bRedo ? 1 : 0));

			writer.Close();
		}

		/// <summary>
		/// Update the vertices in an existing polygon.  This is only a vertex change, not an object position change.
		/// </summary>
		/// <param name="cPoly"></param>
		/// <param name="cVertices"></param>
		public void PolygonUpdate(NetDisplayPolygon cPoly, Vector3Collection cVertices)
		{
			// Polygon ID, vertex count and 12 bytes per vertex, plus 4 more for the walkmesh
			// field. Three vertices give 4*(2+9)+4 = 48.
			int iSize = sizeof(Int32) * (2 + cVertices.Count * 3) + 4;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.PolygonUpdate, iSize);

			writer.Write(cPoly.ID);
			writer.Write((int)cVertices.Count);

			foreach (Vector3 cVertex in cVertices)
			{
				// The vertices are written as passed in, without subtracting the polygon's
				// position, unlike the vertex block in WriteAddObjectDataInternal.
				CommonUtils.WriteVector3(writer, cVertex);
			}

			writer.Write(cPoly.IsAffectingWalkmesh);
			writer.Close();
		}

		/// <summary>
		/// Set the scale of an object
		/// </summary>
		/// <param name="cObject">The object to modify</param>
		/// <param name="vScale">The scale to set</param>
		public void SetObjectScale(NetDisplayObject cObject, Vector3 vScale)
		{
			// Object ID and three scale floats: 16 bytes.
			int iSize = sizeof(Int32) * 4;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.SetObjectScale, iSize);
			writer.Write(cObject.ID);
			writer.Write((float)vScale.X);
			writer.Write((float)vScale.Y);
			writer.Write((float)vScale.Z);
			writer.Close();
		}

		/// <summary>
		/// Message used to set graphics options to the specified value
		/// </summary>
		/// <param name="eOption"></param>
		/// <param name="iNewValue"></param>
		public void GraphicsOptions(GraphicsOptions.NWN2_GraphicsOptionsSelector eOption, int iNewValue)
		{
			// Option selector and an Int32 value: 8 bytes. The float overload further down uses
			// the same message type and differs only in how the value is encoded.
			int iSize = sizeof(Int32) * 2;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.GraphicsOptions, iSize);
			writer.Write((int)eOption);
			writer.Write((int)iNewValue);
			writer.Close();
		}

		/// <summary>
		/// Sets scene options
		/// </summary>
		/// <param name="cScene"></param>
		/// <param name="eOption"></param>
		/// <param name="cParams"></param>
		public void SceneOptions(NetDisplayScene cScene, GraphicsOptions.NWN2_SceneOptionsSelector eOption, params object[] cParams)
		{
			// Scene ID, option and one four-byte value. Every handled option writes exactly one
			// Int32 or float, so 12 bytes fits all of them.
			int iSize = sizeof(Int32) * 3;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.SceneOptions, iSize);
			writer.Write((int)cScene.ID);
			writer.Write((int)eOption);

			// An unknown option throws after PrepareBaseMessage has already replaced m_cBuffer, so
			// the instance is left holding a header followed by a zeroed value.
			switch (eOption)
			{
				case ManagedElectron.GraphicsOptions.NWN2_SceneOptionsSelector.BACKGROUND_COLOR:
				{
					// Convert.ToBoolean also accepts numbers, where any non-zero value gives true,
					// and the strings True and False. An empty cParams throws
					// IndexOutOfRangeException.
					bool bValue = Convert.ToBoolean(cParams[0]);
					writer.Write((int)(bValue ? 1 : 0));
					break;
				}
				case ManagedElectron.GraphicsOptions.NWN2_SceneOptionsSelector.BACKGROUND_COLOR_VALUE:
				case ManagedElectron.GraphicsOptions.NWN2_SceneOptionsSelector.SELECTED_OBJECT_COLOR_VALUE:
				{
					// This is a direct cast, so the argument must be a boxed Color; anything else
					// throws InvalidCastException.
					Color cColor = (Color)cParams[0];
					writer.Write(cColor.ToArgb());
					break;
				}
				case ManagedElectron.GraphicsOptions.NWN2_SceneOptionsSelector.SELECTED_OBJECT_COLOR:
				case ManagedElectron.GraphicsOptions.NWN2_SceneOptionsSelector.MARQUEE_IS_ADDITIVE:
				{
					bool bValue = Convert.ToBoolean(cParams[0]);
					writer.Write((int)(bValue ? 1 : 0));
					break;
				}
				case ManagedElectron.GraphicsOptions.NWN2_SceneOptionsSelector.WATER_OPACITY:
				{
					// Convert.ToSingle lets callers pass a double or an int for the opacity.
					float fValue = Convert.ToSingle(cParams[0]);
					writer.Write((float)fValue);
					break;
				}
				default:
					throw new Exception("Unknown scene option");
			}

			writer.Close();
		}

		/// <summary>
		/// Sets skyring location and rotation
		/// </summary>
		/// <param name="cScene"></param>
		/// <param name="iDirection">1 for inner 2 for outer</param>
		/// <param name="sName"></param>
		public void SkyRingParameters(NetDisplayScene cScene, int iDirection, string sName)
		{
			// Scene ID, direction and the ring name: 8 bytes plus the string.
			int iSize = sizeof(Int32) * 2 + CommonUtils.GetPascalMBCSStringLength(sName);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.SkyRingParameters, iSize);
			writer.Write(cScene.ID);
			// The direction value is passed on without any range check.
			writer.Write(iDirection);
			CommonUtils.WritePascalIntString(writer, sName);
			writer.Close();
		}

		/// <summary>
		/// Sets scene options for a specific day/night stage
		/// </summary>
		/// <param name="cScene"></param>
		/// <param name="cStage"></param>
		public void DayNightStageParameters(NetDisplayScene cScene, DayNightStage cStage)
		{
			// total up how big our message is going to be
			int iSize = sizeof(Int32) * 2     // scene and stage IDs
					  + sizeof(Int32) * (3 * 4)   // lights and intensities
					  + sizeof(Int32) * 2       // zenith, horizon colors
					  + sizeof(float) * 3       // sun/moon direction
					  + sizeof(Int32) * 4;      // fog data
			iSize += sizeof(float) * 3;         // cloud movement
			iSize += sizeof(float) * 13;        // all of the floats
			iSize += sizeof(Int32) * 2;         // bool flag and skyring interpolation
			iSize += CommonUtils.GetPascalMBCSStringLength(cStage.SkyDomeModel.Value);  // and the length of our dome model name

			// The write order below is the layout: IDs, three light pairs, zenith and horizon
			// colours, sun/moon direction, fog colour and three fog values, the cloud vector,
			// thirteen more values, two trailing four-byte fields, then the dome model name.
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.DayNightStageParameters, iSize);
			writer.Write(cScene.ID);
			writer.Write((int)cStage.Stage);
			// Each of the three light/intensity pairs is budgeted 16 bytes by the (3 * 4) term of
			// the size sum.
			CommonUtils.WriteLightIntensityPair(writer, cStage.SkyLight);
			CommonUtils.WriteLightIntensityPair(writer, cStage.SunMoon);
			CommonUtils.WriteLightIntensityPair(writer, cStage.GroundLight);
			// Each colour is budgeted four bytes.
			CommonUtils.WriteColor(writer, cStage.SkyZenith);
			CommonUtils.WriteColor(writer, cStage.SkyHorizon);
			CommonUtils.WriteVector3(writer, cStage.SunMoonDirection);
			CommonUtils.WriteColor(writer, cStage.Fog.FogColor);
			writer.Write(cStage.Fog.FarClip);
			writer.Write(cStage.Fog.FogStart);
			writer.Write(cStage.Fog.FogEnd);
			// The cloud rates fill X and Y and Z is always 0. This vector is what the three
			// cloud-movement floats in the size sum pay for.
			CommonUtils.WriteVector3(writer, new Vector3(cStage.CloudMovementRateX, cStage.CloudMovementRateY, 0.0f)); // can't pass Vector4 as shorthand... ;/
			// These thirteen values, including the placeholder zero, match the sizeof(float) * 13
			// term. Adding or removing one here means changing that term as well.
			writer.Write(cStage.CloudCover);
			writer.Write(cStage.ShadowIntensity);
			writer.Write(cStage.SunCoronaIntensity);
			writer.Write(cStage.BloomSceneIntensity);
			writer.Write(cStage.BloomGlowIntensity);
			writer.Write(cStage.BloomBlurRadius);
			writer.Write(cStage.BloomHighlightThreshold);
			writer.Write(cStage.BloomHighlightIntensity);
			// A fixed zero fills the slot between BloomHighlightIntensity and HighlightThreshold,
			// keeping the fields after it at their offsets.
			writer.Write((float)0.0f);
			writer.Write(cStage.HighlightThreshold);
			writer.Write(cStage.MaxLuminance);
			writer.Write(cStage.AvgLuminance);
			writer.Write(cStage.Exposure);
			// The sun/moon enable flag is sent as an Int32 of 1 or 0. Together with the
			// interpolation value that follows, it is the last fixed pair before the dome model
			// name.
			writer.Write((int)(cStage.SunMoonLightEnabled ? 1 : 0));
			writer.Write(cStage.SkyRingColorInterpolation);
			// SkyDomeModel.Value is read twice, once for the size and once here, and both reads
			// must return the same string.
			CommonUtils.WritePascalIntString(writer, cStage.SkyDomeModel.Value);
			writer.Close();
		}

		/// <summary>
		/// Message used to set graphics options to the specified value
		/// </summary>
		/// <param name="eOption"></param>
		/// <param name="fNewValue"></param>
		public void GraphicsOptions(GraphicsOptions.NWN2_GraphicsOptionsSelector eOption, float fNewValue)
		{
			// Option selector and a float: 8 bytes, the same size as the Int32 overload, so only
			// the value's encoding tells the two apart.
			int iSize = sizeof(Int32) * 1 + sizeof(float) * 1;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.GraphicsOptions, iSize);
			writer.Write((int)eOption);
			// A call with an int argument binds to the Int32 overload and one with a float
			// argument binds to this one, so the caller's static type decides the encoding.
			writer.Write((float)fNewValue);
			writer.Close();
		}

		/// <summary>
		/// The bytes of a parameter whose kind has no layout of its own: each value as it is, an
		/// enum or bool as an Int32, a colour as its ARGB Int32, a string (none: empty) as a Pascal
		/// string.
		/// </summary>
		private static int PlainParametersSize(object[] cParams)
		{
			// Measures by writing into a throwaway expandable MemoryStream, so the size and the
			// real write share one code path and cannot drift apart. An unsupported value throws
			// here, before any message buffer is replaced.
			MemoryStream cStream = new MemoryStream();
			WritePlainParameters(new BinaryWriter(cStream), cParams);
			// Example: (true, 2.5, a Vector3) gives 4 + 4 + 12 = 20 bytes.
			return (int)cStream.Length;
		}

		/// <summary>
		/// Writes each parameter in array order with no count or type tags, so the reader must
		/// already know the sequence from the parameter type sent before it.
		/// </summary>
		private static void WritePlainParameters(BinaryWriter writer, object[] cParams)
		{
			foreach (object oValue in cParams)
			{
				// Null is caught before the type tests below and is sent the same way as an empty
				// string.
				if (oValue == null || oValue is string)
				{
					CommonUtils.WritePascalIntString(writer, (string)oValue ?? "");
				}
				else if (oValue is bool)
				{
					// The conditional expression yields an int, so a bool becomes four bytes
					// rather than BinaryWriter's one-byte bool.
					writer.Write((bool)oValue ? 1 : 0);
				}
				else if (oValue is Enum || oValue is int)
				{
					// Convert.ToInt32 handles any enum. An enum whose underlying value lies
					// outside the Int32 range throws OverflowException.
					writer.Write(Convert.ToInt32(oValue));
				}
				else if (oValue is float || oValue is double)
				{
					// Doubles are narrowed to float, so 0.1 arrives as the nearest
					// single-precision value.
					writer.Write(Convert.ToSingle(oValue));
				}
				else if (oValue is Vector3 v3)
				{
					// Vectors are sent as their components, X first, at 4 bytes each.
					writer.Write(v3.X);
					writer.Write(v3.Y);
					writer.Write(v3.Z);
				}
				else if (oValue is Vector2 v2)
				{
					writer.Write(v2.X);
					writer.Write(v2.Y);
				}
				else if (oValue is Vector4 v4)
				{
					writer.Write(v4.X);
					writer.Write(v4.Y);
					writer.Write(v4.Z);
					writer.Write(v4.W);
				}
				else if (oValue is Color cColor)
				{
					// Colours are packed as a signed ARGB Int32.
					writer.Write(cColor.ToArgb());
				}
				else
				{
					// Any other type, such as long, uint or byte, throws. When this is reached
					// from a Parameters method's default case, the sizing pass has already thrown
					// before the buffer was touched.
					throw new Exception("Unknown parameter value " + oValue);
				}
			}
		}

		/// <summary>
		/// Sets a parameter of a visual effect
		/// </summary>
		/// <param name="cEffect"></param>
		/// <param name="eType"></param>
		/// <param name="cParams"></param>
		public void VisualEffectParameters(NetDisplayVisualEffect cEffect, NWN2_VisualEffectParameterType eType, params object[] cParams)
		{
			// Effect ID and parameter type take 8 bytes; iAdditionalBytes adds the width of the
			// value, chosen by the switch below.
			int iSize = sizeof(int) * 2;
			int iAdditionalBytes = 0;

			switch (eType)
			{
				// Each case in this sizing switch must count exactly the bytes its matching case
				// writes in the second switch. The default branches pair PlainParametersSize with
				// WritePlainParameters so that they always agree.
				case NWN2_VisualEffectParameterType.VEP_SOURCE_BLEND_MODE:
				case NWN2_VisualEffectParameterType.VEP_DEST_BLEND_MODE:
				case NWN2_VisualEffectParameterType.VEP_TEXTURE_TYPE:
				case NWN2_VisualEffectParameterType.VEP_PULSE_PERIOD:
				case NWN2_VisualEffectParameterType.VEP_PULSE_MIN_MAX:
				case NWN2_VisualEffectParameterType.VEP_TEXTURE_ROLL:
				case NWN2_VisualEffectParameterType.VEP_TEXTURE_ROLL_NOISE:
					iAdditionalBytes += 4;
					break;
				case NWN2_VisualEffectParameterType.VEP_TEXTURE:
					// The texture name is measured on the same cParams[0] that
					// WritePascalIntString writes below.
					iAdditionalBytes += CommonUtils.GetPascalMBCSStringLength(cParams[0] as string);
					break;
				default:
					iAdditionalBytes += PlainParametersSize(cParams);
					break;
			}

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.VisualEffectParameters, iSize + iAdditionalBytes);
			writer.Write(cEffect.ID);
			writer.Write((int)eType);

			switch (eType)
			{
				case NWN2_VisualEffectParameterType.VEP_SOURCE_BLEND_MODE:
				case NWN2_VisualEffectParameterType.VEP_DEST_BLEND_MODE:
				{
					// cParams[0] must be a boxed NWN2_BLEND_MODE value; a string or a Color, for
					// example, throws InvalidCastException.
					NWN2_BLEND_MODE vValue = (NWN2_BLEND_MODE)cParams[0];
					writer.Write((int)vValue);
					break;
				}
				case NWN2_VisualEffectParameterType.VEP_TEXTURE_TYPE:
				{
					NWN2_TEXTURE_TYPE vValue = (NWN2_TEXTURE_TYPE)cParams[0];
					writer.Write((int)vValue);
					break;
				}
				case NWN2_VisualEffectParameterType.VEP_PULSE_PERIOD:
				case NWN2_VisualEffectParameterType.VEP_PULSE_MIN_MAX:
				{
					// This is an unboxing cast, so the argument must be a boxed float. A double
					// such as 1.0 throws InvalidCastException, unlike on the default path, which
					// accepts doubles.
					float vValue = (float)cParams[0];
					writer.Write((float)vValue);
					break;
				}
				case NWN2_VisualEffectParameterType.VEP_TEXTURE:
				{
					string vValue = cParams[0] as string;
					CommonUtils.WritePascalIntString(writer, vValue);
					break;
				}
				case NWN2_VisualEffectParameterType.VEP_TEXTURE_ROLL:
				case NWN2_VisualEffectParameterType.VEP_TEXTURE_ROLL_NOISE:
				{
					// Sent as an Int32 of 1 or 0, matching the four bytes counted for it above.
					bool vValue = (bool)cParams[0];
					writer.Write((int)(vValue ? 1 : 0));
					break;
				}
				default:
					WritePlainParameters(writer, cParams);
					break;
			}

			writer.Close();
		}

		/// <summary>
		/// Sets a parameter of a particle system
		/// </summary>
		/// <param name="cSystem"></param>
		/// <param name="eType"></param>
		/// <param name="cParams"></param>
		public void ParticleSystemParameters(NetDisplayParticleSystem cSystem, NWN2_ParticleSystemParameterType eType, params object[] cParams)
		{
			// System ID and parameter type take 8 bytes before the value.
			int iSize = sizeof(int) * 2;
			int iAdditionalBytes = 0;

			switch (eType)
			{
				// Vectors count 12 bytes and Vector2 pairs 8. Every single-value parameter counts
				// 4, whether it is written as a float, int, enum, colour or flag of 1 or 0.
				case NWN2_ParticleSystemParameterType.PSP_POSITION:
				case NWN2_ParticleSystemParameterType.PSP_VELOCITY:
				case NWN2_ParticleSystemParameterType.PSP_GRAVITY:
					iAdditionalBytes += 12;
					break;

				case NWN2_ParticleSystemParameterType.PSP_PARTICLE_SIZE:
				case NWN2_ParticleSystemParameterType.PSP_FADE:
					iAdditionalBytes += 8;
					break;

				case NWN2_ParticleSystemParameterType.PSP_SPAWN_RATE_PER_SECOND:
				case NWN2_ParticleSystemParameterType.PSP_SPAWN_RATE_PER_METER:
				case NWN2_ParticleSystemParameterType.PSP_MAX_PARTICLES:
				case NWN2_ParticleSystemParameterType.PSP_INNER_CONE_ANGLE:
				case NWN2_ParticleSystemParameterType.PSP_OUTER_CONE_ANGLE:
				case NWN2_ParticleSystemParameterType.PSP_VELOCITY_VARIATION:
				case NWN2_ParticleSystemParameterType.PSP_ANGLE_VARIATION:
				case NWN2_ParticleSystemParameterType.PSP_MIN_SPEED:
				case NWN2_ParticleSystemParameterType.PSP_MAX_SPEED:
				case NWN2_ParticleSystemParameterType.PSP_SCALE_X_Y_OVER_TIME:
				case NWN2_ParticleSystemParameterType.PSP_SCALE_Z:
				case NWN2_ParticleSystemParameterType.PSP_ALPHA_TEST:
				case NWN2_ParticleSystemParameterType.PSP_TARGET_DISTANCE:
				case NWN2_ParticleSystemParameterType.PSP_FLOW_TYPE:
				case NWN2_ParticleSystemParameterType.PSP_CONTROL_TYPE:
				case NWN2_ParticleSystemParameterType.PSP_COLOR_SRC:
				case NWN2_ParticleSystemParameterType.PSP_COLOR_DST:
				case NWN2_ParticleSystemParameterType.PSP_TARGET_OBJECT:
				case NWN2_ParticleSystemParameterType.PSP_BODY_PART:
				case NWN2_ParticleSystemParameterType.PSP_USE_LIGHTING:
				case NWN2_ParticleSystemParameterType.PSP_PIN_INITIAL_POSITION:
				case NWN2_ParticleSystemParameterType.PSP_AFFECTED_BY_PARENT_TRANSFORM:
				case NWN2_ParticleSystemParameterType.PSP_ORIENTATION_TYPE:
					iAdditionalBytes += 4;
					break;
				default:
					iAdditionalBytes += PlainParametersSize(cParams);
					break;
			}

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.ParticleSystemParameters, iSize + iAdditionalBytes);
			writer.Write(cSystem.ID);
			writer.Write((int)eType);

			switch (eType)
			{
				case NWN2_ParticleSystemParameterType.PSP_POSITION:
				case NWN2_ParticleSystemParameterType.PSP_VELOCITY:
				case NWN2_ParticleSystemParameterType.PSP_GRAVITY:
					{
						// Must be a boxed Vector3, and it is written as three floats.
						Vector3 vValue = (Vector3)cParams[0];
						CommonUtils.WriteVector3(writer, vValue);
						break;
					}

				case NWN2_ParticleSystemParameterType.PSP_FLOW_TYPE:
					{
						NWN2_FLOW_TYPE vValue = (NWN2_FLOW_TYPE)cParams[0];
						writer.Write((int)vValue);
						break;
					}

				case NWN2_ParticleSystemParameterType.PSP_CONTROL_TYPE:
					{
						NWN2_CONTROL_TYPE vValue = (NWN2_CONTROL_TYPE)cParams[0];
						writer.Write((int)vValue);
						break;
					}

				case NWN2_ParticleSystemParameterType.PSP_BODY_PART:
					{
						NWN2_GameModelEnums.NWN2_BodyPieceSlot vValue = (NWN2_GameModelEnums.NWN2_BodyPieceSlot)cParams[0];
						writer.Write((int)vValue);
						break;
					}

				case NWN2_ParticleSystemParameterType.PSP_ORIENTATION_TYPE:
					{
						NWN2_ORIENTATION_TYPE vValue = (NWN2_ORIENTATION_TYPE)cParams[0];
						writer.Write((int)vValue);
						break;
					}

				case NWN2_ParticleSystemParameterType.PSP_PARTICLE_SIZE:
				case NWN2_ParticleSystemParameterType.PSP_FADE:
					{
						// Sent as two floats, X then Y.
						Vector2 vValue = (Vector2)cParams[0];
						writer.Write((float)vValue.X);
						writer.Write((float)vValue.Y);
						break;
					}

				case NWN2_ParticleSystemParameterType.PSP_SPAWN_RATE_PER_SECOND:
				case NWN2_ParticleSystemParameterType.PSP_SPAWN_RATE_PER_METER:
				case NWN2_ParticleSystemParameterType.PSP_INNER_CONE_ANGLE:
				case NWN2_ParticleSystemParameterType.PSP_OUTER_CONE_ANGLE:
				case NWN2_ParticleSystemParameterType.PSP_VELOCITY_VARIATION:
				case NWN2_ParticleSystemParameterType.PSP_ANGLE_VARIATION:
				case NWN2_ParticleSystemParameterType.PSP_MIN_SPEED:
				case NWN2_ParticleSystemParameterType.PSP_MAX_SPEED:
				case NWN2_ParticleSystemParameterType.PSP_SCALE_X_Y_OVER_TIME:
				case NWN2_ParticleSystemParameterType.PSP_SCALE_Z:
				case NWN2_ParticleSystemParameterType.PSP_TARGET_DISTANCE:
					{
						float vValue = (float)cParams[0];
						writer.Write((float)vValue);
						break;
					}

				case NWN2_ParticleSystemParameterType.PSP_MAX_PARTICLES:
					{
						// This unboxing cast requires a boxed int; a long or a float throws
						// InvalidCastException.
						int vValue = (int)cParams[0];
						writer.Write((int)vValue);
						break;
					}
				case NWN2_ParticleSystemParameterType.PSP_TARGET_OBJECT:
					{
						// Null, or an argument that is not a NetDisplayObject, is sent as -1, so
						// clearing the target needs no object.
						NetDisplayObject cObject = cParams[0] as NetDisplayObject;
						if (cObject != null)
							writer.Write((int)cObject.ID);
						else
							writer.Write((int)-1);
						break;
					}

				case NWN2_ParticleSystemParameterType.PSP_COLOR_SRC:
				case NWN2_ParticleSystemParameterType.PSP_COLOR_DST:
					{
						// The colour's signed ARGB value goes through ConvertIntToUint and is
						// written as a four-byte unsigned value.
						uint vValue = CommonUtils.ConvertIntToUint(((Color)cParams[0]).ToArgb());
						writer.Write((uint)vValue);
						break;
					}

				case NWN2_ParticleSystemParameterType.PSP_AFFECTED_BY_PARENT_TRANSFORM:
				case NWN2_ParticleSystemParameterType.PSP_ALPHA_TEST:
				case NWN2_ParticleSystemParameterType.PSP_USE_LIGHTING:
				case NWN2_ParticleSystemParameterType.PSP_PIN_INITIAL_POSITION:
					{
						// Flags are unboxed as bool, so passing the int 1 throws here. The
						// orientation flag in BeamParameters uses Convert.ToBoolean instead and
						// accepts it.
						bool vValue = (bool)cParams[0];
						writer.Write((int)(vValue ? 1 : 0));
						break;
					}

				default:
					WritePlainParameters(writer, cParams);
					break;
			}

			writer.Close();
		}

		/// <summary>
		/// Sets a parameter of a line particle system
		/// </summary>
		/// <param name="cSystem"></param>
		/// <param name="eType"></param>
		/// <param name="cParams"></param>
		public void LineParticleSystemParameters(NetDisplayLineParticleSystem cSystem, NWN2_LineParticleSystemParameterType eType, params object[] cParams)
		{
			// System ID and parameter type take 8 bytes before the value.
			int iSize = sizeof(int) * 2;
			int iAdditionalBytes = 0;

			switch (eType)
			{
				// LPSP_POSITION shares the 12-byte vector case with this enum's PSP_VELOCITY and
				// PSP_GRAVITY members.
				case NWN2_LineParticleSystemParameterType.LPSP_POSITION:
				case NWN2_LineParticleSystemParameterType.PSP_VELOCITY:
				case NWN2_LineParticleSystemParameterType.PSP_GRAVITY:
					iAdditionalBytes += 12;
					break;

				case NWN2_LineParticleSystemParameterType.LPSP_SPAWN_RATE_PER_SECOND:
				case NWN2_LineParticleSystemParameterType.LPSP_SPAWN_RATE_PER_METER:
				case NWN2_LineParticleSystemParameterType.LPSP_MAX_PARTICLES:
				case NWN2_LineParticleSystemParameterType.LPSP_INNER_CONE_ANGLE:
				case NWN2_LineParticleSystemParameterType.LPSP_OUTER_CONE_ANGLE:
				case NWN2_LineParticleSystemParameterType.LPSP_VELOCITY_VARIATION:
				case NWN2_LineParticleSystemParameterType.LPSP_ANGLE_VARIATION:
				case NWN2_LineParticleSystemParameterType.LPSP_MIN_SPEED:
				case NWN2_LineParticleSystemParameterType.LPSP_MAX_SPEED:
				case NWN2_LineParticleSystemParameterType.LPSP_LINE_WIDTH:

				case NWN2_LineParticleSystemParameterType.LPSP_TARGET_DISTANCE:
				case NWN2_LineParticleSystemParameterType.LPSP_FLOW_TYPE:
				case NWN2_LineParticleSystemParameterType.LPSP_CONTROL_TYPE:
				case NWN2_LineParticleSystemParameterType.LPSP_LINE_LENGTH:
				case NWN2_LineParticleSystemParameterType.LPSP_LINE_LENGTH_VARIATION:
					iAdditionalBytes += 4;
					break;
				// The colours and the lighting flag are counted in their own cases but take the
				// same four bytes as the scalar cases.
				case NWN2_LineParticleSystemParameterType.LPSP_COLOR_SRC:
				case NWN2_LineParticleSystemParameterType.LPSP_COLOR_DST:
				case NWN2_LineParticleSystemParameterType.LPSP_COLOR_LINE_ADD:
				case NWN2_LineParticleSystemParameterType.LPSP_COLOR_LINE_MULTIPLY:
					iAdditionalBytes += 4;
					break;
				case NWN2_LineParticleSystemParameterType.LPSP_USE_LIGHTING:
					iAdditionalBytes += 4;
					break;
				default:
					iAdditionalBytes += PlainParametersSize(cParams);
					break;
			}

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.LineParticleSystemParameters, iSize + iAdditionalBytes);
			writer.Write(cSystem.ID);
			writer.Write((int)eType);

			switch (eType)
			{
				case NWN2_LineParticleSystemParameterType.LPSP_POSITION:
				case NWN2_LineParticleSystemParameterType.PSP_VELOCITY:
				case NWN2_LineParticleSystemParameterType.PSP_GRAVITY:
					{
						Vector3 vValue = (Vector3)cParams[0];
						CommonUtils.WriteVector3(writer, vValue);
						break;
					}

				case NWN2_LineParticleSystemParameterType.LPSP_FLOW_TYPE:
					{
						NWN2_FLOW_TYPE vValue = (NWN2_FLOW_TYPE)cParams[0];
						writer.Write((int)vValue);
						break;
					}

				case NWN2_LineParticleSystemParameterType.LPSP_CONTROL_TYPE:
					{
						NWN2_CONTROL_TYPE vValue = (NWN2_CONTROL_TYPE)cParams[0];
						writer.Write((int)vValue);
						break;
					}

				case NWN2_LineParticleSystemParameterType.LPSP_LINE_WIDTH:
				case NWN2_LineParticleSystemParameterType.LPSP_SPAWN_RATE_PER_SECOND:
				case NWN2_LineParticleSystemParameterType.LPSP_SPAWN_RATE_PER_METER:
				case NWN2_LineParticleSystemParameterType.LPSP_INNER_CONE_ANGLE:
				case NWN2_LineParticleSystemParameterType.LPSP_OUTER_CONE_ANGLE:
				case NWN2_LineParticleSystemParameterType.LPSP_VELOCITY_VARIATION:
				case NWN2_LineParticleSystemParameterType.LPSP_ANGLE_VARIATION:
				case NWN2_LineParticleSystemParameterType.LPSP_MIN_SPEED:
				case NWN2_LineParticleSystemParameterType.LPSP_MAX_SPEED:
				case NWN2_LineParticleSystemParameterType.LPSP_TARGET_DISTANCE:
				case NWN2_LineParticleSystemParameterType.LPSP_LINE_LENGTH:
				case NWN2_LineParticleSystemParameterType.LPSP_LINE_LENGTH_VARIATION:
					{
						// This unboxing cast requires a boxed float.
						float vValue = (float)cParams[0];
						writer.Write((float)vValue);
						break;
					}

				case NWN2_LineParticleSystemParameterType.LPSP_MAX_PARTICLES:
					{
						int vValue = (int)cParams[0];
						writer.Write((int)vValue);
						break;
					}
				case NWN2_LineParticleSystemParameterType.LPSP_COLOR_SRC:
				case NWN2_LineParticleSystemParameterType.LPSP_COLOR_DST:
				case NWN2_LineParticleSystemParameterType.LPSP_COLOR_LINE_ADD:
				case NWN2_LineParticleSystemParameterType.LPSP_COLOR_LINE_MULTIPLY:
					{
						// Each of the four colour parameters is sent as an unsigned ARGB value.
						uint vValue = CommonUtils.ConvertIntToUint(((Color)cParams[0]).ToArgb());
						writer.Write((uint)vValue);
						break;
					}
				case NWN2_LineParticleSystemParameterType.LPSP_USE_LIGHTING:
					{
						bool bValue = (bool)cParams[0];
						writer.Write((int)(bValue ? 1 : 0));
						break;
					}
				default:
					WritePlainParameters(writer, cParams);
					break;
			}

			writer.Close();
		}


		/// <summary>
		/// Sets a parameter of a billboard
		/// </summary>
		/// <param name="cBillboard"></param>
		/// <param name="eType"></param>
		/// <param name="cParams"></param>
		public void BillboardParameters(NetDisplayBillboard cBillboard, NWN2_BillboardParameterType eType, params object[] cParams)
		{
			// Billboard ID and parameter type: 8 bytes.
			int iSize = sizeof(int) * 2;
			int iAdditionalBytes = 0;

			switch (eType)
			{
				// Position and origin take 12 bytes, size and texture coordinate take 8, and the
				// remaining listed parameters take 4.
				case NWN2_BillboardParameterType.BBP_POSITION:
				case NWN2_BillboardParameterType.BBP_ORIGIN:
					iAdditionalBytes += 12;
					break;
				case NWN2_BillboardParameterType.BBP_SIZE:
				case NWN2_BillboardParameterType.BBP_TEX_COORD:
					iAdditionalBytes += 8;
					break;
				case NWN2_BillboardParameterType.BBP_ORIENTATION_TYPE:
				case NWN2_BillboardParameterType.BBP_EXPLICIT_ORIENTATION:
				case NWN2_BillboardParameterType.BBP_BASE_ORIENTATION:
				case NWN2_BillboardParameterType.BBP_ORIENT_TO_Z:
				case NWN2_BillboardParameterType.BBP_ALPHA_TEST:
				case NWN2_BillboardParameterType.BBP_COLOR:
				case NWN2_BillboardParameterType.BBP_LERP_TARGET_COLOR:
				case NWN2_BillboardParameterType.BBP_INTENSITY:
					iAdditionalBytes += 4;
					break;
				default:
					iAdditionalBytes += PlainParametersSize(cParams);
					break;
			}

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.BillboardParameters, iSize + iAdditionalBytes);
			writer.Write(cBillboard.ID);
			writer.Write((int)eType);

			switch (eType)
			{
				case NWN2_BillboardParameterType.BBP_POSITION:
				case NWN2_BillboardParameterType.BBP_ORIGIN:
					{
						Vector3 vValue = (Vector3)cParams[0];
						CommonUtils.WriteVector3(writer, vValue);
						break;
					}
				case NWN2_BillboardParameterType.BBP_ORIENTATION_TYPE:
					{
						// Orientation type and explicit orientation mode are separate enums, each
						// unboxed from cParams[0] and sent as an Int32.
						NWN2_ORIENTATION_TYPE vValue = (NWN2_ORIENTATION_TYPE)cParams[0];
						writer.Write((int)vValue);
						break;
					}
				case NWN2_BillboardParameterType.BBP_EXPLICIT_ORIENTATION:
					{
						NWN2_EXPLICIT_ORIENTATION_MODE vValue = (NWN2_EXPLICIT_ORIENTATION_MODE)cParams[0];
						writer.Write((int)vValue);
						break;
					}
				case NWN2_BillboardParameterType.BBP_SIZE:
				case NWN2_BillboardParameterType.BBP_TEX_COORD:
					{
						// Size and texture coordinate are sent as two floats, X then Y.
						Vector2 vValue = (Vector2)cParams[0];
						writer.Write((float)vValue.X);
						writer.Write((float)vValue.Y);
						break;
					}
				case NWN2_BillboardParameterType.BBP_BASE_ORIENTATION:
				case NWN2_BillboardParameterType.BBP_INTENSITY:
					{
						// Base orientation is sent as a float, not as an enum.
						float vValue = (float)cParams[0];
						writer.Write((float)vValue);
						break;
					}
				case NWN2_BillboardParameterType.BBP_ORIENT_TO_Z:
				case NWN2_BillboardParameterType.BBP_ALPHA_TEST:
					{
						bool vValue = (bool)cParams[0];
						writer.Write((int)(vValue ? 1 : 0));
						break;
					}
				case NWN2_BillboardParameterType.BBP_COLOR:
				case NWN2_BillboardParameterType.BBP_LERP_TARGET_COLOR:
					{
						// Colour and lerp target colour share the unsigned ARGB encoding.
						uint vValue = CommonUtils.ConvertIntToUint(((Color)cParams[0]).ToArgb());
						writer.Write((uint)vValue);
						break;
					}
				default:
					WritePlainParameters(writer, cParams);
					break;
			}

			writer.Close();
		}

		/// <summary>
		/// Sets lightning parameters
		/// </summary>
		/// <param name="cLightning"></param>
		/// <param name="eType"></param>
		/// <param name="cParams"></param>
		public void LightningParameters(NetDisplayLightning cLightning, NWN2_LightningParameterType eType, params object[] cParams)
		{
			// Lightning ID and parameter type: 8 bytes.
			int iSize = sizeof(int) * 2;
			int iAdditionalBytes = 0;

			switch (eType)
			{
				// Start and end points take 12 bytes; every scalar and both colours take 4.
				case NWN2_LightningParameterType.LP_START_POINT:
				case NWN2_LightningParameterType.LP_END_POINT:
					iAdditionalBytes += 12;
					break;
				case NWN2_LightningParameterType.LP_FREQUENCY:
				case NWN2_LightningParameterType.LP_UNMODULATED_LENGTH:
				case NWN2_LightningParameterType.LP_EPSILON:
				case NWN2_LightningParameterType.LP_MAX_SPAN:
				case NWN2_LightningParameterType.LP_MIN_SPAN:
				case NWN2_LightningParameterType.LP_MAX_ANGLE:
				case NWN2_LightningParameterType.LP_MIN_ANGLE:
				case NWN2_LightningParameterType.LP_MIN_WIDTH:
				case NWN2_LightningParameterType.LP_MAX_WIDTH:
					iAdditionalBytes += 4;
					break;
				case NWN2_LightningParameterType.LP_COLOR_CENTER:
				case NWN2_LightningParameterType.LP_COLOR_EDGE:
					iAdditionalBytes += 4;
					break;
				default:
					iAdditionalBytes += PlainParametersSize(cParams);
					break;
			}

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.LightningParameters, iSize + iAdditionalBytes);
			writer.Write(cLightning.ID);
			writer.Write((int)eType);

			switch (eType)
			{
				case NWN2_LightningParameterType.LP_START_POINT:
				case NWN2_LightningParameterType.LP_END_POINT:
					{
						Vector3 cValue = (Vector3)cParams[0];
						CommonUtils.WriteVector3(writer, cValue);
						break;
					}
				case NWN2_LightningParameterType.LP_FREQUENCY:
				case NWN2_LightningParameterType.LP_UNMODULATED_LENGTH:
				case NWN2_LightningParameterType.LP_EPSILON:
				case NWN2_LightningParameterType.LP_MIN_SPAN:
				case NWN2_LightningParameterType.LP_MAX_SPAN:
				case NWN2_LightningParameterType.LP_MAX_ANGLE:
				case NWN2_LightningParameterType.LP_MIN_ANGLE:
				case NWN2_LightningParameterType.LP_MIN_WIDTH:
				case NWN2_LightningParameterType.LP_MAX_WIDTH:
					{
						// This unboxing cast requires a boxed float.
						float fValue = (float)cParams[0];
						writer.Write((float)fValue);
						break;
					}
				case NWN2_LightningParameterType.LP_COLOR_CENTER:
				case NWN2_LightningParameterType.LP_COLOR_EDGE:
					{
						// The centre and edge colours are sent as unsigned ARGB values.
						uint cValue = CommonUtils.ConvertIntToUint(((Color)cParams[0]).ToArgb());
						writer.Write((uint)cValue);
						break;
					}
				default:
					WritePlainParameters(writer, cParams);
					break;
			}

			writer.Close();
		}

		/// <summary>
		/// Sets beam parameters
		/// </summary>
		/// <param name="cBeam"></param>
		/// <param name="eType"></param>
		/// <param name="cParams"></param>
		public void BeamParameters(NetDisplayBeam cBeam, NWN2_BeamParameterType eType, params object[] cParams)
		{
			// Beam ID and parameter type: 8 bytes.
			int iSize = sizeof(int) * 2;
			int iAdditionalBytes = 0;

			switch (eType)
			{
				case NWN2_BeamParameterType.BP_START_POINT:
				case NWN2_BeamParameterType.BP_END_POINT:
					iAdditionalBytes += 12;
					break;
				case NWN2_BeamParameterType.BP_SCROLL_RATE:
				case NWN2_BeamParameterType.BP_WIDTH:
				case NWN2_BeamParameterType.BP_FADE_IN_TIME:
				case NWN2_BeamParameterType.BP_FADE_OUT_TIME:
				case NWN2_BeamParameterType.BP_ENERGY:
				case NWN2_BeamParameterType.BP_LERP_TIME:
				// The orientation flag is counted with the floats because it also takes four
				// bytes.
				case NWN2_BeamParameterType.BP_ORIENT_TO_CAMERA:
					iAdditionalBytes += 4;
					break;
				case NWN2_BeamParameterType.BP_START_COLOR:
				case NWN2_BeamParameterType.BP_END_COLOR:
					iAdditionalBytes += 4;
					break;
				default:
					iAdditionalBytes += PlainParametersSize(cParams);
					break;
			}

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.BeamParameters, iSize + iAdditionalBytes);
			writer.Write(cBeam.ID);
			writer.Write((int)eType);

			switch (eType)
			{
				case NWN2_BeamParameterType.BP_START_POINT:
				case NWN2_BeamParameterType.BP_END_POINT:
					{
						Vector3 cValue = (Vector3)cParams[0];
						CommonUtils.WriteVector3(writer, cValue);
						break;
					}
				case NWN2_BeamParameterType.BP_SCROLL_RATE:
				case NWN2_BeamParameterType.BP_WIDTH:
				case NWN2_BeamParameterType.BP_FADE_IN_TIME:
				case NWN2_BeamParameterType.BP_FADE_OUT_TIME:
				case NWN2_BeamParameterType.BP_ENERGY:
				case NWN2_BeamParameterType.BP_LERP_TIME:
					{
						float fValue = (float)cParams[0];
						writer.Write((float)fValue);
						break;
					}
				case NWN2_BeamParameterType.BP_START_COLOR:
				case NWN2_BeamParameterType.BP_END_COLOR:
					{
						uint cValue = CommonUtils.ConvertIntToUint(((Color)cParams[0]).ToArgb());
						writer.Write((uint)cValue);
						break;
					}
				case NWN2_BeamParameterType.BP_ORIENT_TO_CAMERA:
					{
						// Convert.ToBoolean accepts a bool or a number here, unlike the unboxing
						// casts used for flags elsewhere.
						bool bValue = Convert.ToBoolean(cParams[0]);
						writer.Write((int)(bValue ? 1 : 0));
						break;
					}
				default:
					WritePlainParameters(writer, cParams);
					break;
			}

			writer.Close();
		}

		/// <summary>
		/// Sets one trail parameter. The trail ID and parameter type come first, then a value whose
		/// width the first switch counts and the second switch writes: 16 bytes for origin data, 4
		/// for the colour and for the distance and lifetime floats, and whatever
		/// WritePlainParameters emits for any other type.
		/// </summary>
		public void TrailParameters(NetDisplayTrail cTrail, NWN2_TrailParameterType eType, params object[] cParams)
		{
			int iSize = sizeof(int) * 2;
			int iAdditionalBytes = 0;

			switch (eType)
			{
				case NWN2_TrailParameterType.TP_ORIGIN_DATA:
					iAdditionalBytes += 16; // object id (4), body piece slot (4), attach point (4), world space flag (4)
					break;
				case NWN2_TrailParameterType.TP_COLOR:
					iAdditionalBytes += 4;
					break;
				case NWN2_TrailParameterType.TP_MIN_DISTANCE:
				case NWN2_TrailParameterType.TP_MAX_VERTEX_DISTANCE:
				case NWN2_TrailParameterType.TP_TRAIL_LIFE_TIME:
					iAdditionalBytes += 4;
					break;
				default:
					iAdditionalBytes += PlainParametersSize(cParams);
					break;
			}

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.TrailParameters, iSize + iAdditionalBytes);
			writer.Write(cTrail.ID);
			writer.Write((int)eType);

			switch (eType)
			{
				case NWN2_TrailParameterType.TP_ORIGIN_DATA:
					{
						// Origin data takes four parameters in order: host model, body slot,
						// attach point and world flag. A null host, or one that is not a model, is
						// written as Int32.MaxValue.
						NetDisplayModel cObject = cParams[0] as NetDisplayModel;
						if (cObject != null)
							writer.Write(cObject.ID);
						else
							writer.Write(Int32.MaxValue);// just write something bogus

						// cParams[1] and cParams[2] must be boxed values of these enums, and
						// cParams[3] must be a boxed bool. Fewer than four parameters throws
						// IndexOutOfRangeException.
						NWN2_GameModelEnums.NWN2_BodyPieceSlot eSlot = (NWN2_GameModelEnums.NWN2_BodyPieceSlot)cParams[1];
						writer.Write((int)eSlot);

						NWN2_Attach cAttachPoint = (NWN2_Attach)cParams[2];
						writer.Write((int)cAttachPoint);

						bool bWorldOrigin = (bool)cParams[3];
						writer.Write((int)(bWorldOrigin ? 1 : 0));

						break;
					}
				case NWN2_TrailParameterType.TP_COLOR:
					{
						uint cValue = CommonUtils.ConvertIntToUint(((Color)cParams[0]).ToArgb());
						writer.Write((uint)cValue);
						break;
					}
				case NWN2_TrailParameterType.TP_MIN_DISTANCE:
				case NWN2_TrailParameterType.TP_MAX_VERTEX_DISTANCE:
				case NWN2_TrailParameterType.TP_TRAIL_LIFE_TIME:
					{
						// Each distance and lifetime value must be a boxed float.
						float fValue = (float)cParams[0];
						writer.Write((float)fValue);
						break;
					}
				default:
					WritePlainParameters(writer, cParams);
					break;
			}

			writer.Close();
		}

		/// <summary>
		/// Sets one projected-texture parameter with the same two-switch pattern as
		/// TrailParameters: ID and type, then a texture name, a four-byte value, or plain
		/// parameters for types not listed.
		/// </summary>
		public void ProjectedTextureParameters(NetDisplayProjectedTexture cPT, NWN2_ProjectedTextureParameterType eType, params object[] cParams)
		{
			int iSize = sizeof(int) * 2;
			int iAdditionalBytes = 0;

			switch (eType)
			{
				case NWN2_ProjectedTextureParameterType.PT_TEXTURE:
					// An argument that is not a string becomes null through the as cast, and that
					// same null is passed to both this measure and the write below.
					iAdditionalBytes += CommonUtils.GetPascalMBCSStringLength(cParams[0] as string);
					break;
				case NWN2_ProjectedTextureParameterType.PT_NEAR_CLIP:
				case NWN2_ProjectedTextureParameterType.PT_FAR_CLIP:
				case NWN2_ProjectedTextureParameterType.PT_FOV_ANGLE:
				case NWN2_ProjectedTextureParameterType.PT_SCREEN_X:
				case NWN2_ProjectedTextureParameterType.PT_SCREEN_Y:
				case NWN2_ProjectedTextureParameterType.PT_FADE_LENGTH:
				case NWN2_ProjectedTextureParameterType.PT_EFFECT_LENGTH:
				case NWN2_ProjectedTextureParameterType.PT_INTENSITY:
				case NWN2_ProjectedTextureParameterType.PT_USE_SHADOW_MAP:
				case NWN2_ProjectedTextureParameterType.PT_PROJECTION_TYPE:
				case NWN2_ProjectedTextureParameterType.PT_SINGLE_OBJECT_SHADOW:
				case NWN2_ProjectedTextureParameterType.PT_SOURCE_BLEND:
				case NWN2_ProjectedTextureParameterType.PT_DEST_BLEND:
				case NWN2_ProjectedTextureParameterType.PT_BLACK_AND_WHITE_MODE:
				case NWN2_ProjectedTextureParameterType.PT_DRAW_BACKFACE:
				case NWN2_ProjectedTextureParameterType.PT_USE_OBJECT_MASK:
				case NWN2_ProjectedTextureParameterType.PT_SHADOW_COLOR_INDEX:
				case NWN2_ProjectedTextureParameterType.PT_BLACK_AND_WHITE_COLOR_SCREEN_OPACITY:
				case NWN2_ProjectedTextureParameterType.PT_BLACK_AND_WHITE_COLOR_OBJECT_OPACITY:
					iAdditionalBytes += 4;
					break;
				case NWN2_ProjectedTextureParameterType.PT_BLACK_AND_WHITE_COLOR_SCREEN:
				case NWN2_ProjectedTextureParameterType.PT_BLACK_AND_WHITE_COLOR_OBJECT:
					iAdditionalBytes += 4;
					break;

				default:
					iAdditionalBytes += PlainParametersSize(cParams);
					break;
			}

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.ProjectedTextureParameters, iSize + iAdditionalBytes);
			writer.Write(cPT.ID);
			writer.Write((int)eType);
			switch (eType)
			{
				case NWN2_ProjectedTextureParameterType.PT_TEXTURE:
					{
						string sValue = cParams[0] as string;
						CommonUtils.WritePascalIntString(writer, sValue);
						break;
					}

				case NWN2_ProjectedTextureParameterType.PT_NEAR_CLIP:
				case NWN2_ProjectedTextureParameterType.PT_FAR_CLIP:
				case NWN2_ProjectedTextureParameterType.PT_FOV_ANGLE:
				case NWN2_ProjectedTextureParameterType.PT_SCREEN_X:
				case NWN2_ProjectedTextureParameterType.PT_SCREEN_Y:
				case NWN2_ProjectedTextureParameterType.PT_FADE_LENGTH:
				case NWN2_ProjectedTextureParameterType.PT_EFFECT_LENGTH:
				case NWN2_ProjectedTextureParameterType.PT_INTENSITY:
				case NWN2_ProjectedTextureParameterType.PT_SINGLE_OBJECT_SHADOW:
				case NWN2_ProjectedTextureParameterType.PT_BLACK_AND_WHITE_MODE:
				case NWN2_ProjectedTextureParameterType.PT_SHADOW_COLOR_INDEX:
				case NWN2_ProjectedTextureParameterType.PT_BLACK_AND_WHITE_COLOR_SCREEN_OPACITY:
				case NWN2_ProjectedTextureParameterType.PT_BLACK_AND_WHITE_COLOR_OBJECT_OPACITY:
					{
						// All of these are unboxed as float, including the mode, index and opacity
						// parameters.
						float fValue = (float)cParams[0];
						writer.Write((float)fValue);
						break;
					}

				case NWN2_ProjectedTextureParameterType.PT_USE_SHADOW_MAP:
				case NWN2_ProjectedTextureParameterType.PT_DRAW_BACKFACE:
				case NWN2_ProjectedTextureParameterType.PT_USE_OBJECT_MASK:
					{
						// The shadow map, backface and object mask flags are sent as Int32 values
						// of 1 or 0.
						bool bValue = (bool)cParams[0];
						writer.Write((int)(bValue ? 1 : 0));
						break;
					}

				case NWN2_ProjectedTextureParameterType.PT_PROJECTION_TYPE:
					{
						NWN2_ProjectionType nValue = (NWN2_ProjectionType)cParams[0];
						writer.Write((int)nValue);
						break;
					}

				case NWN2_ProjectedTextureParameterType.PT_SOURCE_BLEND:
				case NWN2_ProjectedTextureParameterType.PT_DEST_BLEND:
					{
						NWN2_BLEND_MODE nValue = (NWN2_BLEND_MODE)cParams[0];
						writer.Write((int)nValue);
						break;
					}

				case NWN2_ProjectedTextureParameterType.PT_BLACK_AND_WHITE_COLOR_SCREEN:
				case NWN2_ProjectedTextureParameterType.PT_BLACK_AND_WHITE_COLOR_OBJECT:
					{
						// The two black-and-white colours go through CommonUtils.WriteColor,
						// budgeted at four bytes above.
						Color cValue = (Color)cParams[0];
						CommonUtils.WriteColor(writer, cValue);
						break;
					}

				default:
					WritePlainParameters(writer, cParams);
					break;
			}

			writer.Close();
		}


		/// <summary>
		/// Sends only the object ID, a 4-byte payload.
		/// </summary>
		public void ReloadTextures(NetDisplayObject cObject)
		{
			int iSize = sizeof(int);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.ReloadTextures, iSize);
			writer.Write(cObject.ID);
			writer.Close();
		}

		/// <summary>
		/// Model ID, parameter type, body slot and a set flag make 16 bytes. When bSet is true, a
		/// diffuse or specular colour adds a 12-byte vector, and shininess or intensity adds a
		/// 4-byte float. When bSet is false, or for any other type, nothing follows the flag.
		/// </summary>
		public void ModelParameters(NetDisplayModel cModel, NWN2_GameModelEnums.NWN2_BodyPieceSlot cSlot, NWN2_ModelParameterType eType, bool bSet, params object[] cParams)
		{
			int iSize = sizeof(int) * 4;
			int iAdditionalBytes = 0;

			if (bSet)
			{
				switch (eType)
				{
					//Vector3s
					case NWN2_ModelParameterType.MP_DIFFUSE_COLOR:
					case NWN2_ModelParameterType.MP_SPECULAR_COLOR:
						iAdditionalBytes += 12;
						break;
					//floats
					case NWN2_ModelParameterType.MP_SPECULAR_SHININESS:
					case NWN2_ModelParameterType.MP_SPECULAR_INTENSITY:
						iAdditionalBytes += 4;
						break;
				}
			}

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.ModelParameters, iSize + iAdditionalBytes);
			writer.Write((int)cModel.ID);
			writer.Write((int)eType);
			writer.Write((int)cSlot);
			// The flag tells the reader whether a value follows; with 0 the message ends here.
			writer.Write((int)(bSet ? 1 : 0));

			if (bSet)
			{
				switch (eType)
				{
					//Vector3s
					case NWN2_ModelParameterType.MP_DIFFUSE_COLOR:
					case NWN2_ModelParameterType.MP_SPECULAR_COLOR:
						{
							// These colours arrive as a boxed Vector3, not as a Color.
							Vector3 vValue = (Vector3)cParams[0];
							CommonUtils.WriteVector3(writer, vValue);
							break;
						}

					//floats
					case NWN2_ModelParameterType.MP_SPECULAR_SHININESS:
					case NWN2_ModelParameterType.MP_SPECULAR_INTENSITY:
						{
							// The cast unboxes, so a boxed float is required.
							writer.Write((float)cParams[0]);
							break;
						}

				}
			}

			writer.Close();
		}

		/// <summary>
		/// Object ID, host ID and attachment point take 12 bytes, and the offset matrix takes 64,
		/// as sixteen four-byte slots: 76 bytes in all.
		/// </summary>
		public void AttachObject(NetDisplayObject cObject, NetDisplayObject cHost, NWN2_Attach eAttachmentPoint, RHMatrix cOffsetTransform)
		{
			int iSize = sizeof(int) * 3 + // cObject IDa, cHost ID, attachment pont
				sizeof(int) * 16; // cOffSet transform;

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AttachObject, iSize);

			writer.Write((Int32)cObject.ID);
			// A null host is sent as the object's own ID, so the host field is always filled.
			if (cHost != null)
				writer.Write((Int32)cHost.ID);
			else
				writer.Write((Int32)cObject.ID);
			writer.Write((int)eAttachmentPoint);
			// The matrix is the last field, and its budget assumes sixteen four-byte values.
			CommonUtils.WriteMatrix(writer, cOffsetTransform);
			writer.Close();
		}


		/// <summary>
		/// Object and host IDs, followed by the attachment point's name instead of an enum value.
		/// </summary>
		public void AttachObjectByName(NetDisplayObject cObject, NetDisplayObject cHost, string sAttachmentPointName)
		{
			int iSize = sizeof(int) * 2 // cObject IDa, cHost ID, 
				+ CommonUtils.GetPascalMBCSStringLength(sAttachmentPointName);

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AttachObjectByName, iSize);
			writer.Write((Int32)cObject.ID);
			// As in AttachObject, a null host is replaced by the object's own ID.
			if (cHost != null)
				writer.Write((Int32)cHost.ID);
			else
				writer.Write((Int32)cObject.ID);
			CommonUtils.WritePascalIntString(writer, sAttachmentPointName);
			writer.Close();
		}


		public void AttachPointToPoint(NetDisplayObject cObject, NetDisplayObject cSource, NetDisplayObject cDestination,
			NWN2_Attach eSourceAttach, NWN2_Attach eDestAttach)
		{
			// Object, source and destination IDs plus the two attach points: 20 bytes. All three
			// objects must be non-null, because no substitute ID is used here.
			int iSize = sizeof(int) * 5;

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AttachPointToPoint, iSize);
			writer.Write((Int32)cObject.ID);
			writer.Write((Int32)cSource.ID);
			writer.Write((Int32)cDestination.ID);
			writer.Write((Int32)eSourceAttach);
			writer.Write((Int32)eDestAttach);
			writer.Close();
		}

		/// <summary>
		/// Sets a model slot with an attachment given as an enum value. The flag 1 written after
		/// the animatable slot marks that an attach-point Int32 follows; the other overload sends
		/// flag 0 and a bone name string instead.
		/// </summary>
		public void AppearanceModel(NetDisplayObject cObject, int iModelSlot, string sModelName, string sPacketName,
			NWN2_GameModelEnums.ModelPacketType eType, NWN2_GameModelEnums.NWN2_AnimatableSlot eAnimatableSlot, NWN2_Attach eAttach)
		{
			//4 int IDs; file name; type of model (int); 1 byte for attachment; optional attachment point
			int iSize = sizeof(int) * 8 +
				CommonUtils.GetPascalMBCSStringLength(sModelName) +
				CommonUtils.GetPascalMBCSStringLength(sPacketName);

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AppearanceModel, iSize);
			writer.Write((Int32)cObject.ID);
			writer.Write((Int32)iModelSlot);
			writer.Write((int)eType);
			writer.Write((int)eAnimatableSlot);
			// Flag 1: an NWN2_Attach value follows.
			writer.Write((int)1);
			writer.Write((int)eAttach);
			// Model name then packet name, both after the fixed fields.
			CommonUtils.WritePascalIntString(writer, sModelName);
			CommonUtils.WritePascalIntString(writer, sPacketName);
			writer.Close();
		}

		/// <summary>
		/// Bone-name variant of AppearanceModel with the same message type; the flag field tells
		/// the two apart on the wire.
		/// </summary>
		public void AppearanceModel(NetDisplayObject cObject, int iModelSlot, string sModelName, string sPacketName,
			NWN2_GameModelEnums.ModelPacketType eType, NWN2_GameModelEnums.NWN2_AnimatableSlot eSlot, string sBoneName)
		{
			//4 int IDs; file name; type of model (int); 1 byte for attachment; optional attachment point
			int iSize = sizeof(int) * 7 +
				CommonUtils.GetPascalMBCSStringLength(sModelName) +
				CommonUtils.GetPascalMBCSStringLength(sPacketName) +
				CommonUtils.GetPascalMBCSStringLength(sBoneName);

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AppearanceModel, iSize);
			writer.Write((Int32)cObject.ID);
			writer.Write((Int32)iModelSlot);
			writer.Write((int)eType);
			writer.Write((int)eSlot);
			// Flag 0: a bone name follows instead of an attach-point value.
			writer.Write((int)0);
			// The bone name comes before the model and packet names, whereas the attach-point
			// overload has no string ahead of them.
			CommonUtils.WritePascalIntString(writer, sBoneName);
			CommonUtils.WritePascalIntString(writer, sModelName);
			CommonUtils.WritePascalIntString(writer, sPacketName);
			writer.Close();
		}

		public void AppearanceChunkMask(NetDisplayObject cObject, UInt64 ulChunkMask)
		{
			// Object ID (4) plus the 64-bit mask (8): 12 bytes.
			int iSize = sizeof(int) * 3;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AppearanceChunkMask, iSize);
			writer.Write((Int32)cObject.ID);
			// The mask is written as a full eight-byte UInt64, which is why the size counts three
			// Int32 slots.
			writer.Write((UInt64)ulChunkMask);
			writer.Close();
		}

		public void AppearanceSkeleton(NetDisplayObject cObject, int iSkeletonSlot, string sSkeletonName,
			bool bOffsetOff, bool bUseBaseAnimations, string sBaseAnimationName, byte ucVariant, string sBaseSkeletonName, string sBaseCreatureName)
		{
			// Object ID and slot (8 bytes), four Pascal strings, two flags of 1 or 0 (8 bytes) and
			// the one-byte variant.
			int iSize = sizeof(int) * 2 +
				CommonUtils.GetPascalMBCSStringLength(sSkeletonName) + sizeof(int) + sizeof(int) + CommonUtils.GetPascalMBCSStringLength(sBaseAnimationName) + sizeof(byte) + CommonUtils.GetPascalMBCSStringLength(sBaseSkeletonName) + CommonUtils.GetPascalMBCSStringLength(sBaseCreatureName);

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AppearanceSkeleton, iSize);
			writer.Write((Int32)cObject.ID);
			writer.Write((int)iSkeletonSlot);
			CommonUtils.WritePascalIntString(writer, sSkeletonName);
			writer.Write((Int32)(bOffsetOff ? 1 : 0));
			writer.Write((Int32)(bUseBaseAnimations ? 1 : 0));
			CommonUtils.WritePascalIntString(writer, sBaseAnimationName);
			// The variant is a single byte, the only one-byte field in this message, and is
			// counted with sizeof(byte).
			writer.Write((byte)ucVariant);
			CommonUtils.WritePascalIntString(writer, sBaseSkeletonName);
			CommonUtils.WritePascalIntString(writer, sBaseCreatureName);
			writer.Close();
		}

		public void AppearanceTree(NetDisplayObject cObject, string sModelName, int iSeed, float fRadius)
		{
			// The model name comes right after the object ID, ahead of the seed and radius.
			int iSize = sizeof(int) * 3 + CommonUtils.GetPascalMBCSStringLength(sModelName) + sizeof(int) + sizeof(float);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AppearanceTree, iSize);
			writer.Write((Int32)cObject.ID);
			CommonUtils.WritePascalIntString(writer, sModelName);
			writer.Write((int)iSeed);
			writer.Write((float)fRadius);
			writer.Close();
		}

		/// <summary>
		/// Object ID plus the two shadow values: 12 bytes.
		/// </summary>
		public void UpdateShadows(NetDisplayObject cObject, int bCastsShadow, int bRcvsShadow)
		{
			int iSize = sizeof(int) * 3;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.UpdateShadows, iSize);
			writer.Write((Int32)cObject.ID);
			// The shadow arguments are plain ints sent unchanged, so any non-zero value reaches
			// the display exactly as given.
			writer.Write((int)bCastsShadow);
			writer.Write((int)bRcvsShadow);
			writer.Close();
		}

		public void UpdateObjectProperties(NetDisplayObject cObject, int iObjectType)
		{
			// Object ID and object type: 8 bytes.
			int iSize = 4 * 2;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.UpdateObjectProperties, iSize);
			writer.Write((Int32)cObject.ID);
			writer.Write((Int32)iObjectType);
			writer.Close();
		}

		/// <summary>
		/// The payload is the object ID, four names, six flags of 1 or 0 and six integers, which
		/// makes 52 bytes of Int32 fields plus the strings. The write order differs from the
		/// parameter order.
		/// </summary>
		public void AppearanceTile(NetDisplayTile cObject, string sTileName, int iRotation, bool bMetaTile, int x, int y, int width, int height, bool bFullUpdate, bool bUpdateWalkmesh, bool bLoadWall, bool bLoadFloor, bool bSetDirty, string sFloorTexture, string sCeilingTexture, string sWallTexture, int iAppearanceRow)
		{
			int iSize = 4 * 13 + CommonUtils.GetPascalMBCSStringLength(sTileName) + CommonUtils.GetPascalMBCSStringLength(sFloorTexture) + CommonUtils.GetPascalMBCSStringLength(sCeilingTexture) + CommonUtils.GetPascalMBCSStringLength(sWallTexture);

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AppearanceTile, iSize);
			writer.Write((Int32)cObject.ID);
			// Tile name, then floor, ceiling and wall textures. The strings come right after the
			// ID, before any flags.
			CommonUtils.WritePascalIntString(writer, sTileName);
			CommonUtils.WritePascalIntString(writer, sFloorTexture);
			CommonUtils.WritePascalIntString(writer, sCeilingTexture);
			CommonUtils.WritePascalIntString(writer, sWallTexture);

			// The flags go out in the order full update, walkmesh, wall, floor, metatile, dirty,
			// which is not the parameter order.
			writer.Write((Int32)(bFullUpdate ? 1 : 0));
			writer.Write((Int32)(bUpdateWalkmesh ? 1 : 0));
			writer.Write((Int32)(bLoadWall ? 1 : 0));
			writer.Write((Int32)(bLoadFloor ? 1 : 0));
			writer.Write((Int32)(bMetaTile ? 1 : 0));
			writer.Write((Int32)(bSetDirty ? 1 : 0));
			// Rotation, x, y, width, height and appearance row close the message.
			writer.Write((Int32)iRotation);
			writer.Write((Int32)x);
			writer.Write((Int32)y);
			writer.Write((Int32)width);
			writer.Write((Int32)height);
			writer.Write((Int32)iAppearanceRow);

			writer.Close();
		}

		/// <summary>
		/// Object ID, body slot and three tint colours: 20 bytes.
		/// </summary>
		public void AppearanceTint(NetDisplayObject cObject, NWN2_GameModelEnums.NWN2_BodyPieceSlot eSlot, OEITintSet cTint)
		{
			//object ID; body slot (int); 3 colors as 4 byte ARGB
			int iSize = sizeof(Int32) * 5;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AppearanceTint, iSize);
			writer.Write((Int32)cObject.ID);
			writer.Write((Int32)eSlot);
			// Tint entries 0, 1 and 2 are written in index order, each as a four-byte colour.
			CommonUtils.WriteColor(writer, cTint[0]);
			CommonUtils.WriteColor(writer, cTint[1]);
			CommonUtils.WriteColor(writer, cTint[2]);
		}

		public void AppearanceUV(NetDisplayObject cObject, NWN2_GameModelEnums.NWN2_BodyPieceSlot eSlot, OEIUVScrollSet cScroll)
		{
			// Object ID, body slot, scroll flag and the U and V values: 20 bytes.
			int iSize = sizeof(Int32) * 5;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AppearanceUV, iSize);
			writer.Write((Int32)cObject.ID);
			writer.Write((Int32)eSlot);
			writer.Write((Int32)(cScroll.Scroll ? 1 : 0));
			writer.Write(cScroll.U);
			writer.Write(cScroll.V);
		}

		public void PlaceTile(NetDisplayWindow cWindow, int iX, int iY)
		{
			// Handle, X and Y: 12 bytes, the same layout as TerrainPick.
			int iSize = sizeof(Int32) * 3;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.PlaceTile, iSize);
			writer.Write((Int32)cWindow.Handle);
			writer.Write((Int32)iX);
			writer.Write((Int32)iY);
			writer.Close();
		}

		public void AreaResize(string sAreaName, NetDisplayScene cScene, bool bStandardResize, bool bInterior, bool bAddBorder,
					int iNewAreaSizeX, int iNewAreaSizeY, int iNorth, int iEast, int iSouth, int iWest)
		{
			// Scene ID, three flags, the new sizes and four edge amounts take 40 bytes; the area
			// name comes last.
			int iSize = sizeof(Int32) * 10 + CommonUtils.GetPascalMBCSStringLength(sAreaName);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AreaResize, iSize);
			writer.Write((Int32)cScene.ID);
			writer.Write((Int32)(bStandardResize ? 1 : 0));
			writer.Write((Int32)(bInterior ? 1 : 0));
			writer.Write((Int32)(bAddBorder ? 1 : 0));
			writer.Write((Int32)iNewAreaSizeX);
			writer.Write((Int32)iNewAreaSizeY);
			// The edge amounts go out in the order north, east, south, west.
			writer.Write((Int32)iNorth);
			writer.Write((Int32)iEast);
			writer.Write((Int32)iSouth);
			writer.Write((Int32)iWest);
			CommonUtils.WritePascalIntString(writer, sAreaName);
			writer.Close();
		}

		/// <summary>
		/// Set parameters for grass in the scene
		/// </summary>
		public void GrassParameters(NetDisplayScene cScene, float fWidth, float fDelta, int iNumTextures, string[] sNames)
		{
			// Scene ID, two floats and the texture count: 16 bytes before the names.
			int iSize = sizeof(Int32) * 2 + sizeof(float) * 2;

			// iNumTextures, not sNames.Length, controls both loops. A count larger than the array
			// throws IndexOutOfRangeException in this sizing loop, before m_cBuffer is replaced.
			for (int i = 0; i < iNumTextures; i++)
				iSize += CommonUtils.GetPascalMBCSStringLength(sNames[i]);

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.GrassParameters, iSize);
			writer.Write((Int32)cScene.ID);
			writer.Write((float)fWidth);
			writer.Write((float)fDelta);
			// The count comes before the names so the reader knows how many strings follow.
			writer.Write((Int32)iNumTextures);

			for (int i = 0; i < iNumTextures; i++)
				CommonUtils.WritePascalIntString(writer, sNames[i]);

			writer.Close();
		}


		/// <summary>
		/// Locks perturbation of an object
		/// </summary>
		/// <param name="cObject"></param>
		public void LockProperties(NetDisplayObject cObject, bool bZLock, bool bPositionLock, bool bStackable)
		{
			// Object ID and three lock flags of 1 or 0: 16 bytes.
			int iSize = sizeof(Int32) * 4;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.LockProperties, iSize);
			writer.Write((Int32)cObject.ID);
			writer.Write((Int32)(bZLock ? 1 : 0));
			writer.Write((Int32)(bPositionLock ? 1 : 0));
			writer.Write((Int32)(bStackable ? 1 : 0));
			writer.Close();
		}

		public void SetGhostObject(NetDisplayObjectCollection cObjects, bool bGhost)
		{
			// Count, IDs and the ghost flag: 8 + 4N bytes.
			int iSize = sizeof(Int32) + sizeof(Int32) * cObjects.Count + sizeof(Int32);

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.Ghost, iSize);
			writer.Write((Int32)cObjects.Count);

			foreach (NetDisplayObject cObject in cObjects)
			{
				writer.Write(cObject.ID);
			}

			// The single flag applies to every object in the list.
			writer.Write((Int32)(bGhost ? 1 : 0));
			writer.Close();
		}

		public void TimerSettings(bool bPause, bool bStep)
		{
			// Pause and step flags: 8 bytes, with no object or scene ID.
			int iSize = sizeof(Int32) * 2;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.Timer, iSize);
			writer.Write((Int32)(bPause ? 1 : 0));
			writer.Write((Int32)(bStep ? 1 : 0));
			writer.Close();
		}

		public void SetAffectsWalkmesh(NetDisplayObject cObject, bool bAffects)
		{
			// Object ID and a flag of 1 or 0.
			int iSize = sizeof(Int32) * 2;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.SetAffectsWalkmesh, iSize);
			writer.Write((Int32)cObject.ID);
			writer.Write((Int32)(bAffects ? 1 : 0));
			writer.Close();
		}

		public void PrintDebugMessage(string sMessage)
		{
			// The payload is only the string, with no fixed fields.
			int iSize = CommonUtils.GetPascalMBCSStringLength(sMessage);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.PrintDebugMessage, iSize);
			CommonUtils.WritePascalIntString(writer, sMessage);
			writer.Close();
		}

		public void ConnectorParameters(NetDisplayConnector cConnector)
		{
			// Connector ID, the two end-object IDs and the arrowhead flag: 16 bytes.
			int iSize = sizeof(Int32) * 4;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.ConnectorParameters, iSize);
			writer.Write((Int32)cConnector.ID);
			// A missing end object is sent as Int32.MaxValue rather than skipped, so the message
			// always has the same number of fields.
			if (cConnector.FirstObject != null)
            {
				writer.Write( (Int32)cConnector.FirstObject.ID);
            }
            else
            {
				writer.Write((Int32)Int32.MaxValue);// bad object causes no draw in display
			}
			if (cConnector.SecondObject != null)
            {
				writer.Write((Int32)cConnector.SecondObject.ID);
			}
            else
            {
				writer.Write((Int32)Int32.MaxValue);// bad object causes no draw in display
			}

			writer.Write((Int32)(cConnector.DrawArrowhead ? 1 : 0));
		}

        public void QueryAnimation(NetDisplayModel cObject, int iAnimationID)
        {
            // Object ID and animation ID: 8 bytes.
            int iSize = sizeof(int) * 2;
            BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.QueryAnimation, iSize);
            writer.Write((Int32)cObject.ID);
            writer.Write((int)iAnimationID);
            writer.Close();
        }

        public void SetAnimationProperties(NetDisplayModel cObject, float fSpeed, float fCurrentTime)
        {
            // Object ID, speed and current time: 12 bytes.
            int iSize = sizeof(int) + sizeof(float) * 2;
            BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.SetAnimationProperties, iSize);

            writer.Write((Int32)cObject.ID);
            writer.Write((float)fSpeed);
			writer.Write((float)fCurrentTime);

			writer.Close();
        }

		public void SetFloatyHeight(NetDisplayObjectCollection cObjects, bool bResetFloatyHeight)
		{
			// Count, IDs and the reset flag: 8 + 4N bytes, the same shape as SetGhostObject.
			int iSize = sizeof(Int32) + sizeof(Int32) * cObjects.Count + sizeof(Int32);

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.SetFloatyHeight, iSize);
			writer.Write((Int32)cObjects.Count);

			foreach (NetDisplayObject cObject in cObjects)
			{
				writer.Write(cObject.ID);
			}

			writer.Write((Int32)(bResetFloatyHeight ? 1 : 0));
			writer.Close();
		}

		public void PlanePick(NetDisplayWindow cWindow, int iX, int iY, float z)
		{
			// Handle, X and Y, plus the plane height as a float: 16 bytes.
			int iSize = sizeof(Int32) * 3 + sizeof(Int32);
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.PlanePick, iSize);
			writer.Write((Int32)cWindow.Handle);
			writer.Write((Int32)iX);
			writer.Write((Int32)iY);
			// z is sent as a float, after the integer screen coordinates.
			writer.Write((float)z);
			writer.Close();
		}

		public void WaterSelection(NetDisplayScene cScene, Vector3 cPosition)
		{
			// Scene ID and a 12-byte position, the same shape as TerrainSelection.
			int iSize = sizeof(Int32) * 4;
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.WaterSelection, iSize);
			writer.Write((int)cScene.ID);
			CommonUtils.WriteVector3(writer, cPosition);
			writer.Close();
		}

		public void WaterProperties(NetDisplayScene cScene, NetDisplayWaterProperties cPropertes)
		{
			// GetSize must return the byte count of everything written after the scene ID, so this
			// method and GetSize have to change together.
			int iSize = sizeof(Int32) + cPropertes.GetSize();
			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.WaterProperties, iSize);
			writer.Write((int)cScene.ID);
			CommonUtils.WriteVector3(writer, cPropertes.m_Color);
			// send as 2 floats to make it easier for the display side
			writer.Write(cPropertes.m_Ripple.X);
			writer.Write(cPropertes.m_Ripple.Y);

			// Smoothness and the two refraction values follow the ripple pair.
			writer.Write(cPropertes.m_fSmoothness);
			writer.Write(cPropertes.m_fRefractBias);
			writer.Write(cPropertes.m_fRefractPower);

			// The three texture layers are written field by field across layers rather than layer
			// by layer: all scroll directions first, then all scroll rates, then all angles, then
			// all normal-map names.
			writer.Write(cPropertes.m_TextureProperties[0].m_fScrollDirection.X);
			writer.Write(cPropertes.m_TextureProperties[0].m_fScrollDirection.Y);
			writer.Write(cPropertes.m_TextureProperties[1].m_fScrollDirection.X);
			writer.Write(cPropertes.m_TextureProperties[1].m_fScrollDirection.Y);
			writer.Write(cPropertes.m_TextureProperties[2].m_fScrollDirection.X);
			writer.Write(cPropertes.m_TextureProperties[2].m_fScrollDirection.Y);

			writer.Write(cPropertes.m_TextureProperties[0].m_fScrollRate);
			writer.Write(cPropertes.m_TextureProperties[1].m_fScrollRate);
			writer.Write(cPropertes.m_TextureProperties[2].m_fScrollRate);

			writer.Write(cPropertes.m_TextureProperties[0].m_fAngle);
			writer.Write(cPropertes.m_TextureProperties[1].m_fAngle);
			writer.Write(cPropertes.m_TextureProperties[2].m_fAngle);

			// The normal-map names come last, after every numeric field.
			CommonUtils.WritePascalIntString(writer, cPropertes.m_TextureProperties[0].m_sNormalMapName);
			CommonUtils.WritePascalIntString(writer, cPropertes.m_TextureProperties[1].m_sNormalMapName);
			CommonUtils.WritePascalIntString(writer, cPropertes.m_TextureProperties[2].m_sNormalMapName);
			writer.Close();
		}

        /// <summary>
        /// Sends a message for whatever specific action we want to perform at this moment in a game
        /// </summary>
        /// <param name="oParams">The data for this action</param>
        public void GameSpecific(params object[] oParams)
        {
        }

        /// <summary>
        /// Header only: size field 4 and no payload.
        /// </summary>
        public void GetCurrentMemoryBookmark()
        {
            int iSize = 0;
            BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.GetCurrentMemoryBookmark, iSize);
            writer.Close();
        }

        public void ShowMemoryReport(int iMemoryBookmark, string sFilename)
        {
            //iMemoryBookmark, string length byte, filename
            int iSize = sizeof(Int32) + CommonUtils.GetPascalMBCSStringLength(sFilename);
            // Bookmark then file name: 4 bytes plus the string.
            BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.ShowMemoryReport, iSize);

            writer.Write((int)iMemoryBookmark);
            CommonUtils.WritePascalIntString(writer, sFilename);
            writer.Close();
        }

		/// <summary>
		/// Model ID, effect type and three timing floats make 20 bytes, and the effect type then
		/// selects an extra field. The invalid, dissolve, energy and water effects add a file name,
		/// colour multiply adds an ARGB Int32, colour add adds a float, and any other type adds
		/// nothing.
		/// </summary>
		public void AddGameModelEffect(NetDisplayModel cModel, NWN2_GameModelEnums.NWN2_GameModelEffectType eEffectType, float fLerpInTime, float fLerpOutTime, float fEffectLength, params object[] oParams)
		{
			int iSize = sizeof(Int32) + sizeof(Int32) + sizeof(float) + sizeof(float) + sizeof(float);

			switch(eEffectType)
			{
				case NWN2_GameModelEnums.NWN2_GameModelEffectType.GM_EFFECT_INVALID:
				case NWN2_GameModelEnums.NWN2_GameModelEffectType.GM_EFFECT_DISSOLVE:
				case NWN2_GameModelEnums.NWN2_GameModelEffectType.GM_EFFECT_ENERGY:
				case NWN2_GameModelEnums.NWN2_GameModelEffectType.GM_EFFECT_WATER:
					{
						// A first parameter that is not a string becomes null through the as cast,
						// and the same null reaches both the size measure and the write below.
						string sFilename = oParams[0] as string;
						iSize+= CommonUtils.GetPascalMBCSStringLength(sFilename);
						break;
					}
				case NWN2_GameModelEnums.NWN2_GameModelEffectType.GM_EFFECT_COLOR_MULTIPLY:
					{
						iSize += sizeof(Int32); // color
						break;
					}
				case NWN2_GameModelEnums.NWN2_GameModelEffectType.GM_EFFECT_COLOR_ADD:
					{
						iSize += sizeof(float);
						break;
					}
			}

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.AddGameModelEffect, iSize);

			writer.Write((int)cModel.ID);
			writer.Write((int)eEffectType);
			writer.Write((float)fLerpInTime);
			writer.Write((float)fLerpOutTime);
			writer.Write((float)fEffectLength);

			switch(eEffectType)
			{
				case NWN2_GameModelEnums.NWN2_GameModelEffectType.GM_EFFECT_INVALID:
				case NWN2_GameModelEnums.NWN2_GameModelEffectType.GM_EFFECT_DISSOLVE:
				case NWN2_GameModelEnums.NWN2_GameModelEffectType.GM_EFFECT_ENERGY:
				case NWN2_GameModelEnums.NWN2_GameModelEffectType.GM_EFFECT_WATER:
					{
						CommonUtils.WritePascalIntString(writer, oParams[0] as string);
						break;
					}
				case NWN2_GameModelEnums.NWN2_GameModelEffectType.GM_EFFECT_COLOR_MULTIPLY:
					{
						// These are direct casts: colour multiply requires a boxed Color and
						// colour add requires a boxed float.
						writer.Write(((Color)oParams[0]).ToArgb());
						break;
					}
				case NWN2_GameModelEnums.NWN2_GameModelEffectType.GM_EFFECT_COLOR_ADD:
					{
						writer.Write((float)oParams[0]);
						break;
					}
			}

			writer.Close();
		}

		public void RemoveGameModelEffect(NetDisplayModel cModel, int iEffectIndex)
		{
			// Model ID and effect index: 8 bytes.
			int iSize = sizeof(Int32) + sizeof(Int32);

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.RemoveGameModelEffect, iSize);
			writer.Write((int)cModel.ID);
			writer.Write((int)iEffectIndex);
			writer.Close();
		}

		public void ScreenshotWindow(NetDisplayWindow cWindow, string sFilename)
		{
			// Handle and file name.
			int iSize = sizeof(Int32) + CommonUtils.GetPascalMBCSStringLength(sFilename);

			BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.ScreenshotWindow, iSize);
			writer.Write((int)cWindow.Handle);
			CommonUtils.WritePascalIntString(writer, sFilename);

			writer.Close();
		}

        public void IsValidBoneNameForSkeleton(string sSkeletonFilename, string sSkeletonName, string sBoneName)
        {
            // Three Pascal strings with no fixed fields: skeleton file, skeleton name, bone name.
            int iSize = CommonUtils.GetPascalMBCSStringLength(sSkeletonFilename) + CommonUtils.GetPascalMBCSStringLength(sSkeletonName) + CommonUtils.GetPascalMBCSStringLength(sBoneName);

            BinaryWriter writer = PrepareBaseMessage(NetDisplayMessageType.IsValidBoneNameForSkeleton, iSize);
            CommonUtils.WritePascalIntString(writer, sSkeletonFilename);
            CommonUtils.WritePascalIntString(writer, sSkeletonName);
            CommonUtils.WritePascalIntString(writer, sBoneName);

            writer.Close();
        }

		/// <summary>
		/// Reads a message from the stream
		/// </summary>
		/// <param name="cStream"></param>
		/// <returns></returns>
		public bool ReadMessage(Stream cStream, TcpClient cClient)
		{
			// Reads one message in the wire layout PrepareBaseMessage writes: size, ID, then size
			// bytes of type and payload. Returns false when the size is below four, or on an
			// IOException, which includes the EndOfStreamException raised if the stream ends
			// inside the size or ID.
			try
			{
				BinaryReader reader = new BinaryReader(cStream);
				int iSize = reader.ReadInt32();
				// MessageID is replaced before the size is checked, so a rejected message still
				// changes it while m_cBuffer keeps its old contents.
				MessageID = reader.ReadInt32();
				// The size must at least cover the type field. Zero or a negative value is
				// rejected here instead of being passed to ReadPayload.
				if (iSize < sizeof(Int32))
					return false;
				// The stored buffer starts at the type field, so MessageType reads from offset 0
				// and MessageSpecificData from offset 4.
				m_cBuffer = ReadPayload(reader, iSize);
				return true;
			}
			catch (IOException)
			{
				// I/O failures are turned into false rather than exceptions; other exception types
				// are not caught.
				return false;
			}
		}

		/// <summary>
		/// Reads up to iSize bytes in chunks, so the buffer only grows as data actually arrives
		/// </summary>
		private static byte[] ReadPayload(BinaryReader reader, int iSize)
		{
			// Collects data in an expandable MemoryStream instead of allocating iSize bytes up
			// front, so a large claimed size only costs memory as bytes actually arrive.
			MemoryStream cPayload = new MemoryStream();
			byte[] cChunk = new byte[4096];
			int iRemaining = iSize;
			while (iRemaining > 0)
			{
				// Requests at most 4096 bytes or whatever remains, whichever is smaller. A
				// 10000-byte payload is read as 4096, 4096 and 1808 when the stream supplies full
				// chunks.
				int iRead = reader.Read(cChunk, 0, Math.Min(cChunk.Length, iRemaining));
				// A return of zero marks the end of the stream. The loop stops and the shorter
				// payload is returned, so the caller gets fewer than iSize bytes without any
				// error.
				if (iRead <= 0)
					break;
				cPayload.Write(cChunk, 0, iRead);
				// Counts down by the number of bytes actually read, because Read can return fewer
				// than were requested.
				iRemaining -= iRead;
			}
			return cPayload.ToArray();
		}
	}
}
