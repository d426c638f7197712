// Stand-in for the DirectXTexNet assembly: a decoded image held in unmanaged memory, as the loaders return it.
using System;
using System.Runtime.InteropServices;

namespace DirectXTexNet
{
	public class TexMetadata
	{
		public int Width;
		public int Height;
		public DXGI_FORMAT Format;
	}

	/// <summary>
	/// One image of a ScratchImage: its pixels stay valid while the ScratchImage is alive.
	/// </summary>
	public class Image
	{
		public int Width;
		public int Height;
		public DXGI_FORMAT Format;
		public long RowPitch;
		public long SlicePitch;
		public IntPtr Pixels;
	}

	/// <summary>
	/// A single 32-bit image (no mip levels, arrays or slices), in R8G8B8A8 or B8G8R8A8 order.
	/// </summary>
	public class ScratchImage : IDisposable
	{
		private readonly TexMetadata m_cMetadata;
		private readonly Image m_cImage;

		internal ScratchImage(int iWidth, int iHeight, DXGI_FORMAT eFormat, byte[] aPixels)
		{
			m_cMetadata = new TexMetadata { Width = iWidth, Height = iHeight, Format = eFormat };
			m_cImage = new Image { Width = iWidth, Height = iHeight, Format = eFormat, RowPitch = iWidth * 4L, SlicePitch = aPixels.Length };
			m_cImage.Pixels = Marshal.AllocHGlobal(Math.Max(aPixels.Length, 1));
			Marshal.Copy(aPixels, 0, m_cImage.Pixels, aPixels.Length);
		}

		~ScratchImage()
		{
			Release();
		}

		public void Dispose()
		{
			Release();
			GC.SuppressFinalize(this);
		}

		private void Release()
		{
			if (m_cImage.Pixels != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(m_cImage.Pixels);
				m_cImage.Pixels = IntPtr.Zero;
			}
		}

		public TexMetadata GetMetadata()
		{
			return new TexMetadata { Width = m_cMetadata.Width, Height = m_cMetadata.Height, Format = m_cMetadata.Format };
		}

		public Image GetImage(int iMip, int iItem, int iSlice)
		{
			if (iMip != 0 || iItem != 0 || iSlice != 0)
			{
				throw new ArgumentOutOfRangeException("iMip", "The image holds one level, one item and one slice.");
			}
			return m_cImage;
		}

		public Image GetImage(int iIndex)
		{
			return GetImage(iIndex, 0, 0);
		}

		/// <summary>
		/// The images here are never block-compressed, so this converts to the format asked for
		/// (UNKNOWN keeps the current one).
		/// </summary>
		public ScratchImage Decompress(DXGI_FORMAT eFormat)
		{
			return Convert(eFormat == DXGI_FORMAT.UNKNOWN ? m_cMetadata.Format : eFormat, TEX_FILTER_FLAGS.DEFAULT, 0.5f);
		}

		/// <summary>
		/// Converts between R8G8B8A8 and B8G8R8A8 (swapping red and blue), or copies when the
		/// format is the same.
		/// </summary>
		public ScratchImage Convert(DXGI_FORMAT eFormat, TEX_FILTER_FLAGS eFilter, float fThreshold)
		{
			if (eFormat != DXGI_FORMAT.R8G8B8A8_UNORM && eFormat != DXGI_FORMAT.B8G8R8A8_UNORM)
			{
				throw new NotSupportedException("Unsupported target format " + eFormat);
			}
			byte[] aPixels = new byte[m_cImage.SlicePitch];
			Marshal.Copy(m_cImage.Pixels, aPixels, 0, aPixels.Length);
			if (eFormat != m_cMetadata.Format)
			{
				for (int i = 0; i + 3 < aPixels.Length; i += 4)
				{
					byte bFirst = aPixels[i];
					aPixels[i] = aPixels[i + 2];
					aPixels[i + 2] = bFirst;
				}
			}
			return new ScratchImage(m_cMetadata.Width, m_cMetadata.Height, eFormat, aPixels);
		}
	}
}
