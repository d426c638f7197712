using System.IO;
using System.Net.Sockets;

namespace DaltaVex.NetDisplay
{
	/// <summary>
	/// A message to or from the renderer.
	/// </summary>
	public interface INetDisplayMessage
	{
		/// <summary>
		/// The whole message as it is sent.
		/// </summary>
		byte[] Data { get; }

		/// <summary>
		/// The part of a received message after its type.
		/// </summary>
		byte[] MessageSpecificData { get; }

		NetDisplayMessageType MessageType { get; }

		int MessageID { get; set; }

		/// <summary>
		/// Reads one message from the stream; false when none could be read.
		/// </summary>
		bool ReadMessage( Stream cStream, TcpClient cClient );
	}

	/// <summary>
	/// Receives the part of a renderer message after its type; setting bCancel stops the
	/// message from going on to the other listeners.
	/// </summary>
	public delegate void NetDisplayMessageHandler( byte[] cMessage, ref bool bCancel );

	/// <summary>
	/// Raised when objects are moved, rotated or scaled in a panel.
	/// </summary>
	public delegate void NDOChangedHandler( NetDisplayObjectCollection cObjects );
}
