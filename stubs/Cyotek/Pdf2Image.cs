// Stand-in for the Cyotek.GhostScript.PdfConversion library (not served by any registry).
// It hands the work on to Debian's ghostscript (the "gs" program): page count and one page
// rendered to PNG at the set resolution, anti-aliased (without it OCR misreads letters).
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace Cyotek.GhostScript.PdfConversion
{
    /// <summary>
    /// Runs the gs program: PageCount asks it for the page count once and caches it, and GetImage
    /// renders one page to a temporary PNG at the Dpi of Pdf2ImageSettings (300 by default), copies
    /// it into a new Bitmap and deletes the file. Any non-zero exit of gs throws
    /// InvalidOperationException.
    /// </summary>
    public class Pdf2ImageSettings
    {
        public Pdf2ImageSettings()
        {
            Dpi = 300;
        }

        public int Dpi { get; set; }
    }

    public class Pdf2Image
    {
        private int pageCount = -1;

        public Pdf2Image(string pdfFileName) : this(pdfFileName, new Pdf2ImageSettings())
        {
        }

        public Pdf2Image(string pdfFileName, Pdf2ImageSettings settings)
        {
            PdfFileName = pdfFileName;
            Settings = settings;
        }

        public string PdfFileName { get; set; }

        public Pdf2ImageSettings Settings { get; set; }

        public int PageCount
        {
            get
            {
                if (pageCount < 0)
                {
                    string file = Path.GetFullPath(PdfFileName).Replace("(", @"\(").Replace(")", @"\)");
                    string output = RunGhostScript("-q -dNODISPLAY -dNOSAFER -dBATCH -dNOPAUSE -c \"(" + file + ") (r) file runpdfbegin pdfpagecount = quit\"");
                    pageCount = int.Parse(output.Trim(), CultureInfo.InvariantCulture);
                }
                return pageCount;
            }
        }

        public void ConvertPdfPageToImage(string outputFileName, int pageNumber)
        {
            RunGhostScript(string.Format(CultureInfo.InvariantCulture,
                "-q -dSAFER -dBATCH -dNOPAUSE -sDEVICE=png16m -dTextAlphaBits=4 -dGraphicsAlphaBits=4 -r{0} -dFirstPage={1} -dLastPage={1} -sOutputFile=\"{2}\" \"{3}\"",
                Settings.Dpi, pageNumber, outputFileName, PdfFileName));
        }

        public Bitmap GetImage(int pageNumber)
        {
            string file = Path.GetTempFileName();
            try
            {
                ConvertPdfPageToImage(file, pageNumber);
                using (Bitmap image = new Bitmap(file))
                {
                    return new Bitmap(image);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        private static string RunGhostScript(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("gs", arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.CreateNoWindow = true;
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException("ghostscript failed: " + error + output);
                return output;
            }
        }
    }
}
