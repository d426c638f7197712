/*
 * Connects a tools-side host to a separate renderer over two one-way loopback TCP sockets and
 * turns each editor request into a serialized message written to the renderer. Initialize opens
 * both listeners on system-chosen ports and starts one accept thread per socket.
 * WaitAndSendConnectionResponse then waits for both accepts, starts a background reader that
 * queues incoming messages and signals an event, and performs the HELLO handshake. Outgoing calls
 * stamp a fresh message ID, write it through PushMessage under a mutex and return that ID. Update
 * drains the queue to the registered handlers, while blocking calls hold the SEF update lock and
 * this object's monitor, send, and wait on the event for a reply of a given type and ID.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using System.Numerics;

using DaltaVex.TORMERENMath;
using DaltaVex.Utils;

using ManagedElectron;

namespace DaltaVex.NetDisplay
{
    /// <summary>
    /// This is the NetDisplayManager that works over Sockets in a blocking fashion
    /// </summary>
    /// <remarks>
    /// This class is intended to be the base class for a tools-facing manager that
    /// uses socket streams - just because these sockets happen to be in the same Windows
    /// process does not matter; the goal is to be able to easily adapt this class
    /// to work on any other platform
    /// </remarks>
    public abstract class SynchronousNetDisplayManager : NetDisplayManager
    {
        /// <summary>
        /// This method dispatches a message received from the renderer to its listeners
        /// </summary>
        private void HandleDefaultOneMessage(INetDisplayMessage cMessage)
        {
            // Called for each message taken off the incoming queue, both by Update and by the
            // synchronous waits, so a reply consumed by a blocking call still reaches its handler
            // here. Handlers receive this flag by reference, and it starts false again for every
            // message.
            bool bCancel = false;

            NetDisplayMessageType eMessageType = cMessage.MessageType;
            // Each case checks for a null handler first; with no handler attached, the message is
            // dropped once it has been dequeued. Host-to-renderer types such as Hello, Goodbye,
            // TerrainIO, TerrainPick, WaterSelection and WaterProperties fall through with no
            // action.
            switch (eMessageType)
            {
                // Nop payloads are passed on untouched; nothing here inspects MessageSpecificData
                // for any type.
                case NetDisplayMessageType.Nop:
                    if (NopMessageReceived != null)
                    {
                        NopMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                case NetDisplayMessageType.Hello:
                    // This is sent from Host to Renderer
                    break;
                case NetDisplayMessageType.HelloAck:
                    // The flag is recorded before the handler runs, so LogicallyConnected is
                    // already true inside HelloAckMessageReceived. It is set even when no handler
                    // is attached, which is what WaitAndSendConnectionResponse relies on.
                    m_bGotHello = true;
                    if (HelloAckMessageReceived != null)
                    {
                        HelloAckMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                case NetDisplayMessageType.Goodbye:
                    // This is sent from Host to Renderer
                    break;
                // CloseConnection waits for this ack by ID; the wait still routes it through here,
                // so GoodbyeAckMessageReceived fires during shutdown.
                case NetDisplayMessageType.GoodbyeAck:
                    if (GoodbyeAckMessageReceived != null)
                    {
                        GoodbyeAckMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                case NetDisplayMessageType.OpenAck:
                    if (OpenAckMessageReceived != null)
                    {
                        OpenAckMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                case NetDisplayMessageType.CloseAck:
                    if (CloseAckMessageReceived != null)
                    {
                        CloseAckMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                case NetDisplayMessageType.Select:
                    if (SelectMessageReceived != null)
                    {
                        SelectMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                // Results of Pick, PickRay and PickScreenRect requests arrive asynchronously and
                // surface only through this handler, not through the senders' return values.
                case NetDisplayMessageType.PickResults:
                    if (PickResultsMessageReceived != null)
                    {
                        PickResultsMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                // The blocking MoveObjects call waits for this ack, and the waiting path passes it
                // through here too, so the handler fires for blocking moves as well.
                case NetDisplayMessageType.MoveObjectsAck:
                    if (MoveObjectsAckMessageReceived != null)
                    {
                        MoveObjectsAckMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                // Same as MoveObjectsAck: MoveSelection blocks on this type, and the handler still
                // sees every ack.
                case NetDisplayMessageType.MoveSelectionAck:
                    if (MoveSelectionAckMessageReceived != null)
                    {
                        MoveSelectionAckMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                // A reply to TerrainParameters, if one arrives, is only visible through this
                // handler.
                case NetDisplayMessageType.TerrainParametersAck:
                    if (TerrainParametersAckMessageReceived != null)
                    {
                        TerrainParametersAckMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                case NetDisplayMessageType.TerrainIO:
                    break;
                // Completion of a TerrainIO request shows up here; the sender itself never waits
                // for it.
                case NetDisplayMessageType.TerrainIOAck:
                    if (TerrainIOAckMessageReceived != null)
                    {
                        TerrainIOAckMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                case NetDisplayMessageType.TerrainPick:
                    break;
                // Answers to TerrainPick are dispatched here when Update or a wait drains the
                // queue.
                case NetDisplayMessageType.TerrainPickResults:
                    if (TerrainPickResultsMessageReceived != null)
                    {
                        TerrainPickResultsMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                case NetDisplayMessageType.TerrainSelectResults:
                    if (TerrainSelectResultsMessageReceived != null)
                    {
                        TerrainSelectResultsMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                // TerrainModify blocks on this ack type, and the ack is still handed to this
                // handler during that wait.
                case NetDisplayMessageType.TerrainModifyAck:
                    if (TerrainModifyAckMessageReceived != null)
                    {
                        TerrainModifyAckMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                // The ack type and the event differ in name: TerrainUndoAck raises
                // TerrainUndoMessageReceived. TerrainUndo blocks on this type.
                case NetDisplayMessageType.TerrainUndoAck:
                    if (TerrainUndoMessageReceived != null)
                    {
                        TerrainUndoMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                case NetDisplayMessageType.WaterSelection:
                    break;
                // WaterSelectionResults is routed to WaterSelectResultsMessageReceived; the names
                // differ slightly.
                case NetDisplayMessageType.WaterSelectionResults:
                    if (WaterSelectResultsMessageReceived != null)
                    {
                        WaterSelectResultsMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                case NetDisplayMessageType.WaterProperties:
                    break;
                // PolygonUpdate travels both ways: PolygonUpdate() sends it, and an incoming one
                // is dispatched here.
                case NetDisplayMessageType.PolygonUpdate:
                    if (PolygonUpdateMessageReceived != null)
                    {
                        PolygonUpdateMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                case NetDisplayMessageType.PlaceTileAck:
                    if (PlaceTileAckMessageReceived != null)
                    {
                        PlaceTileAckMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                // While a blocking call is waiting, UpdateHandleSpecificMessage also pulls
                // PrintDebugMessage entries out of the queue ahead of its target, so debug output
                // is not held back behind the wait.
                case NetDisplayMessageType.PrintDebugMessage:
                    if (PrintDebugMessageReceived != null)
                    {
                        PrintDebugMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                case NetDisplayMessageType.QueryAnimationAck:
                    if (QueryAnimationAckMessageReceived != null)
                    {
                        QueryAnimationAckMessageReceived(cMessage.MessageSpecificData, ref bCancel);
                    }
                    break;
                // Any type not listed, including LatencyTestResult, is discarded here. LatencyTest
                // parses its own result from the bytes returned by the wait.
                default:
                    break;
            }

        } // HandleDefaultOneMessage

        #region Properties
        /// <summary>
        /// true if the manager is connected to the renderer
        /// </summary>
        public override bool Connected
        {
            get
            {
                // True only while both accepted TcpClients exist and the base class's
                // RenderingThread is alive. PushMessage checks this before every write, so
                // messages built before both accepts finish, or after the rendering thread ends,
                // are not written to the socket.
                return m_cConnectionHostToRenderer != null &&
                       m_cConnectionRendererToHost != null &&
                       RenderingThread != null && RenderingThread.IsAlive;
            }
        }

        /// <summary>
        /// True if the socket-based server-client is up and running (but not
        /// necessarily connected to the renderer)
        /// </summary>
        public override bool Initialized
        {
            get
            {
                // Set at the end of Initialize, before any renderer has connected, and cleared by
                // Shutdown. While it is false, the update and wait paths return without reading
                // the queue.
                return m_bInitialized;
            }
        }

        /// <summary>
        /// The default timeout for this manager, in seconds
        /// </summary>
        public int DefaultTimeout
        {
            get
            {
                // In seconds. Each wait multiplies it by 1000 into an int, so it must stay at or
                // below 2147483; the default of 900 gives 900000 ms.
                return m_iDefaultTimeout;
            }
            set
            {
                // The wait loop rereads the field on every pass, so a new value applies even to a
                // wait already in progress.
                m_iDefaultTimeout = value;
            }
        }

        /// <summary>
        /// This is set true when the renderer connects and sends the HELLO
        /// </summary>
        protected bool LogicallyConnected 
        { 
            get
            { 
                // Becomes true when a HelloAck is dispatched and stays true; Shutdown does not
                // reset it.
                return m_bGotHello; 
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public SynchronousNetDisplayManager()
        {
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Sets up only the server side: it creates both listeners and starts the accept threads,
        /// but does not wait for the renderer. Connected therefore stays false until both accept
        /// threads have completed. Port 0 on the loopback address lets the operating system pick a
        /// free port for each listener.
        /// </summary>
        public override void Initialize()
        {
            // Create the TcpListeners
            m_cListenerHostToRenderer = new TcpListener(System.Net.IPAddress.Loopback, 0);
            // Two listeners give two independent one-way streams: the host only writes to the
            // HostToRenderer connection and only reads from the RendererToHost one.
            m_cListenerRendererToHost = new TcpListener(System.Net.IPAddress.Loopback, 0);

            // Start listening for client requests
            m_cListenerHostToRenderer.Start();
            // Start must come before LocalEndpoint is serialized below, because the dynamic port
            // is assigned when the listener binds.
            m_cListenerRendererToHost.Start();

            // Port numbers are assigned dynamically
            System.Net.SocketAddress cAddress;

            cAddress = m_cListenerHostToRenderer.LocalEndpoint.Serialize();
            // Byte 2 of the serialized address is taken as the low byte and byte 3 as the high
            // byte. For example, bytes 0x1F and 0x90 give 0x1F + (0x90 << 8) = 0x901F, then cast
            // to ushort.
            m_usPortHostToRenderer = (ushort)(cAddress[2] + (cAddress[3] << 8));

            cAddress = m_cListenerRendererToHost.LocalEndpoint.Serialize();
            // Same calculation for the renderer-to-host listener.
            m_usPortRendererToHost = (ushort)(cAddress[2] + (cAddress[3] << 8));

            // Create the listening threads
            Thread cListenerHostToRendererThread = new Thread(new ThreadStart(ListenerHostToRendererThread));
            // Each thread blocks in AcceptTcpClient until one client connects, stores the client
            // and its stream, sets its event and ends.
            Thread cListenerRendererToHostThread = new Thread(new ThreadStart(ListenerRendererToHostThread));

            // These listening threads will accept the connection when it
            // comes in.
            cListenerHostToRendererThread.Start();
            cListenerRendererToHostThread.Start();

            // Set right after the threads start, so Initialized reports true while the accepts may
            // still be pending.
            m_bInitialized = true;
        } // public override void Initialize

        /// <summary>
        /// Tears down in the reverse order of setup: the renderer connection first (through
        /// CloseConnection, which sends Goodbye), then the listeners, then the renderer process via
        /// ShutdownRenderingApplication. A second call throws, because the host-to-renderer
        /// listener is already null.
        /// </summary>
        public override void Shutdown()
        {
            if (m_cConnectionHostToRenderer != null ||
                m_cConnectionRendererToHost != null)
            {
                // Runs when either TcpClient was accepted, even if only one of the two accepts has
                // happened.
                CloseConnection();

                // Cleared here so Connected reads false afterwards; CloseConnection itself only
                // clears the streams.
                m_cConnectionHostToRenderer = null;
                m_cConnectionRendererToHost = null;
            }

            if (m_cListenerHostToRenderer != null)
            {
                m_cListenerHostToRenderer.Stop();
                m_cListenerHostToRenderer = null;

                // The renderer-to-host listener is checked only after the other one is known to be
                // present; if it alone is null, this branch also throws.
                if (m_cListenerRendererToHost != null)
                {
                    m_cListenerRendererToHost.Stop();
                    m_cListenerRendererToHost = null;

                    // The rendering application is shut down, and Initialized cleared, only when
                    // both listeners were still present.
                    ShutdownRenderingApplication();

                    m_bInitialized = false;
                }
                else
                {
                    // Crash intentionally
                    throw new System.Exception("Listener was already null. The network display manager is being shut down twice.");
                }
            }
            else
            {
                // Crash intentionally
                throw new System.Exception("Listener was already null. The network display manager is being shut down twice.");
            }
        } // public override void Shutdown

        /// <summary>
        /// Returns true for every object, so no object is ever filtered out of selection, pointing
        /// or picking by this manager.
        /// </summary>
        public override bool ShouldObjectBeSelectable(NetDisplayObject cObject)
        {
            // We can always select, point, and pick any object, in this implementation
            return true;
        }

        /// <summary>
        /// Returns null rather than an empty collection, so callers must test for null before
        /// enumerating.
        /// </summary>
        public override NetDisplayObjectCollection GetObjectsInGroup(NetDisplayObject cObject)
        {
            // This feature is unimplemented in this case
            return null;
        }

        /// <summary>
        /// With no grouping, the rotation pivot is simply the object's own position.
        /// </summary>
        public override Vector3 GetGroupRotationPoint(NetDisplayObject cObject)
        {
            // This feature is unimplemented in this case
            return cObject.Position;
        }

        /// <summary>
        /// A zero offset matches treating every object as its own single-member group.
        /// </summary>
        public override Vector3 GetGroupObjectOffset(NetDisplayObject cObject)
        {
            // This feature is unimplemented in this case
            return new Vector3(0, 0, 0);
        }

        #endregion
        #region Special Messages
        /// <summary>
        /// Sends the HELLO message
        /// </summary>
        /// <returns>
        /// An ID which may be used to determine that the
        /// message has been acknowledged
        /// </returns>
        public int Hello(IntPtr cHandle)
        {
            // Create the HELLO command
            NetDisplayMessage cMsgHello = new NetDisplayMessage();

            // Every outgoing message takes the next value of the base class's NextMessageID. That
            // value is what callers later pass to WaitForMessageSynchronous to match the
            // acknowledgement.
            cMsgHello.MessageID = NextMessageID;
            // The window handle and the base class's MagicNumber are encoded into the HELLO.
            // WaitAndSendConnectionResponse calls this with FocusWindow and then waits for a
            // HelloAck carrying this ID.
            cMsgHello.Hello(cHandle, MagicNumber);

            // Send HELLO Command
            PushMessage(cMsgHello);

            // Returned even when PushMessage wrote nothing; a caller waiting on this ID would then
            // reach its timeout.
            return cMsgHello.MessageID;
        } // public int Hello

        /// <summary>
        /// Sends the GOODBYE message
        /// </summary>
        /// <returns>
        /// An ID which may be used to determine that the
        /// message has been acknowledged
        /// </returns>
        /// <remarks>
        /// This is the message that tells the rendering application to close
        /// down. The connection is killed right after it is sent
        /// </remarks>
        public int Goodbye()
        {
            // Create the GOODBYE command
            NetDisplayMessage cMsgGoodbye = new NetDisplayMessage();
            // Goodbye does not wait on its own. CloseConnection pairs it with a wait for
            // GoodbyeAck before closing the sockets.
            cMsgGoodbye.MessageID = NextMessageID;
            cMsgGoodbye.Goodbye();

            // Send GOODBYE command
            PushMessage(cMsgGoodbye);

            return cMsgGoodbye.MessageID;
        } // public int Goodbye

        /// <summary>
        /// Sends the BeginTransaction message
        /// </summary>
        /// <returns>
        /// An ID which may be used to determine that the
        /// message has been acknowledged
        /// </returns>
        public override int BeginTransaction()
        {
            // Transaction markers are sent like any other message, without taking the
            // synchronization locks. BeginSynchronizedOperation is the separate mechanism that
            // keeps Update from dispatching.
            NetDisplayMessage cTxBegin = new NetDisplayMessage();
            cTxBegin.MessageID = NextMessageID;
            cTxBegin.BeginTransaction();
            PushMessage(cTxBegin);

            return cTxBegin.MessageID;
        }

        /// <summary>
        /// Sends the EndTransaction message
        /// </summary>
        /// <returns>
        /// An ID which may be used to determine that the
        /// message has been acknowledged
        /// </returns>
        public override int EndTransaction()
        {
            // Sent the same way; nothing here checks that a BeginTransaction came first.
            NetDisplayMessage cTxEnd = new NetDisplayMessage();
            cTxEnd.MessageID = NextMessageID;
            cTxEnd.EndTransaction();
            PushMessage(cTxEnd);

            return cTxEnd.MessageID;
        } // public int EndTransaction
        #endregion
        #region Performance Messages
        /// <summary>
        /// Sends the LatencyTest message
        /// </summary>
        /// <returns>
        /// An ID which may be used to determine that the
        /// message has been acknowledged
        /// </returns>
        public override int LatencyTest(out long lTestResult)
        {
            // The value we will get back is signed; we can use -1 to safely represent a
            // 'no result' state
            m_iLatencyTestResult = -1;

            // First, check the initial timer value
            QueryPerformanceCounter(out lTestResult);

            // Now send it to the renderer, so that the renderer can
            // find its counter difference and send that back
            int lMessageID = NextMessageID;
            // The counter reading taken above travels inside the message. The ID is kept in
            // lMessageID so the wait below matches only this test's reply.
            NetDisplayMessage cNetDisplayMessage = new NetDisplayMessage();
            cNetDisplayMessage.MessageID = lMessageID;
            cNetDisplayMessage.LatencyTest(lTestResult);
            // The locks are taken before sending, so Update cannot dispatch the result before
            // this wait takes it.
            BeginSynchronizedOperation();
            PushMessage(cNetDisplayMessage);

            byte[] cMessage = null;
            bool bCancel = false;

            // Wait for the latency test result to come back
            // This waits up to DefaultTimeout seconds for a LatencyTestResult with this ID. On
            // timeout, cMessage stays null.
            WaitForMessageSynchronous(NetDisplayMessageType.LatencyTestResult, out cMessage, lMessageID);
            // Releases both locks whether or not the reply arrived. On a timeout cMessage is null
            // and the parse below is skipped.
            EndSynchronizedOperation();

            // Now see what the slaved host got
            if (cMessage != null)
            {
                // Parsing happens after the locks are released. During the wait the same reply
                // already went through HandleDefaultOneMessage, where LatencyTestResult has no
                // case.
                HandleLatencyTestResult(cMessage, ref bCancel);
            }

            // The out value is replaced by what the renderer sent back, or -1 after a timeout; the
            // starting counter reading is not returned to the caller.
            lTestResult = m_iLatencyTestResult;

            // As with the other senders, the return value is the message ID, not a latency.
            return lMessageID;

        } // public override int LatencyTest

        private void HandleLatencyTestResult(byte[] cMessage, ref bool bCancel)
        {
            // Expects at least eight bytes of payload. BinaryReader reads them as a little-endian
            // Int64, and a shorter payload makes ReadInt64 throw EndOfStreamException out through
            // LatencyTest.
            System.IO.BinaryReader cReader = new System.IO.BinaryReader(new System.IO.MemoryStream(cMessage));

            // Get the result
            m_iLatencyTestResult = cReader.ReadInt64();

            // Just make sure we don't get any later messages queued for this ID
            bCancel = true;             
        }
        #endregion
        #region Scene Messages
        public override int AddScene(out NetDisplayScene cScene)
        {
            // The scene ID is drawn before the message is sent, so the renderer and the local
            // NetDisplayScene use the same ID.
            int lSceneID = NextSceneID;

            NetDisplayMessage cAddSceneMessage = new NetDisplayMessage();
            cAddSceneMessage.MessageID = NextMessageID;
            cAddSceneMessage.AddScene(lSceneID);
            PushMessage(cAddSceneMessage);

            // The local scene is built after the message is pushed. It is added to Scenes under
            // its SyncRoot because other threads may enumerate Scenes.
            cScene = new NetDisplayScene();
            cScene.ID = lSceneID;
            lock (Scenes.SyncRoot)
            {
                Scenes.Add(cScene);
            }

            // OnSceneCreated runs last, when the scene is already in Scenes.
            cScene.OnSceneCreated();

            // The return value is the AddScene message ID; the scene itself comes back through
            // cScene.
            return cAddSceneMessage.MessageID;
        } // int AddScene

        /// <summary>
        /// Order matters here. Effects stop updating and release their groups before attachments
        /// are broken, and objects are detached before they leave the lists. The RemoveScene
        /// message goes out only after the local object lists are emptied, and OnSceneDestroyed is
        /// raised last, after the scene has left Scenes.
        /// </summary>
        public override int RemoveScene(NetDisplayScene cScene)
        {
            // Tell the effects manager we're not updating anymore
            cScene.SpecialEffectsManager.EndUpdating();

            // Tell the effects manager there's no more client scripting effect groups
            // which might add children to our objects
            cScene.SpecialEffectsManager.ShutdownGroups();

            // First, we have to remove attachment links between objects in the scene. Any other
            // links are SEF-managed and should be shut down via ShutdownGroups. After that,
            // remove the objects from our local list and from the scene.
            lock (Objects.SyncRoot)
            {
                foreach (NetDisplayObject cObject in cScene.Objects)
                {
                    // Each object is attached to itself with the default attach point and an
                    // identity offset. This sends one AttachObject message per object, all before
                    // RemoveScene.
                    AttachObject(cObject, cObject, default(NWN2_Attach), RHMatrix.Identity);
                }

                foreach (NetDisplayObject cObject in cScene.Objects)
                {
                    // A separate loop keeps the first loop's enumeration of cScene.Objects
                    // undisturbed; here only the manager-wide Objects list is changed.
                    Objects.Remove(cObject);
                }
            }

            // Now tell the scene to remove all objects...
            lock (cScene.Objects.SyncRoot)
            {
                // Cleared under the scene list's own lock, which is taken after the Objects lock
                // has been released.
                cScene.Objects.Clear();
            }
            NetDisplayMessage cRemoveSceneMessage = new NetDisplayMessage();
            cRemoveSceneMessage.MessageID = NextMessageID;
            cRemoveSceneMessage.RemoveScene(cScene.ID);
            // The ID this method returns is the RemoveScene message's, not one of the AttachObject
            // messages sent above.
            PushMessage(cRemoveSceneMessage);

            // Now tell the scene to remove itself
            lock (Scenes.SyncRoot)
            {
                Scenes.Remove(cScene);
            }

            cScene.OnSceneDestroyed();

            return cRemoveSceneMessage.MessageID;
        } // int RemoveScene
        #endregion
        #region Window Messages
        /// <summary>
        /// The window object is filled in locally with the scene and handle. windowId is only
        /// passed to the renderer and is not stored on cWindow.
        /// </summary>
        public override int OpenWindow(IntPtr cHandle, NetDisplayScene cScene, int windowId, out NetDisplayWindow cWindow)
        {
            cWindow = new NetDisplayWindow();
            cWindow.Scene = cScene;
            cWindow.Handle = cHandle;

            NetDisplayMessage cOpenWindowMessage = new NetDisplayMessage();
            cOpenWindowMessage.MessageID = NextMessageID;
            cOpenWindowMessage.OpenWindow(cHandle, cScene.ID, windowId);
            PushMessage(cOpenWindowMessage);

            // Whether this is the first window on the scene is decided by scanning the existing
            // windows before the new one is added. With windows on scenes A and B open, opening a
            // second window on A finds A and leaves bFirstWindow false.
            bool bFirstWindow = true;
            lock (Windows.SyncRoot)
            {
                foreach (NetDisplayWindow cOldWindow in Windows)
                {
                    if (cOldWindow.Scene == cScene)
                    {
                        bFirstWindow = false;
                        break;
                    }
                }

                Windows.Add(cWindow);
            }

            if (bFirstWindow)
            {
                // Raised outside the Windows lock, so scene handlers do not run while that lock is
                // held.
                cScene.OnSceneFirstWindowOpened();
            }

            return cOpenWindowMessage.MessageID;
        } // int OpenWindow

        /// <summary>
        /// Sends the close by handle and drops the window from Windows; no scene event is raised
        /// when the last window of a scene closes. CloseConnection relies on this removal to end
        /// its loop over Windows[0].
        /// </summary>
        public override int CloseWindow(NetDisplayWindow cWindow)
        {
            NetDisplayMessage cCloseWindowMessage = new NetDisplayMessage();
            cCloseWindowMessage.MessageID = NextMessageID;
            cCloseWindowMessage.CloseWindow(cWindow.Handle);
            PushMessage(cCloseWindowMessage);

            lock (Windows.SyncRoot)
            {
                Windows.Remove(cWindow);
            }

            return cCloseWindowMessage.MessageID;
        } // int CloseWindow
        #endregion
        #region Object Messages
        /// <summary>
        /// Fire-and-forget: it builds the message, sends it and returns its ID. Unlike AddScene, no
        /// local list is updated here.
        /// </summary>
        public override int AddObjects(NetDisplayScene cScene, NetDisplayObjectCollection cObjects)
        {
            NetDisplayMessage cAddObjectsMessage = new NetDisplayMessage();
            cAddObjectsMessage.MessageID = NextMessageID;
            cAddObjectsMessage.AddObjects(cObjects, cScene.ID);
            PushMessage(cAddObjectsMessage);

            return cAddObjectsMessage.MessageID;
        } // int AddObjects

        /// <summary>
        /// Single-object form of AddObjects. The object is tied to the scene only by the scene ID
        /// written into the message.
        /// </summary>
        public override int AddObject(NetDisplayScene cScene, NetDisplayObject cObject)
        {
            NetDisplayMessage cAddObjectMessage = new NetDisplayMessage();
            cAddObjectMessage.MessageID = NextMessageID;
            cAddObjectMessage.AddObject(cObject, cScene.ID);
            PushMessage(cAddObjectMessage);

            return cAddObjectMessage.MessageID;
        } // int AddObject

        /// <summary>
        /// Affects only the renderer side; the manager's Objects list is left unchanged.
        /// </summary>
        public override int RemoveObjects(NetDisplayObjectCollection cObjects)
        {
            NetDisplayMessage cRemoveObjectsMessage = new NetDisplayMessage();
            cRemoveObjectsMessage.MessageID = NextMessageID;
            cRemoveObjectsMessage.RemoveObjects(cObjects);
            PushMessage(cRemoveObjectsMessage);

            return cRemoveObjectsMessage.MessageID;
        } // int RemoveObjects

        /// <summary>
        /// Single-object form of RemoveObjects, with the same renderer-only effect.
        /// </summary>
        public override int RemoveObject(NetDisplayObject cObject)
        {
            NetDisplayMessage cRemoveObjectMessage = new NetDisplayMessage();
            cRemoveObjectMessage.MessageID = NextMessageID;
            cRemoveObjectMessage.RemoveObject(cObject);
            PushMessage(cRemoveObjectMessage);

            return cRemoveObjectMessage.MessageID;
        } // int RemoveObject

        public override int ShowObjects(NetDisplayObjectCollection cObjects,
                               bool bPart, NWN2_GameModelEnums.NWN2_BodyPieceSlot ePartNumber)
        {
            // This affects rendering only; it does not trigger an UpdateObject
            NetDisplayMessage cShowObjMessage = new NetDisplayMessage();
            cShowObjMessage.MessageID = NextMessageID;
            // bPart and ePartNumber are passed through unchanged to the message encoder.
            cShowObjMessage.ShowObjects(cObjects, bPart, ePartNumber);
            PushMessage(cShowObjMessage);

            return cShowObjMessage.MessageID;
        } // int ShowObjects

        public override int HideObjects(NetDisplayObjectCollection cObjects,
                               bool bPart, NWN2_GameModelEnums.NWN2_BodyPieceSlot ePartNumber)
        {
            // This affects rendering only; it does not trigger an UpdateObject
            NetDisplayMessage cHideObjMessage = new NetDisplayMessage();
            cHideObjMessage.MessageID = NextMessageID;
            // Mirrors ShowObjects with the same part arguments.
            cHideObjMessage.HideObjects(cObjects, bPart, ePartNumber);
            PushMessage(cHideObjMessage);

            return cHideObjMessage.MessageID;
        } // int HideObjects

        /// <summary>
        /// Only objects whose UserIndex is 0 are sent. From three objects with UserIndex 0, 2 and
        /// 0, the first and third are selected. If every object has a nonzero UserIndex, a Select
        /// with an empty collection is still sent.
        /// </summary>
        public override int Select(NetDisplayScene cScene, NetDisplayObjectCollection cObjects)
        {
            // Make sure none of these objects are marked as part of a group
            NetDisplayObjectCollection cNonGroupObjects = new NetDisplayObjectCollection();
            foreach (NetDisplayObject cObject in cObjects)
            {
                if (cObject.UserIndex == 0)
                {
                    cNonGroupObjects.Add(cObject);
                }
            } // foreach NetDisplayObject

            NetDisplayMessage cSelectMessage = new NetDisplayMessage();
            cSelectMessage.MessageID = NextMessageID;
            cSelectMessage.Select(cScene, cNonGroupObjects);
            PushMessage(cSelectMessage);

            return cSelectMessage.MessageID;

        } // int Select

        /// <summary>
        /// Any PickResults message that arrives later reaches PickResultsMessageReceived when the
        /// queue is drained; this method returns only the message ID.
        /// </summary>
        public override int Pick(NetDisplayWindow cWindow, int iX, int iY, bool bReturnAll)
        {
            NetDisplayMessage cPickMessage = new NetDisplayMessage();
            cPickMessage.MessageID = NextMessageID;
            cPickMessage.Pick(cWindow, iX, iY, bReturnAll);
            PushMessage(cPickMessage);

            return cPickMessage.MessageID;
        } // int Pick

        /// <summary>
        /// The window's current settings are encoded at call time; later changes to cWindow need
        /// another call.
        /// </summary>
        public override int SetWindowProperty(NetDisplayWindow cWindow)
        {
            // MessageType = NETDISPLAY_SETWINDOWPROPERTY
            NetDisplayMessage cSetPropertyMessage = new NetDisplayMessage();
            cSetPropertyMessage.MessageID = NextMessageID;
            cSetPropertyMessage.SetWindowProperty(cWindow);
            PushMessage(cSetPropertyMessage);

            return cSetPropertyMessage.MessageID;
        } // int SetWindowProperty

        /// <summary>
        /// A ray pick expressed in world space, unlike Pick, which uses window pixel coordinates.
        /// </summary>
        public override int PickRay(NetDisplayWindow cWindow, Vector3 cOrigin, Vector3 cDirection)
        {
            // MessageType = NETDISPLAY_PICKRAY
            NetDisplayMessage cPickRayMessage = new NetDisplayMessage();
            cPickRayMessage.MessageID = NextMessageID;
            cPickRayMessage.PickRay(cWindow, cOrigin, cDirection);
            PushMessage(cPickRayMessage);

            return cPickRayMessage.MessageID;
        } // int PickRay

        /// <summary>
        /// cMin and cMax are forwarded as given; nothing here orders or validates the corners.
        /// </summary>
        public override int PickScreenRect(NetDisplayWindow cWindow, Point cMin, Point cMax)
        {
            // MessageType = NETDISPLAY_PICKRECT
            NetDisplayMessage cPickRectMessage = new NetDisplayMessage();
            cPickRectMessage.MessageID = NextMessageID;
            cPickRectMessage.PickScreenRect(cWindow, cMin, cMax);
            PushMessage(cPickRectMessage);

            return cPickRectMessage.MessageID;
        } // int PickRect

        /// <summary>
        /// Blocking, like MoveObjects, TerrainModify and TerrainUndo. The locks are taken before
        /// the message is built and sent, so Update cannot dispatch the ack first. The call then
        /// waits up to DefaultTimeout for a MoveSelectionAck with this ID.
        /// </summary>
        public override int MoveSelection(NetDisplayScene cScene,
                                 ChangeType eType, bool bSnap, Vector3 cAmount)
        {
            //////////////////////////////////////////////////////
            // NOTE: MoveSelection is a blocking call
            /////////////////////////////////////////////////////
            byte[] cMessage = null;

            BeginSynchronizedOperation();

            NetDisplayMessage cMoveSelMessage = new NetDisplayMessage();
            cMoveSelMessage.MessageID = NextMessageID;
            cMoveSelMessage.MoveSelection(cScene, eType, bSnap, cAmount);
            PushMessage(cMoveSelMessage);
            int lMessageID = cMoveSelMessage.MessageID;

            // The ack's bytes land in cMessage and are not read further, because the ack already
            // went to MoveSelectionAckMessageReceived during the wait. The method returns the same
            // ID whether or not the ack arrived.
            WaitForMessageSynchronous(NetDisplayMessageType.MoveSelectionAck, out cMessage, lMessageID);

            EndSynchronizedOperation();

          return lMessageID;
        } // int MoveSelection

        /// <summary>
        /// Same blocking pattern as MoveSelection, but sending is delegated to SendMoveObjects so
        /// that the hooked-child filtering applies.
        /// </summary>
        public override int MoveObjects(NetDisplayObjectCollection cObjects,
                               ChangeType eType, bool bSnap, Vector3 cAmount)
        {
            //////////////////////////////////////////////////////
            // NOTE: MoveObjects is a blocking call
            /////////////////////////////////////////////////////
            byte[] cMessage = null;

            BeginSynchronizedOperation();

            // SendMoveObjects runs with both locks held; it is public and can also be called
            // directly for a move that does not wait.
            int lMessageID = SendMoveObjects(cObjects, eType, bSnap, cAmount);

            WaitForMessageSynchronous(NetDisplayMessageType.MoveObjectsAck, out cMessage, lMessageID);

            EndSynchronizedOperation();

            return lMessageID;
        } // int MoveObjects


        /// <summary>
        /// This method sends the move objects messages to the renderer
        /// </summary>
        public int SendMoveObjects(NetDisplayObjectCollection cObjects,
                                           ChangeType eType, bool bSnap, Vector3 cAmount)
        {
            // I know this seems ridiculous, but it saves a ton of work on the renderer side
            // ... It turns this from an n^2 complexity op to a linear op when doing large
            // selections on the editor side.
            ///////////
            // Get rid of hooked chilrden, we do not want to move them directly
            NetDisplayObjectCollection cHostPoints;

            // No need for all this if it is just one object
            if (cObjects.Count > 1)
            {
                // For more than one object, an object is dropped when its HookedToID names another
                // member of the same collection. For example, A (ID 1, unhooked), B (ID 2,
                // HookedToID 1) and C (ID 3, HookedToID 5) leave A and C: B's host is being moved,
                // while C's host is not in the set.
                cHostPoints = new NetDisplayObjectCollection();
                foreach (NetDisplayObject cObject in cObjects)
                {
                    if (cObject.HookedToID == -1 ||
                        !CollectionContainsID(cObjects, cObject.HookedToID))
                    {
                        // Treat it as if it was not even hooked
                        cHostPoints.Add(cObject);
                    }
                    //else we cannot add this object to our cHostPoints vector!
                }
            } // cObjects.Count > 1
            else
            {
                // A single object is sent as it is, even if hooked, and the caller's own
                // collection, not a new one, goes to the encoder.
                cHostPoints = cObjects;
            }
            //////

            // Finally, move the objects
            NetDisplayMessage cMoveObjMessage = new NetDisplayMessage();
            cMoveObjMessage.MessageID = NextMessageID;
            cMoveObjMessage.MoveObjects(cHostPoints, eType, bSnap, cAmount);
            PushMessage(cMoveObjMessage);

            return cMoveObjMessage.MessageID;
        }

        /// <summary>
        /// A linear scan by ID, so the filter above does one full scan per input object.
        /// </summary>
        private bool CollectionContainsID(NetDisplayObjectCollection collection, int id)
        {
            // This looks for id among the members' ID values.
            for (int i = 0; i < collection.Count; ++i)
            {
                // Compares IDs only, so two distinct objects carrying the same ID count as a
                // match.
                if (collection[i].ID == id)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Unlike MoveSelection, rotating the selection does not block; the ID is returned without
        /// waiting.
        /// </summary>
        public override int RotateSelection(NetDisplayScene cScene,
                                   ChangeType eType, RHQuaternion qAmount)
        {
            NetDisplayMessage cRotSelMessage = new NetDisplayMessage();
            cRotSelMessage.MessageID = NextMessageID;
            cRotSelMessage.RotateSelection(cScene, eType, qAmount);
            PushMessage(cRotSelMessage);

            return cRotSelMessage.MessageID;
        } // int RotateSelection

        /// <summary>
        /// Rotations are sent without the hooked-child filtering that SendMoveObjects applies to
        /// moves.
        /// </summary>
        public override int RotateObjects(NetDisplayObjectCollection cObjects,
                                 ChangeType eType, RHQuaternion qAmount)
        {
            NetDisplayMessage cRotObjMessage = new NetDisplayMessage();
            cRotObjMessage.MessageID = NextMessageID;
            cRotObjMessage.RotateObjects(cObjects, eType, qAmount);
            PushMessage(cRotObjMessage);

            return cRotObjMessage.MessageID;
        } // int RotateObjects

        /// <summary>
        /// No answer is awaited here; the caller gets only the message ID.
        /// </summary>
        public override int TestIsValidWalkmeshLocation(NetDisplayObject cObject)
        {
            NetDisplayMessage cTestMessage = new NetDisplayMessage();
            cTestMessage.MessageID = NextMessageID;
            cTestMessage.IsValidWalkmeshLocation(cObject);
            PushMessage(cTestMessage);

            return cTestMessage.MessageID;
        }

        /// <summary>
        /// The camera is addressed by the window's handle, not by the window object.
        /// </summary>
        public override int MoveCamera(NetDisplayWindow cWindow,
                              ChangeType eType, Vector3 cAmount)
        {
            // MessageType = NETDISPLAY_MOVECAMERA
            NetDisplayMessage cMoveCamMessage = new NetDisplayMessage();
            cMoveCamMessage.MessageID = NextMessageID;
            cMoveCamMessage.MoveCamera(cWindow.Handle, eType, cAmount);
            PushMessage(cMoveCamMessage);

            return cMoveCamMessage.MessageID;
        } // int MoveCamera

        /// <summary>
        /// Uses the same handle-based addressing as MoveCamera.
        /// </summary>
        public override int RotateCamera(NetDisplayWindow cWindow,
                                ChangeType eType, RHQuaternion qAmount)
        {
            NetDisplayMessage cRotCamMessage = new NetDisplayMessage();
            cRotCamMessage.MessageID = NextMessageID;
            cRotCamMessage.RotateCamera(cWindow.Handle, eType, qAmount);
            PushMessage(cRotCamMessage);

            return cRotCamMessage.MessageID;
        } // int RotateCamera

        /// <summary>
        /// The animation ID, loop flag and playback flags are forwarded as given for every object
        /// in the collection.
        /// </summary>
        public override int AnimateObjects(NetDisplayObjectCollection cObjects,
                                  int iAnimationID, bool bLoop,
                                  NWN2_AnimPlaybackFlags eFlags)
        {
            NetDisplayMessage cAnimObjMessage = new NetDisplayMessage();
            cAnimObjMessage.MessageID = NextMessageID;
            cAnimObjMessage.AnimateObjects(cObjects, iAnimationID, bLoop, eFlags);
            PushMessage(cAnimObjMessage);

            return cAnimObjMessage.MessageID;
        } // int AnimateObjects

        /// <summary>
        /// Sets one stance for all objects in the collection with a single message.
        /// </summary>
        public override int SetAnimationStance(NetDisplayObjectCollection cObjects,
                                      NWN2_AnimationStance eStance)
        {
            NetDisplayMessage cStanceMessage = new NetDisplayMessage();
            cStanceMessage.MessageID = NextMessageID;
            cStanceMessage.SetAnimationStance(cObjects, eStance);
            PushMessage(cStanceMessage);

            return cStanceMessage.MessageID;
        } // int SetAnimationStance

        /// <summary>
        /// The file name is sent as a string; it is not checked or opened here.
        /// </summary>
        public override int LoadAnimationForAnimatable(NetDisplayObjectCollection cObjects,
                                              NWN2_GameModelEnums.NWN2_AnimatableSlot eSlot,
                                              NWN2_AnimType eAnim,
                                              string sFilename)
        {
            NetDisplayMessage cAnimMessage = new NetDisplayMessage();
            cAnimMessage.MessageID = NextMessageID;
            cAnimMessage.LoadAnimationForAnimatable(cObjects, eSlot, eAnim, sFilename);
            PushMessage(cAnimMessage);

            return cAnimMessage.MessageID;
        } // int LoadAnimationForAnimatable

        /// <summary>
        /// Light settings are encoded from cLight at call time, so later edits need another call.
        /// </summary>
        public override int LightParameters(NetDisplayScene cScene, NetDisplayLight cLight)
        {
            NetDisplayMessage cLightParams = new NetDisplayMessage();
            cLightParams.MessageID = NextMessageID;
            cLightParams.LightParameters(cScene, cLight);
            PushMessage(cLightParams);

            return cLightParams.MessageID;
        } // int LightParameters

        /// <summary>
        /// Same pattern for sound emitters within a scene.
        /// </summary>
        public override int SoundParameters(NetDisplayScene cScene, NetDisplaySound cSound)
        {
            NetDisplayMessage cSoundParams = new NetDisplayMessage();
            cSoundParams.MessageID = NextMessageID;
            cSoundParams.SoundParameters(cScene, cSound);
            PushMessage(cSoundParams);

            return cSoundParams.MessageID;
        } // int SoundParameters

        /// <summary>
        /// Scene-wide sound settings, read from cScene when the message is built.
        /// </summary>
        public override int SceneSoundParameters(NetDisplayScene cScene)
        {
            NetDisplayMessage cSceneSoundParams = new NetDisplayMessage();
            cSceneSoundParams.MessageID = NextMessageID;
            cSceneSoundParams.SceneSoundParameters(cScene);
            PushMessage(cSceneSoundParams);

            return cSceneSoundParams.MessageID;
        } // int SceneSoundParameters

        /// <summary>
        /// Sphere settings are encoded from cSphere at call time.
        /// </summary>
        public override int SphereParameters(NetDisplayScene cScene, NetDisplaySphere cSphere)
        {
            NetDisplayMessage cSphereParams = new NetDisplayMessage();
            cSphereParams.MessageID = NextMessageID;
            cSphereParams.SphereParameters(cScene, cSphere);
            PushMessage(cSphereParams);

            return cSphereParams.MessageID;
        } // int SphereParameters

        /// <summary>
        /// Any TerrainParametersAck is dispatched to TerrainParametersAckMessageReceived when the
        /// queue is drained; this call does not wait.
        /// </summary>
        public override int TerrainParameters(NetDisplayScene cScene, int iWidth, int iHeight,
                                     int iDivisionsPerTile, bool bInterior, string sPath)
        {
            NetDisplayMessage cTerrainParams = new NetDisplayMessage();
            cTerrainParams.MessageID = NextMessageID;
            cTerrainParams.TerrainParameters(cScene, iWidth, iHeight,
                                             iDivisionsPerTile, bInterior, sPath);
            PushMessage(cTerrainParams);

            return cTerrainParams.MessageID;
        } // int TerrainParameters

        /// <summary>
        /// iSave and bForceSave are forwarded unchanged. Completion, if signalled, arrives as a
        /// TerrainIOAck for TerrainIOAckMessageReceived.
        /// </summary>
        public override int TerrainIO(NetDisplayScene cScene, int iSave,
                             bool bForceSave, bool bInterior, string sPath)
        {
            NetDisplayMessage cIOMessage = new NetDisplayMessage();
            cIOMessage.MessageID = NextMessageID;
            cIOMessage.TerrainIO(cScene, iSave, bForceSave, bInterior, sPath);

            PushMessage(cIOMessage);

            return cIOMessage.MessageID;
        } // int TerrainIO

        /// <summary>
        /// Results come back as TerrainPickResults through TerrainPickResultsMessageReceived.
        /// </summary>
        public override int TerrainPick(NetDisplayWindow cWindow, int iX, int iY)
        {
            NetDisplayMessage cTerrainPick = new NetDisplayMessage();
            cTerrainPick.MessageID = NextMessageID;
            cTerrainPick.TerrainPick(cWindow, iX, iY);
            PushMessage(cTerrainPick);

            return cTerrainPick.MessageID;
        } // int TerrainPick

        /// <summary>
        /// Any TerrainSelectResults reply is routed to TerrainSelectResultsMessageReceived.
        /// </summary>
        public override int TerrainSelection(NetDisplayScene cScene, Vector3 cPosition)
        {
            NetDisplayMessage cTerrainSel = new NetDisplayMessage();
            cTerrainSel.MessageID = NextMessageID;
            cTerrainSel.TerrainSelection(cScene, cPosition);
            PushMessage(cTerrainSel);

            return cTerrainSel.MessageID;
        } // int TerrainSelection

        /// <summary>
        /// All brush settings are forwarded as given, including the position;
        /// TerrainBrushKeepPrevPosition is the variant that omits it.
        /// </summary>
        public override int TerrainBrush(NetDisplayScene cScene, int iCursorOnOff, int iSelectionOnOff,
                                Vector3 cPosition, float fInnerRadius, float fOuterRadius,
                                float fValue, float fValue2, int iColor, int iCursorColor,
                                string sTexture, TerrainModificationType eType)
        {
            NetDisplayMessage cBrushMessage = new NetDisplayMessage();
            cBrushMessage.MessageID = NextMessageID;
            cBrushMessage.TerrainBrush(cScene, iCursorOnOff, iSelectionOnOff,
                                       cPosition, fInnerRadius, fOuterRadius,
                                       fValue, fValue2, iColor, iCursorColor, sTexture, eType);
            PushMessage(cBrushMessage);

            return cBrushMessage.MessageID;
        } // int TerrainBrush

        /// <summary>
        /// Same as TerrainBrush without a position argument, so the message carries no new
        /// position.
        /// </summary>
        public override int TerrainBrushKeepPrevPosition(NetDisplayScene cScene, int iCursorOnOff, int iSelectionOnOff,
                                       float fInnerRadius, float fOuterRadius,
                                       float fValue, float fValue2, int iColor, int iCursorColor,
                                       string sTexture, TerrainModificationType eType)
        {
            NetDisplayMessage cBrushMessage = new NetDisplayMessage();
            cBrushMessage.MessageID = NextMessageID;
            cBrushMessage.TerrainBrushKeepPrevPosition(cScene, iCursorOnOff, iSelectionOnOff,
                                                       fInnerRadius, fOuterRadius,
                                                       fValue, fValue2, iColor, iCursorColor, sTexture, eType);
            PushMessage(cBrushMessage);

            return cBrushMessage.MessageID;
        } // int TerrainBrushKeepPrevPosition

        /// <summary>
        /// Six texture names for the single tile at iTileX, iTileY go out in one message.
        /// </summary>
        public override int TerrainTexture(NetDisplayScene cScene, int iTileX, int iTileY,
                                  string sTexture1, string sTexture2, string sTexture3,
                                  string sTexture4, string sTexture5, string sTexture6)
        {
            NetDisplayMessage cTextureMessage = new NetDisplayMessage();
            cTextureMessage.MessageID = NextMessageID;
            cTextureMessage.TerrainTexture(cScene, iTileX, iTileY,
                                           sTexture1, sTexture2, sTexture3,
                                           sTexture4, sTexture5, sTexture6);
            PushMessage(cTextureMessage);

            return cTextureMessage.MessageID;

        } // int TerrainTexture

        /// <summary>
        /// Both names are forwarded as strings; no check is made here that sTextureOld is in use.
        /// </summary>
        public override int TerrainTextureReplace(NetDisplayScene cScene, string sTextureOld, string sTextureNew)
        {
            NetDisplayMessage cReplaceMessage = new NetDisplayMessage();
            cReplaceMessage.MessageID = NextMessageID;
            cReplaceMessage.TerrainTextureReplace(cScene, sTextureOld, sTextureNew);
            PushMessage(cReplaceMessage);

            return cReplaceMessage.MessageID;
        } // int TerrainTextureReplace

        /// <summary>
        /// Blocking: takes both locks, sends, waits up to DefaultTimeout for a TerrainModifyAck
        /// with this ID, then releases. The ID is returned whether or not the ack arrived.
        /// </summary>
        public override int TerrainModify(NetDisplayScene cScene, TerrainModificationType eType, int iTextureID)
        {
            // NOTE: TerrainModify is a blocking call
            //////////////////////////////////////////////////////////////////////////////////
            byte[] cMessage = null;

            BeginSynchronizedOperation();

            NetDisplayMessage cModMessage = new NetDisplayMessage();
            cModMessage.MessageID = NextMessageID;
            cModMessage.TerrainModify(cScene, eType, iTextureID);
            PushMessage(cModMessage);
            int lMessageID = cModMessage.MessageID;

            WaitForMessageSynchronous(NetDisplayMessageType.TerrainModifyAck, out cMessage, lMessageID);

            EndSynchronizedOperation();

            return lMessageID;
        } // int TerrainModify

        /// <summary>
        /// Fire-and-forget, unlike TerrainModify.
        /// </summary>
        public override int TerrainFlatten(NetDisplayScene cScene)
        {
            NetDisplayMessage cFlattenMessage = new NetDisplayMessage();
            cFlattenMessage.MessageID = NextMessageID;
            cFlattenMessage.TerrainFlatten(cScene);

            PushMessage(cFlattenMessage);

            return cFlattenMessage.MessageID;
        } // int TerrainFlatten

        /// <summary>
        /// bOutdoorsToIndoors picks the direction; the area size and default tile go with it
        /// unchanged.
        /// </summary>
        public override int TerrainConvert(NetDisplayScene cScene, bool bOutdoorsToIndoors,
                                  int iAreaSizeX, int iAreaSizeY, string sDefaultTile)
        {
            NetDisplayMessage cConvertMessage = new NetDisplayMessage();
            cConvertMessage.MessageID = NextMessageID;
            cConvertMessage.TerrainConvert(cScene, bOutdoorsToIndoors,
                                           iAreaSizeX, iAreaSizeY, sDefaultTile);
            PushMessage(cConvertMessage);

            return cConvertMessage.MessageID;
        } // int TerrainConvert

        /// <summary>
        /// Blocking in the same way as TerrainModify. The TerrainUndoAck it waits for is dispatched
        /// to TerrainUndoMessageReceived.
        /// </summary>
        public override int TerrainUndo(NetDisplayScene cScene, bool bRecordState, bool bRedo)
        {
            // NOTE: TerrainUndo is a blocking call
            //////////////////////////////////////////////////////////////////////////////////
            byte[] cMessage = null;
            BeginSynchronizedOperation();

            NetDisplayMessage cUndoMessage = new NetDisplayMessage();
            cUndoMessage.MessageID = NextMessageID;
            cUndoMessage.TerrainUndo(cScene, bRecordState, bRedo);
            PushMessage(cUndoMessage);
            int lMessageID = cUndoMessage.MessageID;

            WaitForMessageSynchronous(NetDisplayMessageType.TerrainUndoAck, out cMessage, lMessageID);

            EndSynchronizedOperation();

            return lMessageID;
        } // int TerrainUndo

        /// <summary>
        /// The vertex collection is encoded when the call is made; later edits to cVertices need
        /// another update.
        /// </summary>
        public override int PolygonUpdate(NetDisplayPolygon cPoly, Vector3Collection cVertices)
        {
            NetDisplayMessage cPolyMessage = new NetDisplayMessage();
            cPolyMessage.MessageID = NextMessageID;
            cPolyMessage.PolygonUpdate(cPoly, cVertices);
            PushMessage(cPolyMessage);

            return cPolyMessage.MessageID;
        } // int PolygonUpdate

        /// <summary>
        /// Scale is sent as a vector, so each axis can differ.
        /// </summary>
        public override int SetObjectScale(NetDisplayObject cObject, Vector3 vScale)
        {
            NetDisplayMessage cScaleMessage = new NetDisplayMessage();
            cScaleMessage.MessageID = NextMessageID;
            cScaleMessage.SetObjectScale(cObject, vScale);
            PushMessage(cScaleMessage);

            return cScaleMessage.MessageID;
        }

        /// <summary>
        /// Integer overload; the float overload below sends the same option with a float value.
        /// </summary>
        public override int GraphicsOptions(ManagedElectron.GraphicsOptions.NWN2_GraphicsOptionsSelector eOption,
                                   int iNewValue)
        {
            NetDisplayMessage cIntOptsMessage = new NetDisplayMessage();
            cIntOptsMessage.MessageID = NextMessageID;
            cIntOptsMessage.GraphicsOptions(eOption, iNewValue);
            PushMessage(cIntOptsMessage);

            return cIntOptsMessage.MessageID;
        } // int GraphicsOptions (int)

        /// <summary>
        /// Float overload of GraphicsOptions.
        /// </summary>
        public override int GraphicsOptions(ManagedElectron.GraphicsOptions.NWN2_GraphicsOptionsSelector eOption, float fNewValue)
        {
            NetDisplayMessage cFloatOptsMessage = new NetDisplayMessage();
            cFloatOptsMessage.MessageID = NextMessageID;
            cFloatOptsMessage.GraphicsOptions(eOption, fNewValue);
            PushMessage(cFloatOptsMessage);

            return cFloatOptsMessage.MessageID;
        } // int GraphicsOptions (float)

        /// <summary>
        /// cParams is forwarded unchanged, with no checking here against eOption.
        /// </summary>
        public override int SceneOptions(NetDisplayScene cScene,
                                ManagedElectron.GraphicsOptions.NWN2_SceneOptionsSelector eOption, params object[] cParams)
        {
            // This will affect the entire scene
            NetDisplayMessage cSceneMessage = new NetDisplayMessage();
            cSceneMessage.MessageID = NextMessageID;
            cSceneMessage.SceneOptions(cScene, eOption, cParams);
            PushMessage(cSceneMessage);


            return cSceneMessage.MessageID;
        } // int SceneOptions

        /// <summary>
        /// iDirection and sName are passed through as given.
        /// </summary>
        public override int SkyRingParameters(NetDisplayScene cScene, int iDirection, string sName)
        {
            NetDisplayMessage cRingMessage = new NetDisplayMessage();
            cRingMessage.MessageID = NextMessageID;
            cRingMessage.SkyRingParameters(cScene, iDirection, sName);
            PushMessage(cRingMessage);

            return cRingMessage.MessageID;
        }

        /// <summary>
        /// Stage values are read from cStage when the message is built.
        /// </summary>
        public override int DayNightStageParameters(NetDisplayScene cScene, DayNightStage cStage)
        {
            NetDisplayMessage cStageMessage = new NetDisplayMessage();
            cStageMessage.MessageID = NextMessageID;
            cStageMessage.DayNightStageParameters(cScene, cStage);
            PushMessage(cStageMessage);

            return cStageMessage.MessageID;
        }

        /// <summary>
        /// The effect parameter calls that follow all share this shape: a parameter type plus a
        /// params array passed straight to the encoder.
        /// </summary>
        public override int VisualEffectParameters(NetDisplayVisualEffect cEffect,
                                      NWN2_VisualEffectParameterType eType, params object[] cParams)
        {
            NetDisplayMessage cVisualMessage = new NetDisplayMessage();
            cVisualMessage.MessageID = NextMessageID;
            cVisualMessage.VisualEffectParameters(cEffect, eType, cParams);
            PushMessage(cVisualMessage);

            return cVisualMessage.MessageID;
        } // int VisualEffectParameters

        /// <summary>
        /// Same parameter pattern for particle systems.
        /// </summary>
        public override int ParticleSystemParameters(NetDisplayParticleSystem cSystem,
                                        NWN2_ParticleSystemParameterType eType, params object[] cParams)
        {
            NetDisplayMessage cParticleMessage = new NetDisplayMessage();
            cParticleMessage.MessageID = NextMessageID;
            cParticleMessage.ParticleSystemParameters(cSystem, eType, cParams);
            PushMessage(cParticleMessage);

            return cParticleMessage.MessageID;
        } // int ParticleSystemParameters

        /// <summary>
        /// Same parameter pattern for line particle systems.
        /// </summary>
        public override int LineParticleSystemParameters(NetDisplayLineParticleSystem cSystem,
                                            NWN2_LineParticleSystemParameterType eType, params object[] cParams)
        {
            NetDisplayMessage cParticleMessage = new NetDisplayMessage();
            cParticleMessage.MessageID = NextMessageID;
            cParticleMessage.LineParticleSystemParameters(cSystem, eType, cParams);
            PushMessage(cParticleMessage);

            return cParticleMessage.MessageID;
        } // int LineParticleSystemParameters

        /// <summary>
        /// Same parameter pattern for billboards.
        /// </summary>
        public override int BillboardParameters(NetDisplayBillboard cBillboard,
                                   NWN2_BillboardParameterType eType, params object[] cParams)
        {
            NetDisplayMessage cBillboardMessage = new NetDisplayMessage();
            cBillboardMessage.MessageID = NextMessageID;
            cBillboardMessage.BillboardParameters(cBillboard, eType, cParams);
            PushMessage(cBillboardMessage);

            return cBillboardMessage.MessageID;
        } // int BillboardParameters

        /// <summary>
        /// Same parameter pattern for lightning.
        /// </summary>
        public override int LightningParameters(NetDisplayLightning cLightning,
                                   NWN2_LightningParameterType eType, params object[] cParams)
        {
            NetDisplayMessage cLightningMessage = new NetDisplayMessage();
            cLightningMessage.MessageID = NextMessageID;
            cLightningMessage.LightningParameters(cLightning, eType, cParams);
            PushMessage(cLightningMessage);

            return cLightningMessage.MessageID;
        } // int LightningParameters

        /// <summary>
        /// Same parameter pattern for beams.
        /// </summary>
        public override int BeamParameters(NetDisplayBeam cBeam, NWN2_BeamParameterType eType, params object[] cParams)
        {
            NetDisplayMessage cBeamMessage = new NetDisplayMessage();
            cBeamMessage.MessageID = NextMessageID;
            cBeamMessage.BeamParameters(cBeam, eType, cParams);
            PushMessage(cBeamMessage);

            return cBeamMessage.MessageID;
        } // int BeamParameters

        /// <summary>
        /// Same parameter pattern for trails.
        /// </summary>
        public override int TrailParameters(NetDisplayTrail cTrail,
                               NWN2_TrailParameterType eType, params object[] cParams)
        {
            NetDisplayMessage cTrailMessage = new NetDisplayMessage();
            cTrailMessage.MessageID = NextMessageID;
            cTrailMessage.TrailParameters(cTrail, eType, cParams);
            PushMessage(cTrailMessage);

            return cTrailMessage.MessageID;
        } // int TrailParameters

        /// <summary>
        /// Same parameter pattern for projected textures.
        /// </summary>
        public override int ProjectedTextureParameters(NetDisplayProjectedTexture cPT,
                                          NWN2_ProjectedTextureParameterType eType, params object[] cParams)
        {
            NetDisplayMessage cPTMessage = new NetDisplayMessage();
            cPTMessage.MessageID = NextMessageID;
            cPTMessage.ProjectedTextureParameters(cPT, eType, cParams);
            PushMessage(cPTMessage);

            return cPTMessage.MessageID;
        } // int ProjectedTextureParameters

        /// <summary>
        /// Targets one object.
        /// </summary>
        public override int ReloadTextures(NetDisplayObject cObject)
        {
            NetDisplayMessage cTextureMessage = new NetDisplayMessage();
            cTextureMessage.MessageID = NextMessageID;
            cTextureMessage.ReloadTextures(cObject);
            PushMessage(cTextureMessage);

            return cTextureMessage.MessageID;
        }

        /// <summary>
        /// bSet together with the slot and parameter type is forwarded as given.
        /// </summary>
        public override int ModelParameters(NetDisplayModel cModel,
                                   NWN2_GameModelEnums.NWN2_BodyPieceSlot cSlot,
                                   NWN2_ModelParameterType eType, bool bSet, params object[] cParams)
        {
            NetDisplayMessage cModelMessage = new NetDisplayMessage();
            cModelMessage.MessageID = NextMessageID;
            cModelMessage.ModelParameters(cModel, cSlot, eType, bSet, cParams);
            PushMessage(cModelMessage);

            return cModelMessage.MessageID;
        } // int ModelParameters

        /// <summary>
        /// RemoveScene also calls this with the object as its own host, the default attach point
        /// and an identity offset.
        /// </summary>
        public override int AttachObject(NetDisplayObject cObject, NetDisplayObject cHost,
                                NWN2_Attach eAttachmentPoint, RHMatrix cOffsetTransform)
        {
            NetDisplayMessage cAttachMessage = new NetDisplayMessage();
            cAttachMessage.MessageID = NextMessageID;
            cAttachMessage.AttachObject(cObject, cHost, eAttachmentPoint, cOffsetTransform);
            PushMessage(cAttachMessage);

            return cAttachMessage.MessageID;
        } // int AttachObject

        /// <summary>
        /// Names the attach point by string instead of by enum.
        /// </summary>
        public override int AttachObjectByName(NetDisplayObject cObject, NetDisplayObject cHost,
                                      string sAttachmentPointName)
        {
            NetDisplayMessage cAttachMessage = new NetDisplayMessage();
            cAttachMessage.MessageID = NextMessageID;
            cAttachMessage.AttachObjectByName(cObject, cHost, sAttachmentPointName);
            PushMessage(cAttachMessage);

            return cAttachMessage.MessageID;
        } // int AttachObjectByName

        /// <summary>
        /// Sends both attach points for a source and destination object in one message.
        /// </summary>
        public override int AttachPointToPoint(NetDisplayObject cObject,
                                      NetDisplayObject cSource, NetDisplayObject cDestination,
                                      NWN2_Attach eSourceAttach, NWN2_Attach eDestAttach)
        {
            NetDisplayMessage cAttachMessage = new NetDisplayMessage();
            cAttachMessage.MessageID = NextMessageID;
            cAttachMessage.AttachPointToPoint(cObject, cSource, cDestination,
                                              eSourceAttach, eDestAttach);
            PushMessage(cAttachMessage);

            return cAttachMessage.MessageID;
        } // int AttachPointToPoint

        /// <summary>
        /// Overload with an enum attach point; the one below takes a bone name instead.
        /// </summary>
        public override int AppearanceModel(NetDisplayObject cObject, int iModelSlot, 
                                   string sModelName, string sPacketName,
                                   NWN2_GameModelEnums.ModelPacketType eType,
                                   NWN2_GameModelEnums.NWN2_AnimatableSlot eSlot,
                                   NWN2_Attach eAttach)
        {
            NetDisplayMessage cModelMessage = new NetDisplayMessage();
            cModelMessage.MessageID = NextMessageID;
            cModelMessage.AppearanceModel(cObject, iModelSlot, sModelName,
                                          sPacketName, eType, eSlot, eAttach);
            PushMessage(cModelMessage);

            return cModelMessage.MessageID;
        } // int AppearanceModel (Enum attach point)

        /// <summary>
        /// Bone-name overload of AppearanceModel.
        /// </summary>
        public override int AppearanceModel(NetDisplayObject cObject, int iModelSlot,
                                   string sModelName, string sPacketName,
                                   NWN2_GameModelEnums.ModelPacketType eType,
                                   NWN2_GameModelEnums.NWN2_AnimatableSlot eSlot,
                                   string sBoneName)
        {
            NetDisplayMessage cModelMessage = new NetDisplayMessage();
            cModelMessage.MessageID = NextMessageID;
            cModelMessage.AppearanceModel(cObject, iModelSlot, sModelName,
                                          sPacketName, eType, eSlot, sBoneName);
            PushMessage(cModelMessage);

            return cModelMessage.MessageID;
        } // int AppearanceModel (Bone attach point)

        public override int AppearanceChunkMask(NetDisplayObject cObject, ulong ulChunkMask)
        {
            // Note that message.cObject.ChunkMask is not set here
            // (prefer to use ChunkMask value of cObject if input cObject is valid)
            NetDisplayMessage cMaskMessage = new NetDisplayMessage();
            cMaskMessage.MessageID = NextMessageID;
            cMaskMessage.AppearanceChunkMask(cObject, ulChunkMask);
            PushMessage(cMaskMessage);

            return cMaskMessage.MessageID;
        } // int AppearanceChunkMask

        /// <summary>
        /// All skeleton and base-animation settings go out together in one message.
        /// </summary>
        public override int AppearanceSkeleton(NetDisplayObject cObject, int iSkeletonSlot,
                                      string sSkeletonName, bool bOffsetOff,
                                      bool bUseBaseAnimations, string sBaseAnimationName,
                                      byte ucVariant, string sBaseSkeletonName,
                                      string sBaseCreatureName)
        {
            NetDisplayMessage cSkelMessage = new NetDisplayMessage();
            cSkelMessage.MessageID = NextMessageID;
            cSkelMessage.AppearanceSkeleton(cObject, iSkeletonSlot, sSkeletonName,
                                            bOffsetOff, bUseBaseAnimations,sBaseAnimationName,
                                            ucVariant, sBaseSkeletonName, sBaseCreatureName);
            PushMessage(cSkelMessage);

            return cSkelMessage.MessageID;
        } // int AppearanceSkeleton

        /// <summary>
        /// iSeed and fRadius are forwarded unchanged.
        /// </summary>
        public override int AppearanceTree(NetDisplayObject cObject, string sModelName, int iSeed, float fRadius)
        {
            NetDisplayMessage cTreeMessage = new NetDisplayMessage();
            cTreeMessage.MessageID = NextMessageID;
            cTreeMessage.AppearanceTree(cObject, sModelName, iSeed, fRadius);
            PushMessage(cTreeMessage);

            return cTreeMessage.MessageID;
        } // int AppearanceTree

        /// <summary>
        /// Not an override; the shadow flags are ints rather than bools and are forwarded as given.
        /// </summary>
        public int UpdateShadows(NetDisplayObject cObject, int bCastShadow, int bReceiveShadow)
        {
            NetDisplayMessage cShadowMessage = new NetDisplayMessage();
            cShadowMessage.MessageID = NextMessageID;
            cShadowMessage.UpdateShadows(cObject, bCastShadow, bReceiveShadow);
            PushMessage(cShadowMessage);

            return cShadowMessage.MessageID;
        }

        /// <summary>
        /// Also not an override; iObjectType is passed through unchanged.
        /// </summary>
        public int UpdateObjectProperties(NetDisplayObject cObject, int iObjectType)
        {
            NetDisplayMessage cUpdateObjectMessage = new NetDisplayMessage();
            cUpdateObjectMessage.MessageID = NextMessageID;
            cUpdateObjectMessage.UpdateObjectProperties(cObject, iObjectType);
            PushMessage(cUpdateObjectMessage);

            return cUpdateObjectMessage.MessageID;
        } // int UpdateObjectProperties

        /// <summary>
        /// Every tile setting, including the walkmesh, wall, floor and dirty flags, is sent in a
        /// single message.
        /// </summary>
        public override int AppearanceTile(NetDisplayTile cObject, string sTileName, int iRotation,
                                  bool bMetaTile, int x, int y, int width, int height,
                                  bool bFullUpdate, bool bUpdateWalkmesh, bool bLoadWall, bool bLoadFloor,
                                  bool bSetDirty, string sFloorTexture, string sCeilingTexture,
                                  string sWallTexture, int iAppearanceRow)
        {
            NetDisplayMessage cTileMessage = new NetDisplayMessage();
            cTileMessage.MessageID = NextMessageID;
            cTileMessage.AppearanceTile(cObject, sTileName, iRotation, bMetaTile,
                                        x, y, width, height, bFullUpdate, bUpdateWalkmesh, bLoadWall, bLoadFloor, bSetDirty,
                                        sFloorTexture, sCeilingTexture, sWallTexture, iAppearanceRow);
            PushMessage(cTileMessage);

            return cTileMessage.MessageID;
        } // int AppearanceTile

        /// <summary>
        /// Tints one body-piece slot.
        /// </summary>
        public override int AppearanceTint(NetDisplayObject cObject,
                                  NWN2_GameModelEnums.NWN2_BodyPieceSlot eSlot, OEITintSet cTint)
        {
            NetDisplayMessage cTintMessage = new NetDisplayMessage();
            cTintMessage.MessageID = NextMessageID;
            cTintMessage.AppearanceTint(cObject, eSlot, cTint);
            PushMessage(cTintMessage);

            return cTintMessage.MessageID;
        } // int AppearanceTint

        /// <summary>
        /// UV scrolling for one body-piece slot.
        /// </summary>
        public override int AppearanceUV(NetDisplayObject cObject,
                                NWN2_GameModelEnums.NWN2_BodyPieceSlot eSlot, OEIUVScrollSet cScroll)
        {
            NetDisplayMessage cUVMessage = new NetDisplayMessage();
            cUVMessage.MessageID = NextMessageID;
            cUVMessage.AppearanceUV(cObject, eSlot, cScroll);
            PushMessage(cUVMessage);

            return cUVMessage.MessageID;
        } // int AppearanceUV

        /// <summary>
        /// Any PlaceTileAck is routed to PlaceTileAckMessageReceived when the queue is drained.
        /// </summary>
        public override int PlaceTile(NetDisplayWindow cWindow,int iX, int iY)
        {
            NetDisplayMessage cTileMessage = new NetDisplayMessage();
            cTileMessage.MessageID = NextMessageID;
            cTileMessage.PlaceTile(cWindow, iX, iY);
            PushMessage(cTileMessage);

            return cTileMessage.MessageID;
        } // int PlaceTile

        /// <summary>
        /// Both the new size and the four edge values are sent; nothing here checks that they
        /// agree.
        /// </summary>
        public override int AreaResize(string sAreaName, NetDisplayScene cScene,
                                       bool bStandardResize, bool bInterior, bool bAddBorder,
                                       int iNewAreaSizeX, int iNewAreaSizeY,
                                       int iNorth, int iEast, int iSouth, int iWest)
        {
            NetDisplayMessage cAreaMessage = new NetDisplayMessage();
            cAreaMessage.MessageID = NextMessageID;
            cAreaMessage.AreaResize(sAreaName, cScene, bStandardResize, bInterior, bAddBorder,
                                    iNewAreaSizeX, iNewAreaSizeY, iNorth, iEast, iSouth, iWest);
            PushMessage(cAreaMessage);

            return cAreaMessage.MessageID;
        } // int AreaResize

        /// <summary>
        /// iNumTextures is sent beside sNames; nothing here checks it against the array length.
        /// </summary>
        public override int GrassParameters(NetDisplayScene cScene, float fWidth, float fDelta,
                                   int iNumTextures, string[] sNames)
        {
            NetDisplayMessage cGrassMessage = new NetDisplayMessage();
            cGrassMessage.MessageID = NextMessageID;
            cGrassMessage.GrassParameters(cScene, fWidth, fDelta, iNumTextures, sNames);
            PushMessage(cGrassMessage);

            return cGrassMessage.MessageID;
        } // int GrassParameters

        /// <summary>
        /// This method requests that the object stay on the walkmesh. Whether or
        /// not this is honored and/or possible depends on the renderer.
        /// </summary>
        /// <param name="cObject">
        /// The object whose properties are to be changed
        /// </param>
        /// <returns>
        /// An identity for this message. This is ignored from here on out until
        /// the client chooses to wait for an acknowledgement.
        /// </returns>
        /// <see cref="WaitForMessageSynchronous"/>
        public override int LockProperties(NetDisplayObject cObject, bool bZLock, bool bPositionLock, bool bStackable)
        {
            // The three lock flags are sent together and apply to the one object.
            NetDisplayMessage cStickMessage = new NetDisplayMessage();
            cStickMessage.MessageID = NextMessageID;
            cStickMessage.LockProperties(cObject, bZLock, bPositionLock, bStackable);
            PushMessage(cStickMessage);

            return cStickMessage.MessageID;
        }

        public override int SetGhostObjects(NetDisplayObjectCollection cObjects,
                                   bool bGhost)
        {
            // Calls the encoder's SetGhostObject for the whole collection.
            NetDisplayMessage cGhostMessage = new NetDisplayMessage();
            cGhostMessage.MessageID = NextMessageID;
            cGhostMessage.SetGhostObject(cObjects, bGhost);
            PushMessage(cGhostMessage);

            return cGhostMessage.MessageID;
        } // int SetGhostObjects

        /// <summary>
        /// Pause and single-step flags go out together.
        /// </summary>
        public override int TimerSettings(bool bPause, bool bStep)
        {
            NetDisplayMessage cTimerMessage = new NetDisplayMessage();
            cTimerMessage.MessageID = NextMessageID;
            cTimerMessage.TimerSettings(bPause, bStep);
            PushMessage(cTimerMessage);

            return cTimerMessage.MessageID;
        } // int TimerSettings

        /// <summary>
        /// One flag for one object.
        /// </summary>
        public override int SetAffectsWalkmesh(NetDisplayObject cObject, bool bAffects)
        {
            NetDisplayMessage cWalkmeshMessage = new NetDisplayMessage();
            cWalkmeshMessage.MessageID = NextMessageID;
            cWalkmeshMessage.SetAffectsWalkmesh(cObject, bAffects);
            PushMessage(cWalkmeshMessage);

            return cWalkmeshMessage.MessageID;
        } // int SetAffectsWalkmesh

        /// <summary>
        /// Uses the same message type that the renderer's debug output arrives as.
        /// </summary>
        public override int PrintDebugMessage(string sMessage)
        {
            NetDisplayMessage cDebugMessage = new NetDisplayMessage();
            cDebugMessage.MessageID = NextMessageID;
            cDebugMessage.PrintDebugMessage(sMessage);
            PushMessage(cDebugMessage);

            return cDebugMessage.MessageID;
        }

        /// <summary>
        /// Encoded from cConnector at call time.
        /// </summary>
        public override int ConnectorParameters(NetDisplayConnector cConnector)
        {
            NetDisplayMessage cConnectorMessage = new NetDisplayMessage();
            cConnectorMessage.MessageID = NextMessageID;
            cConnectorMessage.ConnectorParameters(cConnector);
            PushMessage(cConnectorMessage);

            return cConnectorMessage.MessageID;
        }

        /// <summary>
        /// Any QueryAnimationAck is routed to QueryAnimationAckMessageReceived.
        /// </summary>
        public override int QueryAnimation(NetDisplayModel cObject, int iAnimationID)
        {
            NetDisplayMessage cQueryMessage = new NetDisplayMessage();
            cQueryMessage.MessageID = NextMessageID;
            cQueryMessage.QueryAnimation(cObject, iAnimationID);

            PushMessage(cQueryMessage);

            return cQueryMessage.MessageID;
        }

        /// <summary>
        /// Speed and current time are set together in one message.
        /// </summary>
        public override int SetAnimationProperties(NetDisplayModel cObject,
                                          float fSpeed, float fCurrentTime)
        {
            NetDisplayMessage cMessage = new NetDisplayMessage();
            cMessage.MessageID = NextMessageID;
            cMessage.SetAnimationProperties(cObject, fSpeed, fCurrentTime);

            PushMessage(cMessage);

            return cMessage.MessageID;
        }

        /// <summary>
        /// bResetFloatyHeight is passed through for every object.
        /// </summary>
        public override int SetFloatyHeight(NetDisplayObjectCollection cObjects, bool bResetFloatyHeight)
        {
            NetDisplayMessage cMessage = new NetDisplayMessage();
            cMessage.MessageID = NextMessageID;
            cMessage.SetFloatyHeight(cObjects, bResetFloatyHeight);

            PushMessage(cMessage);

            return cMessage.MessageID;
        }

        /// <summary>
        /// z is the height of the plane being picked against; iX and iY are window coordinates.
        /// </summary>
        public override int PlanePick(NetDisplayWindow cWindow, int iX, int iY, float z)
        {
            NetDisplayMessage cPlanePickMessage = new NetDisplayMessage();
            cPlanePickMessage.MessageID = NextMessageID;
            cPlanePickMessage.PlanePick(cWindow, iX, iY, z);
            PushMessage(cPlanePickMessage);

            return cPlanePickMessage.MessageID;
        }

        /// <summary>
        /// Any WaterSelectionResults reply reaches WaterSelectResultsMessageReceived.
        /// </summary>
        public override int WaterSelection(NetDisplayScene cScene, Vector3 cPosition)
        {
            NetDisplayMessage cWaterSel = new NetDisplayMessage();
            cWaterSel.MessageID = NextMessageID;
            cWaterSel.WaterSelection(cScene, cPosition);
            PushMessage(cWaterSel);

            return cWaterSel.MessageID;
        } // int WaterSelection

        /// <summary>
        /// Properties are encoded from cPropertes at call time.
        /// </summary>
        public override int WaterProperties(NetDisplayScene cScene, NetDisplayWaterProperties cPropertes)
        {
            NetDisplayMessage cWaterProps = new NetDisplayMessage();
            cWaterProps.MessageID = NextMessageID;
            cWaterProps.WaterProperties(cScene, cPropertes);
            PushMessage(cWaterProps);

            return cWaterProps.MessageID;
        } // int WaterProperties 

        /// <summary>
        /// The returned int is the message ID, not a bookmark value.
        /// </summary>
        public override int GetCurrentMemoryBookmark()
        {
            NetDisplayMessage cBookmarkMessage = new NetDisplayMessage();
            cBookmarkMessage.MessageID = NextMessageID;
            cBookmarkMessage.GetCurrentMemoryBookmark();
            PushMessage(cBookmarkMessage);

            return cBookmarkMessage.MessageID;
        }

        /// <summary>
        /// The bookmark and file name are forwarded as given.
        /// </summary>
        public override int ShowMemoryReport(int iMemoryBookmark, string sFilename)
        {
            NetDisplayMessage cReportMessage = new NetDisplayMessage();
            cReportMessage.MessageID = NextMessageID;
            cReportMessage.ShowMemoryReport(iMemoryBookmark, sFilename);
            PushMessage(cReportMessage);

            return cReportMessage.MessageID;
        }

        /// <summary>
        /// An empty request.
        /// </summary>
        public override int Nop()
        {
            NetDisplayMessage cNopMessage = new NetDisplayMessage();
            cNopMessage.MessageID = NextMessageID;
            cNopMessage.Nop();
            PushMessage(cNopMessage);

            return cNopMessage.MessageID;
        }

        /// <summary>
        /// oParams is forwarded unchanged after the three timing values.
        /// </summary>
        public override int AddGameModelEffect(NetDisplayModel cModel,
                                      NWN2_GameModelEnums.NWN2_GameModelEffectType eEffectType,
                                      float fLerpInTime, float fLerpOutTime, float fEffectLength,
                                      params object[] oParams)
        {
            NetDisplayMessage cNetDisplayMessage = new NetDisplayMessage();
            cNetDisplayMessage.MessageID = NextMessageID;
            cNetDisplayMessage.AddGameModelEffect(cModel, eEffectType,
                                                  fLerpInTime, fLerpOutTime, fEffectLength, oParams);
            PushMessage(cNetDisplayMessage);

            return cNetDisplayMessage.MessageID;
        }

        /// <summary>
        /// iEffectIndex is passed as given, without a range check here.
        /// </summary>
        public override int RemoveGameModelEffect(NetDisplayModel cModel, int iEffectIndex)
        {
            NetDisplayMessage cNetDisplayMessage = new NetDisplayMessage();
            cNetDisplayMessage.MessageID = NextMessageID;
            cNetDisplayMessage.RemoveGameModelEffect(cModel, iEffectIndex);
            PushMessage(cNetDisplayMessage);

            return cNetDisplayMessage.MessageID;
        }

        /// <summary>
        /// The file name goes to the renderer unchanged.
        /// </summary>
        public override int ScreenshotWindow(NetDisplayWindow cWindow, string sFilename)
        {
            NetDisplayMessage cNetDisplayMessage = new NetDisplayMessage();
            cNetDisplayMessage.MessageID = NextMessageID;
            cNetDisplayMessage.ScreenshotWindow(cWindow, sFilename);
            PushMessage(cNetDisplayMessage);

            return cNetDisplayMessage.MessageID;
        }

        /// <summary>
        /// The return value is the message ID; no answer is awaited.
        /// </summary>
        public override int IsValidBoneNameForSkeleton(string sSkeletonFilename, string sSkeletonName, string sBoneName)
        {
            NetDisplayMessage cNetDisplayMessage = new NetDisplayMessage();
            cNetDisplayMessage.MessageID = NextMessageID;
            cNetDisplayMessage.IsValidBoneNameForSkeleton(sSkeletonFilename,
                                                          sSkeletonName, sBoneName);
            PushMessage(cNetDisplayMessage);

            return cNetDisplayMessage.MessageID;
        }
        #endregion
        #region Update Methods
        public override void Update()
        {
            // Non-blocking: if another thread is inside a synchronized operation, for example
            // waiting on a MoveObjects ack, Update returns at once. Queued messages then wait for
            // the next call, so the waiting thread sees its reply first.
            if (TryBeginSynchronizedOperation() == true)
            {
                UpdateInternal();
                EndSynchronizedOperation();
            }
        }

        /// <summary>
        /// Drains the whole queue in arrival order and dispatches each message, whatever its type.
        /// </summary>
        private void UpdateHandleQueueMessages()
        {
            // The counter is read without the lock; a message queued just after this check is
            // handled on the next Update.
            if (m_iMessageQueueCount <= 0)
            {
                return;
            }

            // Messages are copied out first, so handlers run after the queue lock is released.
            List<INetDisplayMessage> cDispatchList = new List<INetDisplayMessage>();
            lock (((System.Collections.ICollection)m_cInMessageQueue).SyncRoot)
            {
                // Messages are taken out while the queue lock is held and dispatched after it is
                // released, so listeners do not keep the reader thread from queuing.
                while (m_cInMessageQueue.Count > 0)
                {
                    // Taking index 0 each time keeps messages in arrival order.
                    INetDisplayMessage cMessage = m_cInMessageQueue[0];
                    m_cInMessageQueue.RemoveAt(0);

                    cDispatchList.Add(cMessage);
                }

                // Brings the counter down to zero one decrement at a time while the lock is held.
                // Because the reader increments only under the same lock, the counter and the
                // emptied list agree; three dequeued messages mean three decrements.
                while (m_iMessageQueueCount > 0)
                {
                    Interlocked.Decrement(ref m_iMessageQueueCount);
                }
            }

            // Dispatch runs with the queue lock released but still inside the synchronized
            // operation taken by Update.
            foreach (INetDisplayMessage cMessage in cDispatchList)
            {
                HandleDefaultOneMessage(cMessage);
            }
        }

        /// <summary>
        /// Looks for a single message of eWaitingForType, and with iMessageID when bUseMessageID is
        /// set. It removes that message along with any PrintDebugMessage entries met before it and
        /// leaves all other types in place. With the queue [Select, PrintDebug, MoveObjectsAck 7,
        /// MoveObjectsAck 9] and a wait for ack 9, Select and ack 7 stay. The debug message and ack
        /// 9 are removed and dispatched in that order, and the method returns true.
        /// </summary>
        private bool UpdateHandleSpecificMessage(NetDisplayMessageType eWaitingForType, out byte[] cReceivedMessage, bool bUseMessageID, int iMessageID)
        {
            bool bReceived = false;

            cReceivedMessage = null;

            // First, look for the message we're waiting for
            List<INetDisplayMessage> cStoringPlace = new List<INetDisplayMessage>();

            // A lock-free early check: with nothing counted, the scan is skipped and false is
            // returned.
            if (m_iMessageQueueCount > 0)
            {
                lock (((System.Collections.ICollection)m_cInMessageQueue).SyncRoot)
                {
                    // i advances only when an entry is skipped, because RemoveAt shifts the next
                    // entry into position i.
                    for (int i = 0; i < m_cInMessageQueue.Count; )
                    {
                        INetDisplayMessage cMessage = m_cInMessageQueue[i];
                        if (eWaitingForType != cMessage.MessageType &&
                            NetDisplayMessageType.PrintDebugMessage != cMessage.MessageType)
                        {
                            // Not what we're looking for, but not debug message, either.
                            // Leave it in the queue and keep looking.
                            ++i;
                            continue;
                        }

                        // This is either the message we are waiting for or a debug message
                        bool bThisIsWhatWeWerePromisedWeWouldGet = (eWaitingForType == cMessage.MessageType);

                        // Without bUseMessageID, the first message of the right type is taken
                        // whatever its ID; in the example above, ack 7 would match.
                        if (bThisIsWhatWeWerePromisedWeWouldGet &&
                            bUseMessageID &&
                            cMessage.MessageID != iMessageID)
                        {
                            // Message IDs can be used to remember order if the intended message is a duplicate
                            ++i;
                            continue;
                        }

                        // Remove the message from the queue
                        m_cInMessageQueue.RemoveAt(i);
                        // Kept in step with the list removal so the early checks on the counter
                        // stay accurate.
                        Interlocked.Decrement(ref m_iMessageQueueCount);
                        cStoringPlace.Add(cMessage);

                        // The scan stops at the first match, so debug messages queued after the
                        // reply stay for the next Update.
                        if (bThisIsWhatWeWerePromisedWeWouldGet)
                        {
                            cReceivedMessage = cMessage.MessageSpecificData;
                            bReceived = true;
                            break;
                        }
                    }
                }
            }

            // Finally, pass all of the messages read from the queue to the
            // correct handling function (this goes for both the expected and
            // unexpected messages, of course)
            foreach (INetDisplayMessage cMessage in cStoringPlace)
            {
                // Runs outside the queue lock. The wanted message goes through the normal handler
                // too, after any debug messages removed before it.
                HandleDefaultOneMessage(cMessage);
            }

            return bReceived;
        }

        /// <summary>
        /// This method handles any messages we have in the queue, but
        /// returns immediately if we don't have anything
        /// </summary>
        private bool UpdateInternal()
        {
            // Update's variant. It always reports false, because draining the queue has no target
            // message to find.
            bool bFound = false;

            // Before Initialize, or after Shutdown, nothing is read from the queue.
            if (Initialized == false) return bFound;

            // Just check for queued messages, if there isn't any waiting we get
            // out of here as fast as we can so as not to slow anything down
            UpdateHandleQueueMessages();

            return bFound;
        } // private bool UpdateInternal

        private bool UpdateInternal(
            NetDisplayMessageType eWaitingForType,
            out byte[] cMessage,
            bool bUseMessageID,
            int iMessageID,
            int iTimeoutMilliseconds
        )
        {
            // The wait path's variant. It returns the result of a single scan at once; the waiting
            // and retrying happen in WaitForMessageSynchronous.
            bool bFound = false;
            cMessage = null;

            if (Initialized == false)
            {
                return bFound;
            }

            return UpdateHandleSpecificMessage(eWaitingForType, out cMessage, bUseMessageID, iMessageID);
        } // private bool UpdateInternal

        /// <summary>
        /// Writes the whole serialized message with one Write under m_cWriteMutex, so concurrent
        /// senders never interleave bytes on the stream. Exceptions from the wait or the write are
        /// caught and discarded, so a lost connection shows up only as missing replies.
        /// </summary>
        protected void PushMessage(INetDisplayMessage cMessage)
        {
            try
            {
                m_cWriteMutex.WaitOne();

                // Sockets I/O approach
                if (Connected)
                {
                    // Writes the message's full byte array, from offset 0, to the host-to-renderer
                    // stream only.
                    m_cStreamHostToRenderer.Write(cMessage.Data, 0, cMessage.Data.Length);
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // Released in finally, so a failed write does not leave the mutex held for the
                // next sender.
                m_cWriteMutex.ReleaseMutex();
            }
        } // protected void PushMessage
        #endregion
        #region Internal Methods
        private void CloseConnection()
        {
            // Talks to the renderer only while its rendering thread is alive; otherwise it only
            // drops the stream references below.
            if (RenderingThread != null && RenderingThread.IsAlive)
            {
                lock (Windows.SyncRoot)
                {
                    // CloseWindow removes each window from Windows, so taking index 0 repeatedly
                    // ends when the list is empty. The nested lock inside CloseWindow is allowed
                    // because Monitor locks are reentrant on the same thread.
                    while (Windows.Count > 0)
                    {
                        CloseWindow(Windows[0]);
                    }
                }

                byte[] cMessage = null;
                // The locks are taken before Goodbye is sent, so Update cannot consume the
                // GoodbyeAck before the wait below.
                BeginSynchronizedOperation();
                int lMessageID = Goodbye();
                // Shutdown continues the same way whether the ack arrived or DefaultTimeout
                // expired.
                WaitForMessageSynchronous(NetDisplayMessageType.GoodbyeAck, out cMessage, lMessageID);

                try
                {
                    // Holding the queue lock means the reader is not in the middle of appending
                    // when it is aborted.
                    lock (((System.Collections.ICollection)m_cInMessageQueue).SyncRoot)
                    {
                        // A ThreadStateException from this call is ignored below. The field is
                        // cleared so the aborted thread is not referenced again.
                        m_cMessageQueueFillingThread.Abort();
                        m_cMessageQueueFillingThread = null;
                    }
                }
                catch (System.Threading.ThreadStateException)
                {
                }

                // Both connections are closed while the synchronization locks are still held.
                m_cConnectionHostToRenderer.Close();
                m_cConnectionRendererToHost.Close();

                EndSynchronizedOperation();
            }

            // Cleared whether or not the renderer was still running; Shutdown then clears the
            // TcpClient fields.
            m_cStreamHostToRenderer = null;
            m_cStreamRendererToHost = null;
        }
        #endregion
        #region Synchronization
        public bool WaitForMessageSynchronous(NetDisplayMessageType eType, out byte[] cMessage)
        {
            // Matches on type only, so the first message of that type in the queue satisfies the
            // wait.
            bool bUseMessageID = false;
            int iMessageID = -1;
            return WaitForMessageSynchronous(eType, out cMessage, bUseMessageID, iMessageID);
        }

        public bool WaitForMessageSynchronous(NetDisplayMessageType eType, out byte[] cMessage, int iMessageID)
        {
            // Matches both type and ID; this is the usual form, used with the ID a sender
            // returned.
            bool bUseMessageID = true;
            return WaitForMessageSynchronous(eType, out cMessage, bUseMessageID, iMessageID);
        }

        /// <summary>
        /// Loops until the message is found or DefaultTimeout seconds have passed since entry. Each
        /// pass blocks on m_cMessageReceivedEvent, resets it and scans the queue once, so the queue
        /// is scanned only after the event has been seen set. It returns false with cMessage null
        /// on timeout.
        /// </summary>
        private bool WaitForMessageSynchronous(NetDisplayMessageType eType, out byte[] cMessage, bool bUseMessageID, int iMessageID)
        {
            DateTime cFirstConnect = DateTime.Now;
            bool bReceived = false;

            cMessage = null;

            while (bReceived == false)
            {
                DateTime cNow = DateTime.Now;

                // The remaining time is the full budget minus the time elapsed since entry. With
                // 900 s and 899.6 s gone it is 400 ms; once the budget is used it is clamped to 0,
                // which makes WaitOne test the event without blocking.
                int iRemainingTimeout = (m_iDefaultTimeout * 1000) - (int)(cNow.Subtract(cFirstConnect).TotalMilliseconds);
                if (iRemainingTimeout < 0)
                {
                    iRemainingTimeout = 0;
                }

                // A false return means no message arrived in the remaining time. The second
                // argument is exitContext, passed as false.
                if (m_cMessageReceivedEvent.WaitOne(iRemainingTimeout, false) == false)
                {
                    // Break out of the loop; we've timed out.
                    break;
                }

                // Sadly we need to reset the event as many times as possible to prevent busy updating.
                m_cMessageReceivedEvent.Reset();

                // If the scan misses, the loop goes back to waiting for the next arriving message
                // with whatever time is left.
                bReceived = UpdateInternal(eType, out cMessage, bUseMessageID, iMessageID, m_iDefaultTimeout * 1000);
            }

            return bReceived;
        }

        /// <summary>
        /// Waits for each ID in list order. Each ID is first looked for with a single scan and only
        /// if missing with a full wait, so each gets its own DefaultTimeout; with three IDs the
        /// total can reach three timeouts. Results and timeouts are not reported to the caller.
        /// </summary>
        public void WaitForMessagesSynchronous(NetDisplayMessageType eType, IList<int> cMessageIDs)
        {
            foreach (int lMessageID in cMessageIDs)
            {
                byte[] cMessage;
                if (!UpdateInternal(eType, out cMessage, true, lMessageID, m_iDefaultTimeout * 1000))
                {
                    // Haven't heard back yet, so wait for it.
                    WaitForMessageSynchronous(eType, out cMessage, lMessageID);
                }
            }
        }

        /// <summary>
        /// We need to be able to guard against executing updates while doing a
        /// transaction, so the outside world can wait.
        /// </summary>
        public void BeginSynchronizedOperation()
        {
            // The lock order is SEFManager.UpdateLock first, then this object, in both Begin and
            // TryBegin. EndSynchronizedOperation releases them in reverse, so two threads never
            // hold one lock each. Both locks are reentrant, so nested Begin and End pairs on one
            // thread are allowed.
            System.Threading.Monitor.Enter(DaltaVex.Effects.SEFManager.UpdateLock);
            System.Threading.Monitor.Enter(this);
        }

        public bool TryBeginSynchronizedOperation()
        {
            // A zero timeout gives up immediately if the SEF lock is busy.
            if (System.Threading.Monitor.TryEnter(DaltaVex.Effects.SEFManager.UpdateLock, 0) == false)
            {
                return false;
            }
            // TryEnter without a timeout also returns at once.
            bool bResult = System.Threading.Monitor.TryEnter(this);
            if (!bResult)
            {
                // Releases the first lock, so a failed attempt leaves nothing held.
                System.Threading.Monitor.Exit(DaltaVex.Effects.SEFManager.UpdateLock);
            }
            return bResult;
        }

        public void EndSynchronizedOperation()
        {
            // Must be paired with a successful Begin or TryBegin on the same thread; otherwise
            // Monitor.Exit throws SynchronizationLockException.
            System.Threading.Monitor.Exit(this);
            System.Threading.Monitor.Exit(DaltaVex.Effects.SEFManager.UpdateLock);
        }
        #endregion
        #region Networking Threads
        /// <summary>
        /// This listens for a connection on m_cListenerHostToRenderer
        /// </summary>
        private void ListenerHostToRendererThread()
        {
            // Blocks until the renderer connects; only one client is ever accepted on this
            // listener.
            m_cConnectionHostToRenderer = m_cListenerHostToRenderer.AcceptTcpClient();
            // NoDelay turns off Nagle coalescing, so small messages are sent at once rather than
            // batched.
            m_cConnectionHostToRenderer.NoDelay = true;
            m_cStreamHostToRenderer = m_cConnectionHostToRenderer.GetStream();

            // Set last, after the stream field is assigned, so WaitAndSendConnectionResponse never
            // passes this event before the stream exists.
            m_cConnectedHostToRenderer.Set();
        } // private void ListenerHostToRendererThread

        /// <summary>
        /// This listens for a connection on m_cListenerRendererToHost
        /// </summary>
        private void ListenerRendererToHostThread()
        {
            // The renderer-side accept, used only for reading; it also accepts a single client.
            m_cConnectionRendererToHost = m_cListenerRendererToHost.AcceptTcpClient();
            m_cConnectionRendererToHost.NoDelay = true;
            m_cStreamRendererToHost = m_cConnectionRendererToHost.GetStream();

            // Set only after the read stream exists, which FillMessageQueueThread needs from its
            // first loop.
            m_cConnectedRendererToHost.Set();
        } // private void ListenerRendererToHostThread

        /// <summary>
        /// This reads messages from the stream continously until it is killed
        /// </summary>
        private void FillMessageQueueThread()
        {
            // Runs until aborted by CloseConnection, or until the process ends, since it is a
            // background thread.
            while (true)
            {
                // A new message object for each read, so messages already queued are never
                // overwritten.
                INetDisplayMessage cMessage = new NetDisplayMessage();

                // A false result queues nothing, and the loop simply tries again.
                if (cMessage.ReadMessage(m_cStreamRendererToHost,
                                         m_cConnectionRendererToHost) == true)
                {
                    // Add it to the queue
                    lock (((System.Collections.ICollection)m_cInMessageQueue).SyncRoot)
                    {
                        // The count is incremented inside the same lock as the append, matching
                        // the decrements made by the consumers.
                        m_cInMessageQueue.Add(cMessage);
                        Interlocked.Increment(ref m_iMessageQueueCount);
                    }

                    // Give foreground threads a chance to respond to
                    // any arriving messages
                    m_cMessageReceivedEvent.Set();
                }
            }
        } // private void FillMessageQueueThread

        /// <summary>
        /// Waits for the connection to happen from both sides, then sends a HELLO
        /// </summary>
        protected void WaitAndSendConnectionResponse()
        {
            // Wait for both threads to finish, then send the HELLO over the line
            m_cConnectedHostToRenderer.WaitOne();
            // Both accept events must be set before anything is read or sent. The order of the two
            // waits does not matter, since each event stays set once set.
            m_cConnectedRendererToHost.WaitOne();

            // Start filling up our message queue
            m_cMessageQueueFillingThread = new Thread(new ThreadStart(FillMessageQueueThread));
            // Marked background so it does not keep the process alive.
            m_cMessageQueueFillingThread.IsBackground = true;
            // The reader starts before HELLO is sent, so the HelloAck can be queued when it
            // arrives.
            m_cMessageQueueFillingThread.Start();

            // Now send the acknowledgement
            BeginSynchronizedOperation();

            // The locks are held across send and wait, so the HelloAck is consumed by this wait.
            // It is still dispatched, which sets m_bGotHello.
            int lMessageID = Hello(FocusWindow);
            byte[] abtDummy;
            // The reply payload is not needed; the wait gives up after DefaultTimeout.
            WaitForMessageSynchronous(NetDisplayMessageType.HelloAck, out abtDummy, lMessageID);

            EndSynchronizedOperation();
        } // protected void WaitAndSendConnectionResponse
        #endregion
        #region Native Methods
        /// <summary>
        /// Wrapper for Kernel.DLL's QueryPerformanceCounter
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long value);
        #endregion
        #region Member Fields
        /// <summary>
        /// Manual-reset events set by the accept threads and never reset here, so later waits on
        /// them pass immediately.
        /// </summary>
        private ManualResetEvent m_cConnectedHostToRenderer = new ManualResetEvent(false);
        private ManualResetEvent m_cConnectedRendererToHost = new ManualResetEvent(false);
        /// <summary>
        /// Set by the reader after each queued message and reset by WaitForMessageSynchronous
        /// before each scan.
        /// </summary>
        private ManualResetEvent m_cMessageReceivedEvent = new ManualResetEvent(false);

        /// <summary>
        /// These are the connection endpoints
        /// </summary>
        private TcpListener m_cListenerHostToRenderer;
        /// <summary>
        /// Both listeners are bound to loopback on ports chosen by the system in Initialize.
        /// </summary>
        private TcpListener m_cListenerRendererToHost;

        /// <summary>
        /// These are the client connections
        /// </summary>
        private TcpClient m_cConnectionHostToRenderer;
        /// <summary>
        /// One accepted client per direction; Connected requires both to be non-null.
        /// </summary>
        private TcpClient m_cConnectionRendererToHost;

        /// <summary>
        /// We could use the TcpClient too, but perhaps Stream will offer us tunneling / compression etc. in the future.
        /// </summary>
        private NetworkStream m_cStreamHostToRenderer;
        /// <summary>
        /// The host writes only to the first stream and reads only from the second; both are
        /// cleared by CloseConnection.
        /// </summary>
        private NetworkStream m_cStreamRendererToHost;

        /// <summary>
        /// Serializes PushMessage writes across threads; as a Mutex, it is acquired and released on
        /// the same thread.
        /// </summary>
        private Mutex m_cWriteMutex = new Mutex();

        // Messages which have been read from the network and are awaiting
        // dispatch
        private List<INetDisplayMessage> m_cInMessageQueue = new List<INetDisplayMessage>();

        // Thread reads messages from the network and places them in
        // the m_cInMessageQueue
        private Thread m_cMessageQueueFillingThread;

        // This is used by LatencyTest() to store its results
        private Int64 m_iLatencyTestResult;

        // Timeout, in seconds, used when waiting for a message from the renderer
        private Int32 m_iDefaultTimeout = 900;

        /// <summary>
        /// Set by Initialize and cleared by Shutdown; read through Initialized.
        /// </summary>
        private bool m_bInitialized;

        // Have we received the HELLO yet?
        private bool m_bGotHello;

        // m_iMessageQueueCount is essentially the size of the m_cInMessageQueue. We
        // use a member outside the list so that read access to it does not have to
        // use locks on the list member
        private int m_iMessageQueueCount;
        #endregion

    }
}
