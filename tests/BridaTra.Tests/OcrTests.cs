/*
 * Runs the two document models and the processing form end to end against PDFs built on the fly.
 * MakePdf turns arrays of text lines into PostScript and pipes it through ghostscript via Run.
 * Each model test passes the resulting path to GutschriftNewDocumentModel or AvisDocumentModelNew
 * and checks the fields it reads. The form tests drive frmProcess through reflection on an STA
 * thread of their own. xUnit builds a new instance per test, so the constructor loads OCRSettings
 * before every test, and tests that touch the database first get a fresh one from
 * TestDatabase.Create.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BridaTra.Tests
{
    /// <summary>
    /// Credit notes and payment advices read through the real models: PDFs made here by ghostscript from a few
    /// lines of PostScript, rendered by the Pdf2Image stand-in and read by Tesseract with tessdata/eng.
    /// </summary>
    public class OcrTests
    {
        /// <summary>
        /// MakePdf appends file names directly to this relative path, so the trailing slash is
        /// required.
        /// </summary>
        private const string Input = "test-run/pdf/";

        // Shaped after what GutschriftNewDocumentModel looks for: "b..-nr" number, "da..m" date, the
        // order/position/account line with the cost-centre line under it, and "netto endbetrag".
        private static readonly string[] Gutschrift =
        {
            "Gutschrift", "Beleg-Nr 5100000123", "Datum 05.03.2024", "4711000001/10/3000000123",
            "91008430799999/T10002080888/520-ALD-25", "Netto Endbetrag EUR 1.234,50"
        };

        // Shaped after AvisDocumentModelNew: advice date and number, the "Beleg Datum" header, rows of six
        // fields (invoice number second, amount before the currency).
        private static readonly string[] AvisRows =
        {
            "Zahlungsavis vom 15.03.2024", "Beleg-Nr 123456", "Beleg Datum Rechnung Bestellung Text Betrag",
            "12.03.2024 5100000123 4711000001 Gutschrift 250,00 EUR",
            "13.03.2024 5100000124 4711000002 Gutschrift 500,00 EUR"
        };

        /// <summary>
        /// Kept apart from AvisRows so the form test can put the total on a second page, while the
        /// Avis model test joins both onto one page.
        /// </summary>
        private static readonly string[] AvisTotal = { "Gesamt-Summe 750,00 EUR" };

        public OcrTests()
        {
            // Settings must be loaded before OutputDocPath is read. The tests join that path
            // directly with file names such as "Summary.txt", so it has to end in a separator.
            OCRSettings.LoadSettings();
            Directory.CreateDirectory(OCRSettings.settings.OutputDocPath);
        }

        [Fact]
        public void OnePageGutschriftIsReadIntoItsFieldsAndFoundValid()
        {
            var doc = new GutschriftNewDocumentModel();
            // The model reads everything it needs from the PDF path and fills its properties.
            doc.Process(MakePdf(Input, "gutschrift", Gutschrift));

            Assert.Equal(OCRStatus.OK, doc.OCRRecognition);
            Assert.Equal("5100000123", doc.InvoiceNumber);
            Assert.Equal("05.03.2024", doc.DocumentDate);
            Assert.Equal("4711000001", doc.OrderNumber);
            Assert.Equal("3000000123", doc.SAPNumber);
            Assert.Equal("520", doc.CostCenter);
            // The German amount "1.234,50" comes back as a string: the thousands dot is dropped
            // and the decimal comma becomes a point, giving "1234.50".
            Assert.Equal("1234.50", doc.SummeNetto);
            Assert.True(doc.ValidDocument);
            // No page image named after the PDF may be left behind in the output folder.
            Assert.False(File.Exists(OCRSettings.settings.OutputDocPath + "gutschrift.png"));
        }

        [Fact]
        public void GutschriftLaidOutOtherwiseIsReadAsFarAsItGoes()
        {
            // Labels followed by a colon; no order line, only a short line after "ohne".
            var colons = new GutschriftNewDocumentModel();
            colons.Process(MakePdf(Input, "gutschrift-colons", new[] { "Gutschrift", "Beleg-Nr: 5100000123", "Datum: 05.03.2024",
                "Lieferung ohne Bestellung", "Nr 4711", Gutschrift[5] }));
            Assert.Equal("5100000123", colons.InvoiceNumber);
            Assert.Equal("05.03.2024", colons.DocumentDate);
            // There is no slash-separated order line here, so no order number is found and the
            // document must be invalid.
            Assert.Null(colons.OrderNumber);
            Assert.False(colons.ValidDocument);

            // A number of the wrong length at the label, so the ten-digit last line is taken; a short account part.
            var fallback = new GutschriftNewDocumentModel();
            // "Beleg-Nr 123" is too short to be taken as the number, so the ten-digit line at the
            // end must be picked up instead.
            fallback.Process(MakePdf(Input, "gutschrift-fallback", new[] { "Gutschrift", "Beleg-Nr 123", Gutschrift[2],
                "4711000001/10/30000", Gutschrift[4], Gutschrift[5], "5100000123" }));
            Assert.Equal("5100000123", fallback.InvoiceNumber);
            Assert.Equal("05.03.2024", fallback.DocumentDate);
            Assert.Equal("4711000001", fallback.OrderNumber);
            // "30000" has five digits where "3000000123" has ten, so no SAP number is read.
            Assert.Null(fallback.SAPNumber);
            Assert.False(fallback.ValidDocument);
        }

        [Fact]
        public void TwoPageGutschriftIsAPageErrorAndInvalid()
        {
            var doc = new GutschriftNewDocumentModel();
            // Each line array passed to MakePdf becomes one page, so this PDF has two identical
            // pages.
            doc.Process(MakePdf(Input, "gutschrift-2", Gutschrift, Gutschrift));

            Assert.Equal(OCRStatus.PageError, doc.OCRRecognition);
            Assert.Equal(2, doc.pageCount);
            Assert.Null(doc.InvoiceNumber);
            Assert.False(doc.ValidDocument);
        }

        [Fact]
        public void CorrectedTempGutschriftIsMovedIntoInvoices()
        {
            AccessDbConnector db = TestDatabase.Create();
            string[] lines = (string[])Gutschrift.Clone();
            // Cost centre 999 replaces 520, which the expected ValidCostCenter of false treats as
            // not configured.
            lines[4] = "91008430799999/T10002080888/999-ALD-25";
            var doc = new GutschriftNewDocumentModel();
            doc.Process(MakePdf(Input, "gutschrift-999", lines));
            Assert.False(doc.ValidCostCenter);
            Assert.False(doc.ValidDocument);

            // The invalid Gutschrift is stored in InvoicesTemp for manual correction.
            db.InsertInvoiceTempRecord(doc.GetInvoiceTempData());
            Assert.Single(db.getInvoiceTempDocuments());
            // The clerk puts a configured cost centre into the temp row.
            Run("sqlite3", OCRSettings.settings.DBPath, "update InvoicesTemp set Kostenstelle = '520';");
            // Once the cost centre is set to 520 through sqlite3's stdin, the next read of temp
            // documents is expected to move the now valid row out, leaving the temp table empty.
            Assert.Empty(db.getInvoiceTempDocuments());

            Assert.Equal(0, db.getNumInvoiceTempRecords());
            DataRow invoice = db.getInvoiceByNumber("5100000123").Rows.Cast<DataRow>().Single();
            // NettoSumme is stored as a double, so invariant formatting turns 1234.50 into
            // "1234.5".
            Assert.Equal("3000000123 4711000001 520 1234.5", string.Join(" ", invoice["SAPNummer"], invoice["Bestellnummer"],
                invoice["Kostenstelle"], ((double)invoice["NettoSumme"]).ToString(System.Globalization.CultureInfo.InvariantCulture)));
            // The dd.MM.yyyy text must be stored as a day-first DateTime.
            Assert.Equal(new DateTime(2024, 3, 5), invoice["Datum"]);
        }

        [Fact]
        public void AvisIsReadIntoNumberDateRowsAndTotalAndIsADuplicateOnceBooked()
        {
            AccessDbConnector db = TestDatabase.Create();
            // Rows and total sit on one page here.
            string pdf = MakePdf(Input, "avis", AvisRows.Concat(AvisTotal).ToArray());
            var avis = new AvisDocumentModelNew();
            avis.Process(pdf);

            Assert.Equal("123456", avis.AvisNumber);
            Assert.Equal("15.03.2024", avis.AvisDate);
            // Each row gives its invoice number, its amount with the comma turned into a point,
            // page 1 and a valid flag.
            Assert.Equal(new[] { "5100000123 250.00 1 True", "5100000124 500.00 1 True" },
                avis.AvisTable.Rows.Cast<DataRow>().Select(r => string.Join(" ", r["invoicenumber"], r["amount"], r["pagenumber"], r["isvalid"])));
            // The total of 750 equals the row amounts 250 + 500.
            Assert.Equal(750, avis.GesamtSumme);
            Assert.True(avis.ValidDocument, avis.errorMsg);
            // Summary.txt gets a tab-separated line holding the advice number and the raw total
            // line.
            Assert.Contains("123456\tGesamt-Summe 750,00 EUR", File.ReadAllText(OCRSettings.settings.OutputDocPath + "Summary.txt"));

            // Booking records the advice number, so processing the same PDF again must be rejected
            // as a duplicate.
            db.InsertBookingRecord(avis.GetBookingData());
            var again = new AvisDocumentModelNew();
            again.Process(pdf);
            Assert.False(again.ValidDocument);
            Assert.Equal("Duplicate Avis number", again.errorMsg);

            // An amount over 10000 is replaced by the EUR value on the line under it.
            var large = new AvisDocumentModelNew();
            large.Process(MakePdf(Input, "avis-large", new[] { "Zahlungsavis vom 18.03.2024", "Beleg-Nr 123457", AvisRows[2],
                "14.03.2024 5100000125 4711000003 Gutschrift 12.500,00 EUR", "Skonto / 1.250,00 EUR", "Gesamt-Summe 1.250,00 EUR" }));
            // "12.500,00" is over 10000, so the "1.250,00" from the Skonto line below is used. It
            // comes back as "1250", which also matches the stated total.
            Assert.Equal("1250", large.AvisTable.Rows[0]["amount"]);
            Assert.True(large.ValidDocument, large.errorMsg);
        }

        [Fact]
        public void StartProcessWritesEachPagesImageAndCleanedText()
        {
            // Clearing the folder first makes sure only the two PDFs below are found.
            string folder = NewFolder(Input + "process/");
            MakePdf(folder, "gutschrift", Gutschrift);
            // The Avis is written as two pages, rows first and the total second.
            MakePdf(folder, "avis", AvisRows, AvisTotal);
            // frmProcess writes into one subfolder per PDF, named after the file.
            string ocr = "test-run/temp/ocr/";

            List<string> boxes = OnUiThread(form =>
            {
                Field<TextBox>(form, "txtPDFPath").Text = folder;
                // Gutschrift mode (the default): one-page PDFs only.
                Click(form);
                // In Gutschrift mode the one-page PDF yields an image and a text file without a
                // page suffix. The two-page Avis yields nothing, but its folder must still exist,
                // or Directory.GetFiles would throw.
                Assert.Equal(new[] { "gutschrift.png", "gutschrift.txt" }, FileNames(ocr + "gutschrift"));
                Assert.Empty(FileNames(ocr + "avis"));
                string text = File.ReadAllText(ocr + "gutschrift/gutschrift.txt");
                // OCR lines are joined with "\n".
                Assert.StartsWith("Gutschrift\nBeleg-Nr 5100000123\nDatum 05.03.2024\n", text);

                // Avis mode adds a _PageN suffix and replaces the earlier Gutschrift files, so the
                // old unsuffixed files must be gone.
                Field<RadioButton>(form, "radioButton1").Checked = true;
                Click(form);
                Assert.Equal(new[] { "avis_Page1.png", "avis_Page1.txt", "avis_Page2.png", "avis_Page2.txt" },
                    FileNames(ocr + "avis"));
                Assert.Equal(new[] { "gutschrift_Page1.png", "gutschrift_Page1.txt" }, FileNames(ocr + "gutschrift"));
                // The text must match the input lines exactly, joined by "\n" with no trailing
                // newline.
                Assert.Equal(string.Join("\n", AvisRows), File.ReadAllText(ocr + "avis/avis_Page1.txt"));
                Assert.Equal(AvisTotal[0], File.ReadAllText(ocr + "avis/avis_Page2.txt"));
            });
            // Each click shows one message box with an empty caption.
            Assert.Equal(new[] { ": Process Completed.", ": Process Completed." }, boxes);
        }

        [Fact]
        public void StartProcessReportsAMissingFolderAndAFolderWithoutPdf()
        {
            string empty = NewFolder(Input + "empty/");
            List<string> boxes = OnUiThread(form =>
            {
                Field<TextBox>(form, "txtPDFPath").Text = Input + "missing";
                Click(form);
                Field<TextBox>(form, "txtPDFPath").Text = empty;
                Click(form);
            });
            Assert.Equal(2, boxes.Count);
            // Each click shows one error box, with the missing folder named as typed.
            Assert.StartsWith("Error: Der gewählte Ordner 'test-run/pdf/missing' existiert nicht", boxes[0]);
            Assert.StartsWith("Error: Kein PDF im spezifizierten Ordner gefunden", boxes[1]);
        }

        /// <summary>
        /// Writes one page per line array (16 pt Helvetica) as PostScript and has ghostscript make the PDF.
        /// </summary>
        private static string MakePdf(string folder, string name, params string[][] pages)
        {
            // Callers may pass folders that do not exist yet.
            Directory.CreateDirectory(folder);
            var ps = new StringBuilder("%!PS\n/Helvetica findfont 16 scalefont setfont\n");
            foreach (string[] page in pages)
            {
                for (int i = 0; i < page.Length; i++)
                    ps.AppendFormat("72 {0} moveto ({1}) show\n", 760 - 30 * i, page[i]);
                // showpage ends the page, so each array becomes its own PDF page.
                ps.Append("showpage\n");
            }
            string pdf = folder + name + ".pdf";
            // The trailing "-" makes gs read the program from stdin. -dBATCH makes it exit when
            // done, and -dNOPAUSE stops it waiting between pages.
            Run("gs", "-q -dSAFER -dBATCH -dNOPAUSE -sDEVICE=pdfwrite -sOutputFile=" + pdf + " -", ps.ToString());
            return pdf;
        }

        /// <summary>
        /// Starts the program with the given arguments, feeds input on stdin and fails the test on
        /// a non-zero exit code.
        /// </summary>
        private static void Run(string program, string arguments, string input)
        {
            var info = new ProcessStartInfo(program, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Write(input);
                // Closing stdin marks the end of input; without it the program would keep waiting
                // and WaitForExit would never return.
                process.StandardInput.Close();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        private static string NewFolder(string folder)
        {
            // Deleting recursively keeps files from earlier runs out of the checked listings.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static string[] FileNames(string folder)
        {
            // Ordinal sorting keeps the expected order the same under any culture, for example
            // "avis_Page1.png" before "avis_Page1.txt".
            return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// Loads frmMain's settings as its Load does, then runs the steps on a frmProcess on a UI thread of
        /// their own; a timer closes each message box and records it as "caption: text".
        /// </summary>
        private static List<string> OnUiThread(Action<frmProcess> steps)
        {
            // Only the timer on the UI thread adds to this list, and it is read only after Join.
            var boxes = new List<string>();
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    // frmMain is created only to run its private LoadSettings, and it is disposed
                    // straight away.
                    using (var main = new frmMain())
                        typeof(frmMain).GetMethod("LoadSettings", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, null);
                    // A Windows Forms timer ticks on the thread that created it. Message boxes run
                    // a modal loop, so the tick still fires while the click handler is blocked in
                    // a message box.
                    using (var closer = new System.Windows.Forms.Timer { Interval = 200 })
                    using (var form = new frmProcess())
                    {
                        closer.Tick += delegate
                        {
                            // Copying to a list first is needed because closing a form changes
                            // Application.OpenForms.
                            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                            {
                                // Mono's message box keeps its text in this field.
                                FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                                boxes.Add(box.Text + ": " + (text == null ? "" : text.GetValue(box)));
                                box.Close();
                            }
                        };
                        closer.Start();
                        steps(form);
                    }
                }
                catch (Exception e)
                {
                    // The failure is kept and rethrown by the test thread, since an exception left
                    // on this thread would not reach xUnit.
                    failure = e;
                }
            });
            // Windows Forms needs a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Three minutes is allowed for ghostscript, OCR and every message box.
            Assert.True(thread.Join(TimeSpan.FromMinutes(3)), "the form did not finish");
            if (failure != null)
                throw new Exception("on the UI thread: " + failure.Message, failure);
            return boxes;
        }

        private static T Field<T>(frmProcess form, string name)
        {
            // Reads a private control field by its name.
            return (T)typeof(frmProcess).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Click(frmProcess form)
        {
            // Calls the private click handler synchronously with the form as sender, without ever
            // showing the form.
            typeof(frmProcess).GetMethod("cmdProcess_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { form, EventArgs.Empty });
        }
    }
}
