// Stand-in for the LZMA SDK's SevenZip assembly: writes .lzma files through SharpCompress's LZMA encoder.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip
{
	/// <summary>
	/// Told how far a compression has come: bytes read from the source and written so far.
	/// </summary>
	public interface ICodeProgress
	{
		void SetProgress(long inSize, long outSize);
	}

	/// <summary>
	/// Compresses a file to the .lzma ("LZMA alone") format: the 5 bytes of encoder properties,
	/// the uncompressed size as 8 little-endian bytes, then the LZMA stream.
	/// </summary>
	public static class SevenZipHandler
	{
		private const int BufferSize = 1 << 16;

		public static void CompressFile(string sInputPath, string sOutputPath, ICodeProgress cProgress)
		{
			using (FileStream cInput = new FileStream(sInputPath, FileMode.Open, FileAccess.Read, FileShare.Read))
			using (FileStream cOutput = new FileStream(sOutputPath, FileMode.Create, FileAccess.Write))
			{
				long lHeaderStart = cOutput.Position;
				using (LzmaStream cEncoder = new LzmaStream(new LzmaEncoderProperties(), false, cOutput))
				{
					byte[] aProperties = cEncoder.Properties;
					// The encoder writes only the LZMA data, so the header goes in front of it here.
					cOutput.Write(aProperties, 0, aProperties.Length);
					cOutput.Write(BitConverter.GetBytes(cInput.Length), 0, 8);

					byte[] aBuffer = new byte[BufferSize];
					long lRead = 0;
					int iCount;
					while ((iCount = cInput.Read(aBuffer, 0, aBuffer.Length)) > 0)
					{
						cEncoder.Write(aBuffer, 0, iCount);
						lRead += iCount;
						if (cProgress != null)
						{
							cProgress.SetProgress(lRead, cOutput.Position - lHeaderStart);
						}
					}
				}
			}
		}
	}
}
