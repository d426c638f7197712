using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Threading;

using DaltaVex.NetDisplay;
using DaltaVex.TORMERENMath;
using DaltaVex.Utils;

using IxvaBex.NWN2.Data.Instances;

namespace IxvaBex.NWN2.NetDisplay
{
	public partial class NWN2NetDisplayManager : SynchronousNetDisplayManager, IDisposable
	{
		/// <summary>
		/// A move held back while a move batch is open: the display objects and the change that
		/// moved their instance.
		/// </summary>
		private class HeldMove
		{
			public NetDisplayObjectCollection Objects;
			public PositionChangedEventArgs Change;
		}

		/// <summary>
		/// Starts the renderer that this manager talks to and joins it to the manager's two
		/// listening ports. The renderer is the stand-in of stubs/IRenderer64: it answers the
		/// messages the toolset waits on to start, end and pace itself, and draws nothing.
		/// </summary>
		private class RendererStartupHelper
		{
			public NWN2NetDisplayManager Manager;
			public ushort PortHostToRenderer;
			public ushort PortRendererToHost;

			public void Go()
			{
				Dictionary<int, int> cAnswers = new Dictionary<int, int>();
				cAnswers[(int)NetDisplayMessageType.Hello] = (int)NetDisplayMessageType.HelloAck;
				cAnswers[(int)NetDisplayMessageType.Goodbye] = (int)NetDisplayMessageType.GoodbyeAck;
				cAnswers[(int)NetDisplayMessageType.Nop] = (int)NetDisplayMessageType.NDMT_FRAME;
				cAnswers[(int)NetDisplayMessageType.TerrainParameters] = (int)NetDisplayMessageType.Terrain;

				// The hello is answered with 0: the renderer started without trouble. A terrain's
				// parameters are answered with an empty terrain: the stand-in builds none. Moves
				// are answered by the stand-in's scenes, with the places the objects moved to.
				Dictionary<int, byte[]> cPayloads = new Dictionary<int, byte[]>();
				cPayloads[(int)NetDisplayMessageType.HelloAck] = BitConverter.GetBytes(0);
				cPayloads[(int)NetDisplayMessageType.Terrain] = new byte[0];

				IRenderer.NetDisplayRenderer cRenderer = new IRenderer.NetDisplayRenderer(cAnswers, cPayloads, typeof(NetDisplayMessageType), typeof(NetDisplayType), typeof(TerrainModificationType));
				Manager.m_cRenderer = cRenderer;

				// The ports are kept in the listener's byte order (see SynchronousNetDisplayManager
				// .Initialize), so they are swapped back before connecting.
				int iHostToRenderer = (ushort)((PortHostToRenderer >> 8) | (PortHostToRenderer << 8));
				int iRendererToHost = (ushort)((PortRendererToHost >> 8) | (PortRendererToHost << 8));

				// The rendering thread stands for the renderer's process: it joins the sockets and
				// lives as long as the toolset does.
				Thread cThread = new Thread(delegate()
				{
					cRenderer.Connect(iHostToRenderer, iRendererToHost);
					Thread.Sleep(Timeout.Infinite);
				});
				cThread.IsBackground = true;
				cThread.Name = "Renderer";
				Manager.RenderingThread = cThread;
				cThread.Start();
			}
		}

		/// <summary>
		/// Asks the renderer for a frame and waits until it has drawn it, so that what was sent
		/// before is on screen.
		/// </summary>
		public void RequestFrame()
		{
			byte[] aReply;
			BeginSynchronizedOperation();
			try
			{
				int iMessageID = Nop();
				WaitForMessageSynchronous(NetDisplayMessageType.NDMT_FRAME, out aReply, iMessageID);
			}
			finally
			{
				EndSynchronizedOperation();
			}
		}

		/// <summary>
		/// After a move or a terrain change the renderer reports where the objects it moved ended
		/// up (snapped to the walkmesh or lifted with the ground): an Int32 count, then for each
		/// object its Int32 ID and its position as three floats. The display objects and their
		/// instances take those positions, without another snap.
		/// </summary>
		private void HandlePositionSynchronization(byte[] cMessage, ref bool bCancel)
		{
			if (cMessage == null || cMessage.Length < sizeof(Int32))
			{
				return;
			}

			using (BinaryReader cReader = new BinaryReader(new MemoryStream(cMessage)))
			{
				int iCount = cReader.ReadInt32();
				for (int i = 0; i < iCount && cReader.BaseStream.Length - cReader.BaseStream.Position >= 4 * sizeof(Int32); i++)
				{
					int iID = cReader.ReadInt32();
					Vector3 vPosition = CommonUtils.ReadVector3(cReader);

					NetDisplayObject cObject = Objects.GetObjectByID(iID);
					if (cObject == null)
					{
						continue;
					}
					cObject.Position = vPosition;

					INWN2SituatedInstance cInstance = cObject.Tag as INWN2SituatedInstance;
					if (cInstance != null)
					{
						cInstance.PositionNoSnap = (Vector3Ser)vPosition;
					}
				}
			}
		}
	}
}
