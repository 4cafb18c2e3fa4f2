/*
 * Reads the fields of a one-page PDF. Process renders the page to a PNG, runs Tesseract OCR on it,
 * tidies the text and pulls out invoice number, date, order number, SAPNumber, cost center and net
 * sum, using label searches, regular expressions and swaps for common character misreads. The
 * DataRow constructor instead fills the same string fields from a table row. Both call Validate
 * (Process only for a one-page file), which checks each field against digit counts, a cost-center
 * list and date and number formats from the shared OCRSettings.settings, and sets a flag per field
 * plus ValidDocument. GetInvoiceTempData and GetInvoiceData then copy the fields out, turn the
 * date into yyyy-MM-dd and look up a discount by order number.
 */
namespace BridaTra
{
  using System.Linq;
  using System;
  using System.Windows.Forms;
  using System.Collections.Generic;
  using System.Diagnostics;
  using Tesseract;
  using System.Text.RegularExpressions;
  using Cyotek.GhostScript.PdfConversion;
  using System.IO;
  using System.Data;
  using System.Data.SqlClient;
  /// <summary>
  /// All extracted values are kept as strings, exactly as OCR or the row gave them. The Valid*
  /// flags mean something only after Validate has run, since nothing else sets them.
  /// </summary>
  public class GutschriftNewDocumentModel
  {
    public string PDFFilePath { get; set; }
    /// <summary>
    /// The only value Process assigns here is PageError, for a file that does not have exactly one
    /// page.
    /// </summary>
    public OCRStatus OCRRecognition { get; set; }
    public string OrderNumber { get; set; }
    public string InvoiceNumber { get; set; }
    public string DocumentDate { get; set; }
    public string SAPNumber { get; set; }
    public string CostCenter { get; set; }
    public string SummeNetto { get; set; }
    /// <summary>
    /// Gets the same value as InvoiceNumber when Process finds one, but the row "ID" column when
    /// built from a DataRow.
    /// </summary>
    public string InitInvNumber { get; set; }
    public bool ValidOrderNumber { get; set; }
    public bool ValidInvoiceNumber { get; set; }
    public bool ValidDocumentDate { get; set; }
    public bool ValidSAPNumber { get; set; }
    public bool ValidCostCenter { get; set; }
    public bool ValidSummeNetto { get; set; }
    /// <summary>
    /// Starts true in Validate and is cleared by any failing field check or by a page count other
    /// than 1.
    /// </summary>
    public bool ValidDocument { get; set; }
    /// <summary>
    /// Set by Process from the PDF page count. The DataRow constructor sets it to 1; the default
    /// constructor leaves it 0, which Validate treats as invalid.
    /// </summary>
    public int pageCount { get; set; }
    public GutschriftNewDocumentModel()
    {

    }
    //When reading from table
    public GutschriftNewDocumentModel(DataRow row)
    {
      // A missing column makes the DataRow indexer throw ArgumentException. A DBNull cell turns
      // into an empty string, not null, so Validate rejects it through the digit patterns rather
      // than the null checks.
      this.PDFFilePath = row["SourceFilePath"].ToString();
      this.InvoiceNumber = row["InvNummer"].ToString();
      this.InitInvNumber = row["ID"].ToString();
      this.SAPNumber = row["SAPNummer"].ToString();
      this.DocumentDate = row["Datum"].ToString();
      this.OrderNumber = row["Bestellnummer"].ToString();
      this.CostCenter = row["Kostenstelle"].ToString();
      this.SummeNetto = row["NettoSumme"].ToString();
      this.ValidDocument = true;
      // Validate marks any count other than 1 as invalid, so a row-loaded document needs this
      // value to be able to pass.
      this.pageCount = 1;
      this.Validate();
    }
    public void Validate()
    {
      // Every check below runs even after an earlier one fails, so all flags are set on each call
      // and ValidDocument is their combined result.
      this.ValidDocument = true;
      // The pattern is not anchored: a value passes if it holds at least the configured number of
      // consecutive digits anywhere. With numDigitsOrder 10, both "1234567890" and "AB12345678901"
      // pass.
      if (this.OrderNumber != null && Regex.IsMatch(this.OrderNumber, @"[0-9]{" + OCRSettings.settings.numDigitsOrder.ToString() + "}"))
      {
        this.ValidOrderNumber = true;
      }
      else
      {
        this.ValidOrderNumber = false;
        this.ValidDocument = false;
      }
      if (this.InvoiceNumber != null && Regex.IsMatch(this.InvoiceNumber, @"[0-9]{" + OCRSettings.settings.numDigitsInvoice.ToString() + "}"))
      {
        this.ValidInvoiceNumber = true;
      }
      else
      {
        this.ValidInvoiceNumber = false;
        this.ValidDocument = false;
      }
      if (this.SAPNumber != null && Regex.IsMatch(this.SAPNumber, @"[0-9]{" + OCRSettings.settings.numDigitsSAP.ToString() + "}"))
      {
        this.ValidSAPNumber = true;
      }
      else
      {
        this.ValidSAPNumber = false;
        this.ValidDocument = false;
      }
      // A cost center needs the digit run and must also be contained in
      // OCRSettings.settings.CostCenters. A value that fails gets one more try below, after
      // swapping lookalike letters.
      if (this.CostCenter != null && Regex.IsMatch(this.CostCenter, @"[0-9]{" + OCRSettings.settings.numDigitsCostCenter.ToString() + "}") &&
        OCRSettings.settings.CostCenters.Contains(this.CostCenter))
      {
        this.ValidCostCenter = true;
      }
      else //Replace and try again
      {
        // The swaps are written back to CostCenter even when the retry still fails. For example,
        // "5O0" becomes "500" and is kept in that form.
        if (this.CostCenter != null)
        {
          this.CostCenter = this.CostCenter.Replace("I", "1");
          this.CostCenter = this.CostCenter.Replace("l", "1");
          this.CostCenter = this.CostCenter.Replace("i", "1");
          this.CostCenter = this.CostCenter.Replace("o", "0");
          this.CostCenter = this.CostCenter.Replace("O", "0");
          this.CostCenter = this.CostCenter.Replace("z", "2");
          this.CostCenter = this.CostCenter.Replace("Z", "2");
        }
        if (this.CostCenter != null && Regex.IsMatch(this.CostCenter, @"[0-9]{" + OCRSettings.settings.numDigitsCostCenter.ToString() + "}") &&
          OCRSettings.settings.CostCenters.Contains(this.CostCenter))
        {
          this.ValidCostCenter = true;
        }
        else
        {
          this.ValidCostCenter = false;
          this.ValidDocument = false;
        }
      }
      // Two exact formats are accepted: German dd.MM.yyyy first, then yyyy-MM-dd. The parsed
      // DateTime is thrown away; only whether parsing succeeded matters, so the differing
      // DateTimeStyles have no effect on the result. A null date fails both attempts.
      System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.CreateSpecificCulture("de-DE");
      DateTime date = new DateTime();
      if (DateTime.TryParseExact(this.DocumentDate, "dd.MM.yyyy", provider, System.Globalization.DateTimeStyles.AdjustToUniversal, out date))
      {
        this.ValidDocumentDate = true;
      }
      else
      {
        //Replace and try again with format yyyy-MM-dd
        if (!DateTime.TryParseExact(this.DocumentDate, "yyyy-MM-dd", provider, System.Globalization.DateTimeStyles.None, out date))
        {
          this.ValidDocumentDate = false;
          this.ValidDocument = false;
        }
        else
        {
          this.ValidDocumentDate = true;
        }
      }
      // Process renders only single-page files; a different count invalidates the document
      // whatever the fields hold.
      if (this.pageCount != 1)
      {
        this.ValidDocument = false;
      }
      if (this.SummeNetto != null)
      {
        double number = 0;
        // A value holding both separators is rejected outright. Otherwise it is parsed with the
        // invariant culture and NumberStyles.Number, where a point is the decimal mark and a comma
        // is read as a group separator, so "12,5" is read as 125. Process has already turned
        // "1.234,56" into "1234.56".
        if (this.SummeNetto.Contains(",") && this.SummeNetto.Contains("."))
        {
          this.ValidSummeNetto = false;
          this.ValidDocument = false;
        }
        else if (Double.TryParse(this.SummeNetto, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out number))
        {
          // Zero and negative amounts are invalid; only a strictly positive amount passes.
          if (number > 0)
            this.ValidSummeNetto = true;
          else
          {
            this.ValidSummeNetto = false;
            this.ValidDocument = false;
          }
        }
        else
        {
          this.ValidSummeNetto = false;
          this.ValidDocument = false;
        }
      }
      else
      {
        // A missing amount counts as invalid, the same as an unparsable one.
        this.ValidSummeNetto = false;
        this.ValidDocument = false;
      }
    }
    public InvoiceTempData GetInvoiceTempData()
    {
      InvoiceTempData data = new InvoiceTempData();
      // Null fields get fixed defaults so the output holds no nulls: invoice and SAPNumber become
      // the text "null", the amount becomes "0", and the other fields become empty strings.
      data.InvNummer = this.InvoiceNumber != null ? this.InvoiceNumber : "null";
      data.Bestellnummer = this.OrderNumber != null ? this.OrderNumber : "";
      data.Datum = this.DocumentDate != null ? this.DocumentDate : "";
      data.Kostenstelle = this.CostCenter != null ? this.CostCenter : "";
      data.SAPNummer = this.SAPNumber != null ? this.SAPNumber : "null";
      data.NettoSumme = this.SummeNetto != null ? this.SummeNetto : "0";
      data.SourcePath = this.PDFFilePath;
      // Expects day.month.year. Each part has letter o or O swapped for 0 before parsing, and the
      // parts are rebuilt as year-month-day. A non-numeric part or an impossible date such as
      // month 13 is caught, and the raw Datum is kept instead.
      String[] tokens = data.Datum.Split('.');
      int[] numbers = new int[3];
      if (tokens.Length >= 3)
      {
        try
        {
          numbers[0] = Int32.Parse(tokens[0].Replace("o", "0").Replace("O", "0"));
          numbers[1] = Int32.Parse(tokens[1].Replace("o", "0").Replace("O", "0"));
          numbers[2] = Int32.Parse(tokens[2].Replace("o", "0").Replace("O", "0"));
          data.DatumAccessFormat = new DateTime(numbers[2], numbers[1], numbers[0]).ToString("yyyy-MM-dd");

        }
        catch (Exception ex) { data.DatumAccessFormat = data.Datum; }
      }
      else
      {
        // A date already in yyyy-MM-dd form contains no dots, splits into one token and passes
        // through unchanged.
        data.DatumAccessFormat = data.Datum;
      }
      //Discount per OrderNumber
      data.Discount = 0;
      // Bestellnummer is never null here because of the defaults above. The discount is only
      // recorded; NettoSumme is not reduced in this method.
      if (OCRSettings.settings.discounts.ContainsKey(data.Bestellnummer))
      {
        data.Discount = OCRSettings.settings.discounts[data.Bestellnummer];
      }
      return data;
    }
    public InvoiceData GetInvoiceData()
    {
      InvoiceData data = new InvoiceData();
      // Unlike GetInvoiceTempData there are no null defaults: SummeNetto and DocumentDate must
      // both be non-null, or the Contains and Split calls below throw.
      data.InvNummer = this.InvoiceNumber;
      data.Bestellnummer = this.OrderNumber;
      data.Datum = this.DocumentDate;
      data.Kostenstelle = this.CostCenter;
      data.SAPNummer = this.SAPNumber;
      // Decimal comma becomes a decimal point when no point exists
      if (this.SummeNetto.Contains(",") && !this.SummeNetto.Contains("."))
      {
        // This also changes the object's own SummeNetto, so "12,50" is stored back as "12.50".
        this.SummeNetto = this.SummeNetto.Replace(",", ".");
      }
      data.NettoSumme = this.SummeNetto;
      data.NettoSummeDoc = this.SummeNetto;

      // Splitting on both '.' and '-' covers the two date forms that Validate accepts.
      String[] tokens = this.DocumentDate.Split(".-".ToCharArray());
      int[] numbers = new int[3];
      // These parses sit outside the try, so a date with fewer than three parts or a non-numeric
      // part throws. A date that passed Validate always splits into three numeric parts.
      numbers[0] = Int32.Parse(tokens[0]);
      numbers[1] = Int32.Parse(tokens[1]);
      numbers[2] = Int32.Parse(tokens[2]);
      try
      {
        // For a yyyy-MM-dd value, the four-digit year lands in numbers[0] and is passed as the
        // day. The constructor throws for it, and the catch keeps the original string, which is
        // already in the target form.
        data.DatumAccessFormat = new DateTime(numbers[2], numbers[1], numbers[0]).ToString("yyyy-MM-dd");
      }
      catch (Exception ex) { data.DatumAccessFormat = this.DocumentDate; }
      //Discount per OrderNumber
      data.Discount = 0;
      if (OCRSettings.settings.discounts.ContainsKey(data.Bestellnummer))
      {
        data.Discount = OCRSettings.settings.discounts[data.Bestellnummer];
        // NettoSummeDoc keeps the undiscounted amount while NettoSumme is reduced by the
        // percentage. For example, "200.00" with Discount 50 gives 200 × (1 − 0.5) = 100, written
        // as "100".
        float val = float.Parse(data.NettoSummeDoc, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture);
        // Written with a decimal point, like the other amounts, whatever the current culture.
        data.NettoSumme = (val * (1.0f - (data.Discount / 100.0f))).ToString(System.Globalization.CultureInfo.InvariantCulture);
      }
      return data;
    }
    
    public void Process(string filePath)
    {
      // Every field is overwritten only when its pattern is found, so values not found keep
      // whatever the object held before.
      this.PDFFilePath = filePath;
      string fileShortName = Path.GetFileNameWithoutExtension(filePath);
      Pdf2Image converter = new Pdf2Image(filePath);
      this.pageCount = converter.PageCount;
      // A multi-page file stops here without OCR and without Validate, so the Valid* flags keep
      // their previous values (false on a new object).
      if (this.pageCount != 1)
      {
        this.OCRRecognition = OCRStatus.PageError;
      }
      else
      {
        // The PNG goes to OutputDocPath under the PDF's base name and is deleted again after OCR.
        string imagePath = OCRSettings.settings.OutputDocPath + "/" + fileShortName + ".png";
        converter.ConvertPdfPageToImage(imagePath, 1);
        if (File.Exists(imagePath))
        {
          // The engine loads the "eng" language data from the relative "tessdata" folder.
          // SingleBlock makes Tesseract read the page as one block of text.
          using (var tesseract = new TesseractEngine(@"tessdata", "eng", EngineMode.TesseractAndLstm))
          {
            using (var img = Pix.LoadFromFile(imagePath))
            {
              using (var page = tesseract.Process(img, PageSegMode.SingleBlock))
              {
                string text = page.GetText();
                // The helpers below scan the text line by line, so collapsing blank lines and
                // repeated spaces first keeps "next line" lookups pointing at real content.
                text = this.CleanText(text);
                //Fixing InvoiceNumber
                string belegNumber = this.GetBelegNumber(text);
                // Joins the first digit-space-digit gap that OCR left inside the number. For
                // example, "beleg-nr: 12345 67890" becomes "beleg-nr: 1234567890". Only the first
                // gap is removed, so "1 2 3" becomes "12 3".
                if (belegNumber != null && Regex.IsMatch(belegNumber, @"\d\s\d"))
                {
                  Match m = Regex.Match(belegNumber, @"\d\s\d");
                  int indexFound = m.Index;
                  belegNumber = belegNumber.Remove(indexFound + 1, 1);
                }
                // This becomes true only in the fallback branches that take the first ten-digit
                // line. A number read from the label line leaves it false, so the date override
                // below does not run for it.
                bool InvoiceNumberFound = false;
                if (belegNumber != null)
                {
                  // Expects the form "label: number"; empty tokens between separators are dropped.
                  // If the number still contains a space, there are more than two tokens and the
                  // fallback below is used.
                  string[] tokens = belegNumber.Trim().Split(":; ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                  if (tokens.Length == 2)
                  {
                    // The value after the label must have exactly numDigitsNewInvoice characters
                    // once its spaces are removed; any other length falls back to the first line
                    // that is ten digits.
                    if (this.trimInner(tokens[1]).Length == OCRSettings.settings.numDigitsNewInvoice)
                    {
                      this.InvoiceNumber = this.trimInner(tokens[1]);
                      this.InitInvNumber = this.trimInner(tokens[1]);
                    }
                    else //alternative look for the 10digits
                    {
                      string firstNumberFound = this.GetFirst10Digits(text);
                      if (firstNumberFound != null)
                      {
                        InvoiceNumberFound = true;
                        this.InvoiceNumber = firstNumberFound;
                        this.InitInvNumber = firstNumberFound;
                      }
                    }
                  }
                  else //alternative look for the 10digits
                  {
                    string firstNumberFound = this.GetFirst10Digits(text);
                    if (firstNumberFound != null)
                    {
                      InvoiceNumberFound = true;
                      this.InvoiceNumber = firstNumberFound;
                      this.InitInvNumber = firstNumberFound;
                    }
                  }
                }
                // The label line is cut into tokens, and only a "label: value" shape with exactly
                // two tokens is used. Commas become dots and o or O become 0, so "dd,MM,yyyy"
                // turns into "dd.MM.yyyy".
                string rechnungsDatum = this.GetRechnungsDatum(text);
                if (rechnungsDatum != null)
                {
                  string[] tokens = rechnungsDatum.Trim().Split(":; ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                  if (tokens.Length == 2)
                  {
                    this.DocumentDate = tokens[1];
                    this.DocumentDate = this.DocumentDate.Replace(" ", "");
                    this.DocumentDate = this.DocumentDate.Replace(",", ".");
                    this.DocumentDate = this.DocumentDate.Replace("o", "0");
                    this.DocumentDate = this.DocumentDate.Replace("O", "0");
                  }
                }
                // Overrides any date found by label, unless the ten-digit line is the last line.
                if (InvoiceNumberFound && this.GetFirst10DigitsDateAfter(text) != null)
                { 
                    // GetFirst10DigitsDateAfter scans the text again on each call; both calls
                    // return the same line.
                    this.DocumentDate = this.GetFirst10DigitsDateAfter(text);
                    this.DocumentDate = this.DocumentDate.Replace(" ", "");
                    this.DocumentDate = this.DocumentDate.Replace(",", ".");
                    this.DocumentDate = this.DocumentDate.Replace("o", "0");
                    this.DocumentDate = this.DocumentDate.Replace("O", "0");
                }
              
                // The returned line is expected to hold order number / something / SAPNumber. The
                // swaps below turn misread slashes (l, i, I) back into '/'.
                string rechnungsNumber = this.GetRechnungsNumber(text);
                if (rechnungsNumber != null)
                {
                  rechnungsNumber = rechnungsNumber.Trim();
                  rechnungsNumber = rechnungsNumber.Replace("l", "/");
                  rechnungsNumber = rechnungsNumber.Replace("i", "/");
                  rechnungsNumber = rechnungsNumber.Replace("I", "/");
                  // Expects a slash after the first ten characters. If the slash is missing, one is
                  // inserted; a line of ten characters or fewer is left as it is.
                  if (rechnungsNumber.Length > 10 && !rechnungsNumber.Substring(10, 1).Equals("/"))
                    rechnungsNumber = rechnungsNumber.Insert(10, "/");
                  // For example, "1234567890/1/9876543210 abc" gives tokens "1234567890", "1" and
                  // "9876543210 abc". With numDigitsOrder and numDigitsSAP both 10, the order
                  // number is "1234567890" and the SAPNumber is "9876543210".
                  string[] tokens = rechnungsNumber.Trim().Split("/".ToCharArray());
                  if (tokens.Length >= 3)
                  {
                    if (this.trimInner(tokens[0]).Length == OCRSettings.settings.numDigitsOrder)
                    {
                      this.OrderNumber = this.trimInner(tokens[0]);
                    }
                    // If the first word of the third segment has the wrong length, the segment is
                    // taken with all spaces removed and its first ten characters are used when
                    // they parse as a whole number. "98765 43210x" thus gives "9876543210".
                    string[] parts = tokens[2].Split(" ".ToCharArray());
                    if (this.trimInner(parts[0]).Length == OCRSettings.settings.numDigitsSAP)
                    {
                      this.SAPNumber = this.trimInner(parts[0]);
                    }
                    else
                    {
                      long number = 0;
                      // A segment with fewer than ten characters gives no number.
                      if (this.trimInner(tokens[2]).Length >= 10 && Int64.TryParse(this.trimInner(tokens[2]).Substring(0, 10), out number))
                        this.SAPNumber = this.trimInner(tokens[2]).Substring(0, 10);

                    }
                  }
                }
                // GetCostCenterNumber returns the line after the matched line, starting with the
                // newline. trimInner's Trim drops that newline, and the remaining spaces are
                // removed before the slash split.
                string rechnungsCostCenter = this.GetCostCenterNumber(text);
                if (rechnungsCostCenter != null)
                {
                  rechnungsCostCenter = this.trimInner(rechnungsCostCenter);
                  rechnungsCostCenter = rechnungsCostCenter.Trim();
                  rechnungsCostCenter = rechnungsCostCenter.Replace("l", "/");
                  rechnungsCostCenter = rechnungsCostCenter.Replace("I", "/");
                  rechnungsCostCenter = rechnungsCostCenter.Replace("o", "0");
                  rechnungsCostCenter = rechnungsCostCenter.Replace("S1", "S/");
                  string[] tokens = rechnungsCostCenter.Trim().Split("/".ToCharArray());
                  if (tokens.Length >= 3)
                  {
                    //CostCenter Number includes - and/or _ because it wasnt define for this Leiterplatten, example:
                    //91008430799999/T10002080888/520-ALD-25
                    string number = tokens[2];
                    string[] parts = number.Split("-_".ToCharArray());
                    int numberKosten;
                    // Traced with the example above: the third segment "520-ALD-25" splits on '-'
                    // or '_' into "520", "ALD" and "25". The first part is three digits, so
                    // CostCenter becomes "520".
                    if (parts[0].Trim().Length == 3 && Int32.TryParse(parts[0].Trim(), out numberKosten))
                    {
                      this.CostCenter = parts[0].Trim();
                      if (!(OCRSettings.settings.CostCenters.Contains(this.CostCenter)))
                        //Fix mistake typed from OCR 530 can become 630 or 560 can become 660 
                        if (this.CostCenter.Equals("660")) this.CostCenter = "560";
                        else if (this.CostCenter.Equals("630")) this.CostCenter = "530";
                    }
                    else
                    {
                      // When the third segment does not start with three digits, the whole line is
                      // searched for a slash followed by three digits and a dash, trying the
                      // stricter shapes first. The three digits after the slash are taken, so
                      // "a/b/c/530-12345/d" gives "530".
                      if (Regex.IsMatch(rechnungsCostCenter, @"[/]\d\d\d[-]\d\d\d\d\d[/-]"))
                      {
                        Match m = Regex.Match(rechnungsCostCenter, @"[/]\d\d\d[-]\d\d\d\d\d[/-]");
                        int indexFoundCostCenter = m.Index;
                        this.CostCenter = rechnungsCostCenter.Substring(indexFoundCostCenter + 1, 3);
                        if (!(OCRSettings.settings.CostCenters.Contains(this.CostCenter)))
                          //Fix mistake typed from OCR 530 can become 630 or 560 can become 660 
                          if (this.CostCenter.Equals("660")) this.CostCenter = "560";
                          else if (this.CostCenter.Equals("630")) this.CostCenter = "530";
                      }
                      else if (Regex.IsMatch(rechnungsCostCenter, @"[/]\d\d\d[-]ALD[-]\d\d"))
                      {
                        Match m = Regex.Match(rechnungsCostCenter, @"[/]\d\d\d[-]ALD[-]\d\d");
                        int indexFoundCostCenter = m.Index;
                        this.CostCenter = rechnungsCostCenter.Substring(indexFoundCostCenter + 1, 3);
                        if (!(OCRSettings.settings.CostCenters.Contains(this.CostCenter)))
                          //Fix mistake typed from OCR 530 can become 630 or 560 can become 660 
                          if (this.CostCenter.Equals("660")) this.CostCenter = "560";
                          else if (this.CostCenter.Equals("630")) this.CostCenter = "530";
                      }
                      else if (Regex.IsMatch(rechnungsCostCenter, @"[/]\d\d\d[-]"))
                      {
                        Match m = Regex.Match(rechnungsCostCenter, @"[/]\d\d\d[-]");
                        int indexFoundCostCenter = m.Index;
                        this.CostCenter = rechnungsCostCenter.Substring(indexFoundCostCenter + 1, 3);
                        if (!(OCRSettings.settings.CostCenters.Contains(this.CostCenter)))
                          //Fix mistake typed from OCR 530 can become 630 or 560 can become 660 
                          if (this.CostCenter.Equals("660")) this.CostCenter = "560";
                          else if (this.CostCenter.Equals("630")) this.CostCenter = "530";
                      }
                    }



                  }
                }
                // The amount is the last space-separated token of the label line, converted from
                // German to point notation. For example, "... 1.234,56" becomes "1234,56" and then
                // "1234.56".
                string summeNetto = this.GetSummeNetto(text);
                if (summeNetto != null)
                {
                  string[] tokens = summeNetto.Split(" ".ToCharArray());
                  this.SummeNetto = tokens[tokens.Length - 1];
                  this.SummeNetto = this.SummeNetto.Replace(".", "");
                  this.SummeNetto = this.SummeNetto.Replace(",", ".");
                }
              }
            }
          }

        }
        try
        {
          // Deleting a file that does not exist does not throw; other failures, such as a locked
          // file, are ignored so that validation still runs.
          File.Delete(imagePath);
        }
        catch (Exception ex)
        {
        }
        // Runs even when the image was not produced and OCR was skipped; fields never found then
        // fail their checks.
        this.Validate();
      }
    }

    /// <summary>
    /// Returns the first line whose trimmed text has ten characters and parses as an Int64. The
    /// line is returned as read, without trimming. The default Int64 style also accepts a leading
    /// sign, so "-123456789" qualifies. Returns null when no line fits.
    /// </summary>
    private string GetFirst10Digits(string text)
    {
      StringReader reader = new StringReader(text);
      string line = reader.ReadLine();
      while (line != null)
      {
        if (line.Trim().Length == 10)
        {
          long number = 0;
          if (Int64.TryParse(line.Trim(), out number))
            return line;
        }
        line = reader.ReadLine();
      }
      //Not found nr that its ten digits 
      return null;
    }

    /// <summary>
    /// Uses the same line test as GetFirst10Digits, but returns the line that follows the match.
    /// </summary>
    private string GetFirst10DigitsDateAfter(string text)
    {
      StringReader reader = new StringReader(text);
      string line = reader.ReadLine();
      while (line != null)
      {
        if (line.Trim().Length == 10)
        {
          long number = 0;
          if (Int64.TryParse(line.Trim(), out number))
          {
            //Next line is the date
            return reader.ReadLine();
          }
        }
        line = reader.ReadLine();
      }
      //Not found
      return null;
    }

    private void ProcessSAPNumber(string sap)
    {
      string[] tokens = sap.Split("\n".ToCharArray());
      if (tokens.Length >= 3)
      {
        //SAPNumber
        string[] parts = tokens[1].Split(" ".ToCharArray());
        if (parts[0].Trim().Length == OCRSettings.settings.numDigitsSAP)
        {
          this.SAPNumber = parts[0].Trim().Replace("o", "0").Replace("O", "0");
        }
        else
        {
          if (tokens[1].Replace(" ", "").Trim().Length > OCRSettings.settings.numDigitsSAP)
          {
            string sapNumber = tokens[1].Replace(" ", "").Trim().Substring(0, OCRSettings.settings.numDigitsSAP);
            int firstDigit = 0;
            if (Int32.TryParse(sapNumber.Substring(0, 1), out firstDigit))
            {
              this.SAPNumber = sapNumber;
            }
          }
        }
        parts = tokens[2].Split("-—".ToCharArray());
        if (this.trimInner(parts[0]).Length == OCRSettings.settings.numDigitsCostCenter)
        {
          if (this.CostCenter == null || this.CostCenter.Equals(""))
          {
            this.CostCenter = this.trimInner(parts[0]).Replace("5s", "56").Replace("s6", "56").Replace("o", "0").Replace("s3", "53");
          }
        }
        else
        {
          parts = tokens[3].Split("-—".ToCharArray());
          if (this.trimInner(parts[0]).Length == OCRSettings.settings.numDigitsCostCenter)
          {
            if (this.CostCenter == null || this.CostCenter.Equals(""))
              this.CostCenter = this.trimInner(parts[0]).Replace("5s", "56").Replace("s6", "56").Replace("o", "0").Replace("s3", "53");
          }
          else
          {
            parts = tokens[4].Split("-—".ToCharArray());
            if (this.trimInner(parts[0]).Length == OCRSettings.settings.numDigitsCostCenter)
            {
              if (this.CostCenter == null || this.CostCenter.Equals(""))
                this.CostCenter = this.trimInner(parts[0]).Replace("5s", "56").Replace("s6", "56").Replace("o", "0").Replace("s3", "53");
            }
          }
        }
      }
    }
    /// <summary>
    /// Finds the invoice-number label and returns the text from the start of the label to the end
    /// of its line, in lower case. Returns null when no label is found.
    /// </summary>
    private string GetBelegNumber(string text)
    {
      string Lowercase = text.ToLowerInvariant();
      int nIndx = -1;
      // Matches a word starting with b, one further character, a non-word character and then "nr",
      // so "beleg-nr" matches with "g" as the single character and "-" as the separator.
      if (Regex.IsMatch(Lowercase, @"\bb\w+[^\n]\Wnr"))
      {
        Match m = Regex.Match(Lowercase, @"\bb\w+[^\n]\Wnr");
        nIndx = m.Index;
      }
      if (nIndx == -1)
      {
        // Fixed spellings are tried only when the pattern fails, in array order, through
        // findIndexOf.
        string[] BelegVariants = { "beleg—nr", "beleg-nr", "be1eg—nr", "be1eg-nr", "belegnr" };
        nIndx = this.findIndexOf(BelegVariants, Lowercase);
      }

      if (nIndx >= 0)
      {
        string BelegNumber = "";

        while (nIndx < Lowercase.Length)
        {
          string c = Lowercase.Substring(nIndx++, 1);
          // A one-character string can never equal a two-character Environment.NewLine such as
          // "\r\n"; the "\n" test is what ends the line.
          if (c == Environment.NewLine || c.Equals("\n"))
          {
            return BelegNumber;
          }
          else
            BelegNumber += c;
        }
        return BelegNumber;
      }
      else
        return null;
    }
    /// <summary>
    /// Returns the amount label line from the second character of the label to the end of the line,
    /// or null when the label pattern is not found.
    /// </summary>
    private string GetSummeNetto(string text)
    {
      string Lowercase = text.ToLowerInvariant();
      int nIndx = -1;
      if (Regex.IsMatch(Lowercase, @"\bnet\w+o[ \t]endbe\w+g"))
      {
        Match m = Regex.Match(Lowercase, @"\bnet\w+o[ \t]endbe\w+g");
        nIndx = m.Index;
      }

      if (nIndx >= 0)
      {
        // Skips the first character of the label. Process keeps only the last token, so the label
        // text itself does not matter.
        nIndx += 1;
        string netto = "";
        while (nIndx < Lowercase.Length)
        {


          string c = Lowercase.Substring(nIndx++, 1);
          if (c == Environment.NewLine || c.Equals("\n"))
          {
            // Closes the gaps OCR leaves around a decimal comma so the amount stays one token:
            // "1.234 ,56" becomes "1.234,56".
            return netto.Replace(" ,", ",").Replace(", ", ",");
          }
          else
            netto += c;
        }
        return netto.Replace(" ,", ",").Replace(", ", ",");
      }
      else
        return null;
    }
    /// <summary>
    /// Each replacement loops until no occurrence is left, because Replace works on non-overlapping
    /// matches in one pass: "a\n\n\nb" becomes "a\n\nb" after one pass and "a\nb" after the second.
    /// Spaces are collapsed before the lines holding only " ", "__ ", "_ " or "?_ " are removed, so
    /// those patterns meet single spaces.
    /// </summary>
    private string CleanText(string text)
    {
      string newText = text;
      while (newText.IndexOf("\n\n") >= 0)
        newText = newText.Replace("\n\n", "\n");
      while (newText.IndexOf("  ") >= 0)
        newText = newText.Replace("  ", " ");
      while (newText.IndexOf("\n \n") >= 0)
        newText = newText.Replace("\n \n", "\n");
      while (newText.IndexOf("\n__ \n") >= 0)
        newText = newText.Replace("\n__ \n", "\n");
      while (newText.IndexOf("\n_ \n") >= 0)
        newText = newText.Replace("\n_ \n", "\n");
      while (newText.IndexOf("\n?_ \n") >= 0)
        newText = newText.Replace("\n?_ \n", "\n");
      return newText.Trim();
    }
    /// <summary>
    /// Trims the ends, then drops every space character inside: " 12 34 5 " becomes "12345". Tabs
    /// inside the text are kept.
    /// </summary>
    private String trimInner(string text)
    {
      text = text.Trim();
      String trimmed = "";
      foreach (Char c in text.ToCharArray())
      {
        if (!c.Equals(' '))
        {
          trimmed += c.ToString();
        }
      }
      return trimmed;
    }
    private string GetSAPNumber2(string text)
    {
      string Lowercase = text.ToLowerInvariant();
      int nIndx = -1;
      if (Regex.IsMatch(Lowercase, @"\bzei\w+t"))
      {
        Match m = Regex.Match(Lowercase, @"\bzei\w+t");
        nIndx = m.Index;
      }
      if (nIndx == -1)
      {
        string[] BelegVariants = { "zeitpunkt" };
        nIndx = this.findIndexOf(BelegVariants, Lowercase);
      }

      if (nIndx >= 0)
      {
        string sapnummer = "";
        int iNewLineCount = 0;
        while (nIndx < Lowercase.Length)
        {


          string c = Lowercase.Substring(nIndx++, 1);
          if (c == Environment.NewLine || c.Equals("\n"))
          {
            if (iNewLineCount == 4) return sapnummer;
            iNewLineCount++;
          }
          sapnummer += c;
        }
        return sapnummer;
      }
      else
        return null;
    }
    private string GetSAPNumber(string text)
    {
      string Lowercase = text.ToLowerInvariant();
      string[] BelegVariants = { "blatt", "b1att", "biatt", "b1a1:t", "hlatt", "b1at:", "bl.att", "bl a.tt", "b1a.tt", "blat1", "—blat" };
      int nIndx = this.findIndexOf(BelegVariants, Lowercase);

      if (nIndx >= 0)
      {
        string sapnummer = "";
        int iNewLineCount = 0;
        while (nIndx < Lowercase.Length)
        {


          string c = Lowercase.Substring(nIndx++, 1);
          if (c == Environment.NewLine || c.Equals("\n"))
          {
            if (iNewLineCount == 4) return sapnummer;
            iNewLineCount++;
          }

          sapnummer += c;

        }
        return sapnummer;
      }
      else
        return null;
    }
    /// <summary>
    /// Tries its patterns in order and returns the text from the first match to the end of that
    /// line. The first branch reads from the lower-case copy; the later ones read from the original
    /// text, so upper-case letters survive. That is why Process also swaps "I" for '/'.
    /// </summary>
    private string GetRechnungsNumber(string text)
    {

      string Lowercase = text.ToLowerInvariant();
      int nIndx = -1;
      // Three numbers separated by slashes, each optionally with a dotted prefix, matched anywhere
      // in the text.
      if (Regex.IsMatch(Lowercase, @"(?:\d*\.)?\d+[/](?:\d*\.)?\d+[/](?:\d*\.)?\d+"))
      {
        Match m = Regex.Match(Lowercase, @"(?:\d*\.)?\d+[/](?:\d*\.)?\d+[/](?:\d*\.)?\d+");
        nIndx = m.Index;
        if (nIndx >= 0)
        {
          string rechnung = "";
          int iNewLineCount = 0;
          while (nIndx < Lowercase.Length)
          {
            string c = Lowercase.Substring(nIndx++, 1);
            if (c == Environment.NewLine || c.Equals("\n"))
            {
              return rechnung;
            }
            rechnung += c;
          }
          return rechnung;
        }
      }
      if (Regex.IsMatch(Lowercase, @"(\d{10}[/]\d[/]\d{10})"))
      {
        Match m = Regex.Match(Lowercase, @"(\d{10}[/]\d[/]\d{10})");
        nIndx = m.Index;
        if (nIndx >= 0)
        {
          string rechnung = "";
          while (nIndx < Lowercase.Length)
          {
            string c = text.Substring(nIndx++, 1);
            if (c == Environment.NewLine || c.Equals("\n"))
            {
              return rechnung;
            }
            rechnung += c;
          }
          return rechnung;
        }
      }
      // Ten digits, a slash, then twelve word characters: a line that has only one slash after the
      // first number.
      if (Regex.IsMatch(Lowercase, @"(\d{10}[/]\w{12})"))
      {
        Match m = Regex.Match(Lowercase, @"(\d{10}[/]\w{12})");
        nIndx = m.Index;
        if (nIndx >= 0)
        {
          string rechnung = "";
          while (nIndx < Lowercase.Length)
          {
            string c = text.Substring(nIndx++, 1);
            if (c == Environment.NewLine || c.Equals("\n"))
            {
              return rechnung;
            }
            rechnung += c;
          }
          return rechnung;
        }
      }
      // The '.' in these date-range patterns is unescaped and matches any character, so
      // "dd.MM.yyyy - dd.MM.yyyy" and similar ranges with other separators both match.
      if (Regex.IsMatch(Lowercase, @"(\w+[/]\w+\s\d\d.\d\d.\d\d\d\d\s[-]\s\d\d.\d\d.\d\d\d\d)"))
      {
        Match m = Regex.Match(Lowercase, @"(\w+[/]\w+\s\d\d.\d\d.\d\d\d\d\s[-]\s\d\d.\d\d.\d\d\d\d)");
        nIndx = m.Index;
        int iNewLineCount = 0;
        if (nIndx >= 0)
        {
          string rechnung = "";
          while (nIndx < Lowercase.Length)
          {
            string c = text.Substring(nIndx++, 1);
            if (c == Environment.NewLine || c.Equals("\n"))
            {
              return rechnung;
            }
            rechnung += c;
          }
          return rechnung;
        }
      }
      if (Regex.IsMatch(Lowercase, @"(\w+\s\d\d.\d\d.\d\d\d\d\s[-]\s\d\d.\d\d.\d\d\d\d)"))
      {
        Match m = Regex.Match(Lowercase, @"(\w+\s\d\d.\d\d.\d\d\d\d\s[-]\s\d\d.\d\d.\d\d\d\d)");
        nIndx = m.Index;
        int iNewLineCount = 0;
        if (nIndx >= 0)
        {
          string rechnung = "";
          while (nIndx < Lowercase.Length)
          {
            string c = text.Substring(nIndx++, 1);
            if (c == Environment.NewLine || c.Equals("\n"))
            {
              return rechnung;
            }
            rechnung += c;
          }
          return rechnung;
        }
      }
      if (nIndx < 0)
      {
        if (Regex.IsMatch(Lowercase, @"\bohne"))
        {
          Match m = Regex.Match(Lowercase, @"\bohne");
          nIndx = m.Index;
        }
      }
      // After an "ohne" match, the first newline resets the buffer and keeps that newline, and the
      // second newline returns it. The result is the line after the "ohne" line, starting with
      // "\n"; Process trims that newline off.
      if (nIndx >= 0)
      {
        string Rechnung = "";
        int iNewLineCount = 0;
        while (nIndx < Lowercase.Length)
        {
          string c = Lowercase.Substring(nIndx++, 1);
          if (c == Environment.NewLine || c.Equals("\n"))
          {
            iNewLineCount++;
            if (iNewLineCount == 2) return Rechnung;
            Rechnung = "";
          }

          Rechnung += c;

        }
        return Rechnung;
      }
      else
        return null;
    }
    /// <summary>
    /// Uses mostly the same patterns as GetRechnungsNumber but returns the line after the matched
    /// line, starting with the newline, because each newline resets the buffer before the newline
    /// is appended. If the text ends first, whatever follows the last newline read is returned.
    /// </summary>
    private string GetCostCenterNumber(string text)
    {

      string Lowercase = text.ToLowerInvariant();
      int nIndx = -1;
      if (Regex.IsMatch(Lowercase, @"(?:\d*\.)?\d+[/](?:\d*\.)?\d+[/](?:\d*\.)?\d+"))
      {
        Match m = Regex.Match(Lowercase, @"(?:\d*\.)?\d+[/](?:\d*\.)?\d+[/](?:\d*\.)?\d+");
        nIndx = m.Index;
        if (nIndx >= 0)
        {
          string rechnung = "";
          int iNewLineCount = 0;
          while (nIndx < Lowercase.Length)
          {
            string c = text.Substring(nIndx++, 1);
            if (c == Environment.NewLine || c.Equals("\n"))
            {
              iNewLineCount++;
              if (iNewLineCount == 2) return rechnung;
              rechnung = "";
            }
            rechnung += c;

          }
          return rechnung;
        }
      }
      if (Regex.IsMatch(Lowercase, @"(\d{10}[/]\d[/]\d{10})"))
      {
        Match m = Regex.Match(Lowercase, @"(\d{10}[/]\d[/]\d{10})");
        nIndx = m.Index;
        int iNewLineCount = 0;
        if (nIndx >= 0)
        {
          string rechnung = "";
          while (nIndx < Lowercase.Length)
          {
            string c = text.Substring(nIndx++, 1);
            if (c == Environment.NewLine || c.Equals("\n"))
            {
              iNewLineCount++;
              if (iNewLineCount == 2)
              {
                return rechnung;
              }
              rechnung = "";
            }
            rechnung += c;
          }
          return rechnung;
        }
      }
      if (Regex.IsMatch(Lowercase, @"(\d{10}[/]\w{12})"))
      {
        Match m = Regex.Match(Lowercase, @"(\d{10}[/]\w{12})");
        nIndx = m.Index;
        int iNewLineCount = 0;
        if (nIndx >= 0)
        {
          string rechnung = "";
          while (nIndx < Lowercase.Length)
          {
            string c = text.Substring(nIndx++, 1);
            if (c == Environment.NewLine || c.Equals("\n"))
            {
              iNewLineCount++;
              if (iNewLineCount == 2)
              {
                return rechnung;
              }
              rechnung = "";
            }
            rechnung += c;
          }
          return rechnung;
        }
      }
      if (Regex.IsMatch(Lowercase, @"(\d\d.\d\d.\d\d\d\d\s[-]\s\d\d.\d\d.\d\d\d\d)"))
      {
        Match m = Regex.Match(Lowercase, @"(\d\d.\d\d.\d\d\d\d\s[-]\s\d\d.\d\d.\d\d\d\d)");
        nIndx = m.Index;
        int iNewLineCount = 0;
        if (nIndx >= 0)
        {
          string rechnung = "";
          while (nIndx < Lowercase.Length)
          {
            string c = text.Substring(nIndx++, 1);
            if (c == Environment.NewLine || c.Equals("\n"))
            {
              iNewLineCount++;
              if (iNewLineCount == 2)
              {
                return rechnung;
              }
              rechnung = "";
            }
            rechnung += c;
          }
          return rechnung;
        }
      }
      // Fallback when no numbered pattern matched. Here the count runs to three newlines, so the
      // result is the second line after the "ohne" line.
      if (Regex.IsMatch(Lowercase, @"\bohne"))
      {
        Match m = Regex.Match(Lowercase, @"\bohne");
        nIndx = m.Index;
      }
      if (nIndx >= 0)
      {
        string Rechnung = "";
        int iNewLineCount = 0;
        while (nIndx < Lowercase.Length)
        {
          string c = text.Substring(nIndx++, 1);
          if (c == Environment.NewLine || c.Equals("\n"))
          {
            iNewLineCount++;
            if (iNewLineCount == 3) return Rechnung;
            Rechnung = "";
          }

          Rechnung += c;

        }
        return Rechnung;
      }
      else
        return null;
    }

    //Search index of the first of the words in array
    private int findIndexOf(string[] parray, string text)
    {
      // Returns the position of the first word in array order that occurs, not the earliest
      // position in the text. If both "datum" and "da1um" occur, "datum" wins even when it appears
      // later. Returns -1 when none occurs.
      foreach (string word in parray)
      {
        if (text.Contains(word)) return text.IndexOf(word);
      }
      return -1;
    }
    /// <summary>
    /// Returns the text from the date label to the end of its line, in lower case, or null without
    /// a label. Process keeps the value only when the line splits into exactly two tokens.
    /// </summary>
    private string GetRechnungsDatum(string text)
    {
      string Lowercase = text.ToLowerInvariant();
      int nIndx = -1;
      // Matches a word starting with "da", at least one word character and an "m", such as
      // "datum". Digits count as word characters, so "da1um" matches too.
      if (Regex.IsMatch(Lowercase, @"\bda\w+m"))
      {
        Match m = Regex.Match(Lowercase, @"\bda\w+m");
        nIndx = m.Index;
      }
      if (nIndx == -1)
      {
        string[] DatumVariants = { "datum", "da1um" };
        nIndx = this.findIndexOf(DatumVariants, Lowercase);
      }

      if (nIndx >= 0)
      {
        string RechnungsDatum = "";
        while (nIndx < Lowercase.Length)
        {
          string c = Lowercase.Substring(nIndx++, 1);
          if (c == Environment.NewLine || c.Equals("\n"))
          {
            return RechnungsDatum;
          }
          RechnungsDatum += c;
        }
        return RechnungsDatum;
      }
      else
        return null;
    }

    private string GetBestellNumber(string text)
    {
      string Lowercase = text.ToLowerInvariant();
      int nIndx = -1;

      if (Regex.IsMatch(Lowercase, @"\bb\w+[^\n]\Wnr"))
      {
        Match m = Regex.Match(Lowercase, @"\bb\w+[^\n]\Wnr");
        nIndx = m.Index;
      }

      if (nIndx == -1)
      {
        string[] BestenVariants = { "besten", "besteii", "besteli", "beste11—n", "bcs1e11-n", "bcste11—nr", "beste1l—n", "bcstell-n", "bcste1l—n", "bestel1—n", "bes1e11~n", "be8te11—n", "beste114n", "bcste11~n", "bcste11«n", "besie11—n", "be.s‘te]1—n", "bes1e114nr", "bestc11—n", "bes1e11—n", "besrc11—n", "bcstcll-n", "besle11—nr", "besi;e11vnr", "bc.ste11—nr", "bcs1e11—nr", "beste-11-n", "be:ste11", "b0sle11—n", "bes1e11anr", "bestell", "best.e11", "besteil", "beste1l", "beste11", "bestel1", "bestei1", "beste1i" };
        nIndx = this.findIndexOf(BestenVariants, Lowercase);
      }

      string BestellNumber = "";
      while (nIndx < Lowercase.Length)
      {


        string c = Lowercase.Substring(nIndx++, 1);
        if (c == Environment.NewLine || c.Equals("\n"))
        {
          if (BestellNumber.Contains(":") || BestellNumber.Contains(";"))
            return BestellNumber.Trim();
          else
            return null;
        }
        BestellNumber += c;
      }
      return BestellNumber;
    }

    public int ID { get; set; }
  }
}
