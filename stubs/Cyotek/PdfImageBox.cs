// Stand-in for the Cyotek.Windows.Forms.PdfImageBox control (not served by any registry).
// Shows the current page of a PDF, rendered by the Pdf2Image stand-in, with zoom, fit to the
// control's size, actual size and page moves.
using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.GhostScript.PdfConversion;

namespace Cyotek.Windows.Forms
{
    public class PdfImageBox : ScrollableControl
    {
        private static readonly int[] ZoomLevels = { 10, 25, 50, 75, 100, 150, 200, 300, 400 };
        private Pdf2Image converter;
        private Bitmap image;
        private int currentPage;
        private int zoom = 100;
        private bool sizeToFit;

        public PdfImageBox()
        {
            Settings = new Pdf2ImageSettings();
            AutoScroll = true;
            DoubleBuffered = true;
            BackColor = Color.Gray;
        }

        /// <summary>
        /// AllowClickZoom and AutoPan are only stored in this stub, where no mouse handling reads
        /// them, while in Cyotek's ImageBox they turn on zooming by click and panning by dragging.
        /// </summary>
        public bool AllowClickZoom { get; set; }

        public bool AutoPan { get; set; }

        public string PdfFileName { get; set; }

        public string PdfPassword { get; set; }

        public Pdf2ImageSettings Settings { get; set; }

        public int PageCount
        {
            get { return converter == null ? 0 : converter.PageCount; }
        }

        public int CurrentPage
        {
            get { return currentPage; }
            set
            {
                if (converter == null || value < 1 || value > PageCount || value == currentPage)
                    return;
                currentPage = value;
                if (image != null)
                    image.Dispose();
                image = converter.GetImage(currentPage);
                UpdateLayout();
            }
        }

        public bool CanMoveFirst { get { return PageCount > 0 && currentPage != 1; } }

        public bool CanMovePrevious { get { return currentPage > 1; } }

        public bool CanMoveNext { get { return currentPage < PageCount; } }

        public bool CanMoveLast { get { return PageCount > 0 && currentPage != PageCount; } }

        public bool SizeToFit
        {
            get { return sizeToFit; }
            set
            {
                sizeToFit = value;
                UpdateLayout();
            }
        }

        public int Zoom
        {
            get { return zoom; }
            set
            {
                zoom = Math.Max(1, value);
                sizeToFit = false;
                UpdateLayout();
            }
        }

        public void OpenPDF(string fileName, string password)
        {
            PdfFileName = fileName;
            PdfPassword = password;
            converter = new Pdf2Image(fileName, Settings);
            currentPage = 0;
            CurrentPage = 1;
        }

        public void FirstPage() { CurrentPage = 1; }

        public void PreviousPage() { CurrentPage = currentPage - 1; }

        public void NextPage() { CurrentPage = currentPage + 1; }

        public void LastPage() { CurrentPage = PageCount; }

        public void ActualSize() { Zoom = 100; }

        public void ZoomIn()
        {
            foreach (int level in ZoomLevels)
            {
                if (level > zoom)
                {
                    Zoom = level;
                    return;
                }
            }
        }

        public void ZoomOut()
        {
            for (int i = ZoomLevels.Length - 1; i >= 0; i--)
            {
                if (ZoomLevels[i] < zoom)
                {
                    Zoom = ZoomLevels[i];
                    return;
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateLayout();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (image == null)
                return;
            Size size = ScaledSize();
            e.Graphics.DrawImage(image, new Rectangle(AutoScrollPosition, size));
        }

        // Zoom is in percent of the page's size at the screen's 96 dpi.
        private Size ScaledSize()
        {
            float scale = zoom / 100f * 96f / Settings.Dpi;
            return new Size((int)(image.Width * scale), (int)(image.Height * scale));
        }

        private void UpdateLayout()
        {
            if (image == null)
                return;
            if (sizeToFit && ClientSize.Width > 0 && ClientSize.Height > 0)
            {
                float fit = Math.Min((float)ClientSize.Width / image.Width, (float)ClientSize.Height / image.Height);
                zoom = Math.Max(1, (int)(fit * Settings.Dpi / 96f * 100f));
            }
            AutoScrollMinSize = sizeToFit ? Size.Empty : ScaledSize();
            Invalidate();
        }
    }
}
