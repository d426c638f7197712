// Stand-in for the Windows Media Player control library (WMPLib): a player that holds a URL and a play state and plays WAV files.
using System;
using System.IO;
using System.Media;

namespace WMPLib
{
	/// <summary>The play state of a player, compared against the values of the WMPPlayState enumeration
	/// that the calling program defines (0 undefined, 1 stopped, 3 playing, 8 media ended, 10 ready).</summary>
	public struct PlayerState
	{
		internal const int Undefined = 0;
		internal const int Stopped = 1;
		internal const int Playing = 3;
		internal const int MediaEnded = 8;
		internal const int Ready = 10;

		private readonly int m_iValue;

		internal PlayerState(int iValue)
		{
			m_iValue = iValue;
		}

		public static bool operator ==(PlayerState cState, Enum eState)
		{
			return eState != null && cState.m_iValue == Convert.ToInt32(eState);
		}

		public static bool operator !=(PlayerState cState, Enum eState)
		{
			return !(cState == eState);
		}

		public override bool Equals(object obj)
		{
			if (obj is PlayerState cOther)
				return m_iValue == cOther.m_iValue;
			return obj is Enum eOther && this == eOther;
		}

		public override int GetHashCode()
		{
			return m_iValue;
		}

		public override string ToString()
		{
			return m_iValue.ToString();
		}
	}

	/// <summary>The settings of a player.</summary>
	public class PlayerSettings
	{
		private bool m_bAutoStart = true;

		/// <summary>When set, giving the player a URL starts playing it.</summary>
		public bool autoStart
		{
			get { return m_bAutoStart; }
			set { m_bAutoStart = value; }
		}
	}

	/// <summary>The transport controls of a player.</summary>
	public class PlayerControls
	{
		private readonly WindowsMediaPlayer m_cPlayer;

		internal PlayerControls(WindowsMediaPlayer cPlayer)
		{
			m_cPlayer = cPlayer;
		}

		public void play()
		{
			m_cPlayer.Play();
		}

		public void stop()
		{
			m_cPlayer.Stop();
		}
	}

	/// <summary>A media player: it holds the URL of a file and a play state, and plays WAV files on the sound device.
	/// A file the device cannot play leaves the player stopped.</summary>
	public class WindowsMediaPlayer
	{
		private readonly PlayerSettings m_cSettings = new PlayerSettings();
		private readonly PlayerControls m_cControls;
		private SoundPlayer m_cSound;
		private string m_sURL = "";
		private int m_iState = PlayerState.Undefined;
		private DateTime m_cEnd;

		public WindowsMediaPlayer()
		{
			m_cControls = new PlayerControls(this);
		}

		public PlayerSettings settings
		{
			get { return m_cSettings; }
		}

		public PlayerControls controls
		{
			get { return m_cControls; }
		}

		/// <summary>The file to play; setting it stops what plays, and starts the new file when autoStart is set.</summary>
		public string URL
		{
			get { return m_sURL; }
			set
			{
				Stop();
				m_sURL = value ?? "";
				m_iState = m_sURL.Length == 0 ? PlayerState.Undefined : PlayerState.Ready;
				if (m_sURL.Length > 0 && m_cSettings.autoStart)
					Play();
			}
		}

		public PlayerState playState
		{
			get
			{
				if (m_iState == PlayerState.Playing && DateTime.UtcNow >= m_cEnd)
					m_iState = PlayerState.MediaEnded;
				return new PlayerState(m_iState);
			}
		}

		/// <summary>Stops and lets go of the file.</summary>
		public void close()
		{
			Stop();
			m_sURL = "";
			m_iState = PlayerState.Undefined;
		}

		internal void Play()
		{
			Stop();
			if (m_sURL.Length == 0)
				return;
			TimeSpan cLength;
			try
			{
				cLength = WaveLength(m_sURL);
				m_cSound = new SoundPlayer(m_sURL);
				m_cSound.Play();
			}
			catch (Exception e) when (e is IOException || e is InvalidOperationException || e is FormatException || e is UnauthorizedAccessException)
			{
				m_cSound?.Dispose();
				m_cSound = null;
				m_iState = PlayerState.Stopped;
				return;
			}
			m_cEnd = DateTime.UtcNow + cLength;
			m_iState = PlayerState.Playing;
		}

		internal void Stop()
		{
			if (m_cSound != null)
			{
				m_cSound.Stop();
				m_cSound.Dispose();
				m_cSound = null;
			}
			if (m_iState == PlayerState.Playing || m_iState == PlayerState.MediaEnded)
				m_iState = PlayerState.Stopped;
		}

		/// <summary>How long a WAV file plays: its data size over its bytes per second.</summary>
		private static TimeSpan WaveLength(string sFile)
		{
			using (BinaryReader cReader = new BinaryReader(File.OpenRead(sFile)))
			{
				if (new string(cReader.ReadChars(4)) != "RIFF")
					throw new FormatException("Not a WAV file.");
				cReader.ReadInt32();
				if (new string(cReader.ReadChars(4)) != "WAVE")
					throw new FormatException("Not a WAV file.");
				int iBytesPerSecond = 0;
				while (cReader.BaseStream.Position + 8 <= cReader.BaseStream.Length)
				{
					string sChunk = new string(cReader.ReadChars(4));
					int iSize = cReader.ReadInt32();
					if (sChunk == "fmt ")
					{
						byte[] aFormat = cReader.ReadBytes(iSize);
						if (aFormat.Length < 12)
							throw new FormatException("A WAV file with a short format.");
						iBytesPerSecond = BitConverter.ToInt32(aFormat, 8);
					}
					else if (sChunk == "data")
					{
						if (iBytesPerSecond <= 0)
							throw new FormatException("A WAV file without a format before its data.");
						return TimeSpan.FromSeconds((double)iSize / iBytesPerSecond);
					}
					else
					{
						cReader.BaseStream.Seek(iSize + (iSize & 1), SeekOrigin.Current);
					}
				}
				throw new FormatException("A WAV file without data.");
			}
		}
	}
}
