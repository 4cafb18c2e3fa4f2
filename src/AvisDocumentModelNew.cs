/*
 * Reads a scanned payment advice PDF into a table of invoice numbers and amounts, then checks it.
 * Process renders each page to a PNG, runs Tesseract OCR on it, and takes the advice number and
 * date from marker lines. It then collects the invoice rows that follow a table header line and
 * reads the total from the "Gesamt" line before calling Validate. Validate and ValidateRow check
 * the advice number against the database opened in the constructor, check each row amount, and
 * compare the summed amounts with the total read. GetBookingData and GetBookingTempData turn the
 * non-deleted rows into booking objects, with the date rewritten as yyyy-MM-dd.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tesseract;
using System.IO;
using Cyotek.GhostScript.PdfConversion;

using System.Data;
using System.Text.RegularExpressions;
using System.Globalization;

namespace BridaTra
{
    public class AvisDocumentModelNew
    {
        /// <summary>
        /// Opened in each constructor; Validate uses it for the duplicate advice number check.
        /// </summary>
        private AccessDbConnector con;
        public string PDFFilePath { get; set; }
        public OCRStatus OCRRecognition { get; set; }
        public string AvisNumber { get; set; }
        public string AvisDate { get; set; }
        public DataTable AvisTable { get; set; }
        /// <summary>
        /// True when ValidateRow recomputes each row's flag; false when the flags already stored in
        /// the table's isvalid column are used.
        /// </summary>
        public bool validateTable { get; set; }
        public int pageCount { get; set; }
        public List<string> textFiles { get; set; }

        public bool ValidDocument { get; set; }

        /// <summary>
        /// GesamtSumme is the total read from the "Gesamt" line by Process. GesamtSummeCalc is the
        /// running sum of row amounts that ValidateRow adds to.
        /// </summary>
        public double GesamtSumme = 0;
        public double GesamtSummeCalc = 0;

        /// <summary>
        /// Holds the messages of the last Validate run, joined with newlines; it is empty when
        /// nothing failed.
        /// </summary>
        public string errorMsg = "";

        /// <summary>
        /// For a fresh document that Process will fill; its rows are validated from their contents.
        /// </summary>
        public AvisDocumentModelNew()
        {
            OCRSettings.LoadSettings();
            con = new AccessDbConnector();
            con.ConnectToDatabase();
            validateTable = true;
        }
        /// <summary>
        /// Rebuilds a document from a stored row with the SourceFilePath, RefNummer and Datum
        /// columns. AvisTable is not set here and must be assigned before Validate or the Get
        /// methods run.
        /// </summary>
        public AvisDocumentModelNew(DataRow row)
        {
            PDFFilePath = row["SourceFilePath"].ToString();
            AvisNumber = row["RefNummer"].ToString();
            AvisDate = row["Datum"].ToString();
       
            OCRSettings.LoadSettings();
            con = new AccessDbConnector();
            con.ConnectToDatabase();

            validateTable = false;
        }

        /// <summary>
        /// Resets the message and the computed sum, then runs the checks in order. Later messages
        /// overwrite earlier ones, except the total mismatch, which is appended. AvisTable must not
        /// be null.
        /// </summary>
        public void Validate()
        {
            errorMsg = "";
            GesamtSummeCalc = 0;

            bool valid = true;
            // The trimmed number must be digits only. The duplicate lookup runs only when this
            // passes, so a malformed number never reaches the database.
            if (AvisNumber == null || !Regex.IsMatch(AvisNumber.Trim(), "^[0-9]+$"))
            {
                valid = false;
                errorMsg = "Invalid Avis number";
            }
            if(valid && con.IsAvisNumberAlreadyExsists(AvisNumber))
            {
                valid = false;
                errorMsg = "Duplicate Avis number";
            }
            

            // An empty table replaces any number message with "Invalid Avis entries".
            if (AvisTable.Rows.Count==0)
            {
                valid = false;
                errorMsg = "Invalid Avis entries";
            }

            

            // Each ValidateRow call adds its row amount to GesamtSummeCalc, so the total check
            // below sees the sum of all rows.
            if (validateTable)
            {
                for (int i = 0; i < AvisTable.Rows.Count; i++)
                {
                    bool rowvalid = ValidateRow(i);
                    AvisTable.Rows[i]["isvalid"] = rowvalid;
                    valid &= rowvalid;
                }
            }
            else
            {
                // Nothing adds to GesamtSummeCalc in this branch, so it stays 0 and the total
                // check passes only when GesamtSumme is 0 as well.
                for (int i = 0; i < AvisTable.Rows.Count; i++)
                {
                    DataRow row = AvisTable.Rows[i];
                    if (row != null && !(row.RowState == DataRowState.Deleted))
                    {
                        // Boolean.Parse throws if a non-deleted row's isvalid is empty or not
                        // "True"/"False".
                        bool rowvalid = Boolean.Parse(AvisTable.Rows[i]["isvalid"].ToString());
                        valid &= rowvalid;
                    }
                }
            }
            // The sum is rounded to cents because adding doubles leaves binary noise. For example,
            // 100.10 + 200.20 gives about 300.30000000000001, which rounds to 300.3 and equals a
            // read total of 300.3. The comparison itself is exact.
            if (GesamtSumme != System.Math.Round(GesamtSummeCalc, 2))
            {
                valid = false;

                if (errorMsg.Length > 0) errorMsg += Environment.NewLine;
                if(!errorMsg.Contains("Gesamt"))
                    errorMsg += "Gesamt Summe not recognised or mismatch with Avis Total." + Environment.NewLine +
                    "Gesamt Summe: " + GesamtSumme + Environment.NewLine + "Avis Total: " + GesamtSummeCalc;
            }

            if (AvisNumber == null) valid = false;

            ValidDocument = valid;
        }

        /// <summary>
        /// Checks row i and adds its amount to GesamtSummeCalc as a side effect, even when the row
        /// fails. A row whose amount does not parse adds 0.
        /// </summary>
        private bool ValidateRow(
            int i)
        {
            bool valid = true;
            // ItemArray positions 0 and 1 rely on invoicenumber and amount being the first two
            // columns, as Process creates them. An empty invoice number passes this pattern.
            string rnum = AvisTable.Rows[i].ItemArray[0].ToString();
            if (!Regex.IsMatch(rnum, "^[0-9]*$"))
            {
                valid = false;
            }

            // Stored amounts use a dot decimal; fixDots turns "1234.56" into "1234,56", and the
            // two replaces give "1234.56" again. An amount1 value such as "1.234,56" comes out as
            // "1234.56" the same way.
            string trnsfrsum = fixDots(AvisTable.Rows[i].ItemArray[1].ToString()).Replace(".", "").Replace(",",".");
            if(!Regex.IsMatch(trnsfrsum, @"^\d*\.?\d*$"))
            {
                valid = false;
            }
            double ts = 0;
            if (!Double.TryParse(trnsfrsum, NumberStyles.Any, CultureInfo.InvariantCulture, out ts))
            {
                valid = false;
            }


            // ts is 0 when the parse failed, so a bad row adds nothing to the sum.
            GesamtSummeCalc += ts;

            double ts1 = 0;
            string trnsfrsum1 = fixDots(AvisTable.Rows[i]["amount1"].ToString()).Replace(".", "").Replace(",", ".");
            // amount1 is the second amount from the following line. A mismatch fails the row only
            // when that amount parsed to a non-zero value, so a missing or empty amount1 is
            // ignored.
            if (Double.TryParse(trnsfrsum1, NumberStyles.Any, CultureInfo.InvariantCulture, out ts1))
            {
                if (ts != ts1 && ts1!=0)
                    valid = false;
            }
            
            // Zero or negative amounts and amounts above 10000 are treated as invalid.
            if (ts <= 0 || ts>10000)
            {
                valid = false;
            }

            // A message of the advice number set by Validate is kept.
            if (!valid && errorMsg.Length == 0) errorMsg = "Invalid Avis entries";
            return valid;
        }

        /// <summary>
        /// Runs the whole extraction for one PDF: a new AvisTable, one OCR pass per page, the PNG
        /// deleted afterwards, and Validate at the end. The advice number and date are searched for
        /// only until each is found.
        /// </summary>
        public void Process(
            string filePath)
        {
            PDFFilePath = filePath;
            String fileName = Path.GetFileName(filePath);
            String filenamewothext = Path.GetFileNameWithoutExtension(filePath);

            // Pages are rendered one at a time into OutputDocPath, so that folder must exist and
            // be writable.
            Pdf2Image converter = new Pdf2Image(filePath);

            pageCount = converter.PageCount;

            string avisNum = "";
            string avisDate = "";


            AvisTable = new DataTable("avis");
            AvisTable.Columns.Add("invoicenumber");
            AvisTable.Columns.Add("amount");
            AvisTable.Columns.Add("pagenumber");
            AvisTable.Columns.Add("isvalid");
            AvisTable.Columns.Add("amount1");
            bool zahlpg1 = true;


            for (int pgno = 0; pgno < pageCount; pgno++)
            {
                // Example: a page 3 of "advice.pdf" is written as
                // "<OutputDocPath>/advice_Page3.png".
                string outfile = OCRSettings.settings.OutputDocPath + "/" + filenamewothext + "_Page" + (pgno + 1) + ".png";
                converter.ConvertPdfPageToImage(outfile, (pgno + 1));
                
                if (File.Exists(outfile))
                {
                    // A new engine reading English models from the relative "tessdata" folder is
                    // created and disposed for every page.
                    using (TesseractEngine ocrEngine = new TesseractEngine(@"tessdata", "eng", EngineMode.Default))
                    {
                        using (Pix image = Pix.LoadFromFile(outfile))
                        {
                            using (Page ocrPage = ocrEngine.Process(image))
                            {
                                string text = ocrPage.GetText();
                                // Collapses blank lines and double spaces, so later code can split
                                // on a single space and a single "\n".
                                text = CleanText(text);

                                zahlpg1 = false;
                                if (avisNum.Equals(""))
                                {
                                    string belegno = GetBelegNumber(text);
                                    if (belegno != null)
                                    {

                                        belegno = belegno.Replace(". ", " ").Replace(" .", " ");
                                        // Example: "beleg-nr. 12345678" becomes "beleg-nr
                                        // 12345678" and splits into "beleg-nr" and "12345678". The
                                        // second part is taken as the number when its length
                                        // equals numDigitsAvis.
                                        string[] array = belegno.Split(" .".ToCharArray());
                                        if (array.Length > 1)
                                        {
                                            if (trimInner(array[1]).Length == OCRSettings.settings.numDigitsAvis)
                                            {
                                                avisNum = array[1];
                                                AvisNumber = avisNum;
                                            }
                                        }
                                    }
                                }
                                if (avisDate.Equals(""))
                                {
                                    // Page 1 takes the date from the "zahlungsavis"/"vom" line and
                                    // later pages from the "beleg-nr" line, so a date missing on
                                    // page 1 can still come from a later page.
                                    if (pgno == 0)
                                    {
                                        String dateAviPage1 = GetAvisDatePage1(text);
                                        if (dateAviPage1 != null)
                                        {
                                            String[] array = dateAviPage1.Trim().Split(" ".ToCharArray());
                                            // The last space-separated token of the marker line is
                                            // taken as the date.
                                            avisDate = array[array.Length - 1];
                                            AvisDate = CleanDate(avisDate);
                                        }
                                    }
                                    else
                                    {
                                        String dateAviPageN = GetAvisDatePageN(text);
                                        if (dateAviPageN != null)
                                        {
                                            // The part after the first "/" on the "beleg-nr" line
                                            // is taken as the date; a line without "/" leaves the
                                            // date unset.
                                            String[] array = dateAviPageN.Trim().Split("/".ToCharArray());
                                            if (array.Length >= 2)
                                            {
                                                avisDate = array[1];
                                                AvisDate = CleanDate(avisDate);
                                            }
                                        }
                                    }
                                }
                                int avistablerows = 0;

                                using (StringReader reader = new StringReader(text))
                                {
                                    string line = string.Empty;
                                    String[] startmarkers = { "beleg datum", "be1eg datum", "beteg datum", "be-leg datum" };
                                    do
                                    {
                                        line = reader.ReadLine();
                                        if (line != null)
                                        {
                                            line = line.Trim();
                                            line = line.ToLowerInvariant();

                                            int start_mkr_index = -1;
                                            // The first pattern matches a lowercase header such as
                                            // "beleg datum". When only the hyphenated pattern
                                            // matches, the first pattern's Match fails with Index
                                            // 0, so the table still starts; only the sign of
                                            // start_mkr_index is used.
                                            if (Regex.IsMatch(line, @"\bbe\w+g\s\S+m") || Regex.IsMatch(line, @"\bbe-\w+g\s\S+m"))
                                            {
                                                Match m = Regex.Match(line, @"\bbe\w+g\s\S+m");
                                                start_mkr_index = m.Index;
                                            }
                                            else
                                            {
                                                // OCR spellings of the header are tried in list
                                                // order.
                                                start_mkr_index = findIndexOf(startmarkers, line);
                                            }
                                            if (start_mkr_index >= 0)
                                            {
                                                zahlpg1 = true;
                                                line = reader.ReadLine();
                                                bool totalrowmatched = false;
                                                // Reads the table lines after the header until a
                                                // total or carry-over line, or the end of the page.
                                                // Lines here are not lowercased, so the marker
                                                // checks below are case-sensitive.
                                                while (line != null)
                                                {
                                                    
                                                    String[] fields = line.Split(" ".ToCharArray());
                                                    
                                                    String amount = "";
                                                    int tablerow = -1;
                                                    bool fetchNextLine = true;
                                                    // Any line of six or more fields counts as a table
                                                    // row seen, even when it is not stored. This enables
                                                    // the "Gesamt~Summe" end check below.
                                                    if (fields.Length >= 6)
                                                    {
                                                        totalrowmatched = true;
                                                        // The second field must have the configured
                                                        // invoice-number length. The amount is the
                                                        // second-to-last field, converted to a dot-decimal
                                                        // string.
                                                        if (trimInner(fields[1]).Length == OCRSettings.settings.numDigitsNewInvoice && !fields[0].ToLower().Contains("steuemr"))
                                                        {
                                                            DataRow dr;

                                                            dr = AvisTable.NewRow();
                                                            dr["invoicenumber"] =
                                                                trimInner(fields[1]);

                                                            dr["amount"] =
                                                            toInvariant(fixDots(trimInner(fields[fields.Length - 2])));

                                                            amount = dr["amount"].ToString();

                                                            dr["pagenumber"] = (pgno + 1);
                                                            AvisTable.Rows.Add(dr);
                                                            tablerow = AvisTable.Rows.Count - 1;
                                                            avistablerows++;

                                                            // The line after an invoice line is read early; if
                                                            // it has exactly one "/", its right side is a second
                                                            // amount kept in amount1 for cross-checking in
                                                            // ValidateRow. The line stays current, so the amount
                                                            // correction below reads it too.
                                                            line = reader.ReadLine();
                                                            fetchNextLine = false;
                                                                
                                                            if (line != null)
                                                            {
                                                                String[] leftfields = line.Split("/".ToCharArray());
                                                                if (leftfields.Length == 2)
                                                                {
                                                                    String amt = fixDots(leftfields[1].Replace(" ", "").Replace("EUR", ""));
                                                                    dr["amount1"] = amt;
                                                                    
                                                                }
                                                                        
                                                            }
                                                        }
                                                    }
                                                    // After an invoice line the next line is already
                                                    // current, so it is not skipped. Every other line
                                                    // moves on by one here.
                                                    if(fetchNextLine)
                                                        line = reader.ReadLine();
                                                    // A carry-over or total line ends this table.
                                                    // "Gesamt~Summe" ends it only after a six-field row
                                                    // has been seen; before that it is treated as an
                                                    // ordinary line.
                                                    if (line != null && !line.Contains("Übertrag") && !line.Contains("Ubertrag") && !line.Contains("Gesamt-Summe") && !line.Contains("Gesamt—Summe")
                                                        && !(line.Contains("Gesamt~Summe") && totalrowmatched))
                                                    {
                                                        double nmval = 0;

                                                        if (Double.TryParse(amount, NumberStyles.Any, CultureInfo.InvariantCulture, out nmval))
                                                        {
                                                            // Only amounts above 10000 are corrected, from the
                                                            // following line's "/ ... EUR" part. Example: an
                                                            // amount of 12345.00 with a next line ending "/
                                                            // 123,45 EUR" gives 123.45, which is smaller and
                                                            // positive, so it replaces the amount. A replacement
                                                            // that is not smaller is ignored.
                                                            if (nmval > 10000)
                                                            {
                                                                String[] leftfields = line.Split("/".ToCharArray());
                                                                if (leftfields.Length >= 2)
                                                                {
                                                                    String percstr = leftfields[1].Trim();
                                                                    if (percstr.Contains("EUR"))
                                                                    {
                                                                        percstr = percstr.Replace("EUR", "");
                                                                        percstr = toInvariant(fixDots(trimInner(percstr)));
                                                                        double perc = 0;
                                                                        if (Double.TryParse(percstr, NumberStyles.Any, CultureInfo.InvariantCulture, out perc))
                                                                        {
                                                                            if (perc > 0 && perc < nmval)
                                                                            {
                                                                                if (tablerow >= 0)
                                                                                {
                                                                                    AvisTable.Rows[tablerow]["amount"] =
                                                                                       perc.ToString();
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }                                                        
                                                    else
                                                    {
                                                        // After spaces collapse, the token just before each
                                                        // "eur" token is parsed as the total, so the last
                                                        // one on the line wins. Example: "Gesamt-Summe
                                                        // 1.234,56 EUR" gives 1234.56. A failed parse sets
                                                        // GesamtSumme to 0.
                                                        if (line != null && line.Contains("Gesamt"))
                                                        {
                                                            string summaryFile = OCRSettings.settings.OutputDocPath + "/Summary.txt";

                                                            while (line.Contains("  "))
                                                                line = line.Replace("  ", " ");

                                                            String[] lfields = line.Split(" ".ToCharArray());
                                                            for (int k = 0; k < lfields.Length; k++)
                                                            {
                                                                if (lfields[k].ToLower().Equals("eur"))
                                                                {
                                                                    if ((k - 1) >= 0)
                                                                    {
                                                                        string gsum = fixDots(lfields[k - 1]);
                                                                        gsum = toInvariant(gsum);
                                                                        double.TryParse(gsum, NumberStyles.Number, CultureInfo.InvariantCulture, out GesamtSumme);
                                                                    }
                                                                }
                                                            }

                                                            // Each total line is appended to Summary.txt in the
                                                            // output folder, prefixed with the advice number and
                                                            // a tab.
                                                            using (StreamWriter sw = File.AppendText(summaryFile))
                                                            {
                                                                sw.WriteLine(avisNum + "\t" + line);
                                                                sw.Flush();
                                                            }

                                                            // A null line ends both this loop and the outer line
                                                            // loop, so the rest of the page is not scanned. A
                                                            // carry-over line leaves line set, so the search for
                                                            // another header goes on.
                                                            line = null;
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    } while (line != null);

                                }
                            }
                        }
                    }
                }
                // Deletion errors are ignored, so a locked PNG does not stop the next page.
                try
                {
                    File.Delete(outfile);
                }
                catch (Exception)
                {
                }
            }
            // Validation runs once, after every page has been read.
            Validate();
        }

        /// <summary>
        /// Turns a dot used as the decimal sign into a comma when exactly two characters follow the
        /// last dot, and drops the other dots. Example: "1.234.56" becomes "1234,56". "1.234,56" is
        /// unchanged, since six characters follow its only dot.
        /// </summary>
        private String fixDots(String amt)
        {
            if (amt.Contains("."))
            {
                int ln = amt.Length;
                int pos = amt.LastIndexOf('.');

                if ((ln - (pos + 1)) == 2)
                {
                    amt = amt.Remove(pos, 1);
                    amt = amt.Insert(pos, ",");
                    amt = amt.Replace(".", "");
                }
            }

            return amt;
        }

        /// <summary>
        /// Treats dots as thousands separators and the comma as decimal. Example: "1.234,56"
        /// becomes "1234.56".
        /// </summary>
        private String toInvariant(String amt)
        {
            String inv = amt.Replace(".", "").Replace(",", ".");
            return inv;
        }

        /// <summary>
        /// Removes "vom" and turns commas into dots. A value with three dot-separated parts is
        /// returned as is; otherwise the dots are removed and an 8-character value is regrouped.
        /// Example: "12345678" becomes "12.34.5678". Any other length is returned without dots.
        /// </summary>
        private String CleanDate(String avisdate)
        {
            avisdate = avisdate.Replace("vom", "").Replace(",", ".");
            String[] avisdate_d = avisdate.Split(".".ToCharArray());
            if (avisdate_d.Length == 3)
                return avisdate;
            else
            {
                avisdate = avisdate.Replace(".", "");
                if (avisdate.Length == 8)
                {
                    avisdate = (avisdate).Substring(0, 2) + "." + avisdate.Substring(2, 2) + "." + avisdate.Substring(4, 4);
                }
            }
            return avisdate;
        }

        /// <summary>
        /// Returns the lowercased text from the first "beleg-nr" style marker found, in list order,
        /// up to the end of its line, or null when no marker occurs.
        /// </summary>
        private String GetAvisDatePageN(String text)
        {
            String ltext = text.ToLowerInvariant();
            string[] markers = { "beleg—nr", "beleg-nr", "be1eg—nr", "be1eg-nr", "beteg—nr", "be.-leg—nr" };

            int indx = findIndexOf(markers, ltext);
            if (indx >= 0)
            {


                String line = "";
                while (indx < ltext.Length)
                {
                    String c = ltext.Substring(indx++, 1);
                    if (c == Environment.NewLine || c.Equals("\n"))
                    {
                        return line;
                    }
                    line += c;
                }
                return line;
            }
            return (null);
        }

        /// <summary>
        /// Returns the lowercased text from the first of "zahtungsavis", "zahlungsavis" or "vom"
        /// found, in that priority, to the end of its line, or null when none occurs.
        /// </summary>
        private String GetAvisDatePage1(String text)
        {
            String ltext = text.ToLowerInvariant();
            string[] markers = {"zahtungsavis", "zahlungsavis", "vom"};

            int indx = findIndexOf(markers, ltext);
            if (indx  >= 0)
            {
                

                String line = "";
                while (indx < ltext.Length)
                {
                    String c = ltext.Substring(indx++, 1);
                    // A one-character string can match Environment.NewLine only where that is a
                    // single character; the "\n" test ends the line in any case.
                    if (c == Environment.NewLine || c.Equals("\n"))
                    {
                        return line;
                    }
                    line += c;
                }
                return line;
            }
            return (null);
        }

        /// <summary>
        /// Builds one booking per non-deleted row, with the amount as a dot-decimal string.
        /// AvisDate is parsed as a German date for each row, so an unparsable date throws here.
        /// </summary>
        public List<BookingData> GetBookingData()
        {
            List<BookingData> dataList = new List<BookingData>();
            for (int i = 0; i < AvisTable.Rows.Count; i++)
            {
                DataRow row = AvisTable.Rows[i];
                if (row != null && !(row.RowState == DataRowState.Deleted))
                {
                    string invno = AvisTable.Rows[i].ItemArray[0].ToString();
                    string trnsfrsum = fixDots(AvisTable.Rows[i].ItemArray[1].ToString()).Replace(".", "").Replace(",", ".");
                    string aviDateAcc = DateTime.Parse(AvisDate, new CultureInfo("de-DE")).ToString("yyyy-MM-dd");
                    
                    BookingData tmpdata = new BookingData();
                    tmpdata.RefNummer = AvisNumber;
                    tmpdata.RechnungsNummerHI = invno;
                    tmpdata.Transfersumme = trnsfrsum;
                    tmpdata.DatumAccessFormat = aviDateAcc;
                        
                    dataList.Add(tmpdata);
                }
            }
            return dataList;
        }

        /// <summary>
        /// Like GetBookingData, but with the PDF path, page number and validity. An unparsable date
        /// is passed through unchanged instead of throwing.
        /// </summary>
        public List<BookingTempData> GetBookingTempData()
        {
            List<BookingTempData> dataList = new List<BookingTempData>();
            for (int i = 0; i < AvisTable.Rows.Count; i++)
            {
                // Rows deleted in the UI are left out, as in GetBookingData.
                if (AvisTable.Rows[i].RowState == DataRowState.Deleted)
                    continue;
                string invno = AvisTable.Rows[i].ItemArray[0].ToString();
                string trnsfrsum = fixDots(AvisTable.Rows[i].ItemArray[1].ToString()).Replace(".", "").Replace(",", ".");
                string aviDateAcc = "";
                try
                {
                    aviDateAcc = DateTime.Parse(AvisDate, new CultureInfo("de-DE")).ToString("yyyy-MM-dd");
                }
                catch {
                    aviDateAcc = AvisDate;
                }
                BookingTempData tmpdata = new BookingTempData();
                tmpdata.RefNummer = AvisNumber;
                tmpdata.RechnungsNummerHI = invno;
                tmpdata.Transfersumme = trnsfrsum;
                tmpdata.DatumAccessFormat = aviDateAcc;
                tmpdata.pdfPath = PDFFilePath;
                tmpdata.pageNumber = int.Parse(AvisTable.Rows[i]["pagenumber"].ToString());
                // Re-validating adds each amount to GesamtSummeCalc again, so that sum is only
                // meaningful right after Validate. A table loaded from a stored row keeps its flags.
                tmpdata.isValid = validateTable ? ValidateRow(i) : Boolean.Parse(AvisTable.Rows[i]["isvalid"].ToString());

                dataList.Add(tmpdata);
            }
            return dataList;
        }

        /// <summary>
        /// Same scan as GetAvisDatePageN with more OCR spellings of the marker. The first marker in
        /// list order that occurs decides the start, not the earliest position in the text.
        /// </summary>
        private String GetBelegNumber(String text)
        {
            String ltext = text.ToLowerInvariant();

            string[] markers = {"beleg—nr",
                    "beleg-nr",
                    "be1eg—nr",
                    "be1eg-nr",
                    "beteg—nr",
                    "be.-leg—nr",
                    "be-leg—nr",
                    "beteg-nr",
                    "beteg nr",
                    "be-leg—nr", "beleg~nr", "be1eg—nr", "be1eg~nr", "be1eg—nr"};

            int indx = findIndexOf(markers, ltext);
            if (indx >= 0)
            {
                String line = "";
                while (indx < ltext.Length)
                {
                    String c = ltext.Substring(indx++, 1);
                    if (c == Environment.NewLine || c.Equals("\n"))
                    {
                        return line;
                    }
                    line += c;
                }
                return line;
            }
            return (null);
        }

        /// <summary>
        /// Repeats the replaces until no double newline or double space is left. Example: three
        /// spaces become one.
        /// </summary>
        private String CleanText(String text)
        {
            String fintext = text;
            while (fintext.IndexOf("\n\n") >= 0)
                fintext = fintext.Replace("\n\n", "\n");
            while (fintext.IndexOf("  ") >= 0)
                fintext = fintext.Replace("  ", " ");


            return fintext.Trim();
        }

        /// <summary>
        /// Removes every space character, including inner ones; tabs and other whitespace stay.
        /// </summary>
        private String trimInner(String text)
        {
            text = text.Trim();
            String fintext = "";
            char[] chrs = text.ToCharArray();
            foreach (char c in chrs)
            {
                if (!c.Equals(' '))
                {
                    fintext += c;
                }
            }
            return fintext;
        }

        /// <summary>
        /// Returns the position of the first marker, in array order, that occurs anywhere in the
        /// text, or -1. A later marker that appears earlier in the text loses.
        /// </summary>
        private int findIndexOf(string[] parray, string text)
        {
            foreach (string mrk in parray)
            {
                if (text.Contains(mrk))
                    return text.IndexOf(mrk);
            }
            return -1;
        }
                   
    }
}
