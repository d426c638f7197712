// Stand-in for the DirectXTexNet assembly: loads DDS and TGA images through Pfim and JPEG through System.Drawing.
using System;
using System.IO;
using System.Runtime.InteropServices;
using Pfim;

namespace DirectXTexNet
{
	/// <summary>
	/// Only three formats are declared here; the DXGI_FORMAT of DirectXTexNet has many more.
	/// </summary>
	public enum DXGI_FORMAT
	{
		UNKNOWN = 0,
		R8G8B8A8_UNORM = 28,
		B8G8R8A8_UNORM = 87
	}

	public enum DDS_FLAGS
	{
		NONE = 0
	}

	public enum WIC_FLAGS
	{
		NONE = 0
	}

	public enum TEX_FILTER_FLAGS
	{
		DEFAULT = 0
	}

	/// <summary>
	/// The loaders. Every image is decoded when it is loaded, so what they return is never
	/// compressed: 32 bits a pixel, in B8G8R8A8 order.
	/// </summary>
	public class TexHelper
	{
		public static readonly TexHelper Instance = new TexHelper();

		private TexHelper()
		{
		}

		/// <summary>
		/// The flags are ignored and the image comes back decoded to B8G8R8A8 whatever the file
		/// holds, unlike DirectXTex, which keeps the format stored in the file, block compression
		/// included.
		/// </summary>
		public ScratchImage LoadFromDDSFile(string sPath, DDS_FLAGS eFlags)
		{
			using (FileStream cStream = File.OpenRead(sPath))
			{
				return FromPfim(Dds.Create(cStream, new PfimConfig()));
			}
		}

		public ScratchImage LoadFromDDSMemory(IntPtr pData, int iSize, DDS_FLAGS eFlags)
		{
			using (MemoryStream cStream = new MemoryStream(Copy(pData, iSize)))
			{
				return FromPfim(Dds.Create(cStream, new PfimConfig()));
			}
		}

		public ScratchImage LoadFromTGAMemory(IntPtr pData, int iSize)
		{
			using (MemoryStream cStream = new MemoryStream(Copy(pData, iSize)))
			{
				return FromPfim(Targa.Create(cStream, new PfimConfig()));
			}
		}

		/// <summary>
		/// Decodes an image that System.Drawing reads (JPEG, PNG, BMP, GIF).
		/// </summary>
		public ScratchImage LoadFromWICMemory(IntPtr pData, int iSize, WIC_FLAGS eFlags)
		{
			using (MemoryStream cStream = new MemoryStream(Copy(pData, iSize)))
			using (System.Drawing.Bitmap cSource = new System.Drawing.Bitmap(cStream))
			using (System.Drawing.Bitmap cBitmap = new System.Drawing.Bitmap(cSource.Width, cSource.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (System.Drawing.Graphics cGraphics = System.Drawing.Graphics.FromImage(cBitmap))
				{
					cGraphics.DrawImage(cSource, 0, 0, cSource.Width, cSource.Height);
				}
				System.Drawing.Rectangle cRect = new System.Drawing.Rectangle(0, 0, cBitmap.Width, cBitmap.Height);
				System.Drawing.Imaging.BitmapData cData = cBitmap.LockBits(cRect, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				try
				{
					int iRowPitch = cBitmap.Width * 4;
					byte[] aPixels = new byte[iRowPitch * cBitmap.Height];
					for (int y = 0; y < cBitmap.Height; y++)
					{
						Marshal.Copy(cData.Scan0 + y * cData.Stride, aPixels, y * iRowPitch, iRowPitch);
					}
					return new ScratchImage(cBitmap.Width, cBitmap.Height, DXGI_FORMAT.B8G8R8A8_UNORM, aPixels);
				}
				finally
				{
					cBitmap.UnlockBits(cData);
				}
			}
		}

		/// <summary>
		/// Block-compressed formats; the loaders here never return one.
		/// </summary>
		public bool IsCompressed(DXGI_FORMAT eFormat)
		{
			// Always false in this stub, unlike DirectXTex, which returns true for the
			// block-compressed BC formats.
			return false;
		}

		private static byte[] Copy(IntPtr pData, int iSize)
		{
			byte[] aData = new byte[iSize];
			Marshal.Copy(pData, aData, 0, iSize);
			return aData;
		}

		/// <summary>
		/// Turns Pfim's decoded image (B, G, R[, A] byte order, or 8 and 16 bit forms) into 32-bit
		/// B8G8R8A8 rows.
		/// </summary>
		private static ScratchImage FromPfim(IImage cImage)
		{
			using (cImage as IDisposable)
			{
				if (cImage.Compressed)
				{
					cImage.Decompress();
				}
				int iWidth = cImage.Width;
				int iHeight = cImage.Height;
				byte[] aSource = cImage.Data;
				byte[] aPixels = new byte[iWidth * iHeight * 4];
				for (int y = 0; y < iHeight; y++)
				{
					int iIn = y * cImage.Stride;
					int iOut = y * iWidth * 4;
					for (int x = 0; x < iWidth; x++, iOut += 4)
					{
						switch (cImage.Format)
						{
							case ImageFormat.Rgba32:
								Buffer.BlockCopy(aSource, iIn + x * 4, aPixels, iOut, 4);
								break;
							case ImageFormat.Rgb24:
								Buffer.BlockCopy(aSource, iIn + x * 3, aPixels, iOut, 3);
								aPixels[iOut + 3] = 255;
								break;
							case ImageFormat.Rgb8:
								aPixels[iOut] = aPixels[iOut + 1] = aPixels[iOut + 2] = aSource[iIn + x];
								aPixels[iOut + 3] = 255;
								break;
							default:
								Write16(aPixels, iOut, cImage.Format, aSource[iIn + x * 2] | (aSource[iIn + x * 2 + 1] << 8));
								break;
						}
					}
				}
				return new ScratchImage(iWidth, iHeight, DXGI_FORMAT.B8G8R8A8_UNORM, aPixels);
			}
		}

		private static void Write16(byte[] aPixels, int iOut, ImageFormat eFormat, int iValue)
		{
			int b, g, r, a;
			switch (eFormat)
			{
				case ImageFormat.R5g6b5:
					b = (iValue & 0x1F) * 255 / 31;
					g = ((iValue >> 5) & 0x3F) * 255 / 63;
					r = ((iValue >> 11) & 0x1F) * 255 / 31;
					a = 255;
					break;
				case ImageFormat.R5g5b5:
				case ImageFormat.R5g5b5a1:
					b = (iValue & 0x1F) * 255 / 31;
					g = ((iValue >> 5) & 0x1F) * 255 / 31;
					r = ((iValue >> 10) & 0x1F) * 255 / 31;
					a = eFormat == ImageFormat.R5g5b5a1 && (iValue & 0x8000) == 0 ? 0 : 255;
					break;
				case ImageFormat.Rgba16:
					b = (iValue & 0xF) * 17;
					g = ((iValue >> 4) & 0xF) * 17;
					r = ((iValue >> 8) & 0xF) * 17;
					a = ((iValue >> 12) & 0xF) * 17;
					break;
				default:
					throw new NotSupportedException("Unsupported pixel format " + eFormat);
			}
			aPixels[iOut] = (byte)b;
			aPixels[iOut + 1] = (byte)g;
			aPixels[iOut + 2] = (byte)r;
			aPixels[iOut + 3] = (byte)a;
		}
	}
}
