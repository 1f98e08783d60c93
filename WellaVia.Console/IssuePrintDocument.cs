/*
 * Prints a range of issue pages, one per sheet. The constructor offers a zero-based range to the
 * print dialog as 1-based pages, and OnBeginPrint reads the chosen range back. OnPrintPage renders
 * each page and scales it to fit the printable area, which is measured once per job and cleared in
 * OnEndPrint. pageIndex advances after each page until it passes pageEnd.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using WellaVia.Core;

namespace WellaVia.Console
{
    public class IssuePrintDocument : PrintDocument
    {
        private int minimumPage;
        private int maximumPage;
        private int pageStart;
        private int pageEnd;
        private int pageIndex;
        private Rectangle printerBounds;
        private IssueManagerComponent issueManagerComponent;

        public int PageIndex
        {
            get
            {
                return pageIndex;
            }
            set
            {
                pageIndex = value;
            }
        }

        public int PageStart
        {
            get
            {
                return pageStart;
            }
            set
            {
                pageStart = value;
            }
        }

        public int PageEnd
        {
            get
            {
                return pageEnd;
            }
            set
            {
                pageEnd = value;
            }
        }

        public IssuePrintDocument()
        {
        }

        public IssuePrintDocument(int pageStart, int pageEnd, int minimumPage, int maximumPage, IssueManagerComponent issueManagerComponent)
        {
            PrinterSettings ps = this.PrinterSettings;
            this.issueManagerComponent = issueManagerComponent;
            this.minimumPage = minimumPage;
            this.maximumPage = maximumPage;
            this.pageIndex = pageStart;
            this.pageStart = pageStart;
            this.pageEnd = pageEnd;
            // The dialog counts from 1, so zero-based pages 0 to 3 are shown as 1 to 4.
            ps.FromPage = pageStart + 1;
            ps.ToPage = pageEnd + 1;
            ps.MinimumPage = minimumPage;
            ps.MaximumPage = maximumPage;
            ps.PrintRange = PrintRange.SomePages;
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            PrinterSettings ps = this.PrinterSettings;
            // Selection and SomePages turn the 1-based dialog range back into indexes, e.g.
            // FromPage 3 and ToPage 5 give pages 2 to 4; AllPages takes minimumPage and
            // maximumPage as stored.
            switch (ps.PrintRange)
            {
                case PrintRange.AllPages:
                    pageStart = minimumPage;
                    pageEnd = maximumPage;
                    break;
                case PrintRange.Selection:
                    pageStart = ps.FromPage - 1;
                    pageEnd = ps.ToPage - 1;
                    break;
                case PrintRange.SomePages:
                    pageStart = ps.FromPage - 1;
                    pageEnd = ps.ToPage - 1;
                    break;
            }
            // Restarting here lets the same document print again from the start of its range.
            this.PageIndex = this.PageStart;
            base.OnBeginPrint(e);
        }

        protected override void OnEndPrint(PrintEventArgs e)
        {
            base.OnEndPrint(e);
            // Cleared so the next job measures the printable area again for its printer.
            printerBounds = Rectangle.Empty;
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            // Measured on the first page only; later pages reuse the cached rectangle.
            if (printerBounds.IsEmpty == true)
            {
                printerBounds = PrinterBounds.ActualPrinterPageBounds(e);
            }
            double printerWidth = (double)printerBounds.Width;
            double printerHeight = (double)printerBounds.Height;

            Size size = issueManagerComponent.GetPageSize(pageIndex);
            // Page size in 96-dpi pixels is rendered at 150 dpi, so 816 by 1056 becomes 1275 by
            // 1650.
            double width = size.Width / 96f * 150f;
            double height = size.Height / 96f * 150f;

            DJVUPageBitmap pageBitmap = issueManagerComponent.GetPageBitmap(pageIndex, (int)width, (int)height, 0);
            // Fit height or width...
            double x, y, w, h;
            // A printable area relatively narrower than the page fits the width and centres
            // vertically, otherwise the height; e.g. area 800 by 1050 against page 816 by 1056
            // fits width, giving h about 1035.
            if (printerWidth / printerHeight < size.Width / (double)size.Height)
            {
                w = printerWidth;
                h = (printerWidth / size.Width) * size.Height;
                x = printerBounds.X;
                y = printerBounds.Y + Utility.CenterMinZero(h, printerHeight);
            }
            else
            {
                w = (printerHeight / size.Height) * size.Width;
                h = printerHeight;
                x = printerBounds.X + Utility.CenterMinZero(w, printerWidth);
                y = printerBounds.Y;
            }
            // The whole page into the rectangle (Mono misplaces images drawn from a source rectangle when printing).
            e.Graphics.DrawImage(pageBitmap.Bitmap, new Rectangle((int)x, (int)y, (int)w, (int)h));
            // Tested before the index moves on: for pages 2 to 4, pages 2 and 3 report more pages
            // and page 4 ends the job.
            e.HasMorePages = PageIndex < PageEnd;
            PageIndex = pageIndex + 1;
        }
    }


    /// <summary>
    /// Gives the page rectangle shrunk by a quarter-inch margin and shifted so its origin matches
    /// the printer's physical offset.
    /// </summary>
    class PrinterBounds
    {
        private const int PHYSICALOFFSETX = 112;
        private const int PHYSICALOFFSETY = 113;

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int capindex);

        public static Rectangle ActualPrinterPageBounds(PrintPageEventArgs e)
        {
            // The device context is released before the Graphics is used again, since GDI+ calls
            // fail while it is held.
            IntPtr hdc = e.Graphics.GetHdc();
            int originX = PrinterBounds.GetDeviceCaps(hdc, PHYSICALOFFSETX);
            int originY = PrinterBounds.GetDeviceCaps(hdc, PHYSICALOFFSETY);
            e.Graphics.ReleaseHdc(hdc);
            // Device pixels become hundredths of an inch, matching PageBounds: an offset of 60 at
            // 600 dpi becomes 10.
            originX = (int)((double)originX * 100.0 / (double)e.Graphics.DpiX);
            originY = (int)((double)originY * 100.0 / (double)e.Graphics.DpiY);


            Rectangle bounds = e.PageBounds;
            bounds.Inflate(-25, -25);
            bounds.Offset(-originX, -originY);
            return bounds;
        }
    }
}
