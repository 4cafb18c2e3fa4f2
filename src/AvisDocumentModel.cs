using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;

using Tesseract;
using System.Data;
using Cyotek.GhostScript.PdfConversion;

namespace BridaTra
{
    /// <summary>
    /// Entity that represents AvisDocument Property, Methods  
    /// </summary>
    public class AvisDocumentModel
    {
        /// <summary>
        /// Opened in both constructors and used by Validate for the duplicate advice-number lookup.
        /// </summary>
        AccessDbConnector con;
        /// <summary>
        /// Grand total read from the "Gesamt" line of the advice. Process sets it, and a failed
        /// parse leaves it at 0, which then never matches a non-empty table.
        /// </summary>
        public double GesamtSumme = 0;
        /// <summary>
        /// Running sum of row amounts. Only Validate resets it, and every ValidateRow call adds to
        /// it.
        /// </summary>
        public double GesamtSummeCalc = 0;
        public string errorMsg = "";
        /// <summary>
        /// Constructor
        /// </summary>
        public AvisDocumentModel()
        {

            // Settings must be loaded before Process, because image paths and digit counts come
            // from OCRSettings.settings.
            OCRSettings.LoadSettings();

            con = new AccessDbConnector();
            con.ConnectToDatabase();

            // A fresh extraction has no stored "isvalid" values, so rows must be validated from
            // scratch.
            validateTable = true;
        }

        /// <summary>
        /// Constructor, this is used if bookingdata has to be recalculated with some corrections 
        /// </summary>
        /// <param name="row">Avis datatable row</param>
        public AvisDocumentModel(DataRow row)
        {
            // Rebuilds identity from a stored row. AvisTable is not set here, so it must be
            // assigned before Validate or the booking methods are called.
            PDFFilePath = row["SourceFilePath"].ToString();
            AvisNumber = row["RefNummer"].ToString();
            AvisDate = row["Datum"].ToString();
            OCRSettings.LoadSettings();

            con = new AccessDbConnector();
            con.ConnectToDatabase();

            // Rows keep their stored "isvalid" flag so that manual corrections are not overridden
            // by the OCR rules.
            validateTable = false;
        }

        /// <summary>
        /// PDFFilePath
        /// </summary>
        public string PDFFilePath { get; set; }

        /// <summary>
        /// OCRRecognition
        /// </summary>
        public OCRStatus OCRRecognition { get; set; }

        /// <summary>
        /// AvisNumber
        /// </summary>
        public string AvisNumber { get; set; }

        /// <summary>
        /// AvisDate
        /// </summary>
        public string AvisDate { get; set; }

        /// <summary>
        /// AvisTable
        /// </summary>
        public DataTable AvisTable { get; set; }

        /// <summary>
        /// validateTable = true: rows are validated on first extraction.
        /// validateTable = false: stored validation is used, when bookingdata has to be recalculated with some corrections.
        /// </summary>
        public bool validateTable { get; set; }

        /// <summary>
        /// pageCount
        /// </summary>
        public int pageCount { get; set; }

        // property to store the OCR text files, used for training (or) bookingdata corrections
        public List<string> textFiles { get; set; }

        /// <summary>
        ///  ValidDocument if  Gesamt Summe == Gesamt Summe Calc
        ///  then no mismatches in pdf extraction. thus document is validated.
        /// </summary>
        public bool ValidDocument { get; set; }

        /// <summary>
        /// Validate all the fields of extracted data.
        /// Set row invalid if fields are not adhering to Validation rules.
        /// Set AvisRow invalid if Avis Gesamt Summe != Avis table Row Gesamtsumme.
        /// </summary>
        public void Validate()
        {
            // Each check below overwrites errorMsg, so only the last failing check's message
            // survives (apart from the appended total message); an invalid row keeps a message of
            // the advice number.
            errorMsg = "";
            // Must be reset here because ValidateRow accumulates into it. Without the reset, a
            // second Validate call would double the calculated total.
            GesamtSummeCalc = 0;
            bool valid = true;
            //Validate AvisNumber: digits only, as it is stored as a number
            if (AvisNumber == null || !Regex.IsMatch(AvisNumber.Trim(), "^[0-9]+$"))
            {
                valid = false;
                errorMsg =  "Invalid Avis number";
            }
            //validate if Duplicate Avis Number 
            if (valid && con.IsAvisNumberAlreadyExsists(AvisNumber))
            {
                // Only checked when a number exists, so the database is never queried with an
                // empty number.
                valid = false;
                errorMsg = "Duplicate Avis number";
            }
            //Validate AvisTable for no records
            if (AvisTable.Rows.Count == 0)
            {
                valid = false;
                errorMsg = "Invalid Avis entries";
            }

            if (validateTable)      // validate on first time extract
            {
                //Validate AvisTable rows
                for (int i = 0; i < AvisTable.Rows.Count; i++)
                {
                    // Rows are validated in order, and each call also adds the row amount to
                    // GesamtSummeCalc.
                    Boolean rowValid = ValidateRow(i);
                    AvisTable.Rows[i]["isvalid"] = rowValid;
                    valid &= rowValid; // store the validation to avistable
                }
            }
            else    // just load the validate value to flag the problem and show in the UI
            {
                for (int i = 0; i < AvisTable.Rows.Count; i++)
                {
                    DataRow row = AvisTable.Rows[i];
                    // Deleted rows are skipped because reading a field of a deleted DataRow
                    // throws.
                    if (row != null && row.RowState != DataRowState.Deleted)
                    {
                        // Expects "True"/"False" in the column. Any other value makes bool.Parse
                        // throw.
                        bool rowValid = bool.Parse(AvisTable.Rows[i]["isvalid"].ToString());
                        valid &= rowValid;
                    }
                }
            }
            //validate Gesamt summe of the Avis with calculation sum of rows.
            if (GesamtSumme != Math.Round(GesamtSummeCalc, 2))
            {
                valid = false;
                if (errorMsg.Length > 0)
                    errorMsg += Environment.NewLine;

                // Prevents the total message from being added twice.
                if (!errorMsg.Contains("Gesamt"))
                    errorMsg += "Gesamt Summe not recognised or mismatch with Avis Total." + Environment.NewLine +
                    "Gesamt Summe: " + GesamtSumme + Environment.NewLine +
                    "Avis Total: " + GesamtSummeCalc;
            }
            if (AvisNumber == null)
                valid = false;
            ValidDocument = valid;
        }


        /// <summary>
        /// Validate if Rechnung nummer,Rechnung Betrag is not empty
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private bool ValidateRow(int i)
        {
            bool valid = true;

            //Validate Rechnung number
            string rechnungnummer = AvisTable.Rows[i].ItemArray[0].ToString();
            //Invoice number with only digits
            if (!Regex.IsMatch(rechnungnummer, @"^[0-9]*$")) { valid = false; }

            string rechnung_amount = AvisTable.Rows[i].ItemArray[1].ToString();
            // Converts to invariant form. For example "1.234,56" stays as it is in fixDots, then
            // becomes "1234,56" and finally "1234.56".
            string normalized = fixDots(rechnung_amount)
                .Replace(".", "")
                .Replace(",", ".");

            //Invoice amount in format \d\d\d\.\d\d
            if (!Regex.IsMatch(normalized, @"^\d*\.?\d*$")) { valid = false; }
            //parse invoice amt with invariant culturenfo 
            double rechnungsbetrag = 0.0;
            // On failure rechnungsbetrag becomes 0, which the range check further down also
            // rejects.
            if (!double.TryParse(normalized, NumberStyles.Any, CultureInfo.InvariantCulture, out rechnungsbetrag))
            {
                valid = false;
            }

            // The amount is added even when the row is invalid, so bad rows still affect the total
            // comparison.
            GesamtSummeCalc += rechnungsbetrag;

            double belegBetrag = 0.0;
            string belegbetrag = AvisTable.Rows[i]["amount1"].ToString();
            string belnormalized = fixDots(belegbetrag)
                .Replace(".", "")
                .Replace(",", ".");
            if (double.TryParse(belnormalized, NumberStyles.Any, CultureInfo.InvariantCulture, out belegBetrag))
            {
                // The second amount read from the line after the row only counts when it is
                // present and non-zero. An empty amount1 fails the parse and is ignored.
                if (rechnungsbetrag != belegBetrag && belegBetrag != 0)
                    valid = false;
            }
            // Amounts must lie in the range greater than 0 up to 10000. The same limit of 10000
            // triggers the amount correction in Process.
            if (rechnungsbetrag <= 0 || rechnungsbetrag > 10000)
            {
                valid = false;
            }

            //fill errormsg if row is invalid, keeping a message of the advice number
            if (!valid && errorMsg.Length == 0)
                errorMsg = "Invalid Avis entries";
            
            return valid;
        }


        /// <summary>
        /// Converts Avis pdf into OCR data with some error corrections.
        /// </summary>
        /// <remarks>
        /// All extracted data is loaded into corresponding properties.
        /// 1. PDFFilePath.
        /// 2. AvisNumber.
        /// 3. AvisDate.
        /// 4. AvisTable.
        /// 5. AvisContains list of Avis invoices datatable.
        /// </remarks>
        /// <param name="filePath"></param>
        public void Process(string filePath)
        {
            PDFFilePath = filePath;

            string OutputfileName = Path.GetFileNameWithoutExtension(filePath);

            //Convert Avis PDF into Avis Image and save in Output folder//
            Pdf2Image converter = new Pdf2Image(filePath);
            // Used both as the page loop bound and by callers that compare it with the row page
            // numbers.
            pageCount = converter.PageCount;

            //Actual Logic starts from here
            string avisnumber = "";
            string avisdate = "";
            AvisTable = new DataTable("avis");
            AvisTable.Columns.Add("invoicenumber");
            AvisTable.Columns.Add("amount");
            AvisTable.Columns.Add("pagenumber");
            // "isvalid" is filled only by Validate. Column order matters, because ValidateRow and
            // the booking methods read invoice number and amount by index 0 and 1.
            AvisTable.Columns.Add("isvalid");

            // new columnn to check amount in avis pdf
            AvisTable.Columns.Add("amount1");

            for (int i = 0; i < pageCount; i++)
            {
                //Avis image file name
                string imagePath = OCRSettings.settings.OutputDocPath + "/" + OutputfileName + "_Page" + (i + 1) + ".png";
                //Convert page into Image
                converter.ConvertPdfPageToImage(imagePath, i + 1);

                if (File.Exists(imagePath))
                {
                    // tessdata is a relative path, so it resolves against the process working
                    // directory. A new engine is created for every page.
                    using (var engine = new TesseractEngine(@"tessdata", "eng", EngineMode.Default))
                    {
                        using (var img = Pix.LoadFromFile(imagePath))
                        {
                            using (var page = engine.Process(img))
                            {
                                string text = page.GetText();
                                // Collapsing blank lines and double spaces lets the line-by-line
                                // reading and the Split(' ') token positions below rely on single
                                // separators.
                                text = CleanText(text);

                                //get Avis Number
                                if (avisnumber.Equals(""))
                                {
                                    string avisnumberline1 = GetBelegNumber(text);
                                    if (avisnumberline1 != null)
                                    {
                                        // Turns OCR dots next to spaces into separators, so
                                        // "beleg-nr. 123" splits into a label and a number token.
                                        avisnumberline1 = avisnumberline1.Replace(". ", " ").Replace(" .", " ");
                                        string[] tokens = avisnumberline1.Split(" .".ToCharArray());

                                        if (tokens.Length > 1)
                                        {
                                            //Regognised AvisNumber has mandatory digits
                                            if (trimInner(tokens[1]).Length == OCRSettings.settings.numDigitsAvis)
                                            {
                                                avisnumber = tokens[1];
                                                AvisNumber = avisnumber;
                                            }
                                        }
                                    }
                                }

                                //Get Avis Date
                                if (avisdate.Equals(""))
                                {
                                    // Page 1 carries the date after the "Zahlungsavis ... vom"
                                    // heading. Later pages carry it in the "Beleg-Nr .../date"
                                    // field.
                                    if (i == 0) //first page
                                    {
                                        string tempavisdate = GetAvisDatePage1(text);
                                        if (tempavisdate != null)
                                        {
                                            string[] tokens = tempavisdate.Trim().Split(" ".ToCharArray());
                                            // The date is taken to be the last space-separated
                                            // token of the heading line.
                                            avisdate = tokens[tokens.Length - 1];
                                            AvisDate = CleanDate(avisdate);
                                        }
                                    }
                                    else
                                    {
                                        string tempbelegnr = GetAvisDatePageN(text);
                                        if (tempbelegnr != null)
                                        {
                                            string[] tokens = tempbelegnr.Trim().Split("/".ToCharArray());
                                            if (tokens.Length >= 2)
                                            {
                                                // The date is the part after the first slash, for
                                                // example "beleg-nr 123/12.03.2020" gives
                                                // "12.03.2020".
                                                avisdate = tokens[1];
                                                AvisDate = CleanDate(avisdate);
                                            }
                                        }
                                    }
                                }
                                //Get Avis Invoice Data
                                using (StringReader reader = new StringReader(text))
                                {
                                    string line = string.Empty;
                                    // Known OCR spellings of the table header, used when the regex
                                    // below does not match.
                                    string[] indicator = new string[] { "beleg datum", "be1eg datum", "beteg datum", "be-leg datum" };
                                    do
                                    {
                                        line = reader.ReadLine();
                                        if (line == null)
                                        {
                                            break;
                                        }

                                        line = line.Trim();
                                        line = line.ToLowerInvariant();
                                        int index = -1;
                                        // Matches "be?..g" followed by a word ending in m, such as
                                        // "beleg datum" or the misread "beteg datum". The
                                        // hyphenated form is accepted here, but the index is taken
                                        // from the first pattern.
                                        if (Regex.IsMatch(line, @"\bbe\w+g\s\S+m") || Regex.IsMatch(line, @"\bbe-\w+g\s\S+m"))
                                        {
                                            Match m = Regex.Match(line, @"\bbe\w+g\s\S+m");
                                            index = m.Index;
                                        }
                                        else
                                            index = findIndexOf(indicator, line);

                                        if( index >= 0 )
                                        {
                                            // Rows start on the line after the header. Reading
                                            // continues until a carry-over or total line appears,
                                            // or the text ends.
                                            line = reader.ReadLine();
                                            bool skip = false;
                                            while (line != null)
                                            {
                                                string[] tokens = line.Split(" ".ToCharArray());
                                                string amt = "";
                                                int amtindex = -1;
                                                // Only lines with at least 6 tokens are treated as
                                                // invoice rows. From then on the "Gesamt~Summe"
                                                // variant is accepted as a terminator.
                                                if (tokens.Length >= 6)
                                                {
                                                    skip = true;
                                                    // A row needs the configured invoice digit count in
                                                    // its first token. The "steuemr" text is excluded
                                                    // even if its length matches.
                                                    if (trimInner(tokens[0]).Length == OCRSettings.settings.numDigitsInvoice && !tokens[0].ToLower().Contains("steuemr"))
                                                    {
                                                        DataRow dr = AvisTable.NewRow();
                                                        dr["invoicenumber"] = trimInner(tokens[0]);
                                                        // The amount is the second-to-last token. fixDots
                                                        // turns "1.234.56" into "1234,56" and the comma then
                                                        // becomes a dot, giving "1234.56".
                                                        dr["amount"] = fixDots(trimInner(tokens[tokens.Length - 2])).Replace(",", ".");
                                                        amt = dr["amount"].ToString();
                                                        dr["pagenumber"] = i + 1;
                                                        AvisTable.Rows.Add(dr);
                                                        amtindex = AvisTable.Rows.Count - 1;

                                                        //check for amount in the following line
                                                        line = reader.ReadLine();
                                                        if (line != null)
                                                        {
                                                            string[] amttokens = line.Split("/".ToCharArray());
                                                            if (amttokens.Length == 2)
                                                            {
                                                                string nextAmount = fixDots(amttokens[1].Replace(" ", "").Replace("EUR", ""));
                                                                dr["amount1"] = nextAmount;
                                                            }
                                                        }
                                                    }
                                                }

                                                line = reader.ReadLine();
                                                // Both "Übertrag" spellings end the table on this
                                                // page. The "Gesamt" lines end it for the whole
                                                // advice.
                                                if (line == null || line.Contains("Übertrag") || line.Contains("Ubertrag") || line.Contains("Gesamt-Summe") || line.Contains("Gesamt—Summe") || (line.Contains("Gesamt~Summe") && skip))
                                                {
                                                    if (line != null && line.Contains("Gesamt"))
                                                    {
                                                        string summaryFile = OCRSettings.settings.OutputDocPath + "/" + "Summary.txt";
                                                        while (line.Contains("  "))
                                                            line = line.Replace("  ", " ");

                                                        string[] gesTokens = line.Split(" ".ToCharArray());

                                                        // Takes the token before "EUR" as the total. If
                                                        // several "EUR" tokens occur, the last one wins.
                                                        for (int a = 0; a < gesTokens.Length; a++)
                                                        {
                                                            if (gesTokens[a].ToLower().Equals("eur"))
                                                            {
                                                                if (a - 1 >= 0)
                                                                {
                                                                    string gesamtsumme = fixDots(gesTokens[a - 1]);
                                                                    gesamtsumme = toInvariant(gesamtsumme);
                                                                    // TryParse writes 0 into GesamtSumme when the token
                                                                    // cannot be parsed.
                                                                    double.TryParse(gesamtsumme, NumberStyles.Number, CultureInfo.InvariantCulture, out GesamtSumme);
                                                                }
                                                            }
                                                        }

                                                        // Appends every total line to Summary.txt in the
                                                        // output folder together with the advice number.
                                                        using (StreamWriter sw = File.AppendText(summaryFile))
                                                        {
                                                            sw.WriteLine(avisnumber + "\t" + line);
                                                            sw.Flush();
                                                        }
                                                        // Setting line to null ends the outer line loop too,
                                                        // so nothing after the total on this page is
                                                        // scanned.
                                                        line = null;
                                                    }
                                                    break;
                                                }

                                                double amount = 0;
                                                if (double.TryParse(amt, NumberStyles.Any, CultureInfo.InvariantCulture, out amount))
                                                {
                                                    // An amount above 10000 is taken as a misread. It is
                                                    // replaced by the EUR value after the slash on the
                                                    // next line, but only if that value is positive and
                                                    // smaller.
                                                    if (amount > 10000)  //Amount is not NOT recognised in tesseract, Possibly Rs. is the text
                                                    {
                                                        string[] tokens1 = line.Split("/".ToCharArray());

                                                        if (tokens1.Length >= 2)
                                                        {
                                                            string amt1 = tokens1[1].Trim();
                                                            if (amt1.Contains("EUR"))
                                                            {
                                                                amt1 = amt1.Replace("EUR", "");
                                                                amt1 = fixDots(trimInner(amt1)).Replace(",", ".");

                                                                double amount1 = 0;
                                                                if (double.TryParse(amt1, NumberStyles.Any, CultureInfo.InvariantCulture, out amount1))
                                                                {
                                                                    if (amount1 > 0 && amount1 < amount)
                                                                    {
                                                                        if (amtindex >= 0)
                                                                        {
                                                                            AvisTable.Rows[amtindex]["amount"] = amount1.ToString();
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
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
                // explicitely delete the image here because based on the patch
                // we are getting number of pages < table count
                try
                {
                    // Images are deleted after each page so that stale page files do not remain in
                    // the output folder. A failed delete is ignored.
                    File.Delete(imagePath);
                }
                catch (Exception)
                { 
                    // nothing to do
                }
            }
            // Validate runs on the freshly built table, so ValidDocument and errorMsg always
            // reflect this extraction.
            Validate();
        }

        /// <summary>
        /// Error corrects the OCR data dots where it is incorrectly placed.
        /// </summary>
        /// <param name="amt"></param>
        /// <returns></returns>
        private string fixDots(string amt)
        {
            // A dot followed by exactly two characters is treated as the decimal separator. For
            // example "1.234.56" becomes "1234,56", while "1.234,56" and "12.5" are returned
            // unchanged.
            if (amt.Contains("."))
            {
                int len = amt.Length;
                int lastindex = amt.LastIndexOf('.');
                if ((len - (lastindex + 1)) == 2)
                {
                    amt = amt.Remove(lastindex, 1);
                    amt = amt.Insert(lastindex, ",");
                    amt = amt.Replace(".", "");
                }
            }
            return amt;
        }
        private string toInvariant(string amt)
        {
            // German to invariant form, for example "1234,56" becomes "1234.56". Thousands dots
            // must be removed before the comma becomes the decimal dot.
            return amt.Replace(".", "")
                .Replace(",", ".");
        }

        /// <summary>
        /// Error corrects the OCR data Date where it is incorrectly placed.
        /// </summary>
        /// <param name="avisdate"></param>
        /// <returns></returns>
        private string CleanDate(string avisdate)
        {
            //sometimes vom is recognised as 'vom.' replace 'vom' if any to space
            avisdate = avisdate.Replace("vom","").Replace(",",".");
            // Three dot-separated parts are accepted as a date as they are.
            string[] avisdatetokens = avisdate.Split(".".ToCharArray());
            if (avisdatetokens.Length == 3) //date in already in xx.yy.zzzz format
                return avisdate;
            else
            {
                avisdate = avisdate.Replace(".", "");
                // A run of 8 digits is split as ddMMyyyy, so "12032020" becomes "12.03.2020".
                // Other lengths are returned unchanged.
                if (avisdate.Length == 8)
                {
                    avisdate = avisdate.Substring(0, 2) + "." + avisdate.Substring(2, 2) + "." + avisdate.Substring(4, 4);
                }
                return avisdate;
            }
        }

        /// <summary>
        /// Error corrects and extracts the OCR text of Avis Date for page 2 to N
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string GetAvisDatePageN(string text)
        {
            string temp = text.ToLowerInvariant();
            string[] indicator = new string[] { "beleg—nr", "beleg-nr", "be1eg—nr", "be1eg-nr", "beteg—nr", "be.-leg—nr" };
            // Returns the rest of the line from the label onward, or null if no label spelling
            // occurs.
            int index = findIndexOf(indicator, temp);
            if (index >= 0)
            {
                string str = "";
                while (index < temp.Length)
                {
                    string charac = temp.Substring(index++, 1);
                    if (charac == Environment.NewLine || charac.Equals("\n"))
                    {
                        return str;
                    }
                    str = str + charac;
                }
                return str;
            }
            return null;
        }

        /// <summary>
        /// Returns the rest of the first line containing a heading spelling. Spellings are tried in
        /// array order, so "vom" is used only when neither "avis" spelling is present.
        /// </summary>
        private string GetAvisDatePage1(string text)
        {
            string temp = text.ToLowerInvariant();
            string[] indicator = new string[] { "zahtungsavis", "zahlungsavis", "vom" };
            int index = findIndexOf(indicator, temp);
            if (index >= 0)
            {
                string str = "";
                while (index < temp.Length)
                {
                    string charac = temp.Substring(index++, 1);
                    if (charac == Environment.NewLine || charac.Equals("\n"))
                    {
                        return str;
                    }
                    str = str + charac;
                }
                return str;
            }
            return null;
        }

        /// <summary>
        /// Convert array of AvisDocument data to BookingData
        /// to save into database.
        /// </summary>
        /// <returns></returns>
        public List<BookingData> GetBookingData()
        {
            List<BookingData> lst = new List<BookingData>();
            for (int i = 0; i < AvisTable.Rows.Count; i++)
            {
                DataRow row = AvisTable.Rows[i];
                // Deleted rows are skipped so that rows removed in the UI are not booked.
                if (row != null && row.RowState != DataRowState.Deleted)
                {
                    string rechnugnummer = AvisTable.Rows[i].ItemArray[0].ToString();
                    string rechnungbetrag = fixDots(AvisTable.Rows[i].ItemArray[1].ToString())
                        .Replace(".", "")
                        .Replace(",", ".");

                    //date format is in accesss format yyyy-mm-dd//
                    //convert avis date to access format
                    string dt = DateTime.Parse(AvisDate, new CultureInfo("de-DE")).ToString("yyyy-MM-dd");
                    BookingData d = new BookingData
                    {
                        RefNummer = AvisNumber,
                        RechnungsNummerHI = rechnugnummer,
                        Transfersumme = rechnungbetrag,
                        DatumAccessFormat = dt
                    };
                    lst.Add(d);
                }
            }
            return lst;
        }

        /// <summary>
        /// Convert array of AvisDocument data to BookingTempData
        /// to save into database.
        /// </summary>
        /// <returns></returns>
        public List<BookingTempData> GetBookingTempData()
        {
            List<BookingTempData> lst = new List<BookingTempData>();
            for (int i = 0; i < AvisTable.Rows.Count; i++)
            {
                // Rows deleted in the UI are left out, as in GetBookingData.
                if (AvisTable.Rows[i].RowState == DataRowState.Deleted)
                    continue;
                string rechnugnummer = AvisTable.Rows[i].ItemArray[0].ToString();
                string rechnungbetrag = fixDots(AvisTable.Rows[i].ItemArray[1].ToString())
                    .Replace(".", "")
                    .Replace(",", ".");

                //convert avis date to access format
                string dt = "";
                // Unlike GetBookingData, an unparseable date is kept as raw text so the row can
                // still be stored for correction.
                try
                {
                    dt = DateTime.Parse(AvisDate, new CultureInfo("de-DE")).ToString("yyyy-MM-dd");
                }
                catch
                {
                    dt = AvisDate;
                }

                BookingTempData d = new BookingTempData
                {
                    RefNummer = AvisNumber,
                    RechnungsNummerHI = rechnugnummer,
                    Transfersumme = rechnungbetrag,
                    DatumAccessFormat = dt,
                    pdfPath = PDFFilePath,
                    pageNumber = int.Parse(AvisTable.Rows[i]["pagenumber"].ToString()),
                    // A table loaded for recalculation keeps its stored flags, as in Validate.
                    isValid = validateTable ? ValidateRow(i) : bool.Parse(AvisTable.Rows[i]["isvalid"].ToString())
                };
                lst.Add(d);
            }
            return lst;
        }

        /// <summary>
        /// Extract Avis Number from OCR text
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string GetBelegNumber(string text)
        {
            string temp = text.ToLowerInvariant();
            //don't trust this line, so check for multiple recognisation variances
            string[] indicator = new string[] { "beleg—nr", "beleg-nr", "be1eg—nr", "be1eg-nr", "beteg—nr",
                "be.-leg—nr", "be-leg—nr", "beteg-nr", "beteg nr", "be-leg—nr", "beleg~nr", "be1eg—nr", "be1eg~nr","be1eg—nr" };

            // Spellings are tried in array order, and the first one found determines the start
            // index, not the earliest match in the text.
            int index = findIndexOf(indicator, temp);
            if (index >= 0)
            {
                string str = "";
                while (index < temp.Length)
                {
                    string charac = temp.Substring(index++, 1);
                    if (charac == Environment.NewLine || charac.Equals("\n"))
                    {
                        return str;
                    }
                    str = str + charac;
                }
                return str;
            }
            return null;
        }

        /// <summary>
        /// Remove redudant spaces in OCR text file
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string CleanText(string text)
        {
            string t = text;
            // The loop repeats because a single Replace leaves pairs behind. For example "\n\n\n"
            // becomes "\n\n" after one pass.
            while ( !(t.IndexOf("\n\n") < 0 ))
                t = t.Replace("\n\n", "\n");
            while ( !(t.IndexOf("  ") < 0 ) )
                t = t.Replace("  ", " ");

            return t.Trim();
        }

        /// <summary>
        /// Remove redudant spaces in OCR text file
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string trimInner(string text)
        {
            text = text.Trim();
            string temp = "";
            foreach (char t in text.ToCharArray())
            {
                if (!t.Equals(' '))
                {
                    temp += t.ToString();
                }
            }
            return temp;
        }

        /// <summary>
        /// Do string search and find index of occurance.
        /// </summary>
        /// <param name="parray"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        private int findIndexOf(string[] parray, string text)
        {
            foreach (string temp in parray)
            {
                // Returns the position of the first spelling in array order that occurs anywhere
                // in the text.
                if (text.Contains(temp))
                    return text.IndexOf(temp);
            }
            return -1;
        }

    }
}
