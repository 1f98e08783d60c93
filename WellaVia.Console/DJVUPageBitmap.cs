/*
 * Owns a 32-bit-per-pixel buffer of width*height*4 bytes, pinned with a GCHandle from
 * construction, so native code can write into it through BitmapData and a GDI+ Bitmap can wrap the
 * same memory without copying. DPI, gamma and rotation are plain values set by callers, and a
 * non-zero rotation swaps the reported Width and Height. Close or Dispose disposes the wrapper
 * Bitmap before unpinning the buffer; a second call does nothing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace WellaVia.Console
{
    public class DJVUPageBitmap : IDisposable
    {
        int width = 0;
        int height = 0;
        int dpi = 0;
        double gamma = 0.0d;
        byte[] bitmapData = null;
        int rotation = 0;
        GCHandle bitmapDataHandle;
        Bitmap bitmap = null;

        public DJVUPageBitmap(int width, int height)
        {
            this.width = width;
            this.height = height;

            // Four bytes per pixel: 100x50 gives 20,000 bytes. Pinning stops the garbage collector
            // from moving the array while native code or the Bitmap holds its address.
            this.bitmapData = new byte[4 * width * height];
            this.bitmapDataHandle = GCHandle.Alloc(bitmapData, GCHandleType.Pinned);
        }

        /// <summary>
        /// Any non-zero rotation swaps the reported dimensions, not only 90 or 270; the stored
        /// buffer size stays the same.
        /// </summary>
        public int Width
        {
            get
            {
                if (rotation != 0)
                    return this.height;
                return this.width;
            }
        }

        public int Height
        {
            get
            {
                if (rotation != 0)
                    return this.width;
                return this.height;
            }
        }

        public int DPI
        {
            get { return this.dpi; }
            set { this.dpi = value; }
        }

        public double Gamma
        {
            get { return this.gamma; }
            set { this.gamma = value; }
        }

        public int Rotation
        {
            get { return this.rotation; }
            set
            {
                if (this.rotation != value)
                    this.rotation = value;
            }
        }

        public IntPtr BitmapData
        {
            get { return bitmapDataHandle.AddrOfPinnedObject(); }
        }

        /// <summary>
        /// Built once and then reused; it uses the unrotated width and height with a stride of
        /// width*4 over the pinned memory, so it must not be used after Close.
        /// </summary>
        public Bitmap Bitmap
        {
            get
            {
                if (bitmap == null)
                {
                    // here we assume this.bitmapData is 32bpp RGB format
                    bitmap = new Bitmap(width, height, width * 4, PixelFormat.Format32bppRgb, bitmapDataHandle.AddrOfPinnedObject());
                }
                return bitmap;
            }
        }

        public void Close()
        {
            if (this.bitmapData != null)
            {
                // The Bitmap is disposed before the handle is freed because it points into the
                // pinned buffer.
                if (bitmap != null)
                    bitmap.Dispose();
                bitmap = null;

                if (this.bitmapData != null)
                {
                    bitmapDataHandle.Free();
                    bitmapData = null;
                }
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
