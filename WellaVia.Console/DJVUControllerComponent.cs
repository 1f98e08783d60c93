/*
 * Wraps the exports of WellaVia.DJVU.dll. They take no document handle, so the open document lives
 * in native state shared by every instance, and Open must succeed before any page call. Open
 * closes the current document, opens the new one and sizes a per-page size cache from the page
 * count. GetPageSize fills that cache lazily, and GetPageBitmap renders straight into a pinned
 * DJVUPageBitmap buffer. Prefetch collects a window of page indices and restarts a 250 ms UI
 * timer; when it fires and the worker is idle, the list goes to a background worker that calls
 * LoadPages. Close stops the timer and resets the managed state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WellaVia.Console
{
    public class DJVUControllerComponent : Component
    {
        /// <summary>
        /// Width/height pair filled by the native GetPageSize through a ref argument; its fields
        /// are declared cx first, then cy, which sets the order the native side sees.
        /// </summary>
        public struct SIZE
        {
            /// <summary>
            /// Initializes a new instance of the SIZE struct.
            /// </summary>
            public SIZE(int cx, int cy)
            {
                this.cx = cx;
                this.cy = cy;
            }
            public int cx;
            public int cy;

            /// <summary>
            /// Converts to a System.Drawing.Size; only a (0,0) result counts as IsEmpty, which the
            /// page-size cache treats as not yet loaded.
            /// </summary>
            public Size Size
            {
                get { return new Size(cx, cy); }
            }
        }

        [DllImport("WellaVia.DJVU.dll")]
        public static extern bool OpenDocument(string fileName, string username, string password);

        [DllImport("WellaVia.DJVU.dll")]
        public static extern void CloseDocument();

        [DllImport("WellaVia.DJVU.dll")]
        public static extern int GetPageCount();

        /// <summary>
        /// Called with the number of indices and the index array itself, built from the prefetch
        /// list.
        /// </summary>
        [DllImport("WellaVia.DJVU.dll")]
        public static extern bool LoadPages(int count, [In, Out] int[] array, bool optimize);

        [DllImport("WellaVia.DJVU.dll")]
        public static extern bool GetPageSize(int pageIndex, ref SIZE size);

        [DllImport("WellaVia.DJVU.dll")]
        public static extern bool GetPageGamma(int pageIndex, ref double gamma);

        [DllImport("WellaVia.DJVU.dll")]
        public static extern bool GetPageDPI(int pageIndex, ref int DPI);

        /// <summary>
        /// Writes pixels into unmanaged memory at bitmapData; GetPageBitmap passes a pinned buffer
        /// of width*height*4 bytes.
        /// </summary>
        [DllImport("WellaVia.DJVU.dll")]
        public static extern bool GetPageBitmapData(int pageIndex, int width, int height, int rotation, IntPtr bitmapData);

        private IContainer components;
        private BackgroundWorker backgroundWorkerPageLoader;
        private Timer timerPrefetch;
        /// <summary>
        /// Non-null exactly while a document is open; IsFileOpen and Close both test it.
        /// </summary>
        private string openFileName = null;
        private int pageCount = 0;
        /// <summary>
        /// One Size slot per page, Size.Empty until that page is first queried; null while no
        /// document is open.
        /// </summary>
        private Size[] pageSizeArray = null;
        /// <summary>
        /// Pending prefetch window; each Prefetch call replaces it, and the timer tick hands it to
        /// the worker and clears it.
        /// </summary>
        private List<int> prefetchPagesList = null;


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The 250 ms interval delays each prefetch, so a burst of Prefetch calls collapses into
        /// one load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
            this.backgroundWorkerPageLoader = new global::System.ComponentModel.BackgroundWorker();
            this.timerPrefetch = new global::System.Windows.Forms.Timer(this.components);

            this.backgroundWorkerPageLoader.WorkerSupportsCancellation = true;
            this.backgroundWorkerPageLoader.DoWork += new global::System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerPageLoader_DoWork);

            this.timerPrefetch.Interval = 250;
            this.timerPrefetch.Tick += new global::System.EventHandler(this.timerPrefetch_Tick);
        }

        public DJVUControllerComponent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adding itself to the container means disposing the container also disposes this
        /// component.
        /// </summary>
        public DJVUControllerComponent(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
        }

        public bool IsFileOpen
        {
            get
            {
                return (openFileName != null);
            }
        }

        public int PageCount
        {
            get
            {
                return this.pageCount;
            }
        }

        /// <summary>
        /// Returns -1 when there are no pages, so range checks against it reject every index and
        /// loops up to it run zero times.
        /// </summary>
        public int LastPageIndex
        {
            get
            {
                if (pageCount == 0)
                    return -1;
                return this.pageCount - 1;
            }
        }

        /// <summary>
        /// Closes any current document first, since the native side holds one; if the new open
        /// fails, the old one stays closed and false is returned.
        /// </summary>
        public bool Open(string fileName, string username, string password)
        {
            Close();

            if (!OpenDocument(fileName, username, password))
                return false;

            this.openFileName = fileName;
            this.pageCount = GetPageCount();

            // Fresh array whose entries all start as Size.Empty, one per page.
            this.pageSizeArray = new Size[this.pageCount];

            return true;
        }

        public void Close()
        {
            if (openFileName != null)
            {
                // Stopping the timer keeps a queued prefetch from starting after the native
                // document is closed.
                timerPrefetch.Stop();

                CloseDocument();
                openFileName = null;
                pageCount = 0;
                pageSizeArray = null;
            }
        }

        /// <summary>
        /// The caller owns a non-null result and releases it with Close or Dispose; on native
        /// failure the buffer is released here and null is returned.
        /// </summary>
        public DJVUPageBitmap GetPageBitmap(int pageIndex, int width, int height, int rotation)
        {
            DJVUPageBitmap bitmap = new DJVUPageBitmap(width, height);
            bool status = GetPageBitmapData(pageIndex, width, height, rotation, bitmap.BitmapData);
            if (!status)
            {
                bitmap.Close();
                return null;
            }
            return bitmap;
        }

        /// <summary>
        /// Any index outside 0..LastPageIndex returns Size.Empty; with 10 pages index 10 fails, and
        /// with no document open every index fails because LastPageIndex is -1.
        /// </summary>
        public Size GetPageSize(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex > LastPageIndex)
                return Size.Empty;

            // A page whose real size is (0,0) is never seen as cached and is asked for again on
            // each call.
            if (!pageSizeArray[pageIndex].IsEmpty)
                return pageSizeArray[pageIndex];

            SIZE size = new SIZE();
            // A native failure leaves the slot empty, so the next call retries.
            if (!GetPageSize(pageIndex, ref size))
                return Size.Empty;

            pageSizeArray[pageIndex] = size.Size;
            return pageSizeArray[pageIndex];
        }

        /// <summary>
        /// Window runs from five pages before to six after, clamped to the document: with 20 pages,
        /// index 2 gives 0..8 and index 18 gives 13..19; with no document the list is empty.
        /// </summary>
        public void Prefetch(int pageIndex)
        {
            timerPrefetch.Stop();

            List<int> list = new List<int>();

            for (int i = Math.Max(0, pageIndex - 5); i <= Math.Min(pageIndex + 6, LastPageIndex); i++)
            {
                list.Add(i);
            }

            this.prefetchPagesList = list;
            // Stop then Start restarts the 250 ms countdown, so only the last of a quick series of
            // calls gets loaded.
            timerPrefetch.Start();
        }

        /// <summary>
        /// Runs on a thread-pool thread; the list arrives as the worker argument and is passed as
        /// an array with optimize set to true.
        /// </summary>
        private void backgroundWorkerPageLoader_DoWork(object sender, DoWorkEventArgs e)
        {
            List<int> list = (List<int>)e.Argument;
            LoadPages(list.Count, list.ToArray(), true);
        }

        /// <summary>
        /// While a load is still running the timer keeps ticking and retries every 250 ms, since
        /// RunWorkerAsync throws if called while the worker is busy.
        /// </summary>
        private void timerPrefetch_Tick(object sender, EventArgs e)
        {
            if (backgroundWorkerPageLoader.IsBusy)
                return;
            timerPrefetch.Stop();

            List<int> list = this.prefetchPagesList;
            // Clearing the field hands this list to the worker, so a later Prefetch builds a new
            // list instead of changing it.
            this.prefetchPagesList = null;
            backgroundWorkerPageLoader.RunWorkerAsync(list);
        }
    }
}
