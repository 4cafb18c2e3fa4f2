/*
 * Pulls the header fields of a single-page PDF document into string properties, checks them and
 * turns them into output records. Process renders page 1 to a PNG with Pdf2Image, runs Tesseract
 * OCR on it, and scans the lower-cased text for many misread spellings of each label. It cuts the
 * label's line (or following lines) out of the text and parses the value from it, then calls
 * Validate. The DataRow constructor fills the same properties from a table row and also validates.
 * Validate, GetInvoiceTempData and GetInvoiceData all read the shared OCRSettings.settings for
 * digit counts, allowed cost centers and per-order discounts.
 */
using System;
using System.Linq;
using Cyotek.GhostScript.PdfConversion;
using Tesseract;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Globalization;

namespace BridaTra
{
    public class GutschriftDocumentModel
    {


        public int ID { get; set; }
        /// <summary>
        /// The PDF file path.
        /// </summary>
        public string PDFFilePath { get; set; }

        /// <summary>
        /// Optical Character Recognition Status.
        /// </summary>
        public OCRStatus OCRRecognition { get; set; }

        /// <summary>
        /// The order number of the document.
        /// </summary>
        public string OrderNumber { get; set; }

        /// <summary>
        /// The invoice number of the document.
        /// </summary>
        public string InvoiceNumber { get; set; }

        /// <summary>
        /// The document date of the document.
        /// </summary>
        public string DocumentDate { get; set; }

        /// <summary>
        /// The Sap Number.
        /// </summary>
        public string SAPNumber { get; set; }

        /// <summary>
        /// The Cost Center of the document.
        /// </summary>
        public string CostCenter { get; set; }

        /// <summary>
        /// The amount value of the document.
        /// </summary>
        public string SummeNetto { get; set; }

        /// <summary>
        /// The init Invoice Number used for collections
        /// </summary>
        public string InitInvNumber { get; set; }

        #region Validate
        /// <summary>
        /// Boolean if the OrderNumber is valid.
        /// </summary>
        public bool ValidOrderNumber { get; set; }
        /// <summary>
        /// Boolean if the InvoiceNumber is valid.
        /// </summary>
        public bool ValidInvoiceNumber { get; set; }
        /// <summary>
        /// Boolean if the DocumentDate is valid.
        /// </summary>
        public bool ValidDocumentDate { get; set; }
        /// <summary>
        /// Boolean if the SAPNumber is valid.
        /// </summary>
        public bool ValidSAPNumber { get; set; }
        /// <summary>
        /// Boolean if the CostCenter is valid.
        /// </summary>
        public bool ValidCostCenter { get; set; }
        /// <summary>
        /// Boolean if the SummeNetto is valid.
        /// </summary>
        public bool ValidSummeNetto { get; set; }
        /// <summary>
        /// Boolean if the whole document is valid.
        /// </summary>
        public bool ValidDocument { get; set; }
        #endregion

        /// <summary>
        /// Page count of the source PDF. Validate marks the document invalid unless it is exactly
        /// 1, and the parameterless constructor leaves it at 0.
        /// </summary>
        public int pageCount { get; set; }

        #region Constructor
        /// <summary>
        /// Standard constructor
        /// </summary>
        public GutschriftDocumentModel()
        {

        }

        /// <summary>
        /// Constructor to construct the Document from a given dataTable row.
        /// </summary>
        /// <param name="row"></param>
        public GutschriftDocumentModel(DataRow row)
        {
            // Each column is read with ToString, so a DBNull cell becomes an empty string rather
            // than null. InitInvNumber comes from the row's ID column, not from InvNummer.
            PDFFilePath = row["SourceFilePath"].ToString();
            InvoiceNumber = row["InvNummer"].ToString();
            InitInvNumber = row["ID"].ToString();
            SAPNumber = row["SAPNummer"].ToString();
            DocumentDate = row["Datum"].ToString();
            OrderNumber = row["Bestellnummer"].ToString();
            CostCenter = row["Kostenstelle"].ToString();
            SummeNetto = row["NettoSumme"].ToString();
            ValidDocument = true;
            // Rows are treated as one-page documents so the page-count check in Validate does not
            // reject them.
            pageCount = 1;
            Validate();
        }

        #endregion
        /// <summary>
        /// Validates the different data fields (header). Compares with predefined patterns set in the OCRSettings class.
        /// </summary>
        public void Validate()
        {
            // The overall flag starts true and every failed check below clears it. It therefore
            // ends true only when all field checks and the page count pass.
            ValidDocument = true;

            #region order number
            // The pattern has no anchors, so it passes if any run of numDigitsOrder digits appears
            // anywhere in the string. With 10 digits, "x1234567890y" passes. The same applies to
            // the invoice, SAP and cost-center checks.
            if (OrderNumber != null && Regex.IsMatch(OrderNumber, @"[0-9]{" + OCRSettings.settings.numDigitsOrder.ToString() + "}"))
            {
                ValidOrderNumber = true;
            }
            else
            {
                ValidOrderNumber = false;
                ValidDocument = false;
            }
            #endregion

            #region invoice number
            if (InvoiceNumber != null && Regex.IsMatch(InvoiceNumber, @"[0-9]{" + OCRSettings.settings.numDigitsInvoice.ToString() + "}"))
            {
                ValidInvoiceNumber = true;
            }
            else
            {
                ValidInvoiceNumber = false;
                ValidDocument = false;
            }
            #endregion

            #region SAP number
            if (SAPNumber != null && Regex.IsMatch(SAPNumber, @"[0-9]{" + OCRSettings.settings.numDigitsSAP.ToString() + "}"))
            {
                ValidSAPNumber = true;
            }
            else
            {
                ValidSAPNumber = false;
                ValidDocument = false;
            }
            #endregion

            #region Cost Center
            // Besides containing enough digits, the cost center must be found in
            // OCRSettings.settings.CostCenters.
            if (CostCenter != null && Regex.IsMatch(CostCenter, @"[0-9]{" + OCRSettings.settings.numDigitsCostCenter.ToString() + "}") && OCRSettings.settings.CostCenters.Contains(CostCenter))
            {
                ValidCostCenter = true;
            }
            else
            {
                // Typical OCR letter-for-digit misreads are mapped to digits and the check is
                // repeated, so "1OO2" becomes "1002". The property keeps the replaced value even
                // if the second check also fails.
                if (CostCenter != null)
                {
                    CostCenter = CostCenter.Replace("I", "1");
                    CostCenter = CostCenter.Replace("l", "1");
                    CostCenter = CostCenter.Replace("i", "1");
                    CostCenter = CostCenter.Replace("o", "0");
                    CostCenter = CostCenter.Replace("O", "0");
                    CostCenter = CostCenter.Replace("z", "2");
                    CostCenter = CostCenter.Replace("Z", "2");
                }
                if (CostCenter != null && Regex.IsMatch(CostCenter, @"[0-9]{" + OCRSettings.settings.numDigitsCostCenter.ToString() + "}") && OCRSettings.settings.CostCenters.Contains(CostCenter))
                {
                    ValidCostCenter = true;
                }
                else
                {
                    ValidCostCenter = false;
                    ValidDocument = false;
                }
            }
            #endregion

            #region Document Date
            // With an exact pattern the German culture only affects how digits and separators are
            // read.
            CultureInfo germanCulture = CultureInfo.CreateSpecificCulture("de-DE");
            DateTime parsedDateTime;
            // Two formats are accepted: dd.MM.yyyy, as produced by Process, and yyyy-MM-dd. A null
            // or empty date fails both parses. The parsed value is only used to decide validity.
            if (DateTime.TryParseExact(DocumentDate, "dd.MM.yyyy", germanCulture, DateTimeStyles.AdjustToUniversal, out parsedDateTime))
            {
                ValidDocumentDate = true;
            }
            else
            {
                if (!DateTime.TryParseExact(DocumentDate, "yyyy-MM-dd", germanCulture, DateTimeStyles.None, out parsedDateTime))
                {
                    ValidDocumentDate = false;
                    ValidDocument = false;
                }
                else
                {
                    ValidDocumentDate = true;
                }
            }
            #endregion

            #region PageCount
            // No separate flag exists for the page count, so a wrong count shows only in
            // ValidDocument.
            if (pageCount != 1)
            {
                ValidDocument = false;
            }
            #endregion

            #region Summe Netto
            if (SummeNetto != null)
            {
                Double sc;
                // A value holding both a comma and a dot is rejected. Process already turns
                // "1.234,56" into "1234.56", so mixed separators mean the value was not
                // normalized.
                if (SummeNetto.Contains(",") && SummeNetto.Contains("."))
                {
                    ValidSummeNetto = false;
                    ValidDocument = false;
                }
                else
                {

                    if (Double.TryParse(SummeNetto, NumberStyles.Number, CultureInfo.InvariantCulture, out sc))
                    {
                        // Zero and negative amounts count as invalid.
                        if (sc <= 0)
                        {
                            ValidSummeNetto = false;
                            ValidDocument = false;
                        }
                        else
                        {
                            ValidSummeNetto = true;
                        }
                    }
                    else
                    {
                        ValidSummeNetto = false;
                        ValidDocument = false;
                    }
                }
            }
            else
            {
                ValidSummeNetto = false;
                ValidDocument = false;
            }
            #endregion
        }
        /// <summary>
        /// Returns the Document with the correct data format for SAP.
        /// </summary>
        /// <returns></returns>
        public InvoiceTempData GetInvoiceTempData()
        {
            InvoiceTempData data = new InvoiceTempData();
            // Missing fields are replaced by placeholders: the text "null" for invoice and SAP
            // number, an empty string for order, date and cost center, and "0" for the amount.
            data.InvNummer = (InvoiceNumber != null) ? InvoiceNumber : "null";
            data.Bestellnummer = (OrderNumber != null) ? OrderNumber : "";
            data.Datum = (DocumentDate != null) ? DocumentDate : "";
            data.Kostenstelle = (CostCenter != null) ? CostCenter : "";
            data.SAPNummer = (SAPNumber != null) ? SAPNumber : "null";
            data.NettoSumme = (SummeNetto != null) ? SummeNetto : "0";
            data.SourcePath = PDFFilePath;

            // Only a dot-separated date is rebuilt as yyyy-MM-dd, after o/O in each part is turned
            // into 0. A yyyy-MM-dd value has no dots, splits into one part and is kept unchanged,
            // which is already the target form. A parse error or an impossible day or month falls
            // back to the raw text.
            string[] substr = data.Datum.Split('.');
            int[] numbers = new int[3];
            if (!(substr.Length < 3))
            {
                try
                {
                    numbers[0] = Int32.Parse(substr[0].Replace("o", "0").Replace("O", "0"));
                    numbers[1] = Int32.Parse(substr[1].Replace("o", "0").Replace("O", "0"));
                    numbers[2] = Int32.Parse(substr[2].Replace("o", "0").Replace("O", "0"));
                    data.DatumAccessFormat = new DateTime(numbers[2], numbers[1], numbers[0]).ToString("yyyy-MM-dd");
                }
                catch (Exception e)
                {
                    data.DatumAccessFormat = data.Datum;
                }
            }
            else
            {
                data.DatumAccessFormat = data.Datum;
            }
            data.Discount = 0;

            // The discount is only stored here. The amount stays as it is, unlike in
            // GetInvoiceData. A missing order number is looked up as the empty string.
            if (OCRSettings.settings.discounts.ContainsKey(data.Bestellnummer))
            {
                data.Discount = OCRSettings.settings.discounts[data.Bestellnummer];
            }

            return data;
        }

        /// <summary>
        /// Returns a InvoiceData class filled with the necessary data.
        /// </summary>
        /// <returns></returns>
        public InvoiceData GetInvoiceData()
        {
            InvoiceData data = new InvoiceData();
            // Unlike GetInvoiceTempData, no placeholders are used. A null SummeNetto or
            // DocumentDate throws a NullReferenceException below.
            data.InvNummer = InvoiceNumber;
            data.Bestellnummer = OrderNumber;
            data.Datum = DocumentDate;
            data.Kostenstelle = CostCenter;
            data.SAPNummer = SAPNumber;
            // A comma-only value such as "12,50" becomes "12.50" here. The property itself is
            // overwritten as well.
            if (SummeNetto.Contains(",") && !SummeNetto.Contains("."))
            {
                SummeNetto = SummeNetto.Replace(",", ".");
            }
            data.NettoSumme = SummeNetto;
            data.NettoSummeDoc = SummeNetto;
            // The split accepts both dd.MM.yyyy and yyyy-MM-dd. The Int32.Parse calls run outside
            // the try, so a non-numeric part throws, and so does a date with fewer than three
            // parts. For yyyy-MM-dd input the year lands in the day slot and the DateTime
            // constructor throws. The catch then keeps the string, which is already in the target
            // form.
            string[] substr = DocumentDate.Split(".-".ToCharArray());
            int[] numbers = new int[3];
            numbers[0] = Int32.Parse(substr[0]);
            numbers[1] = Int32.Parse(substr[1]);
            numbers[2] = Int32.Parse(substr[2]);
            try
            { 
                data.DatumAccessFormat = new DateTime(numbers[2],numbers[1],numbers[0]).ToString("yyyy-MM-dd");
            }
            catch(Exception e)
            {
                data.DatumAccessFormat = DocumentDate; 
            }
                
            data.Discount = 0;

            if (OCRSettings.settings.discounts.ContainsKey(data.Bestellnummer))
            {
                data.Discount = OCRSettings.settings.discounts[data.Bestellnummer];
                // NettoSummeDoc is parsed with the invariant culture, so it must use a decimal
                // point, which the comma replacement above ensures for comma-only values.
                float x = float.Parse(data.NettoSummeDoc, NumberStyles.Number, CultureInfo.InvariantCulture);
                // The percentage is taken off the document amount, e.g. 200 with a discount of 10
                // gives 200 * 0.9 = 180. NettoSummeDoc keeps the undiscounted value; the result is
                // written with a decimal point like the other amounts.
                data.NettoSumme = (x * (1.0f - data.Discount / 100.0f)).ToString(CultureInfo.InvariantCulture);
            }
            return data;
        }

        /// <summary>
        /// Process the extraction of data fields from the PDF Document.
        /// </summary>
        /// <param name="filePath">The file path of the PDF document.</param>
        public void Process(string filePath)
        {
            // Any page count other than one sets PageError and returns without rendering or
            // calling Validate, so the validity flags keep their previous values.
            PDFFilePath = filePath;
            string newFileNameWOExt = Path.GetFileNameWithoutExtension(filePath);
            Pdf2Image pdf = new Pdf2Image(filePath);
            pageCount = pdf.PageCount;
            if (pageCount != 1)
            {
                OCRRecognition = OCRStatus.PageError;
            }
            else
            {
                // The PNG is written to OutputDocPath under the PDF's base name, so two PDFs with
                // the same name would use the same image file.
                string newFileOutput = OCRSettings.settings.OutputDocPath + "/" + newFileNameWOExt + ".png";
                pdf.ConvertPdfPageToImage(newFileOutput, 1);
                if (File.Exists(newFileOutput))
                {
                    // A new engine is created for every document, using the relative "tessdata"
                    // folder and English language data.
                    using (var engine = new Tesseract.TesseractEngine(@"tessdata", "eng", Tesseract.EngineMode.TesseractAndLstm))
                    {
                        using (Pix pix = Pix.LoadFromFile(newFileOutput))
                        {
                            using (Page page = engine.Process(pix))
                            {
                                string text = page.GetText();
                                // Collapsing blank lines and doubled spaces keeps the line-based
                                // extraction below stable. The SAP search in particular counts
                                // newlines to take a fixed number of lines.
                                text = CleanText(text);
                                string bestellNummer = GetBestellNumber(text);
                                if (bestellNummer != null)
                                {
                                    // The found line is split on ':' or ';' and must give exactly
                                    // two parts. The part after the separator, with all spaces
                                    // removed, is taken only if its length equals numDigitsOrder.
                                    // For example, "bestell-nr: 12 345 678" gives "12345678" when
                                    // 8 digits are configured; otherwise OrderNumber stays
                                    // unchanged.
                                    string[] arr = bestellNummer.Trim().Split(":;".ToCharArray());
                                    if (arr.Length == 2)
                                    {
                                        if (trimInner(arr[1]).Length == OCRSettings.settings.numDigitsOrder)
                                        {
                                            OrderNumber = trimInner(arr[1]);
                                        }
                                    }
                                }
                                string rechnungsNummer = GetRechnungsNumber(text);
                                if (rechnungsNummer != null)
                                {
                                    string[] arr = rechnungsNummer.Trim().Split(":;".ToCharArray());
                                    if (arr.Length == 2)
                                    {
                                        if (trimInner(arr[1]).Length == OCRSettings.settings.numDigitsInvoice)
                                        {
                                            // The invoice number is also kept in InitInvNumber,
                                            // the same value the DataRow constructor reads from
                                            // the ID column.
                                            InvoiceNumber = trimInner(arr[1]);
                                            InitInvNumber = trimInner(arr[1]);
                                        }
                                    }
                                }
                                string rechnungsDatum = GetRechnungsDatum(text);
                                if (rechnungsDatum != null)
                                {
                                    string[] arr = rechnungsDatum.Trim().Split(":;".ToCharArray());
                                    if (arr.Length == 2)
                                    {
                                        // Spaces are removed, commas become dots and o/O become 0,
                                        // so OCR output such as "1O , 11 , 2O2O" becomes
                                        // "10.11.2020", the dd.MM.yyyy form Validate expects.
                                        DocumentDate = arr[1];
                                        DocumentDate = DocumentDate.Replace(" ", "");
                                        DocumentDate = DocumentDate.Replace(",",".");
                                        DocumentDate = DocumentDate.Replace("o", "0");
                                        DocumentDate = DocumentDate.Replace("O", "0");
                                    }
                                }
                                string sapNummer = GetSAPNumber(text);
                                if (sapNummer != null)
                                {
                                    ProcessSAPNumber(sapNummer);
                                }
                                // The second label search is a fallback used only when the first
                                // one did not yield a SAP number. A cost center already set by the
                                // first pass is kept, because ProcessSAPNumber only fills an empty
                                // CostCenter.
                                if (SAPNumber == null || SAPNumber.Equals(""))
                                {
                                    sapNummer = GetSAPNumber2(text);
                                    if (sapNummer != null) ProcessSAPNumber(sapNummer);
                                }
                                string summeNetto = GetSummeNetto(text);
                                if (summeNetto != null)
                                {
                                    // The amount is the last space-separated token of the line. It
                                    // is converted from German notation by dropping thousands dots
                                    // and turning the comma into a decimal point, so "summe netto
                                    // 1.234,56" gives "1234.56".
                                    string[] spArr = summeNetto.Split(" ".ToCharArray());
                                    SummeNetto = spArr[spArr.Length - 1];
                                    SummeNetto = SummeNetto.Replace(".", "");
                                    SummeNetto = SummeNetto.Replace(",", ".");
                                }
                            }
                        }
                    }
                }
                // The image is deleted even when OCR found nothing. File.Delete does not throw for
                // a missing file, and any other failure is ignored.
                try
                {
                    File.Delete(newFileOutput);
                }
                catch (Exception ex)
                { }
                Validate();
            }
        }

        /// <summary>
        /// Expects the label line plus up to four following lines, as returned by GetSAPNumber or
        /// GetSAPNumber2. Fewer than three lines leave both SAP number and cost center untouched.
        /// </summary>
        private void ProcessSAPNumber(string sap)
        {
            string[] arr = sap.Split("\n".ToCharArray());
            if (!(arr.Length < 3))
            {
                string[] substr = arr[1].Split(" ".ToCharArray());
                // The SAP number is taken from the first line after the label. The preferred value
                // is that line's first space-separated token with exactly numDigitsSAP characters.
                // Otherwise the line's first numDigitsSAP characters, with spaces removed, are
                // used, but only if they start with a digit.
                if (substr[0].Trim().Length == OCRSettings.settings.numDigitsSAP)
                {
                    SAPNumber = substr[0].Trim().Replace("o", "0").Replace("O", "0");
                }
                else
                {
                    if(arr[1].Replace(" ","").Trim().Length >= OCRSettings.settings.numDigitsSAP)
                    {
                        string sapNumber = arr[1].Replace(" ", "").Trim().Substring(0,OCRSettings.settings.numDigitsSAP);
                        int dummy = 0;
                        if (Int32.TryParse(sapNumber.Substring(0,1), out dummy)){
                            SAPNumber = sapNumber;
                        }
                    }
                }
                // The cost center is the text before a hyphen or dash on the second line after the
                // label. If that text has the wrong length, the third and then fourth lines are
                // tried. A line with the right length stops the search even when CostCenter is
                // already set.
                substr = arr[2].Split("-—".ToCharArray());
                if (trimInner(substr[0]).Length == OCRSettings.settings.numDigitsCostCenter)
                {
                    if (CostCenter == null || CostCenter.Equals(""))
                    {
                        // Fixes OCR misreads of 's' for '6' or '5' and of 'o' for '0' in the cost
                        // center.
                        CostCenter = trimInner(substr[0]).Replace("5s", "56").Replace("s6", "56").Replace("o", "0").Replace("s3", "53");
                    }
                }
                else if (arr.Length > 3)
                {
                    substr = arr[3].Split("-—".ToCharArray());
                    if (trimInner(substr[0]).Length == OCRSettings.settings.numDigitsCostCenter)
                    {
                        if (CostCenter == null || CostCenter.Equals("")) CostCenter = trimInner(substr[0]).Replace("5s", "56").Replace("s6", "56").Replace("o", "0").Replace("s3", "53");
                    }
                    else if (arr.Length > 4)
                    {
                        substr = arr[4].Split("-—".ToCharArray());
                        if (trimInner(substr[0]).Length == OCRSettings.settings.numDigitsCostCenter)
                        {
                            if (CostCenter == null || CostCenter.Equals("")) CostCenter = trimInner(substr[0]).Replace("5s", "56").Replace("s6", "56").Replace("o", "0").Replace("s3", "53");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gets and validate the Beleg number from a given text
        /// </summary>
        /// <param name="text">The Beleg Number</param>
        /// <returns></returns>
        private string GetBelegNumber(string text)
        {
            // Same line extraction as the other label searches. It returns the lower-cased text
            // from the label to the end of its line, or to the end of the text. Comparing a
            // one-character substring with Environment.NewLine only matches where that is a single
            // character, which is why "\n" is also checked.
            string belegnummer; 
            string tmpText = text.ToLowerInvariant();
            string[] parr = { "beleg—nr", "beleg-nr", "be1eg—nr", "be1eg-nr" };
            int pos = findIndexOf(parr,tmpText);
            if (!(pos < 0))
            {
                belegnummer = "";
                while (pos < tmpText.Length)
                {
                    string c = tmpText.Substring(pos++, 1);
                    if (c == System.Environment.NewLine || c.Equals("\n"))
                    {
                        return belegnummer;
                    }
                    else
                    {
                        belegnummer += c;
                    }
                }
                return belegnummer;
            }
            else
                return null;

        }
        /// <summary>
        /// Gets and validate the Netto Sum from a given text
        /// </summary>
        /// <param name="text">The Netto Sum</param>
        /// <returns></returns>
        private string GetSummeNetto(string text)
        {
            string netto;
            string tmpText = text.ToLowerInvariant();
            // findIndexOf returns a match for the first variant in array order, not the earliest
            // position in the text. The generic "netto" and "nctto" come last so the full "summe
            // netto" spellings take priority.
            string[] parr = { "summe netto", "summe nett0", "sumrne netto","surr1rne netto","summe nelto","snmme netto","netto","nctto" };
            tmpText = CleanText(tmpText);
            int pos = findIndexOf(parr, tmpText);
            if (!(pos < 0))
            {
                netto = "";
                while (pos < tmpText.Length)
                {
                    string c = tmpText.Substring(pos++, 1);
                    if (c == System.Environment.NewLine || c.Equals("\n"))
                    {
                        // Spaces around the comma are removed so an amount read as "1.234 , 56"
                        // stays one token for the last-token split in Process.
                        return netto.Replace(" ,", ",").Replace(", ", ",");
                    }
                    else
                    {
                        netto += c;
                    }
                }
                return netto.Replace(" ,", ",").Replace(", ", ",");
            }
            else
                return null;

        }

        /// <summary>
        /// Removes unwanted newLines.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string CleanText(string text)
        {
            string ctext = text;
            // A single Replace pass turns three newlines into two, so the loops repeat until no
            // doubled newline or space is left. Only '\n' and ' ' are handled, so "\r\n" pairs and
            // tabs stay as they are.
            while(!(ctext.IndexOf("\n\n")<0))
            {
                ctext = ctext.Replace("\n\n", "\n");
            }
            while (!(ctext.IndexOf("  ") < 0))
            {
                ctext = ctext.Replace("  ", " ");
            }
            return ctext.Trim();
        }

        /// <summary>
        /// Removes whitespaces.
        /// </summary>
        /// <param name="text">The text to remove the whitespaces from</param>
        /// <returns>The text without whitespaces</returns>
        private string trimInner(string text)
        {
            // Only space characters are removed, both inside and around the text. For example, "
            // 12 34 " gives "1234", while tabs and other whitespace stay.
            text = text.Trim();
            string ret = "";
            foreach (char cur in text.ToCharArray())
            {
                if (!cur.Equals(' '))
                {
                    ret += cur.ToString();
                }
            }
            return ret;
        }
        /// <summary>
        /// Gets and validate the second SAP Number from a given text.
        /// </summary>
        /// <param name="text">The second SAP number</param>
        /// <returns></returns>
        private string GetSAPNumber2(string text)
        {
            string stext = text.ToLowerInvariant();
            int pos = -1;
            // Matches a word starting with "zei" and ending in 't', such as "zeitpunkt". The first
            // match in the text marks the start of the block.
            if(Regex.IsMatch(stext, @"\bzei\w+t"))
            {
                Match match = Regex.Match(stext, @"\bzei\w+t");
                pos = match.Index;
            }
            if (pos == -1)
            {

                string[] parr = { "zeitpunkt" };
                pos = findIndexOf(parr, stext);
            }
            if (!(pos < 0))
            {
                string sapnummer = "";
                int count = 0;
                // The label line and the newlines are kept. On the fifth newline, count has
                // reached 4 and the text is returned without that newline: the label line plus the
                // four following lines. ProcessSAPNumber relies on this, treating the label line
                // as element 0.
                while (pos < stext.Length)
                {
                    string c = stext.Substring(pos++, 1);
                    if (c == System.Environment.NewLine || c.Equals("\n"))
                    {
                        if(count == 4)
                            return sapnummer;
                        count++;
                    }
                    sapnummer += c;

                }
                return sapnummer;
            }
            else
                return null;

        }
        /// <summary>
        /// Gets and validate the first SAP Number from a given text
        /// </summary>
        /// <param name="text">The first SAP number</param>
        /// <returns></returns>
        private string GetSAPNumber(string text)
        {
            string stext = text.ToLowerInvariant();
            // The same five-line block as GetSAPNumber2, anchored on spellings of "blatt" instead.
            string[] parr = { "blatt", "b1att", "biatt", "b1a1:t", "hlatt", "b1at:", "bl.att", "bl a.tt","b1a.tt","blat1","—blat"};
            int pos =findIndexOf(parr,stext);
            if (!(pos < 0))
            {
                string sapnummer = "";
                int count = 0;
                while (pos < stext.Length)
                {
                    string c = stext.Substring(pos++, 1);
                    if (c == System.Environment.NewLine || c.Equals("\n"))
                    {
                        if (count == 4)
                            return sapnummer;
                        count++;
                    }
                    sapnummer += c;

                }
                return sapnummer;
            }
            else
                return null;

        }

        /// <summary>
        /// Gets and validate the rechnungs number from a given text.
        /// </summary>
        /// <param name="text">The rechnungs number</param>
        /// <returns></returns>
        private string GetRechnungsNumber(string text)
        {
            string stext = text.ToLowerInvariant();
            int pos = -1;
            // Matches a word starting with 'r', one more character, a non-word character, "nr", a
            // non-word character and a colon. In "rechnungs-nr.:", for example, "rechnung" is the
            // word, 's' the extra character, '-' and '.' the non-word characters. The literal
            // variants are used only when the pattern does not match.
            if(Regex.IsMatch(stext,@"\br\w+[^\n]\Wnr\W:"))
            {
                Match match = Regex.Match(stext, @"\br\w+[^\n]\Wnr\W:");
                pos = match.Index;
            }
            if (pos == -1)
            {
                string[] parr = {"rechnungs-", "rechnungs—", "rechnungsn", "rcchnungs—n", "rcchnungs-n", "rechnungs~nr", "rcch11ungs—n", "rec1mungs—nr", "rechnur1gs—nr", "rech.r1ungs—n", "rcc11nungs—nr", "rcchnungs—n", "rech11ungs—n", "rechnut1gs—n", "rec11nungs—n", "rechr1ungs—n", "rechnu11gs—n", "re-chnungs—n","r0chnungs—n","r‘chnungs~n" };
                pos = findIndexOf(parr, stext);
            }
            if (!(pos < 0))
            {
                // The returned line still starts with the label, and Process takes the value after
                // the ':' or ';'.
                string rechnungsNummer = "";
                while (pos < stext.Length)
                {
                    string c = stext.Substring(pos++, 1);
                    if (c == System.Environment.NewLine || c.Equals("\n"))
                    {
                        return rechnungsNummer;
                    }
                    else
                    {
                        rechnungsNummer += c;
                    }
                }
                return rechnungsNummer;
            }
            else
                return null;

        }
        /// <summary>
        /// Finds the index of one of the possible array values in a given text.
        /// </summary>
        /// <param name="parray"> array of strings that should be found</param>
        /// <param name="text"> the text where to find the array</param>
        /// <returns></returns>
        private int findIndexOf(string[] parray,string text)
        {
            // Entries are tried in array order, and the position of the first occurrence of the
            // first entry found is returned. Returns -1 if no entry occurs.
            foreach(string s in parray)
            {
                if (text.Contains(s)) return text.IndexOf(s);
            }
            return -1;
        }
        /// <summary>
        /// Gets and validate the rechnungs date from a given text
        /// </summary>
        /// <param name="text">The rechnungs date</param>
        /// <returns></returns>
        private string GetRechnungsDatum(string text)
        {
            string stext = text.ToLowerInvariant();
            int pos = -1;
            // Matches any word starting with 'r' and ending in 'm' directly before a colon, such
            // as "rechnungsdatum:".
            if(Regex.IsMatch(stext, @"\br\w+m:"))
            {
                Match match = Regex.Match(stext, @"\br\w+m:");
                pos = match.Index;
            }
            if (pos == -1)
            {
                string[] parr = { "rechnungsda", "rechnung sdatum", "rechnung sda", "reclmungsdatum", "rcchnungsdatum", "rcchnungsda", "rec11nu11gsda"};
                pos = findIndexOf(parr, stext);
            }
            if (!(pos < 0))
            {
                string rdatum = "";
                while (pos < stext.Length)
                {
                    string c = stext.Substring(pos++, 1);
                    if (c == System.Environment.NewLine || c.Equals("\n"))
                    {
                        return rdatum;
                    }
                    else
                    {
                        rdatum += c;
                    }
                }
                return rdatum;
            }
            else
                return null;

        }

        /// <summary>
        /// Gets and validate the bestell number from a given text
        /// </summary>
        /// <param name="text">The bestell number</param>
        /// <returns></returns>
        private string GetBestellNumber(string text)
        {
            string stext = text.ToLowerInvariant();
            int pos = -1;
            // Matches a word starting with 'b', one more character, a non-word character and "nr".
            // In "bestell-nr", for example, "beste" is the word, 'l' the extra character and '-'
            // the non-word character.
            if(Regex.IsMatch(stext, @"\bb\w+[^\n]\Wnr"))
            {
                Match match = Regex.Match(stext, @"\bb\w+[^\n]\Wnr");
                pos = match.Index;
            }
            if (pos == -1)
            {
                string[] parr = {"besten", "besteii", "besteli", "beste11—n", "bcs1e11-n", "bcste11—nr", "beste1l—n", "bcstell-n", "bcste1l—n", "bestel1—n", "bes1e11~n", "be8te11—n", "beste114n", "bcste11~n", "bcste11«n", "besie11—n", "be.s‘te]1—n", "bes1e114nr", "bestc11—n", "bes1e11—n", "besrc11—n", "bcstcll-n", "besle11—nr", "besi;e11vnr", "bc.ste11—nr", "bcs1e11—nr", "beste-11-n", "be:ste11", "b0sle11—n" , "bes1e11anr","bestell", "best.e11", "besteil", "beste1l", "beste11", "bestel1", "bestei1", "beste1i" };
                pos = findIndexOf(parr, stext);
            }
            if (pos < 0)
                return null;
            string bestellnummer = "";
            while (pos < stext.Length)
            {
                string c = stext.Substring(pos++, 1);
                // A line with no ':' or ';' is discarded because Process needs one to split off
                // the value. A label on the last line with no newline after it is returned
                // untrimmed and unchecked.
                if (c == System.Environment.NewLine || c.Equals("\n"))
                {
                    if (bestellnummer.Contains(":") || bestellnummer.Contains(";"))
                        return bestellnummer.Trim();
                    return null;
                }
                else
                {
                    bestellnummer += c;
                }
            }
            return bestellnummer;

        }
    }
}
