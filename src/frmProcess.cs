/*
 * Runs OCR over every PDF in a chosen folder, in one of two modes picked by the radio buttons.
 * Each PDF gets a fresh work folder under the configured temp path, where pages are rendered to
 * PNG with Pdf2Image, read by a Tesseract engine and normalised by CleanText. In the default mode
 * only single-page PDFs are handled, and fields are pulled out by keyword helpers that return the
 * rest of the line after a match. In the other mode every page is scanned for a table of invoice
 * rows. The cleaned text of each processed page is saved beside its image, and digit counts and
 * temp path come from frmMain.settings.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Cyotek.GhostScript.PdfConversion;
using System.IO;
using Tesseract;
using System.Data;

namespace BridaTra
{
    public class frmProcess : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPDFPath;
        private System.Windows.Forms.Button cmdBrowse;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdGutschrift;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.Button cmdProcess;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.FolderBrowserDialog dlgFolderBrowse;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public frmProcess()
        {
            InitializeComponent();
        }

        private void cmdBrowse_Click(object sender, System.EventArgs e)
        {
            if (dlgFolderBrowse.ShowDialog() == DialogResult.OK)
            {
                // Only fills the text box; cmdProcess reads the box, so a typed path works as
                // well.
                txtPDFPath.Text = dlgFolderBrowse.SelectedPath;
            }
        }

        private void cmdProcess_Click(object sender, System.EventArgs e)
        {
            bool blnGutschrift = rdGutschrift.Checked;

            if (!Directory.Exists(txtPDFPath.Text))
            {
                MessageBox.Show("Der gewählte Ordner '" + txtPDFPath.Text + "' existiert nicht .", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Only the top level of the folder is searched.
            string[] arrFiles = Directory.GetFiles(txtPDFPath.Text, "*.pdf");
            if (arrFiles.Length == 0)
            {
                MessageBox.Show("Kein PDF im spezifizierten Ordner gefunden '" + txtPDFPath.Text + "'.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // tempPath is joined by plain concatenation, so the configured value must end with a
            // path separator.
            string strWorkDir = frmMain.settings.tempPath + @"ocr/";
            // Files are handled one after another inside this click handler, so the form does not
            // respond until the final message.
            foreach (string fileName in arrFiles)
            {
                string strPDFFileName = Path.GetFileName(fileName);
                string strFileNameWithoutPath = Path.GetFileNameWithoutExtension(fileName);
                string strWorkFolder = strWorkDir + strFileNameWithoutPath;
                // Deleting and recreating the folder removes images from an earlier run, so the
                // File.Exists checks below succeed only for pages converted now.
                if (Directory.Exists(strWorkFolder))
                {
                    Directory.Delete(strWorkFolder, true);
                }
                Directory.CreateDirectory(strWorkFolder);

                Pdf2Image converter = new Pdf2Image(fileName);
                // Used as the single-page test in the default mode and as the page loop bound in
                // the other.
                int intCounter = converter.PageCount;
                if (blnGutschrift)
                {
                    //only one page will be processed for gutschrift
                    if (intCounter == 1)
                    {
                        // Named after the PDF, e.g. report.pdf gives report.png; page numbers
                        // passed to the converter are 1-based.
                        string strPageOut = strWorkFolder + "/" + strFileNameWithoutPath + @".png";
                        converter.ConvertPdfPageToImage(strPageOut, 1);
                        // If no image appears, the file is skipped without a message.
                        if (File.Exists(strPageOut))
                        {
                            // Language data "eng" is loaded from a tessdata folder relative to the
                            // working directory.
                            using (TesseractEngine  objTessEngine = new TesseractEngine (@"tessdata", "eng", EngineMode.Default))
                            {
                                using (Pix img = Pix.LoadFromFile(strPageOut))
                                {
                                    // Disposed in the finally below; its text is read before that.
                                    Page page = objTessEngine.Process(img);

                                    try
                                    {
                                        string txt = page.GetText();
                                        txt = CleanText(txt);

                                        string BestellNumber = GetBestellNumber(txt);
                                        string strBestllNumber = "";
                                        string strRechnungsNumber = "";
                                        if (BestellNumber != null)
                                        {
                                            // Example: "bestellnummer: 45 001" splits into two
                                            // parts, and stripping spaces from the second gives
                                            // 45001, kept only if its length equals
                                            // numDigitsOrder. Two separators give three parts and
                                            // nothing is kept.
                                            string[] arr = BestellNumber.Trim().Split(@":;".ToCharArray());
                                            if (arr.Length == 2)
                                            {
                                                if (trimInner(arr[1]).Length == frmMain.settings.numDigitsOrder)
                                                    strBestllNumber = trimInner(arr[1]);
                                            }
                                        }
                                        string strRechnungDatum = "";

                                        string RechnungsNumber = GetRechnungsNumber(txt);
                                        if (RechnungsNumber != null)
                                        {
                                            // Same rule as the order number, checked against
                                            // numDigitsInvoice.
                                            string[] arr = RechnungsNumber.Trim().Split(@":;".ToCharArray());
                                            if (arr.Length == 2)
                                            {
                                                if (trimInner(arr[1]).Length == frmMain.settings.numDigitsInvoice)
                                                {
                                                    strRechnungsNumber = trimInner(arr[1]);
                                                }
                                            }
                                        }

                                        string RechnungsDatum = GetRechnungsDatum(txt);
                                        if (RechnungsDatum != null)
                                        {
                                            string[] arr = RechnungsDatum.Trim().Split(@":;".ToCharArray());
                                            if (arr.Length == 2)
                                            {
                                                // Taken as it stands after the separator, leading
                                                // space included, with no format check.
                                                strRechnungDatum = arr[1];
                                            }
                                        }


                                        string strSAPDetails = GetSAPNumber(txt);
                                        // The block holds up to five lines; the checks below need
                                        // at least three.
                                        string[] strSApDetailArray = strSAPDetails != null ? strSAPDetails.Split("\n".ToCharArray()) : new string[0];
                                        string strSAPNumber = "";
                                        string strCostCenterNumber = "";
                                        string strNetSum = "";
                                        if (strSApDetailArray.Length >= 3)
                                        {
                                            string[] arrSAPNumber = strSApDetailArray[1].Split(" ".ToCharArray());
                                            // The first space-separated token of the second line
                                            // must have numDigitsSAP characters; a leading space
                                            // would make that token empty and fail.
                                            if (arrSAPNumber[0].Trim().Length == frmMain.settings.numDigitsSAP)
                                                strSAPNumber = arrSAPNumber[0].Trim();

                                            arrSAPNumber = strSApDetailArray[2].Split(@"-—".ToCharArray());
                                            if (trimInner(arrSAPNumber[0]).Length == frmMain.settings.numDigitsCostCenter)
                                                strCostCenterNumber = trimInner(arrSAPNumber[0]);
                                            else if (strSApDetailArray.Length > 3)
                                            {
                                                arrSAPNumber = strSApDetailArray[3].Split(@"-—".ToCharArray());
                                                if (trimInner(arrSAPNumber[0]).Length == frmMain.settings.numDigitsCostCenter)
                                                    strCostCenterNumber = trimInner(arrSAPNumber[0]);
                                                else if (strSApDetailArray.Length > 4)
                                                {
                                                    arrSAPNumber = strSApDetailArray[4].Split(@"-—".ToCharArray());
                                                    if (trimInner(arrSAPNumber[0]).Length == frmMain.settings.numDigitsCostCenter)
                                                        strCostCenterNumber = trimInner(arrSAPNumber[0]);
                                                }
                                            }

                                        }
                                        string strNetoSumme = GetSummeNetto(txt);
                                        if (strNetoSumme != null)
                                        {
                                            string[] strArrSum = strNetoSumme.Split(" ".ToCharArray());
                                            // The last space-separated token of the line, e.g.
                                            // "summe netto 1.234,50" gives "1.234,50".
                                            strNetSum = strArrSum[strArrSum.Length - 1];

                                        }

                                        string dataFileName = strWorkFolder + @"\" + strFileNameWithoutPath + ".txt";
                                        // Saved beside the image, e.g. report.txt.
                                        File.WriteAllText(dataFileName, txt);
                                    }
                                    finally { if (page != null) page.Dispose(); }

                                }
                            }
                        }
                        else
                        {
                            //page conversion failed
                        }
                    }
                    else
                    {
                        //only 1 page allowed
                    }
                }
                else
                {
                    //process every page for the pdf
                    //to only identify avis
                    string strBelegNr = "";
                    // One row per recognised invoice line, with the 1-based page it came from.
                    DataTable tableAvis = new DataTable("avis");
                    tableAvis.Columns.Add("invoicenumber");
                    tableAvis.Columns.Add("amount");
                    tableAvis.Columns.Add("pagenumber");
                    for (int counter = 0; counter < intCounter; counter++)
                    {
                        // Pages become report_Page1.png, report_Page2.png and so on.
                        string strPageOut = strWorkFolder + "/" + strFileNameWithoutPath + @"_Page" + (counter + 1).ToString() + ".png";
                        converter.ConvertPdfPageToImage(strPageOut, counter + 1);
                        if (File.Exists(strPageOut))
                        {
                            using (TesseractEngine objOcr = new TesseractEngine(@"tessdata", "eng", EngineMode.Default))
                            {
                                using (Pix img = Pix.LoadFromFile(strPageOut))
                                {
                                    using (Page page = objOcr.Process(img))
                                    {
                                        string txt = page.GetText();
                                        txt = CleanText(txt);

                                        // Searched only until a page yields a value; later pages
                                        // keep the first one.
                                        if (strBelegNr.Equals(""))
                                        {
                                            string BelegNumber = GetBelegNumber(txt);
                                            if (BelegNumber != null)
                                            {
                                                // The token after the keyword, e.g. "beleg-nr 1234"
                                                // gives "1234", which must have numDigitsAvis
                                                // characters.
                                                string[] arr = BelegNumber.Split(" ".ToCharArray());
                                                if (arr.Length > 1)
                                                {
                                                    if (trimInner(arr[1]).Length == frmMain.settings.numDigitsAvis)
                                                        strBelegNr = arr[1];
                                                }
                                            }
                                        }

                                        using (System.IO.StringReader reader = new System.IO.StringReader(txt))
                                        {
                                            string line = string.Empty;
                                            // The second spelling has the digit 1 in place of the
                                            // i.
                                            string[] parrayBelegIhr = new string[] { "beleg ihr", "beleg 1hr" };
                                            do
                                            {

                                                line = reader.ReadLine();
                                                if (line != null)
                                                {
                                                    // Only this search line is lowercased; lines read in
                                                    // the table loop below keep their case, so the
                                                    // Übertrag test is case-sensitive.
                                                    line = line.ToLowerInvariant();
                                                    int indexOfBelegIhr = findIndexOf(parrayBelegIhr, line);
                                                    if (indexOfBelegIhr >= 0)
                                                    {
                                                        line = reader.ReadLine();
                                                        bool blnInvoiceFound = false;
                                                        while (line != null)
                                                        {

                                                            string[] str = line.Split(" ".ToCharArray());
                                                            // A line with at least six single-space tokens
                                                            // counts as a table row, with token 0 as invoice
                                                            // number and token 4 as amount. Example: "1234567 a
                                                            // b c 99,00 d" with numDigitsInvoice 7 adds invoice
                                                            // 1234567 with amount 99,00.
                                                            if (str.Length >= 6)
                                                            {
                                                                blnInvoiceFound = true;
                                                                if (trimInner(str[0]).Length == frmMain.settings.numDigitsInvoice)
                                                                {
                                                                    DataRow row = tableAvis.NewRow();
                                                                    row["invoicenumber"] = trimInner(str[0]);
                                                                    row["amount"] = trimInner(str[4]);
                                                                    row["pagenumber"] = counter + 1;
                                                                    tableAvis.Rows.Add(row);

                                                                }//invoice number found inside the token


                                                            }
                                                            line = reader.ReadLine();

                                                            // The table ends at an Übertrag line after at least
                                                            // one row; the outer loop then resumes, so a later
                                                            // header on the same page starts another table.
                                                            // Without one, reading runs to the end of the page.
                                                            if (line != null && line.Contains("Übertrag") && blnInvoiceFound)
                                                                break;
                                                        }
                                                    }
                                                }
                                            }
                                            while (line != null);
                                        }
                                        string dataFileName = strWorkFolder + @"\" + strFileNameWithoutPath + @"_Page" + (counter + 1).ToString() + ".txt";
                                        File.WriteAllText(dataFileName, txt);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Shown after all files, including those skipped for page count or a missing image.
            MessageBox.Show("Process Completed.");

        }

        /// <summary>
        /// Returns the text from the first matching keyword to the end of its line, keyword
        /// included, or null if none appears; keywords vary the dash and put 1 for l.
        /// </summary>
        private string GetBelegNumber(string text)
        {
            string txt = text.ToLowerInvariant();
            string[] keywords = new string[] { "beleg—nr", "beleg-nr", "be1eg—nr", "be1eg-nr" };

            int intIndex = findIndexOf(keywords, txt);
            if (intIndex >= 0)
            {
                string ret = "";
                while (intIndex < txt.Length)
                {
                    string strnext = txt.Substring(intIndex++, 1);
                    // A \n character ends the line; all characters before it, from the keyword on,
                    // are kept.
                    if (strnext == Environment.NewLine || strnext.Equals("\n"))
                    {
                        return ret;
                    }
                    ret = ret + strnext;
                }
                return ret;
            }
            return null;
        }
        /// <summary>
        /// Same scan as GetBelegNumber for the net-sum keywords, which end in o or the digit 0.
        /// </summary>
        private string GetSummeNetto(string text)
        {
            string txt = text.ToLowerInvariant();
            string[] keywords = new string[] { "summe netto", "summe nett0" };
            txt = CleanText(txt);

            int intIndex = findIndexOf(keywords, txt);
            if (intIndex >= 0)
            {
                string ret = "";
                while (intIndex < txt.Length)
                {
                    string strnext = txt.Substring(intIndex++, 1);
                    if (strnext == Environment.NewLine || strnext.Equals("\n"))
                    {
                        return ret;
                    }
                    ret = ret + strnext;
                }
                return ret;
            }
            return null;
        }

        /// <summary>
        /// Pairs are replaced until none remain, so any run collapses to one: "a\n\n\nb" becomes
        /// "a\nb" and three spaces become one. Only \n pairs are handled, and the result is
        /// trimmed.
        /// </summary>
        private string CleanText(string text)
        {
            string str = text;
            while (str.IndexOf("\n\n") >= 0)
            {
                str = str.Replace("\n\n", "\n");
            }
            while (str.IndexOf("  ") >= 0)
            {
                str = str.Replace("  ", " ");
            }
            return str.Trim();
        }
        /// <summary>
        /// Removes every space character but no other whitespace: " 45 001 " gives "45001". Each
        /// digit-count check uses this.
        /// </summary>
        private string trimInner(string text)
        {
            text = text.Trim();
            string str = "";
            foreach (char c in text.ToCharArray())
            {
                if (!c.Equals(' '))
                {
                    str = str + c.ToString();
                }
            }
            return str;
        }
        /// <summary>
        /// Returns the keyword line from the keyword on plus the next four lines, joined by \n
        /// without the final newline; if the text ends sooner, what is left is returned.
        /// </summary>
        private string GetSAPNumber(string text)
        {
            string txt = text.ToLowerInvariant();
            string[] keywords = new string[] { "blatt", "b1att", "biatt" };

            int intIndex = findIndexOf(keywords, txt);
            if (intIndex >= 0)
            {
                string ret = "";

                int intCounter = 0;
                while (intIndex < txt.Length)
                {
                    string strnext = txt.Substring(intIndex++, 1);
                    if (strnext == Environment.NewLine || strnext.Equals("\n"))
                    {
                        // The newline that ends the fifth line arrives when the counter is already
                        // 4.
                        if (intCounter == 4)
                            return ret;
                        else intCounter++;
                    }

                    ret = ret + strnext;
                }
                return ret;
            }
            return null;

        }

        /// <summary>
        /// Returns the rest of the line from the invoice-number keyword, or null.
        /// </summary>
        private string GetRechnungsNumber(string text)
        {
            string txt = text.ToLowerInvariant();
            string[] keywords = new string[] { "rechnungs-", "rechnungs—", "rechnungsn" };


            int intIndex = findIndexOf(keywords, txt);
            if (intIndex >= 0)
            {
                string ret = "";

                while (intIndex < txt.Length)
                {
                    string strnext = txt.Substring(intIndex++, 1);
                    if (strnext == Environment.NewLine || strnext.Equals("\n"))
                    {
                        return ret;
                    }
                    ret = ret + strnext;
                }
                return ret;
            }
            return null;
        }

        /// <summary>
        /// Keywords are tried in array order and the first one present wins, at its first position,
        /// even if a later keyword occurs earlier in the text; -1 when none appear.
        /// </summary>
        private int findIndexOf(string[] parray, string text)
        {
            foreach (string str in parray)
            {
                if (text.Contains(str))
                    return text.IndexOf(str);
            }
            return -1;
        }


        /// <summary>
        /// Returns the rest of the line from "rechnungsda", or null when absent.
        /// </summary>
        private string GetRechnungsDatum(string text)
        {
            string txt = text.ToLowerInvariant();
            if (txt.Contains("rechnungsda"))
            {
                int intIndex = txt.IndexOf("rechnungsda");
                string ret = "";
                while (intIndex < txt.Length)
                {
                    string strnext = txt.Substring(intIndex++, 1);
                    if (strnext == Environment.NewLine || strnext.Equals("\n"))
                    {
                        return ret;
                    }
                    ret = ret + strnext;
                }
                return ret;
            }
            return null;

        }

        /// <summary>
        /// Returns the trimmed rest of the line only if it holds a colon or semicolon, else null,
        /// so a keyword in running text without a separator is ignored. The list is tried in order,
        /// so "besten" wins over the later spellings.
        /// </summary>
        private string GetBestellNumber(string text)
        {
            string txt = text.ToLowerInvariant();
            string[] keywords = new string[] { "besten", "besteii", "besteli", "besteil", "beste1l", "beste11", "bestel1", "bestei1", "beste1i", "bestell" };


            int intIndex = findIndexOf(keywords, txt);
            if (intIndex < 0)
                return null;

            string ret = "";
            while (intIndex < txt.Length)
            {
                string strnext = txt.Substring(intIndex++, 1);
                if (strnext == Environment.NewLine || strnext.Equals("\n"))
                {
                    if (ret.Contains(":") || ret.Contains(";"))
                        return ret.Trim();
                    else
                        return null;
                }
                ret = ret + strnext;
            }
            return ret;
        }

        /// <summary>
        /// The closed form stays alive because frmMain keeps the instance for reuse.
        /// </summary>
        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtPDFPath = new System.Windows.Forms.TextBox();
            this.cmdBrowse = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.rdGutschrift = new System.Windows.Forms.RadioButton();
            this.cmdProcess = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.dlgFolderBrowse = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "PDF Documents Path:";
            //
            // txtPDFPath
            //
            this.txtPDFPath.Location = new System.Drawing.Point(132, 10);
            this.txtPDFPath.Name = "txtPDFPath";
            this.txtPDFPath.Size = new System.Drawing.Size(334, 20);
            this.txtPDFPath.TabIndex = 1;
            //
            // cmdBrowse
            //
            this.cmdBrowse.Location = new System.Drawing.Point(472, 8);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(44, 23);
            this.cmdBrowse.TabIndex = 2;
            this.cmdBrowse.Text = "...";
            this.cmdBrowse.UseVisualStyleBackColor = true;
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            //
            // groupBox1
            //
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Controls.Add(this.rdGutschrift);
            this.groupBox1.Location = new System.Drawing.Point(132, 36);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(334, 45);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Document Type";
            //
            // radioButton1
            //
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(167, 19);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(45, 17);
            this.radioButton1.TabIndex = 1;
            this.radioButton1.Text = "Avis";
            this.radioButton1.UseVisualStyleBackColor = true;
            //
            // rdGutschrift
            //
            this.rdGutschrift.AutoSize = true;
            this.rdGutschrift.Checked = true;
            this.rdGutschrift.Location = new System.Drawing.Point(62, 19);
            this.rdGutschrift.Name = "rdGutschrift";
            this.rdGutschrift.Size = new System.Drawing.Size(70, 17);
            this.rdGutschrift.TabIndex = 0;
            this.rdGutschrift.TabStop = true;
            this.rdGutschrift.Text = "Gutschrift";
            this.rdGutschrift.UseVisualStyleBackColor = true;
            //
            // cmdProcess
            //
            this.cmdProcess.Location = new System.Drawing.Point(132, 88);
            this.cmdProcess.Name = "cmdProcess";
            this.cmdProcess.Size = new System.Drawing.Size(150, 23);
            this.cmdProcess.TabIndex = 4;
            this.cmdProcess.Text = "Process";
            this.cmdProcess.UseVisualStyleBackColor = true;
            this.cmdProcess.Click += new System.EventHandler(this.cmdProcess_Click);
            //
            // cmdCancel
            //
            this.cmdCancel.Location = new System.Drawing.Point(315, 87);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(150, 23);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            //
            // dlgFolderBrowse
            //
            this.dlgFolderBrowse.RootFolder = System.Environment.SpecialFolder.MyComputer;
            this.dlgFolderBrowse.ShowNewFolderButton = false;
            //
            // frmProcess
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(545, 122);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdProcess);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cmdBrowse);
            this.Controls.Add(this.txtPDFPath);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProcess";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Process";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
