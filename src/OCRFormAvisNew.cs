/*
 * Reads every PDF in the configured input folder on a BackgroundWorker and hands each one to an
 * AvisDocumentModelNew to process and validate. Valid documents are booked through
 * AccessDbConnector, moved to the output folder and kept in allDocList. Documents that fail
 * validation are stored as temporary records, kept in avisDocList and listed for correction.
 * Selecting a listed document shows its table, total, error text and PDF. The user can then update
 * it, which revalidates and books it, or delete its temporary record. Once the list is empty, the
 * form closes and the booked records are shown in two table windows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;
using Tesseract;
using System.Globalization;
using Cyotek.GhostScript.PdfConversion;
using BridaTra.Properties;

namespace BridaTra
{
    public partial class OCRFormAvisNew : Form
    {
        /// <summary>
        /// Documents that failed validation, in the same order as the entries of lstDocFiles; the
        /// selection handlers turn the list box index straight into an index here. It is null until
        /// the first run of ProcessOCR.
        /// </summary>
        public List<AvisDocumentModelNew> avisDocList = null;
        /// <summary>
        /// Documents booked in this session, either during the OCR pass or later through
        /// btnUpdate_Click; ShowCompletedRecords builds its query from their AvisNumber values.
        /// </summary>
        public List<AvisDocumentModelNew> allDocList = null;
        private int completedDocCount = 0;
        private int pendingDocCount = 0;
        /// <summary>
        /// A new worker is created on each Start click; btnStop_Click cancels whichever one is
        /// current.
        /// </summary>
        private BackgroundWorker ofrmWorker;

        public OCRFormAvisNew()
        {
            InitializeComponent();
            btnStop.Enabled = false;
            // Settings must be loaded here, before anything reads OCRSettings.settings, because
            // the output folder check on the next line already depends on them.
            OCRSettings.LoadSettings();
            if (!Directory.Exists(OCRSettings.settings.OutputDocPath))
            {
                Directory.CreateDirectory(OCRSettings.settings.OutputDocPath);
            }
            // Hides the progress bar and clears its label until a run starts.
            ResetProgressBar();
            txtRefNummer.Text = "";
            btnUpdate.Enabled = false;

        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            btnStop.Enabled = true;
            btnStart.Enabled = false;
            lstDocFiles.Items.Clear();
            completedDocCount = 0;
            pendingDocCount = 0;
            SetStatus("Processing OCR.. Please Wait..");

            // The file count sets the progress bar maximum; ProcessOCR lists the folder again on
            // the worker thread to get the files it actually processes.
            string[] inDocFiles = Directory.GetFiles(OCRSettings.settings.AvisDocPath, "*.pdf");
            prgBarOcr.Maximum = inDocFiles.Length;
            prgBarOcr.Visible = true;
            prgBarOcr.Update();

            ofrmWorker = new BackgroundWorker();
            // The handlers are attached before RunWorkerAsync, so progress and completion events
            // are raised on the UI thread for this run.
            ofrmWorker.DoWork += new DoWorkEventHandler(myWorker_DoWork);
            ofrmWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(myWorker_RunWorkerCompleted);
            ofrmWorker.ProgressChanged += new ProgressChangedEventHandler(myWorker_ProgressChanged);
            ofrmWorker.WorkerReportsProgress = true;
            ofrmWorker.WorkerSupportsCancellation = true;
            ofrmWorker.RunWorkerAsync();
        }

        /// <summary>
        /// The reported value is ignored; each report simply moves the bar one step.
        /// </summary>
        void myWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UpdateProgressBar();
        }

        void myWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // UpdateDocList may close the form here if no documents need correction.
            UpdateDocList();
            ResetProgressBar();
            SetStatus("OCR Process completed");
            btnStop.Enabled = false;
            btnStart.Enabled = true;
        }

        void myWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker sendingWorker = (BackgroundWorker)sender;
            // Runs on the worker thread and passes the worker on, so ProcessOCR can report
            // progress and check for cancellation.
            ProcessOCR(sendingWorker);
        }

        /// <summary>
        /// Rebuilds the list box from avisDocList and clears the detail controls. With nothing
        /// left, it instead closes the form and opens the summary of booked records;
        /// ShowCompletedRecords still runs after Close because Close does not end this method.
        /// </summary>
        public void UpdateDocList()
        {
            if (avisDocList.Count == 0)
            {
                MessageBox.Show("Alle Avis Dokumente verarbeitet. Keine Auffälligkeiten gefunden.");
                Close();
                ShowCompletedRecords();
            }
            else
            {
                lstDocFiles.Items.Clear();
                for (int i = 0; i < avisDocList.Count; i++)
                {
                    // A document with no AvisNumber is listed as "0", which keeps the list box
                    // indexes aligned with avisDocList.
                    if (avisDocList[i].AvisNumber != null)
                        lstDocFiles.Items.Add(avisDocList[i].AvisNumber);
                    else
                        lstDocFiles.Items.Add("0");
                }
                txtRefNummer.Text = "";
                lblErrMsg.Visible = false;
                txtRefNummer.BackColor = System.Drawing.Color.White;
                txtRefNummer.ForeColor = System.Drawing.Color.Black;
                dgAvis.DataSource = null;
                btnUpdate.Enabled = false;
            }
        }

        private void ProcessOCR(BackgroundWorker sendingWorker)
        {
            // Both lists are replaced on every run, so documents from an earlier run are no longer
            // shown or summarised.
            avisDocList = new List<AvisDocumentModelNew>();
            allDocList = new List<AvisDocumentModelNew>();
            string[] inDocFiles = Directory.GetFiles(OCRSettings.settings.AvisDocPath, "*.pdf");
            if (inDocFiles.Length == 0)
            {
                MessageBox.Show("Keine Daten zur Verarbeitung verfügbar");
            }
            else
            {
                AccessDbConnector AccessObj = new AccessDbConnector();
                AccessObj.ConnectToDatabase();
                var filesExceptions = new System.Collections.ArrayList();
                // Cancellation is checked only between files, so the file being processed always
                // finishes.
                for (int i = 0; i < inDocFiles.Length && !sendingWorker.CancellationPending; i++)
                {
                    // Progress is reported before the file is handled, so the label reads
                    // "Processing 1 of N" while the first file is being processed.
                    sendingWorker.ReportProgress(i);

                    AvisDocumentModelNew newAvisDoc = new AvisDocumentModelNew();
                    try
                    {
                        newAvisDoc.Process(inDocFiles[i]);
                        newAvisDoc.Validate();
                        // Process and Validate both run inside the try, so a file that throws in
                        // either step is only added to filesExceptions and goes into neither list.
                        if (!newAvisDoc.ValidDocument)
                        {
                            AccessObj.InsertBookingTempRecord(newAvisDoc.GetBookingTempData());
                            avisDocList.Add(newAvisDoc);
                        }
                        else
                        {
                            AccessObj.InsertBookingRecord(newAvisDoc.GetBookingData());
                            MoveFilesToUpdated(newAvisDoc);
                            allDocList.Add(newAvisDoc);
                        }
                    }
                    catch (Exception e)
                    {
                        filesExceptions.Add(inDocFiles[i]);
                    }
                }
                // Files that could not be processed are collected and shown together in one
                // message, one path per line, after the loop.
                if (filesExceptions.Count > 0)
                {
                    string filesException = "";
                    foreach (string s in filesExceptions)
                    {
                        filesException = filesException + s + Environment.NewLine;
                    }
                    MessageBox.Show("Die folgenden Dokumente können nicht verarbeitet werden:\n" +
                        filesException, "Info", MessageBoxButtons.OK);
                }
                AccessObj.CloseDatabase();
            }

        }

        /// <summary>
        /// Moves a booked PDF into the output folder under a name built from its date and
        /// AvisNumber. A date made of at least three dot-separated parts a.b.c becomes c_b_a; any
        /// other date text is used unchanged.
        /// </summary>
        private void MoveFilesToUpdated(AvisDocumentModelNew gDoc)
        {
            string strLBDate = gDoc.AvisDate;
            string[] tmpLBDate = gDoc.AvisDate.Split(".".ToCharArray());
            if (tmpLBDate.Length >= 3)
            {
                strLBDate = tmpLBDate[2] + "_" + tmpLBDate[1] + "_" + tmpLBDate[0];
            }
            try
            {
                if (gDoc.AvisNumber != null)
                    Directory.Move(gDoc.PDFFilePath, OCRSettings.settings.OutputDocPath + strLBDate + "_Avis_" + gDoc.AvisNumber + ".pdf");
            }
            catch (Exception e)
            {
                // A failed move is only reported. The booking record has already been written by
                // then, and the caller carries on.
                MessageBox.Show("Die Datei kann nicht verschoben werden '"
                    + OCRSettings.settings.OutputDocPath + strLBDate + "_Avis_" + gDoc.AvisNumber + ".pdf'");
            }
        }

        private void ResetProgressBar()
        {
            prgBarOcr.Value = 0;
            prgBarOcr.Visible = false;
            SetPrgStatus("");
        }

        private void UpdateProgressBar()
        {
            // Increment stops at Maximum, so the label cannot show a count higher than the number
            // of files found.
            prgBarOcr.Increment(1);
            SetPrgStatus("Processing " + prgBarOcr.Value.ToString() + " of " + prgBarOcr.Maximum.ToString());
        }

        private void SetPrgStatus(string text)
        {
            lblPrgStatus.Text = text;
            // Update repaints the label at once, so the new text appears without waiting for the
            // next paint cycle.
            lblPrgStatus.Update();
        }

        private void SetStatus(string text)
        {
            lblStatus.Text = text;
            lblStatus.Update();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // The worker stops after the file in hand; RunWorkerCompleted then enables Start again,
            // so a new run never overlaps it.
            btnStop.Enabled = false;
            ofrmWorker.CancelAsync();
        }

        private void prgBarOcr_Click(object sender, EventArgs e)
        {

        }

        private void OCRForm_Load(object sender, EventArgs e)
        {

        }

        private void grpDoc_Enter(object sender, EventArgs e)
        {

        }

        private void lstDocFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is -1 while the list is cleared or has no selection.
            if (lstDocFiles.SelectedIndex < 0)
                return;
            AvisDocumentModelNew sDoc = avisDocList[lstDocFiles.SelectedIndex];
            txtRefNummer.Text = sDoc.AvisNumber;
            txtGesamtSumme.Text = sDoc.GesamtSumme.ToString();

            dgAvis.DataSource = sDoc.AvisTable;
            dgAvis.Update();

            bool allRowsValid = true;

            foreach (DataGridViewRow row in dgAvis.Rows)
            {
                if (row.Cells[3].Value != null)
                {
                    // Column 3 of AvisTable holds a row's validity flag; bool.Parse accepts only
                    // "True" or "False" in any letter case and throws on any other text.
                    bool validValues = bool.Parse(row.Cells[3].Value.ToString());
                    if (!validValues)
                    {
                        row.DefaultCellStyle.BackColor = Color.Red;
                        row.DefaultCellStyle.ForeColor = Color.White;
                        allRowsValid = false;
                    }

                }
            }
            dgAvis.Invalidate();
            // Both branches mark the reference box red and show the error label; only the colour
            // of the rows themselves depends on the flags.
            if (!allRowsValid)
            {
                txtRefNummer.BackColor = Color.Red;
                txtRefNummer.ForeColor = Color.White;
                lblErrMsg.Visible = true;
            }
            else
            {
                txtRefNummer.BackColor = Color.Red;
                txtRefNummer.ForeColor = Color.White;
                lblErrMsg.Visible = true;
            }

            lblErrMsg.Text = sDoc.errorMsg;

            // A missing PDF leaves the viewer and toolbar unchanged, but Update is still enabled
            // below.
            if (File.Exists(sDoc.PDFFilePath))
            {
                pdfImageBox.OpenPDF(sDoc.PDFFilePath, string.Empty);
                pdfImageBox.Update();

                UpdateUI();
            }

            btnUpdate.Enabled = true;
        }

        /// <summary>
        /// Brings the navigation buttons, page box and zoom checks in line with the viewer's
        /// current state; the actual-size button is checked only at a zoom of exactly 100.
        /// </summary>
        private void UpdateUI()
        {
            firstPageToolStripButton.Enabled = this.pdfImageBox.CanMoveFirst;
            previousPageToolStripButton.Enabled = this.pdfImageBox.CanMovePrevious;
            nextPageToolStripButton.Enabled = this.pdfImageBox.CanMoveNext;
            lastPageToolStripButton.Enabled = this.pdfImageBox.CanMoveLast;
            pageToolStripTextBox.Text = this.pdfImageBox.CurrentPage.ToString();
            pageCountToolStripLabel.Text = this.pdfImageBox.PageCount.ToString();
            sizeToFitToolStripButton.Checked = this.pdfImageBox.SizeToFit;
            actualSizeToolStripButton.Checked = this.pdfImageBox.Zoom == 100;
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (lstDocFiles.SelectedIndex < 0)
                return;
            AvisDocumentModelNew gDoc = avisDocList[lstDocFiles.SelectedIndex];

            double gesSum = 0.0;
            // Commas become dots before parsing with the invariant culture, so "1234,56" parses as
            // 1234.56. "1.234,56" becomes "1.234.56", fails to parse, and shows the error message.
            string strGesamtSum = txtGesamtSumme.Text.Replace(",", ".");
            if (!double.TryParse(strGesamtSum, NumberStyles.Number, CultureInfo.InvariantCulture, out gesSum))
            {
                txtGesamtSumme.Focus();
                MessageBox.Show("Invalid Gesamt Summe.");
            }
            else
            {
                gDoc.AvisNumber = txtRefNummer.Text;
                // validateTable is set before Validate, so the edited number and total are checked
                // along with the table.
                gDoc.validateTable = true;
                gDoc.GesamtSumme = gesSum;
                gDoc.Validate();
                lblErrMsg.Text = gDoc.errorMsg;

                // If the document is still invalid, nothing is stored; the new error text is shown
                // and the document stays in the list.
                if (gDoc.ValidDocument)
                {
                    AccessDbConnector AccessObj = new AccessDbConnector();
                    AccessObj.ConnectToDatabase();
                    AccessObj.InsertBookingRecord(gDoc.GetBookingData());
                    // The temporary record is deleted by the number just entered in the text box
                    // and by the PDF path.
                    AccessObj.deleteTempAvisbyAvisNummer(gDoc.AvisNumber, gDoc.PDFFilePath);
                    AccessObj.CloseDatabase();
                    MoveFilesToUpdated(gDoc);
                    // The document moves from the pending list to the booked list before
                    // UpdateDocList, so it is no longer listed and ShowCompletedRecords will
                    // include it.
                    avisDocList.Remove(gDoc);
                    allDocList.Add(gDoc);
                    AutoClosingMessageBox.Show("Document updated successfully", "Info", 1000);
                    UpdateDocList();
                    // Selecting the first entry raises SelectedIndexChanged, which loads the next
                    // document straight away.
                    if (lstDocFiles.Items.Count > 0)
                        lstDocFiles.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Builds a comma-separated list of the booked AvisNumbers and opens two table windows from
        /// it, one with the booking rows and one titled "Summary".
        /// </summary>
        private void ShowCompletedRecords()
        {
            string avisAllNumbers = "";
            foreach (AvisDocumentModelNew docB in allDocList)
            {
                avisAllNumbers = avisAllNumbers + docB.AvisNumber + ",";
            }
            AccessDbConnector AccessObj = new AccessDbConnector();
            AccessObj.ConnectToDatabase();

            // Trimming removes the trailing comma, so "A1,B2," becomes "A1,B2". If no document was
            // booked the string is empty and no window opens, but the connection is still opened
            // and then closed.
            avisAllNumbers = avisAllNumbers.Trim(",".ToCharArray());
            if (!avisAllNumbers.Trim().Equals(""))
            {
                DataTable resultbookingTable = AccessObj.getBookingRecords(avisAllNumbers);

                frmTableView frmBookingView = new frmTableView();
                frmBookingView.ShowRecords(resultbookingTable);
                frmBookingView.Show();

                DataTable resultbookingSummaryTable = AccessObj.getBookingRecordsSummary(avisAllNumbers);

                frmTableView frmBookingSumView = new frmTableView("Summary");
                frmBookingSumView.ShowRecords(resultbookingSummaryTable);
                frmBookingSumView.Show();

            }

            AccessObj.CloseDatabase();

        }


        private void panel3_Paint(object sender, PaintEventArgs e)
        {

        }

        private void showImageRegionToolStripButton_Click(object sender, EventArgs e)
        {
            // Both region buttons only force the viewer to repaint.
            this.pdfImageBox.Invalidate();
        }

        private void showSourceImageRegionToolStripButton_Click(object sender, EventArgs e)
        {
            this.pdfImageBox.Invalidate();
        }

        private void actualSizeToolStripButton_Click(object sender, EventArgs e)
        {
            this.pdfImageBox.ActualSize();
        }

        private void sizeToFitToolStripButton_Click(object sender, EventArgs e)
        {
            this.pdfImageBox.SizeToFit = true;
        }

        private void zoomInToolStripButton_Click(object sender, EventArgs e)
        {
            this.pdfImageBox.ZoomIn();
        }

        private void zoomOutToolStripButton_Click(object sender, EventArgs e)
        {
            this.pdfImageBox.ZoomOut();
        }

        private void firstPageToolStripButton_Click(object sender, EventArgs e)
        {
            // Each page command is followed by UpdateUI, so the navigation buttons and page box
            // follow the new page.
            this.pdfImageBox.FirstPage();
            UpdateUI();
        }

        private void previousPageToolStripButton_Click(object sender, EventArgs e)
        {
            this.pdfImageBox.PreviousPage();
            UpdateUI();
        }

        private void nextPageToolStripButton_Click(object sender, EventArgs e)
        {
            this.pdfImageBox.NextPage();
            UpdateUI();
        }

        private void lastPageToolStripButton_Click(object sender, EventArgs e)
        {
            this.pdfImageBox.LastPage();
            UpdateUI();
        }

        /// <summary>
        /// Refreshes the toolbar state after a scroll event.
        /// </summary>
        private void UpdateUIHandler(object sender, ScrollEventArgs e)
        {
            UpdateUI();
        }

        private void pageToolStripTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                int page;

                // Marking Enter as handled stops the text box from processing the key any further.
                e.Handled = true;

                // A page outside 1..PageCount, or text that is not a number, puts the current page
                // back in the box.
                if (int.TryParse(this.pageToolStripTextBox.Text, out page) && page > 0 && page <= this.pdfImageBox.PageCount)
                {
                    this.pdfImageBox.CurrentPage = page;
                }
                else
                {
                    this.pageToolStripTextBox.Text = this.pdfImageBox.CurrentPage.ToString();
                }
            }
        }

        /// <summary>
        /// Deletes only the temporary record after confirmation. The PDF is not moved, and the
        /// document is not added to allDocList, so it is left out of the summary.
        /// </summary>
        private void cmdDeleteAvis_Click(object sender, EventArgs e)
        {
            if (lstDocFiles.SelectedIndex < 0)
                return;
            AvisDocumentModelNew gDoc = avisDocList[lstDocFiles.SelectedIndex];
            if (MessageBox.Show("Avis '" + gDoc.AvisNumber + "' wirklich von den temporären Daten löschen?", "confirm",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                AccessDbConnector AccessObj = new AccessDbConnector();
                AccessObj.ConnectToDatabase();
                AccessObj.deleteTempAvisbyAvisNummer(gDoc.AvisNumber, gDoc.PDFFilePath);
                AccessObj.CloseDatabase();
                avisDocList.Remove(gDoc);
                // If this was the last listed document, UpdateDocList closes the form and shows
                // the booked records.
                UpdateDocList();
            }
        }
    }
}
