// Stand-in for the game's IRenderer64 renderer: joins the display manager's two sockets, answers the requests it is told to acknowledge, draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace IRenderer
{
	/// <summary>
	/// The renderer end of the display link. Each message on the wire is an Int32 size (the bytes
	/// after the ID), an Int32 message ID, an Int32 type and the payload. For each message whose
	/// type the owner listed, the renderer sends back a message of the listed answer type with
	/// the same ID, and with the payload the owner gave for that answer type (the request's own
	/// payload when none was given). Picks and area sizes are answered from what the host told
	/// of its windows, areas and objects (RendererScenes); nothing is drawn.
	/// </summary>
	public class NetDisplayRenderer : INetDisplayRenderer, IDisposable
	{
		private readonly Dictionary<int, int> m_cAnswers;
		private readonly Dictionary<int, byte[]> m_cAnswerPayloads;
		private readonly RendererScenes m_cScenes;
		private TcpClient m_cFromHost;
		private TcpClient m_cToHost;
		private Thread m_cThread;

		/// <param name="cAnswers">request type -> type of the answer the renderer sends</param>
		/// <param name="cAnswerPayloads">answer type -> payload that answer carries; an answer type
		/// not listed carries the request's payload</param>
		/// <param name="tMessageTypes">the host's message type enum, whose names tell the messages apart</param>
		/// <param name="tDisplayTypes">the host's display object type enum</param>
		/// <param name="tTerrainModifications">the host's terrain modification enum</param>
		public NetDisplayRenderer(IDictionary<int, int> cAnswers, IDictionary<int, byte[]> cAnswerPayloads, Type tMessageTypes, Type tDisplayTypes, Type tTerrainModifications)
		{
			m_cAnswers = new Dictionary<int, int>(cAnswers);
			m_cAnswerPayloads = new Dictionary<int, byte[]>(cAnswerPayloads);
			m_cScenes = new RendererScenes(tMessageTypes, tDisplayTypes, tTerrainModifications);
		}

		/// <summary>
		/// Connects to the host's two listening ports on this machine and starts answering.
		/// </summary>
		public void Connect(int iPortHostToRenderer, int iPortRendererToHost)
		{
			m_cFromHost = new TcpClient();
			m_cFromHost.NoDelay = true;
			m_cFromHost.Connect(IPAddress.Loopback, iPortHostToRenderer);
			m_cToHost = new TcpClient();
			m_cToHost.NoDelay = true;
			m_cToHost.Connect(IPAddress.Loopback, iPortRendererToHost);

			m_cThread = new Thread(Run);
			m_cThread.IsBackground = true;
			m_cThread.Name = "NetDisplayRenderer";
			m_cThread.Start();
		}

		private void Run()
		{
			try
			{
				BinaryReader cReader = new BinaryReader(m_cFromHost.GetStream());
				BinaryWriter cWriter = new BinaryWriter(m_cToHost.GetStream());
				while (true)
				{
					int iSize = cReader.ReadInt32();
					int iID = cReader.ReadInt32();
					if (iSize < 4)
					{
						continue;
					}
					int iType = cReader.ReadInt32();
					byte[] aPayload = cReader.ReadBytes(iSize - 4);
					if (aPayload.Length < iSize - 4)
					{
						return;
					}
					List<KeyValuePair<int, byte[]>> cReplies = m_cScenes.Take(iType, aPayload);
					int iAnswer;
					if (m_cAnswers.TryGetValue(iType, out iAnswer))
					{
						byte[] aAnswerPayload;
						if (!m_cAnswerPayloads.TryGetValue(iAnswer, out aAnswerPayload))
						{
							aAnswerPayload = aPayload;
						}
						cReplies.Add(new KeyValuePair<int, byte[]>(iAnswer, aAnswerPayload));
					}
					foreach (KeyValuePair<int, byte[]> cReply in cReplies)
					{
						cWriter.Write(cReply.Value.Length + 4);
						cWriter.Write(iID);
						cWriter.Write(cReply.Key);
						cWriter.Write(cReply.Value);
						cWriter.Flush();
					}
				}
			}
			catch (IOException)
			{
				// The host closed the link.
			}
			catch (ObjectDisposedException)
			{
				// Dispose closed the sockets.
			}
		}

		public void Dispose()
		{
			if (m_cFromHost != null)
			{
				m_cFromHost.Close();
			}
			if (m_cToHost != null)
			{
				m_cToHost.Close();
			}
		}
	}
}
