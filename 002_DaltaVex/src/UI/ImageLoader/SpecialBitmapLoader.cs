/*
 * Decodes texture images with DirectXTexNet into 32-bit ARGB GDI+ Bitmaps, either from a DDS file
 * path or from a stream whose leading bytes choose the DDS, JPEG or TGA decoder. Both paths load
 * into a native ScratchImage, decompress block-compressed formats, and copy the first image's
 * pixel memory into a locked Bitmap in one block. The native images are disposed in finally
 * blocks, so only the managed Bitmap outlives a call. Any exception is passed to
 * TORMERENExceptionLogger and the caller gets null instead.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using DirectXTexNet;
using DaltaVex.IO;

namespace DaltaVex.UI.ImageLoader
{
    public class SpecialBitmapLoader
    {
        /// <summary>
        /// Reads cResRef as a DDS file path. A compressed image is decompressed straight to
        /// B8G8R8A8_UNORM, while an uncompressed one is copied in whatever format it was stored in.
        /// Returns null when loading or copying throws.
        /// </summary>
        public static unsafe Bitmap LoadImageFromFile(string cResRef)
        {
            ScratchImage scratchImage = null;
            ScratchImage decompressedImage = null;
            try
            {
                TexHelper texHelper = TexHelper.Instance;

                // Load image from DDS file into ScratchImage
                scratchImage = texHelper.LoadFromDDSFile(cResRef, DDS_FLAGS.NONE);

                // If image is compressed, decompress
                decompressedImage = scratchImage;

                // decompressedImage starts as an alias of scratchImage, so the finally block must
                // dispose it only when Decompress produced a separate object; otherwise the same
                // native image would be disposed twice.
                if (texHelper.IsCompressed(scratchImage.GetMetadata().Format))
                {
                    decompressedImage = scratchImage.Decompress(DXGI_FORMAT.B8G8R8A8_UNORM);
                }

                // Get image metadata
                TexMetadata metadata = decompressedImage.GetMetadata();
                int width = metadata.Width;
                int height = metadata.Height;

                // Create Bitmap
                Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);

                // Lock Bitmap bits for writing
                Rectangle rect = new Rectangle(0, 0, width, height);
                // LockBits exposes Scan0 and Stride for the whole bitmap; UnlockBits must follow
                // before the Bitmap is returned or drawn.
                BitmapData bmpData = bitmap.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

                // Copy image data into Bitmap
                DirectXTexNet.Image image = decompressedImage.GetImage(0, 0, 0);
                IntPtr pixels = image.Pixels;
                // Total bytes in the source image, e.g. 256 rows with a RowPitch of 1024 (256
                // pixels of 4 bytes) gives 262144.
                long bufferLength = height * image.RowPitch;

                // The third argument is the destination capacity (Stride * height) and the fourth
                // is the byte count; Buffer.MemoryCopy throws ArgumentOutOfRangeException when the
                // count exceeds the capacity, and that exception lands in the catch below.
                Buffer.MemoryCopy(pixels.ToPointer(), (void*)bmpData.Scan0, bmpData.Stride * height, bufferLength);

                // Unlock Bitmap bits
                bitmap.UnlockBits(bmpData);
                // Returning from inside try still runs the finally block, which disposes the
                // native images after the pixels have been copied into the Bitmap.
                return bitmap;
            }
            catch (Exception exc)
            {
                // The exception is logged and swallowed, so execution falls through to return
                // null.
                TORMERENExceptionLogger.LogException(exc);
            }
            finally
            {
                if (decompressedImage != null && decompressedImage != scratchImage)
                {
                    decompressedImage.Dispose();
                }
                scratchImage?.Dispose();
            }
            return null;
        }

        /// <summary>
        /// Matches the JPEG start-of-image marker FF D8 followed by the FF that begins the next
        /// segment; the length check keeps short arrays from throwing.
        /// </summary>
        private static bool IsJPEG(byte[] data)
        {
            return data.Length >= 3 && data[0] == 0xFF && data[1] == 0xD8 && data[2] == 0xFF;
        }

        /// <summary>
        /// Compares the first four bytes against the DDS file magic.
        /// </summary>
        private static bool IsDDS(byte[] data)
        {
            return data.Length >= 4 && data[0] == 0x44 && data[1] == 0x44 && data[2] == 0x53 && data[3] == 0x20;
        }

        /// <summary>
        /// TGA has no magic number, so this tests whether the 18-byte header holds plausible
        /// values. It is checked last in LoadImageFromStream because data of other kinds can pass
        /// it by chance.
        /// </summary>
        private static bool IsTGA(byte[] data)
        {
            // 18 bytes is the fixed TGA header size; every field read below lies inside it.
            if (data.Length < 18)
            {
                return false;
            }

            // Byte 1: Color map type (0 or 1)
            byte colorMapType = data[1];
            if (colorMapType != 0 && colorMapType != 1)
            {
                return false;
            }

            // Byte 2: Image type (1, 2, 3 and their run-length encoded forms 9, 10, 11)
            byte imageType = data[2];
            // Image types outside this set, including 0 (no image data), are rejected.
            if (Array.IndexOf(new byte[] { 1, 2, 3, 9, 10, 11 }, imageType) < 0)
            {
                return false;
            }

            // Byte 16: Pixel depth (8, 15, 16, 24, 32)
            byte pixelDepth = data[16];
            if (Array.IndexOf(new byte[] { 8, 15, 16, 24, 32 }, pixelDepth) < 0)
            {
                return false;
            }

            // Bytes 12-13: Image width
            // Bytes 14-15: Image height
            ushort width = BitConverter.ToUInt16(data, 12);
            // BitConverter follows the machine's byte order; TGA stores these fields
            // little-endian, so they read correctly on little-endian hosts.
            ushort height = BitConverter.ToUInt16(data, 14);

            // A zero width or height is treated as not a TGA image.
            if (width == 0 || height == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the stream from its current position to the end into a byte array, then sniffs the
        /// format from the leading bytes. Unlike the file loader, every decoded image is converted
        /// to B8G8R8A8_UNORM before copying. Returns null for an unrecognised format or when
        /// decoding throws.
        /// </summary>
        public static unsafe Bitmap LoadImageFromStream(Stream cStream)
        {
            byte[] binaryData;
            using (var s = new MemoryStream())
            {
                cStream.CopyTo(s);
                binaryData = s.ToArray();
            }

            // The array is pinned so the native loaders get a fixed address; the handle is freed
            // in finally on every path, including the early return for unknown formats.
            GCHandle pinnedArray = GCHandle.Alloc(binaryData, GCHandleType.Pinned);
            ScratchImage scratchImageLoad = null;
            ScratchImage converted = null;
            try
            {
                IntPtr pDataIn = pinnedArray.AddrOfPinnedObject();

                // Order of checks is DDS, then JPEG, then the weaker TGA header test.
                if (IsDDS(binaryData))
                {
                    scratchImageLoad = TexHelper.Instance.LoadFromDDSMemory(pDataIn, binaryData.Length, DDS_FLAGS.NONE);
                }
                else if (IsJPEG(binaryData))
                {
                    // JPEG goes through the WIC decoder.
                    scratchImageLoad = TexHelper.Instance.LoadFromWICMemory(pDataIn, binaryData.Length, WIC_FLAGS.NONE);
                }
                else if (IsTGA(binaryData))
                {
                    scratchImageLoad = TexHelper.Instance.LoadFromTGAMemory(pDataIn, binaryData.Length);
                }
                else
                {
                    // Unrecognised data returns null without logging; finally still frees the
                    // pinned handle.
                    return null;
                }

                // Decompressing with UNKNOWN lets the library choose the output format. The
                // compressed image is disposed at once and replaced, so finally only ever has one
                // loaded image to dispose.
                if (TexHelper.Instance.IsCompressed(scratchImageLoad.GetMetadata().Format))
                {
                    ScratchImage decompressed = scratchImageLoad.Decompress(DXGI_FORMAT.UNKNOWN);
                    scratchImageLoad.Dispose();
                    scratchImageLoad = decompressed;
                }
                // B8G8R8A8_UNORM stores bytes as B, G, R, A, which is the in-memory layout of
                // Format32bppArgb, so the copy below needs no channel swapping.
                converted = scratchImageLoad.Convert(DXGI_FORMAT.B8G8R8A8_UNORM, TEX_FILTER_FLAGS.DEFAULT, 0);
                TexMetadata decodedTexMetadata = converted.GetMetadata();
                // Index 0 is the first image of the set; any further mips or array slices are not
                // copied.
                DirectXTexNet.Image decodedImg = converted.GetImage(0);

                int iDecodedWidth = decodedTexMetadata.Width;
                int iDecodedHeight = decodedTexMetadata.Height;
                int iDecodedRowPitch = (int)decodedImg.RowPitch;

                Bitmap retBitmap = new Bitmap(iDecodedWidth, iDecodedHeight, PixelFormat.Format32bppArgb);
                BitmapData bitmapData = retBitmap.LockBits(new Rectangle(0, 0, iDecodedWidth, iDecodedHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

                // Copies RowPitch * height bytes, e.g. 100x50 pixels gives a pitch of 400 and
                // 20000 bytes. Passing the same value as the capacity means the destination's
                // Stride is never checked against it.
                Buffer.MemoryCopy((void*)decodedImg.Pixels, (void*)bitmapData.Scan0, iDecodedRowPitch * iDecodedHeight, iDecodedRowPitch * iDecodedHeight);

                retBitmap.UnlockBits(bitmapData);
                return retBitmap;
            }
            catch (Exception exc)
            {
                TORMERENExceptionLogger.LogException(exc);
            }
            finally
            {
                // converted is disposed first and scratchImageLoad second, then the pin is
                // released; null-conditional calls cover failures before either was created.
                converted?.Dispose();
                scratchImageLoad?.Dispose();
                pinnedArray.Free();
            }
            return null;
        }
    }
}
